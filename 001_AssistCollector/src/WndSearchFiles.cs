using System;

namespace AssistCollector
{
    /// <summary>
    /// 絞り込み結果ウインドウ
    /// </summary>
    public class WndSearchFiles : ACDockPanel
    {
        public event EventHandler ACMouseEnter;
        public event EventHandler ACMouseLeave;

        /// <summary>初期表示リストの識別ID</summary>
        private long listIdentifier;

        public WndSearchFiles(long listIdentifier)
        {
            this.listIdentifier = listIdentifier;
        }
    }
}
