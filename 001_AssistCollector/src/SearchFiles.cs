using System;
using System.Runtime.Serialization;

namespace AssistCollector
{
    /// <summary>
    /// One saved search: a name, a memo and the condition its ACSearchFilesList is filled by.
    /// The list is not saved; it is filled again from the condition when the search is loaded.
    /// </summary>
    [DataContract]
    public class SearchFiles : ISearchFilesAccesor
    {
        [DataMember]
        private long identifier;
        [DataMember]
        private string name;
        [DataMember]
        private string memo;
        [DataMember]
        private ACFileFilterCond cond;
        private ACSearchFilesList list;

        private static long lastIdentifier = 0;
        private static object lockIdentifier = new object();

        public long Identifier { get { return identifier; } }
        public string Name { get { return name; } set { name = value; } }
        public string Memo { get { return memo; } set { memo = value; } }
        public ACSearchFilesList List { get { return list; } set { list = value; } }
        public ACFileFilterCond Cond { get { return cond; } }

        public int FileCount
        {
            get { return (list != null) ? list.Count : 0; }
        }

        /// <summary>
        /// The creation time identifies the search; searches made within the same tick get the
        /// following values.
        /// </summary>
        public SearchFiles(string name, string memo, ACFileFilterCond cond)
        {
            lock (lockIdentifier)
            {
                identifier = Math.Max(DateTime.Now.Ticks, lastIdentifier + 1);
                lastIdentifier = identifier;
            }
            this.name = name;
            this.memo = memo;
            this.cond = cond;
        }

        /// <summary>
        /// Applies newCond to the list and returns the previous condition. The files are found
        /// before anything changes, so a condition that fails (a wrong tag expression) leaves the
        /// search as it was.
        /// </summary>
        public ACFileFilterCond ChangeCond(ACFileMgr acFileMgr, ACFileFilterCond newCond)
        {
            ACSearchFilesList newList = new ACSearchFilesList(this, newCond);
            acFileMgr.FillCondList(newList, null);
            ACFileFilterCond oldCond = cond;
            cond = newCond;
            list.ChangeCond(newCond);
            list.AllRemove();
            list.AddRange(newList);
            return oldCond;
        }

        /// <summary>
        /// Makes the list after the search has been read, fills it from the condition and lets it
        /// follow the manager's changes.
        /// </summary>
        public void SupplementLoad(ACFileMgr acFileMgr)
        {
            list = new ACSearchFilesList(this, cond);
            acFileMgr.FillCondList(list, null);
            list.RegistACFileChangeEvent(acFileMgr);
        }
    }
}
