/*
 * Modal date-and-time input: SelectedDateTime reads and writes straight through the
 * DateTimePicker, and the OK and Cancel buttons close the dialog with DialogResult OK or Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// 日時入力ダイアログ（見出しは呼び出し側が Text に設定する）
    /// </summary>
    public class DateTimeDialog : Form
    {
        private DateTimePicker dtpDateTime;

        /// <summary>
        /// 選択日時
        /// </summary>
        public DateTime SelectedDateTime
        {
            get { return dtpDateTime.Value; }
            // Like any DateTimePicker, this throws when the value lies outside the picker's
            // MinDate and MaxDate.
            set { dtpDateTime.Value = value; }
        }

        public DateTimeDialog()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(260, 80);

            dtpDateTime = new DateTimePicker();
            dtpDateTime.Format = DateTimePickerFormat.Custom;
            // Seconds are shown as well, on a 24-hour clock, so the whole time can be read and
            // edited.
            dtpDateTime.CustomFormat = "yyyy/MM/dd HH:mm:ss";
            dtpDateTime.SetBounds(12, 12, 236, 24);

            Button btnOK = new Button();
            btnOK.Text = ResMgr.Msgs.M00500;
            btnOK.DialogResult = DialogResult.OK;
            btnOK.SetBounds(62, 46, 90, 26);

            Button btnCancel = new Button();
            btnCancel.Text = ResMgr.Msgs.M00501;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.SetBounds(158, 46, 90, 26);

            Controls.AddRange(new Control[] { dtpDateTime, btnOK, btnCancel });
            // Enter and Escape then act as OK and Cancel.
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }
    }
}
