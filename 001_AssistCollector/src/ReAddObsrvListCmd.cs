/*
 * Restores a deleted observed list by its identifier. It puts the list's observe information back
 * into the settings and restarts its observer. It then returns a delete command as its undo and
 * raises an Add change event.
 */
namespace AssistCollector
{
    /// <summary>
    /// 削除した監視リストを再追加するコマンド（DeleteObsrvListCmd のアンドゥ）。
    /// OptFilesList が保持している同じリストを戻し、その監視情報も設定に戻す
    /// </summary>
    public class ReAddObsrvListCmd : Cmd
    {
        private long listIdentifier;

        public ReAddObsrvListCmd(long listIdentifier)
        {
            this.listIdentifier = listIdentifier;
        }

        protected override bool _exec(out Cmd undoCmd)
        {
            undoCmd = null;

            // A failed re-add leaves undoCmd null and logs only the identifier, because no list
            // object is fetched on this path.
            if (!ResMgr.OptFilesList.ReAddOptFiles(listIdentifier))
            {
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M0007A, listIdentifier));
                return false;
            }
            OptFiles of = ResMgr.OptFilesList.Get(listIdentifier);
            // A list without observe information is restored without touching the settings or
            // starting an observer.
            if (of.ObserveInfo != null)
            {
                ResMgr.Params.ObserveInfoList.Add(of.ObserveInfo);
                of.ObserveInfo.StartObserver();
            }

            undoCmd = new DeleteObsrvListCmd(listIdentifier);
            ACFileSys.Getinstance().OptFilesChangedRaiseEvent(new ACOptFilesChangedEventArgs(listIdentifier, OptFiles.Category.Obsrv, ACParentAction.Add));

            ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M0007C, of.Name));
            return true;
        }
    }
}
