/*
 * A dockable panel that lists the saved searches from ResMgr.SearchFilesList in a tree, with a
 * grid below for editing the selected search's name, memo and filter condition. Selecting a node
 * fills the grid through AfterSelect. Left-clicking a node shows its results in the explorer
 * window, and right-clicking opens a menu to create or delete a search. Every change goes through
 * ResMgr.ACFileSys.Exec as a command object. The tree does not edit itself after a command: it
 * follows the SearchFilesChanged event, which is subscribed in Load and removed in FormClosed.
 * Files dropped on a node are registered to that search's list.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// 絞り込み結果ウインドウ
    /// </summary>
    public class WndSearchFiles : ACDockPanel
    {
        ////////////////////////////////////////////////////////////////////
        //
        // コントロール
        //
        ////////////////////////////////////////////////////////////////////
        private System.ComponentModel.IContainer components = null;
        private SplitContainer splitContainer;
        private ACTreeView tvSearch;
        private System.Windows.Forms.ImageList imageList;
        private TableLayoutPanel tlpCond;
        private Label lblName;
        private TextBox txtName;
        private Label lblMemo;
        private TextBox txtMemo;
        private Label lblFile;
        private TextBox txtFile;
        private Label lblExt;
        private TextBox txtExt;
        private Label lblSize;
        private TextBox txtSize;
        private ComboBox cmbSizeSign;
        private Label lblCreateDate;
        private DateTimePicker dtpCreateDate;
        private ComboBox cmbCreateDateSign;
        private Label lblRegDate;
        private DateTimePicker dtpRegDate;
        private ComboBox cmbRegDateSign;
        private Label lblTags;
        private ComboBox cmbTagsSign;
        private TextBox txtTags;
        private Button btnChange;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem tsmiCreate;
        private System.Windows.Forms.ToolStripMenuItem tsmiDelete;

        /// <summary>
        /// Raised from the tree's own MouseEnter and MouseLeave, so a host can react to the pointer
        /// entering the list part of the panel.
        /// </summary>
        public event EventHandler ACMouseEnter;
        public event EventHandler ACMouseLeave;

        /// <summary>初期表示リストの識別ID</summary>
        private long listIdentifier;

        /// <summary>右クリックされたノード（項目のClickはメニューが閉じた後に来るので別に持つ）</summary>
        private ACSearchFilesNode menuNode;

        /// <summary>
        /// The identifier is only stored here; the matching node is selected in Load, after the
        /// tree has been filled.
        /// </summary>
        public WndSearchFiles(long listIdentifier)
        {
            this.InitializeComponent();
            this.listIdentifier = listIdentifier;

            this.Icon = ResMgr.SearchIcon16;
            this.Text = ResMgr.Msgs.M01800;
            this.imageList.Images.Add(ResMgr.SearchIcon16);

            this.lblName.Text = ResMgr.Msgs.M0180F;
            this.lblMemo.Text = ResMgr.Msgs.M00512;
            this.lblFile.Text = ResMgr.Msgs.M00526;
            this.lblExt.Text = ResMgr.Msgs.M00520;
            this.lblSize.Text = ResMgr.Msgs.M00528;
            this.lblCreateDate.Text = ResMgr.Msgs.M00529;
            this.lblRegDate.Text = ResMgr.Msgs.M0052A;
            this.lblTags.Text = ResMgr.Msgs.M0052B;
            this.btnChange.Text = ResMgr.Msgs.M01801;

            // Items in the order of FilterSign and FilterTagSign, so SelectedIndex is the sign.
            string[] signs = new string[] { ResMgr.Msgs.M01809, ResMgr.Msgs.M0180C, ResMgr.Msgs.M0180D, ResMgr.Msgs.M0180E };
            this.cmbSizeSign.Items.AddRange(signs);
            this.cmbCreateDateSign.Items.AddRange(signs);
            this.cmbRegDateSign.Items.AddRange(signs);
            // The tag combo has its own item set, ordered like FilterTagSign, so its SelectedIndex
            // casts straight to that enum, as the other three cast to FilterSign.
            this.cmbTagsSign.Items.AddRange(new string[] { ResMgr.Msgs.M01809, ResMgr.Msgs.M0180A, ResMgr.Msgs.M0180B, ResMgr.Msgs.M01808 });

            // メニュー
            this.tsmiCreate.Text = ResMgr.Msgs.M01815;
            this.tsmiDelete.Text = ResMgr.Msgs.M01812;
        }

        // 使用中のリソースをすべてクリーンアップ
        protected override void Dispose(bool disposing)
        {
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
            this.splitContainer = new SplitContainer();
            this.tvSearch = new ACTreeView();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.tlpCond = new TableLayoutPanel();
            this.lblName = new Label();
            this.txtName = new TextBox();
            this.lblMemo = new Label();
            this.txtMemo = new TextBox();
            this.lblFile = new Label();
            this.txtFile = new TextBox();
            this.lblExt = new Label();
            this.txtExt = new TextBox();
            this.lblSize = new Label();
            this.txtSize = new TextBox();
            this.cmbSizeSign = new ComboBox();
            this.lblCreateDate = new Label();
            this.dtpCreateDate = new DateTimePicker();
            this.cmbCreateDateSign = new ComboBox();
            this.lblRegDate = new Label();
            this.dtpRegDate = new DateTimePicker();
            this.cmbRegDateSign = new ComboBox();
            this.lblTags = new Label();
            this.cmbTagsSign = new ComboBox();
            this.txtTags = new TextBox();
            this.btnChange = new Button();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiCreate = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.tlpCond.SuspendLayout();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = DockStyle.Fill;
            this.splitContainer.Orientation = Orientation.Horizontal;
            this.splitContainer.Panel1.Controls.Add(this.tvSearch);
            this.splitContainer.Panel2.Controls.Add(this.tlpCond);
            this.splitContainer.Panel2.AutoScroll = true;
            this.splitContainer.SplitterMoved += new SplitterEventHandler(this.splitContainer_SplitterMoved);
            // 
            // tvSearch
            // 
            this.tvSearch.AllowDrop = true;
            this.tvSearch.Dock = DockStyle.Fill;
            this.tvSearch.HideSelection = false;
            this.tvSearch.ImageList = this.imageList;
            this.tvSearch.Name = "tvSearch";
            this.tvSearch.ShowNodeToolTips = true;
            this.tvSearch.ShowRootLines = false;
            this.tvSearch.NodeClick += new TreeNodeMouseClickEventHandler(this.tvSearch_NodeClick);
            this.tvSearch.AfterSelect += new TreeViewEventHandler(this.tvSearch_AfterSelect);
            this.tvSearch.WhiteSpaceClick += new MouseEventHandler(this.tvSearch_WhiteSpaceClick);
            this.tvSearch.MouseEnter += new EventHandler(this.tvSearch_MouseEnter);
            this.tvSearch.MouseLeave += new EventHandler(this.tvSearch_MouseLeave);
            this.tvSearch.DragOver += new DragEventHandler(this.tvSearch_DragOver);
            this.tvSearch.DragDrop += new DragEventHandler(this.tvSearch_DragDrop);
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // tlpCond
            // 
            this.tlpCond.AutoSize = true;
            this.tlpCond.ColumnCount = 3;
            this.tlpCond.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this.tlpCond.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tlpCond.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80F));
            this.tlpCond.Dock = DockStyle.Top;
            this.tlpCond.Enabled = false;
            this.tlpCond.Name = "tlpCond";
            this.addRow(this.lblName, this.txtName, null);
            this.addRow(this.lblMemo, this.txtMemo, null);
            this.addRow(this.lblFile, this.txtFile, null);
            this.addRow(this.lblExt, this.txtExt, null);
            this.addRow(this.lblSize, this.txtSize, this.cmbSizeSign);
            this.addRow(this.lblCreateDate, this.dtpCreateDate, this.cmbCreateDateSign);
            this.addRow(this.lblRegDate, this.dtpRegDate, this.cmbRegDateSign);
            this.addRow(this.lblTags, this.cmbTagsSign, null);
            this.addRow(null, this.txtTags, null);
            this.addRow(null, null, this.btnChange);
            this.cmbTagsSign.Dock = DockStyle.None;
            this.txtTags.Multiline = true;
            this.txtTags.ScrollBars = ScrollBars.Vertical;
            this.txtTags.Height = 72;
            this.tlpCond.SetColumn(this.txtTags, 0);
            this.tlpCond.SetColumnSpan(this.txtTags, 3);
            this.dtpCreateDate.Format = DateTimePickerFormat.Short;
            this.dtpRegDate.Format = DateTimePickerFormat.Short;
            this.btnChange.Click += new EventHandler(this.btnChange_Click);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiCreate,
            this.tsmiDelete});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            this.contextMenuStrip.Closed += new ToolStripDropDownClosedEventHandler(this.contextMenuStrip_Closed);
            this.tsmiCreate.Name = "tsmiCreate";
            this.tsmiCreate.Click += new System.EventHandler(this.tsmiCreate_Click);
            this.tsmiDelete.Name = "tsmiDelete";
            this.tsmiDelete.Click += new System.EventHandler(this.tsmiDelete_Click);
            // 
            // WndSearchFiles
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(331, 560);
            this.Controls.Add(this.splitContainer);
            this.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Name = "WndSearchFiles";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WndSearchFiles_FormClosed);
            this.Load += new System.EventHandler(this.WndSearchFiles_Load);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.Panel2.PerformLayout();
            this.splitContainer.ResumeLayout(false);
            this.tlpCond.ResumeLayout(false);
            this.tlpCond.PerformLayout();
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        // 条件欄に1行追加（label, 入力欄, 符号）
        private void addRow(Label label, Control input, Control sign)
        {
            // The post-increment yields the index of the new row: the first call gets row 0 and
            // leaves RowCount at 1, the tenth gets row 9.
            int row = this.tlpCond.RowCount++;
            this.tlpCond.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            if (label != null)
            {
                label.AutoSize = true;
                label.Anchor = AnchorStyles.Left;
                this.tlpCond.Controls.Add(label, 0, row);
            }
            if (input != null)
            {
                input.Dock = DockStyle.Fill;
                this.tlpCond.Controls.Add(input, 1, row);
                // With no sign control, the input spans the percent column and the fixed 80-pixel
                // column, so it reaches the right edge like the rows that have a sign.
                if (sign == null) this.tlpCond.SetColumnSpan(input, 2);
            }
            if (sign != null)
            {
                sign.Dock = DockStyle.Fill;
                ComboBox cmb = sign as ComboBox;
                // DropDownList stops typing, so SelectedIndex is an item index or -1, which
                // signIndex relies on.
                if (cmb != null) cmb.DropDownStyle = ComboBoxStyle.DropDownList;
                this.tlpCond.Controls.Add(sign, 2, row);
            }
        }

        // ウィンドウ情報（選択中の検索）
        public override ACWndInfo GetACWndInfo(int wndId)
        {
            // Returns the selected search's identifier, or -1 when nothing is selected, so a
            // restored window can reselect it through the constructor argument.
            base.GetACWndInfo(wndId);

            ACSearchFilesNode acNode = this.tvSearch.SelectedNode as ACSearchFilesNode;
            long identifier = (acNode != null) ? acNode.SearchLFilesAcs.Identifier : -1;
            return new ACWndInfo(typeof(WndSearchFiles), identifier);
        }

        // ロード処理
        private void WndSearchFiles_Load(object sender, EventArgs e)
        {
            // cmbTagsSign has Dock set to None, so it does not fill its cell; copying the width
            // makes it line up with the other sign combos.
            this.cmbTagsSign.Width = this.cmbSizeSign.Width;
            // The splitter position is restored from the parameters that
            // splitContainer_SplitterMoved keeps updated.
            this.splitContainer.SplitterDistance = ResMgr.Params.WndSearchFilesSplitterDistance;

            for (int i = 0; i < ResMgr.SearchFilesList.Count; i++)
            {
                this.tvSearch.Nodes.Add(this.createNode(ResMgr.SearchFilesList[i]));
            }

            // Setting SelectedNode raises AfterSelect, which fills and enables the condition grid;
            // with no match the grid stays blank and disabled.
            ACSearchFilesNode initNode = this.getNode(this.listIdentifier);
            if (initNode != null)
            {
                this.tvSearch.SelectedNode = initNode;
            }

            // These three subscriptions are undone in WndSearchFiles_FormClosed, so a closed panel
            // no longer reacts to the shared file system objects.
            ResMgr.ACFileSys.SearchFilesChanged += new ACSearchFilesChangedEvent(this.ACFileSys_SearchFilesChanged);
            ResMgr.ACFileSys.ExecutedCommand += new EventHandler(this.ACFileSys_ExecutedCommand);
            ResMgr.ACFileMgr.RegistACFileChangeEvent(new ACFileChangedEvent(this.ACFileChanged));
        }

        // フォームクローズ処理
        private void WndSearchFiles_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Removing with a new delegate works because .NET delegates compare equal when their
            // target and method are the same.
            ResMgr.ACFileSys.SearchFilesChanged -= new ACSearchFilesChangedEvent(this.ACFileSys_SearchFilesChanged);
            ResMgr.ACFileSys.ExecutedCommand -= new EventHandler(this.ACFileSys_ExecutedCommand);
            ResMgr.ACFileMgr.UnRegistACFileChangeEvent(new ACFileChangedEvent(this.ACFileChanged));
        }

        private void splitContainer_SplitterMoved(object sender, SplitterEventArgs e)
        {
            ResMgr.Params.WndSearchFilesSplitterDistance = this.splitContainer.SplitterDistance;
        }

        private ACSearchFilesNode createNode(SearchFiles searchFiles)
        {
            // Image index 0 is the search icon that the constructor put into imageList.
            ACSearchFilesNode acNode = new ACSearchFilesNode(searchFiles.Name, 0, 0, searchFiles);
            acNode.ToolTipText = searchFiles.Memo;
            return acNode;
        }

        private ACSearchFilesNode getNode(long identifier)
        {
            // Only top-level nodes are searched, and each is cast to ACSearchFilesNode; the first
            // matching identifier wins and null means not found.
            foreach (ACSearchFilesNode acNode in this.tvSearch.Nodes)
            {
                if (acNode.SearchLFilesAcs.Identifier == identifier)
                {
                    return acNode;
                }
            }
            return null;
        }

        // 検索条件変更イベント
        private void ACFileSys_SearchFilesChanged(object sender, ACSearchFilesChangedEventArgs e)
        {
            // In the Add branch the node is looked up first, so a search already in the tree is
            // not added twice; an identifier missing from the list adds nothing.
            ACSearchFilesNode acNode = this.getNode(e.Identifier);
            if (e.Action == ACParentAction.Add)
            {
                SearchFiles searchFiles = ResMgr.SearchFilesList.Get(e.Identifier);
                if (acNode == null && searchFiles != null)
                {
                    this.tvSearch.Nodes.Add(this.createNode(searchFiles));
                }
            }
            else if (e.Action == ACParentAction.Remove)
            {
                if (acNode != null)
                {
                    // Selection is checked before Remove; a removed selected node is then
                    // deselected explicitly and the grid is blanked and disabled.
                    bool selected = acNode.Equals(this.tvSearch.SelectedNode);
                    acNode.Remove();
                    if (selected)
                    {
                        this.tvSearch.SelectedNode = null;
                        this.showCond(null);
                    }
                }
            }
            else if (e.Action == ACParentAction.Change)
            {
                if (acNode != null)
                {
                    // The node holds the SearchFiles object itself, so reading its fields here
                    // gives the values after the change.
                    SearchFiles searchFiles = (SearchFiles)acNode.SearchLFilesAcs;
                    acNode.Text = searchFiles.Name;
                    acNode.ToolTipText = searchFiles.Memo;
                    // An undo or redo of a change shows the condition it put back.
                    if (acNode.Equals(this.tvSearch.SelectedNode))
                    {
                        this.showCond(acNode);
                    }
                }
            }
        }

        // コマンド実行後（件数の表示を更新）
        private void ACFileSys_ExecutedCommand(object sender, EventArgs e)
        {
            this.tvSearch.Invalidate();
        }

        // ファイル変更イベント
        public void ACFileChanged(object sender, ACFileChangeEventArgs e)
        {
            // Only the Resume action repaints; every other file action is ignored.
            if (e.Action == ACAction.Resume)
            {
                this.tvSearch.Invalidate();
            }
        }

        // 検索条件を条件欄に表示（nullで空欄）
        private void showCond(ACSearchFilesNode acNode)
        {
            // With null the grid shows a default ACFileFilterCond, blank name and memo, and is
            // disabled, so btnChange cannot be used without a selection.
            SearchFiles searchFiles = (acNode != null) ? (SearchFiles)acNode.SearchLFilesAcs : null;
            ACFileFilterCond cond = (searchFiles != null) ? searchFiles.Cond : new ACFileFilterCond();
            this.tlpCond.Enabled = (searchFiles != null);
            this.txtName.Text = (searchFiles != null) ? searchFiles.Name : "";
            this.txtMemo.Text = (searchFiles != null) ? searchFiles.Memo : "";
            this.txtFile.Text = cond.File;
            this.txtExt.Text = cond.Ext;
            // The size is shown only when a size sign is set, so an unused size of 0 appears as an
            // empty box.
            this.txtSize.Text = (cond.SizeSign != FilterSign.no) ? cond.Size.ToString() : "";
            this.cmbSizeSign.SelectedIndex = (int)cond.SizeSign;
            // An unset date (DateTime.MinValue) is below the picker's range; today is shown.
            this.dtpCreateDate.Value = (cond.CreateDate < this.dtpCreateDate.MinDate) ? DateTime.Today : cond.CreateDate;
            this.cmbCreateDateSign.SelectedIndex = (int)cond.CreateDateSign;
            this.dtpRegDate.Value = (cond.RegDate < this.dtpRegDate.MinDate) ? DateTime.Today : cond.RegDate;
            this.cmbRegDateSign.SelectedIndex = (int)cond.RegDateSign;
            this.cmbTagsSign.SelectedIndex = (int)cond.TagsSign;
            // Lines are joined with CRLF, the line break a multiline TextBox uses; btnChange_Click
            // joins txtTags.Lines back the same way.
            this.txtTags.Text = string.Join("\r\n", cond.TagLines);
        }

        // 検索結果をエクスプローラに表示
        private void showList(ACSearchFilesNode acNode)
        {
            // The search name is passed for both name arguments, and the built list info is handed
            // to the explorer window to display.
            SearchFiles searchFiles = (SearchFiles)acNode.SearchLFilesAcs;
            ACFileListInfo listInfo = new ACFileListInfo();
            listInfo.SetSearchListInfo(searchFiles.Identifier, searchFiles.Name, searchFiles.Name);
            ResMgr.WndMgr.SetACFileListOnWndExp(listInfo);
        }

        // 選択（キーでの選択も含む）中の検索を条件欄に表示
        private void tvSearch_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // A node of another type casts to null, which blanks and disables the grid.
            this.showCond(e.Node as ACSearchFilesNode);
        }

        // ノードクリック
        private void tvSearch_NodeClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // The direct cast holds because createNode is the only source of nodes in this tree.
            ACSearchFilesNode acNode = (ACSearchFilesNode)e.Node;
            if (e.Button == MouseButtons.Left)
            {
                this.showList(acNode);
            }
            else if (e.Button == MouseButtons.Right)
            {
                // menuNode is kept separately because contextMenuStrip_Closed clears
                // ContextMenuNode before the menu item's Click arrives.
                this.menuNode = acNode;
                this.tvSearch.ContextMenuNode = acNode;
                this.contextMenuStrip.Show(this.tvSearch, e.X, e.Y);
            }
        }

        // 余白クリック
        private void tvSearch_WhiteSpaceClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // A menu opened on empty space has no node, so contextMenuStrip_Opening disables
                // Delete and only Create can be used.
                this.menuNode = null;
                this.tvSearch.ContextMenuNode = null;
                this.contextMenuStrip.Show(this.tvSearch, e.X, e.Y);
            }
        }

        // マウスエンターフック
        private void tvSearch_MouseEnter(object sender, EventArgs e)
        {
            if (this.ACMouseEnter != null)
            {
                this.ACMouseEnter(sender, e);
            }
        }

        // マウスリーブフック
        private void tvSearch_MouseLeave(object sender, EventArgs e)
        {
            if (this.ACMouseLeave != null)
            {
                this.ACMouseLeave(sender, e);
            }
        }

        // コンテキストメニュー表示開始時
        private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // Delete is enabled only when the menu was opened on a node.
            this.tsmiDelete.Enabled = (this.menuNode != null);
        }

        private void contextMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            // Clears the node mark set by tvSearch_NodeClick once the menu is gone.
            this.tvSearch.ContextMenuNode = null;
        }

        // 新規作成（全てのファイルを検索する条件で作り、条件欄で編集する）
        private void tsmiCreate_Click(object sender, EventArgs e)
        {
            // The new search gets the default name M0051F and an empty memo; its tree node is
            // added by the SearchFilesChanged Add event during Exec.
            AddSearchListCmdProc cmdProc = new AddSearchListCmdProc(ResMgr.Msgs.M0051F, "");
            ResMgr.ACFileSys.Exec(cmdProc);
            if (!cmdProc.Result)
            {
                MessageBox.Show(this, string.Format(ResMgr.Msgs.M00061, ResMgr.Msgs.M0051F), ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The new search is the last one; its node was added by the change event.
            ACSearchFilesNode acNode = this.getNode(ResMgr.SearchFilesList[ResMgr.SearchFilesList.Count - 1].Identifier);
            if (acNode != null)
            {
                // Selecting fills the grid through AfterSelect, and the name box is then focused
                // with its text selected so the default name can be typed over.
                this.tvSearch.SelectedNode = acNode;
                this.showList(acNode);
                this.txtName.Focus();
                this.txtName.SelectAll();
            }
        }

        // 削除
        private void tsmiDelete_Click(object sender, EventArgs e)
        {
            // This acts on the node that was right-clicked, which may differ from the selected
            // node.
            ACSearchFilesNode acNode = this.menuNode;
            if (acNode == null)
            {
                return;
            }
            SearchFiles searchFiles = (SearchFiles)acNode.SearchLFilesAcs;
            if (MessageBox.Show(this, string.Format(ResMgr.Msgs.M01816, searchFiles.Name), ResMgr.ACAplName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                // The node is not removed here; the Remove branch of ACFileSys_SearchFilesChanged
                // takes it out once the command runs.
                ResMgr.ACFileSys.Exec(new DeleteSearchListCmdProc(searchFiles.Identifier, searchFiles.Name));
            }
        }

        // No item selected (Mono may leave a DropDownList so) is read as no condition.
        private static int signIndex(ComboBox cmb)
        {
            // For example, an index of -1 becomes 0, the first item, which reads as no condition.
            return Math.Max(0, cmb.SelectedIndex);
        }

        // 変更（条件欄の内容を選択中の検索に適用）
        private void btnChange_Click(object sender, EventArgs e)
        {
            // Checks run in this order: a node is selected, the name is not blank, the size
            // parses, and the tag expression parses; the first failure shows a message, focuses
            // the field and stops.
            ACSearchFilesNode acNode = this.tvSearch.SelectedNode as ACSearchFilesNode;
            if (acNode == null)
            {
                return;
            }
            if (this.txtName.Text.Trim().Length == 0)
            {
                MessageBox.Show(this, ResMgr.Msgs.M00079, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.txtName.Focus();
                return;
            }
            long size = 0;
            // An empty box leaves size at 0, while text like "12a" is rejected; a valid number is
            // kept even when the size sign is no.
            if (this.txtSize.Text.Trim().Length != 0 && !long.TryParse(this.txtSize.Text.Trim(), out size))
            {
                MessageBox.Show(this, ResMgr.Msgs.M00074, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.txtSize.Focus();
                return;
            }
            FilterTagSign tagsSign = (FilterTagSign)signIndex(this.cmbTagsSign);
            // A wrong tag expression is shown here; the command would fail on it.
            if (tagsSign == FilterTagSign.exp && this.txtTags.Text.Trim().Length != 0)
            {
                try
                {
                    SearchTagExprAnalyzer.Analyze(this.txtTags.Text);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this.txtTags.Focus();
                    return;
                }
            }

            // .Date drops the time of day, so each condition holds only a date.
            ACFileFilterCond cond = new ACFileFilterCond(this.txtFile.Text, this.txtExt.Text,
                size, (FilterSign)signIndex(this.cmbSizeSign),
                this.dtpCreateDate.Value.Date, (FilterSign)signIndex(this.cmbCreateDateSign),
                this.dtpRegDate.Value.Date, (FilterSign)signIndex(this.cmbRegDateSign),
                string.Join("\r\n", this.txtTags.Lines), tagsSign);
            SearchFiles searchFiles = (SearchFiles)acNode.SearchLFilesAcs;
            ChangeSearchListCmdProc cmdProc = new ChangeSearchListCmdProc(searchFiles.Identifier, this.txtName.Text, this.txtMemo.Text, cond);
            // During Exec the Change event updates the node's text, tooltip and grid; showList
            // then refreshes the explorer window with the new condition.
            ResMgr.ACFileSys.Exec(cmdProc);
            if (!cmdProc.Result)
            {
                MessageBox.Show(this, string.Format(ResMgr.Msgs.M00061, this.txtName.Text), ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            this.showList(acNode);
        }

        // ファイルのドロップ（検索リストへのドロップは登録）
        private void tvSearch_DragOver(object sender, DragEventArgs e)
        {
            // The Copy effect is offered only when the pointer is over a search node and the data
            // carries a file list; otherwise the drop is refused.
            ACSearchFilesNode acNode = this.tvSearch.GetNodeAt(this.tvSearch.PointToClient(new Point(e.X, e.Y))) as ACSearchFilesNode;
            e.Effect = (acNode != null && e.Data.GetDataPresent(DataFormats.FileDrop)) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        private void tvSearch_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                ACSearchFilesNode acNode = this.tvSearch.GetNodeAt(this.tvSearch.PointToClient(new Point(e.X, e.Y))) as ACSearchFilesNode;
                string[] filePathArray = e.Data.GetData(DataFormats.FileDrop) as string[];
                if (acNode == null || filePathArray == null)
                {
                    return;
                }
                // DropFileOnList builds the registration command and may return null, in which
                // case nothing is run; any exception is logged and reported with M00026.
                RegistBaseCmdProc cmdProc = ((SearchFiles)acNode.SearchLFilesAcs).List.DropFileOnList(filePathArray, -1);
                if (cmdProc != null)
                {
                    ResMgr.ACFileSys.Exec(cmdProc);
                }
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);
                MessageBox.Show(this, ResMgr.Msgs.M00026, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
