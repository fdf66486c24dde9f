/*
 * Shows the program's file lists as a docked tree: the new-files and dust lists at the top, then
 * one group node per list kind with that kind's lists beneath. A left click shows a list through
 * WindowMgr; a right click opens a menu whose items build command objects and run them with
 * ResMgr.ACFileSys.Exec. After loading, nodes are added, removed and refreshed only in
 * ACFileSys_OptFilesChanged, when ACFileSys reports a change. Dropping catalogue files or paths on
 * a list runs the command that list builds. Subscriptions are made in WndOptFiles_Load and undone
 * in WndOptFiles_FormClosed, and WndInputListName asks for a list's name and memo.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// お気に入りウインドウ
    /// </summary>
    public class WndOptFiles : ACDockPanel
    {
        ////////////////////////////////////////////////////////////////////
        //
        // コントロール
        //
        ////////////////////////////////////////////////////////////////////
        private System.ComponentModel.IContainer components = null;
        private ACTreeView tvList;
        private System.Windows.Forms.ImageList imageList;
        /// <summary>
        /// Shown by hand from tvList_NodeClick and tvList_WhiteSpaceClick; it is not set as
        /// tvList's ContextMenuStrip.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem tsmiCreate;
        private System.Windows.Forms.ToolStripMenuItem tsmiCreateObsrv;
        private System.Windows.Forms.ToolStripMenuItem tsmiChange;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem tsmiDelete;
        private System.Windows.Forms.ToolStripMenuItem tsmiDeleteAll;

        /// <summary>
        /// Raised when the mouse enters or leaves tvList, with tvList as sender.
        /// </summary>
        public event EventHandler ACMouseEnter;
        public event EventHandler ACMouseLeave;

        /// <summary>初期表示リストの識別ID</summary>
        private long listIdentifier;

        /// <summary>右クリックされたノード（項目のClickはメニューが閉じた後に来るので別に持つ）</summary>
        private ACOptFilesNode menuNode;

        /// <summary>グループノード（リストの種別ごと）</summary>
        private Dictionary<OptFiles.Category, ACOptFilesNode> groupNodes = new Dictionary<OptFiles.Category, ACOptFilesNode>();

        /// <summary>
        /// listIdentifier picks the list selected on load; an identifier not found in the tree
        /// leaves nothing selected.
        /// </summary>
        public WndOptFiles(long listIdentifier)
        {
            this.InitializeComponent();
            this.listIdentifier = listIdentifier;

            this.Icon = ResMgr.ListIcon16;
            this.Text = ResMgr.Msgs.M01700;

            // Fixed order: see imageIndex.
            this.imageList.Images.Add(ResMgr.FolderIcon16);
            // Index 0, the folder icon, is what addGroupNode gives every group node; indexes 1 to
            // 6 are the values imageIndex returns.
            this.imageList.Images.Add(ResMgr.FavoriteIcon16);
            this.imageList.Images.Add(ResMgr.DustBoxIcon16);
            this.imageList.Images.Add(ResMgr.ListIcon16);
            this.imageList.Images.Add(ResMgr.ObsrvIcon16);
            this.imageList.Images.Add(ResMgr.DVDIcon16);
            this.imageList.Images.Add(ResMgr.CurrentDvdIcon16);

            // メニュー
            this.tsmiCreate.Text = ResMgr.Msgs.M0170D;
            this.tsmiCreateObsrv.Text = ResMgr.Msgs.M0171C;
            this.tsmiChange.Text = ResMgr.Msgs.M0170C;
            this.tsmiDelete.Text = ResMgr.Msgs.M0170B;
            this.tsmiDeleteAll.Text = ResMgr.Msgs.M0170E;
        }

        // 使用中のリソースをすべてクリーンアップ
        protected override void Dispose(bool disposing)
        {
            // imageList and contextMenuStrip were created with components as their container, so
            // this disposes them too.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        // コントロール初期化
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tvList = new ACTreeView();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiCreate = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCreateObsrv = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiChange = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDeleteAll = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // tvList
            // 
            this.tvList.AllowDrop = true;
            this.tvList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvList.HideSelection = false;
            this.tvList.ImageList = this.imageList;
            this.tvList.Name = "tvList";
            this.tvList.ShowNodeToolTips = true;
            this.tvList.TabIndex = 0;
            this.tvList.NodeClick += new TreeNodeMouseClickEventHandler(this.tvList_NodeClick);
            this.tvList.WhiteSpaceClick += new MouseEventHandler(this.tvList_WhiteSpaceClick);
            this.tvList.MouseEnter += new EventHandler(this.tvList_MouseEnter);
            this.tvList.MouseLeave += new EventHandler(this.tvList_MouseLeave);
            this.tvList.DragOver += new DragEventHandler(this.tvList_DragOver);
            this.tvList.DragDrop += new DragEventHandler(this.tvList_DragDrop);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiCreate,
            this.tsmiCreateObsrv,
            this.tsmiChange,
            this.toolStripMenuItem1,
            this.tsmiDelete,
            this.tsmiDeleteAll});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            this.contextMenuStrip.Closed += new ToolStripDropDownClosedEventHandler(this.contextMenuStrip_Closed);
            this.tsmiCreate.Name = "tsmiCreate";
            this.tsmiCreate.Click += new System.EventHandler(this.tsmiCreate_Click);
            this.tsmiCreateObsrv.Name = "tsmiCreateObsrv";
            this.tsmiCreateObsrv.Click += new System.EventHandler(this.tsmiCreateObsrv_Click);
            this.tsmiChange.Name = "tsmiChange";
            this.tsmiChange.Click += new System.EventHandler(this.tsmiChange_Click);
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.tsmiDelete.Name = "tsmiDelete";
            this.tsmiDelete.Click += new System.EventHandler(this.tsmiDelete_Click);
            this.tsmiDeleteAll.Name = "tsmiDeleteAll";
            this.tsmiDeleteAll.Click += new System.EventHandler(this.tsmiDeleteAll_Click);
            // 
            // WndOptFiles
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(331, 393);
            this.Controls.Add(this.tvList);
            this.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Name = "WndOptFiles";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WndOptFiles_FormClosed);
            this.Load += new System.EventHandler(this.WndOptFiles_Load);
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        // ウィンドウ情報（選択中のリスト）
        public override ACWndInfo GetACWndInfo(int wndId)
        {
            // Returns the selected list's Identifier, or -1 when nothing or a group node
            // (OptNodeAcs null) is selected.
            base.GetACWndInfo(wndId);

            ACOptFilesNode acNode = this.tvList.SelectedNode as ACOptFilesNode;
            long identifier = (acNode != null && acNode.OptNodeAcs != null) ? acNode.OptNodeAcs.Identifier : -1;
            return new ACWndInfo(typeof(WndOptFiles), identifier);
        }

        // ロード処理
        private void WndOptFiles_Load(object sender, EventArgs e)
        {
            // New and dust lists first, then one group node per kind of list.
            this.tvList.Nodes.Add(this.createNode(ResMgr.OptFilesList.NewList));
            // Top-level order is new list, dust list, then the User, Result, Obsrv and Dvd groups;
            // the groups must exist before addListNode looks them up.
            this.tvList.Nodes.Add(this.createNode(ResMgr.OptFilesList.DustList));
            this.addGroupNode(OptFiles.Category.User, ResMgr.Msgs.M0050D);
            this.addGroupNode(OptFiles.Category.Result, ResMgr.Msgs.M0054C);
            this.addGroupNode(OptFiles.Category.Obsrv, ResMgr.Msgs.M02406);
            this.addGroupNode(OptFiles.Category.Dvd, ResMgr.Msgs.M0050F);
            // Starts at 2, so the first two entries of OptFilesList get no group placement here;
            // every later entry goes under its kind's group or is skipped by addListNode.
            for (int i = 2; i < ResMgr.OptFilesList.Count; i++)
            {
                this.addListNode(ResMgr.OptFilesList[i]);
            }
            this.tvList.ExpandAll();

            // This only highlights the node; unlike selectNode, it does not show the list in the
            // explorer window.
            ACOptFilesNode initNode = this.getNode(this.listIdentifier);
            if (initNode != null)
            {
                this.tvList.SelectedNode = initNode;
            }

            // Undone one by one in WndOptFiles_FormClosed; for the two events, a new delegate over
            // the same method and instance equals the one added, so -= finds it.
            ResMgr.ACFileSys.OptFilesChanged += new ACOptFilesChangedEvent(this.ACFileSys_OptFilesChanged);
            ResMgr.ACFileSys.ExecutedCommand += new EventHandler(this.ACFileSys_ExecutedCommand);
            ResMgr.ACFileMgr.RegistACFileChangeEvent(new ACFileChangedEvent(this.ACFileChanged));
        }

        // フォームクローズ処理
        private void WndOptFiles_FormClosed(object sender, FormClosedEventArgs e)
        {
            ResMgr.ACFileSys.OptFilesChanged -= new ACOptFilesChangedEvent(this.ACFileSys_OptFilesChanged);
            ResMgr.ACFileSys.ExecutedCommand -= new EventHandler(this.ACFileSys_ExecutedCommand);
            ResMgr.ACFileMgr.UnRegistACFileChangeEvent(new ACFileChangedEvent(this.ACFileChanged));
        }

        private void addGroupNode(OptFiles.Category type, string text)
        {
            ACOptFilesNode groupNode = new ACOptFilesNode(text, 0, 0, null, type);
            // Dictionary.Add throws on a second node of the same kind, so each kind has one group;
            // group nodes have no OptNodeAcs, and the menu code reads their kind back from Tag.
            this.groupNodes.Add(type, groupNode);
            this.tvList.Nodes.Add(groupNode);
        }

        // Lists of a kind without a group node (Temp, None) are not shown.
        private ACOptFilesNode addListNode(OptFiles optFiles)
        {
            ACOptFilesNode groupNode;
            // Returns null for a kind with no group; ACFileSys_OptFilesChanged checks for null
            // before EnsureVisible.
            if (!this.groupNodes.TryGetValue(optFiles.Type, out groupNode))
            {
                return null;
            }
            ACOptFilesNode acNode = this.createNode(optFiles);
            groupNode.Nodes.Add(acNode);
            return acNode;
        }

        private ACOptFilesNode createNode(OptFiles optFiles)
        {
            // The same index is used for the normal and the selected image, so the icon does not
            // change on selection; the memo shows as a tooltip because ShowNodeToolTips is on.
            int index = this.imageIndex(optFiles);
            ACOptFilesNode acNode = new ACOptFilesNode(optFiles.Name, index, index, optFiles, optFiles.Type);
            acNode.ToolTipText = optFiles.Memo;
            return acNode;
        }

        private int imageIndex(OptFiles optFiles)
        {
            // The list's class is tested before Type, so the new and dust lists get 1 and 2
            // whatever their Type; for example, a Dvd list that IsCurrentDVDList reports gets 6,
            // another Dvd list 5, and a User or Result list 3.
            if (optFiles.List is ACNewFileList) return 1;
            if (optFiles.List is ACDustFileList) return 2;
            if (optFiles.Type == OptFiles.Category.Obsrv) return 4;
            if (optFiles.Type == OptFiles.Category.Dvd)
            {
                // A disc in a drive that matched this list shows the current-DVD icon.
                return (ResMgr.DVDDriveMgr.IsCurrentDVDList(optFiles) != null) ? 6 : 5;
            }
            return 3;
        }

        private void updateNode(ACOptFilesNode acNode)
        {
            // Called only for list nodes; recomputing the icon is how a Dvd node switches between
            // 5 and 6.
            OptFiles optFiles = (OptFiles)acNode.OptNodeAcs;
            acNode.Text = optFiles.Name;
            acNode.ToolTipText = optFiles.Memo;
            acNode.ImageIndex = acNode.SelectedImageIndex = this.imageIndex(optFiles);
        }

        private ACOptFilesNode getNode(long identifier)
        {
            // Searches two levels only: top-level nodes, then their direct children. Group nodes
            // have no OptNodeAcs and are never returned, and their children are all list nodes, so
            // OptNodeAcs is read without a null check.
            foreach (TreeNode node in this.tvList.Nodes)
            {
                ACOptFilesNode acNode = node as ACOptFilesNode;
                if (acNode.OptNodeAcs != null && acNode.OptNodeAcs.Identifier == identifier)
                {
                    return acNode;
                }
                foreach (ACOptFilesNode subNode in acNode.Nodes)
                {
                    if (subNode.OptNodeAcs.Identifier == identifier)
                    {
                        return subNode;
                    }
                }
            }
            return null;
        }

        // リスト変更イベント
        private void ACFileSys_OptFilesChanged(object sender, ACOptFilesChangedEventArgs e)
        {
            ACOptFilesNode acNode = this.getNode(e.Identifier);
            // Add is ignored when the node already exists or the list cannot be found, so a
            // repeated Add makes no duplicate; a list whose kind has no group gets no node.
            if (e.Action == ACParentAction.Add)
            {
                OptFiles optFiles = ResMgr.OptFilesList.Get(e.Identifier);
                if (acNode == null && optFiles != null)
                {
                    acNode = this.addListNode(optFiles);
                    if (acNode != null) acNode.EnsureVisible();
                }
            }
            else if (e.Action == ACParentAction.Remove)
            {
                // Removing a node also takes its children; an unknown identifier does nothing.
                if (acNode != null) acNode.Remove();
            }
            else if (e.Action == ACParentAction.Change)
            {
                if (acNode != null)
                {
                    this.updateNode(acNode);
                }
                else if (e.Identifier == -1 && this.groupNodes.ContainsKey(e.Type))
                {
                    // -1 stands for every list of the kind (the current DVD changed).
                    foreach (ACOptFilesNode subNode in this.groupNodes[e.Type].Nodes)
                    {
                        // Example: Identifier -1 with Type Dvd re-runs imageIndex for every DVD
                        // list, so the current-DVD icon moves to the list that now matches.
                        this.updateNode(subNode);
                    }
                }
            }
        }

        // コマンド実行後（件数の表示を更新）
        private void ACFileSys_ExecutedCommand(object sender, EventArgs e)
        {
            // Only repaints; names and icons change through ACFileSys_OptFilesChanged, not here.
            this.tvList.Invalidate();
        }

        // ファイル変更イベント
        public void ACFileChanged(object sender, ACFileChangeEventArgs e)
        {
            // Other file actions leave the tree as it is.
            if (e.Action == ACAction.Resume)
            {
                this.tvList.Invalidate();
            }
        }

        // リストのファイルをエクスプローラに表示
        private void showList(ACOptFilesNode acNode)
        {
            OptFiles optFiles = (OptFiles)acNode.OptNodeAcs;
            ACFileListInfo listInfo = new ACFileListInfo();
            // The dust list is passed by name only; every other list also by Identifier, with its
            // name used for both text arguments.
            if (optFiles.List is ACDustFileList)
            {
                listInfo.SetDustListInfo(optFiles.Name, optFiles.Name);
            }
            else
            {
                listInfo.SetOptListInfo(optFiles.Identifier, optFiles.Name, optFiles.Name);
            }
            ResMgr.WndMgr.SetACFileListOnWndExp(listInfo);
        }

        // ノードクリック
        private void tvList_NodeClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            ACOptFilesNode acNode = (ACOptFilesNode)e.Node;
            if (e.Button == MouseButtons.Left)
            {
                // A left click on a group node does nothing.
                if (acNode.OptNodeAcs != null)
                {
                    this.showList(acNode);
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                // menuNode is what the menu items act on; ContextMenuNode is only the outline. The
                // menu opens at the click point in tvList's coordinates.
                this.menuNode = acNode;
                this.tvList.ContextMenuNode = acNode;
                this.contextMenuStrip.Show(this.tvList, e.X, e.Y);
            }
        }

        // 余白クリック
        private void tvList_WhiteSpaceClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // With menuNode null, only the two create items stay enabled.
                this.menuNode = null;
                this.tvList.ContextMenuNode = null;
                this.contextMenuStrip.Show(this.tvList, e.X, e.Y);
            }
        }

        // マウスエンターフック
        private void tvList_MouseEnter(object sender, EventArgs e)
        {
            if (this.ACMouseEnter != null)
            {
                this.ACMouseEnter(sender, e);
            }
        }

        // マウスリーブフック
        private void tvList_MouseLeave(object sender, EventArgs e)
        {
            if (this.ACMouseLeave != null)
            {
                this.ACMouseLeave(sender, e);
            }
        }

        // コンテキストメニュー表示開始時
        private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // Worked cases: a User list enables change and delete; the new or dust list enables
            // neither; the Result group with 3 lists enables delete all, while an empty Result
            // group or any other group does not. The create items are always enabled.
            ACOptFilesNode acNode = this.menuNode;
            // The new and dust lists (Category.None) can be neither changed nor deleted.
            bool isList = (acNode != null && acNode.OptNodeAcs != null && acNode.OptNodeAcs.Type != OptFiles.Category.None);
            this.tsmiChange.Enabled = isList;
            this.tsmiDelete.Enabled = isList;
            this.tsmiDeleteAll.Enabled = (acNode != null && acNode.OptNodeAcs == null
                && (OptFiles.Category)acNode.Tag == OptFiles.Category.Result && 0 < acNode.Nodes.Count);
        }

        private void contextMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            // Only the outline is cleared; the items read menuNode.
            this.tvList.ContextMenuNode = null;
        }

        // 新規作成（ユーザリスト）
        private void tsmiCreate_Click(object sender, EventArgs e)
        {
            // Name and memo start empty; a false Result shows an error naming the list and selects
            // nothing.
            using (WndInputListName wnd = new WndInputListName(ResMgr.Msgs.M0170D, ResMgr.Msgs.M00525, ""))
            {
                if (wnd.ShowDialog(this) == DialogResult.OK)
                {
                    AddOptListCmdProc cmdProc = new AddOptListCmdProc(OptFiles.Category.User, wnd.ListName, wnd.Memo);
                    ResMgr.ACFileSys.Exec(cmdProc);
                    if (!cmdProc.Result)
                    {
                        MessageBox.Show(this, string.Format(ResMgr.Msgs.M0005B, wnd.ListName), ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    // Finds the node only if ACFileSys_OptFilesChanged has added it by now; it is
                    // then selected and shown in the explorer window, otherwise nothing happens.
                    this.selectNode(cmdProc.NewOptFiles.Identifier);
                }
            }
        }

        // フォルダ監視の新規作成
        private void tsmiCreateObsrv_Click(object sender, EventArgs e)
        {
            using (WndInputListName wnd = new WndInputListName(ResMgr.Msgs.M0171C, ResMgr.Msgs.M0171D, ""))
            {
                if (wnd.ShowDialog(this) == DialogResult.OK)
                {
                    // Unlike tsmiCreate_Click, the new list is not selected afterwards.
                    AddObsrvListCmdProc cmdProc = new AddObsrvListCmdProc(wnd.ListName, wnd.Memo);
                    ResMgr.ACFileSys.Exec(cmdProc);
                    if (!cmdProc.Result)
                    {
                        MessageBox.Show(this, string.Format(ResMgr.Msgs.M0007A, wnd.ListName), ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        // 名前とメモの変更
        private void tsmiChange_Click(object sender, EventArgs e)
        {
            ACOptFilesNode acNode = this.menuNode;
            if (acNode == null || acNode.OptNodeAcs == null)
            {
                return;
            }
            OptFiles optFiles = (OptFiles)acNode.OptNodeAcs;
            // The dialog starts from the current name and memo; the node's text changes only when
            // ACFileSys_OptFilesChanged receives Change for it.
            using (WndInputListName wnd = new WndInputListName(ResMgr.Msgs.M0170C, optFiles.Name, optFiles.Memo))
            {
                if (wnd.ShowDialog(this) == DialogResult.OK)
                {
                    ChangeOptListCmdProc cmdProc = new ChangeOptListCmdProc(optFiles.Identifier, optFiles.Type, wnd.ListName, wnd.Memo);
                    ResMgr.ACFileSys.Exec(cmdProc);
                }
            }
        }

        // 削除
        private void tsmiDelete_Click(object sender, EventArgs e)
        {
            ACOptFilesNode acNode = this.menuNode;
            if (acNode == null || acNode.OptNodeAcs == null)
            {
                return;
            }
            OptFiles optFiles = (OptFiles)acNode.OptNodeAcs;
            // A watch list also drops its watch settings, so it has its own command.
            if (optFiles.Type == OptFiles.Category.Obsrv)
            {
                // Each kind asks with its own message, with the list's name filled in; Cancel runs
                // nothing.
                if (MessageBox.Show(this, string.Format(ResMgr.Msgs.M0171E, optFiles.Name), ResMgr.ACAplName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    ResMgr.ACFileSys.Exec(new DeleteObsrvListCmdProc(optFiles.Identifier, optFiles.Name));
                }
            }
            else
            {
                if (MessageBox.Show(this, string.Format(ResMgr.Msgs.M01710, optFiles.Name), ResMgr.ACAplName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    ResMgr.ACFileSys.Exec(new DeleteOptListCmdProc(optFiles.Identifier, optFiles.Type, optFiles.Name));
                }
            }
        }

        // 全て削除（処理結果リスト）
        private void tsmiDeleteAll_Click(object sender, EventArgs e)
        {
            ACOptFilesNode acNode = this.menuNode;
            // Acts only on a group node (OptNodeAcs null) and passes the group's kind, read from
            // Tag, to the command.
            if (acNode == null || acNode.OptNodeAcs != null)
            {
                return;
            }
            if (MessageBox.Show(this, string.Format(ResMgr.Msgs.M01711, acNode.Text), ResMgr.ACAplName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                ResMgr.ACFileSys.Exec(new DeleteAllOptListCmdProc((OptFiles.Category)acNode.Tag));
            }
        }

        private void selectNode(long identifier)
        {
            // An unknown identifier does nothing.
            ACOptFilesNode acNode = this.getNode(identifier);
            if (acNode != null)
            {
                this.tvList.SelectedNode = acNode;
                this.showList(acNode);
            }
        }

        // ドロップ先のリスト（ドロップできないときはnull）
        private ACOptFileList getDropList(DragEventArgs e, out ACFile[] acFileArray, out string[] filePathArray)
        {
            // Called on every DragOver and again on DragDrop, so the data is read and matched
            // against the catalogue each time.
            acFileArray = null;
            filePathArray = null;
            // e.X and e.Y are screen coordinates, so they are converted to tvList client
            // coordinates; a group node or the blank area gives null.
            ACOptFilesNode acNode = this.tvList.GetNodeAt(this.tvList.PointToClient(new Point(e.X, e.Y))) as ACOptFilesNode;
            if (acNode == null || acNode.OptNodeAcs == null)
            {
                return null;
            }
            ACOptFileList list = ((OptFiles)acNode.OptNodeAcs).List;

            // Files of the catalogue come as ACFile[]; dropped paths that are all registered are
            // taken as those files, other paths are registered by the drop.
            acFileArray = e.Data.GetData(typeof(ACFile[])) as ACFile[];
            // Example: two dropped paths that GetFiles maps to two catalogue files become
            // acFileArray, and filePathArray is cleared; if GetFiles finds only one file,
            // acFileArray stays null and the two paths are kept.
            if (acFileArray == null)
            {
                filePathArray = e.Data.GetData(DataFormats.FileDrop) as string[];
                if (filePathArray == null)
                {
                    return null;
                }
                List<ACFile> registered = new List<ACFile>();
                foreach (string filePath in filePathArray)
                {
                    registered.AddRange(ResMgr.ACFileMgr.GetFiles(filePath));
                }
                if (registered.Count == filePathArray.Length)
                {
                    acFileArray = registered.ToArray();
                    filePathArray = null;
                }
            }

            // The list decides by its kind (only user lists take drops).
            string dragIconText;
            // With only paths left, CanDrop is asked with an empty array.
            if (!list.CanDrop(acFileArray ?? new ACFile[0], out dragIconText))
            {
                return null;
            }
            return list;
        }

        private void tvList_DragOver(object sender, DragEventArgs e)
        {
            ACFile[] acFileArray;
            string[] filePathArray;
            // Copy marks the drop as allowed; None gives the no-drop cursor.
            e.Effect = (this.getDropList(e, out acFileArray, out filePathArray) != null) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        // ファイルのドロップ（リストに追加、既にあれば末尾へ移動）
        private void tvList_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                ACFile[] acFileArray;
                string[] filePathArray;
                ACOptFileList list = this.getDropList(e, out acFileArray, out filePathArray);
                if (list == null)
                {
                    return;
                }
                // The list builds the command from catalogue files when there are any, otherwise
                // from the paths; a null command runs nothing.
                RegistBaseCmdProc cmdProc = (acFileArray != null) ? list.DropFileOnList(acFileArray, -1) : list.DropFileOnList(filePathArray, -1);
                if (cmdProc != null)
                {
                    ResMgr.ACFileSys.Exec(cmdProc);
                }
            }
            catch (Exception ex)
            {
                // Any error is logged with its message and shown here instead of going back to the
                // drag source.
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);
                MessageBox.Show(this, ResMgr.Msgs.M00026, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    /// <summary>
    /// リストの名前とメモの入力ダイアログ
    /// </summary>
    public class WndInputListName : Form
    {
        private Label lblName;
        private TextBox txtName;
        private Label lblMemo;
        private TextBox txtMemo;
        private Button btnOK;
        private Button btnCancel;

        /// <summary>
        /// Read straight from the text boxes, so callers read them before the dialog is disposed,
        /// as the using blocks do; the name is returned untrimmed.
        /// </summary>
        public string ListName { get { return this.txtName.Text; } }
        public string Memo { get { return this.txtMemo.Text; } }

        public WndInputListName(string title, string name, string memo)
        {
            this.lblName = new Label();
            this.txtName = new TextBox();
            this.lblMemo = new Label();
            this.txtMemo = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();

            this.lblName.AutoSize = true;
            this.lblName.Location = new Point(12, 12);
            this.lblName.Text = ResMgr.Msgs.M00511;
            this.txtName.Location = new Point(12, 34);
            this.txtName.Size = new Size(360, 25);
            this.txtName.Text = name;
            this.lblMemo.AutoSize = true;
            this.lblMemo.Location = new Point(12, 68);
            this.lblMemo.Text = ResMgr.Msgs.M00512;
            this.txtMemo.Location = new Point(12, 90);
            this.txtMemo.Multiline = true;
            this.txtMemo.ScrollBars = ScrollBars.Vertical;
            this.txtMemo.Size = new Size(360, 80);
            this.txtMemo.Text = memo;
            this.btnOK.Location = new Point(158, 182);
            this.btnOK.Size = new Size(104, 32);
            this.btnOK.Text = ResMgr.Msgs.M00500;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // btnCancel closes the dialog through its DialogResult; btnOK has none, so btnOK_Click
            // decides.
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(268, 182);
            this.btnCancel.Size = new Size(104, 32);
            this.btnCancel.Text = ResMgr.Msgs.M00501;

            // Enter runs btnOK_Click with its check; Esc acts as btnCancel.
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(384, 226);
            this.Controls.AddRange(new Control[] { this.lblName, this.txtName, this.lblMemo, this.txtMemo, this.btnOK, this.btnCancel });
            this.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = title;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // A list needs a name.
            if (this.txtName.Text.Trim().Length == 0)
            {
                MessageBox.Show(this, ResMgr.Msgs.M00079, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Setting DialogResult on a modal form closes it, and ShowDialog then returns OK.
            this.DialogResult = DialogResult.OK;
        }
    }
}
