/*
 * Moves a file through ComFunc.ForcedMove and returns a MoveFileCmd with the paths swapped as its
 * undo. An existing destination is refused unless it names the source itself. Unlike the folder
 * commands, it raises no change event.
 */
using System;
using ACCom;
using System.IO;

namespace AssistCollector
{
    public class MoveFileCmd : Cmd
    {
        private string orgPath;
        private string destPath;


        public bool Result { get; set; }

        public MoveFileCmd(string orgPath, string destpath)
        {
            this.orgPath = orgPath;
            this.destPath = destpath;
        }

        protected override bool _exec(out Cmd undoCmd)
        {
            undoCmd = null;
            try
            {
                if ( File.Exists(destPath) )
                {
                    // Case-insensitive comparison lets a case-only rename through, for example
                    // orgPath "a.txt" and destPath "A.TXT" compare equal, so the move goes ahead;
                    // any other existing destination is refused.
                    if ( string.Compare(orgPath,destPath,true)!=0 )
                    {
                        ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00092,destPath));
                        return false;
                    }
                }
                ComFunc.ForcedMove(orgPath, destPath,false);
                // Swapping the paths makes the undo move the file back.
                undoCmd = new MoveFileCmd(destPath, orgPath);
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00006, orgPath, destPath));
                Result = true;
                return true;
            }
            catch (Exception excep)
            {
                ResMgr.ACLog.WriteException(excep, String.Format(ResMgr.Msgs.M00007, orgPath, destPath));
                return false;
            }
        }
    }
}
