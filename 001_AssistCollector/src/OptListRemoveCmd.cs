/*
 * Removes a file from an ACOptFileList as an undoable Cmd. The undo is an OptListAddCmd that puts
 * the file back at the index the removal reported.
 */
namespace AssistCollector
{
    /// <summary>
    /// リストからファイルを取り除くコマンド。アンドゥは元の位置への追加
    /// </summary>
    public class OptListRemoveCmd : Cmd
    {
        private ACFile acFile;
        private ACOptFileList acOptFileList;

        public OptListRemoveCmd(ACFile acFile, ACOptFileList acOptFileList)
        {
            this.acFile = acFile;
            this.acOptFileList = acOptFileList;
        }

        protected override bool _exec(out Cmd undoCmd)
        {
            undoCmd = null;
            if (!acOptFileList.IsValid)
            {
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M0003F, acOptFileList.Parent.Name));
                return false;
            }

            int removeIndex = acOptFileList.Remove(acFile);
            // A negative index means the file was not removed: the command fails with no undo and
            // writes no log line.
            if (0 > removeIndex)
            {
                return false;
            }
            // For example, a file removed from index 2 is added back at index 2 by the undo.
            undoCmd = new OptListAddCmd(acFile, acOptFileList, removeIndex);
            ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M0003E, acOptFileList.Parent.Name, acFile.FullPath));
            return true;
        }
    }
}
