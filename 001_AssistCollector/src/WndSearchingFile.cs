/*
 * A modal dialog that runs a folder scan on a background task while showing the folder path and a
 * stop button, then closes itself. The public methods each build a find delegate and pass it to
 * searchFiles, which stores it in the dialog and calls ShowDialog. OnShown starts the task, and
 * its continuation records any exception and posts Close back to the UI thread. Once ShowDialog
 * returns, searchFiles rethrows the error on the caller's thread, or returns null if Stop was
 * pressed. Stop sets a volatile flag that enumFolders checks before each folder, so a scan ends at
 * the next folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// ファイル検索中ダイアログ。検索の間だけ表示し、終わると自分で閉じる。
    /// 中断されたときの検索結果は null
    /// </summary>
    public class WndSearchingFile : Form
    {
        private Label lblMessage;
        private Button btnStop;

        /// <summary>
        /// Assigned by searchFiles before ShowDialog and run on the task pool thread in OnShown.
        /// </summary>
        private Action search;
        /// <summary>
        /// The first inner exception of a faulted task, read after ShowDialog returns.
        /// </summary>
        private Exception error;
        /// <summary>
        /// Volatile because the UI thread writes it and the worker thread reads it.
        /// </summary>
        private volatile bool cancel;

        private WndSearchingFile(string folderPath, string message)
        {
            Text = ResMgr.ACAplName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            // Without a control box the user cannot close the dialog; it closes only through the
            // continuation in OnShown.
            ControlBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(400, 100);

            lblMessage = new Label();
            // A null message falls back to M00509; the folder path goes on a second line and is
            // cut with an ellipsis if too long.
            lblMessage.Text = (message != null ? message : ResMgr.Msgs.M00509) + "\n" + folderPath;
            lblMessage.AutoEllipsis = true;
            lblMessage.SetBounds(12, 12, 376, 44);

            btnStop = new Button();
            btnStop.Text = ResMgr.Msgs.M0050B;
            btnStop.SetBounds(298, 64, 90, 26);
            btnStop.Click += new EventHandler(btnStop_Click);

            Controls.AddRange(new Control[] { lblMessage, btnStop });
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // The continuation runs whether the task succeeded or faulted; InnerException unwraps
            // the AggregateException, and BeginInvoke moves Close onto the UI thread.
            Task.Factory.StartNew(search).ContinueWith((task) =>
            {
                if (task.Exception != null)
                {
                    error = task.Exception.InnerException;
                }
                BeginInvoke(new Action(Close));
            });
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            // The running scan is not interrupted; it stops when enumFolders next checks the flag,
            // and disabling the button prevents repeated clicks.
            cancel = true;
            btnStop.Enabled = false;
        }

        /// <summary>
        /// フォルダ内の対象ファイルを取得する
        /// </summary>
        /// <param name="extensions">対象の拡張子（";" 区切り、"*" は全て）</param>
        /// <param name="exceptionFolderRegexArray">除外するフォルダのフルパス</param>
        /// <param name="exceptionFileRegexArray">除外するファイル名</param>
        /// <param name="message">表示するメッセージ（null なら「検索中」）</param>
        /// <returns>中断されたら null</returns>
        public static List<FileInfo> GetAcceptableFilePath(string folderPath, string extensions, Regex[] exceptionFolderRegexArray, Regex[] exceptionFileRegexArray, bool includeSubFolders, string message)
        {
            // Parsed once on the caller's thread; null means every extension is accepted.
            string[] exts = splitExtensions(extensions);
            return searchFiles(folderPath, message, (wnd) =>
            {
                List<FileInfo> fileList = new List<FileInfo>();
                foreach (DirectoryInfo dir in enumFolders(wnd, new DirectoryInfo(folderPath), exceptionFolderRegexArray, includeSubFolders))
                {
                    FileInfo[] files;
                    try
                    {
                        // A folder whose files cannot be read is skipped, while its subfolders are
                        // still visited.
                        files = dir.GetFiles();
                    }
                    catch (UnauthorizedAccessException)
                    {
                        continue;
                    }
                    // Files are sorted by name, ignoring case, so results follow folder order and
                    // then file name.
                    Array.Sort(files, (x, y) => string.Compare(x.Name, y.Name, true));
                    foreach (FileInfo fileInfo in files)
                    {
                        if (isAcceptable(fileInfo.Name, exts, exceptionFileRegexArray))
                        {
                            fileList.Add(fileInfo);
                        }
                    }
                }
                return fileList;
            });
        }

        /// <summary>
        /// フォルダ内の登録済みファイルをACFileとして取得する（ファイルが見つからなくなった登録も含む）
        /// </summary>
        /// <returns>中断されたら null</returns>
        public static List<ACFile> GetAcceptableACFile(string folderPath, string extensions, Regex[] exceptionFolderRegexArray, Regex[] exceptionFileRegexArray, bool includeSubFolders, string message)
        {
            string[] exts = splitExtensions(extensions);
            return searchFiles(folderPath, message, (wnd) =>
            {
                List<ACFile> fileList = new List<ACFile>();
                foreach (DirectoryInfo dir in enumFolders(wnd, new DirectoryInfo(folderPath), exceptionFolderRegexArray, includeSubFolders))
                {
                    // Only folders the file manager knows and that have a list contribute entries;
                    // matching is on the registered name, so registrations whose files are gone
                    // are included.
                    ACFolderNode node = ResMgr.ACFileMgr.GetFolderNodeAccesor(dir.FullName) as ACFolderNode;
                    if (node == null || node.List == null)
                    {
                        continue;
                    }
                    foreach (ACFile acFile in node.List.ToArray())
                    {
                        if (isAcceptable(acFile.Name, exts, exceptionFileRegexArray))
                        {
                            fileList.Add(acFile);
                        }
                    }
                }
                return fileList;
            });
        }

        /// <summary>
        /// 検索中ダイアログを表示している間に検索を行う
        /// </summary>
        private static List<T> searchFiles<T>(string folderPath, string message, Func<WndSearchingFile, List<T>> find)
        {
            using (WndSearchingFile wnd = new WndSearchingFile(folderPath, message))
            {
                List<T> found = null;
                // found is captured by the lambda, written on the worker thread and read here
                // after ShowDialog returns.
                wnd.search = () => { found = find(wnd); };
                wnd.ShowDialog();
                if (wnd.error != null)
                {
                    throw wnd.error;
                }
                // After a stop, any partial results are discarded and null is returned.
                return wnd.cancel ? null : found;
            }
        }

        /// <summary>
        /// 除外フォルダを除いて、フォルダ（とサブフォルダ）を名前順に列挙する
        /// </summary>
        private static IEnumerable<DirectoryInfo> enumFolders(WndSearchingFile wnd, DirectoryInfo dir, Regex[] exceptionFolderRegexArray, bool includeSubFolders)
        {
            // Exclusion regexes are matched against the full path; an excluded folder yields
            // nothing and is not descended into, so its whole subtree is pruned.
            if (wnd.cancel || isMatch(exceptionFolderRegexArray, dir.FullName))
            {
                yield break;
            }
            yield return dir;

            if (includeSubFolders)
            {
                DirectoryInfo[] subDirs;
                try
                {
                    // If a folder's subfolders cannot be listed, the folder itself has already
                    // been yielded but none of its children are.
                    subDirs = dir.GetDirectories();
                }
                catch (UnauthorizedAccessException)
                {
                    yield break;
                }
                Array.Sort(subDirs, (x, y) => string.Compare(x.Name, y.Name, true));
                foreach (DirectoryInfo subDir in subDirs)
                {
                    // Depth-first recursion: each folder comes before its children, and siblings
                    // come in case-insensitive name order.
                    foreach (DirectoryInfo found in enumFolders(wnd, subDir, exceptionFolderRegexArray, includeSubFolders))
                    {
                        yield return found;
                    }
                }
            }
        }

        /// <summary>
        /// "jpg;png"、"*.jpg" などを小文字の拡張子（ドットなし）の配列にする。"*" を含めば null（全て）
        /// </summary>
        private static string[] splitExtensions(string extensions)
        {
            List<string> extList = new List<string>();
            // For example "*.JPG; png" becomes "*.jpg" and "png", then "jpg" and "png"; an entry
            // "." trims to "" and matches files with no extension; an empty string gives an empty
            // array, which accepts no file.
            foreach (string ext in extensions.ToLower().Split(new char[] { ';', ',', ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string name = ext.Trim();
                if (name == "*" || name == "*.*")
                {
                    return null;
                }
                extList.Add(name.TrimStart('*').TrimStart('.'));
            }
            return extList.ToArray();
        }

        private static bool isAcceptable(string fileName, string[] exts, Regex[] exceptionFileRegexArray)
        {
            if (isMatch(exceptionFileRegexArray, fileName))
            {
                return false;
            }
            // The extension is compared without its dot and in lower case, so "a.JPG" is checked
            // as "jpg".
            return exts == null || 0 <= Array.IndexOf(exts, Path.GetExtension(fileName).TrimStart('.').ToLower());
        }

        private static bool isMatch(Regex[] regexArray, string name)
        {
            // A null array excludes nothing.
            if (regexArray != null)
            {
                foreach (Regex regex in regexArray)
                {
                    if (regex.IsMatch(name))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
