/*
 * Borderless splash window, centred on the screen and kept off the taskbar. It is filled by one
 * bordered label that shows the program name in the form's font family at 18 points. It has no
 * behaviour of its own.
 */
using System.Drawing;
using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// 起動画面
    /// </summary>
    public class WndStartup : Form
    {
        public WndStartup()
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(360, 120);

            // Shown before the messages are read, so only the program name is displayed.
            Label lblName = new Label();
            lblName.Dock = DockStyle.Fill;
            lblName.BorderStyle = BorderStyle.FixedSingle;
            lblName.BackColor = SystemColors.Window;
            lblName.TextAlign = ContentAlignment.MiddleCenter;
            // Only the family is taken from the form's font; the size is fixed at 18 points.
            lblName.Font = new Font(this.Font.FontFamily, 18F);
            lblName.Text = ResMgr.ACAplName;
            this.Controls.Add(lblName);
        }
    }
}
