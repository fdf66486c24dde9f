/*
 * Creates a folder through ComFunc and returns a DeleteFolderCmd for the same path as its undo. It
 * then raises a folder event and logs the path. Any exception is logged and reported as false.
 */
using System;
using ACCom;

namespace AssistCollector
{
    public class CreateFolderCmd : Cmd
    {
        private string folderPath;


        public bool Result { get; set; }
        

        public CreateFolderCmd(string folderPath)
        {
            this.folderPath = folderPath;
        }



        protected override bool _exec(out Cmd undoCmd)
        {
            undoCmd = null;
            try
            {
                ComFunc.CreateFolder(folderPath);
                // DeleteFolderCmd refuses a folder that contains files, so this undo fails if
                // files were put into the new folder in the meantime.
                undoCmd = new DeleteFolderCmd(folderPath);
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M0004B, folderPath));
                // Raised with ACParentAction.Change, not Add, like the other folder commands.
                ACFileSys.Getinstance().FolderChangedRaiseEvent(new ACFolderChangedEventArgs(folderPath, ACParentAction.Change));
                Result = true;
                return true;
            }
            catch (Exception excep)
            {
                ResMgr.ACLog.WriteException(excep, String.Format(ResMgr.Msgs.M00002, folderPath));
                return false;
            }
        }
    }
}
