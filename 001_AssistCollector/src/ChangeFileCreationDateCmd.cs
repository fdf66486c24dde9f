/*
 * Sets a file's creation time through ComFunc and returns another ChangeFileCreationDateCmd
 * carrying the previous time as its undo, so undo and redo are the same class with the dates
 * swapped. Unlike the folder and list commands, it raises no change event.
 */
using System;
using System.IO;
using ACCom;

namespace AssistCollector
{
    public class ChangeFileCreationDateCmd : Cmd
    {
        private string path;
        private DateTime creationDate;


        public bool Result { get; set; }
        

        public ChangeFileCreationDateCmd(string path,DateTime creationDate)
        {
            this.path = path;
            this.creationDate = creationDate;
        }

        protected override bool _exec(out Cmd undoCmd)
        {
            undoCmd = null;
            try
            {

                FileInfo fi = new FileInfo(path);
                // Read before ComFunc changes the date, so the undo restores the value the file
                // had before this command ran.
                DateTime oldCreationDate = fi.CreationTime;
                ComFunc.ChangeFileCreationDate(path,creationDate);

                undoCmd = new ChangeFileCreationDateCmd(path,oldCreationDate);
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00043, path));
                Result = true;
                return true;
            }
            catch (Exception excep)
            {
                // Any exception, from reading the old time or from the change, is logged with the
                // path and reported as false without an undo.
                ResMgr.ACLog.WriteException(excep, String.Format(ResMgr.Msgs.M00044, path));
                return false;
            }
        }
    }
}
