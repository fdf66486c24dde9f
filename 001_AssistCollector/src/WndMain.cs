using System;
using System.IO;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using ACCom;

namespace AssistCollector
{
    /// <summary>
    /// メインウインドウ
    /// </summary>
    public class WndMain : Form
    {
        private DockPanel dockPanel;
        private ToolStripEx tsMain;
        private ToolStripButton tsbUndo;
        private ToolStripButton tsbRedo;
        private ToolStripDropDownButton tsddbNewWnd;
        private ToolStripMenuItem tsmiExplorer;
        private ToolStripMenuItem tsmiPreview;
        private ToolStripMenuItem tsmiFolderTree;
        private ToolStripMenuItem tsmiTagTree;
        private ToolStripMenuItem tsmiOptFiles;
        private ToolStripMenuItem tsmiSearchFiles;
        private ToolStripMenuItem tsmiTagCategory;
        private ToolStripMenuItem tsmiFileProperty;
        private ToolStripMenuItem tsmiLog;
        private ToolStripDropDownButton tsddbImportExport;
        private ToolStripMenuItem tsmiExport;
        private ToolStripMenuItem tsmiImport;
        private ToolStripButton tsbExit;

        public WndMain()
        {
            InitializeComponent();

            // Read throughout the program and set nowhere else.
            ResMgr.MainForm = this;
            ResMgr.MainMenu = tsMain;
            ResMgr.UISyncContext = TaskScheduler.FromCurrentSynchronizationContext();
            ResMgr.WndMgr = new WindowMgr(dockPanel, ResMgr.Initial);
        }

