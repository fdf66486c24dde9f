using System.Collections.Generic;

namespace AssistCollector {
  /// <summary>
  /// カテゴリへのタグ追加コマンド（処理要求）　
  /// </summary>
  public class AddTagToCategoryCmdProc : CmdProc {

    /// <summary>
    /// 現在カテゴリへのタグ追加コマンド
    /// </summary>
    AddTagToCategoryCmd currentAddTagToCategoryCmd;
    /// <summary>
    /// カテゴリ識別子
    /// </summary>
    long identifier;
    /// <summary>
    /// カテゴリ名
    /// </summary>
    string categoryName;
    /// <summary>
    /// 追加するタグ名の配列
    /// </summary>
    string[] tagNames;

    #region プロパティ
    /// <summary>
    /// 処理結果を取得または設定します。
    /// </summary>
    public bool Result { get; set; }
    #endregion//プロパティ

    #region コンストラクタ

    /// <summary>
    /// カテゴリへのタグ追加コマンド（処理要求）のインスタンスを初期化します。
    /// </summary>
    /// <param name="identifier">カテゴリ識別子</param>
    /// <param name="categoryName">カテゴリ名</param>
    /// <param name="tagNames">追加するタグ名の配列</param>
    public AddTagToCategoryCmdProc(long identifier, string categoryName, string[] tagNames)
      : base(tagNames.Length)//処理数
    {
      this.identifier = identifier;
      this.categoryName = categoryName;
      this.tagNames = tagNames;
      this.CloseAtOnce = true;//処理完了後処理すぐ閉じる
    }

    #endregion//コンストラクタ

    #region メソッド

    /// <summary>
    /// 処理を開始する前の準備処理を実行します。
    /// </summary>
    /// <returns>実行に成功した場合はtrue。それ以外はfalse。</returns>
    public override bool CmdExecStart() {
      return true;
    }

    /// <summary>
    /// カテゴリへのタグ追加コマンドのリストを取得します。
    /// </summary>
    /// <param name="opeCount">現在の処理数</param>
    /// <returns>カテゴリへのタグ追加コマンドのリスト</returns>
    public override IEnumerable<Cmd> GetCmdEnum(int opeCount) {
      // opeCount indexes tagNames, so the base count of tagNames.Length gives one pass per tag,
      // for example three tags mean indexes 0, 1 and 2.
      this.currentAddTagToCategoryCmd = new AddTagToCategoryCmd(this.identifier, this.categoryName, this.tagNames[opeCount]);
      yield return this.currentAddTagToCategoryCmd;
      //未分類カテゴリにあるタグは未分類から外す
      if (ResMgr.TagCategoryList.IsExistsTagName(ResMgr.TagCategoryList.unclassifiedTagCategory.Identifier, this.tagNames[opeCount])) {
        // Runs only after the add command has been yielded, so a tag is taken out of the
        // unclassified category only once it has been offered to its new category.
        yield return new DeleteTagFromCategoryCmd(ResMgr.TagCategoryList.unclassifiedTagCategory.Identifier,
          ResMgr.TagCategoryList.unclassifiedTagCategory.Name, this.tagNames[opeCount]);
      }
    }

    /// <summary>
    /// カテゴリへのタグ追加コマンドが終了したときの処理結果を保持します。
    /// </summary>
    /// <param name="opeCount">現在の処理数</param>
    public override void CmdSetEnd(int opeCount) {
      // Only the add command's result is kept; the result of the follow-up removal from the
      // unclassified category is ignored. With several tags, Result ends up holding only the last
      // tag's outcome.
      if (this.currentAddTagToCategoryCmd != null) {
        this.Result = this.currentAddTagToCategoryCmd.Result;
      }
    }

    /// <summary>
    /// 処理を終了する前の後処理を実行します。
    /// </summary>
    /// <param name="okCount">正常終了したコマンドの数</param>
    public override void CmdExecEnd(int okCount) {
    }

    #endregion//メソッド
  }

  /// <summary>
  /// カテゴリからのタグ削除コマンド（処理要求）　
  /// </summary>
  public class DeleteTagFromCategoryCmdProc : CmdProc {

