/*
 * Restores a deleted search list by its identifier through SearchFilesList. It returns a
 * DeleteSearchListCmd for the same identifier as its undo, raises a search-list Add event, and
 * logs the restored list's name.
 */
namespace AssistCollector
{
    /// <summary>
    /// 削除した絞り込みリストを再追加するコマンド（DeleteSearchListCmd のアンドゥ）。
    /// SearchFilesList が削除後も保持している同じ検索条件を戻す
    /// </summary>
    public class ReAddSearchListCmd : Cmd
    {
        private long listIdentifier;

        public ReAddSearchListCmd(long listIdentifier)
        {
            this.listIdentifier = listIdentifier;
        }

        protected override bool _exec(out Cmd undoCmd)
        {
            undoCmd = null;

            // When the re-add fails, undoCmd stays null and only the identifier is logged.
            if (!ResMgr.SearchFilesList.ReAddSearchFiles(listIdentifier))
            {
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00061, listIdentifier));
                return false;
            }

            undoCmd = new DeleteSearchListCmd(listIdentifier);
            ACFileSys.Getinstance().SearchFilesChangedRaiseEvent(new ACSearchFilesChangedEventArgs(listIdentifier, ACParentAction.Add));

            ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M0005E, ResMgr.SearchFilesList.Get(listIdentifier).Name));
            return true;
        }
    }
}
