/*
 * Builds a modal dialog at run time with one labelled input per VariableInfo and, when it closes
 * with OK, copies each input's text into the matching element's value. Selection variables get a
 * drop-down filled from their comma-separated name, file and folder path variables get a browse
 * button, and the rest get a plain text box. inputControls is indexed in step with variableInfo,
 * and OnFormClosing and btnBrowse_Click both rely on that to find a variable's control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// コマンドライン変数入力ダイアログ。OK で各 VariableInfo の value に入力値を書き込む
    /// （選択の変数は name に "," 区切りで候補を持つ）
    /// </summary>
    public class WndEntryCmdLine : Form
    {
        /// <summary>コマンドラインの表示名</summary>
        private string displayName;

        /// <summary>入力値を格納する変数情報</summary>
        private VariableInfo[] variableInfo;

        /// <summary>変数ごとの入力欄</summary>
        private Control[] inputControls;

        public WndEntryCmdLine(string displayName, VariableInfo[] variableInfo)
        {
            this.displayName = displayName;
            this.variableInfo = variableInfo;

            Text = displayName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;

            // Slot i holds the input for variableInfo[i]; the write-back on close and the browse
            // handler both look controls up by that shared index.
            inputControls = new Control[variableInfo.Length];
            // Each variable takes a 52 px row, with the label at top and the input at top + 20.
            // For example, two variables use rows at 12 and 64, so the buttons sit at 116 + 4 and
            // the client height is 116 + 42 = 158.
            int top = 12;
            for (int i = 0; i < variableInfo.Length; i++)
            {
                VariableInfo info = variableInfo[i];

                Label label = new Label();
                // A selection row shows a fixed caption instead of displayName, because its name
                // field holds the candidate list rather than a label.
                label.Text = (info.type == VariableType.selection) ? CmdLine.DispInputSelection : info.displayName;
                label.SetBounds(12, top, 376, 18);
                Controls.Add(label);

                Control input;
                if (info.type == VariableType.selection)
                {
                    ComboBox cmb = new ComboBox();
                    // For example, "a,b,c" gives three items. An empty name still gives one empty
                    // item, because Split returns a single empty string.
                    cmb.Items.AddRange(info.name.Split(','));
                    if (0 < cmb.Items.Count)
                    {
                        // Preselecting the first candidate means an untouched drop-down still
                        // returns that candidate as its Text on OK.
                        cmb.SelectedIndex = 0;
                    }
                    input = cmb;
                }
                else
                {
                    input = new TextBox();
                }
                input.SetBounds(12, top + 20, 340, 24);
                Controls.Add(input);
                inputControls[i] = input;

                if (info.type == VariableType.filePath || info.type == VariableType.folderPath)
                {
                    Button btnBrowse = new Button();
                    btnBrowse.Text = "...";
                    // The row index is stored in Tag so one click handler can serve every browse
                    // button.
                    btnBrowse.Tag = i;
                    btnBrowse.SetBounds(358, top + 19, 30, 24);
                    btnBrowse.Click += new EventHandler(btnBrowse_Click);
                    Controls.Add(btnBrowse);
                }
                top += 52;
            }

            Button btnOK = new Button();
            btnOK.Text = ResMgr.Msgs.M00500;
            btnOK.DialogResult = DialogResult.OK;
            btnOK.SetBounds(202, top + 4, 90, 26);

            Button btnCancel = new Button();
            btnCancel.Text = ResMgr.Msgs.M00501;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.SetBounds(298, top + 4, 90, 26);

            Controls.AddRange(new Control[] { btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            // top has moved past the last row here, so the height covers all rows plus the button
            // strip.
            ClientSize = new Size(400, top + 42);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Values are written only when the dialog closes with OK. Cancel, Escape or the close
            // box leave every value as it was.
            if (DialogResult == DialogResult.OK)
            {
                for (int i = 0; i < variableInfo.Length; i++)
                {
                    // For a drop-down, Text is the selected or typed candidate.
                    variableInfo[i].value = inputControls[i].Text;
                }
            }
            base.OnFormClosing(e);
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // Unboxes the row index stored in Tag by the constructor.
            int i = (int)((Button)sender).Tag;
            // Only file and folder path rows get a button, so the else branch serves folder paths.
            if (variableInfo[i].type == VariableType.filePath)
            {
                using (OpenFileDialog dlg = new OpenFileDialog())
                {
                    dlg.Title = variableInfo[i].displayName;
                    // Cancelling the browse dialog keeps whatever text the input already has.
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        inputControls[i].Text = dlg.FileName;
                    }
                }
            }
            else
            {
                using (FolderBrowserDialog dlg = new FolderBrowserDialog())
                {
                    dlg.Description = variableInfo[i].displayName;
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        inputControls[i].Text = dlg.SelectedPath;
                    }
                }
            }
        }
    }
}
