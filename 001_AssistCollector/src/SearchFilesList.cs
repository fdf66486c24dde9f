using System;

namespace AssistCollector
{
    /// <summary>
    /// All saved searches (ResMgr.SearchFilesList), saved in the data folder.
    /// </summary>
    public class SearchFilesList : IDisposable
    {
        public int Count
        {
            get { throw new NotImplementedException(); }
        }

        public SearchFilesList(string folderPath, ACFileMgr acFileMgr, bool initial)
        {
            throw new NotImplementedException();
        }

        public SearchFiles Get(long identifier)
        {
            throw new NotImplementedException();
        }

        public SearchFiles CreateNewSearchFiles(string name, string memo, ACFileFilterCond cond)
        {
            throw new NotImplementedException();
        }

        public bool Remove(long identifier)
        {
            throw new NotImplementedException();
        }

        public void Add(SearchFiles searchFiles)
        {
            throw new NotImplementedException();
        }

        public void Load()
        {
            throw new NotImplementedException();
        }

        public void Save()
        {
            throw new NotImplementedException();
        }

        public void ClearFile()
        {
            throw new NotImplementedException();
        }

        public void Dispose()
        {
            throw new NotImplementedException();
        }
    }
}
