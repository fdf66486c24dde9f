using System;
using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// 日時入力ダイアログ
    /// </summary>
    public class DateTimeDialog : Form
    {
        /// <summary>
        /// 選択日時
        /// </summary>
        public DateTime SelectedDateTime { get; set; }

        public DateTimeDialog()
        {
        }
    }
}
