using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// 起動画面
    /// </summary>
    public class WndStartup : Form
    {
        public WndStartup()
        {
        }
    }
}
