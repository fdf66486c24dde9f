/*
 * Asks the user for a key string in a fixed dialog: OK copies the text box into Key and ends with
 * DialogResult.OK, while Cancel or Escape ends with DialogResult.Cancel without touching Key,
 * which is null on a fresh dialog.
 */
using System.Drawing;
using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// シェアウェアキー登録ダイアログ
    /// </summary>
    public class WndRegist : Form
    {
        private TextBox txtKey;

        /// <summary>
        /// 入力されたキー
        /// </summary>
        public string Key { get; private set; }

        public WndRegist()
        {
            this.Text = ResMgr.ACAplName;
            this.Icon = ResMgr.ACIcon;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ClientSize = new Size(420, 150);

            Label lblKey = new Label();
            lblKey.AutoSize = true;
            lblKey.Location = new Point(12, 15);
            lblKey.Text = ResMgr.Msgs.M03200;       // ライセンスキーを入力して下さい。

            txtKey = new TextBox();
            txtKey.Location = new Point(12, 40);
            txtKey.Size = new Size(396, 23);

            Label lblTrial = new Label();
            lblTrial.AutoSize = true;
            lblTrial.Location = new Point(12, 75);
            lblTrial.Text = ResMgr.Msgs.M03201;     // 試用中、ファイルの登録上限は100件迄です。

            Button btnOK = new Button();
            btnOK.Location = new Point(232, 110);
            btnOK.Size = new Size(85, 28);
            btnOK.Text = ResMgr.Msgs.M00500;
            btnOK.DialogResult = DialogResult.OK;
            // The copy happens in the click handler, which runs before ShowDialog returns, so a
            // caller that sees OK can read Key; the text is kept as typed, with no trimming or
            // checks.
            btnOK.Click += (sender, e) => { this.Key = txtKey.Text; };

            Button btnCancel = new Button();
            btnCancel.Location = new Point(323, 110);
            btnCancel.Size = new Size(85, 28);
            btnCancel.Text = ResMgr.Msgs.M00501;
            // Cancel has no handler, so after Cancel the Key property keeps whatever it held
            // before.
            btnCancel.DialogResult = DialogResult.Cancel;

            this.Controls.AddRange(new Control[] { lblKey, txtKey, lblTrial, btnOK, btnCancel });
            // Enter acts as OK, including the copy into Key, and Escape acts as Cancel.
            this.AcceptButton = btnOK;
            this.CancelButton = btnCancel;
        }
    }
}
