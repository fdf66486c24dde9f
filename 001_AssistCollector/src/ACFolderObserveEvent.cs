using System;

namespace AssistCollector
{
    public delegate void ACFolderObserveEvent(Object sender, ACFolderObserveEventArgs e);

    /// <summary>Monitor completion event parameter</summary>
    public class ACFolderObserveEventArgs : EventArgs
    {
        private ObserveInfo info;
        private string[] filePathList;

        /// <summary>Get the monitored files</summary>
        public ObserveInfo Info
        {
            get { return info; }
        }
        
        /// <summary>Path list of files verified</summary>
        public string[] FilePathList
        {
            get { return filePathList; }
        }

        /// <summary>Whether the event is generated</summary>
        public bool IsHandled { get; set; }

        /// <summary>Monitor completion Events parameter constructor</summary>
        /// <param name="info">Monitor completion event parameter</param>
        /// <param name="filePathList">Path list of files verified</param>
        public ACFolderObserveEventArgs(ObserveInfo info, string[] filePathList)
        {
            this.info = info;
            this.filePathList = filePathList;
        }
    }
}
