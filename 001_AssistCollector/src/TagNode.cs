using System;
using System.Collections.Generic;

namespace AssistCollector
{
    /// <summary>
    /// One tag in a TagTree; its path from the root is TagArray.
    /// </summary>
    public class TagNode : ITagNodeAccesor
    {
        private bool isDeleted;

        public TagNode Parent { get; }
        public string TagName { get; }

        public string[] TagArray
        {
            get { throw new NotImplementedException(); }
        }

        public bool IsDeleted
        {
            get { return isDeleted; }
            set { isDeleted = value; }
        }

        public int FileCount
        {
            get { throw new NotImplementedException(); }
        }

        public int TotalFileCount
        {
            get { throw new NotImplementedException(); }
        }

        public IEnumerable<TagNode> EnumSubFolders()
        {
            throw new NotImplementedException();
        }

        public IEnumerable<ITagNodeAccesor> GetSubNodeAccesors()
        {
            throw new NotImplementedException();
        }
    }
}
