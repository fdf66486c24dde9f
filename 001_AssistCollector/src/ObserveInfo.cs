using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace AssistCollector
{
    /// <summary>
    /// Settings of one watched folder; stored in ACParams.ObserveInfoList (XML).
    /// </summary>
    public class ObserveInfo
    {
        public enum FileActionMethod
        {
            NONE,
            COPY,
            MOVE
        }

        public enum ObserveType
        {
            Folder,
            IECache
        }

        private OptFiles optFiles;
        private FolderObserver folderObserver;

        public string Name { get; set; }
        public string Memo { get; set; }
        public string FolderPath { get; set; }
        public WatchFileInfo WatchFileInfo { get; set; }
        public bool IncludeSubdirectories { get; set; }
        public long OptFilesIdentifier { get; set; }
        public FileActionMethod FileAction { get; set; }
        public ObserveType Type { get; set; }
        public bool EnableAntiVirus { get; set; }
        public bool IncludeExisting { get; set; }
        public int DelayTime { get; set; }

        /// <summary>
        /// The excluded folders of the program's settings, which apply to every watched folder.
        /// </summary>
        [XmlIgnore]
        public Regex[] ExceptionFolderRegexArray
        {
            get { return ResMgr.Params.ExceptionFolderRegexArray; }
        }

        /// <summary>
        /// The excluded files of the program's settings, which apply to every watched folder.
        /// </summary>
        [XmlIgnore]
        public Regex[] ExceptionFileRegexArray
        {
            get { return ResMgr.Params.ExceptionFileRegexArray; }
        }

        /// <summary>
        /// The list the watched files are put in. Not saved; OptFilesIdentifier is.
        /// </summary>
        [XmlIgnore]
        public OptFiles OptFiles
        {
            get { return optFiles; }
            set { optFiles = value; }
        }

        public ObserveInfo()
        {
        }

        public ObserveInfo(string name, string memo, string folderPath, WatchFileInfo watchFileInfo,
                           bool includeSubdirectories, long optFilesIdentifier,
                           FileActionMethod fileAction, ObserveType observeType,
                           bool enableAntiVirus, bool includeExisting, int delayTime)
        {
            Name = name;
            Memo = memo;
            FolderPath = folderPath;
            WatchFileInfo = watchFileInfo;
            IncludeSubdirectories = includeSubdirectories;
            OptFilesIdentifier = optFilesIdentifier;
            FileAction = fileAction;
            Type = observeType;
            EnableAntiVirus = enableAntiVirus;
            IncludeExisting = includeExisting;
            DelayTime = delayTime;
        }

        /// <summary>
        /// Starts watching the folder, if it exists; the observer reports through ResMgr.MainForm.
        /// </summary>
        internal void StartObserver()
        {
            if (!Directory.Exists(FolderPath))
            {
                return;
            }
            FolderObserver observer = new FolderObserver(this);
            observer.ACFolderObserveEvent += new ACFolderObserveEvent(folderObserver_ACFolderObserveEvent);
            if (observer.Start())
            {
                folderObserver = observer;
            }
        }

        internal void StopObserver()
        {
            if (folderObserver != null)
            {
                folderObserver.Stop();
                folderObserver = null;
            }
        }

        /// <summary>
        /// Registers the reported files (into the watch list, if there is one) on the UI thread;
        /// while another command runs, Exec fails and the observer reports them again.
        /// </summary>
        private void folderObserver_ACFolderObserveEvent(object sender, ACFolderObserveEventArgs e)
        {
            RegistBaseCmdProc cmdProc = (e.Info.OptFiles != null) ? e.Info.OptFiles.List.DropFileOnList(e.FilePathList, -1) : new RegistCmdProc(e.FilePathList);
            e.IsHandled = ResMgr.ACFileSys.Exec(cmdProc);
        }
    }
}
