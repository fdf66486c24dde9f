using System;

namespace AssistCollector
{
    /// <summary>
    /// ログウインドウ
    /// </summary>
    public class WndLog : ACDockPanel
    {
        public event EventHandler ACMouseEnter;
        public event EventHandler ACMouseLeave;

        public WndLog()
        {
        }
    }
}
