/*
 * A list whose display condition is an ACFileFolderCond; FolderName and FolderCond read it by
 * casting Cond, so replacing Cond with another kind of condition makes them throw
 * InvalidCastException. A drop of ACFile items is accepted only when at least one of them is not
 * already in the list, and accepted drops become DropFolderListCmdProc commands.
 */
namespace AssistCollector
{
    /// <summary>
    /// 表示対象判定を”フォルダ”で行うACFile用リスト
    /// </summary>
    public class ACFolderFileList : ACFileList
    {
        /// <summary>
        /// ACフォルダウィンドウ
        /// </summary>
        public readonly ACFolderNode Parent;

        /// <summary>
        /// “フォルダ”を表示
        /// </summary>
        public string FolderName
        {
            get { return ((ACFileFolderCond)(this.Cond)).FolderCond; }
        }

        public override System.Drawing.Icon SymbolIcon
        {
            get
            {
                return ResMgr.FolderIcon16;
            }
        }

        public override System.Drawing.Bitmap SymbolImage
        {
            get
            {
                return ResMgr.FolderImage24;
            }
        }

        /// <summary>
        /// ドラッグ中に表示する文字列
        /// </summary>
        public override string DragIconText
        {
            get
            {
                // Begins with a newline, so the message appears on its own line under the drag
                // icon.
                return "\n" + ResMgr.Msgs.M00514;
            }
        }

        /// <summary>
        /// ファイルを表示するための条件
        /// </summary>
        public ACFileFolderCond FolderCond
        {
            get { return (ACFileFolderCond)this.Cond; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="parent">親ノード</param>
        /// <param name="acFileFolderCond">表示対象を判定する条件</param>
        public ACFolderFileList(ACFolderNode parent, ACFileFolderCond acFileFolderCond)
            : base(acFileFolderCond)
        {
            this.Parent = parent;
        }

        public override bool CanDrop(ACFile[] acFileArray, out string dragIconText)
        {
            dragIconText = "";
            // IsAllExist returns true for an empty array, so an empty drop is refused as well.
            if (this.IsAllExist(acFileArray))
            {
                // アイテム移動は不可
                return false;
            }
            else
            {
                dragIconText = this.DragIconText;
                return true;
            }
        }

        /// <summary>
        /// リストにドロップされたときの処理
        /// </summary>
        /// <param name="acFileArray">ドロップ要求を行ったファイルオブジェクトの配列</param>
        public override RegistBaseCmdProc DropFileOnList(ACFile[] acFileArray, int dropIndex)
        {
            if (this.IsAllExist(acFileArray))
            {
                // アイテム移動は不可
                return null;
            }
            else
            {
                // The command receives the whole array, including any files that are already in
                // the list.
                return new DropFolderListCmdProc(acFileArray, this);
            }
        }

        /// <summary>
        /// リストにドロップされたときの処理
        /// </summary>
        /// <param name="filePathArray">ドロップ要求を行ったファイルパスの配列</param>
        public override RegistBaseCmdProc DropFileOnList(string[] filePathArray, int dropIndex)
        {
            // Dropping file paths always produces a command, unlike dropping ACFile items;
            // dropIndex is not used.
            return new DropFolderListCmdProc(filePathArray, this);
        }
    }
}