    /// <summary>
    /// 現在カテゴリからのタグ削除コマンド
    /// </summary>
    DeleteTagFromCategoryCmd currentDeleteTagFromCategoryCmd;
    /// <summary>
    /// カテゴリ識別子
    /// </summary>
    long identifier;
    /// <summary>
    /// カテゴリ名
    /// </summary>
    string categoryName;
    /// <summary>
    /// タグ名
    /// </summary>
    string tagName;

    #region プロパティ
    /// <summary>
    /// 処理結果を取得または設定します。
    /// </summary>
    public bool Result { get; set; }
    #endregion//プロパティ

    #region コンストラクタ

    /// <summary>
    /// カテゴリからのタグ削除コマンド（処理要求）のインスタンスを初期化します。
    /// </summary>
    /// <param name="identifier">カテゴリ識別子</param>
    /// <param name="categoryName">カテゴリ名</param>
    /// <param name="tagName">タグ名</param>
    public DeleteTagFromCategoryCmdProc(long identifier, string categoryName, string tagName)
      : base(1)//処理数
    {
      this.identifier = identifier;
      this.categoryName = categoryName;
      this.tagName = tagName;
      this.CloseAtOnce = true;//処理完了後処理すぐ閉じる
    }

    #endregion//コンストラクタ

    #region メソッド

    /// <summary>
    /// 処理を開始する前の準備処理を実行します。
    /// </summary>
    /// <returns>実行に成功した場合はtrue。それ以外はfalse。</returns>
    public override bool CmdExecStart() {
      return true;
    }

    /// <summary>
    /// カテゴリからのタグ削除コマンドのリストを取得します。
    /// </summary>
    /// <param name="opeCount">現在の処理数</param>
    /// <returns>カテゴリからのタグ削除コマンドのリスト</returns>
    public override IEnumerable<Cmd> GetCmdEnum(int opeCount) {
      this.currentDeleteTagFromCategoryCmd = new DeleteTagFromCategoryCmd(this.identifier, this.categoryName, this.tagName);
      yield return this.currentDeleteTagFromCategoryCmd;
    }

    /// <summary>
    /// カテゴリからのタグ削除コマンドが終了したときの処理結果を保持します。
    /// </summary>
    /// <param name="opeCount">現在の処理数</param>
    public override void CmdSetEnd(int opeCount) {
      if (this.currentDeleteTagFromCategoryCmd != null) {
        this.Result = this.currentDeleteTagFromCategoryCmd.Result;
      }
    }

    /// <summary>
    /// 処理を終了する前の後処理を実行します。
    /// </summary>
    /// <param name="okCount">正常終了したコマンドの数</param>
    public override void CmdExecEnd(int okCount) {
    }

    #endregion//メソッド
  }

  /// <summary>
  /// カテゴリ内タグ変更コマンド（処理要求）　
  /// </summary>
  public class ChangeTagOnCategoryCmdProc : CmdProc {

    /// <summary>
    /// 現在カテゴリからのタグ削除コマンド
    /// </summary>
    DeleteTagFromCategoryCmd currentDeleteTagFromCategoryCmd;
    /// <summary>
    /// 現在カテゴリへのタグ追加コマンド
    /// </summary>
    AddTagToCategoryCmd currentAddTagToCategoryCmd;
    /// <summary>
    /// カテゴリ識別子
    /// </summary>
    long identifier;
    /// <summary>
    /// カテゴリ名
    /// </summary>
    string categoryName;
    /// <summary>
    /// 変更前タグ名
    /// </summary>
    string tagName;
    /// <summary>
    /// 変更後タグ名
    /// </summary>
    string newTagName;

    #region プロパティ
    /// <summary>
    /// 処理結果を取得または設定します。
    /// </summary>
    public bool Result { get; set; }
    #endregion//プロパティ

    #region コンストラクタ

    /// <summary>
    /// カテゴリ内タグ変更コマンド（処理要求）のインスタンスを初期化します。
    /// </summary>
    /// <param name="identifier">カテゴリ識別子</param>
    /// <param name="categoryName">カテゴリ名</param>
    /// <param name="tagName">変更前タグ名</param>
    /// <param name="newTagName">変更後タグ名</param>
    public ChangeTagOnCategoryCmdProc(long identifier, string categoryName, string tagName, string newTagName)
      : base(1)//処理数
    {
      this.identifier = identifier;
      this.categoryName = categoryName;
      this.tagName = tagName;
      this.newTagName = newTagName;
      this.CloseAtOnce = true;//処理完了後処理すぐ閉じる
    }

