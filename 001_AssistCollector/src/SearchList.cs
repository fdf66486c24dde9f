using System.Collections.Generic;

namespace AssistCollector {
  /// <summary>
  /// リスト削除コマンド（処理要求）　
  /// </summary>
  public class DeleteSearchListCmdProc : CmdProc {

    /// <summary>
    /// 現在リスト削除コマンド
    /// </summary>
    DeleteSearchListCmd currentDeleteSearchListCmd;
    /// <summary>
    /// 削除リスト識別子
    /// </summary>
    long listIdentifer;
    /// <summary>
    /// リスト名
    /// </summary>
    string name;

    #region プロパティ
    /// <summary>
    /// 削除リストの識別子を取得します。
    /// </summary>
    public long ListIdentifier {
      get { return this.listIdentifer; }
    }
    /// <summary>
    /// 処理結果を取得または設定します。
    /// </summary>
    public bool Result { get; set; }
    #endregion//プロパティ

    #region コンストラクタ

    /// <summary>
    /// リスト削除コマンド（処理要求）のインスタンスを初期化します。
    /// </summary>
    /// <param name="listIdentifer">リスト識別子</param>
    public DeleteSearchListCmdProc(long listIdentifer, string name)
      : base(1)//処理数
    {
      this.listIdentifer = listIdentifer;
      this.name = name;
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
    /// リスト削除コマンドのリストを取得します。
    /// </summary>
    /// <param name="opeCount">現在の処理数</param>
    /// <returns>リスト削除コマンドのリスト</returns>
    public override IEnumerable<Cmd> GetCmdEnum(int opeCount) {
      this.currentDeleteSearchListCmd = new DeleteSearchListCmd(this.listIdentifer);
      yield return this.currentDeleteSearchListCmd;
    }

    /// <summary>
    /// リスト削除コマンドが正常終了したときの処理結果を保持します。
    /// </summary>
    /// <param name="opeCount">現在の処理数</param>
    public override void CmdSetEnd(int opeCount) {
      // Assumes GetCmdEnum has already created the command; calling this first throws
      // NullReferenceException, unlike the null-checked handlers in this file.
      this.Result = this.currentDeleteSearchListCmd.Result;
    }

    /// <summary>
    /// 処理を終了する前の後処理を実行します。
    /// </summary>
    /// <param name="okCount">正常終了したリスト削除コマンドの数</param>
    public override void CmdExecEnd(int okCount) {
    }

    #endregion//メソッド
  }

  /// <summary>
  /// リスト変更コマンド（処理要求）　
  /// </summary>
  public class ChangeOptListCmdProc : CmdProc {

    /// <summary>
    /// 現在リスト変更コマンド
    /// </summary>
    ChangeOptListCmd currentChangeOptListCmd;
    /// <summary>
    /// 変更対象リストの識別子
    /// </summary>
    long listIdentifer;
    /// <summary>
    /// リストの種類
    /// </summary>
    OptFiles.Category type;
    /// <summary>
    /// リスト名
    /// </summary>
    string newName;
    /// <summary>
    /// リストに対するメモ
    /// </summary>
    string newMemo;

    #region プロパティ
    /// <summary>
    /// 変更対象リストの識別子を取得します。
    /// </summary>
    public long ListIdentifier {
      get { return this.listIdentifer; }
    }
    /// <summary>
    /// 処理結果を取得または設定します。
    /// </summary>
    public bool Result { get; set; }
    #endregion//プロパティ

    #region コンストラクタ

