using System;
using System.Collections.Generic;
using System.IO;
using ACCom;
using ACThumbCom;

namespace AssistCollector
{
    /// <summary>
    /// Image features of the registered files, for finding similar images (ResMgr.SimilarInfoList).
    /// Only the histogram of the whole image (ImageData.Total) is kept per file id, for a first
    /// rough search; the caller then compares the areas of each candidate with
    /// ImageData.IsAreaMatch on the file's full SimilarInfo.
    /// </summary>
    public class SimilarDataList
    {
        static string fileName = "\\ACD9000000.dat";
        string filePath;

        /// <summary>
        /// File id to the bin values of ImageData.Total.
        /// </summary>
        private Dictionary<int, int[]> totalList;
        private object lockObj = new object();

        public SimilarDataList(string folderPath, bool initial)
        {
            filePath = folderPath + fileName;
            // With initial set, any saved file is deleted first, so Load starts empty.
            if (initial) File.Delete(filePath);
            totalList = new Dictionary<int, int[]>();
        }

        /// <summary>
        /// Registering a file again replaces its earlier data.
        /// </summary>
        public void Regist(int fileId, SimilarInfo info)
        {
            int[] total = new int[info.ImgData.Total.Length];
            for (int i = 0; i < total.Length; i++)
            {
                total[i] = info.ImgData.Total[i].Value;
            }
            lock (lockObj)
            {
                totalList[fileId] = total;
            }
        }

        /// <summary>
        /// The file's data is removed by id; info may be null (a file without similar data).
        /// </summary>
        public void Delete(int fileId, SimilarInfo info)
        {
            lock (lockObj)
            {
                totalList.Remove(fileId);
            }
        }

        /// <summary>
        /// Ids of the files whose image is similar to imgData within threshold: the whole-image
        /// histograms share at least threshold percent, the rule ImageData.IsAreaMatch applies to
        /// each area. The ids are in ascending order.
        /// </summary>
        public List<int> GetSimilarData(ImageData imgData, int threshold)
        {
            List<int> result = new List<int>();
            lock (lockObj)
            {
                foreach (KeyValuePair<int, int[]> data in totalList)
                {
                    int common = 0;
                    for (int i = 0; i < data.Value.Length; i++)
                    {
                        common += Math.Min(data.Value[i], imgData.Total[i].Value);
                    }
                    // The bins of a histogram add up to about 10000.
                    if (threshold * 10000 <= common * 100)
                    {
                        result.Add(data.Key);
                    }
                }
            }
            result.Sort();
            return result;
        }

        public void Load()
        {
            if (File.Exists(filePath))
            {
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00010, filePath));
                totalList = (Dictionary<int, int[]>)ComFunc.LoadBinaryFile2(filePath, typeof(Dictionary<int, int[]>));
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00011, filePath));
            }
        }

        public void Save()
        {
            ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00012, filePath));
            lock (lockObj)
            {
                ComFunc.SaveBinaryFile2(totalList, filePath, typeof(Dictionary<int, int[]>));
            }
            ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00013, filePath));
        }
    }
}
