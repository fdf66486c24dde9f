/*
 * Form filled by a preview panel that shows the file list it is given, starting at the first file.
 * The form raises the panel's mouse enter and leave events as its own. When the form closes, it
 * ends the preview and then deletes the folder named in FolderName if that folder still exists.
 * FolderName must be set before closing for the folder to be removed.
 */
using System;
using System.IO;
using System.Windows.Forms;
using ACCom;

namespace AssistCollector
{
    /// <summary>
    /// アーカイブプレビューウインドウ
    /// </summary>
    /// <remarks>
    /// Shows the files an archive preview extracted; the window takes them over and deletes
    /// their folder when it closes.
    /// </remarks>
    public class WndArcivePreview : Form
    {
        public event EventHandler ACMouseEnter;
        public event EventHandler ACMouseLeave;

        private PreviewPanel previewPanel;
        private ACFileList acFileList;

        /// <summary>
        /// 表示するファイル一覧
        /// </summary>
        public ACFileList ACFileList
        {
            get { return acFileList; }
            set
            {
                // Setting null leaves the current display as it is. Only a non-null list is shown,
                // starting from index 0.
                acFileList = value;
                if (acFileList != null)
                {
                    previewPanel.Display(acFileList, 0);
                }
            }
        }

        /// <summary>
        /// アーカイブの展開先フォルダ名
        /// </summary>
        public string FolderName { get; set; }

        public WndArcivePreview()
        {
            this.previewPanel = new PreviewPanel();
            this.previewPanel.Dock = DockStyle.Fill;
            this.previewPanel.IsEnableControlPanel = true;
            this.previewPanel.ACMouseEnter += new EventHandler(previewPanel_ACMouseEnter);
            this.previewPanel.ACMouseLeave += new EventHandler(previewPanel_ACMouseLeave);
            this.Controls.Add(this.previewPanel);

            this.Icon = ResMgr.PlayerIcon16;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.FormClosed += new FormClosedEventHandler(WndArcivePreview_FormClosed);
        }

        private void WndArcivePreview_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The preview is ended before the folder is deleted.
            previewPanel.PreviewClosing();
            // A null FolderName, or a folder that is already gone, skips the deletion.
            if (FolderName != null && Directory.Exists(FolderName))
            {
                ComFunc.ForcedDeleteFolder(FolderName);
            }
        }

        private void previewPanel_ACMouseEnter(object sender, EventArgs e)
        {
            // Raised with the panel as sender, not this form.
            if (ACMouseEnter != null)
            {
                ACMouseEnter(sender, e);
            }
        }

        private void previewPanel_ACMouseLeave(object sender, EventArgs e)
        {
            // Same as enter: the sender passed on is the panel.
            if (ACMouseLeave != null)
            {
                ACMouseLeave(sender, e);
            }
        }
    }
}
