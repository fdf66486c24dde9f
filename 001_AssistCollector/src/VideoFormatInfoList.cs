using System;

namespace AssistCollector
{
    /// <summary>
    /// The video formats and whether each is enabled; stored in ACParams (XML).
    /// </summary>
    [Serializable]
    public class VideoFormatInfoList
    {
        public VideoFormatInfoList() { }

        /// <summary>
        /// The three lists are parallel and separated by ';'.
        /// </summary>
        public VideoFormatInfoList(string formatNameList, string extList, string enableList)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Built from the old settings' preview and thumbnail format lists.
        /// </summary>
        public VideoFormatInfoList(string previewSupportFormat, string thumbnailSupportFormat)
        {
            throw new NotImplementedException();
        }
    }
}
