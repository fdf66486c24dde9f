using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// データフォルダ設定ダイアログ
    /// </summary>
    public class WndSetFolder : Form
    {
        /// <summary>
        /// データフォルダパス
        /// </summary>
        public string FolderPath { get; set; }

        /// <summary>
        /// プログラムフォルダ以下を選択可能にするか
        /// </summary>
        public bool EnableBelowFolder { get; set; }

        /// <summary>
        /// ダイアログの結果
        /// </summary>
        public DialogResult Result { get; private set; }

        public WndSetFolder()
        {
        }
    }
}
