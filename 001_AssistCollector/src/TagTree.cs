using System;
using System.Runtime.Serialization;

namespace AssistCollector
{
    /// <summary>
    /// One user tag tree; saved by TagTreeList as part of a List&lt;TagTree&gt;.
    /// </summary>
    [DataContract]
    public class TagTree : IDisposable
    {
        [DataMember]
        private long identifier;
        [DataMember]
        private string name;

        public long Identifier { get { return identifier; } }
        public string Name { get { return name; } set { name = value; } }

        public TagTree(string name, ACFileMgr acFileMgr)
        {
            throw new NotImplementedException();
        }

        public TagNode GetNode(string[] tagArray, bool create)
        {
            throw new NotImplementedException();
        }

        public ACFileList GetTagList(string[] tagArray, bool create)
        {
            throw new NotImplementedException();
        }

        public ACFileList GetTopTagList()
        {
            throw new NotImplementedException();
        }

        public void UpdateUnderNode(TagNode tagNode)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Prepares the tree's data before TagTreeList writes it.
        /// </summary>
        public void SupplementSave()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Restores what is not saved after TagTreeList has read the tree.
        /// </summary>
        public void SupplementLoad(ACFileMgr acFileMgr)
        {
            throw new NotImplementedException();
        }

        public void Dispose()
        {
            throw new NotImplementedException();
        }
    }
}
