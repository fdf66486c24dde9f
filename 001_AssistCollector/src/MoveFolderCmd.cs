/*
 * Moves a folder through ComFunc and returns a MoveFolderCmd with the paths swapped as its undo.
 * It then raises one or two folder events so that views of both affected locations hear about the
 * move. Any exception is logged with both paths and reported as false.
 */
using System;
using System.IO;
using ACCom;

namespace AssistCollector
{
    public class MoveFolderCmd : Cmd
    {
        private string orgPath;
        private string destPath;

        
        public bool Result { get; set; }

        public MoveFolderCmd(string orgPath, string destpath)
        {
            this.orgPath = orgPath;
            this.destPath = destpath;
        }

        protected override bool _exec(out Cmd undoCmd)
        {
            undoCmd = null;
            try
            {
                ComFunc.MoveFolder(orgPath, destPath);
                undoCmd = new MoveFolderCmd(destPath, orgPath);
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00048, orgPath, destPath));
                // Always raised for the source path.
                ACFileSys.Getinstance().FolderChangedRaiseEvent(new ACFolderChangedEventArgs(orgPath, ACParentAction.Change));
                // A second event only when the parent folders differ: C:\a\x to C:\a\y raises one
                // event, C:\a\x to C:\b\x raises two. The comparison is case-sensitive, so parents
                // that differ only in case also raise two.
                if (Path.GetDirectoryName(orgPath) != Path.GetDirectoryName(destPath))
                {
                    ACFileSys.Getinstance().FolderChangedRaiseEvent(new ACFolderChangedEventArgs(destPath, ACParentAction.Change));
                }
                Result = true;
                return true;
            }
            catch (Exception excep)
            {
                ResMgr.ACLog.WriteException(excep, String.Format(ResMgr.Msgs.M00049, orgPath, destPath));
                return false;
            }
        }
    }
}