    #endregion//コンストラクタ

    #region メソッド

    /// <summary>
    /// 処理を開始する前の準備処理を実行します。
    /// </summary>
    /// <returns>実行に成功した場合はtrue。それ以外はfalse。</returns>
    public override bool CmdExecStart() {
      return true;
    }

    /// <summary>
    /// カテゴリ内タグ変更コマンドのリストを取得します。
    /// </summary>
    /// <param name="opeCount">現在の処理数</param>
    /// <returns>カテゴリ内タグ変更コマンドのリスト</returns>
    public override IEnumerable<Cmd> GetCmdEnum(int opeCount) {
      // Cleared first so that CmdSetEnd leaves Result unchanged when enumeration stops after the
      // delete and the add is never built.
      this.currentAddTagToCategoryCmd = null;
      //変更前のタグを削除してから変更後のタグを追加する
      this.currentDeleteTagFromCategoryCmd = new DeleteTagFromCategoryCmd(this.identifier, this.categoryName, this.tagName);
      // The old name is removed before the new one is added, so renaming a tag to its own name
      // still leaves it in the category.
      yield return this.currentDeleteTagFromCategoryCmd;
      this.currentAddTagToCategoryCmd = new AddTagToCategoryCmd(this.identifier, this.categoryName, this.newTagName);
      yield return this.currentAddTagToCategoryCmd;
      //未分類以外のカテゴリに入れたタグは未分類から外す
      if ((ResMgr.TagCategoryList.unclassifiedTagCategory.Identifier != this.identifier)
        && ResMgr.TagCategoryList.IsExistsTagName(ResMgr.TagCategoryList.unclassifiedTagCategory.Identifier, this.newTagName)) {
        yield return new DeleteTagFromCategoryCmd(ResMgr.TagCategoryList.unclassifiedTagCategory.Identifier,
          ResMgr.TagCategoryList.unclassifiedTagCategory.Name, this.newTagName);
      }
    }

    /// <summary>
    /// カテゴリ内タグ変更コマンドが終了したときの処理結果を保持します。
    /// </summary>
    /// <param name="opeCount">現在の処理数</param>
    public override void CmdSetEnd(int opeCount) {
      // Result follows only the add step; a failed delete or unclassified cleanup does not change
      // it.
      if (this.currentAddTagToCategoryCmd != null) {
        this.Result = this.currentAddTagToCategoryCmd.Result;
      }
    }

    /// <summary>
    /// 処理を終了する前の後処理を実行します。
    /// </summary>
    /// <param name="okCount">正常終了したコマンドの数</param>
    public override void CmdExecEnd(int okCount) {
    }

    #endregion//メソッド
  }

  /// <summary>
  /// タグカテゴリ新規作成コマンド（処理要求）　
  /// </summary>
  public class AddTagCategoryCmdProc : CmdProc {

    /// <summary>
    /// 現在タグカテゴリ新規作成コマンド
    /// </summary>
    AddTagCategoryCmd currentAddTagCategoryCmd;
    /// <summary>
    /// カテゴリ名
    /// </summary>
    string categoryName;

    #region プロパティ
    /// <summary>
    /// 新規タグカテゴリを取得または設定します。
    /// </summary>
    public TagCategory NewTagCategory { get; set; }
    /// <summary>
    /// 処理結果を取得または設定します。
    /// </summary>
    public bool Result { get; set; }
    #endregion//プロパティ

    #region コンストラクタ

    /// <summary>
    /// タグカテゴリ新規作成コマンド（処理要求）のインスタンスを初期化します。
    /// </summary>
    /// <param name="categoryName">カテゴリ名</param>
    public AddTagCategoryCmdProc(string categoryName)
      : base(1)//処理数
    {
      this.categoryName = categoryName;
      this.CloseAtOnce = true;//処理完了後処理すぐ閉じる
    }

    #endregion//コンストラクタ

    #region メソッド

