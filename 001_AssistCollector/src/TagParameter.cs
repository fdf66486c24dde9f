using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace AssistCollector
{
    /// <summary>
    /// Expands the parameters written in tags for a given file, as WndInputTagLInes inserts them:
    /// "%FolderName%" becomes the name of the file's folder, and "%UpperFolderNames%&lt;base&gt;"
    /// makes one tag for each folder between the base folder and the file. For
    /// C:\base\a\b\x.jpg, "%FolderName%" gives "b" and "%UpperFolderNames%&lt;C:\base&gt;" gives
    /// "a" and "b".
    /// </summary>
    public static class TagParameter
    {
        private const string FolderName = "%FolderName%";
        private static Regex upperFolderNames = new Regex("%UpperFolderNames%<([^>]*)>");

        public static string[] Expansion(ACFile acFile, string[] tagLines)
        {
            string folderPath = Path.GetDirectoryName(acFile.FullPath);
            List<string> newTagLines = new List<string>();
            foreach (string tagLine in tagLines)
            {
                string tag = tagLine.Replace(FolderName, Path.GetFileName(folderPath));
                Match match = upperFolderNames.Match(tag);
                if (!match.Success)
                {
                    newTagLines.Add(tag);
                    continue;
                }
                // A file outside the base folder has no folders below it, so the line gives no
                // tag.
                string basePath = match.Groups[1].Value.TrimEnd('\\', '/');
                if (!folderPath.StartsWith(basePath, StringComparison.CurrentCultureIgnoreCase)
                    || (folderPath.Length > basePath.Length && folderPath[basePath.Length] != '\\' && folderPath[basePath.Length] != '/'))
                {
                    continue;
                }
                string[] folderNames = folderPath.Substring(basePath.Length).Split(new char[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string folderName in folderNames)
                {
                    newTagLines.Add(tag.Substring(0, match.Index) + folderName + tag.Substring(match.Index + match.Length));
                }
            }
            return newTagLines.ToArray();
        }
    }
}