    /// <summary>
    /// リスト変更コマンド（処理要求）のインスタンスを初期化します。
    /// </summary>
    /// <param name="listIdentifer">リスト識別子</param>
    /// <param name="type">リストの種類</param>
    /// <param name="newName">リスト名</param>
    /// <param name="newMemo">リストに対するメモ</param>
    public ChangeOptListCmdProc(long listIdentifer, OptFiles.Category type, string newName, string newMemo)
      : base(1)//処理数
    {
      this.listIdentifer = listIdentifer;
      this.type = type;
      this.newName = newName;
      this.newMemo = newMemo;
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
    /// リスト変更コマンドのリストを取得します。
    /// </summary>
    /// <param name="opeCount">現在の処理数</param>
    /// <returns>リスト変更コマンドのリスト</returns>
    public override IEnumerable<Cmd> GetCmdEnum(int opeCount) {
      // Passes the list type through unchanged, so one handler serves every OptFiles.Category.
      this.currentChangeOptListCmd = new ChangeOptListCmd(this.listIdentifer, this.type, this.newName, this.newMemo);
      yield return this.currentChangeOptListCmd;
    }

    /// <summary>
    /// リスト変更コマンドが正常終了したときの処理結果を保持します。
    /// </summary>
    /// <param name="opeCount">現在の処理数</param>
    public override void CmdSetEnd(int opeCount) {
      this.Result = this.currentChangeOptListCmd.Result;
    }

    /// <summary>
    /// 処理を終了する前の後処理を実行します。
    /// </summary>
    /// <param name="okCount">正常終了したリスト変更コマンドの数</param>
    public override void CmdExecEnd(int okCount) {
    }

    #endregion//メソッド
  }

  /// <summary>
  /// 検索条件保存コマンド（処理要求）　
  /// </summary>
  public class AddSearchListCmdProc : CmdProc {

    /// <summary>
    /// 現在検索条件保存コマンド
    /// </summary>
    AddSearchListCmd currentAddSearchListCmd;
    /// <summary>
    /// リスト名
    /// </summary>
    string newName;
    /// <summary>
    /// リストに対するメモ
    /// </summary>
    string newMemo;

    #region プロパティ
    /// <summary>
    /// 処理結果を取得または設定します。
    /// </summary>
    public bool Result { get; set; }
    #endregion//プロパティ

    #region コンストラクタ

    /// <summary>
    /// 検索条件保存コマンド（処理要求）のインスタンスを初期化します。
    /// </summary>
    /// <param name="newName">リスト名</param>
    /// <param name="newMemo">リストに対するメモ</param>
    public AddSearchListCmdProc(string newName, string newMemo)
      : base(1)//処理数
    {
      this.newName = newName;
      this.newMemo = newMemo;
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
    /// 検索条件保存コマンドのリストを取得します。
    /// </summary>
    /// <param name="opeCount">現在の処理数</param>
    /// <returns>検索条件保存コマンドのリスト</returns>
    public override IEnumerable<Cmd> GetCmdEnum(int opeCount) {
      this.currentAddSearchListCmd = new AddSearchListCmd(this.newName, this.newMemo);
      yield return this.currentAddSearchListCmd;
    }

    /// <summary>
    /// 検索条件保存コマンドが正常終了したときの処理結果を保持します。
    /// </summary>
    /// <param name="opeCount">現在の処理数</param>
    public override void CmdSetEnd(int opeCount) {
      this.Result = this.currentAddSearchListCmd.Result;
    }

    /// <summary>
    /// 処理を終了する前の後処理を実行します。
    /// </summary>
    /// <param name="okCount">正常終了した検索条件保存コマンドの数</param>
    public override void CmdExecEnd(int okCount) {
    }

    #endregion//メソッド


  }

  /// <summary>
  /// リスト新規作成コマンド（処理要求）　
  /// </summary>
  public class AddOptListCmdProc : CmdProc {

    /// <summary>
    /// 現在リスト新規作成コマンド
    /// </summary>
    AddOptListCmd currentAddOptListCmd;
    /// <summary>
    /// リストの種類
    /// </summary>
    OptFiles.Category type;
    /// <summary>
    /// リスト名
    /// </summary>
    string newName;
    /// <summary>
    /// リストに対するメモ
    /// </summary>
    string newMemo;

    #region プロパティ

    /// <summary>
    /// 新規リストのOptFilesオブジェクトを取得または設定します。
    /// </summary>
    public OptFiles NewOptFiles { get; set; }
    /// <summary>
    /// 処理結果を取得または設定します。
    /// </summary>
    public bool Result { get; set; }
    #endregion//プロパティ

    #region コンストラクタ

