using System;
using System.Collections.Generic;
using System.IO;
using ACCom;

namespace AssistCollector
{
    /// <summary>
    /// Tag index of ACFileMgr: the files of each tag. Tags compare ignoring case, as the tags of
    /// a file do. The index follows the manager's Add, Remove and tag Change notices while the
    /// program runs; it is saved with the manager, and rebuilt from the files by Repair after a
    /// run that did not end normally.
    /// </summary>
    public class TagFilesList : IDisposable
    {
        static string fileName = "\\ACD4000000.dat";
        string filePath;

        private ACFileMgr acFileMgr;
        private Dictionary<string, TagFiles> tagFilesDic;
        /// <summary>
        /// The notices come on the UI scheduler while the manager reads the index under its own
        /// lock, so the index has a lock of its own.
        /// </summary>
        private object lockObj = new object();

        public TagFilesList(string folderPath, ACFileMgr acFileMgr, bool initial)
        {
            filePath = folderPath + fileName;
            // With initial set, any saved file is deleted first, so Load starts with no tags.
            if (initial) File.Delete(filePath);
            tagFilesDic = newDictionary();
            this.acFileMgr = acFileMgr;
            this.acFileMgr.RegistACFileChangeEvent(new ACFileChangedEvent(ACFileChanged));
        }

        public void Dispose()
        {
            if (acFileMgr != null)
            {
                acFileMgr.UnRegistACFileChangeEvent(new ACFileChangedEvent(ACFileChanged));
                acFileMgr = null;
            }
        }

        /// <summary>
        /// The other tags held by the files that hold every tag of tagArray (with an empty array,
        /// every tag), sorted ignoring case. The tags of tagArray themselves are left out.
        /// </summary>
        public List<string> SearchEtcTags(string[] tagArray)
        {
            List<string> tagList = new List<string>();
            lock (lockObj)
            {
                List<int> idList = getIdList(tagArray, FilterTagSign.and);
                foreach (TagFiles tagFiles in tagFilesDic.Values)
                {
                    if (Array.Exists(tagArray, (tag) => 0 == string.Compare(tag, tagFiles.Tag, true)))
                    {
                        continue;
                    }
                    if (idList == null || idList.Exists((id) => tagFiles.Contains(id)))
                    {
                        tagList.Add(tagFiles.Tag);
                    }
                }
            }
            tagList.Sort((x, y) => string.Compare(x, y, true));
            return tagList;
        }

        /// <summary>
        /// The files that hold every tag of tagLines (FilterTagSign.and) or any of them (or), in
        /// id order. FilterTagSign.no means no tag condition and gives every registered file.
        /// </summary>
        public ACFile[] GetList(string[] tagLines, FilterTagSign sign)
        {
            if (FilterTagSign.no == sign)
            {
                return acFileMgr.FileIdList.FindAll((acFile) => acFile != null).ToArray();
            }
            List<int> idList;
            lock (lockObj)
            {
                idList = getIdList(tagLines, sign);
            }
            List<ACFile> fileList = new List<ACFile>();
            if (idList != null)
            {
                foreach (int id in idList)
                {
                    ACFile acFile = acFileMgr.GetFile(id);
                    if (acFile != null)
                    {
                        fileList.Add(acFile);
                    }
                }
            }
            return fileList.ToArray();
        }

        /// <summary>
        /// Null when no registered file holds the tag.
        /// </summary>
        public TagFiles GetTagFiles(string tag)
        {
            lock (lockObj)
            {
                TagFiles tagFiles;
                tagFilesDic.TryGetValue(tag, out tagFiles);
                return tagFiles;
            }
        }

        /// <summary>
        /// Builds the index again from the tags of the files (FileIdList, which has null slots).
        /// </summary>
        public void Repair(List<ACFile> fileIdList)
        {
            Dictionary<string, TagFiles> newDic = newDictionary();
            foreach (ACFile acFile in fileIdList)
            {
                if (acFile != null)
                {
                    addFile(newDic, acFile.Id, acFile.GetExInfo().TagLines);
                }
            }
            lock (lockObj)
            {
                tagFilesDic = newDic;
            }
        }

