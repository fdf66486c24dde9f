/*
 * Hosts one PreviewPanel filling a dock window, passes file-display requests to it, and raises the
 * panel's mouse enter and leave again as this window's own events. The Current flag only swaps the
 * window icon, and closing the window tells the panel its preview is ending.
 */
using System;
using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// プレビューウインドウ
    /// </summary>
    public class WndPreview : ACDockPanel
    {
        public event EventHandler ACMouseEnter;
        public event EventHandler ACMouseLeave;

        private PreviewPanel previewPanel;
        private bool current;

        /// <summary>
        /// カレントウインドウか
        /// </summary>
        /// <remarks>The current preview (the one the explorer shows its file in) wears the "Current" icon.</remarks>
        public bool Current
        {
            get { return current; }
            set
            {
                // The flag is stored before the icon swap; true shows ItemIcon16 and false returns
                // to PlayerIcon16, the icon the constructor sets.
                current = value;
                this.Icon = value ? ResMgr.ItemIcon16 : ResMgr.PlayerIcon16;
            }
        }

        public WndPreview()
        {
            this.previewPanel = new PreviewPanel();
            this.previewPanel.Dock = DockStyle.Fill;
            this.previewPanel.IsEnableControlPanel = true;
            this.previewPanel.ACMouseEnter += new EventHandler(previewPanel_ACMouseEnter);
            this.previewPanel.ACMouseLeave += new EventHandler(previewPanel_ACMouseLeave);
            this.Controls.Add(this.previewPanel);

            this.Text = ResMgr.Msgs.M02100;    //プレビュー
            this.Icon = ResMgr.PlayerIcon16;
            // PreviewClosing is called from FormClosed rather than FormClosing, so a close that
            // some handler cancels never reaches the panel.
            this.FormClosed += new FormClosedEventHandler(WndPreview_FormClosed);
        }

        /// <summary>
        /// ファイル一覧の指定位置のファイルを表示する
        /// </summary>
        public void Display(ACFileList acFileList, int index, ACFileListInfo listInfo)
        {
            previewPanel.Display(acFileList, index);
        }

        private void WndPreview_FormClosed(object sender, FormClosedEventArgs e)
        {
            previewPanel.PreviewClosing();
        }

        private void previewPanel_ACMouseEnter(object sender, EventArgs e)
        {
            // With no subscribers the event is dropped; the panel's sender is passed on unchanged,
            // so subscribers see the PreviewPanel, not this window, as sender.
            if (ACMouseEnter != null)
            {
                ACMouseEnter(sender, e);
            }
        }

        private void previewPanel_ACMouseLeave(object sender, EventArgs e)
        {
            if (ACMouseLeave != null)
            {
                ACMouseLeave(sender, e);
            }
        }
    }
}
