using System;
using System.Collections.Generic;

namespace AssistCollector
{
    /// <summary>
    /// Tag index of ACFileMgr: the files of each tag.
    /// </summary>
    public class TagFilesList : IDisposable
    {
        public TagFilesList(string folderPath, ACFileMgr acFileMgr, bool initial)
        {
            throw new NotImplementedException();
        }

        public List<string> SearchEtcTags(string[] tagArray)
        {
            throw new NotImplementedException();
        }

        public ACFile[] GetList(string[] tagLines, FilterTagSign sign)
        {
            throw new NotImplementedException();
        }

        public TagFiles GetTagFiles(string tag)
        {
            throw new NotImplementedException();
        }

        public void Repair(List<ACFile> fileIdList)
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

        public void Dispose()
        {
            throw new NotImplementedException();
        }
    }
}
