/*
 * Creates an option list of the given category from a name and memo through ResMgr.OptFilesList. A
 * null result from CreateNewOptFiles is logged and reported as false with no undo command. On
 * success the command returns a DeleteOptListCmd for the new list as its undo, raises an Add event
 * and logs the name.
 */
namespace AssistCollector
{
    public class AddOptListCmd : Cmd
    {
        private OptFiles.Category type;
        private string name;
        private string memo;

        /// <summary>
        /// Filled in by _exec; it stays null until the command runs and is null after a failed
        /// creation.
        /// </summary>
        public OptFiles NewOptFiles { get; set; }
        public bool Result { get; set; }

        public AddOptListCmd(OptFiles.Category type,string name, string memo)
        {
            this.type = type;
            this.name = name;
            this.memo = memo;
        }

        protected override bool _exec(out Cmd undoCmd)
        {
            undoCmd = null;
            NewOptFiles = ResMgr.OptFilesList.CreateNewOptFiles(name, memo, type);
            if ( NewOptFiles == null )
            {
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M0005B,name));
                return false;
            }
            // The undo can only be built here, because it needs the identifier that creation
            // assigned.
            undoCmd = new DeleteOptListCmd(NewOptFiles.Identifier,type);
            ACFileSys.Getinstance().OptFilesChangedRaiseEvent(new ACOptFilesChangedEventArgs(NewOptFiles.Identifier,type,ACParentAction.Add));
            
            Result = true;
            ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M0005D,name));
            return true;
        }
    }
}
