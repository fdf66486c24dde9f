/*
 * Holds tree nodes that carry a tag name and an optional accessor, and a sorted string list that
 * ignores case. Each node reads its tags and file count through the accessor and returns empty
 * results when none is set.
 */
namespace AssistCollector {
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Xml.Serialization;



    public class ACTagTreeNode : TreeNode, INodeCountTextProvider  {
        public string TagName { get; set; }
        public ITagNodeAccesor TagNodeAcs { get; set; }

        public bool IsCheckedSubNode { get; set; }

        /// <summary>
        /// Hides TreeNode.Parent and yields null when the parent is not an ACTagTreeNode.
        /// </summary>
        public ACTagTreeNode Parent {
            get { return base.Parent as ACTagTreeNode; }
        }
        public ACTagTreeNode( string displayName, string tagName, int imageIndex,  int selectedImageIndex) :
            base(displayName, imageIndex, selectedImageIndex) {
                this.TagName = tagName;
                IsCheckedSubNode = false;
        }
        public string[] TagArray {
            get {
                if (TagNodeAcs == null) return new string[0];
                return TagNodeAcs.TagArray;
            }
        }
        public string GetNodeCountText() {
            if (this.TagNodeAcs != null)
                return "(" + this.TagNodeAcs.FileCount + ")";
            else return "";
        }

        /// <summary>
        /// Searches depth-first and is true when node equals this node or any descendant.
        /// </summary>
        public bool IsDuplicateTagNode(ACTagTreeNode node) {
            if (this.Equals(node)) return true;
            foreach (ACTagTreeNode child in this.Nodes) {
                if (child.IsDuplicateTagNode(node)) return true;
            }
            return false;
        }

    }


    [System.Runtime.Serialization.DataContractAttribute]
    public class ignoreCaseStringList :List<string>, IComparer<string> {
        public bool Add(String tagName) {
            // The list is its own comparer, so search and insert order both ignore case.
            int index = this.BinarySearch( tagName, this);
            if (index < 0) {
                // A negative result is the complement of the insertion point; e.g. ["a","c"]
                // adding "B" gives -2, so it goes in at 1. A case-only duplicate is rejected.
                this.Insert(~index, tagName);
                return true;
            }
            return false;
        }
        public void Delete(String tagName) {
            int index = this.BinarySearch(tagName, this);
            if (index >= 0) this.RemoveAt(index);
        }
        public int Compare(String x, String y) {
            return String.Compare( x, y, true);
        }
    }
}
