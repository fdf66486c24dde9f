/*
 * Shows a fixed-size dialog whose label and bar follow step progress and whose text box collects
 * result messages until a Completed status arrives. Until then OnFormClosing cancels every close
 * request. Completed unlocks closing, disables stop, enables OK and closes at once if CloseAtOnce
 * is set. The stop button only records IsCancel and raises ClickStopButton; halting the work is
 * left to the subscriber.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// 進捗ダイアログ。ACFileSys がコマンド実行中にモーダルで表示し、UIスレッドへ送った進捗を表示する。
    /// Completed の通知で CloseAtOnce ならすぐ閉じ、そうでなければ結果を読めるよう OK を待つ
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

        private Label lblMessage;
        private ProgressBar progressBar;
        private TextBox txtResult;
        private Button btnStop;
        private Button btnOK;

        /// <summary>
        /// Completed を受け取るまでは閉じさせない（ACFileSys は閉じた後にコマンドの終了を待つため）
        /// </summary>
        private bool completed;

        public WndProgress()
        {
            Text = ResMgr.ACAplName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            // With no control box there is no title-bar close, and together with OnFormClosing the
            // dialog cannot be dismissed before completion.
            ControlBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(420, 230);

            lblMessage = new Label();
            lblMessage.Text = ResMgr.Msgs.M0050A;
            lblMessage.SetBounds(12, 12, 396, 20);

            progressBar = new ProgressBar();
            // The bar starts out as a percentage scale until a message with a positive MaxValue
            // replaces the maximum.
            progressBar.Maximum = 100;
            progressBar.SetBounds(12, 36, 396, 20);

            txtResult = new TextBox();
            txtResult.Multiline = true;
            txtResult.ReadOnly = true;
            txtResult.ScrollBars = ScrollBars.Vertical;
            txtResult.SetBounds(12, 64, 396, 116);

            btnStop = new Button();
            btnStop.Text = ResMgr.Msgs.M0050B;
            btnStop.SetBounds(222, 192, 90, 26);
            btnStop.Click += new EventHandler(btnStop_Click);

            btnOK = new Button();
            btnOK.Text = ResMgr.Msgs.M00500;
            // OK stays disabled until Completed, so Enter through AcceptButton does nothing before
            // then.
            btnOK.Enabled = false;
            btnOK.SetBounds(318, 192, 90, 26);
            btnOK.Click += new EventHandler(btnOK_Click);

            Controls.AddRange(new Control[] { lblMessage, progressBar, txtResult, btnStop, btnOK });
            AcceptButton = btnOK;
        }

        /// <summary>
        /// 進捗表示を更新する
        /// </summary>
        public void UpdateProgress(ProgressingEventArgs e)
        {
            if (e.Status == ProgressStatus.Completed)
            {
                // Set first so the Close below, or a later OK click, gets past OnFormClosing.
                completed = true;
                lblMessage.Text = ResMgr.Msgs.M00507;
                progressBar.Value = progressBar.Maximum;
                btnStop.Enabled = false;
                btnOK.Enabled = true;
                if (CloseAtOnce)
                {
                    Close();
                }
                return;
            }

            // A positive MaxValue drives the bar and label: Value 30 with MaxValue 120 puts the
            // bar at 30 of 120 and the label at the message plus " 25%"; the bar value is clamped
            // to the maximum, the percentage text is not.
            if (0 < e.MaxValue)
            {
                progressBar.Maximum = e.MaxValue;
                progressBar.Value = Math.Min(e.Value, e.MaxValue);
                lblMessage.Text = e.Message + " " + (e.Value * 100 / e.MaxValue) + "%";
            }
            else if (e.Message != null)
            {
                txtResult.AppendText(e.Message.Replace("\n", Environment.NewLine) + Environment.NewLine);
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // This blocks closes made from code as well as by the user, so only a Completed status
            // makes Close effective.
            if (!completed)
            {
                e.Cancel = true;
            }
            base.OnFormClosing(e);
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            // IsCancel is set and the button disabled before the event fires, so handlers already
            // see IsCancel true and repeated clicks raise it only once.
            IsCancel = true;
            btnStop.Enabled = false;
            if (ClickStopButton != null)
            {
                ClickStopButton(this, EventArgs.Empty);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