    /// <summary>
    /// 処理を開始する前の準備処理を実行します。
    /// </summary>
    /// <returns>実行に成功した場合はtrue。それ以外はfalse。</returns>
    public override bool CmdExecStart() {
      return true;
    }

    /// <summary>
    /// タグカテゴリ新規作成コマンドのリストを取得します。
    /// </summary>
    /// <param name="opeCount">現在の処理数</param>
    /// <returns>タグカテゴリ新規作成コマンドのリスト</returns>
    public override IEnumerable<Cmd> GetCmdEnum(int opeCount) {
      this.currentAddTagCategoryCmd = new AddTagCategoryCmd(this.categoryName);
      yield return this.currentAddTagCategoryCmd;
    }

    /// <summary>
    /// タグカテゴリ新規作成コマンドが終了したときの処理結果を保持します。
    /// </summary>
    /// <param name="opeCount">現在の処理数</param>
    public override void CmdSetEnd(int opeCount) {
      if (this.currentAddTagCategoryCmd != null) {
        this.Result = this.currentAddTagCategoryCmd.Result;
        // NewTagCategory is copied even when Result is false, so callers should check Result
        // before using it.
        this.NewTagCategory = this.currentAddTagCategoryCmd.NewTagCategory;
      }
    }

    /// <summary>
    /// 処理を終了する前の後処理を実行します。
    /// </summary>
    /// <param name="okCount">正常終了したコマンドの数</param>
    public override void CmdExecEnd(int okCount) {
    }

    #endregion//メソッド
  }

  /// <summary>
  /// タグカテゴリ変更コマンド（処理要求）　
  /// </summary>
  public class ChangeTagCategoryCmdProc : CmdProc {

    /// <summary>
    /// 現在タグカテゴリ変更コマンド
    /// </summary>
    ChangeTagCategoryCmd currentChangeTagCategoryCmd;
    /// <summary>
    /// カテゴリ識別子
    /// </summary>
    long identifier;
    /// <summary>
    /// 新しいカテゴリ名
    /// </summary>
    string newCategoryName;

    #region プロパティ
    /// <summary>
    /// 処理結果を取得または設定します。
    /// </summary>
    public bool Result { get; set; }
    #endregion//プロパティ

    #region コンストラクタ

    /// <summary>
    /// タグカテゴリ変更コマンド（処理要求）のインスタンスを初期化します。
    /// </summary>
    /// <param name="identifier">カテゴリ識別子</param>
    /// <param name="newCategoryName">新しいカテゴリ名</param>
    public ChangeTagCategoryCmdProc(long identifier, string newCategoryName)
      : base(1)//処理数
    {
      this.identifier = identifier;
      this.newCategoryName = newCategoryName;
      this.CloseAtOnce = true;//処理完了後処理すぐ閉じる
    }

    #endregion//コンストラクタ

    #region メソッド

    /// <summary>
    /// 処理を開始する前の準備処理を実行します。
    /// </summary>
    /// <returns>実行に成功した場合はtrue。それ以外はfalse。</returns>
    public override bool CmdExecStart() {
      return true;
    }

    /// <summary>
    /// タグカテゴリ変更コマンドのリストを取得します。
    /// </summary>
    /// <param name="opeCount">現在の処理数</param>
    /// <returns>タグカテゴリ変更コマンドのリスト</returns>
    public override IEnumerable<Cmd> GetCmdEnum(int opeCount) {
      this.currentChangeTagCategoryCmd = new ChangeTagCategoryCmd(this.identifier, this.newCategoryName);
      yield return this.currentChangeTagCategoryCmd;
    }

    /// <summary>
    /// タグカテゴリ変更コマンドが終了したときの処理結果を保持します。
    /// </summary>
    /// <param name="opeCount">現在の処理数</param>
    public override void CmdSetEnd(int opeCount) {
      if (this.currentChangeTagCategoryCmd != null) {
        this.Result = this.currentChangeTagCategoryCmd.Result;
      }
    }

    /// <summary>
    /// 処理を終了する前の後処理を実行します。
    /// </summary>
    /// <param name="okCount">正常終了したコマンドの数</param>
    public override void CmdExecEnd(int okCount) {
    }

    #endregion//メソッド
  }

}
