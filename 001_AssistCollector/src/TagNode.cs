using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace AssistCollector
{
    /// <summary>
    /// One tag in a TagTree; its path from the root is TagArray. The node's files are the
    /// registered files whose tags hold every tag of the path, so a node holds all the files of
    /// the nodes below it. The top node has an empty path and holds every registered file.
    /// Only the name and the sub nodes are saved; a deleted node stays in the tree, flagged by
    /// IsDeleted, until the tree is saved.
    /// </summary>
    [DataContract]
    public class TagNode : ITagNodeAccesor
    {
        [DataMember]
        private string tagName;
        /// <summary>
        /// Sorted by name ignoring case; null while the node has none.
        /// </summary>
        [DataMember]
        private List<TagNode> nodes;

        private bool isDeleted;
        private TagNode parent;
        private ACFileMgr acFileMgr;
        private ACFileList list;

        public TagNode Parent { get { return parent; } }
        public string TagName { get { return tagName; } }

        /// <summary>
        /// Returns a new array each time, so callers may change it.
        /// </summary>
        public string[] TagArray
        {
            get
            {
                List<string> tagList = new List<string>();
                for (TagNode node = this; node.parent != null; node = node.parent)
                {
                    tagList.Insert(0, node.tagName);
                }
                return tagList.ToArray();
            }
        }

        public bool IsDeleted
        {
            get { return isDeleted; }
            set { isDeleted = value; }
        }

        public int FileCount
        {
            get { return GetList().Count; }
        }

        /// <summary>
        /// The files of the nodes below are already the node's files, so this is FileCount.
        /// </summary>
        public int TotalFileCount
        {
            get { return FileCount; }
        }

        public TagNode(TagNode parent, string tagName, ACFileMgr acFileMgr)
        {
            this.parent = parent;
            this.tagName = tagName;
            this.acFileMgr = acFileMgr;
        }

        /// <summary>
        /// Every node below this one, deleted ones included, each before its own sub nodes.
        /// </summary>
        public IEnumerable<TagNode> EnumSubFolders()
        {
            if (nodes != null)
            {
                foreach (TagNode node in nodes.ToArray())
                {
                    yield return node;
                    foreach (TagNode subNode in node.EnumSubFolders())
                    {
                        yield return subNode;
                    }
                }
            }
        }

        /// <summary>
        /// The sub nodes that are not deleted.
        /// </summary>
        public IEnumerable<ITagNodeAccesor> GetSubNodeAccesors()
        {
            if (nodes != null)
            {
                return nodes.FindAll((node) => !node.IsDeleted);
            }
            return new TagNode[] { };
        }

        /// <summary>
        /// The sub node of that name (ignoring case), deleted or not; null when there is none.
        /// With create set, a missing one is added.
        /// </summary>
        public TagNode GetSubNode(string name, bool create)
        {
            if (nodes == null)
            {
                if (!create) return null;
                nodes = new List<TagNode>();
            }
            int index = nodes.FindIndex((node) => 0 == string.Compare(node.tagName, name, true));
            if (0 <= index)
            {
                return nodes[index];
            }
            if (!create) return null;
            TagNode newNode = new TagNode(this, name, acFileMgr);
            index = nodes.FindIndex((node) => 0 < string.Compare(node.tagName, name, true));
            nodes.Insert(0 > index ? nodes.Count : index, newNode);
            return newNode;
        }

        /// <summary>
        /// The node's files, filled from the manager on first use and kept up to date by its
        /// notices. The top node's list is a plain ACFileList with no condition.
        /// </summary>
        public ACFileList GetList()
        {
            if (list == null)
            {
                if (parent == null)
                {
                    list = new ACFileList();
                }
                else
                {
                    list = new ACTagFileList(this, new ACFileFilterCond(null, null, 0, FilterSign.no,
                        DateTime.MinValue, FilterSign.no, DateTime.MinValue, FilterSign.no,
                        string.Join("\r\n", TagArray), FilterTagSign.and));
                }
                acFileMgr.FillCondList(list, null);
                list.RegistACFileChangeEvent(acFileMgr);
            }
            return list;
        }

        /// <summary>
        /// Fills the node's list again from the manager, and those of the nodes below.
        /// </summary>
        public void UpdateUnderNode()
        {
            if (list != null)
            {
                list.AllRemove();
                acFileMgr.FillCondList(list, null);
            }
            if (nodes != null)
            {
                foreach (TagNode node in nodes)
                {
                    node.UpdateUnderNode();
                }
            }
        }

        /// <summary>
        /// Drops the deleted nodes below, so they are not saved.
        /// </summary>
        public void SupplementSave()
        {
            if (nodes != null)
            {
                foreach (TagNode node in nodes.FindAll((node) => node.IsDeleted))
                {
                    node.Dispose();
                    nodes.Remove(node);
                }
                foreach (TagNode node in nodes)
                {
                    node.SupplementSave();
                }
                if (nodes.Count == 0)
                {
                    nodes = null;
                }
            }
        }

        /// <summary>
        /// Restores the parent links and the manager, which are not saved.
        /// </summary>
        public void SupplementLoad(TagNode parent, ACFileMgr acFileMgr)
        {
            this.parent = parent;
            this.acFileMgr = acFileMgr;
            if (nodes != null)
            {
                foreach (TagNode node in nodes)
                {
                    node.SupplementLoad(this, acFileMgr);
                }
            }
        }

        /// <summary>
        /// Releases the lists of this node and the nodes below from the manager's notices.
        /// </summary>
        public void Dispose()
        {
            if (list != null)
            {
                list.Dispose();
                list = null;
            }
            if (nodes != null)
            {
                foreach (TagNode node in nodes)
                {
                    node.Dispose();
                }
            }
        }
    }
}
