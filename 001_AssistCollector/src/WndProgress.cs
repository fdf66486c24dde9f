using System;
using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// 進捗ダイアログ
    /// </summary>
    public class WndProgress : Form
    {
        /// <summary>
        /// 中止ボタンが押された時に発生
        /// </summary>
        public event EventHandler ClickStopButton;

        /// <summary>
        /// 完了時にすぐ閉じるか
        /// </summary>
        public bool CloseAtOnce { get; set; }

        /// <summary>
        /// 中止されたか
        /// </summary>
        public bool IsCancel { get; private set; }

        public WndProgress()
        {
        }

        /// <summary>
        /// 進捗表示を更新する
        /// </summary>
        public void UpdateProgress(ProgressingEventArgs e)
        {
            throw new NotImplementedException();
        }
    }
}
