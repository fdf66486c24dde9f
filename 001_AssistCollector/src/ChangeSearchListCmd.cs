/*
 * Replaces the name, memo and filter condition of an existing search list, found by identifier,
 * and returns a ChangeSearchListCmd as its undo. The undo carries the old name, the old memo and
 * the condition returned by ChangeCond, so undoing restores all three together. An unknown
 * identifier is logged with the new name and reported as false.
 */
using System;
namespace AssistCollector
{
    public class ChangeSearchListCmd : Cmd
    {
        private long listIdentifer;
        
        private string name;
        private string memo;
        private ACFileFilterCond cond;

        public bool Result{get;set;}

        public ChangeSearchListCmd(long listIdentifer, string name, string memo, ACFileFilterCond cond)
        {
            this.listIdentifer = listIdentifer;
            this.name = name;
            this.memo = memo;
            this.cond = cond;
        }
        protected override bool _exec(out Cmd undoCmd)
        {
            undoCmd = null;
            SearchFiles of = ResMgr.SearchFilesList.Get(listIdentifer);
            if ( of == null )
            {
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00061,name));
                return false;
            }
            String oldname = of.Name;
            string oldMemo = of.Memo;
            of.Name = name;
            of.Memo = memo;
            // ChangeCond applies the new condition using the file manager and returns the one it
            // replaced, which is why the undo can be built only after this call.
            ACFileFilterCond oldCond = of.ChangeCond(ResMgr.ACFileMgr, cond);
            ACFileSys.Getinstance().SearchFilesChangedRaiseEvent(new ACSearchFilesChangedEventArgs(listIdentifer,ACParentAction.Change));
            undoCmd = new ChangeSearchListCmd(listIdentifer,oldname,oldMemo,oldCond);
            ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M0005F,name));
            Result = true;
            return true;
        }
    }
}
