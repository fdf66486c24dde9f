/*
 * Creates a search list with a fresh default filter condition, runs it through the file manager,
 * and returns a DeleteSearchListCmd for it as undo. A null result from CreateNewSearchFiles is
 * logged with the name and reported as false without an undo command or event.
 */
using System.Collections.Generic;
namespace AssistCollector
{
    public class AddSearchListCmd : Cmd
    {
        public SearchFiles NewSearchFiles { get; set; }

        private string name;
        private string memo;

        public bool Result{get;set;}
        

        public AddSearchListCmd(string name, string memo)
        {
            this.name = name;
            this.memo = memo;
        }

        protected override bool _exec(out Cmd undoCmd)
        {
            undoCmd = null;
            
            // Each new list starts from a new ACFileFilterCond, so it never shares a condition
            // object with another list.
            NewSearchFiles = ResMgr.SearchFilesList.CreateNewSearchFiles(name, memo, new ACFileFilterCond());
            if ( NewSearchFiles == null )
            {
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00061, name));
                return false;
            }
            // Runs before the Add event is raised, so whatever FillCondList does to the list is
            // already in place when subscribers react.
            ResMgr.ACFileMgr.FillCondList(NewSearchFiles.List, null);
            undoCmd = new DeleteSearchListCmd(NewSearchFiles.Identifier);
            ACFileSys.Getinstance().SearchFilesChangedRaiseEvent(new ACSearchFilesChangedEventArgs(NewSearchFiles.Identifier, ACParentAction.Add));
            
            Result = true;
            ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M0005E,name));
            return true;

        }
    }
}
