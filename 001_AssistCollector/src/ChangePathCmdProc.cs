using System.Collections.Generic;
using System.IO;

namespace AssistCollector
{
    /// <summary>
    /// Change the path of the file specified to the specified path.
    /// </summary>
    public class ChangePathCmdProc : CmdProc
    {
        /// <summary>
        /// Cmd to change current
        /// </summary>
        private ChangeFileCmd changeFileCmd;

        /// <summary>
        /// file list
        /// </summary>
        private ACFile[] acFileArray;

        /// <summary>
        /// Change the destination path of file
        /// </summary>
        private string destHeadPath;

        /// <summary>
        /// Origin path of a file to change
        /// </summary>
        private string orgHeadPath;

        /// <summary>
        /// Whether to check non-existent files
        /// </summary>
        private bool chkNonExist;

        /// <summary>
        /// Change the number of target file
        /// </summary>
        private int chgCount;

        /// <summary>
        /// Exec change path
        /// </summary>
        public bool Result { get; set; }

        /// <summary>
        /// Initializes a new instance of the ChangePathCmdProc class.
        /// </summary>
        /// <param name="acFileArray">File list.</param>
        /// <param name="orgHeadPath">Origin path of a file to change.</param>
        /// <param name="destHeadPath">Change the destination path of file.</param>
        /// <param name="chkNonExist">Whether to check non-existent files.</param>
        public ChangePathCmdProc(ACFile[] acFileArray, string orgHeadPath, string destHeadPath, bool chkNonExist = false)
            : base(1)
        {
            // chkNonExist defaults to false, meaning every matching file is re-pathed whether or
            // not it exists.
            this.acFileArray = acFileArray;
            this.orgHeadPath = orgHeadPath;
            this.destHeadPath = destHeadPath;
            this.chkNonExist = chkNonExist;
            CloseAtOnce = true;
            // Display updates stay suspended while many file records change.
            SuspendDisplay = true;
            chgCount = 0;
        }

        /// <summary>
        /// Prepare processing, while handing back result.
        /// </summary>
        /// <returns>True is successful, False means failure.</returns>
        public override bool CmdExecStart()
        {
            return true;
        }

        /// <summary>
        /// Searches the specified directory, and register the change command.
        /// </summary>
        /// <param name="opeCount">Number of operations. The value is zero origin.</param>
        /// <returns>Change command enumerator.</returns>
        public override IEnumerable<Cmd> GetCmdEnum(int opeCount)
        {
            changeFileCmd = null;

            for (int i = 0; i < acFileArray.Length; i++)
            {
                var fullPath = acFileArray[i].FullPath;

                // A value of "*" matches every file. Otherwise the head must be a case-insensitive
                // prefix of the full path.
                if ((orgHeadPath == "*")
                    || string.Compare(orgHeadPath, 0, fullPath, 0, orgHeadPath.Length, true) == 0)
                {
                    // Files already under the destination head are skipped, so running this twice
                    // does not re-path them again.
                    if (string.Compare(destHeadPath, 0, fullPath, 0, destHeadPath.Length, true) != 0)
                    {
                        // When chkNonExist is set, only files missing on disk are re-pathed.
                        if (!this.chkNonExist || !File.Exists(fullPath))
                        {
                            var fileChangeDesc = new FileChangeDesc();

                            // The head is swapped. For example, org "C:\Old", dest "D:\New" and
                            // path "C:\old\a.txt" give "D:\New\a.txt"; with "*" the drive part
                            // is swapped, "e:\a.txt" to dest "d:" gives "d:\a.txt".
                            fileChangeDesc.FullPath = destHeadPath + acFileArray[i].FullPath.Substring((orgHeadPath == "*") ? destHeadPath.Length : orgHeadPath.Length);

                            changeFileCmd = new ChangeFileCmd(acFileArray[i], fileChangeDesc);
                            // This counts the commands yielded, not the commands that succeeded.
                            chgCount++;
                            yield return changeFileCmd;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Setup after processing.
        /// </summary>
        /// <param name="opeCount">Current number of operations. The value is zero origin.</param>
        public override void CmdSetEnd(int opeCount)
        {
        }

        /// <summary>
        /// All the process is finished.
        /// </summary>
        /// <param name="okCount">Number of normal processing.</param>
        public override void CmdExecEnd(int okCount)
        {
            // Result and the message depend on chgCount, so they report queued changes even if
            // some of them failed.
            if (0 < chgCount)
            {
                this.Result = true;
                string errMessage = string.Format(ResMgr.Msgs.M0007E, chgCount.ToString(), this.destHeadPath);
                ResMgr.ACLog.WriteLine(errMessage);
                progressingNotify(new ProgressingEventArgs(null, errMessage));
            }
        }
    }
}
