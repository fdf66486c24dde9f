using System;

namespace AssistCollector
{
    [Serializable]
    public class WatchFileInfo
    {
        /// <summary>File name to be displayed in Explorer Monitor Settings Screen</summary>
        public string DisplayName { get; set; }

        /// <summary>Extension character string of file (delimiter is ";")</summary>
        public string Extension { get; set; }

        /// <summary>Threshold of file size to determine transfer</summary>
        public int LowerLimitSize { get; set; }

        public WatchFileInfo() { }

        public WatchFileInfo(string name, string ext, int size)
        {
            this.DisplayName = name;
            this.Extension = ext;
            this.LowerLimitSize = size;
        }

        /// <summary>
        /// Copy constructor, so a settings screen can edit a copy without changing the original.
        /// </summary>
        public WatchFileInfo(WatchFileInfo org)
        {
            this.DisplayName = org.DisplayName;
            this.Extension = org.Extension;
            this.LowerLimitSize = org.LowerLimitSize;
        }
        
        /// <summary>Get each extension character string with array</summary>
        /// <returns>Array storing extension character string</returns>
        public string[] GetExtensionArray()
        {
            // "JPG;Png" gives {"jpg","png"}. An empty string gives one empty element, and "*"
            // matches any file.
            return this.Extension.ToLower().Split(new char[] { ';' });
        }
    }
}
