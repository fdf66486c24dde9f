using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// Searches the specified directory, and moves the folder.
    /// </summary>
    public class MoveFolderCmdProc : CmdProc
    {
        /// <summary>
        /// Current folder movement command.
        /// </summary>
        private MoveFolderCmd currentMoveFolderCmd;

        /// <summary>
        /// Directory bending command (obtained by while searching).
        /// </summary>
        private ChangeFileCmd changeFileCmd;

        /// <summary>
        /// File array
        /// </summary>
        private ACFile[] acFileArray;

        /// <summary>
        /// Origin folder path
        /// </summary>
        private string orgFolderPath;

        /// <summary>
        /// Move destination folder path
        /// </summary>
        private string destFolderPath;

        /// <summary>
        /// Gets or sets the process result.
        /// </summary>
        public bool Result { get; set; }

        /// <summary>
        /// Initializes a new instance of the MoveFolderCmdProc class.
        /// </summary>
        /// <param name="acFileArray">File array.</param>
        /// <param name="orgFolderPath">Origin folder path.</param>
        /// <param name="destFolderPath">Move destination folder path.</param>
        public MoveFolderCmdProc(ACFile[] acFileArray, string orgFolderPath, string destFolderPath)
            : base(1)
        {
            // All commands for this folder move are yielded from one operation, matching base(1).
            this.acFileArray = acFileArray;
            this.orgFolderPath = orgFolderPath;
            this.destFolderPath = destFolderPath;
            CloseAtOnce = true;
            // Display updates stay suspended while many file records change.
            SuspendDisplay = true;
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
        /// 指定されたディレクトリを検索し、フォルダを移動する
        /// </summary>
        /// <param name="opeCount">Number of operations. The value is zero origin.</param>
        /// <returns>Bundled command enumerator.</returns>
        public override IEnumerable<Cmd> GetCmdEnum(int opeCount)
        {
            changeFileCmd = null;
            var moveFolderCmd = new MoveFolderCmd(orgFolderPath, destFolderPath);

            // Every file record is re-pointed before the folder command itself is yielded.
            for (int i = 0; i < acFileArray.Length; i++)
            {
                var fileChangeDesc = new FileChangeDesc();

                // Explorer側でフォルダが移動した際は、既に移動済み
                fileChangeDesc.FullPath = acFileArray[i].FullPath.Replace(orgFolderPath, destFolderPath);
                                
                // changeFileCmd keeps only the last command created; it is not read here
                // afterwards.
                changeFileCmd = new ChangeFileCmd(acFileArray[i], fileChangeDesc);
                yield return changeFileCmd;
            }

            // The folder move comes last, after every file record has been updated.
            currentMoveFolderCmd = moveFolderCmd;
            yield return currentMoveFolderCmd;
        }

        /// <summary>
        /// 処理後のセットアップ.
        /// </summary>
        /// <param name="opeCount">現在の動作カウント.</param>
        public override void CmdSetEnd(int opeCount)
        {
        }

        /// <summary>
        /// 全ての処理が終わった後の処理
        /// </summary>
        /// <param name="okCount">処理が成功した回数</param>
        public override void CmdExecEnd(int okCount)
        {
            // Any single successful command counts as success, so a partial move still sets
            // Result.
            if (0 < okCount)
            {
                this.Result = true;
            }
            else
            {
                // This failure message is both logged and sent to the progress listener.
                string errMessage = string.Format(ResMgr.Msgs.M00049, orgFolderPath, destFolderPath);
                ResMgr.ACLog.WriteLine(errMessage);
                progressingNotify(new ProgressingEventArgs(null, errMessage));
            }
        }
    }
}
