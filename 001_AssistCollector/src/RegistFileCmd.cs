/*
 * Registers one file path by trying each case in order. A missing file fails, and a file already
 * registered under the same path, size and creation time is skipped. If a same-content registered
 * file off the DVD drives no longer exists, it is repointed to this path as a move. Otherwise a
 * new ACFile is created, added to the new-files list and, when enabled, to the DVD drive's list,
 * then checked for identical and similar files, each with its own result list. Only a new
 * registration yields UnRegFileCmd as its undo.
 */
using System.Collections.Generic;
using System.IO;

namespace AssistCollector
{
    /// <summary>
    /// ファイル登録コマンド。Result は Results のフラグの組み合わせ:
    /// 失敗は R10000000、登録済みでスキップは R00000010、存在しなくなった同一内容の登録ファイルの
    /// 移動として処理したら R00000008、新規登録は R00000001 に同一内容あり R00000002、
    /// 類似画像あり R00000004 を加える。成功時の ACFile は登録・スキップ・移動の対象ファイル
    /// </summary>
    public class RegistFileCmd : Cmd
    {
        private string filePath;
        private uint result;
        private ACFile acFile;

        public bool CheckSPI { get; set; }
        public uint Result { get { return result; } }
        public ACFile ACFile { get { return acFile; } }

        public RegistFileCmd(string filePath)
        {
            this.filePath = filePath;
            CheckSPI = true;
        }

        protected override bool _exec(out Cmd undoCmd)
        {
            undoCmd = null;
            // Result starts as the failure flag, so the one false return (a missing file) leaves
            // it set.
            result = Results.R10000000;

            FileInfo fileInfo = new FileInfo(filePath);
            if (!fileInfo.Exists)
            {
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M0000C, filePath));
                return false;
            }

            // 登録済み
            acFile = ResMgr.ACFileMgr.GetFile(filePath, fileInfo.Length, fileInfo.CreationTime);
            // An already registered file returns success with undoCmd left null and acFile set to
            // the registered entry.
            if (acFile != null)
            {
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00028, filePath));
                result = Results.R00000010;
                return true;
            }

            // 同一内容の登録ファイルが存在しなければ、そのファイルの移動として扱う
            ACFile[] binaryFiles = ResMgr.ACFileMgr.GetSameBinaryFiles(filePath, fileInfo.Length);
            // The first same-content file that is not on a DVD drive path and no longer exists is
            // repointed to the new path. Any other candidates are left as they are.
            foreach (ACFile aFile in binaryFiles)
            {
                if (!ResMgr.DVDDriveMgr.IsDVDDrivePath(aFile.FullPath)
                    && !aFile.Exists())
                {
                    string orgFullPath = aFile.FullPath;
                    FileChangeDesc desc = new FileChangeDesc();
                    desc.FullPath = filePath;
                    ChangeFileCmd changeCmd = new ChangeFileCmd(aFile, desc);
                    // The undo produced by ChangeFileCmd is passed out directly as this command's
                    // undo.
                    changeCmd.Exec(out undoCmd);

                    // The thumbnail cache for the entry is cleared after its path has changed.
                    ResMgr.ACThumbMgr.ClearThumbnailCache(aFile);

                    ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M0002D, orgFullPath, aFile.FullPath));
                    acFile = aFile;
                    result = Results.R00000008;
                    return true;
                }
            }

            acFile = ResMgr.ACFileMgr.FileFactory.Create(filePath, fileInfo.Length, CheckSPI);
            ResMgr.ACFileMgr.Add(acFile);

            ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M0001A, acFile.FullPath));

            undoCmd = new UnRegFileCmd(acFile);
            result = Results.R00000001;

            // Every newly created entry is added to the new-files list, whatever the identical and
            // similar checks below find.
            ResMgr.OptFilesList.NewList.List.Add(acFile);

            if (ResMgr.Params.AutoUpdateDVDList && ResMgr.DVDDriveMgr.IsDVDDrivePath(acFile.FullPath))
            {
                // The first two characters of the path serve as the drive key; for example, "E:"
                // from "E:\movie\a.avi".
                CdDvdDriveInfo dvdDriveInfo = ResMgr.DVDDriveMgr.GetDriveInfo(acFile.FullPath.Substring(0, 2));
                if (dvdDriveInfo != null && dvdDriveInfo.List != null)
                {
                    dvdDriveInfo.List.List.Add(acFile);
                }
            }

            // 同一内容のファイルがあれば処理結果リストに出力する
            if (0 < binaryFiles.Length)
            {
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00030, acFile.FullPath));
                // Every same-content file counts here, including existing ones that were not taken
                // as a move. The result list holds the new file first, then the matches. Flags
                // combine: a new file with both identical and similar matches ends as 0x1 | 0x2 |
                // 0x4 = 0x7.
                result |= Results.R00000002;
                string title = ResMgr.Msgs.M00510 + ":" + acFile.Name;
                AddOptListCmd cmd = new AddOptListCmd(OptFiles.Category.Result, title, title);
                // The undo from creating the result list, held in undoCmd2, is not kept.
                Cmd undoCmd2;
                cmd.Exec(out undoCmd2);
                if (cmd.Result)
                {
                    cmd.NewOptFiles.List.Add(acFile);
                    cmd.NewOptFiles.List.AddRange(binaryFiles);
                    ACFileSys.Getinstance().OptFilesChangedRaiseEvent(new ACOptFilesChangedEventArgs(cmd.NewOptFiles.Identifier, cmd.NewOptFiles.Type, ACParentAction.Add));
                }
            }

            if (ResMgr.Params.CheckSimilarImg)
            {
                // Image analysis runs at most once per file: a stored Similar or SimilarErr state
                // skips it, and a failed analysis is marked SimilarErr.
                if (acFile.CanSimilarCheck()
                    && !acFile.IsDone(ACFileStatus.SimilarErr)
                    && !acFile.IsDone(ACFileStatus.Similar))
                {
                    SimilarInfo info = acFile.AnalyzeImage();
                    if (info != null)
                    {
                        ResMgr.SimilarInfoList.Regist(acFile.Id, info);
                        acFile.WriteSimiInfo(info);
                        acFile.SetState(ACFileStatus.Similar);
                    }
                    else
                    {
                        acFile.SetState(ACFileStatus.SimilarErr);
                    }
                }

                // 類似画像があれば処理結果リストに出力する
                List<ACFile> findList = ACFileSys.SimilarImageCheck(acFile, ResMgr.Params.ThSimilarCheck);
                // The similar search runs even when analysis was skipped or failed. A null or
                // empty result adds no flag and no list.
                if (findList != null && 0 < findList.Count)
                {
                    ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M0009A, acFile.FullPath));
                    result |= Results.R00000004;
                    string title = ResMgr.Msgs.M00558 + ":" + acFile.Name;
                    AddOptListCmd cmd = new AddOptListCmd(OptFiles.Category.Result, title, title);
                    Cmd undoCmd2;
                    cmd.Exec(out undoCmd2);
                    if (cmd.Result)
                    {
                        cmd.NewOptFiles.List.Add(acFile);
                        cmd.NewOptFiles.List.AddRange(findList.ToArray());
                        ACFileSys.Getinstance().OptFilesChangedRaiseEvent(new ACOptFilesChangedEventArgs(cmd.NewOptFiles.Identifier, cmd.NewOptFiles.Type, ACParentAction.Add));
                    }
                }
            }
            return true;
        }
    }
}