        private void InitializeComponent()
        {
            this.dockPanel = new DockPanel();
            this.tsMain = new ToolStripEx();
            this.tsbUndo = new ToolStripButton();
            this.tsbRedo = new ToolStripButton();
            this.tsddbNewWnd = new ToolStripDropDownButton();
            this.tsmiExplorer = new ToolStripMenuItem();
            this.tsmiPreview = new ToolStripMenuItem();
            this.tsmiFolderTree = new ToolStripMenuItem();
            this.tsmiTagTree = new ToolStripMenuItem();
            this.tsmiOptFiles = new ToolStripMenuItem();
            this.tsmiSearchFiles = new ToolStripMenuItem();
            this.tsmiTagCategory = new ToolStripMenuItem();
            this.tsmiFileProperty = new ToolStripMenuItem();
            this.tsmiLog = new ToolStripMenuItem();
            this.tsddbImportExport = new ToolStripDropDownButton();
            this.tsmiExport = new ToolStripMenuItem();
            this.tsmiImport = new ToolStripMenuItem();
            this.tsbExit = new ToolStripButton();
            this.tsMain.SuspendLayout();
            this.SuspendLayout();
            //
            // dockPanel
            //
            DockPanelTheme.PlainTheme theme = new DockPanelTheme.PlainTheme();
            theme.Extender.FloatWindowFactory = new ACFloatWindowFactory();
            this.dockPanel.Theme = theme;
            this.dockPanel.Dock = DockStyle.Fill;
            this.dockPanel.DocumentStyle = DocumentStyle.DockingWindow;
            this.dockPanel.Name = "dockPanel";
            //
            // tsMain
            //
            this.tsMain.GripStyle = ToolStripGripStyle.Hidden;
            this.tsMain.ShowItemToolTips = false;
            this.tsMain.Items.AddRange(new ToolStripItem[] {
                this.tsbUndo,
                this.tsbRedo,
                new ToolStripSeparator(),
                this.tsddbNewWnd,
                this.tsddbImportExport,
                new ToolStripSeparator(),
                this.tsbExit});
            this.tsMain.Name = "tsMain";
            //
            // tsbUndo, tsbRedo
            //
            this.tsbUndo.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.tsbUndo.Image = ResMgr.UndoImage24;
            this.tsbUndo.Text = ResMgr.Msgs.M01401;                 // やり直し
            this.tsbUndo.Click += new EventHandler(tsbUndo_Click);
            this.tsbRedo.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.tsbRedo.Image = ResMgr.RedoImage24;
            this.tsbRedo.Text = ResMgr.Msgs.M01402;                 // やり直しのやり直し
            this.tsbRedo.Click += new EventHandler(tsbRedo_Click);
            //
            // tsddbNewWnd
            //
            this.tsddbNewWnd.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.tsddbNewWnd.Text = ResMgr.Msgs.M01406;             // 新しいウィンドウを開く
            this.tsddbNewWnd.DropDownItems.AddRange(new ToolStripItem[] {
                this.tsmiExplorer,
                this.tsmiPreview,
                new ToolStripSeparator(),
                this.tsmiFolderTree,
                this.tsmiTagTree,
                this.tsmiOptFiles,
                this.tsmiSearchFiles,
                this.tsmiTagCategory,
                this.tsmiFileProperty,
                this.tsmiLog});
            this.tsddbNewWnd.DropDownOpening += new EventHandler(tsddbNewWnd_DropDownOpening);
            this.tsmiExplorer.Text = ResMgr.Msgs.M00522;            // 空のウィンドウ
            this.tsmiExplorer.Image = ResMgr.ListViewImage24;
            this.tsmiExplorer.Click += (sender, e) => ResMgr.WndMgr.CreateNewWndExplorer();
            this.tsmiPreview.Text = ResMgr.Msgs.M02100;             // プレビュー
            this.tsmiPreview.Image = ResMgr.PlayerImage24;
            this.tsmiPreview.Click += (sender, e) => ResMgr.WndMgr.CreateNewWndPreview();
            this.tsmiFolderTree.Text = ResMgr.Msgs.M01500;          // フォルダツリー
            this.tsmiFolderTree.Image = ResMgr.FolderImage24;
            this.tsmiFolderTree.Click += (sender, e) => ResMgr.WndMgr.CreateNewWndFolderTree();
            this.tsmiTagTree.Text = ResMgr.Msgs.M01600;             // タグツリー
            this.tsmiTagTree.Image = ResMgr.TagImage24;
            this.tsmiTagTree.Click += (sender, e) => ResMgr.WndMgr.CreateNewWndTagTree(ResMgr.TagTreeList[0]);
            this.tsmiOptFiles.Text = ResMgr.Msgs.M01700;            // ファイルリスト
            this.tsmiOptFiles.Image = ResMgr.FavoriteImage24;
            this.tsmiOptFiles.Click += (sender, e) => ResMgr.WndMgr.CreateNewWndOptFiles();
            this.tsmiSearchFiles.Text = ResMgr.Msgs.M01800;         // 検索
            this.tsmiSearchFiles.Image = ResMgr.SearchImage24;
            this.tsmiSearchFiles.Click += (sender, e) => ResMgr.WndMgr.CreateNewWndSearchFiles();
            this.tsmiTagCategory.Text = ResMgr.Msgs.M02000;         // タグリスト
            this.tsmiTagCategory.Image = ResMgr.ListImage24;
            this.tsmiTagCategory.Click += (sender, e) => ResMgr.WndMgr.CreateNewWndTagCategory();
            this.tsmiFileProperty.Text = ResMgr.Msgs.M0052E;        // ファイル情報
            this.tsmiFileProperty.Image = ResMgr.InfoImage24;
            this.tsmiFileProperty.Click += (sender, e) => ResMgr.WndMgr.CreateNewWndFileProperty();
            this.tsmiLog.Text = ResMgr.Msgs.M01300;                 // ログ
            this.tsmiLog.Image = ResMgr.LogImage24;
            this.tsmiLog.Click += (sender, e) => ResMgr.WndMgr.CreateNewWndLog();
            //
            // tsddbImportExport
            //
            this.tsddbImportExport.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.tsddbImportExport.Image = ResMgr.ImportImage24;
            this.tsddbImportExport.Text = ResMgr.Msgs.M03000;       // インポート・エクスポート
            this.tsddbImportExport.DropDownItems.AddRange(new ToolStripItem[] {
                this.tsmiExport,
                this.tsmiImport});
            this.tsmiExport.Text = ResMgr.Msgs.M03001;              // エクスポート
            this.tsmiExport.Click += new EventHandler(tsmiExport_Click);
            this.tsmiImport.Text = ResMgr.Msgs.M03002;              // インポート
            this.tsmiImport.Click += new EventHandler(tsmiImport_Click);
            //
            // tsbExit
            //
            this.tsbExit.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.tsbExit.Text = ResMgr.Msgs.M00553;                 // 終了
            this.tsbExit.Click += (sender, e) => this.Close();
            //
            // WndMain
            //
            this.Controls.Add(this.dockPanel);
            this.Controls.Add(this.tsMain);
            this.Icon = ResMgr.ACIcon;
            this.Name = "WndMain";
            this.Text = ResMgr.ACAplName;
#if SHARE_WARE
            if (!ComFunc.ChkRandamValue(ResMgr.Params.Key))
            {
                this.Text += " - " + ResMgr.Msgs.M00555;            // 試用中
            }
#endif
            this.StartPosition = FormStartPosition.Manual;
            this.Load += new EventHandler(WndMain_Load);
            this.Shown += new EventHandler(WndMain_Shown);
            this.FormClosing += new FormClosingEventHandler(WndMain_FormClosing);
            this.tsMain.ResumeLayout(false);
            this.tsMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Restores the window's place and the docked windows (the saved layout, or the default
        /// one when there is none).
        /// </summary>
        private void WndMain_Load(object sender, EventArgs e)
        {
            this.Location = ResMgr.Params.WndMainLocation;
            this.Size = ResMgr.Params.WndMainSize;
            this.WindowState = ResMgr.Params.WndMainWindowState;

            ResMgr.ACFileSys.ExecutedCommand += new EventHandler(ACFileSys_ExecutedCommand);
            updateUndoRedo();

            ResMgr.WndMgr.LoadWidowState();
        }

        /// <summary>
        /// Once the window is up (ResMgr.UISyncContext is set), the DVD drives' current lists are
        /// detected and the folders watched (the observers report through ResMgr.MainForm, and
        /// Start may ask a question).
        /// </summary>
        private void WndMain_Shown(object sender, EventArgs e)
        {
            ResMgr.DVDDriveMgr.InitialDriveInfoArray();
            ResMgr.Params.ObserveInfoList.ForEach((info) => info.StartObserver());
        }

        /// <summary>
        /// Device changes (a disc put in or taken out) go to the DVD drive manager.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == Win32Wrapper.Win32.WM_DEVICECHANGE)
            {
                ResMgr.DVDDriveMgr.DeviceChangeMessageProc(m);
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Saves the layout and the window's place, then closes the docked windows so each one
        /// releases what it holds before ResMgr.Close saves the lists.
        /// </summary>
        private void WndMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // フォルダ監視を止める（監視の通知はこのウインドウで受けるため）
            ResMgr.Params.ObserveInfoList.ForEach((info) => info.StopObserver());
            ResMgr.WndMgr.SaveWindowState(dockPanel);

            // A minimized window is saved as normal, so the next start does not open out of sight.
            ResMgr.Params.WndMainWindowState = (this.WindowState == FormWindowState.Maximized) ? FormWindowState.Maximized : FormWindowState.Normal;
            Rectangle bounds = (this.WindowState == FormWindowState.Normal) ? this.Bounds : this.RestoreBounds;
            ResMgr.Params.WndMainLocation = bounds.Location;
            ResMgr.Params.WndMainSize = bounds.Size;

            ResMgr.ACFileSys.ExecutedCommand -= new EventHandler(ACFileSys_ExecutedCommand);
            ResMgr.WndMgr.CloseAllWIndow();
        }

        private void ACFileSys_ExecutedCommand(object sender, EventArgs e)
        {
            updateUndoRedo();
        }

        private void updateUndoRedo()
        {
            tsbUndo.Enabled = ResMgr.ACFileSys.CanUndo;
            tsbRedo.Enabled = ResMgr.ACFileSys.CanRedo;
        }

        private void tsbUndo_Click(object sender, EventArgs e)
        {
            ResMgr.ACFileSys.Undo();
        }

        private void tsbRedo_Click(object sender, EventArgs e)
        {
            ResMgr.ACFileSys.Redo();
        }

        /// <summary>
        /// Windows kept once (WindowMgr tracks a single one of each) are offered only while none
        /// is open.
        /// </summary>
        private void tsddbNewWnd_DropDownOpening(object sender, EventArgs e)
        {
            WindowMgr wndMgr = ResMgr.WndMgr;
            tsmiFolderTree.Enabled = (wndMgr.WndFolderTree == null);
            tsmiOptFiles.Enabled = (wndMgr.WndOptFiles == null);
            tsmiSearchFiles.Enabled = (wndMgr.WndSearchFiles == null);
            tsmiTagCategory.Enabled = (wndMgr.WndTagCategory == null);
            tsmiFileProperty.Enabled = (wndMgr.WndFileProperty == null);
            tsmiLog.Enabled = (wndMgr.WndLog == null);
        }

        /// <summary>
        /// Exports the whole catalogue to the chosen CSV file, thumbnails into a folder beside it,
        /// with the columns and character code kept in the settings.
        /// </summary>
        private void tsmiExport_Click(object sender, EventArgs e)
        {
            ExportInfo exportInfo = ResMgr.Params.ExportInfo;
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Title = ResMgr.Msgs.M03001;
                dlg.Filter = "CSV (*.csv)|*.csv";
                dlg.FileName = exportInfo.CSVFilePath;
                if (dlg.ShowDialog(this) != DialogResult.OK) return;
                exportInfo.IsExportMode = true;
                exportInfo.CSVFilePath = dlg.FileName;
                exportInfo.CSVThumbFolderPath = Path.GetDirectoryName(dlg.FileName);
            }
            ResMgr.ACFileSys.Exec(new ExportCmdProc(exportInfo, null));
        }

