/*
 * Shows a TagTree in an ACTreeView and raises the view's own events for what the user does in it.
 * InitTagTree puts one root node on the tree's top node, and updateSubNode then walks each tag
 * node's GetSubNodeAccesors, reusing, adding or removing view nodes so the children match.
 * OpenTagNode and GetTreeNode follow a path by tag names that ignore case. Mouse, label edit and
 * drag events from the inner tree pass on as this control's events. The right-clicked node is kept
 * in both a field and tv: closing the menu clears only tv's copy, and the next click clears both.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// タグツリーコントロール
    /// </summary>
    /// <remarks>
    /// The nodes mirror a TagTree: one root node for the top node (empty path), and below it one
    /// ACTagTreeNode per tag node that is not deleted, in the tree's order.
    /// </remarks>
    public class TagTreeView : UserControl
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
        /// <summary>ノード選択確定時に発生</summary>
        public event TreeViewEventHandler TreeNodeSelected;
        /// <summary>ノード展開後に発生</summary>
        public event TreeViewEventHandler AfterExpand;
        /// <summary>タグ名変更時に発生</summary>
        public event NodeNameChangingHandler TagNameChanging;
        /// <summary>ノードへのドロップ時に発生</summary>
        public event DragDropTreeViewHandler NodeDragDrop;

        /// <summary>
        /// 選択中のノード
        /// </summary>
        public ACTagTreeNode SelectedNode
        {
            // Every node this control adds is an ACTagTreeNode, so the cast holds for them; with
            // no selection the result is null.
            get { return (ACTagTreeNode)tv.SelectedNode; }
            set { tv.SelectedNode = value; }
        }

        /// <summary>
        /// 右クリックされたノード
        /// </summary>
        ACTagTreeNode contextMenuNode = null;

        /// <summary>
        /// 右クリックされたノード
        /// </summary>
        /// <remarks>
        /// As in FolderTreeView, the field outlives the menu: the getter writes it back into tv.
        /// </remarks>
        public ACTagTreeNode ContextMenuNode
        {
            get
            {
                // The menu's Closed handler clears only tv.ContextMenuNode, so a command that
                // reads this after the menu has closed still gets the node, and tv marks it again.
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
        /// ターゲットノード（コピー・移動対象）
        /// </summary>
        public ACTagTreeNode TargetNode
        {
            get { return (ACTagTreeNode)tv.TargetNode; }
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
                // Setting the menu it already has returns here, so the Closed handler is not added
                // twice.
                if (nodeContextMenuStrip != null && nodeContextMenuStrip.Equals(value))
                {
                    return;
                }
                if (nodeContextMenuStrip != null)
                {
                    // The old menu is unhooked so that closing it no longer clears tv's node.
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

        public TagTreeView()
        {
            InitializeComponent();

            tv.MouseEnter += tv_MouseEnter;
            tv.MouseLeave += tv_MouseLeave;
            tv.NodeClick += tv_NodeClick;
            tv.WhiteSpaceClick += tv_WhiteSpaceClick;
            tv.AfterLabelEdit += tv_AfterLabelEdit;
            tv.AfterExpand += tv_AfterExpand;
            // DragEnter and DragOver share one handler, so the effect is set as the drag comes in
            // and again on each move.
            tv.DragEnter += tv_DragOver;
            tv.DragOver += tv_DragOver;
            tv.DragDrop += tv_DragDrop;

            // Without AllowDrop the drag events above never fire; with HideSelection off, the
            // selected node stays marked when the control loses focus.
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
            // TagTreeView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tv);
            this.Name = "TagTreeView";
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// タグツリーを初期化する
        /// </summary>
        public void InitTagTree(TagTree tagTree, string[] initTagArray)
        {
            tv.Nodes.Clear();
            // The root shows message M01600 and has an empty tag name; getSubNode compares against
            // the names of the nodes below it, never against this one.
            ACTagTreeNode root = new ACTagTreeNode(ResMgr.Msgs.M01600, "", 0, 0);
            // An empty path with create off gives the top node, because the loop in GetNode never
            // runs, so the root always has a tag node.
            root.TagNodeAcs = tagTree.GetNode(new string[0], false);
            tv.Nodes.Add(root);
            // The whole tree is built before the root is expanded and a node is selected.
            updateSubNode(root);
            root.Expand();

            OpenTagNode(initTagArray);
        }

        /// <summary>
        /// 指定タグのノードを開く
        /// </summary>
        /// <remarks>
        /// The deepest node found on the path is selected and shown; a null path selects the root.
        /// </remarks>
        public void OpenTagNode(string[] tagArray)
        {
            // Before InitTagTree there are no nodes, so nothing is selected.
            if (tv.Nodes.Count == 0)
            {
                return;
            }
            ACTagTreeNode node = (ACTagTreeNode)tv.Nodes[0];
            if (tagArray != null)
            {
                foreach (string tagName in tagArray)
                {
                    ACTagTreeNode subNode = getSubNode(node, tagName);
                    if (subNode == null)
                    {
                        // The walk stops at the deepest node found: with only "a" in the view, the
                        // path {"a", "x"} selects "a".
                        break;
                    }
                    node = subNode;
                }
            }
            tv.SelectedNode = node;
        }

        /// <summary>
        /// 指定タグのノードを取得する
        /// </summary>
        /// <returns>null when a node of the path is not in the view</returns>
        public ACTagTreeNode GetTreeNode(string[] tagArray)
        {
            if (tv.Nodes.Count == 0)
            {
                return null;
            }
            ACTagTreeNode node = (ACTagTreeNode)tv.Nodes[0];
            // An empty path gives the root.
            foreach (string tagName in tagArray)
            {
                node = getSubNode(node, tagName);
                if (node == null)
                {
                    return null;
                }
            }
            return node;
        }

        /// <summary>
        /// 子ノードをタグ名（大文字小文字を区別しない）で探す
        /// </summary>
        private ACTagTreeNode getSubNode(ACTagTreeNode node, string tagName)
        {
            foreach (ACTagTreeNode subNode in node.Nodes)
            {
                // The comparison ignores case, as TagNode.GetSubNode does, so the view and the
                // tree agree on which node a name means.
                if (0 == string.Compare(subNode.TagName, tagName, true))
                {
                    return subNode;
                }
            }
            return null;
        }

        /// <summary>
        /// 指定ノード以下を更新する
        /// </summary>
        public void UpdateUnderNode(ACTagTreeNode node)
        {
            if (node == null)
            {
                return;
            }
            // BeginUpdate and EndUpdate stop the tree from redrawing while nodes are moved; the
            // finally block makes sure drawing starts again even if the update throws.
            tv.BeginUpdate();
            try
            {
                updateSubNode(node);
            }
            finally
            {
                tv.EndUpdate();
            }
            tv.Invalidate();
        }

        /// <summary>
        /// 子ノードをタグノードに合わせる（配下すべて）
        /// </summary>
        /// <remarks>
        /// View nodes are matched to tag nodes by reference, so a renamed tag (a new tag node)
        /// replaces its old view node and a deleted one loses it. Matched nodes keep their
        /// expanded state.
        /// </remarks>
        private void updateSubNode(ACTagTreeNode parentNode)
        {
            // insertIndex counts the view nodes already matched to a tag node; the positions below
            // it are settled and are not searched again.
            int insertIndex = 0;
            foreach (ITagNodeAccesor acs in parentNode.TagNodeAcs.GetSubNodeAccesors())
            {
                ACTagTreeNode updNode = null;
                for (int i = insertIndex; i < parentNode.Nodes.Count; i++)
                {
                    ACTagTreeNode pn = (ACTagTreeNode)parentNode.Nodes[i];
                    // TagNode does not override Equals, so this compares references. A renamed tag
                    // arrives as a different tag node and gets a fresh view node.
                    if (acs.Equals(pn.TagNodeAcs))
                    {
                        updNode = pn;
                        break;
                    }
                }

                if (updNode == null)
                {
                    // A new node is given the tag name as both text and name; its children are
                    // added by the recursion below.
                    updNode = new ACTagTreeNode(acs.TagName, acs.TagName, 0, 0);
                    updNode.TagNodeAcs = acs;
                    parentNode.Nodes.Insert(insertIndex, updNode);
                }
                else
                {
                    // The view nodes between insertIndex and the match belong to tag nodes that
                    // were deleted or replaced. With view [a, b, c] and tags [a, c], the match for
                    // c is at 2, so b at 1 is removed.
                    while (updNode != parentNode.Nodes[insertIndex])
                        parentNode.Nodes.RemoveAt(insertIndex);
                }

                // The recursion runs for reused nodes as well, so changes deep down are picked up
                // when the update starts higher in the tree.
                updateSubNode(updNode);
                insertIndex++;
            }

            // Any view nodes left past the last tag node have nothing to match and are removed.
            while (insertIndex < parentNode.Nodes.Count)
                parentNode.Nodes.RemoveAt(insertIndex);

            parentNode.IsCheckedSubNode = true;
        }

        /// <summary>
        /// ノード名を編集状態にする
        /// </summary>
        public void EditNodeText(ACTagTreeNode node)
        {
            // LabelEdit is switched on only for this edit; tv_AfterLabelEdit switches it off again
            // and ignores edits that did not start here.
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
                // The inner tree is passed on as sender, whereas AfterExpand passes this control.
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

        void tv_AfterExpand(object sender, TreeViewEventArgs e)
        {
            if (AfterExpand != null)
            {
                AfterExpand(this, e);
            }
        }

        /// <summary>
        /// コンテキストメニューが閉じられた
        /// </summary>
        private void nodeContextMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            // The field contextMenuNode is kept so the ContextMenuNode getter can still return the
            // node after the menu has closed.
            tv.ContextMenuNode = null;
        }

        /// <summary>
        /// ツリー上の余白部分をクリックした際の動作
        /// </summary>
        private void tv_WhiteSpaceClick(object sender, MouseEventArgs e)
        {
            // Only a right click on empty space opens this menu; a left click there does nothing.
            if (e.Button == MouseButtons.Right && SpaceContextMenuStrip != null)
            {
                SpaceContextMenuStrip.Show(tv, e.X, e.Y);
            }
        }

        /// <summary>
        /// ノードクリック時の動作
        /// </summary>
        private void tv_NodeClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Every node click drops the node kept from an earlier menu.
            tv.ContextMenuNode = null;
            contextMenuNode = null;

            if (e.Button == MouseButtons.Left)
            {
                if (TreeNodeSelected != null)
                    TreeNodeSelected(this, new TreeViewEventArgs(e.Node));
            }
            else if (e.Button == MouseButtons.Right && nodeContextMenuStrip != null)
            {
                // Both copies are set before Show, so the menu's item handlers can read
                // ContextMenuNode.
                tv.ContextMenuNode = e.Node;
                contextMenuNode = (ACTagTreeNode)e.Node;
                nodeContextMenuStrip.Show(tv, e.X, e.Y);
            }
        }

        /// <summary>
        /// ラベル編集後の動作
        /// </summary>
        private void tv_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (!tv.LabelEdit)
                return;

            tv.LabelEdit = false;
            // A null label means the edit was cancelled; the old text stays and no event is
            // raised.
            if (e.Label != null)
            {
                // An empty name is always cancelled, so no tag gets an empty name through the
                // view.
                if (0 < e.Label.Length)
                {
                    if (TagNameChanging != null)
                    {
                        NodeNameChangedEventArgs x = new NodeNameChangedEventArgs(e.Node, e.Label);
                        // The inner tree is passed as sender, and a handler can refuse the name by
                        // setting EditCancel, which puts the old text back.
                        TagNameChanging(this.tv, x);
                        e.CancelEdit = x.EditCancel;
                    }
                }
                else
                {
                    e.CancelEdit = true;
                }
            }
            tv.EditTextNode = null;
        }

        /// <summary>
        /// ドラッグ中：選択タグ（"ACSelectedTags"）のみ受け付ける
        /// </summary>
        private void tv_DragOver(object sender, DragEventArgs e)
        {
            // The effect starts as None, and only "ACSelectedTags" data over a node is offered
            // Copy; over empty space the drop is refused.
            e.Effect = DragDropEffects.None;
            if (!e.Data.GetDataPresent("ACSelectedTags"))
                return;
            // e.X and e.Y are screen coordinates, so they are turned into tree coordinates before
            // the hit test.
            if (tv.GetNodeAt(tv.PointToClient(new Point(e.X, e.Y))) != null)
                e.Effect = DragDropEffects.Copy;
        }

        /// <summary>
        /// ドロップされたノードを通知する
        /// </summary>
        private void tv_DragDrop(object sender, DragEventArgs e)
        {
            if (!e.Data.GetDataPresent("ACSelectedTags"))
                return;
            // The node under the drop point is found the same way as in tv_DragOver; a drop on
            // empty space raises no event.
            TreeNode node = tv.GetNodeAt(tv.PointToClient(new Point(e.X, e.Y)));
            if (node != null && NodeDragDrop != null)
            {
                NodeDragDrop(this, new DragDropTreeViewEventArgs(node, e.Data));
            }
        }
    }
}
