using System;

namespace AssistCollector
{
    /// <summary>
    /// お気に入りウインドウ
    /// </summary>
    public class WndOptFiles : ACDockPanel
    {
        public event EventHandler ACMouseEnter;
        public event EventHandler ACMouseLeave;

        /// <summary>初期表示リストの識別ID</summary>
        private long listIdentifier;

        public WndOptFiles(long listIdentifier)
        {
            this.listIdentifier = listIdentifier;
        }
    }
}
