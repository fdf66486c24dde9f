/*
 * Dock window showing tag categories in a TagCategoryView tree. Category nodes hold their long
 * identifier in Tag, and tag nodes sit under them with non-long Tags. Menu commands and in-place
 * renames don't edit the tree themselves: each builds a command object and runs it through
 * ResMgr.ACFileSys.Exec. The tree is refreshed only by the handler for
 * ACFileSys.TagCategoryCanged, which is attached on Load and detached on FormClosed. GetACWndInfo
 * records the selected category or tag, and the tree's mouse enter and leave are re-raised as this
 * window's own events.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// 属性情報ウインドウ
    /// </summary>
    /// <remarks>
    /// The tag categories as a dock window: the same category menus as the category pane of
    /// WndInputTagLInes. Its tags are dragged from here onto the tag tree or the tag input.
    /// </remarks>
    public class WndTagCategory : ACDockPanel
    {
        /// <summary>
        /// Owns both context menus, which are disposed with it in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private TagCategoryView tvCtg;
        /// <summary>
        /// Menu for a right-clicked node; contextMenuStrip_Opening sets which of its items are
        /// enabled.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem tsmiUpdate;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem tsmiRename;
        private System.Windows.Forms.ToolStripMenuItem tsmiCreate;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem tsmiDelete;
        /// <summary>
        /// Menu for empty space in the tree; its only item adds a new category.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip cmsCategory;
        private System.Windows.Forms.ToolStripMenuItem tsmiNewCategory;

        /// <summary>
        /// Raised with the tree, not this window, as sender.
        /// </summary>
        public event EventHandler ACMouseEnter;
        public event EventHandler ACMouseLeave;

        /// <summary>初期表示カテゴリの識別ID</summary>
        private long identifier;

        /// <summary>初期表示タグ名</summary>
        private string tagName;

        public WndTagCategory(long identifier, string tagName)
        {
            this.InitializeComponent();

            // Both values are only stored here and used in Load, where InitOptFiles receives them
            // after the tree exists.
            this.identifier = identifier;
            this.tagName = tagName;

            this.Icon = ResMgr.TagIcon16;
            this.Text = ResMgr.Msgs.M02000;

            // Hooked after InitializeComponent because tvCtg is created there.
            this.tvCtg.ACMouseEnter += new EventHandler(tvCtg_ACMouseEnter);
            this.tvCtg.ACMouseLeave += new EventHandler(tvCtg_ACMouseLeave);
            this.tvCtg.TagNameChanging += new NodeNameChangingHandler(tvCtg_TagNameChanging);
            this.tvCtg.NodeDragDrop += new DragDropTreeViewHandler(tvCtg_NodeDragDrop);

            // These replace the placeholder English texts set in InitializeComponent.
            this.tsmiUpdate.Text = ResMgr.Msgs.M02002;
            this.tsmiRename.Text = ResMgr.Msgs.M02003;
            this.tsmiCreate.Text = ResMgr.Msgs.M02004;
            this.tsmiDelete.Text = ResMgr.Msgs.M02005;
            this.tsmiNewCategory.Text = ResMgr.Msgs.M02006;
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
            this.tvCtg = new TagCategoryView();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiUpdate = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiRename = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCreate = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsCategory = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiNewCategory = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip.SuspendLayout();
            this.cmsCategory.SuspendLayout();
            this.SuspendLayout();
            // 
            // tvCtg
            // 
            this.tvCtg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvCtg.Location = new System.Drawing.Point(0, 0);
            this.tvCtg.Name = "tvCtg";
            this.tvCtg.Size = new System.Drawing.Size(331, 393);
            this.tvCtg.TabIndex = 0;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiUpdate,
            this.toolStripMenuItem1,
            this.tsmiRename,
            this.tsmiCreate,
            this.toolStripMenuItem2,
            this.tsmiDelete});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // tsmiUpdate
            // 
            this.tsmiUpdate.Name = "tsmiUpdate";
            this.tsmiUpdate.Text = "Update";
            this.tsmiUpdate.Click += new System.EventHandler(this.tsmiUpdate_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            // 
            // tsmiRename
            // 
            this.tsmiRename.Name = "tsmiRename";
            this.tsmiRename.Text = "Rename";
            this.tsmiRename.Click += new System.EventHandler(this.tsmiRename_Click);
            // 
            // tsmiCreate
            // 
            this.tsmiCreate.Name = "tsmiCreate";
            this.tsmiCreate.Text = "Create";
            this.tsmiCreate.Click += new System.EventHandler(this.tsmiCreate_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            // 
            // tsmiDelete
            // 
            this.tsmiDelete.Name = "tsmiDelete";
            this.tsmiDelete.Text = "Delete";
            this.tsmiDelete.Click += new System.EventHandler(this.tsmiDelete_Click);
            // 
            // cmsCategory
            // 
            this.cmsCategory.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiNewCategory});
            this.cmsCategory.Name = "cmsCategory";
            // 
            // tsmiNewCategory
            // 
            this.tsmiNewCategory.Name = "tsmiNewCategory";
            this.tsmiNewCategory.Text = "NewCategory";
            this.tsmiNewCategory.Click += new System.EventHandler(this.tsmiNewCategory_Click);
            // 
            // WndTagCategory
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(331, 393);
            this.Controls.Add(this.tvCtg);
            this.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Name = "WndTagCategory";
            this.Text = "WndTagCategory";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WndTagCategory_FormClosed);
            this.Load += new System.EventHandler(this.WndTagCategory_Load);
            this.contextMenuStrip.ResumeLayout(false);
            this.cmsCategory.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        // ウィンドウ情報
        public override ACWndInfo GetACWndInfo(int wndId)
        {
            base.GetACWndInfo(wndId);

            // The selected category, or the selected tag with its category, is saved so the
            // window opens at it again.
            long selIdentifier = -1;
            string selTagName = "";
            TreeNode node = this.tvCtg.SelectedNode;
            // A category node gives its id and an empty name. A tag node gives its parent's id and
            // its own text. No selection keeps -1 and "". For example, tag "X" under category 5
            // gives (5, {"X"}).
            if (node != null && node.Tag is long)
            {
                selIdentifier = (long)node.Tag;
            }
            else if (node != null && node.Parent != null)
            {
                // The cast relies on a tag node's parent being a category node, whose Tag is a
                // long.
                selIdentifier = (long)node.Parent.Tag;
                selTagName = node.Text;
            }

            // Records the window type, the category id and a one-element array holding the tag
            // name, which may be empty.
            return new ACWndInfo(typeof(WndTagCategory), selIdentifier, new string[] { selTagName });
        }

        // ロード処理
        private void WndTagCategory_Load(object sender, EventArgs e)
        {
            // Right-clicking a node shows contextMenuStrip; right-clicking empty space shows
            // cmsCategory.
            this.tvCtg.NodeContextMenuStrip = this.contextMenuStrip;
            this.tvCtg.SpaceContextMenuStrip = this.cmsCategory;

            // Uses the starting category id and tag name passed to the constructor.
            this.tvCtg.InitOptFiles(this.identifier, this.tagName);

            // Subscribed after the tree is filled. The handler is removed in FormClosed so
            // ACFileSys stops calling into and referencing the closed window.
            ResMgr.ACFileSys.TagCategoryCanged += new ACTagCategoryChangedEvent(ACFileSys_TagCategoryCanged);
        }

        // フォームクローズ処理
        private void WndTagCategory_FormClosed(object sender, FormClosedEventArgs e)
        {
            // A new delegate works for removal because delegates compare equal by target and
            // method.
            ResMgr.ACFileSys.TagCategoryCanged -= new ACTagCategoryChangedEvent(ACFileSys_TagCategoryCanged);
        }

        // タグカテゴリー変更イベント
        private void ACFileSys_TagCategoryCanged(object sender, ACTagCategoryChangedEventArgs e)
        {
            // If the changed category is in the tree, only its tag nodes are rebuilt. An id not
            // found in the tree rebuilds the top level.
            TreeNode nd = this.tvCtg.GetCategoryNode(e.Identifier);
            if (nd != null)
            {
                this.tvCtg.UpdateSubNode(nd);
            }
            else
            {
                this.tvCtg.UpdateTopNode();
            }
        }

        // マウスエンターフック
        private void tvCtg_ACMouseEnter(object sender, EventArgs e)
        {
            // Forwarded only when someone has subscribed; the tree stays the sender.
            if (this.ACMouseEnter != null)
            {
                this.ACMouseEnter(sender, e);
            }
        }

        // マウスリーブフック
        private void tvCtg_ACMouseLeave(object sender, EventArgs e)
        {
            if (this.ACMouseLeave != null)
            {
                this.ACMouseLeave(sender, e);
            }
        }

        // コンテキストメニュー表示開始時
        private void contextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Every item is reset on each opening so nothing stays enabled from the previous node;
            // Update is always available.
            this.tsmiUpdate.Enabled = true;
            this.tsmiRename.Enabled = false;
            this.tsmiCreate.Enabled = false;
            this.tsmiDelete.Enabled = false;

            TreeNode node = this.tvCtg.ContextMenuNode;
            // As in WndInputTagLInes: the unclassified category itself cannot be renamed, given
            // tags or deleted.
            if (node != null && (!(node.Tag is long) || (long)node.Tag != ResMgr.TagCategoryList.unclassifiedTagCategory.Identifier))
            {
                // Only a category node, which has no parent, can get a new tag. Tags, including
                // those inside the unclassified category, can still be renamed and deleted.
                if (node.Parent == null)
                {
                    this.tsmiCreate.Enabled = true;
                }
                this.tsmiRename.Enabled = true;
                this.tsmiDelete.Enabled = true;
            }
        }

        // 最新の状態に更新
        private void tsmiUpdate_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode node = this.tvCtg.ContextMenuNode;
                if (node != null)
                {
                    // On a category node the whole top level is rebuilt; on a tag node only its
                    // category's tags are.
                    if (node.Parent == null)
                        this.tvCtg.UpdateTopNode();
                    else
                        this.tvCtg.UpdateSubNode(node.Parent);
                }

                // The remembered node is cleared after each command so a later menu use can't act
                // on it.
                this.tvCtg.ContextMenuNode = null;
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);
                MessageBox.Show(this, ResMgr.Msgs.M00026, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // 名前の変更
        private void tsmiRename_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode node = this.tvCtg.ContextMenuNode;
                if (node != null)
                {
                    this.tvCtg.EditNodeText(node);
                }

                this.tvCtg.ContextMenuNode = null;
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);
                MessageBox.Show(this, ResMgr.Msgs.M00026, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // 新しいタグの追加
        private void tsmiCreate_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode pnd = this.tvCtg.ContextMenuNode;
                if (pnd != null && pnd.Tag is long)
                {
                    // The first free name of M02008, M02008(1), M02008(2)... in this category.
                    string newTagName = ResMgr.Msgs.M02008;
                    // The loop checks the current candidate and then tries the next number. If
                    // M02008 and M02008(1) exist, it moves to M02008(1), then M02008(2), and stops
                    // there.
                    for (int n = 1; this.tvCtg.GetTreeNode((long)pnd.Tag, newTagName) != null; n++)
                    {
                        newTagName = ResMgr.Msgs.M02008 + "(" + n.ToString() + ")";
                    }

                    AddTagToCategoryCmdProc cmd = new AddTagToCategoryCmdProc((long)pnd.Tag, pnd.Text, new string[] { newTagName });
                    ResMgr.ACFileSys.Exec(cmd);
                    if (cmd.Result == false)
                    {
                        MessageBox.Show(this, string.Format(ResMgr.Msgs.M0006C, pnd.Text, newTagName),
                            ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        // After Exec the node is looked up by name again. If it isn't in the tree
                        // yet, the new tag is simply not put into edit mode.
                        TreeNode nd = this.tvCtg.GetTreeNode((long)pnd.Tag, newTagName);
                        if (nd != null)
                        {
                            // The category is expanded first so the new node is visible while its
                            // name is being edited.
                            if (nd.Parent.IsExpanded == false)
                                nd.Parent.Expand();

                            this.tvCtg.EditNodeText(nd);
                        }
                    }
                }

                this.tvCtg.ContextMenuNode = null;
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);
                MessageBox.Show(this, ResMgr.Msgs.M00026, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // 削除
        private void tsmiDelete_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode node = this.tvCtg.ContextMenuNode;
                if (node != null)
                {
                    // A category node removes the category; a tag node removes the tag from its
                    // category.
                    if (node.Tag is long)
                    {
                        // A category node: the whole category is removed by id, and its name is
                        // passed along.
                        RemoveTagCategoryCmdProc cmd = new RemoveTagCategoryCmdProc((long)node.Tag, node.Text);
                        ResMgr.ACFileSys.Exec(cmd);
                    }
                    else if (node.Parent != null)
                    {
                        // A tag node: its parent supplies the category id and name.
                        DeleteTagFromCategoryCmdProc cmd = new DeleteTagFromCategoryCmdProc((long)node.Parent.Tag, node.Parent.Text, node.Text);
                        ResMgr.ACFileSys.Exec(cmd);
                    }
                }

                this.tvCtg.ContextMenuNode = null;
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);
                MessageBox.Show(this, ResMgr.Msgs.M00026, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // 新しいカテゴリの追加
        private void tsmiNewCategory_Click(object sender, EventArgs e)
        {
            try
            {
                // The new category always starts with the name M02007. On failure the user sees
                // M00068, formatted with that name.
                AddTagCategoryCmdProc cmd = new AddTagCategoryCmdProc(ResMgr.Msgs.M02007);
                ResMgr.ACFileSys.Exec(cmd);

                if (cmd.Result == false)
                {
                    MessageBox.Show(this, string.Format(ResMgr.Msgs.M00068, ResMgr.Msgs.M02007),
                        ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    // NewTagCategory is read only after a successful result, and the new category
                    // is put straight into rename mode.
                    TreeNode nd = this.tvCtg.GetCategoryNode(cmd.NewTagCategory.Identifier);
                    if (nd != null)
                    {
                        this.tvCtg.EditNodeText(nd);
                    }
                }
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);
                MessageBox.Show(this, ResMgr.Msgs.M00026, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // カテゴリ名・タグ名の変更
        private void tvCtg_TagNameChanging(object sender, NodeNameChangedEventArgs e)
        {
            try
            {
                TreeNode editTarget = e.Node;
                if (editTarget.Tag is long)
                {
                    ChangeTagCategoryCmdProc cmd = new ChangeTagCategoryCmdProc((long)editTarget.Tag, e.NewNodeText);
                    ResMgr.ACFileSys.Exec(cmd);
                    // The tree already shows the stored name, so the edit keeps only what the
                    // command stored.
                    e.EditCancel = true;
                }
                else if (editTarget.Parent != null)
                {
                    // A tag name that already exists in the same category is refused with M01605,
                    // and the edit is cancelled without running a command.
                    TreeNode sameNdTag = this.tvCtg.GetTreeNode((long)editTarget.Parent.Tag, e.NewNodeText);
                    if (sameNdTag != null)
                    {
                        MessageBox.Show(this, ResMgr.Msgs.M01605, ResMgr.ACAplName,
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                        e.EditCancel = true;
                    }
                    else
                    {
                        // The old and new tag names are passed with the category id and name, so
                        // the command can find the tag to rename.
                        ChangeTagOnCategoryCmdProc cmd = new ChangeTagOnCategoryCmdProc((long)editTarget.Parent.Tag,
                            editTarget.Parent.Text, editTarget.Text, e.NewNodeText);
                        ResMgr.ACFileSys.Exec(cmd);
                        e.EditCancel = true;
                    }
                }
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);
                MessageBox.Show(this, ResMgr.Msgs.M00026, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // カテゴリへのタグのドロップ
        private void tvCtg_NodeDragDrop(object sender, DragDropTreeViewEventArgs e)
        {
            // The drop data must be a StringCollection under "ACSelectedTags", and e.Node must be
            // a category node, because its Tag is cast to long.
            System.Collections.Specialized.StringCollection scTagNames =
                (System.Collections.Specialized.StringCollection)e.Data.GetData("ACSelectedTags");
            List<string> tagNames = new List<string>();

            // Names already in the category are left out.
            for (int i = 0; i < scTagNames.Count; i++)
            {
                // Dropping {"a", "b"} on a category that already has "a" adds only "b".
                if (this.tvCtg.GetTreeNode((long)e.Node.Tag, scTagNames[i]) == null)
                    tagNames.Add(scTagNames[i]);
            }

            // When every dropped name is already in the category, no command is run.
            if (0 < tagNames.Count)
            {
                AddTagToCategoryCmdProc cmdAdd = new AddTagToCategoryCmdProc((long)e.Node.Tag, e.Node.Text, tagNames.ToArray());
                ResMgr.ACFileSys.Exec(cmdAdd);
            }
        }
    }
}
