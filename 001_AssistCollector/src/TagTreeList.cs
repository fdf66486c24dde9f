/*
 * Keeps the tag trees in a list that is written to and read from one data file inside a given
 * folder. Removing a tree moves it to a second list so it can be put back by identifier. Only the
 * live list is saved, so a removed tree that is not restored is gone after the next save. Save
 * lets each tree prepare itself before the list is written, and Load hands the file manager to
 * each tree after reading, so those steps must stay on their side of the file calls. When no file
 * exists, Load starts with one default tree.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization;

using ACCom;
using static AssistCollector.ResMgr;

namespace AssistCollector
{
    [DataContract()]
    public class TagTreeList : System.IDisposable
    {
        static string fileName = "\\ACD7000000.dat";
        string filePath;
        
        [DataMember]
        private List<TagTree> list;
        private List<TagTree> delList;
        private ACFileMgr acFileMgr;

        public int Count { get { return list.Count; } }
        public TagTree this[int index]
        {
            get { return list[index]; }
        }

        public TagTreeList(string folderPath, ACFileMgr acFileMgr, bool initial)
        {
            // folderPath is joined without checking for a trailing separator, so a folder given as
            // C:\data yields C:\data\ACD7000000.dat.
            filePath = folderPath + fileName;
            // File.Delete does nothing when the file is absent, so a fresh start works on an empty
            // folder.
            if (initial) File.Delete(filePath);
            list = new List<TagTree>();
            delList = new List<TagTree>();
            if (null != acFileMgr) this.acFileMgr = acFileMgr;
        }

        public void Dispose()
        {
            if (null != list) { foreach (TagTree tagTree in list)   { tagTree.Dispose(); } }
            if (null != delList) { foreach (TagTree tagTree in delList) { tagTree.Dispose(); } }
        }

        public void ClearFile()
        {
            if (null != list) { foreach (TagTree tagTree in list) { tagTree.Dispose(); } list.Clear(); }
            if (null != delList) { foreach (TagTree tagTree in delList) { tagTree.Dispose(); } delList.Clear(); }
            File.Delete(filePath);
        }

        public TagTree GetTagTree(long identifier)
        {
            foreach (TagTree tagTree in list)
            {
                if (identifier == tagTree.Identifier) return tagTree;
            }
            // An unknown identifier falls back to the first tree; with an empty list this index
            // throws.
            return list[0];
        }

        public TagTree CreateNewTree(string name)
        {
            TagTree tagTree = new TagTree(name, this.acFileMgr);
            list.Add(tagTree);
            return tagTree;
        }

        public bool RemoveTagTree(long identifier)
        {
            TagTree tagTree = null;
            foreach (TagTree candidate in list)
            {
                if (identifier == candidate.Identifier) { tagTree = candidate; break; }
            }
            if (null != tagTree)
            {
                list.Remove(tagTree);
                delList.Add(tagTree);
                return true;
            }
            return false;
        }

        public bool ReAddTagTree(long identifier)
        {
            TagTree restoreTag = null;
            foreach (TagTree tagTree in delList)
            {
                if (identifier == tagTree.Identifier) { restoreTag = tagTree; break; }
            }
            if (null != restoreTag)
            {
                delList.Remove(restoreTag);
                // A restored tree goes to the end, so its position may differ from where it was
                // before removal.
                list.Add(restoreTag);
                return true;
            }
            return false;
        }

        public void Save()
        {
            for (int i = 0; i < list.Count; i++)
            {
                list[i].SupplementSave();
            }
            ACLog.WriteLine(string.Format(Msgs.M00012, this.filePath));
            ComFunc.SaveBinaryFile2(list, this.filePath, typeof(List<TagTree>));
            ACLog.WriteLine(string.Format(Msgs.M00013, this.filePath));
        }

        public void Load()
        {
            if (File.Exists(this.filePath))
            {
                ACLog.WriteLine(string.Format(Msgs.M00010, this.filePath));
                // The loaded list replaces the current one; trees created before Load are no
                // longer reachable from it.
                this.list = (List<TagTree>)ComFunc.LoadBinaryFile2(this.filePath, typeof(List<TagTree>));
                ACLog.WriteLine(string.Format(Msgs.M00011, this.filePath));
                for (int i = 0; i < list.Count; i++)
                {
                    list[i].SupplementLoad(this.acFileMgr);
                }
            }
            else
            {
                CreateNewTree(Msgs.M00516);
            }
        }

        /// <summary>
        /// Calls are dropped from builds unless FREE_WARE is defined; when kept, it trims the list
        /// to its first tree.
        /// </summary>
        [Conditional("FREE_WARE")]
        private void deleteTagTree_free()
        {
            while (1 < list.Count) { list.RemoveAt(list.Count - 1); }
        }
    }
}
