using System.Collections.Generic;

namespace AssistCollector
{
    /// <summary>
    /// カテゴリツリー追加処理クラス.
    /// </summary>
    public class AddTagTreeCmdProc : CmdProc
    {
        /// <summary>
        /// 現在のカテゴリⅣ追加コマンド.
        /// </summary>
        private AddTagTreeCmd currentAddTagTreeCmd;

        /// <summary>
        /// 元カテゴリⅣのコピー元.
        /// </summary>
        private TagTree orgTree;

        /// <summary>
        /// 追加後のカテゴリⅣを返す.
        /// </summary>
        public TagTree NewTagTree { get; set; }

        /// <summary>
        /// Gets or sets the result is added or not.
        /// </summary>
        public bool Result { get; set; }       

        /// <summary>
        /// カテゴリⅣ追加クラスのインスタンスを初期化します.
        /// </summary>
        /// <param name="orgTree">追加元カテゴリⅣ.</param>
        public AddTagTreeCmdProc(TagTree orgTree)
            : base(1)
        {
            // The tree is kept and passed to AddTagTreeCmd; this class never changes it.
            this.orgTree = orgTree;
            CloseAtOnce = true;
        }

        /// <summary>
        /// 処理を準備し、結果を返します.
        /// </summary>
        /// <returns>true:成功, false:失敗.</returns>
        public override bool CmdExecStart()
        {
            return true;
        }

        /// <summary>
        /// カテゴリツリー追加処理.
        /// </summary>
        /// <param name="opeCount">動作カウント.</param>
        /// <returns>カテゴリツリーの要素.</returns>
        public override IEnumerable<Cmd> GetCmdEnum(int opeCount)
        {
             // The field is assigned only when the iterator runs, so CmdSetEnd must follow
             // enumeration.
             currentAddTagTreeCmd = new AddTagTreeCmd(orgTree);
            yield return currentAddTagTreeCmd;
        }

        /// <summary>
        /// 処理後のセットアップ.
        /// </summary>
        /// <param name="opeCount">現在の動作カウント.</param>
        public override void CmdSetEnd(int opeCount)
        {
            this.Result = this.currentAddTagTreeCmd.Result;
            // NewTagTree is copied whatever Result is, so callers should check Result before using
            // it.
            this.NewTagTree = this.currentAddTagTreeCmd.NewTagTree;
        }

        /// <summary>
        /// 全ての処理が終わった後の処理.
        /// </summary>
        /// <param name="okCount">処理が成功した回数.</param>
        public override void CmdExecEnd(int okCount)
        {
        }
    }

    /// <summary>
    /// B木大分類削除処理クラス.
    /// </summary>
    public class DelTagTreeCmdProc : CmdProc
    {
        /// <summary>
        /// 現在のカテゴリⅣ削除コマンド.
        /// </summary>
        private DelTagTreeCmd currentDelTagTreeCmd;

        /// <summary>
        /// 削除するカテゴリⅣ.
        /// </summary>
        private TagTree tagTree;

        /// <summary>
        /// Gets or sets the result is deleted or not.
        /// </summary>
        public bool Result { get; set; }

        /// <summary>
        /// カテゴリⅣ削除クラスのインスタンスを初期化します.
        /// </summary>
        /// <param name="tagTree">削除するカテゴリⅣ.</param>
        public DelTagTreeCmdProc(TagTree tagTree)
            : base(1)
        {
            // Only stores the tree; the deletion is done by DelTagTreeCmd.
            this.tagTree = tagTree;
            CloseAtOnce = true;
        }

        /// <summary>
        /// 処理を準備し、結果を返します.
        /// </summary>
        /// <returns>true:成功, false:失敗.</returns>
        public override bool CmdExecStart()
        {
            return true;
        }

        /// <summary>
        /// カテゴリⅣ削除処理.
        /// </summary>
        /// <param name="opeCount">動作カウント.</param>
        /// <returns>カテゴリⅣ削除コマンドの列挙子.</returns>
        public override IEnumerable<Cmd> GetCmdEnum(int opeCount)
        {
            // The field is assigned only when the iterator runs; CmdSetEnd reads its Result.
            currentDelTagTreeCmd = new DelTagTreeCmd(tagTree);
            yield return currentDelTagTreeCmd;
        }

        /// <summary>
        /// 処理後のセットアップ.
        /// </summary>
        /// <param name="opeCount">現在の動作カウント.</param>
        public override void CmdSetEnd(int opeCount)
        {
            this.Result = this.currentDelTagTreeCmd.Result;
        }

        /// <summary>
        /// 全ての処理が終わった後の処理.
        /// </summary>
        /// <param name="okCount">処理が成功した回数.</param>
        public override void CmdExecEnd(int okCount)
        {
        }
    }

    /// <summary>
    /// カテゴリⅣ変更処理クラス.
    /// </summary>
    public class ChgTagTreeCmdProc : CmdProc
    {
        /// <summary>
        /// 現在のカテゴリⅣ変更コマンド.
        /// </summary>
        private ChgTagTreeCmd currentChgTagTreeCmd;

        /// <summary>
        /// 変更するカテゴリⅣ.
        /// </summary>
        private TagTree tagTree;

        /// <summary>
        /// 変更後の名前.
        /// </summary>
        private string newName;

        /// <summary>
        /// Gets or sets the result is changed or not.
        /// </summary>
        public bool Result { get; set; }

        /// <summary>
        /// カテゴリⅣ変更クラスのインスタンスを初期化します.
        /// </summary>
        /// <param name="tagTree">変更するカテゴリⅣの情報.</param>
        /// <param name="newName">変更後の名前.</param>
        public ChgTagTreeCmdProc(TagTree tagTree, string newName)
            : base(1)
        {
            // Only stores the tree and the new name; the rename is done by ChgTagTreeCmd.
            this.tagTree = tagTree;
            this.newName = newName;
            CloseAtOnce = true;
        }

        /// <summary>
        /// 処理を準備し、結果を返します.
        /// </summary>
        /// <returns>true:成功, false:失敗.</returns>
        public override bool CmdExecStart()
        {
            return true;
        }

        /// <summary>
        /// カテゴリⅣ変更処理.
        /// </summary>
        /// <param name="opeCount">動作カウント.</param>
        /// <returns>カテゴリⅣ変更コマンドの列挙子.</returns>
        public override IEnumerable<Cmd> GetCmdEnum(int opeCount)
        {
            // The field is assigned only when the iterator runs; CmdSetEnd reads its Result.
            currentChgTagTreeCmd = new ChgTagTreeCmd(tagTree, newName);
            yield return currentChgTagTreeCmd;
        }

        /// <summary>
        /// 処理後のセットアップ.
        /// </summary>
        /// <param name="opeCount">現在の動作カウント.</param>
        public override void CmdSetEnd(int opeCount)
        {
            this.Result = this.currentChgTagTreeCmd.Result;
        }

        /// <summary>
        /// 全ての処理が終わった後の処理.
        /// </summary>
        /// <param name="okCount">処理が成功した回数.</param>
        public override void CmdExecEnd(int okCount)
        {
        }
    }    
}
