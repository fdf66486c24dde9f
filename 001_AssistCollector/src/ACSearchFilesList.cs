/*
 * A list whose display condition is a search filter. It supplies search icons and lets FilterCond
 * read the condition by casting Cond. Dropped file paths become RegistCmdProc commands, and ACFile
 * drops keep the base class's refusal.
 */
using System.Drawing;


namespace AssistCollector
{
    /// <summary>
    /// 表示対象判定を”検索条件”で行うACFile用リスト
    /// </summary>
    public class ACSearchFilesList : ACFileList
    {
        /// <summary>
        /// 親ノード
        /// </summary>
        public readonly SearchFiles Parent;

        public override System.Drawing.Icon SymbolIcon
        {
            get
            {
                return ResMgr.SearchIcon16;
            }
        }

        public override System.Drawing.Bitmap SymbolImage
        {
            get
            {
                return ResMgr.SearchImage24;
            }
        }

        /// <summary>
        /// ファイルを表示するための条件
        /// </summary>
        public ACFileFilterCond FilterCond
        {
            // The cast succeeds only while Cond is an ACFileFilterCond, which the constructor
            // sets.
            get { return (ACFileFilterCond)this.Cond; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="parent">親ノード</param>
        /// <param name="acFileFilterCond">表示対象を判定する条件</param>
        public ACSearchFilesList(SearchFiles parent, ACFileFilterCond acFileFilterCond)
            : base(acFileFilterCond)
        {
            this.Parent = parent;
        }

        public override RegistBaseCmdProc DropFileOnList(string[] filePathArray, int dropIndex)
        {
            // Returns the same command as the base class; dropIndex is ignored.
            return new RegistCmdProc(filePathArray);
        }
    }
}
