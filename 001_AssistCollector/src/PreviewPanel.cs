using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// プレビュー表示コントロール
    /// </summary>
    public class PreviewPanel : UserControl
    {
        public event EventHandler ACMouseEnter;
        public event EventHandler ACMouseLeave;
        /// <summary>前のファイルへの移動要求</summary>
        public event EventHandler FileMoveBack;
        /// <summary>次のファイルへの移動要求</summary>
        public event EventHandler FileMoveForward;
        /// <summary>スライドショーで次のファイルへ進む時に発生</summary>
        public event CancelEventHandler NotifyNextSlideShow;

        public int StretchToFit { get; set; }
        public int ImageDirection { get; set; }
        public int ImageLayout { get; set; }
        public bool ImageReverse { get; set; }
        public bool PlayerRepeat { get; set; }
        public bool PlayerMute { get; set; }
        public int PlayerVolume { get; set; }
        public int SwfVolume { get; set; }
        public bool PreviewMouseMove { get; set; }
        public int SlideShowDispSec { get; set; }
        public int SlideShowPlayNum { get; set; }
        public bool EnabledSlideShow { get; set; }
        public bool IsThumbPreview { get; set; }
        public bool IsEnableControlPanel { get; set; }

        public PreviewPanel()
        {
        }

        /// <summary>
        /// 表示中の静止画像を取得する
        /// </summary>
        public Bitmap GetCurrentBitmap()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 2つのファイルを表示する
        /// </summary>
        public void Display(ACFile acFile1, ACFile acFile2)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// ファイル一覧の指定位置のファイルを表示する
        /// </summary>
        public void Display(ACFileList acFileList, int index)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// プレビューを閉じる
        /// </summary>
        public void PreviewClosing()
        {
            throw new NotImplementedException();
        }
    }
}
