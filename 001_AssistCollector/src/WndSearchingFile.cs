using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// ファイル検索中ダイアログ
    /// </summary>
    public class WndSearchingFile : Form
    {
        /// <summary>
        /// フォルダ内の対象ファイルを取得する
        /// </summary>
        public static List<FileInfo> GetAcceptableFilePath(string folderPath, string extensions, Regex[] exceptionFolderRegexArray, Regex[] exceptionFileRegexArray, bool includeSubFolders, string message)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// フォルダ内の対象ファイルをACFileとして取得する
        /// </summary>
        public static List<ACFile> GetAcceptableACFile(string folderPath, string extensions, Regex[] exceptionFolderRegexArray, Regex[] exceptionFileRegexArray, bool includeSubFolders, string message)
        {
            throw new NotImplementedException();
        }
    }
}
