/*
 * Watches one folder for files with configured extensions and, once a file has been quiet for the
 * configured delay, copies or moves it into a dated storage folder or reports it where it is.
 * Watcher events and the optional scan of existing files queue paths in reqFileList under lockObj.
 * folderObserveProc drains the entries that are due, filters them through isCheckFile and the
 * extension match, may run an anti-virus program on the result, and raises ACFolderObserveEvent on
 * the main form with the paths that still exist. Start creates the lock, queue and storage path,
 * so it must run before any event or proc call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.ServiceModel;
using ACCom;

namespace AssistCollector
{
    class FolderObserver
    {
        /// <summary>
        /// Guards reqFileList, which watcher event threads fill and folderObserveProc drains; it is
        /// created in Start.
        /// </summary>
        object lockObj;
        /// <summary>
        /// Pending paths in arrival order, each with the UTC time from which it may be processed;
        /// folderObserveProc takes entries only from the front.
        /// </summary>
        List<ObserveFile> reqFileList;
        ObserveInfo observeInfo;
        ThumbProc observer;

        FileSystemWatcher watcher;
        /// <summary>
        /// Recently processed paths, with the time for each at the same index in historyTime; the
        /// two lists are changed together, capped at 32 entries, and used only by
        /// folderObserveProc.
        /// </summary>
        List<FileInfo> history = new List<FileInfo>();
        List<DateTime> historyTime = new List<DateTime>();

        string[] extArray;
        System.Text.RegularExpressions.Regex[] exceptionFolderRegexArray;
        System.Text.RegularExpressions.Regex[] exceptionFileRegexArray;

        /// <summary>
        /// Path and length of the last file that passed the exclusion and write checks in
        /// isCheckFile; the -1 size keeps the first file from ever matching.
        /// </summary>
        string prevFullPath = "";
        long prevSize = -1;

        string storagePath;

        public static string DispTargetFilePath = "%Target-FilePath%";
        /// <summary>
        /// Lowered because virusScan lowers the whole parameter setting before searching for the
        /// placeholder.
        /// </summary>
        static string targetFilePath = DispTargetFilePath.ToLower();

        public event ACFolderObserveEvent ACFolderObserveEvent;

        public FolderObserver(ObserveInfo observeInfo)
        {
            this.observeInfo = observeInfo;
        }

        public bool Start()
        {
            // Start throws before logging or creating anything, so a failed start leaves watcher
            // and observer null for Stop.
            if (!Directory.Exists(observeInfo.FolderPath))
            {
                throw new DirectoryNotFoundException();
            }

            string t = string.Format(ResMgr.Msgs.M0240E, observeInfo.Name, observeInfo.WatchFileInfo.DisplayName);
            ResMgr.ACLog.WriteLine(t);

            this.reqFileList = new List<ObserveFile>();
            this.lockObj = new object();

            this.extArray = observeInfo.WatchFileInfo.GetExtensionArray();
            this.exceptionFolderRegexArray = observeInfo.ExceptionFolderRegexArray;
            this.exceptionFileRegexArray = observeInfo.ExceptionFileRegexArray;

            // The date is read once here, so a session that runs past midnight keeps storing files
            // in the start day's folder.
            storagePath = ResMgr.ACStorageFolderPath + @"\" + DateTime.Now.ToString("yyyy") + @"\" + DateTime.Now.ToString("MMdd");

            // Found files are kept on Yes, dropped on No, and Cancel makes Start return false
            // before the proc or watcher exist; with an action other than COPY or MOVE, msg stays
            // empty and the files stay queued without asking.
            if (observeInfo.IncludeExisting)
            {
                searchExitingFile();

                string msg = "";

                if (0 < this.reqFileList.Count)
                {
                    if (observeInfo.FileAction == ObserveInfo.FileActionMethod.COPY)
                    {
                        msg = string.Format(ResMgr.Msgs.M02415, this.reqFileList.Count);
                    }
                    else if (observeInfo.FileAction == ObserveInfo.FileActionMethod.MOVE)
                    {
                        msg = string.Format(ResMgr.Msgs.M02416, this.reqFileList.Count);
                    }
                    if (0 < msg.Length)
                    {
                        DialogResult dr = MessageBox.Show(msg, ResMgr.ACAplName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                        if (dr == DialogResult.Cancel)
                        {
                            return false;
                        }
                        else if (dr == DialogResult.No)
                        {
                            this.reqFileList.Clear();
                        }
                    }
                }
            }

            // The proc is started before the watcher, so files queued by the existing-file scan
            // can be handled before any new event arrives.
            this.observer = new ThumbProc();
            this.observer.Start(folderObserveProc);

            watcher = new FileSystemWatcher(observeInfo.FolderPath);
            // Created, Changed and Renamed all go to one handler; deletions are not watched.
            watcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.LastWrite;
            watcher.IncludeSubdirectories = observeInfo.IncludeSubdirectories;
            watcher.Created += watcher_Changed;
            watcher.Changed += watcher_Changed;
            watcher.Renamed += watcher_Changed;
            watcher.EnableRaisingEvents = true;

            return true;
        }

        /// <summary>
        /// Queues the existing acceptable files under the folder, with the same exclusion patterns;
        /// nothing is queued when the Extension setting is empty.
        /// </summary>
        private void searchExitingFile()
        {
            string extension = observeInfo.WatchFileInfo.Extension;
            bool includeSubdirectories = observeInfo.IncludeSubdirectories;

            if (0 < extension.Length)
            {
                var files = WndSearchingFile.GetAcceptableFilePath(
                    observeInfo.FolderPath, extension, observeInfo.ExceptionFolderRegexArray, observeInfo.ExceptionFileRegexArray, includeSubdirectories,
                    ResMgr.Msgs.M02417);

                if (files != null)
                {
                    foreach (var fi in files)
                    {
                        reqFileList.Add(new ObserveFile(fi.FullName));
                    }
                }
            }
        }

        /// <summary>
        /// Safe to call after a Start that returned false, since both members are checked for null;
        /// the stop message is logged in every case.
        /// </summary>
        public void Stop()
        {
            if (watcher != null)
            {
                watcher.EnableRaisingEvents = false;
                watcher.Dispose();
            }

            if (observer != null)
            {
                observer.Close();
            }

            string t = string.Format(ResMgr.Msgs.M0240F, observeInfo.Name, observeInfo.WatchFileInfo.DisplayName);
            ResMgr.ACLog.WriteLine(t);
        }

        void watcher_Changed(object sender, FileSystemEventArgs e)
        {
            // Files with a .partial extension, in any letter case, are ignored and never queued.
            if (".partial" == Path.GetExtension(e.FullPath).ToLower())
            {
                return;
            }

            lock (lockObj)
            {
                // A path already queued is removed and re-added at the end with a new due time, so
                // a file that keeps changing is handled only DelayTime seconds after its last
                // event; with DelayTime 5 and events at t=0 and t=3, one entry remains, due at
                // t=8.
                for (int i = 0; i < reqFileList.Count; i++)
                {
                    if (e.FullPath == reqFileList[i].FullPath)
                    {
                        reqFileList.RemoveAt(i);
                        break;
                    }
                }

                reqFileList.Add(new ObserveFile(e.FullPath, DateTime.UtcNow.AddSeconds(observeInfo.DelayTime)));
            }
        }

        /// <summary>
        /// Handles queued paths in order until the queue is empty or its front entry is not yet
        /// due, then returns; a front entry that is not due holds back later ones. All paths
        /// matched in one call are reported in a single event.
        /// </summary>
        public void folderObserveProc(CancellationToken ctoken)
        {
            List<string> matchedFilePath = new List<string>();

            while (true)
            {
                string fullPath;
                // The lock is held only to take the front entry, so file work and the event do not
                // block watcher events.
                lock (lockObj)
                {
                    if (reqFileList.Count == 0)
                    {
                        break;
                    }

                    if (DateTime.UtcNow < reqFileList[0].ProcTime)
                    {
                        break;
                    }

                    fullPath = reqFileList[0].FullPath;
                    reqFileList.RemoveAt(0);
                }

                try
                {
                    var finfo = new FileInfo(fullPath);

                    // A path seen less than 10 seconds ago is skipped and its time refreshed, so
                    // repeated events keep it suppressed until 10 seconds pass without one; an
                    // older entry is removed and the file is checked again.
                    int i = history.FindIndex(fi => fi.FullName == finfo.FullName);
                    if (0 <= i)
                    {
                        var t = historyTime[i];
                        history.RemoveAt(i);
                        historyTime.RemoveAt(i);
                        if ((DateTime.UtcNow - t).TotalSeconds < 10)
                        {
                            history.Add(finfo);
                            historyTime.Add(DateTime.UtcNow);
                            continue;
                        }
                    }

                    // Execute only when conditions apply.
                    if (!isCheckFile(finfo))
                    {
                        continue;
                    }

                    // Recorded before the extension match, so a file that then fails the match is
                    // still suppressed for 10 seconds; past 32 entries the oldest are dropped.
                    history.Add(finfo);
                    historyTime.Add(DateTime.UtcNow);
                    while (32 < history.Count)
                    {
                        history.RemoveAt(0);
                        historyTime.RemoveAt(0);
                    }

                    string destPath;
                    // COPY and MOVE use isMatch2, which may give the stored file a detected
                    // extension; any other action uses isMatch and leaves the file in place.
                    if (observeInfo.FileAction == ObserveInfo.FileActionMethod.COPY)
                    {
                        string destName;
                        if (!isMatch2(finfo, out destName))
                        {
                            continue;
                        }

                        // The size format groups thousands, e.g. 1234567 becomes "1,234,567".
                        var t = string.Format(ResMgr.Msgs.M0240B, observeInfo.Name, finfo.Name, finfo.Length.ToString("###,###,###"));
                        ResMgr.ACLog.WriteLine(t);

                        destPath = copyFile(finfo, destName);
                    }
                    else if (observeInfo.FileAction == ObserveInfo.FileActionMethod.MOVE)
                    {
                        string destName;
                        if (!isMatch2(finfo, out destName))
                        {
                            continue;
                        }

                        var t = string.Format(ResMgr.Msgs.M0240C, observeInfo.Name, finfo.Name, finfo.Length.ToString("###,###,###"));
                        ResMgr.ACLog.WriteLine(t);

                        destPath = moveFile(finfo, destName);
                    }
                    else
                    {
                        if (!isMatch(finfo))
                        {
                            continue;
                        }

                        var t = string.Format(ResMgr.Msgs.M0240D, observeInfo.Name, finfo.Name, finfo.Length.ToString("###,###,###"));
                        ResMgr.ACLog.WriteLine(t);

                        destPath = finfo.FullName;
                    }

                    if (observeInfo.EnableAntiVirus)
                    {
                        // The storage path is joined with backslashes; the scanner is given the
                        // full path in this system's form.
                        virusScan(Path.GetFullPath(destPath)); 
                    }

                    // Only paths that exist after the action and the optional scan are reported.
                    if (File.Exists(destPath))
                    {
                        matchedFilePath.Add(destPath);
                    }
                }
                catch (Exception ex)
                {
                    ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);
                }
            }

            // Nothing is raised when no path matched in this pass or no handler is attached.
            if (0 < matchedFilePath.Count && this.ACFolderObserveEvent != null)
            {
                Action action = null;
                // The same args object is passed on every retry, so the handler stops the loop by
                // setting IsHandled to true.
                var args = new ACFolderObserveEventArgs(this.observeInfo, matchedFilePath.ToArray());
                args.IsHandled = false;
                while (true)
                {
                    if (action == null)
                    {
                        action = () =>
                        {
                            this.ACFolderObserveEvent(this, args);
                        };
                    }

                    notifyEvent(action, ctoken);

                    // Stop waits for this proc, so a cancel ends the retries too.
                    if (args.IsHandled || ctoken.IsCancellationRequested)
                    {
                        break;
                    }

                    // While the handler leaves IsHandled false, it is invoked again every 5
                    // seconds.
                    Thread.Sleep(5000);
                }
            }
        }

        /// <summary>
        /// Runs the configured program on one path, waits for it to exit and writes its output and
        /// error lines to the log. If starting or running it throws, EnableAntiVirus is cleared so
        /// later files skip the scan.
        /// </summary>
        void virusScan(string path)
        {
            try
            {
                ResMgr.ACLog.WriteLine(ResMgr.Msgs.M02410);

                // Generate parameters
                string param = ResMgr.Params.AntiVirusParam.ToLower();
                // An empty parameter setting passes the quoted path alone; without the
                // placeholder, the quoted path is appended. Otherwise every placeholder is
                // replaced with the quoted path.
                if (param.Length == 0)
                {
                    param = "\"" + path + "\"";
                }
                else if (param.IndexOf(targetFilePath) < 0)
                {
                    param = param + " \"" + path + "\"";
                }
                else
                {
                    // E.g. the setting "/scan %Target-FilePath% /q" with path C:\a.txt gives /scan
                    // "C:\a.txt" /q; the rest of the setting is lowered too.
                    param = param.Replace(targetFilePath, "\"" + path + "\"");
                }

                // List in the log
                ResMgr.ACLog.WriteLine("\"" + ResMgr.Params.AntiVirusProgram + "\" " + param);

                // Launch anti-virus
                using (Process proc = new Process())
                {
                    proc.StartInfo.FileName = ResMgr.Params.AntiVirusProgram;
                    proc.StartInfo.Arguments = param;
                    proc.StartInfo.UseShellExecute = false;
                    proc.StartInfo.CreateNoWindow = true;
                    proc.OutputDataReceived += proc_OutputDataReceived;
                    proc.ErrorDataReceived += proc_OutputDataReceived;
                    proc.StartInfo.RedirectStandardInput = false;
                    // Both streams are read asynchronously into the log, and WaitForExit blocks
                    // this proc until the scanner ends.
                    proc.StartInfo.RedirectStandardOutput = true;
                    proc.StartInfo.RedirectStandardError = true;
                    proc.Start();
                    proc.BeginOutputReadLine();
                    proc.BeginErrorReadLine();
                    proc.WaitForExit();
                    proc.Close();
                }

                ResMgr.ACLog.WriteLine(ResMgr.Msgs.M02411);
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M02412);

                // Although the program cannot be started, it is being repeated even in the same file, so anti-virus is cancelled.
                observeInfo.EnableAntiVirus = false;

                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M02413);
            }
        }

        void proc_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            // A null Data marks the end of a stream and is not logged.
            if (e.Data != null)
            {
                ResMgr.ACLog.WriteLine(e.Data);
            }
        }

        /// <summary>
        /// Invoke runs the handler on the main form's thread and waits for it to return; once
        /// cancellation is requested the handler is not called.
        /// </summary>
        private void notifyEvent(Action action, CancellationToken ctoken)
        {
            if (!ctoken.IsCancellationRequested)
            {
                ResMgr.MainForm.Invoke(action);
            }
        }

        private string moveFile(FileInfo finfo, string destName)
        {
            string orgPath, destPath;
            getFilePath(finfo.FullName, destName, out orgPath, out destPath);

            // The target folder is created first, since each extension and day gets its own
            // folder.
            ComFunc.MakeFolder(Path.GetDirectoryName(destPath));
            File.Move(orgPath, destPath);

            return destPath;
        }

        private string copyFile(FileInfo finfo, string destName)
        {
            string orgPath, destPath;
            getFilePath(finfo.FullName, destName, out orgPath, out destPath);

            ComFunc.MakeFolder(Path.GetDirectoryName(destPath));
            // Copy does not overwrite; getFilePath has already picked an unused name, and any
            // exception is logged by folderObserveProc.
            File.Copy(orgPath, destPath);
            // The stored copy keeps the source's creation time.
            File.SetCreationTime(destPath, finfo.CreationTime);

            return destPath;
        }

        /// <summary>
        /// Builds the target as storage folder, then the lowered extension of destName, then the
        /// name, with "NONE" when there is no extension or only a dot; e.g. "Report.PDF" goes to
        /// ...\pdf\Report.PDF.
        /// </summary>
        private void getFilePath(string fullPath, string destName, out string orgPath, out string destPath)
        {
            string ext = Path.GetExtension(destName);
            string extFolder = "NONE";
            if (1 < ext.Length)
            {
                extFolder = ext.Substring(1).ToLower();
            }

            string destfolder = storagePath + @"\" + extFolder + @"\";

            orgPath = fullPath;
            destPath = destfolder + destName;

            // When either path is longer than 250 characters, the source is replaced by its short
            // path and the target name is taken from the short name's base plus the original
            // extension.
            if (250 < orgPath.Length || 250 < destPath.Length)
            {
                StringBuilder sb = new StringBuilder(260);
                Win32Wrapper.Win32.GetShortPathName(orgPath, sb, 260);
                orgPath = sb.ToString();
                destPath = destfolder + Path.GetFileNameWithoutExtension(orgPath) + ext;
            }

            // An existing target gets the first unused numbered name, e.g. Report[1].pdf, then
            // Report[2].pdf.
            if (File.Exists(destPath))
            {
                string destfile = destfolder + Path.GetFileNameWithoutExtension(destPath);
                for (int i = 1; i < int.MaxValue; i++)
                {
                    destPath = destfile + "[" + i + "]" + ext;
                    if (!File.Exists(destPath))
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Compares the file's lowered extension, without the dot, with each configured entry; "*"
        /// accepts any file. A file with no extension matches an empty entry, which a setting such
        /// as "pdf;" produces.
        /// </summary>
        private bool isMatch(FileInfo finfo)
        {
            string orgExt = getOriginalExtension(finfo);

            foreach (var ext in extArray)
            {
                if ("*" == ext || ext.Equals(orgExt))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// First tries the name's own extension; failing that, it asks ResMgr.FormatAnalyzer for an
        /// extension and, if that one is configured, renames the target, e.g. "scan.tmp" with
        /// result "pdf" becomes "scan.pdf". The second loop runs only when no entry is "*".
        /// </summary>
        private bool isMatch2(FileInfo finfo, out string destName)
        {
            destName = "";

            if (isMatch(finfo))
            {
                destName = finfo.Name;
                return true;
            }

            string ext = ResMgr.FormatAnalyzer.GetExtension(finfo.FullName);

            foreach (var e in extArray)
            {
                if ("*" == e || e.Equals(ext))
                {
                    destName = Path.GetFileNameWithoutExtension(finfo.Name) + "." + ext;
                    return true;
                }
            }

            return false;
        }

        string getOriginalExtension(FileInfo finfo)
        {
            string ext = finfo.Extension;
            if (1 < ext.Length)
            {
                // A one-character extension (just a dot) is returned unchanged, not lowered.
                ext = ext.Substring(1).ToLower();
            }
            return ext;
        }

        /// <summary>
        /// Rejects missing files, excluded folders or names, files still being written, a repeat of
        /// the last path with the same length, empty or undersized files, and files that
        /// ResMgr.ACFileMgr returns for the same path, length and creation time.
        /// </summary>
        private bool isCheckFile(FileInfo finfo)
        {
            if (!finfo.Exists)
            {
                return false;
            }

            foreach (var re in exceptionFolderRegexArray)
            {
                if (re.IsMatch(finfo.DirectoryName))
                {
                    return false;
                }
            }

            foreach(var re in exceptionFileRegexArray)
            {
                if (re.IsMatch(finfo.Name))
                { 
                    return false;
                }
            }

            if (ComFunc.IsDuringWriteFile(finfo.FullName, 100, 3))
            {
                return false;
            }

            if (prevFullPath == finfo.FullName && prevSize == finfo.Length)
            {
                return false;
            }
            // Stored before the size and ACFileMgr checks, so a file rejected by those is also
            // skipped on its next event while its length stays the same.
            prevFullPath = finfo.FullName;
            prevSize = finfo.Length;

            // An empty file is rejected even when LowerLimitSize is zero.
            if (0 == finfo.Length || finfo.Length < observeInfo.WatchFileInfo.LowerLimitSize)
            {
                return false;
            }

            if (ResMgr.ACFileMgr.GetFile(finfo.FullName, finfo.Length, finfo.CreationTime) != null)
            {
                return false;
            }

            return true;
        }
    }
}
