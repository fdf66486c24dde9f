using System;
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
        public static Pen CurThumbPen
        {
            get { throw new NotImplementedException(); }
        }

        public ImageListView()
        {
        }
    }
}
