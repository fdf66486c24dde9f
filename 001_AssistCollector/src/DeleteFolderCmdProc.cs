/*
 * Deletes a folder in two phases, chosen by the operation count: base(acFileArray.Length + 1)
 * gives one operation per file plus one final folder operation. For each file index, GetCmdEnum
 * yields a removal command for each OptFiles list holding the file, then an unregister command,
 * then, if the file exists on disk, a move to the path from ACFileSys.GetDeleteFilePath. The final
 * operation walks the folder tree and yields one delete command per directory. CmdSetEnd reads the
 * "current" fields that GetCmdEnum set, so it must follow that operation's enumeration. CmdExecEnd
 * logs a summary and may raise a progress notice.
 */
using System.Collections.Generic;
using System.IO;
using System;

namespace AssistCollector
{
    /// <summary>
    /// フォルダ削除処理クラス
    /// </summary>
    public class DeleteFolderCmdProc : CmdProc
    {
        /// <summary>
        /// 現在の管理解除コマンド
        /// </summary>
        private UnRegFileCmd currentUnRegCmd;

        /// <summary>
        /// 現在のファイル削除コマンド
        /// </summary>
        private MoveFileCmd currentMoveFileCmd;

        /// <summary>
        /// 現在のフォルダ削除コマンド
        /// </summary>
        private List<DeleteFolderCmd> currentDeleteFolderCmdList;

        /// <summary>
        /// 削除対象のファイル配列
        /// </summary>
        private ACFile[] acFileArray;

        /// <summary>
        /// 削除対象のフォルダパス
        /// </summary>
        private string folderPath;

        /// <summary>
        /// 管理解除に成功したファイルの数
        /// </summary>
        private int unRegCount;

        /// <summary>
        /// ファイルの削除に成功したファイルの数
        /// </summary>
        private int deleteCount;

        /// <summary>
        /// 失敗した数
        /// </summary>
        private int failCount;

        /// <summary>
        /// 削除に成功したフォルダー数
        /// </summary>
        private int deletFolderCount;

        /// <summary>
        /// フォルダを全て削除できか
        /// </summary>
        private bool deletedAllFolder;

        /// <summary>
        /// フォルダ削除クラスのインスタンスを初期化します.
        /// </summary>
        /// <param name="acFileArray">削除対象のファイル配列</param>
        /// <param name="folderPath">削除対象のフォルダパス</param>
        public DeleteFolderCmdProc(ACFile[] acFileArray, string folderPath)
            : base(acFileArray.Length + 1)
        {
            this.acFileArray = acFileArray;
            this.folderPath = folderPath;
            CloseAtOnce = true;
            SuspendDisplay = true;
            // The list is created here and filled only in the folder phase; CmdExecEnd reads its
            // Count, so it must exist even if that phase yields nothing.
            currentDeleteFolderCmdList = new List<DeleteFolderCmd>();
        }

        /// <summary>
        /// 処理を準備し、結果を返します.
        /// </summary>
        /// <returns>true:成功, false:失敗</returns>
        public override bool CmdExecStart()
        {
            return true;
        }

