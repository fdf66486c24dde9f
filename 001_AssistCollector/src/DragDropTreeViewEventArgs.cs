/*
 * Tree view event arguments that also carry the IDataObject passed to the constructor, exposed
 * read-only through Data.
 */
using System.Windows.Forms;

namespace AssistCollector
{
    public class DragDropTreeViewEventArgs : TreeViewEventArgs
    {
        private IDataObject data;
        public IDataObject Data { get { return data; } }

        public DragDropTreeViewEventArgs(TreeNode node, IDataObject data)
            : base(node)
        {
            this.data = data;
        }
    }
}
