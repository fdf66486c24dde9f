using System;
using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// アーカイブプレビューウインドウ
    /// </summary>
    public class WndArcivePreview : Form
    {
        public event EventHandler ACMouseEnter;
        public event EventHandler ACMouseLeave;

        /// <summary>
        /// 表示するファイル一覧
        /// </summary>
        public ACFileList ACFileList { get; set; }

        /// <summary>
        /// アーカイブの展開先フォルダ名
        /// </summary>
        public string FolderName { get; set; }

        public WndArcivePreview()
        {
        }
    }
}
