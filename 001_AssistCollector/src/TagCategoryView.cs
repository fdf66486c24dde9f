/*
 * Mirrors the tag category list of ResMgr as a two-level tree inside an ACTreeView and turns the
 * tree's clicks, label edits and drags into this control's own events. InitOptFiles clears the
 * tree and calls UpdateTopNode, which reconciles the top-level category nodes in place and hands
 * each one to updateSubNode to reconcile its tag children. A node is a category exactly when its
 * Tag is a long; tag nodes carry no Tag. Tag selection lives in the nodes' Checked flags, which
 * GetSelectedTagNames reads and tv_ItemDrag packs as "ACSelectedTags"; drops are resolved to a
 * category node and passed on through NodeDragDrop. The right-clicked node is held both in a field
 * and in tv; each click clears both, and closing the node menu clears only tv's copy.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// 属性カテゴリツリーコントロール（カテゴリノードの Tag は識別ID(long)）
    /// </summary>
    /// <remarks>
    /// Top nodes are the categories of ResMgr.TagCategoryList, the unclassified one last; their
    /// children are the category's tag names. Tag nodes are selected for dragging and
    /// double-clicking by their Checked state: a click checks only the clicked tag, a Ctrl+click
    /// adds or removes it.
    /// </remarks>
    public class TagCategoryView : UserControl
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// ツリー本体
        /// </summary>
        private ACTreeView tv;

        /// <summary>ツリー上にマウスが入った時に発生</summary>
        public event EventHandler ACMouseEnter;
        /// <summary>ツリーからマウスが出た時に発生</summary>
        public event EventHandler ACMouseLeave;
        /// <summary>タグ名変更時に発生</summary>
        public event NodeNameChangingHandler TagNameChanging;
        /// <summary>ノードへのドロップ時に発生</summary>
        public event DragDropTreeViewHandler NodeDragDrop;
        /// <summary>タグノードのダブルクリック時に発生</summary>
        public event EventHandler TagNodeDoubleClick;

        /// <summary>
        /// 選択中のノード
        /// </summary>
        public TreeNode SelectedNode
        {
            // The highlighted node is separate from the Checked flags that GetSelectedTagNames
            // reads; clicks change the flags, not this.
            get { return tv.SelectedNode; }
            set { tv.SelectedNode = value; }
        }

        /// <summary>
        /// 右クリックされたノード
        /// </summary>
        TreeNode contextMenuNode = null;

        /// <summary>
        /// 右クリックされたノード
        /// </summary>
        /// <remarks>
        /// As in FolderTreeView, the field outlives the menu: the getter writes it back into tv.
        /// </remarks>
        public TreeNode ContextMenuNode
        {
            get
            {
                // nodeContextMenuStrip_Closed clears only tv's copy, so reading this after the
                // menu has closed puts the node back into tv as well.
                tv.ContextMenuNode = contextMenuNode;
                return contextMenuNode;
            }
            set
            {
                contextMenuNode = value;
                tv.ContextMenuNode = value;
            }
        }

        /// <summary>
        /// ターゲットノード
        /// </summary>
        public TreeNode TargetNode
        {
            get { return tv.TargetNode; }
            set { tv.TargetNode = value; }
        }

        /// <summary>
        /// ノードを右クリックした際に表示するコンテキストメニュー
        /// </summary>
        ContextMenuStrip nodeContextMenuStrip;

        /// <summary>
        /// ノードを右クリックした際に表示するコンテキストメニュー
        /// </summary>
        public ContextMenuStrip NodeContextMenuStrip
        {
            get { return nodeContextMenuStrip; }
            set
            {
                // Assigning the same menu again returns here, so its Closed handler is never
                // subscribed twice.
                if (nodeContextMenuStrip != null && nodeContextMenuStrip.Equals(value))
                {
                    return;
                }
                if (nodeContextMenuStrip != null)
                {
                    // The old menu is unhooked so that closing it no longer clears
                    // tv.ContextMenuNode.
                    nodeContextMenuStrip.Closed -= nodeContextMenuStrip_Closed;
                }
                nodeContextMenuStrip = value;
                if (nodeContextMenuStrip != null)
                {
                    nodeContextMenuStrip.Closed += nodeContextMenuStrip_Closed;
                }
            }
        }

        /// <summary>
        /// 余白部分を右クリックした際に表示するコンテキストメニュー
        /// </summary>
        public ContextMenuStrip SpaceContextMenuStrip { get; set; }

        /// <summary>
        /// 選択中のタグ名
        /// </summary>
        public string[] GetSelectedTagNames
        {
            get
            {
                // Only the children of top-level nodes are scanned, in tree order. A tag name
                // checked under two categories is returned twice.
                List<string> tagNames = new List<string>();
                foreach (TreeNode categoryNode in tv.Nodes)
                {
                    foreach (TreeNode node in categoryNode.Nodes)
                    {
                        if (node.Checked)
                        {
                            tagNames.Add(node.Text);
                        }
                    }
                }
                return tagNames.ToArray();
            }
        }

        public TagCategoryView()
        {
            // tv is created in InitializeComponent, so this must run before the handlers below are
            // attached to it.
            InitializeComponent();

            tv.MouseEnter += tv_MouseEnter;
            tv.MouseLeave += tv_MouseLeave;
            tv.NodeClick += tv_NodeClick;
            tv.NodeDoubleClick += tv_NodeDoubleClick;
            tv.WhiteSpaceClick += tv_WhiteSpaceClick;
            tv.AfterLabelEdit += tv_AfterLabelEdit;
            tv.ItemDrag += tv_ItemDrag;
            // DragEnter shares the DragOver handler so the drop effect is set as soon as the drag
            // enters the tree, before any movement.
            tv.DragEnter += tv_DragOver;
            tv.DragOver += tv_DragOver;
            tv.DragDrop += tv_DragDrop;

            // Without AllowDrop the tree raises none of the drag events hooked above;
            // HideSelection off keeps the selected node highlighted when focus leaves.
            tv.AllowDrop = true;
            tv.HideSelection = false;
        }

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        private void InitializeComponent()
        {
            this.tv = new AssistCollector.ACTreeView();
            this.SuspendLayout();
            // 
            // tv
            // 
            this.tv.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tv.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this.tv.Font = new System.Drawing.Font("メイリオ", 9F);
            this.tv.Location = new System.Drawing.Point(0, 0);
            this.tv.Name = "tv";
            this.tv.Size = new System.Drawing.Size(150, 150);
            this.tv.TabIndex = 0;
            // 
            // TagCategoryView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tv);
            this.Name = "TagCategoryView";
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// ツリーを初期化する
        /// </summary>
        /// <param name="identifier">開くカテゴリの識別ID（-1 は指定なし）</param>
        /// <param name="tagName">選択するタグ名（"" は指定なし）</param>
        public void InitOptFiles(long identifier, string tagName)
        {
            // After the clear, UpdateTopNode creates every node anew, so all categories start
            // collapsed and only the requested one is expanded below.
            tv.Nodes.Clear();
            UpdateTopNode();

            TreeNode categoryNode = GetCategoryNode(identifier);
            if (categoryNode != null)
            {
                categoryNode.Expand();
                // When no tag matches tagName (for example ""), the category node itself is
                // selected; when no category matches, nothing is expanded or selected.
                TreeNode tagNode = GetTreeNode(identifier, tagName);
                tv.SelectedNode = (tagNode != null ? tagNode : categoryNode);
            }
        }

        /// <summary>
        /// カテゴリノードを取得する
        /// </summary>
        public TreeNode GetCategoryNode(long identifier)
        {
            foreach (TreeNode node in tv.Nodes)
            {
                // Only top-level nodes are searched; the type test skips any node whose Tag is not
                // a long.
                if (node.Tag is long && (long)node.Tag == identifier)
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// カテゴリ内のタグノードを取得する（タグ名の大文字小文字は区別しない）
        /// </summary>
        public TreeNode GetTreeNode(long categoryIdentifier, string tagName)
        {
            TreeNode categoryNode = GetCategoryNode(categoryIdentifier);
            if (categoryNode != null)
            {
                foreach (TreeNode node in categoryNode.Nodes)
                {
                    // Passing true ignores case, unlike updateSubNode, whose match is exact; the
                    // first matching tag wins.
                    if (0 == string.Compare(node.Text, tagName, true))
                    {
                        return node;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// カテゴリノードを更新する
        /// </summary>
        /// <remarks>
        /// Category nodes are matched by identifier, so they keep their expanded state; each is
        /// given the category's current name and tags.
        /// </remarks>
        public void UpdateTopNode()
        {
            // The list is copied so that appending the unclassified category leaves ResMgr's list
            // unchanged.
            List<TagCategory> categories = new List<TagCategory>(ResMgr.TagCategoryList.TagCategories);
            categories.Add(ResMgr.TagCategoryList.unclassifiedTagCategory);

            tv.BeginUpdate();
            try
            {
                int insertIndex = 0;
                foreach (TagCategory category in categories)
                {
                    TreeNode updNode = null;
                    // The search starts at insertIndex because earlier nodes are already
                    // reconciled. Example: tree [A,B,C], categories [A,C]: A matches at 0; C
                    // matches at 2, B is removed and C ends at 1; nothing is left to trim. With
                    // tree [A,B] and categories [B,A], B matches at 1, so A at 0 is removed, then
                    // A is not found and is inserted anew, losing its expanded state.
                    for (int i = insertIndex; i < tv.Nodes.Count; i++)
                    {
                        // The cast assumes every top-level node was made by this method, which
                        // always sets a long identifier.
                        if ((long)tv.Nodes[i].Tag == category.Identifier)
                        {
                            updNode = tv.Nodes[i];
                            break;
                        }
                    }
                    if (updNode == null)
                    {
                        updNode = new TreeNode(category.Name);
                        updNode.Tag = category.Identifier;
                        tv.Nodes.Insert(insertIndex, updNode);
                    }
                    else
                    {
                        // Nodes between the reconciled part and the match belong to removed or
                        // reordered categories and are dropped.
                        while (updNode != tv.Nodes[insertIndex])
                            tv.Nodes.RemoveAt(insertIndex);
                    }
                    updateSubNode(updNode, category);
                    insertIndex++;
                }
                // Whatever is left past the last category no longer exists in the list and is
                // removed.
                while (insertIndex < tv.Nodes.Count)
                    tv.Nodes.RemoveAt(insertIndex);
            }
            finally
            {
                tv.EndUpdate();
            }
        }

        /// <summary>
        /// 指定ノードの子ノードを更新する
        /// </summary>
        /// <param name="node">カテゴリノード</param>
        public void UpdateSubNode(TreeNode node)
        {
            // Null and tag nodes are ignored, and a category node whose id no longer resolves is
            // left as it is.
            if (node == null || !(node.Tag is long))
            {
                return;
            }
            TagCategory category = ResMgr.TagCategoryList.GetTagCategory((long)node.Tag);
            if (category == null)
            {
                return;
            }
            tv.BeginUpdate();
            try
            {
                updateSubNode(node, category);
            }
            finally
            {
                tv.EndUpdate();
            }
        }

        /// <summary>
        /// カテゴリノードの名前とタグノードをカテゴリに合わせる
        /// </summary>
        private void updateSubNode(TreeNode categoryNode, TagCategory category)
        {
            // The name is written only when it differs; otherwise the node keeps its current text.
            if (categoryNode.Text != category.Name)
                categoryNode.Text = category.Name;

            int insertIndex = 0;
            foreach (string tagName in category.TagNames)
            {
                TreeNode updNode = null;
                for (int i = insertIndex; i < categoryNode.Nodes.Count; i++)
                {
                    // Names match exactly, so a tag renamed only in case gets a new node and loses
                    // its Checked state. Example: children [x,y,z], tags [y,w]: y matches at 1 and
                    // x is removed; w is not found in [z] and is inserted at 1, giving [y,w,z]; z
                    // is trimmed below.
                    if (categoryNode.Nodes[i].Text == tagName)
                    {
                        updNode = categoryNode.Nodes[i];
                        break;
                    }
                }
                if (updNode == null)
                {
                    categoryNode.Nodes.Insert(insertIndex, new TreeNode(tagName));
                }
                else
                {
                    while (updNode != categoryNode.Nodes[insertIndex])
                        categoryNode.Nodes.RemoveAt(insertIndex);
                }
                insertIndex++;
            }
            // Children past the last tag belong to tags the category no longer has.
            while (insertIndex < categoryNode.Nodes.Count)
                categoryNode.Nodes.RemoveAt(insertIndex);
        }

        /// <summary>
        /// ノード名を編集状態にする
        /// </summary>
        public void EditNodeText(TreeNode node)
        {
            // LabelEdit is on only for an edit started here; tv_AfterLabelEdit turns it off again
            // and uses it to ignore edits started any other way.
            tv.LabelEdit = true;
            tv.EditTextNode = node;
            node.BeginEdit();
        }

        /// <summary>
        /// 全ノードを展開する
        /// </summary>
        public void NodeExpandAll()
        {
            tv.ExpandAll();
        }

        /// <summary>
        /// 全ノードを閉じる
        /// </summary>
        public void NodeCloseAll()
        {
            tv.CollapseAll();
        }

        void tv_MouseEnter(object sender, EventArgs e)
        {
            if (ACMouseEnter != null)
            {
                ACMouseEnter(sender, e);
            }
        }

        void tv_MouseLeave(object sender, EventArgs e)
        {
            if (ACMouseLeave != null)
            {
                ACMouseLeave(sender, e);
            }
        }

        /// <summary>
        /// コンテキストメニューが閉じられた
        /// </summary>
        private void nodeContextMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            // Only tv's copy is cleared; the field still holds the node for later reads of
            // ContextMenuNode.
            tv.ContextMenuNode = null;
        }

        /// <summary>
        /// ツリー上の余白部分をクリックした際の動作
        /// </summary>
        private void tv_WhiteSpaceClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && SpaceContextMenuStrip != null)
            {
                // The menu opens at the click point, given in tv's coordinates.
                SpaceContextMenuStrip.Show(tv, e.X, e.Y);
            }
        }

        /// <summary>
        /// ノードクリック時の動作
        /// </summary>
        private void tv_NodeClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Every click first clears the right-click target, so a left click, or a right click
            // without a node menu, leaves none set.
            tv.ContextMenuNode = null;
            contextMenuNode = null;

            if (e.Button == MouseButtons.Left)
            {
                // Ctrl is read from the keyboard state when the click is handled.
                selectTagNode(e.Node, (Control.ModifierKeys & Keys.Control) == Keys.Control);
            }
            else if (e.Button == MouseButtons.Right && nodeContextMenuStrip != null)
            {
                tv.ContextMenuNode = e.Node;
                contextMenuNode = e.Node;
                nodeContextMenuStrip.Show(tv, e.X, e.Y);
            }
        }

        /// <summary>
        /// タグノードの選択（Checked）を切り替える
        /// </summary>
        /// <param name="node">クリックされたノード</param>
        /// <param name="add">true: 他の選択を残して反転、false: このタグのみ選択</param>
        private void selectTagNode(TreeNode node, bool add)
        {
            // Category nodes are never checked, so clicking one leaves the tag selection as it is.
            if (node.Tag is long)
            {
                return;
            }
            if (add)
            {
                node.Checked = !node.Checked;
                return;
            }
            foreach (TreeNode categoryNode in tv.Nodes)
            {
                foreach (TreeNode tagNode in categoryNode.Nodes)
                {
                    // Every other checked tag in every category is unchecked, so exactly this node
                    // stays checked.
                    if (tagNode.Checked && tagNode != node)
                        tagNode.Checked = false;
                }
            }
            node.Checked = true;
        }

        /// <summary>
        /// ノードダブルクリック時の動作（タグノードのみ通知）
        /// </summary>
        private void tv_NodeDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // The event carries no node; subscribers find the checked tags through
            // GetSelectedTagNames.
            if (e.Button == MouseButtons.Left && !(e.Node.Tag is long) && TagNodeDoubleClick != null)
            {
                TagNodeDoubleClick(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// ラベル編集後の動作
        /// </summary>
        private void tv_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // Edits not started by EditNodeText are ignored here and left to the tree's default
            // handling.
            if (!tv.LabelEdit)
                return;

            // LabelEdit is turned off before the event is raised, so a new edit needs another
            // EditNodeText call.
            tv.LabelEdit = false;
            // Label is null when the user cancels the edit; the old text then stays without any
            // event.
            if (e.Label != null)
            {
                if (0 < e.Label.Length)
                {
                    if (TagNameChanging != null)
                    {
                        NodeNameChangedEventArgs x = new NodeNameChangedEventArgs(e.Node, e.Label);
                        TagNameChanging(this.tv, x);
                        // The subscriber's EditCancel decides whether the new text is kept; with
                        // no subscriber it is kept.
                        e.CancelEdit = x.EditCancel;
                    }
                }
                else
                {
                    // An empty name is rejected and the label reverts to its old text.
                    e.CancelEdit = true;
                }
            }
            // EditTextNode is cleared on every path that passed the LabelEdit check.
            tv.EditTextNode = null;
        }

        /// <summary>
        /// タグノードのドラッグ開始：選択タグを "ACSelectedTags" で渡す
        /// </summary>
        private void tv_ItemDrag(object sender, ItemDragEventArgs e)
        {
            TreeNode node = e.Item as TreeNode;
            if (node == null || node.Tag is long)
            {
                return;
            }
            // Dragging an unchecked tag first makes it the only selection; dragging a checked tag
            // carries every checked tag.
            if (!node.Checked)
            {
                selectTagNode(node, false);
            }
            StringCollection tagNames = new StringCollection();
            tagNames.AddRange(GetSelectedTagNames);
            DataObject dataObject = new DataObject();
            // The names are stored under the custom format that tv_DragOver and tv_DragDrop
            // require.
            dataObject.SetData("ACSelectedTags", tagNames);
            // DoDragDrop returns only when the drag ends, and offers only a copy.
            tv.DoDragDrop(dataObject, DragDropEffects.Copy);
        }

        /// <summary>
        /// ドロップ先のカテゴリノード（タグノードならその親）
        /// </summary>
        private TreeNode getDropCategoryNode(DragEventArgs e)
        {
            // Drag coordinates are in screen space and are converted to the tree's client space
            // before hit-testing.
            TreeNode node = tv.GetNodeAt(tv.PointToClient(new Point(e.X, e.Y)));
            if (node != null && !(node.Tag is long))
            {
                // A drop on a tag goes to its parent category; empty space yields null, which
                // refuses the drop.
                node = node.Parent;
            }
            return node;
        }

        /// <summary>
        /// ドラッグ中：選択タグ（"ACSelectedTags"）をカテゴリ上でのみ受け付ける
        /// </summary>
        private void tv_DragOver(object sender, DragEventArgs e)
        {
            // The effect starts at None so data without "ACSelectedTags", or a point off any node,
            // shows no drop.
            e.Effect = DragDropEffects.None;
            if (!e.Data.GetDataPresent("ACSelectedTags"))
                return;
            if (getDropCategoryNode(e) != null)
                e.Effect = DragDropEffects.Copy;
        }

        /// <summary>
        /// ドロップされたカテゴリノードを通知する
        /// </summary>
        private void tv_DragDrop(object sender, DragEventArgs e)
        {
            if (!e.Data.GetDataPresent("ACSelectedTags"))
                return;
            TreeNode node = getDropCategoryNode(e);
            if (node != null && NodeDragDrop != null)
            {
                // The data object is passed on unchanged with the category node, whose Tag holds
                // the category identifier.
                NodeDragDrop(this, new DragDropTreeViewEventArgs(node, e.Data));
            }
        }
    }
}
