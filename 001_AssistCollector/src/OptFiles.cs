using System;
using System.Runtime.Serialization;

namespace AssistCollector
{
    /// <summary>
    /// One named file list (favourite, result, observe, DVD, ...) with its ACOptFileList. The
    /// list's files are saved by id in the list's order; the list object and the watch settings
    /// (kept in ACParams.ObserveInfoList) are not.
    /// </summary>
    [DataContract]
    public class OptFiles : IOptNodeAccesor
    {
        public enum Category
        {
            None,
            Temp,
            User,
            Result,
            Obsrv,
            Dvd
        }

        [DataMember]
        private long identifier;
        [DataMember]
        private string name;
        [DataMember]
        private string memo;
        [DataMember]
        private Category type;
        [DataMember]
        private int[] fileIdArray;
        private ACOptFileList list;
        private ObserveInfo observeInfo;

        private static long lastIdentifier = 0;
        private static object lockIdentifier = new object();

        public long Identifier { get { return identifier; } }
        public string Name { get { return name; } set { name = value; } }
        public string Memo { get { return memo; } set { memo = value; } }
        public Category Type { get { return type; } }
        public ACOptFileList List { get { return list; } set { list = value; } }
        public ObserveInfo ObserveInfo { get { return observeInfo; } set { observeInfo = value; } }

        public int FileCount
        {
            get { return (list != null) ? list.Count : 0; }
        }

        /// <summary>
        /// The creation time identifies the list; lists made within the same tick get the
        /// following values.
        /// </summary>
        public OptFiles(string name, string memo, Category category)
        {
            lock (lockIdentifier)
            {
                identifier = Math.Max(DateTime.Now.Ticks, lastIdentifier + 1);
                lastIdentifier = identifier;
            }
            this.name = name;
            this.memo = memo;
            this.type = category;
            fileIdArray = new int[0];
        }

        /// <summary>
        /// Keeps the ids of the list's files, in the list's order, for saving.
        /// </summary>
        public void SupplementSave()
        {
            fileIdArray = list.ConvertAll((acFile) => acFile.Id).ToArray();
        }

        /// <summary>
        /// Puts the saved files back into the given list, which then follows the manager's
        /// changes.
        /// </summary>
        public void SupplementLoad(ACFileMgr acFileMgr, ACOptFileList list)
        {
            this.list = list;
            acFileMgr.RestoreCondList(fileIdArray, list);
            list.RegistACFileChangeEvent(acFileMgr);
        }
    }
}