        /// <summary>
        /// Registers the files of a CSV file written by the export (same columns and character
        /// code).
        /// </summary>
        private void tsmiImport_Click(object sender, EventArgs e)
        {
            ExportInfo exportInfo = ResMgr.Params.ExportInfo;
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Title = ResMgr.Msgs.M03002;
                dlg.Filter = "CSV (*.csv)|*.csv";
                dlg.FileName = exportInfo.CSVFilePath;
                if (dlg.ShowDialog(this) != DialogResult.OK) return;
                exportInfo.IsExportMode = false;
                exportInfo.CSVFilePath = dlg.FileName;
            }
            ResMgr.ACFileSys.Exec(new ImportCmdProc(exportInfo));
        }

        /// <summary>
        /// Float windows are handed to WindowMgr as they are made, so a float window coming to the
        /// front makes its preview the current one.
        /// </summary>
        private class ACFloatWindowFactory : DockPanelExtender.IFloatWindowFactory
        {
            public FloatWindow CreateFloatWindow(DockPanel dockPanel, DockPane pane)
            {
                FloatWindow wnd = new ACFloatWindow(dockPanel, pane);
                ResMgr.WndMgr.RegistFloatWindow(wnd);
                return wnd;
            }

            public FloatWindow CreateFloatWindow(DockPanel dockPanel, DockPane pane, Rectangle bounds)
            {
                FloatWindow wnd = new ACFloatWindow(dockPanel, pane, bounds);
                ResMgr.WndMgr.RegistFloatWindow(wnd);
                return wnd;
            }
        }

        private class ACFloatWindow : FloatWindow
        {
            public ACFloatWindow(DockPanel dockPanel, DockPane pane) : base(dockPanel, pane)
            {
            }

            public ACFloatWindow(DockPanel dockPanel, DockPane pane, Rectangle bounds) : base(dockPanel, pane, bounds)
            {
            }
        }
    }
}
