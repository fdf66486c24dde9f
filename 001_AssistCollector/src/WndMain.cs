using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// メインウインドウ
    /// </summary>
    public class WndMain : Form
    {
        public WndMain()
        {
        }
    }
}
