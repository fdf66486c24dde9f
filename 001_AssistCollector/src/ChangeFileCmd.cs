/*
 * Applies a change described by a FileChangeDesc to a file and records how to reverse it.
 */
using System.Security.Cryptography;
using DirectShowDotNetWrapper;
using ACCom;
using Win32Wrapper;

namespace AssistCollector
{
    /// <summary>
    /// ファイル変更処理を作成します
    /// </summary>
    public class ChangeFileCmd : Cmd
    {
        private ACFile acFile;
        private FileChangeDesc desc;

        public bool Result { get; set; }

        public ChangeFileCmd(ACFile acFile, FileChangeDesc desc)
        {
            this.acFile = acFile;
            this.desc = desc;
        }

        protected override bool _exec(out Cmd undoCmd)
        {
            // Read before the change, so the log names the path as it was.
            string beforeFullPath = this.acFile.FullPath;

            // ACFileChange returns the description of the prior state, which becomes the undo
            // ChangeFileCmd; running that undo reapplies the prior description and yields a new
            // undo in turn.
            FileChangeDesc beforeDesc = ResMgr.ACFileMgr.ACFileChange(acFile, desc);

            ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M0001D, beforeFullPath, desc.ToString()));

            undoCmd = new ChangeFileCmd(acFile, beforeDesc);

            Result = true;
            return true;
        }
    }
}