        public void Load()
        {
            if (File.Exists(filePath))
            {
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00010, filePath));
                List<TagFiles> list = (List<TagFiles>)ComFunc.LoadBinaryFile2(filePath, typeof(List<TagFiles>));
                Dictionary<string, TagFiles> newDic = newDictionary();
                foreach (TagFiles tagFiles in list)
                {
                    newDic[tagFiles.Tag] = tagFiles;
                }
                lock (lockObj)
                {
                    tagFilesDic = newDic;
                }
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00011, filePath));
            }
        }

        public void Save()
        {
            ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00012, filePath));
            lock (lockObj)
            {
                ComFunc.SaveBinaryFile2(new List<TagFiles>(tagFilesDic.Values), filePath, typeof(List<TagFiles>));
            }
            ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00013, filePath));
        }

        /// <summary>
        /// Keeps the index in step with the manager. A file's tags are read again when it is
        /// added or its tags change; a removed file leaves every tag.
        /// </summary>
        private void ACFileChanged(object sender, ACFileChangeEventArgs e)
        {
            if (e.Action == ACAction.Add || (e.Action == ACAction.Change && isTagsChanged(e.Desc)))
            {
                // The tags are read before the index is locked, since reading takes the manager's
                // lock.
                string[] tagLines = e.ACFile.GetExInfo().TagLines;
                lock (lockObj)
                {
                    removeFile(e.ACFile.Id);
                    addFile(tagFilesDic, e.ACFile.Id, tagLines);
                }
            }
            else if (e.Action == ACAction.Remove)
            {
                lock (lockObj)
                {
                    removeFile(e.ACFile.Id);
                }
            }
        }

        private static bool isTagsChanged(FileChangeDesc desc)
        {
            return desc != null && (desc.IsChanged(FileChangeDesc.Item.Tags) || desc.IsChanged(FileChangeDesc.Item.AddTags)
                || desc.IsChanged(FileChangeDesc.Item.DelTags) || desc.IsChanged(FileChangeDesc.Item.ChgTag));
        }

        private static Dictionary<string, TagFiles> newDictionary()
        {
            return new Dictionary<string, TagFiles>(StringComparer.CurrentCultureIgnoreCase);
        }

        private static void addFile(Dictionary<string, TagFiles> dic, int id, string[] tagLines)
        {
            foreach (string tag in tagLines)
            {
                TagFiles tagFiles;
                if (!dic.TryGetValue(tag, out tagFiles))
                {
                    tagFiles = new TagFiles(tag);
                    dic.Add(tag, tagFiles);
                }
                tagFiles.Add(id);
            }
        }

        /// <summary>
        /// A tag that no file holds any more is dropped from the index.
        /// </summary>
        private void removeFile(int id)
        {
            List<string> emptyTags = new List<string>();
            foreach (TagFiles tagFiles in tagFilesDic.Values)
            {
                tagFiles.Remove(id);
                if (0 == tagFiles.Count)
                {
                    emptyTags.Add(tagFiles.Tag);
                }
            }
            foreach (string tag in emptyTags)
            {
                tagFilesDic.Remove(tag);
            }
        }

        /// <summary>
        /// The ids of the files that hold every tag (and) or any tag (or), ascending; null for no
        /// tags.
        /// </summary>
        private List<int> getIdList(string[] tagLines, FilterTagSign sign)
        {
            List<int> idList = null;
            foreach (string tag in tagLines)
            {
                TagFiles tagFiles;
                int[] tagIds = tagFilesDic.TryGetValue(tag, out tagFiles) ? tagFiles.FileIdArray : new int[0];
                if (idList == null)
                {
                    idList = new List<int>(tagIds);
                }
                else if (FilterTagSign.and == sign)
                {
                    idList = idList.FindAll((id) => 0 <= Array.BinarySearch(tagIds, id));
                }
                else
                {
                    foreach (int id in tagIds)
                    {
                        int index = idList.BinarySearch(id);
                        if (0 > index)
                        {
                            idList.Insert(~index, id);
                        }
                    }
                }
            }
            return idList;
        }
    }
}
