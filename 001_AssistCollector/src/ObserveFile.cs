using System;

namespace AssistCollector
{
    /// <summary>
    /// A file queued by FolderObserver, to be processed at ProcTime (UTC).
    /// </summary>
    public class ObserveFile
    {
        private string fullPath;
        private DateTime procTime;

        public string FullPath { get { return fullPath; } }
        public DateTime ProcTime { get { return procTime; } }

        public ObserveFile(string fullPath)
        {
            this.fullPath = fullPath;
        }

        public ObserveFile(string fullPath, DateTime procTime)
        {
            this.fullPath = fullPath;
            this.procTime = procTime;
        }
    }
}
