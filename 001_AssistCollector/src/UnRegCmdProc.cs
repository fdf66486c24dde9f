/*
 * Unregisters a batch of files, one command set per file, and when deleteFile is set also moves
 * each file that still exists on disk to the deletion folder. For each index, GetCmdEnum yields a
 * list-removal command for every option list that holds the file, then the unregister command,
 * then the move. It keeps the last two in fields, and CmdSetEnd reads them to count the result. So
 * CmdSetEnd for an index must come after the enumeration for that same index. CmdExecEnd reports
 * the totals.
 */
using System.Collections.Generic;
using System.IO;

namespace AssistCollector
{
    /// <summary>
    /// ファイル登録解除（またはファイル削除）処理クラス。
    /// ファイルごとにリストから外して登録を解除し、deleteFile ならファイルをごみ箱フォルダへ移す
    /// （DeleteFolderCmdProc のファイル処理と同じ）
    /// </summary>
    public class UnRegCmdProc : CmdProc
    {
        /// <summary>
        /// Set during GetCmdEnum and read by CmdSetEnd. Reset to null at the start of each file, so
        /// a set that stops before the unregister step counts as a failure.
        /// </summary>
        private UnRegFileCmd currentUnRegCmd;
        private MoveFileCmd currentMoveFileCmd;

        private ACFile[] acFileArray;
        private bool deleteFile;

        private int unRegCount;
        private int deleteCount;
        private int failCount;

        public UnRegCmdProc(ACFile[] acFileArray, bool deleteFile)
            : base(acFileArray.Length)
        {
            this.acFileArray = acFileArray;
            this.deleteFile = deleteFile;
            CloseAtOnce = true;
            SuspendDisplay = true;
        }

        public override bool CmdExecStart()
        {
            return true;
        }

        public override IEnumerable<Cmd> GetCmdEnum(int opeCount)
        {
            currentUnRegCmd = null;
            currentMoveFileCmd = null;

            ACFile acFile = acFileArray[opeCount];
            MoveFileCmd moveFileCmd = null;
            // The move is decided before any command runs. A file already missing on disk is only
            // unregistered, and it counts as unregistered with no deletion.
            if (deleteFile && File.Exists(acFile.FullPath))
            {
                moveFileCmd = new MoveFileCmd(acFile.FullPath, ACFileSys.GetDeleteFilePath(acFile));
            }

            // リストから外す（アンドゥで元の位置に戻る）
            for (int i = 0; i < ResMgr.OptFilesList.Count; i++)
            {
                OptFiles optFiles = ResMgr.OptFilesList[i];
                if (optFiles.List.IsExist(acFile))
                {
                    // One removal per list that holds the file. These results do not enter any of
                    // the counts.
                    yield return new OptListRemoveCmd(acFile, optFiles.List);
                }
            }

            currentUnRegCmd = new UnRegFileCmd(acFile);
            yield return currentUnRegCmd;

            if (moveFileCmd != null)
            {
                // Assigned only when the move is reached. If a set stops after unregistering but
                // before the move, a successful unregister still counts only toward unRegCount.
                currentMoveFileCmd = moveFileCmd;
                yield return currentMoveFileCmd;
            }
        }

        public override void CmdSetEnd(int opeCount)
        {
            // Example with deleteFile: the unregister succeeds and the move fails. That gives
            // failCount 1 and no unRegCount, although the file is no longer registered.
            if (currentUnRegCmd == null)
            {
                failCount++;
            }
            else if (currentMoveFileCmd != null)
            {
                if (currentUnRegCmd.Result && currentMoveFileCmd.Result)
                {
                    unRegCount++;
                    deleteCount++;
                }
                else
                {
                    failCount++;
                }
            }
            else if (currentUnRegCmd.Result)
            {
                unRegCount++;
            }
            else
            {
                failCount++;
            }
        }

        public override void CmdExecEnd(int okCount)
        {
            // deleteCount only ever rises together with unRegCount, so it never exceeds it.
            string msgStr = string.Format(ResMgr.Msgs.M00047, ProcCount, unRegCount, deleteCount, failCount);
            ResMgr.ACLog.WriteLine(msgStr);
            progressingNotify(new ProgressingEventArgs(null, msgStr));
        }
    }
}
