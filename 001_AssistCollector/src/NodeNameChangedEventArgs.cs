/*
 * Carries a tree node and the text proposed for it to NodeNameChangingHandler subscribers.
 * EditCancel is a settable flag that a handler can set for the sender to read back.
 */
using System;
using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// ノード名変更イベント
    /// </summary>
    public delegate void NodeNameChangingHandler(object sender, NodeNameChangedEventArgs e);

    /// <summary>
    /// ノード名変更の引数
    /// </summary>
    public class NodeNameChangedEventArgs : EventArgs
    {
        private TreeNode node;
        private string newNodeText;

        public TreeNode Node { get { return node; } }
        public string NewNodeText { get { return newNodeText; } }
        public bool EditCancel { get; set; }

        public NodeNameChangedEventArgs(TreeNode node, string newNodeText)
        {
            this.node = node;
            this.newNodeText = newNodeText;
        }
    }
}
