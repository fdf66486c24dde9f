using System;
using System.Collections.Generic;
using ACThumbCom;

namespace AssistCollector
{
    /// <summary>
    /// Image features of the registered files, for finding similar images (ResMgr.SimilarInfoList).
    /// </summary>
    public class SimilarDataList
    {
        public SimilarDataList(string folderPath, bool initial)
        {
            throw new NotImplementedException();
        }

        public void Regist(int fileId, SimilarInfo info)
        {
            throw new NotImplementedException();
        }

        public void Delete(int fileId, SimilarInfo info)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Ids of the files whose image is similar to imgData within threshold.
        /// </summary>
        public List<int> GetSimilarData(ImageData imgData, int threshold)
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
    }
}
