using System;
using System.Collections.Generic;

namespace AssistCollector
{
    /// <summary>
    /// One video format: its name, its extension (lower case, with the dot) and whether files
    /// with that extension are handled as video.
    /// </summary>
    [Serializable]
    public class VideoFormatInfo
    {
        public bool IsEnabled { get; set; }
        public string FormatName { get; set; }
        public string Extension { get; set; }

        public VideoFormatInfo() { }

        public VideoFormatInfo(bool isEnabled, string formatName, string extension)
        {
            IsEnabled = isEnabled;
            FormatName = formatName;
            Extension = extension.ToLower();
        }
    }

    /// <summary>
    /// The video formats and whether each is enabled; stored in ACParams (XML).
    /// </summary>
    [Serializable]
    public class VideoFormatInfoList : List<VideoFormatInfo>
    {
        public VideoFormatInfoList() { }

        /// <summary>
        /// The three lists are parallel and separated by ';'. The extension list sets the count,
        /// as in CompressFormatInfoList.
        /// </summary>
        public VideoFormatInfoList(string formatNameList, string extList, string enableList)
        {
            var nameArr = formatNameList.Split(';');
            var extArr = extList.Split(';');
            var enableArr = enableList.Split(';');

            for (int i = 0; i < extArr.Length; i++)
            {
                var isEnabled = false;
                try { isEnabled = Convert.ToBoolean(enableArr[i]); }
                catch { isEnabled = false; }

                Add(new VideoFormatInfo(isEnabled, nameArr[i], extArr[i]));
            }
        }

        /// <summary>
        /// Built from the old settings: the extensions the preview supported and, by position,
        /// whether thumbnails were made for them. The format name is the extension without its
        /// dot, upper-cased, for example ".mpg" gives "MPG".
        /// </summary>
        public VideoFormatInfoList(string previewSupportFormat, string thumbnailSupportFormat)
        {
            var extArr = previewSupportFormat.Split(';');
            var enableArr = thumbnailSupportFormat.Split(';');

            for (int i = 0; i < extArr.Length; i++)
            {
                var isEnabled = false;
                var name = extArr[i].Length <= 1 ? "" : extArr[i].Substring(1).ToUpper();
                try { isEnabled = Convert.ToBoolean(enableArr[i]); }
                catch { isEnabled = false; }

                Add(new VideoFormatInfo(isEnabled, name, extArr[i]));
            }
        }

        /// <summary>
        /// The first enabled entry with this extension (lower case, with the dot), or null.
        /// </summary>
        public VideoFormatInfo GetFormatInfo(string extension)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].IsEnabled && string.Equals(this[i].Extension, extension))
                {
                    return this[i];
                }
            }
            return null;
        }
    }
}
