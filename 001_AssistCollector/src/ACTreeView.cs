/*
 * An owner-drawn tree view that paints each node's text itself, marking the selected node, checked
 * nodes, the context-menu node and the target node, and drawing a count string beside nodes that
 * implement INodeCountTextProvider. Before a node expands, handlers are asked to update it and
 * fill its children, and then NodeRefreshing is raised for it and every node below it. Mouse down
 * clears a flag that a handled node click sets, so mouse up can raise WhiteSpaceClick when no
 * handled node click happened. ContextMenuNode and TargetNode repaint only their own rows.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace AssistCollector
{
    public class ACTreeView : TreeView, IDisposable
    {
        /// <summary>
        /// The node equal to this is painted as a plain white box, with no text or count.
        /// </summary>
        public TreeNode EditTextNode;
        private TreeNode contextMenuNode;
        public TreeNode ContextMenuNode
        {
            get { return contextMenuNode; }
            set
            {
                // Old and new rows are repainted only when the node actually changes, so assigning
                // the same node again repaints nothing.
                if (contextMenuNode != null && !contextMenuNode.Equals(value))
                    Invalidate(contextMenuNode);
                if (value != null && !value.Equals(contextMenuNode))
                    Invalidate(value);
                contextMenuNode = value;
            }
        }
        private TreeNode targetNode = null;
        public TreeNode TargetNode
        {
            get { return targetNode; }
            set
            {
                // Unlike ContextMenuNode, both rows are repainted even when the same node is
                // assigned again.
                if (targetNode != null) Invalidate(targetNode);
                targetNode = value;
                if (targetNode != null) Invalidate(targetNode);
            }
        }

        /// <summary>
        /// SubNodeUpdating gets one node, with the flag true from UpdateUnderNode and false from
        /// OnBeforeExpand. SubNodesAsyncMaking gets the children of the expanding node.
        /// </summary>
        public event SubNodeMakingHandler SubNodeUpdating;
        public event SubNodeMakingHandler SubNodesAsyncMaking;
        public event TreeViewEventHandler NodeRefreshing;
        public event TreeNodeMouseClickEventHandler NodeClick;
        public event TreeNodeMouseClickEventHandler NodeDoubleClick;
        public event MouseEventHandler WhiteSpaceClick;

        /// <summary>
        /// When true, a selected node is drawn like an unselected one.
        /// </summary>
        public bool SelectedNodeDisabled { get; set; }

        private Font targetNodeFont;
        private Brush selNodeBackBrush;
        public Brush SelNodeBackBrush { get { return selNodeBackBrush; } }
        private Brush selNodeForeBrush;
        public Brush SelNodeForeBrush { get { return selNodeForeBrush; } }
        private Pen selNodePen;
        public Pen SelNodePen { get { return selNodePen; } }

        public ACTreeView()
        {
            // OwnerDrawText leaves lines and glyphs to the control, while ACTreeView_DrawNode
            // paints only the text area.
            this.DrawMode = TreeViewDrawMode.OwnerDrawText;
            this.DrawNode += new DrawTreeNodeEventHandler(ACTreeView_DrawNode);

            this.Font = new System.Drawing.Font("メイリオ", 9);
            targetNodeFont = new System.Drawing.Font("メイリオ", 9, FontStyle.Italic | FontStyle.Underline);
            selNodeBackBrush = new SolidBrush(Color.FromArgb(100, Color.DeepSkyBlue));
            selNodeForeBrush = new SolidBrush(Color.Black);
            selNodePen = new Pen(Color.DeepSkyBlue, 1);
        }

        void System.IDisposable.Dispose()
        {
            Dispose();
        }

        public void Dispose()
        {
            // Releases the font, brushes and pen created in the constructor after the base control
            // is disposed.
            base.Dispose();
            this.Font.Dispose();
            targetNodeFont.Dispose();
            selNodeBackBrush.Dispose();
            selNodeForeBrush.Dispose();
            selNodePen.Dispose();
        }

        public void Invalidate(TreeNode node)
        {
            if (node == null) { Invalidate(); return; }
            Rectangle rect = node.Bounds;
            // The rectangle runs from the node's left edge to the client's right edge so the count
            // text drawn past the label is cleared too. For example, X=40 in a 300-wide client
            // gives a 260-wide rectangle.
            rect = new Rectangle(rect.X, node.Bounds.Y, ClientRectangle.Width - node.Bounds.X, node.Bounds.Height);
            Invalidate(rect);
        }

        void ACTreeView_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            // Skips nodes with empty bounds and the empty tree.
            if (e.Bounds.Width == 0 || e.Bounds.Height == 0 || this.Nodes.Count == 0) return;

            Brush textBrush = System.Drawing.Brushes.Black;

            Font font = e.Node.Equals(targetNode) ? targetNodeFont : this.Font;
            // The box is as wide as the measured text in the chosen font, so the italic,
            // underlined target font gives a wider box than Bounds might.
            SizeF size = e.Graphics.MeasureString(e.Node.Text, font);
            RectangleF rect = new RectangleF(e.Node.Bounds.Left, e.Node.Bounds.Top, size.Width, e.Node.Bounds.Height);

            if (e.Node.Equals(EditTextNode))
            {
                e.Graphics.FillRectangle(Brushes.White, rect);
                return;
            }

            //件数を描画
            if (e.Node is INodeCountTextProvider)
            {
                // The label is grey unless a non-empty count exists. The count box starts at the
                // label box's right edge, so a label ending at 120 with a count 30 wide covers 120
                // to 150.
                textBrush = System.Drawing.Brushes.Gray;
                string nodeCountText = ((INodeCountTextProvider)e.Node).GetNodeCountText();
                if (nodeCountText != null && 0 < nodeCountText.Length)
                {
                    textBrush = System.Drawing.Brushes.Black;
                    SizeF countSize = e.Graphics.MeasureString(nodeCountText, this.Font);
                    RectangleF countRect = new RectangleF(
                        rect.Right, rect.Top, countSize.Width, rect.Height);
                    e.Graphics.FillRectangle(System.Drawing.Brushes.White, countRect);
                    e.Graphics.DrawString(nodeCountText, this.Font, System.Drawing.Brushes.Blue, countRect);
                }
            }

            Brush backBrush = System.Drawing.Brushes.White;
            // Selection takes priority over the checked style unless SelectedNodeDisabled is set.
            if (!SelectedNodeDisabled && (e.State & TreeNodeStates.Selected) == TreeNodeStates.Selected)
            {
                backBrush = System.Drawing.Brushes.DodgerBlue;
                textBrush = System.Drawing.Brushes.White;
            }
            else if (e.Node.Checked == true)
            {
                // White is painted first so the translucent brush blends with white rather than
                // whatever was drawn there before.
                e.Graphics.FillRectangle(Brushes.White, rect);
                backBrush = this.selNodeBackBrush;
                textBrush = this.SelNodeForeBrush;
            }
            e.DrawDefault = false;
            e.Graphics.FillRectangle(backBrush, rect);
            if (e.Node.Equals(contextMenuNode))
            {
                // The context-menu border takes priority over the checked border. Both borders use
                // the text height, not the row height.
                e.Graphics.DrawRectangle(System.Drawing.Pens.SteelBlue, rect.X, rect.Y, rect.Width, size.Height);
            }
            else if (e.Node.Checked == true)
            {
                e.Graphics.DrawRectangle(this.selNodePen, rect.X, rect.Y, rect.Width, size.Height);
            }
            e.Graphics.DrawString(e.Node.Text, font, textBrush, rect);
        }

        /// <summary>
        /// Raises NodeRefreshing for the node and then for every descendant, depth first, including
        /// those under collapsed nodes.
        /// </summary>
        public void RefreshUnderNode(TreeNode node)
        {
            if (node == null) return;
            if (NodeRefreshing != null) NodeRefreshing(this, new TreeViewEventArgs(node));
            foreach (TreeNode subNode in node.Nodes)
            {
                RefreshUnderNode(subNode);
            }
        }

        public void UpdateUnderNode(TreeNode node)
        {
            if (node == null) return;
            if (SubNodeUpdating != null) SubNodeUpdating(this, new SubNodeMakingEventArgs(new TreeNode[] { node }, true));
            // Descends only into expanded nodes, so collapsed subtrees below the node are not
            // updated.
            if (node.IsExpanded)
            {
                foreach (TreeNode subNode in node.Nodes)
                {
                    UpdateUnderNode(subNode);
                }
            }
        }

		protected override void OnAfterSelect(TreeViewEventArgs e)
		{
            base.OnAfterSelect(e);
            // Scrolls and expands as needed so the newly selected node is on screen.
            e.Node.EnsureVisible();
		}

        protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
        {
            base.OnBeforeExpand(e);
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            if (SubNodeUpdating != null)
                SubNodeUpdating(this, new SubNodeMakingEventArgs(new TreeNode[] { e.Node }, false));
            if (SubNodesAsyncMaking != null)
                SubNodesAsyncMaking(this, new SubNodeMakingEventArgs(e.Node.Nodes, true));
            RefreshUnderNode(e.Node);
            this.Cursor = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// False after each mouse down; set only when a click hits a node and NodeClick has
        /// handlers.
        /// </summary>
        private bool nodeClick = false;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            nodeClick = false;
        }

        protected override void OnNodeMouseDoubleClick(TreeNodeMouseClickEventArgs e)
        {
            base.OnNodeMouseDoubleClick(e);
            // Hits count from 20 pixels left of the node's bounds to its right edge. With Left=60
            // and Right=140, X from 40 to 140 passes and X=39 is ignored.
            if (e.X < e.Node.Bounds.Left - 20 || e.X > e.Node.Bounds.Right) return;
            if (e.Y < e.Node.Bounds.Top || e.Y > e.Node.Bounds.Bottom) return;
            if (NodeDoubleClick != null) NodeDoubleClick(this, e);
        }

        protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
        {
            base.OnNodeMouseClick(e);
            if (e.X < e.Node.Bounds.Left - 20 || e.X > e.Node.Bounds.Right) return;
            if (e.Y < e.Node.Bounds.Top || e.Y > e.Node.Bounds.Bottom) return;
            // The clicked node's subtree is refreshed before NodeClick handlers run.
            RefreshUnderNode(e.Node);
            if (NodeClick != null)
            {
                nodeClick = true;
                NodeClick(this, e);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Raised also when a node was clicked but NodeClick has no handlers, since the flag
            // then stays false.
            if (!nodeClick)
            {
                if (WhiteSpaceClick != null) WhiteSpaceClick(this, e);
            }
        }
    }
}
