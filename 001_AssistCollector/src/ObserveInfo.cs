using System;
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
    }
}
