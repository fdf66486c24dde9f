/*
 * Imports the old version's data through OldResMgr.DataImport, at most once per dialog, and
 * reports the outcome through Result and SaveException. Loading starts two size counts, one on the
 * UI thread and one on a task, and showSize puts both on lblSize as they arrive. btnStart_Click
 * runs the import on a long-running task, and progress notices and the end are marshalled back
 * with BeginInvoke. One CancellationTokenSource serves both the size count and the import, so the
 * stop button also ends a size count still running, and closing the dialog ends it.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using OldAssistCollector;

namespace AssistCollector
{
    /// <summary>
    /// 旧バージョンデータ取込ダイアログ
    /// </summary>
    public class WndOldDataImport : Form
    {
        private Label lblSize;
        private CheckBox chkMultiCPU;
        private ProgressBar progressBar;
        private TextBox txtResult;
        private Button btnStart;
        private Button btnStop;
        private Button btnClose;

        /// <summary>
        /// Shared by the thumbnail size count and the import, and never replaced, so once it is
        /// cancelled every token taken from it is already cancelled; no second import needs a fresh
        /// one, as the start button is not enabled again.
        /// </summary>
        private CancellationTokenSource cts = new CancellationTokenSource();
        /// <summary>
        /// -1 means not yet known or failed; sizeText prints "-" for it, and showSize prints no
        /// total until both sizes are 0 or more.
        /// </summary>
        private long dataSize = -1;
        private long thumbSize = -1;
        /// <summary>
        /// Set from btnStart_Click until importEnded; while it is set, WndOldDataImport_FormClosing
        /// refuses to close.
        /// </summary>
        private bool running;

        /// <summary>
        /// ダイアログの結果
        /// </summary>
        public DialogResult Result { get; private set; }

        /// <summary>
        /// 保存時に発生した例外（Result が Abort の時）
        /// </summary>
        public ACCom.SaveException SaveException { get; private set; }

        public WndOldDataImport()
        {
            this.Text = ResMgr.Msgs.M01100;         // インポート
            this.Icon = ResMgr.ACIcon;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ClientSize = new Size(520, 330);
            // Stays Cancel when the dialog is closed without starting or after a stopped import;
            // only importEnded changes it.
            this.Result = DialogResult.Cancel;

            Label lblInfo = new Label();
            lblInfo.SetBounds(12, 12, 496, 40);
            lblInfo.Text = ResMgr.Msgs.M01101;

            Label lblFolder = new Label();
            lblFolder.SetBounds(12, 58, 496, 20);
            lblFolder.Text = ResMgr.Msgs.M01107 + ResMgr.ACFolderPath;     // データ格納先：

            lblSize = new Label();
            lblSize.SetBounds(12, 80, 496, 20);

            chkMultiCPU = new CheckBox();
            chkMultiCPU.SetBounds(12, 104, 496, 22);
            chkMultiCPU.Text = ResMgr.Msgs.M01108;  // マルチCPUをフルに使用する

            progressBar = new ProgressBar();
            progressBar.SetBounds(12, 132, 496, 20);

            txtResult = new TextBox();
            txtResult.Multiline = true;
            txtResult.ReadOnly = true;
            txtResult.ScrollBars = ScrollBars.Vertical;
            txtResult.SetBounds(12, 160, 496, 122);

            btnStart = new Button();
            btnStart.SetBounds(226, 292, 90, 26);
            btnStart.Text = ResMgr.Msgs.M01100;
            btnStart.Click += new EventHandler(btnStart_Click);

            btnStop = new Button();
            btnStop.SetBounds(322, 292, 90, 26);
            btnStop.Text = ResMgr.Msgs.M0050B;      // 中断
            btnStop.Enabled = false;
            btnStop.Click += new EventHandler(btnStop_Click);

            btnClose = new Button();
            btnClose.SetBounds(418, 292, 90, 26);
            btnClose.Text = ResMgr.Msgs.M00501;     // キャンセル
            btnClose.Click += (sender, e) => this.Close();

            this.Controls.AddRange(new Control[] { lblInfo, lblFolder, lblSize, chkMultiCPU, progressBar, txtResult, btnStart, btnStop, btnClose });
            this.Load += new EventHandler(WndOldDataImport_Load);
            this.FormClosing += new FormClosingEventHandler(WndOldDataImport_FormClosing);
        }

        /// <summary>
        /// Shows the disk space the import needs; the thumbnail folder is measured in the
        /// background, as that can take long.
        /// </summary>
        private void WndOldDataImport_Load(object sender, EventArgs e)
        {
            // The import's file manager reports to the UI thread through this scheduler, which the
            // main window sets only later.
            ResMgr.UISyncContext = TaskScheduler.FromCurrentSynchronizationContext();
            try
            {
                // Measured on the UI thread; on an error the message goes to txtResult and
                // dataSize stays -1, so the size line shows "-" for it and for the total.
                dataSize = OldResMgr.GetOldDataSize1();
            }
            catch (Exception ex)
            {
                txtResult.AppendText(ex.Message + Environment.NewLine);
            }
            showSize();
            CancellationToken token = cts.Token;
            // The token lets the task be cancelled before it starts, and GetOldDataSize2 gets it
            // to stop early; the result comes back with BeginInvoke because lblSize belongs to the
            // UI thread.
            Task.Factory.StartNew(() =>
            {
                long size = OldResMgr.GetOldDataSize2(token);
                this.BeginInvoke(new Action(() => { thumbSize = size; showSize(); }));
            }, token);
        }

        private void showSize()
        {
            lblSize.Text = ResMgr.Msgs.M01102
                + ResMgr.Msgs.M01103 + " " + sizeText(dataSize) + " / "
                + ResMgr.Msgs.M01104 + " " + sizeText(thumbSize) + " / "
                + ResMgr.Msgs.M01105 + " " + ((dataSize < 0 || thumbSize < 0) ? "-" : sizeText(dataSize + thumbSize));
        }

        private static string sizeText(long size)
        {
            // Bytes to KB rounded up, with digit grouping: 1 gives "1 KB", 1024 gives "1 KB", 1025
            // gives "2 KB", and 2,500,000 gives "2,442 KB".
            return (size < 0) ? "-" : string.Format("{0:#,0} KB", (size + 1023) / 1024);
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            running = true;
            // Start, the check box and close stay disabled for the whole run; importEnded enables
            // only close again.
            btnStart.Enabled = false;
            chkMultiCPU.Enabled = false;
            btnClose.Enabled = false;
            btnStop.Enabled = true;

            OldResMgr oldResMgr = new OldResMgr();
            oldResMgr.ProgressingNotify += new ProgressingNotify(oldResMgr_ProgressingNotify);
            CancellationToken token = cts.Token;
            // Read here on the UI thread, not inside the task.
            bool useMultiCPU = chkMultiCPU.Checked;
            // StartNew gets no token, so an OperationCanceledException from DataImport leaves the
            // task faulted, not canceled, which importEnded allows for; ContinueWith runs whatever
            // the outcome and hands the finished task to the UI thread.
            Task.Factory.StartNew(() => oldResMgr.DataImport(token, useMultiCPU), TaskCreationOptions.LongRunning)
                .ContinueWith(task => this.BeginInvoke(new Action(() => importEnded(task))));
        }

        /// <summary>
        /// Completed: OK. Stopped: Cancel. Failed: Abort, with the error for ResMgr to report.
        /// </summary>
        private void importEnded(Task task)
        {
            running = false;
            btnStop.Enabled = false;
            btnClose.Enabled = true;
            btnClose.Text = ResMgr.Msgs.M0054B;     // 閉じる
            // Covers a task marked canceled and one faulted with an OperationCanceledException as
            // its inner exception.
            if (task.IsCanceled || (task.Exception != null && task.Exception.InnerException is OperationCanceledException))
            {
                this.Result = DialogResult.Cancel;
                txtResult.AppendText(ResMgr.Msgs.M01203 + Environment.NewLine);
            }
            else if (task.Exception != null)
            {
                Exception ex = task.Exception.InnerException;
                // Any other error is wrapped in a SaveException with its message and the original
                // as inner exception, unless it already is one.
                this.SaveException = (ex as ACCom.SaveException) ?? new ACCom.SaveException(ex.Message, ex);
                this.Result = DialogResult.Abort;
                txtResult.AppendText(ResMgr.Msgs.M01205 + Environment.NewLine + ex.Message + Environment.NewLine);
            }
            else
            {
                this.Result = DialogResult.OK;
                // The bar is filled on success even if the last notice stayed below its maximum.
                progressBar.Value = progressBar.Maximum;
                txtResult.AppendText(ResMgr.Msgs.M01204 + Environment.NewLine);
            }
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            // Declining changes nothing; Cancel only signals the token, and importEnded runs once
            // DataImport has stopped.
            if (MessageBox.Show(ResMgr.Msgs.M01201, ResMgr.ACAplName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
            {
                return;
            }
            btnStop.Enabled = false;
            txtResult.AppendText(ResMgr.Msgs.M01202 + Environment.NewLine);
            cts.Cancel();
        }

        /// <summary>Called on the import's threads: a notice with a maximum moves the bar, others are results.</summary>
        private void oldResMgr_ProgressingNotify(object sender, ProgressingEventArgs e)
        {
            this.BeginInvoke(new Action(() =>
            {
                if (0 < e.MaxValue)
                {
                    progressBar.Maximum = e.MaxValue;
                    // Maximum is set before Value, and Value is capped, so a notice with Value 120
                    // and MaxValue 100 shows 100 instead of making the ProgressBar throw.
                    progressBar.Value = Math.Min(e.Value, e.MaxValue);
                }
                else if (e.Message != null)
                {
                    // A notice with MaxValue 0 or less is only text; one with no message is
                    // dropped.
                    txtResult.AppendText(e.Message + Environment.NewLine);
                }
            }));
        }

        /// <summary>The dialog stays open while the import runs; closing it stops the size count.</summary>
        private void WndOldDataImport_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (running)
            {
                e.Cancel = true;
                return;
            }
            // Reached only when no import runs; it ends the thumbnail size count if that is still
            // going.
            cts.Cancel();
        }
    }
}
