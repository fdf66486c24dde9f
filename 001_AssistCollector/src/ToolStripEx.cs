using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// メインメニュー用ツールストリップ
    /// </summary>
    public class ToolStripEx : ToolStrip
    {
    }
}
