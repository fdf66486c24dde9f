using System;
using System.Runtime.Serialization;

namespace AssistCollector
{
    /// <summary>
    /// One user tag tree; saved by TagTreeList as part of a List&lt;TagTree&gt;. Node names compare
    /// ignoring case, as tags do. Deleting a node only sets its IsDeleted flag, so the commands
    /// can bring it back; looking a path up without create does not see deleted nodes, and with
    /// create it brings back the deleted nodes on the path.
    /// </summary>
    [DataContract]
    public class TagTree : IDisposable
    {
        [DataMember]
        private long identifier;
        [DataMember]
        private string name;
        [DataMember]
        private TagNode topNode;

        private static long lastIdentifier = 0;
        private static object lockIdentifier = new object();

        public long Identifier { get { return identifier; } }
        public string Name { get { return name; } set { name = value; } }

        public TagTree(string name, ACFileMgr acFileMgr)
        {
            // The creation time identifies the tree; trees made within the same tick get the
            // following values.
            lock (lockIdentifier)
            {
                identifier = Math.Max(DateTime.Now.Ticks, lastIdentifier + 1);
                lastIdentifier = identifier;
            }
            this.name = name;
            topNode = new TagNode(null, "", acFileMgr);
        }

        /// <summary>
        /// The node of the path; an empty path gives the top node. Without create, null when a
        /// node on the path is missing or deleted. With create, missing nodes are added and
        /// deleted ones brought back.
        /// </summary>
        public TagNode GetNode(string[] tagArray, bool create)
        {
            TagNode node = topNode;
            foreach (string tagName in tagArray)
            {
                node = node.GetSubNode(tagName, create);
                if (node == null)
                {
                    return null;
                }
                if (node.IsDeleted)
                {
                    if (!create)
                    {
                        return null;
                    }
                    node.IsDeleted = false;
                }
            }
            return node;
        }

        public ACFileList GetTagList(string[] tagArray, bool create)
        {
            TagNode node = GetNode(tagArray, create);
            if (node == null)
            {
                return null;
            }
            return node.GetList();
        }

        /// <summary>
        /// Every registered file: the list of the top node.
        /// </summary>
        public ACFileList GetTopTagList()
        {
            return topNode.GetList();
        }

        public void UpdateUnderNode(TagNode tagNode)
        {
            tagNode.UpdateUnderNode();
        }

        /// <summary>
        /// Prepares the tree's data before TagTreeList writes it: deleted nodes are dropped.
        /// </summary>
        public void SupplementSave()
        {
            topNode.SupplementSave();
        }

        /// <summary>
        /// Restores what is not saved after TagTreeList has read the tree.
        /// </summary>
        public void SupplementLoad(ACFileMgr acFileMgr)
        {
            topNode.SupplementLoad(null, acFileMgr);
        }

        public void Dispose()
        {
            topNode.Dispose();
        }
    }
}
