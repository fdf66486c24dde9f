/*
 * Removes a search list by identifier and returns a ReAddSearchListCmd for that identifier as
 * undo. The list is fetched first so its name can still be logged after removal. An unknown
 * identifier, or a false result from Remove, is logged and reported as false without an event.
 */
using System.Collections.Generic;
namespace AssistCollector
{
    public class DeleteSearchListCmd : Cmd
    {
        private long listIdentifer;
        public bool Result{get;set;}

        public DeleteSearchListCmd(long listIdentifer)
        {
            this.listIdentifer = listIdentifer;
            
        }
        protected override bool _exec(out Cmd undoCmd)
        {
            undoCmd = null;
            SearchFiles of = ResMgr.SearchFilesList.Get(listIdentifer);
            if ( of == null )
            {
                // Only the identifier is known at this point, so it is what gets logged.
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00061,listIdentifer));
                return false;
            }
            if ( !ResMgr.SearchFilesList.Remove(listIdentifer) )
            {
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00061,of.Name));
                return false;
            }
            undoCmd = new ReAddSearchListCmd(listIdentifer);
            ACFileSys.Getinstance().SearchFilesChangedRaiseEvent(new ACSearchFilesChangedEventArgs(listIdentifer,ACParentAction.Remove));
            
            Result = true;
            ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00060,of.Name));
            return true;
        }
    }
}
