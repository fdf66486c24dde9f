using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// シェアウェアキー登録ダイアログ
    /// </summary>
    public class WndRegist : Form
    {
        /// <summary>
        /// 入力されたキー
        /// </summary>
        public string Key { get; private set; }

        public WndRegist()
        {
        }
    }
}