        /// <summary>
        /// 指定されたフォルダ削除
        /// </summary>
        /// <param name="opeCount">動作カウント</param>
        /// <returns>ファイル削除、管理解除、フォルダ削除コマンドの列挙子</returns>
        public override IEnumerable<Cmd> GetCmdEnum(int opeCount)
        {            
            // Resetting both fields lets CmdSetEnd tell the folder operation (both null) from a
            // file operation; without this, the previous file's commands would be counted again.
            currentUnRegCmd = null;
            currentMoveFileCmd = null;

            if (opeCount < acFileArray.Length)
            {
                MoveFileCmd moveFileCmd = null;
                // Existence is checked before any command runs, so a file missing on disk is only
                // unregistered, and CmdSetEnd judges it by the unregister result alone.
                if (File.Exists(acFileArray[opeCount].FullPath))
                {
                    moveFileCmd = new MoveFileCmd(acFileArray[opeCount].FullPath, ACFileSys.GetDeleteFilePath(acFileArray[opeCount]));
                }
                               
                // バインダー削除
                for (int i = 0; i < ResMgr.OptFilesList.Count; i++)
                {
                    OptFiles optFiles = ResMgr.OptFilesList[i];
                    if (optFiles.List.IsExist(acFileArray[opeCount]))
                    {
                        // These removal commands are not kept in a field, so their results never
                        // reach any counter.
                        OptListRemoveCmd optListRemoveCmd = new OptListRemoveCmd(acFileArray[opeCount], optFiles.List);
                        yield return optListRemoveCmd;
                    }
                }
                
                currentUnRegCmd = new UnRegFileCmd(acFileArray[opeCount]);
                yield return currentUnRegCmd;

                if (moveFileCmd != null)
                {
                    currentMoveFileCmd = moveFileCmd;
                    yield return currentMoveFileCmd;
                }
            }
            else
            {
                // フォルダ削除                 
                DirectoryInfo dirInfo = new DirectoryInfo(folderPath);
                // Each folder command is recorded as well as yielded, so that CmdSetEnd can check
                // every result afterwards.
                foreach (DeleteFolderCmd deleteFolderCmd1 in enumDeleteFolderCmd(dirInfo))
                {
                    currentDeleteFolderCmdList.Add(deleteFolderCmd1);
                    yield return deleteFolderCmd1;                    
                }
            }
            
        }

        /// <summary>
        /// ディレクト内のすべてのサブディレクトリを削除する
        /// </summary>
        /// <param name="dirInfo">指定された構造のDirectoryInfo</param>
        /// <returns>フォルダ削除コマンドの列挙子</returns>
        private IEnumerable<DeleteFolderCmd> enumDeleteFolderCmd(DirectoryInfo dirInfo)
        {
            // Subdirectories are yielded before their parent, so each folder is deleted after its
            // contents; for A containing B containing C, the order is C, B, A.
            foreach (DirectoryInfo aDir in dirInfo.GetDirectories())
            {
                foreach (DeleteFolderCmd deleteFolderCmd in enumDeleteFolderCmd(aDir))
                {
                    yield return deleteFolderCmd;
                }
            }

            yield return new DeleteFolderCmd(dirInfo.FullName);
        }

        /// <summary>
        /// 処理後のセットアップ
        /// </summary>
        /// <param name="opeCount">現在の動作カウント</param>
        public override void CmdSetEnd(int opeCount)
        {
            if (currentUnRegCmd != null)
            {
                if (currentMoveFileCmd != null)
                {
                    // A file counts only if both commands succeed; if either fails, failCount
                    // rises by one and neither unRegCount nor deleteCount changes, even when
                    // unregistering worked.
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
                else
                {
                    if (currentUnRegCmd.Result)
                    {
                        unRegCount++;
                    }
                    else
                    {
                        failCount++;
                    }
                }                
            }
            else
            {
                // Reached on the folder operation; deletedAllFolder ends true only when every
                // recorded folder command succeeded, and each failure also adds to failCount.
                if (0 < currentDeleteFolderCmdList.Count)
                {
                    deletedAllFolder = true;
                    foreach (DeleteFolderCmd currentDeleteFolderCmd in currentDeleteFolderCmdList)
                    {
                        if (currentDeleteFolderCmd.Result)
                        {
                            deletFolderCount++;
                        }
                        else
                        {
                            deletedAllFolder = false;
                            failCount++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 全ての処理が終わった後の処理
        /// </summary>
        /// <param name="okCount">処理が成功した回数</param>
        public override void CmdExecEnd(int okCount)
        {
            // The summary gives the folder command count, OK or NG, and the unregistered and moved
            // file counts; deletedAllFolder stays false if no folder command was recorded, so that
            // case shows NG.
            string msgStr = string.Format(
                ResMgr.Msgs.M0004E,
                currentDeleteFolderCmdList.Count.ToString(),
                deletedAllFolder ? "OK" : "NG",
                unRegCount.ToString(),
                deleteCount.ToString());
            ResMgr.ACLog.WriteLine(msgStr);

            // A notice is raised when a folder was left or any file was unregistered or moved; if
            // every folder was deleted and no file was handled, the summary is only logged.
            if (!deletedAllFolder || 0 < unRegCount || 0 < deleteCount)
            {
                progressingNotify(new ProgressingEventArgs(null, msgStr));
            }                
        }
    }
}
