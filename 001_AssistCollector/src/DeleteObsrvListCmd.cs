/*
 * Removes an observation option list by identifier and, if it carries ObserveInfo, takes that out
 * of ResMgr.Params.ObserveInfoList and stops its observer. Lookup failure logs the identifier;
 * removal failure logs the list's name; both return false. On success it returns ReAddObsrvListCmd
 * for the same identifier as undo and raises a Remove event.
 */
using System.Collections.Generic;
namespace AssistCollector
{
    public class DeleteObsrvListCmd : Cmd
    {
        private long listIdentifer;
        public bool Result{get;set;}

        public DeleteObsrvListCmd(long listIdentifer)
        {
            this.listIdentifer = listIdentifer;
            
        }
        protected override bool _exec(out Cmd undoCmd)
        {
            undoCmd = null;
            // The list is fetched before removal so its name and ObserveInfo are still available
            // afterwards.
            OptFiles of = ResMgr.OptFilesList.Get(listIdentifer);
            if ( of == null )
            {
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M0007A,listIdentifer));
                return false;
            }
            if ( !ResMgr.OptFilesList.Remove(listIdentifer) )
            {
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M0007A,of.Name));
                return false;
            }
            if ( of.ObserveInfo != null )
            {
                // Taken out of the params list before the observer is stopped.
                ResMgr.Params.ObserveInfoList.Remove( of.ObserveInfo );
                of.ObserveInfo.StopObserver();
            }
            undoCmd = new ReAddObsrvListCmd(listIdentifer);
            // Category.Obsrv is fixed here, since this command handles only observation lists.
            ACFileSys.Getinstance().OptFilesChangedRaiseEvent(new ACOptFilesChangedEventArgs(listIdentifer,OptFiles.Category.Obsrv,ACParentAction.Remove));
            
            Result = true;
            ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M0007B,of.Name));
            return true;
        }
    }
}