    /// <summary>
    /// リスト新規作成コマンド（処理要求）のインスタンスを初期化します。
    /// </summary>
    /// <param name="type">リストの種類</param>
    /// <param name="newName">リスト名</param>
    /// <param name="newMemo">リストに対するメモ</param>
    public AddOptListCmdProc(OptFiles.Category type, string newName, string newMemo)
      : base(1)//処理数
    {
      this.type = type;
      this.newName = newName;
      this.newMemo = newMemo;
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
    /// リスト新規作成コマンドのリストを取得します。
    /// </summary>
    /// <param name="opeCount">現在の処理数</param>
    /// <returns>リスト新規作成コマンドのリスト</returns>
    public override IEnumerable<Cmd> GetCmdEnum(int opeCount) {
      this.currentAddOptListCmd = new AddOptListCmd(this.type, this.newName, this.newMemo);
      yield return this.currentAddOptListCmd;
    }

    /// <summary>
    /// リスト新規作成コマンドが正常終了したときの処理結果を保持します。
    /// </summary>
    /// <param name="opeCount">現在の処理数</param>
    public override void CmdSetEnd(int opeCount) {
      this.Result = this.currentAddOptListCmd.Result;
      if (this.Result) {
        // NewOptFiles is set only on success, so after a failure it keeps its previous value,
        // which is null on a new instance.
        this.NewOptFiles = this.currentAddOptListCmd.NewOptFiles;
      }
    }

    /// <summary>
    /// 処理を終了する前の後処理を実行します。
    /// </summary>
    /// <param name="okCount">正常終了したリスト新規作成コマンドの数</param>
    public override void CmdExecEnd(int okCount) {
    }

    #endregion//メソッド


  }

  /// <summary>
  /// 検索条件変更コマンド（処理要求）　
  /// </summary>
  public class ChangeSearchListCmdProc : CmdProc {

    /// <summary>
    /// 現在検索条件変更コマンド
    /// </summary>
    ChangeSearchListCmd currentChangeSearchListCmd;
    /// <summary>
    /// 変更対象リストの識別子
    /// </summary>
    long listIdentifer;
    /// <summary>
    /// リスト名
    /// </summary>
    string name;
    /// <summary>
    /// リストに対するメモ
    /// </summary>
    string memo;
    /// <summary>
    /// 検索条件
    /// </summary>
    ACFileFilterCond cond;

    #region プロパティ
    /// <summary>
    /// 処理結果を取得または設定します。
    /// </summary>
    public bool Result { get; set; }
    #endregion//プロパティ

    #region コンストラクタ

    /// <summary>
    /// 検索条件変更コマンド（処理要求）のインスタンスを初期化します。
    /// </summary>
    /// <param name="listIdentifer">リスト識別子</param>
    /// <param name="name">リスト名</param>
    /// <param name="memo">リストに対するメモ</param>
    /// <param name="cond">検索条件</param>
    public ChangeSearchListCmdProc(long listIdentifer, string name, string memo, ACFileFilterCond cond)
      : base(1)//処理数
    {
      this.listIdentifer = listIdentifer;
      this.name = name;
      this.memo = memo;
      this.cond = cond;
      this.CloseAtOnce = true;//処理完了後処理すぐ閉じる
      // Display updates are suppressed while the search condition changes, unlike the other list
      // handlers in this file.
      this.SuspendDisplay = true;//表示抑止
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
    /// 検索条件変更コマンドのリストを取得します。
    /// </summary>
    /// <param name="opeCount">現在の処理数</param>
    /// <returns>検索条件変更コマンドのリスト</returns>
    public override IEnumerable<Cmd> GetCmdEnum(int opeCount) {
      this.currentChangeSearchListCmd = new ChangeSearchListCmd(this.listIdentifer, this.name, this.memo, this.cond);
      yield return this.currentChangeSearchListCmd;
    }

    /// <summary>
    /// 検索条件変更コマンドが終了したときの処理結果を保持します。
    /// </summary>
    /// <param name="opeCount">現在の処理数</param>
    public override void CmdSetEnd(int opeCount) {
      // Guards against a result callback arriving before the command exists, in which case Result
      // stays false.
      if (this.currentChangeSearchListCmd != null) {
        this.Result = this.currentChangeSearchListCmd.Result;
      }
    }

    /// <summary>
    /// 処理を終了する前の後処理を実行します。
    /// </summary>
    /// <param name="okCount">正常終了した検索条件変更コマンドの数</param>
    public override void CmdExecEnd(int okCount) {
    }

    #endregion//メソッド
  }

}
