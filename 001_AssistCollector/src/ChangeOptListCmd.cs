/*
 * Replaces the name and memo of an existing option list, found by identifier, and returns a
 * ChangeOptListCmd holding the previous name and memo as its undo. If the identifier is not found,
 * the new name is logged and the command reports false.
 */
using System;
namespace AssistCollector
{
    public class ChangeOptListCmd : Cmd
    {
        private long listIdentifer;
        /// <summary>
        /// Not used to find the list; it is only copied into the change event and the undo command.
        /// </summary>
        private OptFiles.Category type;
        private string name;
        private string memo;
        
        public bool Result{get;set;}

        public ChangeOptListCmd(long listIdentifer, OptFiles.Category type,string name, string memo)
        {
            this.listIdentifer = listIdentifer;
            this.type = type;
            this.name = name;
            this.memo = memo;
        }
        protected override bool _exec(out Cmd undoCmd)
        {
            undoCmd = null;
            OptFiles of = ResMgr.OptFilesList.Get(listIdentifer);
            if ( of == null )
            {
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M0005B,name));
                return false;
            }
            // Both old values are captured before the assignments below overwrite them; otherwise
            // the undo would reapply the new values.
            String oldname = of.Name;
            string oldMemo = of.Memo;
            of.Name = name;
            of.Memo = memo;
            undoCmd = new ChangeOptListCmd(listIdentifer,type,oldname,oldMemo);
            ACFileSys.Getinstance().OptFilesChangedRaiseEvent(new ACOptFilesChangedEventArgs(listIdentifer,type,ACParentAction.Change));
            
            Result = true;
            ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M0005A,name));
            return true;
        }
    }
}
