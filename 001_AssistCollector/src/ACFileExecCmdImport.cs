/*
 * Registers a single file in the collection as an undoable command, in two variants: ImportFileCmd
 * works from an ACFileInfo description and AddInterimFileCmd from an existing ACFile. Both first
 * look for registered files with the same binary. If one of them is off a DVD drive and no longer
 * exists on disk, they repoint it at the new path through ChangeFileCmd instead of registering a
 * new file. Otherwise they create and register a new ACFile and add it to the new-files list, and
 * to its DVD drive's list when enabled. They then build result lists for same-binary and
 * similar-image matches. Result is set to one outcome and then OR'd with a flag for each kind of
 * match found, and the undo unregisters the new file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Serialization;
using System.IO;

namespace AssistCollector
{
    /// <summary>
    /// Import
    /// </summary>
    public class ImportFileCmd : Cmd
    {
        /// <summary>
        /// Outcome code read by the caller after execution; _exec overwrites it on every path, so
        /// this starting value is seen only before the command runs.
        /// </summary>
        private uint result = 0;
        public uint Result { get { return result; } }

        /// <summary>
        /// Description of the file to import; its path, size and creation date are used both to
        /// detect an existing registration and to create the new ACFile.
        /// </summary>
        private ACFileInfo acFileInfo;

        public ACFileInfo ACFileInfo
        {
            get { return acFileInfo; }
        }

        /// <summary>
        /// Import
        /// </summary>
        /// <param name="acFileInfo">ACFileInfo</param>
        public ImportFileCmd(ACFileInfo acFileInfo)
        {
            this.acFileInfo = acFileInfo;
        }

        /// <summary>
        /// Execute
        /// </summary>
        /// <param name="undoCmd">Undo Command</param>
        protected override bool _exec(out Cmd undoCmd)
        {
            // Stays null when the file is already registered, so that case leaves nothing to undo.
            undoCmd = null;
            // Held only while the steps below run; if a call throws before one of the later
            // assignments, this is the value Result shows.
            result = Results.R10000000;

            // Lookup by path, size and creation date; a hit makes the import a duplicate, and
            // nothing in the collection is changed.
            ACFile acFile = ResMgr.ACFileMgr.GetFile(acFileInfo.FullPath, acFileInfo.Size, acFileInfo.CreateDate);
            if (acFile != null)
            {
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00028, acFileInfo.FullPath));
                result = Results.R00000010;
                return true; // Already Exist
            }
            
            // Same Binary Search
            ACFile[] binaryFiles = ResMgr.ACFileMgr.GetSameBinaryFiles(acFileInfo.FullPath, acFileInfo.Size);
            // The first candidate that is off a DVD drive and missing on disk is taken as the same
            // file under a new path, so it is renamed rather than registered twice. Missing files
            // on DVD paths are never repointed.
            foreach (ACFile aFile in binaryFiles)
            {
                if (!ResMgr.DVDDriveMgr.IsDVDDrivePath(aFile.FullPath)
                    && !aFile.Exists()) // import dvd 0byte file is error when reboot, avoiding binary mistaken
                { // Binary missmatch, not exist, but same size/hash/crc
                    // Saved before the change because ChangeFileCmd rewrites aFile.FullPath, and
                    // the log needs both the old and the new path.
                    string orgFullPath = aFile.FullPath;
                    FileChangeDesc desc = new FileChangeDesc();
                    desc.FullPath = acFileInfo.FullPath;
                    ChangeFileCmd changeCmd = new ChangeFileCmd(aFile, desc);
                    // The rename's undo becomes this command's undo, so undoing restores the old
                    // path instead of unregistering a file.
                    changeCmd.Exec(out undoCmd);

                    // Thumbnail Cache
                    ResMgr.ACThumbMgr.ClearThumbnailCache(aFile);

                    ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M0002D, orgFullPath, aFile.FullPath));
                    result = Results.R00000008;
                    return true;
                }
            }

            // Filename, Folder, Alt
            acFile = ResMgr.ACFileMgr.FileFactory.Create(acFileInfo.FullPath, acFileInfo.Size, true /*newFile*/);
            // Registers the freshly created file together with its description; Create is told the
            // file is new.
            ResMgr.ACFileMgr.Add(acFile, acFileInfo);

            // long.MaxValue serves as the no-CRC value, so any other value marks the CRC32 step as
            // already done for this file.
            if (acFileInfo.Crc32 != long.MaxValue)
            { // CRC32
                acFile.SetState(ACFileStatus.Crc32);
            }

            // A thumbnail is built from the named image at the configured size and background
            // colour only when a name is given; both null and empty skip it.
            if (acFileInfo.ThumbnailName != null && 0 < acFileInfo.ThumbnailName.Length)
            {
                ResMgr.ACThumbMgr.ImageToThumbnail(acFile, acFileInfo.ThumbnailName, ResMgr.Params.ThumbSize.Width, ResMgr.Params.ThumbSize.Height, ResMgr.ThumbBGColor);
                acFile.SetState(ACFileStatus.Thumb);
            }

            ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M0001A, acFile.FullPath));

            // From here on the file is registered, so undo unregisters it; the result-list
            // commands below keep their own undo to themselves.
            undoCmd = new UnRegFileCmd(acFile);
            // Plain assignment sets the new-file outcome, and the match checks below only OR flags
            // into it, e.g. a new file with a same-binary match and a similar image ends as
            // R00000001 | R00000002 | R00000004.
            result = Results.R00000001;

            // Result
            ResMgr.OptFilesList.NewList.List.Add(acFile);

            // DVD Drive
            if (ResMgr.Params.AutoUpdateDVDList && ResMgr.DVDDriveMgr.IsDVDDrivePath(acFile.FullPath))
            {
                // Substring(0, 2) takes the drive prefix, e.g. "D:" from "D:\pics\a.jpg", as the
                // drive key; the file is added only if that drive has a list.
                CdDvdDriveInfo dvdDriveInfo = ResMgr.DVDDriveMgr.GetDriveInfo(acFile.FullPath.Substring(0, 2));
                if (dvdDriveInfo != null && dvdDriveInfo.List != null)
                {
                    dvdDriveInfo.List.List.Add(acFile);
                }
            }

            // Candidates found earlier still count here even though none was repointed, because
            // each one was on a DVD drive or still exists.
            if (0 < binaryFiles.Length)
            { // Same Binary Found
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00030, acFile.FullPath));
                result |= Results.R00000002;
                string title = ResMgr.Msgs.M00510 + ":" + acFile.Name;
                // Result-category list whose name and memo are both the same-binary message joined
                // to the file name.
                AddOptListCmd cmd = new AddOptListCmd(OptFiles.Category.Result, title, title);
                Cmd undoCmd2;
                // undoCmd2 is received but not passed on, so undoCmd stays the UnRegFileCmd set
                // above.
                cmd.Exec(out undoCmd2);
                // The list is filled and announced only if its creation succeeded; the new file
                // comes first, followed by every same-binary candidate.
                if (cmd.Result)
                {
                    cmd.NewOptFiles.List.Add(acFile);
                    cmd.NewOptFiles.List.AddRange(binaryFiles);
                    ACFileSys.Getinstance().OptFilesChangedRaiseEvent(new ACOptFilesChangedEventArgs(cmd.NewOptFiles.Identifier, cmd.NewOptFiles.Type, ACParentAction.Add));
                }
            }

            if (ResMgr.Params.CheckSimilarImg)
            {
                // Analysis runs at most once per file: a file already marked Similar or SimilarErr
                // is skipped, and a failure is recorded as SimilarErr so it is not retried.
                if (acFile.CanSimilarCheck()
                    && !acFile.IsDone(ACFileStatus.SimilarErr)
                    && !acFile.IsDone(ACFileStatus.Similar))
                { // Similar Information Analysis
                    SimilarInfo info = acFile.AnalyzeImage();
                    if (info != null)
                    { // Success
                        // The info is stored under the file id in the shared list and on the file
                        // itself before the state flag is set.
                        ResMgr.SimilarInfoList.Regist(acFile.Id, info);
                        acFile.WriteSimiInfo(info);
                        acFile.SetState(ACFileStatus.Similar);
                    }
                    else
                    { // Failed
                        acFile.SetState(ACFileStatus.SimilarErr);
                    }
                }

                // The search runs even when no analysis was done here, with ThSimilarCheck as the
                // threshold; a null and an empty result both mean no match.
                List<ACFile> findList = ACFileSys.SimilarImageCheck(acFile, ResMgr.Params.ThSimilarCheck);
                if (findList != null && 0 < findList.Count)
                { // Similar Image Found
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
            // Every path that reaches this point reports success, whatever flags were set.
            return true;
        }
    }

    /// <summary>
    /// Add Interim File Cmd
    /// </summary>
    public class AddInterimFileCmd : Cmd
    {
        private uint result = 0;
        public uint Result { get { return result; } }

        /// <summary>
        /// Starts as the caller's file and is replaced in _exec by the newly created registered
        /// file, so ACFile returns that new object after a registration.
        /// </summary>
        private ACFile acFile;

        /// <summary>
        /// File
        /// </summary>
        public ACFile ACFile
        {
            get { return acFile; }
        }

        /// <summary>
        /// Import
        /// </summary>
        /// <param name="acFile">File</param>
        public AddInterimFileCmd(ACFile acFile)
        {
            this.acFile = acFile;
        }

        /// <summary>
        /// Execute
        /// </summary>
        /// <param name="undoCmd">Undo Command</param>
        protected override bool _exec(out Cmd undoCmd)
        {
            undoCmd = null;
            result = Results.R10000000;

            // Same Binary Search
            ACFile[] binaryFiles = ResMgr.ACFileMgr.GetSameBinaryFiles(acFile.FullPath, acFile.Size);
            // Same move detection as ImportFileCmd, keyed on this file's path and size; unlike
            // ImportFileCmd, there is no prior check for an identical registration.
            foreach (ACFile aFile in binaryFiles)
            {
                if (!ResMgr.DVDDriveMgr.IsDVDDrivePath(aFile.FullPath)
                    && !aFile.Exists()) // import dvd 0byte file is error when reboot, avoiding binary mistaken
                { // Binary missmatch, not exist, but same size/hash/crc
                    string orgFullPath = aFile.FullPath;
                    FileChangeDesc desc = new FileChangeDesc();
                    desc.FullPath = acFile.FullPath;
                    ChangeFileCmd changeCmd = new ChangeFileCmd(aFile, desc);
                    changeCmd.Exec(out undoCmd);

                    // Thumbnail Cache
                    ResMgr.ACThumbMgr.ClearThumbnailCache(aFile);

                    ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M0002D, orgFullPath, aFile.FullPath));
                    result = Results.R00000008;
                    return true;
                }
            }

            // Filename, Folder, Alt
            acFile = ResMgr.ACFileMgr.FileFactory.Create(acFile.FullPath, acFile.Size, true /*newFile*/);
            // Registered without an ACFileInfo, so no CRC32 or thumbnail state is set here, unlike
            // ImportFileCmd.
            ResMgr.ACFileMgr.Add(acFile);

            // Logged with its own message, which differs from the one ImportFileCmd uses for a new
            // registration.
            ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M0001C, acFile.FullPath));

            undoCmd = new UnRegFileCmd(acFile);
            result = Results.R00000001;

            // Result
            ResMgr.OptFilesList.NewList.List.Add(acFile);

            // Same DVD list update as ImportFileCmd, keyed on the first two characters of the
            // path.
            if (ResMgr.Params.AutoUpdateDVDList && ResMgr.DVDDriveMgr.IsDVDDrivePath(acFile.FullPath))
            {
                CdDvdDriveInfo dvdDriveInfo = ResMgr.DVDDriveMgr.GetDriveInfo(acFile.FullPath.Substring(0, 2));
                if (dvdDriveInfo != null && dvdDriveInfo.List != null)
                {
                    dvdDriveInfo.List.List.Add(acFile);
                }
            }

            // Builds a result list of the new file plus all same-binary candidates, as
            // ImportFileCmd does, again without passing on the list's undo.
            if (0 < binaryFiles.Length)
            { // Same Binary Found
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00030, acFile.FullPath));
                result |= Results.R00000002;
                string title = ResMgr.Msgs.M00510 + ":" + acFile.Name;
                AddOptListCmd cmd = new AddOptListCmd(OptFiles.Category.Result, title, title);
                Cmd undoCmd2;
                cmd.Exec(out undoCmd2);
                if (cmd.Result)
                {
                    cmd.NewOptFiles.List.Add(acFile);
                    cmd.NewOptFiles.List.AddRange(binaryFiles);
                    ACFileSys.Getinstance().OptFilesChangedRaiseEvent(new ACOptFilesChangedEventArgs(cmd.NewOptFiles.Identifier, cmd.NewOptFiles.Type, ACParentAction.Add));
                }
            }

            // Same one-time similarity analysis and search as ImportFileCmd, adding a result list
            // when similar images are found.
            if (ResMgr.Params.CheckSimilarImg)
            {
                if (acFile.CanSimilarCheck() 
                    && !acFile.IsDone(ACFileStatus.SimilarErr)
                    && !acFile.IsDone(ACFileStatus.Similar))
                { // Similar Information Analysis
                    SimilarInfo info = acFile.AnalyzeImage();
                    if (info != null)
                    { // Success
                        ResMgr.SimilarInfoList.Regist(acFile.Id, info);
                        acFile.WriteSimiInfo(info);
                        acFile.SetState(ACFileStatus.Similar);
                    }
                    else
                    { // Failed
                        acFile.SetState(ACFileStatus.SimilarErr);
                    }
                }

                List<ACFile> findList = ACFileSys.SimilarImageCheck(acFile, ResMgr.Params.ThSimilarCheck);
                if (findList != null && 0 < findList.Count)
                { // Similar Image Found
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
