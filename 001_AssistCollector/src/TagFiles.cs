using System.Collections.Generic;
using System.Runtime.Serialization;

namespace AssistCollector
{
    /// <summary>
    /// The files of one tag in TagFilesList (ACFileMgr.GetRawTagList): the ids of the registered
    /// files whose tags hold it, in ascending order.
    /// </summary>
    [DataContract]
    public class TagFiles
    {
        [DataMember]
        private string tag;
        [DataMember]
        private List<int> idList;

        public string Tag { get { return tag; } }

        /// <summary>
        /// Returns a copy, so callers cannot disturb the sorted ids.
        /// </summary>
        public int[] FileIdArray { get { return idList.ToArray(); } }

        public int Count { get { return idList.Count; } }

        public TagFiles(string tag)
        {
            this.tag = tag;
            idList = new List<int>();
        }

        public bool Contains(int id)
        {
            return 0 <= idList.BinarySearch(id);
        }

        public void Add(int id)
        {
            int index = idList.BinarySearch(id);
            if (0 > index)
            {
                idList.Insert(~index, id);
            }
        }

        public void Remove(int id)
        {
            int index = idList.BinarySearch(id);
            if (0 <= index)
            {
                idList.RemoveAt(index);
            }
        }
    }
}
