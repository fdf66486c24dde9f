using System;

namespace AssistCollector
{
    /// <summary>
    /// ファイル一覧ウインドウ
    /// </summary>
    public class WndExplorer : ACDockPanel
    {
        public event EventHandler ACMouseEnter;
        public event EventHandler ACMouseLeave;
        public event EventHandler ACFileListChanged;

        /// <summary>
        /// カレントウインドウか
        /// </summary>
        public bool Current { get; set; }

        public WndExplorer()
        {
        }

        /// <summary>
        /// 表示するファイル一覧を設定する
        /// </summary>
        public void SetACFileList(ACFileListInfo info)
        {
            throw new NotImplementedException();
        }
    }
}
