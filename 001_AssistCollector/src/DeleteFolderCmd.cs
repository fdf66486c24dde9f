/*
 * Deletes a folder only if it exists and has no files directly inside it; either failed check is
 * logged and reported as false. After deletion it waits one second. It then returns a
 * CreateFolderCmd for the same path as its undo and raises a folder event.
 */
using System;
using System.IO;
using ACCom;

namespace AssistCollector
{
    public class DeleteFolderCmd : Cmd
    {
        private string folderPath;


        public bool Result { get; set; }
        

        public DeleteFolderCmd(string folderPath)
        {
            this.folderPath = folderPath;
        }

        protected override bool _exec(out Cmd undoCmd)
        {
            undoCmd = null;
            try
            {
                DirectoryInfo di = new DirectoryInfo(folderPath);
                if (!di.Exists)
                {
                    ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M0000B, folderPath));
                    return false;

                }
                // GetFiles without options lists only files at the top level, so a folder whose
                // files all sit in subfolders passes this check.
                if (0 < di.GetFiles().Length)
                {
                    ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M0004D, folderPath));
                    return false;
                }
                ComFunc.DeleteFolder(folderPath);
                // Blocks the calling thread for one second before the undo is built and the event
                // raised.
                System.Threading.Thread.Sleep(1000);
                // Recreates the folder empty; files are never involved, because the check above
                // allowed deletion only when no top-level files were present.
                undoCmd = new CreateFolderCmd(folderPath);
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M0004C, folderPath));
                ACFileSys.Getinstance().FolderChangedRaiseEvent(new ACFolderChangedEventArgs(folderPath, ACParentAction.Change));
                Result = true;
                return true;
            }
            catch (Exception excep)
            {
                ResMgr.ACLog.WriteException(excep, String.Format(ResMgr.Msgs.M00003, folderPath));
                return false;
            }
        }
    }
}
