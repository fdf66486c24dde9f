using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// 無効化できるボタンセル
    /// </summary>
    public class DataGridViewDisableButtonCell : DataGridViewButtonCell
    {
    }
}
