using System;
using System.Collections.Generic;
using System.IO;
using ACCom;

namespace AssistCollector
{
    /// <summary>
    /// All OptFiles lists (ResMgr.OptFilesList), saved in the data folder. The first two lists
    /// are the program's own, made on the first start: the list of newly registered files
    /// (NewList) and the list of the files unregistered while the program runs (DustList). The
    /// dust list's files leave the catalogue at shutdown, so it starts empty on every start.
    /// </summary>
    public class OptFilesList : IDisposable
    {
        static string fileName = "\\ACD8000000.dat";
        string filePath;

        private List<OptFiles> list;
        /// <summary>
        /// Removed lists are kept while the program runs, so an undo can restore them.
        /// </summary>
        private List<OptFiles> delList;
        private ACFileMgr acFileMgr;

        public int Count
        {
            get { return list.Count; }
        }

        public OptFiles this[int index]
        {
            get { return list[index]; }
        }

        public OptFiles NewList
        {
            get { return list[0]; }
        }

        public OptFiles DustList
        {
            get { return list[1]; }
        }

        public OptFilesList(string folderPath, ACFileMgr acFileMgr, bool initial)
        {
            filePath = folderPath + fileName;
            // With initial set, any saved file is deleted first, so Load keeps the two new lists
            // made here.
            if (initial) File.Delete(filePath);
            list = new List<OptFiles>();
            delList = new List<OptFiles>();
            this.acFileMgr = acFileMgr;

            OptFiles newList = new OptFiles(ResMgr.Msgs.M0051C, "", OptFiles.Category.None);
            newList.List = new ACNewFileList(newList);
            newList.List.RegistACFileChangeEvent(acFileMgr);
            list.Add(newList);
            OptFiles dustList = new OptFiles(ResMgr.Msgs.M00075, "", OptFiles.Category.None);
            dustList.List = new ACDustFileList(dustList);
            dustList.List.RegistACFileChangeEvent(acFileMgr);
            list.Add(dustList);
        }

        /// <summary>
        /// Null for an unknown identifier.
        /// </summary>
        public OptFiles Get(long identifier)
        {
            return list.Find((optFiles) => identifier == optFiles.Identifier);
        }

        public OptFiles CreateNewOptFiles(string name, string memo, OptFiles.Category category)
        {
            OptFiles optFiles = new OptFiles(name, memo, category);
            optFiles.List = newList(optFiles);
            optFiles.List.RegistACFileChangeEvent(acFileMgr);
            list.Add(optFiles);
            return optFiles;
        }

        /// <summary>
        /// A removed list moves to delList with its files, so ReAddOptFiles can restore it.
        /// </summary>
        public bool Remove(long identifier)
        {
            OptFiles optFiles = Get(identifier);
            if (optFiles == null)
            {
                return false;
            }
            list.Remove(optFiles);
            delList.Add(optFiles);
            return true;
        }

        public bool ReAddOptFiles(long identifier)
        {
            OptFiles optFiles = delList.Find((deleted) => identifier == deleted.Identifier);
            if (optFiles == null)
            {
                return false;
            }
            delList.Remove(optFiles);
            list.Add(optFiles);
            return true;
        }

        public IEnumerable<OptFiles> Enum(OptFiles.Category category)
        {
            return list.FindAll((optFiles) => category == optFiles.Type);
        }

        /// <summary>
        /// Adds lists that already have their ACOptFileList (data migration).
        /// </summary>
        public void AddRange(OptFiles[] optFilesArray)
        {
            list.AddRange(optFilesArray);
        }

        /// <summary>
        /// Replaces the lists with the saved ones. Each watch list is joined again to its watch
        /// settings in ResMgr.Params.ObserveInfoList, found by OptFilesIdentifier.
        /// </summary>
        public void Load()
        {
            if (File.Exists(filePath))
            {
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00010, filePath));
                List<OptFiles> loadList = (List<OptFiles>)ComFunc.LoadBinaryFile2(filePath, typeof(List<OptFiles>));
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00011, filePath));
                Dispose();
                list = loadList;
                list[0].SupplementLoad(acFileMgr, new ACNewFileList(list[0]));
                list[1].SupplementLoad(acFileMgr, new ACDustFileList(list[1]));
                for (int i = 2; i < list.Count; i++)
                {
                    list[i].SupplementLoad(acFileMgr, newList(list[i]));
                    if (OptFiles.Category.Obsrv == list[i].Type)
                    {
                        ObserveInfo observeInfo = ResMgr.Params.ObserveInfoList.Find((info) => list[i].Identifier == info.OptFilesIdentifier);
                        if (observeInfo != null)
                        {
                            list[i].ObserveInfo = observeInfo;
                            observeInfo.OptFiles = list[i];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The dust list is saved without its files.
        /// </summary>
        public void Save()
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (i != 1) list[i].SupplementSave();
            }
            ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00012, filePath));
            ComFunc.SaveBinaryFile2(list, filePath, typeof(List<OptFiles>));
            ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00013, filePath));
        }

        public void ClearFile()
        {
            Dispose();
            list.Clear();
            delList.Clear();
            File.Delete(filePath);
        }

        /// <summary>
        /// Releases the lists from the manager's notices.
        /// </summary>
        public void Dispose()
        {
            foreach (OptFiles optFiles in list)
            {
                if (optFiles.List != null) optFiles.List.Dispose();
            }
            foreach (OptFiles optFiles in delList)
            {
                if (optFiles.List != null) optFiles.List.Dispose();
            }
        }

        /// <summary>
        /// The list class shows the category: DVD and watch lists have their own icons.
        /// </summary>
        private static ACOptFileList newList(OptFiles optFiles)
        {
            switch (optFiles.Type)
            {
                case OptFiles.Category.Dvd:
                    return new ACDVDFileList(optFiles);
                case OptFiles.Category.Obsrv:
                    return new ACObrsrvFileList(optFiles);
                default:
                    return new ACOptFileList(optFiles);
            }
        }
    }
}
