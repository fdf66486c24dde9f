using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using ACCom;

namespace AssistCollector
{
    /// <summary>
    /// ログウインドウ
    /// </summary>
    public class WndLog : ACDockPanel
    {
        public event EventHandler ACMouseEnter;
        public event EventHandler ACMouseLeave;

        private TextBox txtLog;

        public WndLog()
        {
            this.Icon = ResMgr.LogIcon16;
            this.Text = ResMgr.Msgs.M01300;     // ログ

            txtLog = new TextBox();
            txtLog.Dock = DockStyle.Fill;
            txtLog.Multiline = true;
            txtLog.ReadOnly = true;
            txtLog.ScrollBars = ScrollBars.Vertical;
            txtLog.BackColor = SystemColors.Window;
            txtLog.MouseEnter += new EventHandler(txtLog_MouseEnter);
            txtLog.MouseLeave += new EventHandler(txtLog_MouseLeave);
            this.Controls.Add(txtLog);

            this.HandleCreated += new EventHandler(WndLog_HandleCreated);
            this.FormClosed += new FormClosedEventHandler(WndLog_FormClosed);
            this.Disposed += new EventHandler(WndLog_FormClosed);

            // Shows the lines this run has written so far (the log is cleared at start), then
            // follows the log as it grows.
            LogMgr.LineWritten += new Action<string>(LogMgr_LineWritten);
            string logFilePath = ResMgr.ACLogFolderPath + ResMgr.ACLogFileName;
            if (File.Exists(logFilePath))
            {
                using (var stream = new FileStream(logFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                using (var reader = new StreamReader(stream))
                {
                    txtLog.AppendText(reader.ReadToEnd());
                }
            }
        }

        /// <summary>
        /// Scrolls to the newest line once the window has its size (docking the window again
        /// makes a new handle).
        /// </summary>
        private void WndLog_HandleCreated(object sender, EventArgs e)
        {
            this.BeginInvoke(new Action(() =>
            {
                txtLog.SelectionStart = txtLog.TextLength;
                txtLog.ScrollToCaret();
            }));
        }

        private void WndLog_FormClosed(object sender, EventArgs e)
        {
            LogMgr.LineWritten -= new Action<string>(LogMgr_LineWritten);
        }

        /// <summary>Called on the writing thread, so the line is handed to the window's thread.</summary>
        private void LogMgr_LineWritten(string line)
        {
            if (!this.IsHandleCreated || this.IsDisposed) return;
            try
            {
                this.BeginInvoke(new Action(() => txtLog.AppendText(line + Environment.NewLine)));
            }
            catch (InvalidOperationException)
            {
                // The window was closed meanwhile; the line is in the log file.
            }
        }

        private void txtLog_MouseEnter(object sender, EventArgs e)
        {
            if (ACMouseEnter != null)
            {
                ACMouseEnter(sender, e);
            }
        }

        private void txtLog_MouseLeave(object sender, EventArgs e)
        {
            if (ACMouseLeave != null)
            {
                ACMouseLeave(sender, e);
            }
        }
    }
}
