/*
 * Describes the configured external decompression programs, pairing each lowercased extension with
 * a program path and a command template. The list finds the entry to use for an extension and can
 * be built from parallel semicolon-separated strings, one value per entry in each.
 * GetDeCompArgument turns the template into argument text by replacing the two placeholders with
 * quoted paths.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace AssistCollector
{
    [Serializable]
    public class CompressFormatInfo
    {
        private static string DispTargetFilePath = "%Target-FilePath%";
        private static string DispOutputFolderPath = "%Output-FolderPath%";
        private static string targetFilePath = DispTargetFilePath.ToLower();
        private static string outputFolderPath = DispOutputFolderPath.ToLower();

        public bool IsEnabled { get; set; }
        public string SettingName { get; set; }
        public string FormatName { get; set; }
        public string Extension { get; set; }
        public string ProgramPath { get; set; }
        public string DeCompCmd { get; set; }

        public CompressFormatInfo() {}

        public CompressFormatInfo(bool isEnabled, string settingName, string formatName, string extension, string programPath, string deCompCmd)
        {
            IsEnabled = isEnabled;
            SettingName = settingName;
            FormatName = formatName;
            // Only this constructor lowercases Extension, and a null extension throws here.
            // Setting the property directly stores the value as given.
            Extension = extension.ToLower();
            ProgramPath = programPath;
            DeCompCmd = deCompCmd;
        }

        public string GetDeCompArgument(string targetPath, string outputFolder)
        {
            // Lowercasing the whole template lets the placeholders match in any letter case; the
            // rest of the command is lowercased too, while the inserted paths keep their case. For
            // example, "x %Target-FilePath% -o%Output-FolderPath%" with C:\A.zip and C:\Tmp
            // becomes x "C:\A.zip" -o"C:\Tmp".
            var sb = new StringBuilder(DeCompCmd.ToLower());

            sb.Replace(targetFilePath, "\"" + targetPath + "\"");
            sb.Replace(outputFolderPath, "\"" + outputFolder + "\"");

            return sb.ToString();
        }
    }

    [Serializable]
    public class CompressFormatInfoList : List<CompressFormatInfo>  
    {
        public CompressFormatInfoList() { }

        public CompressFormatInfoList(string enableList, string nameList, string formatList, string extList, string pathList, string deCompList)
        {
            var enableArr = enableList.Split(';');
            var nameArr = nameList.Split(';');
            var formatArr = formatList.Split(';');
            var extArr = extList.Split(';');
            var pathArr = pathList.Split(';');
            var deCompArr = deCompList.Split(';');

            // extList sets the entry count, and a shorter name, format, path or command list
            // throws IndexOutOfRangeException.
            for (int i = 0; i < extArr.Length; i++)
            {
                var isEnabled = false;
                var extension = extArr[i];
                var name = nameArr[i];
                var format = formatArr[i];
                var path = pathArr[i];
                var deComp = deCompArr[i];

                // Convert.ToBoolean accepts "true" or "false" in any case. Other text, or a
                // missing value in a short enable list, throws inside the try, so the entry is
                // disabled.
                try { isEnabled = Convert.ToBoolean(enableArr[i]); }
                catch { isEnabled = false; }

                var cip = new CompressFormatInfo(isEnabled, name, format, extension, path, deComp);
                Add(cip);
            }
        }

        public CompressFormatInfoList(string enableList, string formatList, string extList, string pathList, string deCompList)
        {
            var enableArr = enableList.Split(';');
            var formatArr = formatList.Split(';');
            var extArr = extList.Split(';');
            var pathArr = pathList.Split(';');
            var deCompArr = deCompList.Split(';');

            for (int i = 0; i < extArr.Length; i++)
            {
                var isEnabled = false;
                var extension = extArr[i];
                // The setting name drops the first character of the extension and uppercases the
                // rest, so ".7z" gives "7Z"; an extension of one character or less gives an empty
                // name.
                var setName = extArr[i].Length <= 1 ? "" : extArr[i].Substring(1).ToUpper();
                var format = formatArr[i];
                var path = pathArr[i];
                var deComp = deCompArr[i];

                try { isEnabled = Convert.ToBoolean(enableArr[i]); }
                catch { isEnabled = false; }

                var cip = new CompressFormatInfo(isEnabled, setName, format, extension, path, deComp);
                Add(cip);
            }
        }

        public CompressFormatInfo GetFormatInfo(string extension)
        {
            // Returns the first match in list order, so a later entry with the same extension is
            // never chosen. The comparison is ordinal and case-sensitive.
            for (int i=0; i<Count; i++)
            {
                if (this[i].IsEnabled && 
                    string.Equals(this[i].Extension, extension) &&
                    this[i].DeCompCmd != null && 0 < this[i].DeCompCmd.Length)
                {
                    return this[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Hides List.AddRange and adds copies made through the constructor, so the stored entries
        /// are separate objects with lowercased extensions. A call through a
        /// List&lt;CompressFormatInfo&gt; reference reaches the base method instead and adds the
        /// originals.
        /// </summary>
        public void AddRange(IEnumerable<CompressFormatInfo> collection)
        {
            foreach (var cip in collection)
            {
                var newCompressFormatInfo = new CompressFormatInfo(cip.IsEnabled, cip.SettingName, cip.FormatName, cip.Extension, cip.ProgramPath, cip.DeCompCmd);
                this.Add(newCompressFormatInfo);
            }
        }
    }
}
