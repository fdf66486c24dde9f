/*
 * A user control that hosts one preview control at a time, with a toolbar (hidden by default) for
 * moving between files, scaling, slide show and opening an archive window. display swaps the
 * hosted control through removePreview and setPreview when the file needs another kind, then loads
 * one file or a tiled pair into it. The fields keep the settings for the next hosted control;
 * removePreview copies the image panel's own settings back first, so they carry over. moveBack,
 * moveForward and nextSlideShow step fileIndex through acFileList when there is one, and raise
 * events to the owner when there is not.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// プレビュー表示コントロール
    /// </summary>
    /// <remarks>
    /// Shows a file in the preview control its ACFile picks (ACFile.CreatePreview). Given a list
    /// (Display(acFileList, index)) it moves within that list itself; given files alone
    /// (Display(acFile1, acFile2)) it asks its owner through FileMoveBack, FileMoveForward and
    /// NotifyNextSlideShow.
    /// </remarks>
    public class PreviewPanel : UserControl
    {
        public event EventHandler ACMouseEnter;
        public event EventHandler ACMouseLeave;
        /// <summary>前のファイルへの移動要求</summary>
        public event EventHandler FileMoveBack;
        /// <summary>次のファイルへの移動要求</summary>
        public event EventHandler FileMoveForward;
        /// <summary>スライドショーで次のファイルへ進む時に発生</summary>
        public event CancelEventHandler NotifyNextSlideShow;

        /// <summary>
        /// The hosted control; null when nothing is shown. setPreview sets it and removePreview
        /// clears it.
        /// </summary>
        private IPreview preview;
        /// <summary>
        /// The files last passed to display. A non-null previewFile2 means a tiled pair, which
        /// makes forward steps count two files.
        /// </summary>
        private ACFile previewFile1, previewFile2;
        /// <summary>
        /// Null when the panel was given files alone; movement then goes to the owner's events.
        /// </summary>
        private ACFileList acFileList;
        /// <summary>
        /// The requested index in acFileList. It is stored even when out of range, and then nothing
        /// is shown.
        /// </summary>
        private int fileIndex;
        /// <summary>
        /// Used only when ResMgr.Params.SlideShowRandomPlay is set.
        /// </summary>
        private Random random = new Random();

        private int stretchToFit;
        private int imageDirection;
        private int imageLayout;
        private bool imageReverse;
        private bool enabledSlideShow;
        private bool isThumbPreview;
        private bool isEnableControlPanel;

        private ToolStrip toolStrip;
        private ToolStripButton tsbBack;
        private ToolStripButton tsbForward;
        private ToolStripDropDownButton tsddScaling;
        private ToolStripMenuItem tsmiFitWindow;
        private ToolStripMenuItem tsmiFitWidth;
        private ToolStripMenuItem tsmiFitHeight;
        private ToolStripMenuItem tsmiOriginal;
        private ToolStripButton tsbSlideShow;
        private ToolStripButton tsbOpenWnd;
        private Panel previewHost;

        #region プロパティ

        /// <summary>
        /// 0: original size, 1: fit height, 2: fit width, 3: fit inside (ImagePanel's modes)
        /// </summary>
        public int StretchToFit
        {
            get { return stretchToFit; }
            set
            {
                stretchToFit = value;
                // Applies the change to the shown control at once; otherwise it waits for the next
                // setPreview.
                if (preview != null) preview.StretchToFit = value;
                setControls();
            }
        }
        // The image settings are read from and written to the image panel shown, as its own
        // buttons change them.
        public int ImageDirection
        {
            // While an ImagePanel is shown, its own value wins over the field.
            get { return (preview is ImagePanel) ? ((ImagePanel)preview).ImageDirection : imageDirection; }
            set
            {
                imageDirection = value;
                if (preview is ImagePanel) ((ImagePanel)preview).ImageDirection = value;
            }
        }
        public int ImageLayout
        {
            get { return (preview is ImagePanel) ? ((ImagePanel)preview).ImageLayout : imageLayout; }
            set
            {
                imageLayout = value;
                if (preview is ImagePanel) ((ImagePanel)preview).ImageLayout = value;
            }
        }
        public bool ImageReverse
        {
            get { return (preview is ImagePanel) ? ((ImagePanel)preview).ImageReverse : imageReverse; }
            set
            {
                imageReverse = value;
                if (preview is ImagePanel) ((ImagePanel)preview).ImageReverse = value;
            }
        }
        /// <summary>
        /// These player and mouse settings reach only an ArchivePanel, and only in setPreview, so a
        /// change made later applies to the next hosted control.
        /// </summary>
        public bool PlayerRepeat { get; set; }
        public bool PlayerMute { get; set; }
        public int PlayerVolume { get; set; }
        public int SwfVolume { get; set; }
        /// <summary>A click on the preview moves to the previous (left button) or next (right button) file.</summary>
        public bool PreviewMouseMove { get; set; }
        /// <summary>
        /// ImagePanel and GifPlayer get this raised to at least 1; ArchivePanel gets it as set.
        /// </summary>
        public int SlideShowDispSec { get; set; }
        public int SlideShowPlayNum { get; set; }
        public bool EnabledSlideShow
        {
            get { return enabledSlideShow; }
            set
            {
                enabledSlideShow = value;
                if (preview != null) preview.EnabledSlideShow = value;
                setControls();
            }
        }
        public bool IsThumbPreview
        {
            get { return isThumbPreview; }
            set
            {
                isThumbPreview = value;
                if (preview != null) preview.IsThumbPreview = value;
            }
        }
        /// <summary>Shows the upper control panel (file move, scaling, slide show, archive window).</summary>
        public bool IsEnableControlPanel
        {
            get { return isEnableControlPanel; }
            set
            {
                isEnableControlPanel = value;
                // The toolbar starts hidden in InitializeComponent.
                toolStrip.Visible = value;
            }
        }

        #endregion

        public PreviewPanel()
        {
            InitializeComponent();

            tsbBack.Text = ResMgr.Msgs.M0210E;          //前のファイル
            tsbForward.Text = ResMgr.Msgs.M0210F;       //次のファイル
            tsddScaling.Text = ResMgr.Msgs.M02109;      //スケーリング
            tsmiFitWindow.Text = ResMgr.Msgs.M0210A;    //ウィンドウの大きさに合わせて表示する
            tsmiFitWidth.Text = ResMgr.Msgs.M0210B;     //ウィンドウの幅に合わせて表示する
            tsmiFitHeight.Text = ResMgr.Msgs.M0210C;    //ウィンドウの高さに合わせて表示する
            tsmiOriginal.Text = ResMgr.Msgs.M0210D;     //オリジナルの大きさで表示する
            tsbSlideShow.Text = ResMgr.Msgs.M02112;     //スライドショー
            tsbOpenWnd.Text = ResMgr.Msgs.M02108;       //別ウィンドウで開く

            // The preview settings; an owner may set others after construction.
            stretchToFit = ResMgr.Params.PreviewStretchDirection;
            imageDirection = ResMgr.Params.PreviewImageDirection;
            imageLayout = ResMgr.Params.PreviewImageLayout;
            imageReverse = ResMgr.Params.PreviewImageReverse;
            PlayerRepeat = ResMgr.Params.PreviewPlayerRepeat;
            PlayerMute = ResMgr.Params.PreviewPlayerMute;
            PlayerVolume = ResMgr.Params.PreviewPlayerVolume;
            SwfVolume = ResMgr.Params.PreviewSWFVolume;
            PreviewMouseMove = ResMgr.Params.PreviewMouseMove;
            SlideShowDispSec = ResMgr.Params.SlideShowDispSec;
            SlideShowPlayNum = ResMgr.Params.SlideShowPlayNum;
            // With no file yet, this disables back and forward and checks the scaling item of the
            // stored mode.
            setControls();
        }

        /// <summary>
        /// 表示中の静止画像を取得する
        /// </summary>
        public Bitmap GetCurrentBitmap()
        {
            if (preview == null) return null;
            return preview.GetCurrentBitmap();
        }

        /// <summary>
        /// 2つのファイルを表示する
        /// </summary>
        public void Display(ACFile acFile1, ACFile acFile2)
        {
            // Clearing the list sends later moves and slide-show steps to the owner's events.
            acFileList = null;
            display(acFile1, acFile2);
        }

        /// <summary>
        /// ファイル一覧の指定位置のファイルを表示する
        /// </summary>
        public void Display(ACFileList acFileList, int index)
        {
            this.acFileList = acFileList;
            // An index outside the list shows nothing, because display(null, null) removes the
            // preview.
            displayIndex(index);
        }

        /// <summary>
        /// プレビューを閉じる
        /// </summary>
        public void PreviewClosing()
        {
            removePreview();
            previewFile1 = null;
            previewFile2 = null;
            acFileList = null;
            setControls();
        }

        /// <summary>
        /// Shows the list's file at index, with the next one beside it when both can be tiled
        /// and the layout is not "first image only" (2).
        /// </summary>
        private void displayIndex(int index)
        {
            ACFile file1 = null;
            ACFile file2 = null;
            // For example, with Count 5 and index 4, there is no second file, since 5 is not below
            // 5.
            if (0 <= index && index < acFileList.Count)
            {
                file1 = acFileList[index];
                // ImageLayout is read through the property, so the shown ImagePanel's current
                // layout counts.
                if (ImageLayout != 2 && index + 1 < acFileList.Count && canTileDisplay(file1, acFileList[index + 1]))
                {
                    file2 = acFileList[index + 1];
                }
            }
            fileIndex = index;
            display(file1, file2);
        }

        private bool canTileDisplay(ACFile acFile1, ACFile acFile2)
        {
            // Tiling needs the same Type and both files allowing it.
            return acFile1.Type.Equals(acFile2.Type) && acFile1.CanTileDisplay && acFile2.CanTileDisplay;
        }

        private void display(ACFile acFile1, ACFile acFile2)
        {
            // These are set before the try, so setControls and later moves follow the request even
            // when loading throws.
            previewFile1 = acFile1;
            previewFile2 = acFile2;
            try
            {
                if (acFile1 == null)
                {
                    removePreview();
                }
                else
                {
                    // CreatePreview returns null when the control shown already fits the file.
                    IPreview newPreview = acFile1.CreatePreview(preview);
                    if (newPreview != null)
                    {
                        removePreview();
                        setPreview(newPreview);
                    }
                    // Loads into the hosted control, whether it is new or reused.
                    preview.LoadFile(acFile1, acFile2);
                }
            }
            catch (Exception ex)
            {
                // A failure is logged and shown to the user; the panel keeps whatever state it had
                // reached, and setControls still runs.
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M0211D);
                MessageBox.Show(ResMgr.Msgs.M0211D + "\n\n" + ex.Message, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            setControls();
        }

        private void setPreview(IPreview newPreview)
        {
            // Set before the control is shown: ImagePanel reads IsThumbPreview when it loads.
            newPreview.StretchToFit = stretchToFit;
            newPreview.IsThumbPreview = isThumbPreview;
            newPreview.EnabledSlideShow = enabledSlideShow;
            // The display timers of ImagePanel and GifPlayer take at least one second.
            int dispSec = Math.Max(1, SlideShowDispSec);
            if (newPreview is ImagePanel)
            {
                ImagePanel imagePanel = (ImagePanel)newPreview;
                imagePanel.ImageDirection = imageDirection;
                imagePanel.ImageLayout = imageLayout;
                imagePanel.ImageReverse = imageReverse;
                imagePanel.SlideShowDispSec = dispSec;
                // Each handler added here has a matching removal in removePreview; add and remove
                // them in pairs.
                imagePanel.ImageLayoutChanged += new EventHandler(imagePanel_ImageLayoutChanged);
            }
            else if (newPreview is GifPlayer)
            {
                ((GifPlayer)newPreview).SlideShowDispSec = dispSec;
            }
            else if (newPreview is ArchivePanel)
            {
                ArchivePanel archivePanel = (ArchivePanel)newPreview;
                archivePanel.ImageDirection = imageDirection;
                archivePanel.ImageLayout = imageLayout;
                archivePanel.ImageReverse = imageReverse;
                archivePanel.PlayerRepeat = PlayerRepeat;
                archivePanel.PlayerMute = PlayerMute;
                archivePanel.PlayerVolume = PlayerVolume;
                archivePanel.SwfVolume = SwfVolume;
                archivePanel.PreviewMouseMove = PreviewMouseMove;
                // Unlike the two panels above, this one gets the value without the one-second
                // floor.
                archivePanel.SlideShowDispSec = SlideShowDispSec;
                archivePanel.SlideShowPlayNum = SlideShowPlayNum;
            }
            newPreview.MouseEnter += new EventHandler(preview_MouseEnter);
            newPreview.MouseLeave += new EventHandler(preview_MouseLeave);
            newPreview.FileMouseMove += new MouseEventHandler(preview_FileMouseMove);
            newPreview.NotifyNextSlideShow += new EventHandler(preview_NotifyNextSlideShow);

            // Every IPreview given here is used as a Control; Dock Fill makes it fill previewHost.
            Control control = (Control)newPreview;
            control.Dock = DockStyle.Fill;
            previewHost.Controls.Add(control);
            // Assigned last, so the property setters reach the new control only once it is set up.
            preview = newPreview;
        }

        private void removePreview()
        {
            if (preview == null) return;
            // Keeps what the user changed on the image panel for the next one.
            imageDirection = ImageDirection;
            imageLayout = ImageLayout;
            imageReverse = ImageReverse;

            IPreview oldPreview = preview;
            // Cleared before the old control is released, so from here on the image properties
            // fall back to the fields just saved.
            preview = null;
            oldPreview.RemoveFile();
            // Removing with a new delegate works because delegates to the same method on the same
            // instance compare equal.
            oldPreview.MouseEnter -= new EventHandler(preview_MouseEnter);
            oldPreview.MouseLeave -= new EventHandler(preview_MouseLeave);
            oldPreview.FileMouseMove -= new MouseEventHandler(preview_FileMouseMove);
            oldPreview.NotifyNextSlideShow -= new EventHandler(preview_NotifyNextSlideShow);
            if (oldPreview is ImagePanel)
            {
                ((ImagePanel)oldPreview).ImageLayoutChanged -= new EventHandler(imagePanel_ImageLayoutChanged);
            }
            Control control = (Control)oldPreview;
            previewHost.Controls.Remove(control);
            // Disposed after it leaves previewHost; the panel owns the hosted control.
            control.Dispose();
        }

        private void setControls()
        {
            // Both buttons are enabled whenever a file is shown, even at the ends of a list; the
            // move methods check the bounds.
            tsbBack.Enabled = previewFile1 != null;
            tsbForward.Enabled = previewFile1 != null;
            tsbSlideShow.Checked = enabledSlideShow;
            // Only an ArchivePanel can open a separate window.
            tsbOpenWnd.Enabled = preview is ArchivePanel;
            // The modes map to the items: 3 to fit window, 2 to fit width, 1 to fit height, 0 to
            // original size.
            tsmiFitWindow.Checked = stretchToFit == 3;
            tsmiFitWidth.Checked = stretchToFit == 2;
            tsmiFitHeight.Checked = stretchToFit == 1;
            tsmiOriginal.Checked = stretchToFit == 0;
        }

        #region ファイル移動

        private void moveBack()
        {
            if (acFileList == null)
            {
                if (FileMoveBack != null) FileMoveBack(this, new EventArgs());
                return;
            }
            // An index past the end still steps back: for example, with fileIndex 3 and Count 3,
            // nothing is shown and back displays index 2. At index 0 nothing happens.
            if (0 < fileIndex && fileIndex <= acFileList.Count)
            {
                displayIndex(fileIndex - 1);
            }
        }

        private void moveForward()
        {
            if (acFileList == null)
            {
                if (FileMoveForward != null) FileMoveForward(this, new EventArgs());
                return;
            }
            // A tiled pair counts as two files.
            int next = fileIndex + (previewFile2 != null ? 2 : 1);
            // For example, a pair at fileIndex 3 with Count 5 gives next 5, so nothing happens at
            // the end of the list.
            if (next < acFileList.Count)
            {
                displayIndex(next);
            }
        }

        private void nextSlideShow(CancelEventArgs e)
        {
            if (acFileList == null)
            {
                // The owner shows the next file itself and may set Cancel to stop the slide show.
                if (NotifyNextSlideShow != null) NotifyNextSlideShow(this, e);
            }
            else if (acFileList.Count == 0)
            {
                e.Cancel = true;
            }
            else
            {
                // A random pick always lies inside the list and may repeat the current file; only
                // the sequential step can pass the end. For example, a pair at index 4 with Count
                // 6 gives 6, which loops to 0 or stops.
                int next = ResMgr.Params.SlideShowRandomPlay ? random.Next(acFileList.Count) : fileIndex + (previewFile2 != null ? 2 : 1);
                if (next >= acFileList.Count)
                {
                    if (ResMgr.Params.SlideShowListLoop)
                    {
                        next = 0;
                    }
                    else
                    {
                        e.Cancel = true;
                    }
                }
                if (!e.Cancel)
                {
                    displayIndex(next);
                }
            }
            if (e.Cancel)
            {
                // A cancel from any branch, the owner's included, stops the slide show through the
                // property, so the shown control and the button follow.
                EnabledSlideShow = false;
            }
        }

        #endregion

        #region イベント

        private void preview_MouseEnter(object sender, EventArgs e)
        {
            if (ACMouseEnter != null) ACMouseEnter(sender, e);
        }

        private void preview_MouseLeave(object sender, EventArgs e)
        {
            if (ACMouseLeave != null) ACMouseLeave(sender, e);
        }

        private void preview_FileMouseMove(object sender, MouseEventArgs e)
        {
            // The left button moves back and the right button moves forward; other buttons are
            // ignored.
            if (!PreviewMouseMove) return;
            if (e.Button == MouseButtons.Left)
            {
                moveBack();
            }
            else if (e.Button == MouseButtons.Right)
            {
                moveForward();
            }
        }

        private void preview_NotifyNextSlideShow(object sender, EventArgs e)
        {
            // Notices that arrive after the slide show was turned off are dropped.
            if (!enabledSlideShow) return;
            // Queued, so a preview that asks while it loads (IconPanel) is not loaded again
            // from inside its own LoadFile.
            CancelEventArgs args = new CancelEventArgs();
            BeginInvoke(new Action(() => nextSlideShow(args)));
        }

        private void imagePanel_ImageLayoutChanged(object sender, EventArgs e)
        {
            // Another layout may show the next file beside the current one, or no longer.
            if (acFileList != null)
            {
                // Shows the same index again, so displayIndex decides the pairing anew.
                displayIndex(fileIndex);
            }
        }

        private void tsbBack_Click(object sender, EventArgs e)
        {
            moveBack();
        }

        private void tsbForward_Click(object sender, EventArgs e)
        {
            moveForward();
        }

        private void tsmiScaling_Click(object sender, EventArgs e)
        {
            // The fit-window item keeps the default mode 3.
            int mode = 3;
            if (sender == tsmiFitWidth) mode = 2;
            else if (sender == tsmiFitHeight) mode = 1;
            else if (sender == tsmiOriginal) mode = 0;
            StretchToFit = mode;
            // Saved to the same parameter the constructor reads, so new panels start with this
            // mode.
            ResMgr.Params.PreviewStretchDirection = mode;
        }

        private void tsbSlideShow_Click(object sender, EventArgs e)
        {
            // Turning the slide show off only changes the flag; the shown file stays.
            EnabledSlideShow = !enabledSlideShow;
            // Loads the file again, so its display time starts now.
            if (enabledSlideShow && previewFile1 != null)
            {
                display(previewFile1, previewFile2);
            }
        }

        private void tsbOpenWnd_Click(object sender, EventArgs e)
        {
            // The button is enabled only while an ArchivePanel is shown, so this check normally
            // passes.
            if (preview is ArchivePanel)
            {
                ((ArchivePanel)preview).CreateArchiveWindow();
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // removePreview returns at once when nothing is hosted; otherwise it releases and
                // disposes the hosted control with the panel.
                removePreview();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.toolStrip = new ToolStrip();
            this.tsbBack = new ToolStripButton();
            this.tsbForward = new ToolStripButton();
            this.tsddScaling = new ToolStripDropDownButton();
            this.tsmiFitWindow = new ToolStripMenuItem();
            this.tsmiFitWidth = new ToolStripMenuItem();
            this.tsmiFitHeight = new ToolStripMenuItem();
            this.tsmiOriginal = new ToolStripMenuItem();
            this.tsbSlideShow = new ToolStripButton();
            this.tsbOpenWnd = new ToolStripButton();
            this.previewHost = new Panel();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            //
            // toolStrip
            //
            this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new ToolStripItem[] {
                this.tsbBack,
                this.tsbForward,
                this.tsddScaling,
                this.tsbSlideShow,
                this.tsbOpenWnd});
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.TabIndex = 1;
            this.toolStrip.Visible = false;
            //
            // tsbBack, tsbForward, tsbSlideShow, tsbOpenWnd
            //
            this.tsbBack.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.tsbBack.Name = "tsbBack";
            this.tsbBack.Click += new EventHandler(this.tsbBack_Click);
            this.tsbForward.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.tsbForward.Name = "tsbForward";
            this.tsbForward.Click += new EventHandler(this.tsbForward_Click);
            this.tsbSlideShow.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.tsbSlideShow.Name = "tsbSlideShow";
            this.tsbSlideShow.Click += new EventHandler(this.tsbSlideShow_Click);
            this.tsbOpenWnd.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.tsbOpenWnd.Name = "tsbOpenWnd";
            this.tsbOpenWnd.Click += new EventHandler(this.tsbOpenWnd_Click);
            //
            // tsddScaling
            //
            this.tsddScaling.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.tsddScaling.DropDownItems.AddRange(new ToolStripItem[] {
                this.tsmiFitWindow,
                this.tsmiFitWidth,
                this.tsmiFitHeight,
                this.tsmiOriginal});
            this.tsddScaling.Name = "tsddScaling";
            this.tsmiFitWindow.Name = "tsmiFitWindow";
            this.tsmiFitWindow.Click += new EventHandler(this.tsmiScaling_Click);
            this.tsmiFitWidth.Name = "tsmiFitWidth";
            this.tsmiFitWidth.Click += new EventHandler(this.tsmiScaling_Click);
            this.tsmiFitHeight.Name = "tsmiFitHeight";
            this.tsmiFitHeight.Click += new EventHandler(this.tsmiScaling_Click);
            this.tsmiOriginal.Name = "tsmiOriginal";
            this.tsmiOriginal.Click += new EventHandler(this.tsmiScaling_Click);
            //
            // previewHost
            //
            this.previewHost.Dock = DockStyle.Fill;
            this.previewHost.Name = "previewHost";
            this.previewHost.TabIndex = 0;
            //
            // PreviewPanel
            //
            this.Controls.Add(this.previewHost);
            this.Controls.Add(this.toolStrip);
            this.Name = "PreviewPanel";
            this.Size = new Size(205, 206);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
