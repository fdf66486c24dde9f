using System;

namespace AssistCollector
{
    /// <summary>
    /// プレビューウインドウ
    /// </summary>
    public class WndPreview : ACDockPanel
    {
        public event EventHandler ACMouseEnter;
        public event EventHandler ACMouseLeave;

        /// <summary>
        /// カレントウインドウか
        /// </summary>
        public bool Current { get; set; }

        public WndPreview()
        {
        }

        /// <summary>
        /// ファイル一覧の指定位置のファイルを表示する
        /// </summary>
        public void Display(ACFileList acFileList, int index, ACFileListInfo listInfo)
        {
            throw new NotImplementedException();
        }
    }
}
