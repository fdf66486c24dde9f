/*
 * Adds a file to an ACOptFileList at a given position as an undoable Cmd. The undo it builds
 * depends on where the file was: an OptListRemoveCmd when the file was new to the list, or another
 * OptListAddCmd back to the old position when it was moved. On success, InsertIndex has moved past
 * the added file, so a caller adding several files can read it to place the next one.
 */
namespace AssistCollector
{
    /// <summary>
    /// リストの指定位置にファイルを追加するコマンド。リストにあるファイルはその位置へ移す。
    /// OrgIndex は追加前の位置（新規なら -1）、InsertIndex は実行後には次のファイルを入れる位置
    /// （追加したファイルの後ろ）になる
    /// </summary>
    public class OptListAddCmd : Cmd
    {
        private ACFile acFile;
        private ACOptFileList acOptFileList;
        /// <summary>
        /// Stays -1 until _exec runs; then Insert fills it through its out parameter.
        /// </summary>
        private int orgIndex;
        /// <summary>
        /// Passed to Insert by ref, so the list can change it before _exec moves it one step on.
        /// </summary>
        private int insertIndex;

        public int OrgIndex { get { return orgIndex; } }
        public int InsertIndex { get { return insertIndex; } }

        public OptListAddCmd(ACFile acFile, ACOptFileList acOptFileList, int insertIndex)
        {
            this.acFile = acFile;
            this.acOptFileList = acOptFileList;
            this.insertIndex = insertIndex;
            this.orgIndex = -1;
        }

        protected override bool _exec(out Cmd undoCmd)
        {
            undoCmd = null;
            // An invalid list logs the failure and returns false with undoCmd still null, so
            // nothing is added and there is nothing to undo.
            if (!acOptFileList.IsValid)
            {
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M0003F, acOptFileList.Parent.Name));
                return false;
            }

            acOptFileList.Insert(acFile, ref insertIndex, out orgIndex);

            // 移動のときの orgIndex は、そのまま元の位置へ戻す挿入位置になっている
            if (orgIndex == -1)
            {
                undoCmd = new OptListRemoveCmd(acFile, acOptFileList);
            }
            else
            {
                undoCmd = new OptListAddCmd(acFile, acOptFileList, orgIndex);
            }
            ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M0003D, acOptFileList.Parent.Name, acFile.FullPath));

            // Only reached on success: for example, insertIndex 3 becomes 4.
            insertIndex++;
            return true;
        }
    }
}
