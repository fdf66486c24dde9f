using System;

namespace AssistCollector
{
    /// <summary>
    /// 属性情報ウインドウ
    /// </summary>
    public class WndTagCategory : ACDockPanel
    {
        public event EventHandler ACMouseEnter;
        public event EventHandler ACMouseLeave;

        /// <summary>初期表示カテゴリの識別ID</summary>
        private long identifier;

        /// <summary>初期表示タグ名</summary>
        private string tagName;

        public WndTagCategory(long identifier, string tagName)
        {
            this.identifier = identifier;
            this.tagName = tagName;
        }
    }
}
