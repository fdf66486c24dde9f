/*
 * Brings a deleted list back by its identifier through OptFilesList. It returns a DeleteOptListCmd
 * with the same identifier and category as its undo, so undo and redo alternate between the two
 * commands.
 */
namespace AssistCollector
{
    /// <summary>
    /// 削除したリストを再追加するコマンド（DeleteOptListCmd のアンドゥ）。
    /// OptFilesList が削除後も保持している同じリストを戻す
    /// </summary>
    public class ReAddOptListCmd : Cmd
    {
        private long listIdentifier;
        private OptFiles.Category type;

        public ReAddOptListCmd(long listIdentifier, OptFiles.Category type)
        {
            this.listIdentifier = listIdentifier;
            this.type = type;
        }

        protected override bool _exec(out Cmd undoCmd)
        {
            undoCmd = null;

            if (!ResMgr.OptFilesList.ReAddOptFiles(listIdentifier))
            {
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M0005B, listIdentifier));
                return false;
            }

            // The category given at construction is used for both the undo command and the Add
            // event; it is not read back from the restored list.
            undoCmd = new DeleteOptListCmd(listIdentifier, type);
            ACFileSys.Getinstance().OptFilesChangedRaiseEvent(new ACOptFilesChangedEventArgs(listIdentifier, type, ACParentAction.Add));

            ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M0005D, ResMgr.OptFilesList.Get(listIdentifier).Name));
            return true;
        }
    }
}
