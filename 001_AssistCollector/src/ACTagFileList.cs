/*
 * A list whose display condition is a tag filter. It can belong either to a TagFiles window or to
 * a TagNode, and each constructor sets exactly one of Parent and Parent2, leaving the other null.
 * Drops follow the folder list's rules: ACFile items are accepted only when at least one of them
 * is not already listed. Drops become DropTagListCmdProc commands.
 */
using System.Drawing;

namespace AssistCollector
{
    /// <summary>
    /// 表示対象判定を”TAG”で行うACFile用リスト
    /// </summary>
    public class ACTagFileList : ACFileList
    {
        /// <summary>
        /// TAGウィンドウ    
        /// </summary>
        public readonly TagFiles Parent;

        /// <summary>
        /// TAGノード
        /// </summary>
        public readonly TagNode Parent2;

        public override System.Drawing.Icon SymbolIcon
        {
            get
            {
                return ResMgr.TagIcon16;
            }
        }

        public override System.Drawing.Bitmap SymbolImage
        {
            get
            {
                return ResMgr.TagImage24;
            }
        }

        /// <summary>
        /// ドラッグ中に表示する文字列
        /// </summary>
        public override string DragIconText
        {
            get
            {
                return "\n" + ResMgr.Msgs.M0051E;
            }
        }

        /// <summary>
        /// ファイルを表示するための条件
        /// </summary>
        public ACFileFilterCond FilterCond
        {
            get { return (ACFileFilterCond)this.Cond; }
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="parent">親ノード</param>
        /// <param name="acFileFilterCond">表示対象を判定する条件</param>
        public ACTagFileList(TagFiles parent, ACFileFilterCond acFileFilterCond)
            : base(acFileFilterCond)
        {
            this.Parent = parent;
            // When created from a TagFiles window, the node reference stays null.
            this.Parent2 = null;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="parent">親ノード</param>
        /// <param name="acFileFilterCond">表示対象を判定する条件</param>
        public ACTagFileList(TagNode parent , ACFileFilterCond acFileFilterCond)
            : base(acFileFilterCond)
        {
            this.Parent = null;
            // When created from a TagNode, the window reference stays null.
            this.Parent2 = parent;
        }

        public override bool CanDrop(ACFile[] acFileArray, out string dragIconText)
        {
            dragIconText = "";
            // IsAllExist returns true for an empty array, so an empty drop is refused and the drag
            // text stays empty.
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

        public override RegistBaseCmdProc DropFileOnList(ACFile[] acFileArray, int dropIndex)
        {
            if (this.IsAllExist(acFileArray))
            {
                // アイテム移動は不可
                return null;
            }
            else
            {
                // The command receives every dropped file, including any already in this list;
                // dropIndex is not used.
                return new DropTagListCmdProc(acFileArray, this);
            }
        }

        public override RegistBaseCmdProc DropFileOnList(string[] filePathArray, int dropIndex)
        {
            // Dropping file paths always produces a command, without any membership check.
            return new DropTagListCmdProc(filePathArray, this);
        }
    }
}
