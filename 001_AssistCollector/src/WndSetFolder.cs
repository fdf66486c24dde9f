/*
 * Modal dialog that asks for the data folder. The caller sets FolderPath and EnableBelowFolder,
 * and Load copies them into the text box and the checkbox. The user either types or browses for a
 * path, or ticks the checkbox to use ResMgr.CurrentACFolderPath, which disables the path controls.
 * On OK the path must be non-empty and outside Program Files, and an optional old-data import must
 * succeed. Only then are FolderPath and Result set and the dialog closed; every other exit leaves
 * Result at Cancel and FolderPath as the caller set it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// データフォルダ設定ダイアログ
    /// </summary>
    public class WndSetFolder : Form
    {
        /// <summary>
        /// The text box and the browse button are enabled or disabled together, always the opposite
        /// of chkBelowFolder.Checked.
        /// </summary>
        private TextBox txtFolder;
        private Button btnBrowse;
        private CheckBox chkBelowFolder;
        /// <summary>
        /// Read only in btnOK_Click: when ticked, closing with OK also requires a successful
        /// old-data selection.
        /// </summary>
        private CheckBox chkOldData;

        /// <summary>
        /// データフォルダパス
        /// </summary>
        public string FolderPath { get; set; }

        /// <summary>
        /// プログラムフォルダ以下を選択可能にするか
        /// </summary>
        public bool EnableBelowFolder { get; set; }

        /// <summary>
        /// ダイアログの結果
        /// </summary>
        public DialogResult Result { get; private set; }

        public WndSetFolder()
        {
            this.Text = ResMgr.Msgs.M01000;         // データフォルダの指定
            this.Icon = ResMgr.ACIcon;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ClientSize = new Size(520, 200);
            // Result starts as Cancel, so closing by Esc, the Cancel button or the title bar
            // reports Cancel; only btnOK_Click changes it.
            this.Result = DialogResult.Cancel;

            Label lblMessage = new Label();
            lblMessage.AutoSize = true;
            lblMessage.Location = new Point(12, 12);
            lblMessage.Text = ResMgr.Msgs.M01001;   // データフォルダを指定して下さい。

            Label lblFolder = new Label();
            lblFolder.AutoSize = true;
            lblFolder.Location = new Point(12, 45);
            lblFolder.Text = ResMgr.Msgs.M01002;    // データフォルダ

            txtFolder = new TextBox();
            txtFolder.Location = new Point(12, 65);
            txtFolder.Size = new Size(450, 23);

            btnBrowse = new Button();
            btnBrowse.Location = new Point(468, 64);
            btnBrowse.Size = new Size(40, 25);
            btnBrowse.Text = "...";
            btnBrowse.Click += new EventHandler(btnBrowse_Click);

            chkBelowFolder = new CheckBox();
            chkBelowFolder.AutoSize = true;
            chkBelowFolder.Location = new Point(12, 98);
            chkBelowFolder.Text = ResMgr.Msgs.M01003;   // 実行ファイルの直下にデータフォルダを作成する。
            chkBelowFolder.CheckedChanged += new EventHandler(chkBelowFolder_CheckedChanged);

            chkOldData = new CheckBox();
            chkOldData.AutoSize = true;
            chkOldData.Location = new Point(12, 124);
            chkOldData.Text = ResMgr.Msgs.M01004;       // 旧Ver.のAssistCollectorから登録データをインポートする。

            Button btnOK = new Button();
            btnOK.Location = new Point(332, 160);
            btnOK.Size = new Size(85, 28);
            btnOK.Text = ResMgr.Msgs.M00500;
            btnOK.Click += new EventHandler(btnOK_Click);

            Button btnCancel = new Button();
            btnCancel.Location = new Point(423, 160);
            btnCancel.Size = new Size(85, 28);
            btnCancel.Text = ResMgr.Msgs.M00501;
            // Cancel closes the dialog through its DialogResult alone. The OK button has none, so
            // btnOK_Click can keep the dialog open when a check fails.
            btnCancel.DialogResult = DialogResult.Cancel;

            this.Controls.AddRange(new Control[] { lblMessage, lblFolder, txtFolder, btnBrowse, chkBelowFolder, chkOldData, btnOK, btnCancel });
            // Enter runs btnOK_Click with the same checks as a click; Esc acts as Cancel.
            this.AcceptButton = btnOK;
            this.CancelButton = btnCancel;
            this.Load += new EventHandler(WndSetFolder_Load);
        }

        private void WndSetFolder_Load(object sender, EventArgs e)
        {
            // The properties are read at Load, not in the constructor, so they must be set after
            // construction and before the dialog is shown.
            txtFolder.Text = this.FolderPath;
            // Only Enabled is set. The box starts unchecked, so the path controls stay editable
            // until the user ticks it.
            chkBelowFolder.Enabled = this.EnableBelowFolder;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                dlg.Description = ResMgr.Msgs.M01001;
                // Browsing starts at the typed path; cancelling the browser leaves the text as it
                // was.
                dlg.SelectedPath = txtFolder.Text;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    txtFolder.Text = dlg.SelectedPath;
                }
            }
        }

        /// <summary>
        /// The program folder's data folder is ResMgr.CurrentACFolderPath exactly, which
        /// WorkingFolderText compares against to keep the marker beside the program.
        /// </summary>
        private void chkBelowFolder_CheckedChanged(object sender, EventArgs e)
        {
            txtFolder.Enabled = !chkBelowFolder.Checked;
            btnBrowse.Enabled = !chkBelowFolder.Checked;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // With the box ticked the typed text is ignored. Otherwise the text is trimmed, so a
            // path of only spaces counts as empty and is refused below.
            string folderPath = chkBelowFolder.Checked ? ResMgr.CurrentACFolderPath : txtFolder.Text.Trim();
            if (folderPath.Length == 0)
            {
                MessageBox.Show(ResMgr.Msgs.M01001, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // A Program Files path is refused with an error naming that folder, and the dialog
            // stays open.
            if (ACCom.ComFunc.IsProgramFilesFolder(folderPath))
            {
                MessageBox.Show(String.Format(ResMgr.Msgs.M00009, ACCom.ComFunc.PrgramFilesPath), ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The import is asked for last, only after the path checks pass; a false result
            // returns here with nothing stored.
            if (chkOldData.Checked && !selectOldData(folderPath))
            {
                return;
            }
            this.FolderPath = folderPath;
            this.Result = DialogResult.OK;
            // Setting Form.DialogResult closes the modal dialog; Result keeps the same value for
            // the caller.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Asks for the old version's folder; OldResMgr.SetACFolderPath checks it for the old data
        /// files and marks the migration that ResMgr.Initialize then runs.
        /// </summary>
        private bool selectOldData(string folderPath)
        {
            // Declining the confirmation returns false, so the dialog stays open with the old-data
            // box still ticked.
            if (MessageBox.Show(ResMgr.Msgs.M01005, ResMgr.ACAplName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
            {
                return false;
            }
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                dlg.Description = ResMgr.Msgs.M01004;
                // The old-folder browser opens at the data folder chosen above.
                dlg.SelectedPath = folderPath;
                if (dlg.ShowDialog(this) != DialogResult.OK)
                {
                    return false;
                }
                return OldAssistCollector.OldResMgr.SetACFolderPath(dlg.SelectedPath);
            }
        }
    }
}
