using System;
using System.Collections.Generic;

namespace AssistCollector
{
    /// <summary>
    /// All OptFiles lists (ResMgr.OptFilesList), saved in the data folder.
    /// </summary>
    public class OptFilesList : IDisposable
    {
        public int Count
        {
            get { throw new NotImplementedException(); }
        }

        public OptFiles this[int index]
        {
            get { throw new NotImplementedException(); }
        }

        public OptFiles NewList
        {
            get { throw new NotImplementedException(); }
        }

        public OptFiles DustList
        {
            get { throw new NotImplementedException(); }
        }

        public OptFilesList(string folderPath, ACFileMgr acFileMgr, bool initial)
        {
            throw new NotImplementedException();
        }

        public OptFiles Get(long identifier)
        {
            throw new NotImplementedException();
        }

        public OptFiles CreateNewOptFiles(string name, string memo, OptFiles.Category category)
        {
            throw new NotImplementedException();
        }

        public bool Remove(long identifier)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<OptFiles> Enum(OptFiles.Category category)
        {
            throw new NotImplementedException();
        }

        public void AddRange(OptFiles[] optFilesArray)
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
