using System.Drawing;
using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// サムネイル一覧コントロール
    /// </summary>
    public class ImageListView : UserControl
    {
        /// <summary>
        /// カレントサムネイルの枠線用ペン
        /// </summary>
        public static readonly Pen CurThumbPen = new Pen(Color.Orange, 2);

        public ImageListView()
        {
        }
    }
}
