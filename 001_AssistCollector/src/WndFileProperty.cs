using System;

namespace AssistCollector
{
    /// <summary>
    /// ファイルプロパティウインドウ
    /// </summary>
    public class WndFileProperty : ACDockPanel
    {
        public event EventHandler ACMouseEnter;
        public event EventHandler ACMouseLeave;

        public WndFileProperty()
        {
        }

        /// <summary>
        /// 表示するファイルを設定する
        /// </summary>
        public void SetACFile(ACFile acFile)
        {
            throw new NotImplementedException();
        }
    }
}
