using System;

namespace AssistCollector
{
    /// <summary>
    /// One saved search: a name, a memo and the condition its ACSearchFilesList is filled by.
    /// </summary>
    public class SearchFiles : ISearchFilesAccesor
    {
        private long identifier;
        private string name;
        private string memo;
        private ACFileFilterCond cond;
        private ACSearchFilesList list;

        public long Identifier { get { return identifier; } }
        public string Name { get { return name; } set { name = value; } }
        public string Memo { get { return memo; } set { memo = value; } }
        public ACSearchFilesList List { get { return list; } set { list = value; } }
        public ACFileFilterCond Cond { get { return cond; } }

        public int FileCount
        {
            get { throw new NotImplementedException(); }
        }

        public SearchFiles(string name, string memo, ACFileFilterCond cond)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Applies newCond to the list and returns the previous condition.
        /// </summary>
        public ACFileFilterCond ChangeCond(ACFileMgr acFileMgr, ACFileFilterCond newCond)
        {
            throw new NotImplementedException();
        }
    }
}
