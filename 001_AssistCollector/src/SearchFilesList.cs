using System;
using System.Collections.Generic;
using System.IO;
using ACCom;

namespace AssistCollector
{
    /// <summary>
    /// All saved searches (ResMgr.SearchFilesList), saved in the data folder.
    /// </summary>
    public class SearchFilesList : IDisposable
    {
        static string fileName = "\\ACD6000000.dat";
        string filePath;

        private List<SearchFiles> list;
        /// <summary>
        /// Removed searches are kept while the program runs, so an undo can restore them.
        /// </summary>
        private List<SearchFiles> delList;
        private ACFileMgr acFileMgr;

        public int Count
        {
            get { return list.Count; }
        }

        public SearchFiles this[int index]
        {
            get { return list[index]; }
        }

        /// <summary>
        /// acFileMgr may be null when the searches are only built and saved (data migration).
        /// </summary>
        public SearchFilesList(string folderPath, ACFileMgr acFileMgr, bool initial)
        {
            filePath = folderPath + fileName;
            // With initial set, any saved file is deleted first, so Load starts with no search.
            if (initial) File.Delete(filePath);
            list = new List<SearchFiles>();
            delList = new List<SearchFiles>();
            this.acFileMgr = acFileMgr;
        }

        /// <summary>
        /// Null for an unknown identifier.
        /// </summary>
        public SearchFiles Get(long identifier)
        {
            return list.Find((searchFiles) => identifier == searchFiles.Identifier);
        }

        /// <summary>
        /// The new search's list follows the manager's changes but is left empty; the caller
        /// fills it.
        /// </summary>
        public SearchFiles CreateNewSearchFiles(string name, string memo, ACFileFilterCond cond)
        {
            SearchFiles searchFiles = new SearchFiles(name, memo, cond);
            searchFiles.List = new ACSearchFilesList(searchFiles, cond);
            searchFiles.List.RegistACFileChangeEvent(acFileMgr);
            list.Add(searchFiles);
            return searchFiles;
        }

        /// <summary>
        /// A removed search moves to delList with its list, so ReAddSearchFiles can restore it.
        /// </summary>
        public bool Remove(long identifier)
        {
            SearchFiles searchFiles = Get(identifier);
            if (searchFiles == null)
            {
                return false;
            }
            list.Remove(searchFiles);
            delList.Add(searchFiles);
            return true;
        }

        public bool ReAddSearchFiles(long identifier)
        {
            SearchFiles searchFiles = delList.Find((deleted) => identifier == deleted.Identifier);
            if (searchFiles == null)
            {
                return false;
            }
            delList.Remove(searchFiles);
            list.Add(searchFiles);
            return true;
        }

        public void Add(SearchFiles searchFiles)
        {
            list.Add(searchFiles);
        }

        public void Load()
        {
            if (File.Exists(filePath))
            {
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00010, filePath));
                list = (List<SearchFiles>)ComFunc.LoadBinaryFile2(filePath, typeof(List<SearchFiles>));
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00011, filePath));
                foreach (SearchFiles searchFiles in list)
                {
                    searchFiles.SupplementLoad(acFileMgr);
                }
            }
        }

        public void Save()
        {
            ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00012, filePath));
            ComFunc.SaveBinaryFile2(list, filePath, typeof(List<SearchFiles>));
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
            foreach (SearchFiles searchFiles in list)
            {
                if (searchFiles.List != null) searchFiles.List.Dispose();
            }
            foreach (SearchFiles searchFiles in delList)
            {
                if (searchFiles.List != null) searchFiles.List.Dispose();
            }
        }
    }
}
