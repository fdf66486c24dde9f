using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;

namespace ACCom
{
    /// <summary>Common static helpers: folders and files, serialization, images and icons.</summary>
    public static class ComFunc
    {
        /// <summary>Corner of the destination image where DrawIconImage draws the icon.</summary>
        public enum IconPosition
        {
            LeftUp,
            LeftDown,
            RightUp,
            RightDown
        }

        /// <summary>
        /// Folder of the program's temporary files and folders. Initial names it after the
        /// application and empties it; Dispose deletes it.
        /// </summary>
        private static string tempFolderPath = Path.Combine(Path.GetTempPath(), "AssistCollector");

        /// <summary>The program's folder, without a trailing separator.</summary>
        public static string CurrentFolderPath
        {
            get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar); }
        }

        /// <summary>The system's program folder; empty where the system has none (Linux).</summary>
        public static string PrgramFilesPath
        {
            get { return Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles); }
        }

        public static void Initial(string aplName)
        {
            tempFolderPath = Path.Combine(Path.GetTempPath(), aplName);
            // Files left by a run that did not end normally are removed.
            if (Directory.Exists(tempFolderPath))
            {
                ForcedDeleteFolder(tempFolderPath);
            }
            MakeFolder(tempFolderPath);
        }

        public static void Dispose()
        {
            try
            {
                if (Directory.Exists(tempFolderPath))
                {
                    ForcedDeleteFolder(tempFolderPath);
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        /// <summary>
        /// Licence key check. The key algorithm is not part of these sources, so no key is
        /// accepted, the empty one included, and the program always runs as the trial version.
        /// </summary>
        public static bool ChkRandamValue(string key)
        {
            return false;
        }

        /// <summary>Files directly in the folder that match the pattern.</summary>
        public static FileInfo[] GetFileInfo(string folderPath, string searchPattern)
        {
            return GetFileInfo(folderPath, searchPattern, false);
        }

        public static FileInfo[] GetFileInfo(string folderPath, string searchPattern, bool includeSubFolders)
        {
            FileInfo[] files = new DirectoryInfo(folderPath).GetFiles(searchPattern,
                includeSubFolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
            // In name order, as Windows lists a folder (Linux lists it in no set order): an
            // archive's pages are shown in this order.
            Array.Sort(files, (x, y) => string.Compare(x.FullName, y.FullName, StringComparison.OrdinalIgnoreCase));
            return files;
        }

        /// <summary>Reads a file written by BinaryFormatter, resolving its types through binder.</summary>
        public static object LoadBinaryFile(string filePath, SerializationBinder binder)
        {
            using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Binder = binder;
                return formatter.Deserialize(fs);
            }
        }

        /// <summary>Reads a [DataContract] object written by SaveBinaryFile2 (binary XML).</summary>
        public static object LoadBinaryFile2(string filePath, Type type)
        {
            using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (XmlDictionaryReader reader = XmlDictionaryReader.CreateBinaryReader(fs, XmlDictionaryReaderQuotas.Max))
            {
                return new DataContractSerializer(type).ReadObject(reader);
            }
        }

        /// <summary>Writes a [DataContract] object as binary XML.</summary>
        public static void SaveBinaryFile2(object obj, string filePath, Type type)
        {
            using (FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None))
            using (XmlDictionaryWriter writer = XmlDictionaryWriter.CreateBinaryWriter(fs))
            {
                new DataContractSerializer(type).WriteObject(writer, obj);
            }
        }

        /// <summary>Deletes the files directly in the folder that match the pattern.</summary>
        public static void ClearFiles(string folderPath, string searchPattern)
        {
            if (!Directory.Exists(folderPath)) return;
            foreach (FileInfo fi in GetFileInfo(folderPath, searchPattern))
            {
                fi.Delete();
            }
        }

        /// <summary>Reads an XmlSerializer file; a missing file gives default(T).</summary>
        public static T ReadXML<T>(string filePath)
        {
            if (!File.Exists(filePath)) return default(T);
            using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(fs);
            }
        }

        public static void WriteXML<T>(T obj, string filePath)
        {
            using (FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                new XmlSerializer(typeof(T)).Serialize(fs, obj);
            }
        }

        /// <summary>The icon in the middle of a bitmap of the given size filled with bgColor.</summary>
        public static Bitmap IconToBitmap(Icon icon, int width, int height, Color bgColor)
        {
            using (Bitmap iconBmp = icon.ToBitmap())
            {
                return DrawThumbnail(iconBmp, width, height, bgColor);
            }
        }

        /// <summary>Creates the folder (and its parents) when it does not exist.</summary>
        public static void MakeFolder(string folderPath)
        {
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }
        }

        /// <summary>A new path in the program's temporary folder; no file is created there.</summary>
        public static string GetTempFileName()
        {
            MakeFolder(tempFolderPath);
            return Path.Combine(tempFolderPath, Guid.NewGuid().ToString("N") + ".tmp");
        }

        /// <summary>Creates a new empty folder in the program's temporary folder.</summary>
        public static string CreateTempFolder()
        {
            string path = Path.Combine(tempFolderPath, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// The image reduced to fit in width x height with its aspect ratio kept, centred on a
        /// background of bgColor. A smaller image keeps its size.
        /// </summary>
        public static Bitmap DrawThumbnail(Image srcImage, int width, int height, Color bgColor)
        {
            double scale = Math.Min(1.0, Math.Min((double)width / srcImage.Width, (double)height / srcImage.Height));
            return drawCentered(srcImage, width, height, bgColor, scale);
        }

        /// <summary>Draws the icon image at its own size in a corner of destImage.</summary>
        public static void DrawIconImage(Image destImage, Image iconImage, IconPosition position)
        {
            int x = (position == IconPosition.RightUp || position == IconPosition.RightDown) ? destImage.Width - iconImage.Width : 0;
            int y = (position == IconPosition.LeftDown || position == IconPosition.RightDown) ? destImage.Height - iconImage.Height : 0;
            using (Graphics g = Graphics.FromImage(destImage))
            {
                g.DrawImage(iconImage, x, y, iconImage.Width, iconImage.Height);
            }
        }

        /// <summary>
        /// A bitmap of the file's icon. Linux has no shell icons, so this draws a plain folder
        /// for a folder and a plain page for anything else, in the middle of bgColor.
        /// </summary>
        public static Bitmap GetIconBitmap(string filePath, int width, int height, Color bgColor)
        {
            Bitmap bmp = new Bitmap(width, height);
            int size = Math.Min(Math.Min(width, height), 32);
            int x = (width - size) / 2;
            int y = (height - size) / 2;
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(bgColor);
                if (Directory.Exists(filePath))
                {
                    Rectangle body = new Rectangle(x, y + size / 4, size - 1, size * 3 / 4 - 1);
                    g.FillRectangle(Brushes.Khaki, x, y + size / 8, size / 2, size / 4);
                    g.FillRectangle(Brushes.Gold, body);
                    g.DrawRectangle(Pens.DarkGoldenrod, body);
                }
                else
                {
                    Point[] page = {
                        new Point(x + size / 8, y), new Point(x + size * 5 / 8, y),
                        new Point(x + size * 7 / 8, y + size / 4), new Point(x + size * 7 / 8, y + size - 1),
                        new Point(x + size / 8, y + size - 1) };
                    g.FillPolygon(Brushes.White, page);
                    g.DrawPolygon(Pens.Gray, page);
                }
            }
            return bmp;
        }

        /// <summary>
        /// The shell icon of a path as SHGetFileInfo gives it; flag 0x1 (SHGFI_SMALLICON) asks
        /// for 16 x 16, otherwise 32 x 32. Drawn as GetIconBitmap does.
        /// </summary>
        public static Bitmap GetAppIconImage(string path, uint flags)
        {
            int size = (flags & 0x1u) != 0 ? 16 : 32;
            return GetIconBitmap(path, size, size, Color.Transparent);
        }

        public static Icon ConvBmpToIcon(Bitmap bmp)
        {
            return Icon.FromHandle(bmp.GetHicon());
        }

        /// <summary>
        /// The image enlarged or reduced to fit in width x height with its aspect ratio kept,
        /// centred on a background of bgColor.
        /// </summary>
        public static Bitmap AjustImageSize(Bitmap bmp, int width, int height, Color bgColor)
        {
            double scale = Math.Min((double)width / bmp.Width, (double)height / bmp.Height);
            return drawCentered(bmp, width, height, bgColor, scale);
        }

        private static Bitmap drawCentered(Image srcImage, int width, int height, Color bgColor, double scale)
        {
            int w = Math.Max(1, (int)Math.Round(srcImage.Width * scale));
            int h = Math.Max(1, (int)Math.Round(srcImage.Height * scale));
            Bitmap bmp = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(bgColor);
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(srcImage, (width - w) / 2, (height - h) / 2, w, h);
            }
            return bmp;
        }

        /// <summary>
        /// Sets the file's creation time. Where the file system keeps none (Mono on Linux reports
        /// the earlier of the change and write times), the write time is set instead, so the
        /// creation time read back is the one given.
        /// </summary>
        public static void ChangeFileCreationDate(string filePath, DateTime creationDate)
        {
            File.SetCreationTime(filePath, creationDate);
            if (File.GetCreationTime(filePath) != creationDate)
            {
                File.SetLastWriteTime(filePath, creationDate);
            }
        }

        /// <summary>Up to length bytes from position index; fewer when the file ends first.</summary>
        public static byte[] ReadFileData(FileStream fs, long index, long length)
        {
            byte[] data = new byte[length];
            fs.Seek(index, SeekOrigin.Begin);
            int total = 0;
            int read;
            while (total < data.Length && 0 < (read = fs.Read(data, total, data.Length - total)))
            {
                total += read;
            }
            if (total < data.Length)
            {
                Array.Resize(ref data, total);
            }
            return data;
        }

        /// <summary>Deletes the folder and everything in it, read-only files included.</summary>
        public static void ForcedDeleteFolder(string folderPath)
        {
            DirectoryInfo di = new DirectoryInfo(folderPath);
            foreach (FileInfo fi in di.GetFiles("*", SearchOption.AllDirectories))
            {
                fi.Attributes = FileAttributes.Normal;
            }
            di.Delete(true);
        }

        public static void CreateFolder(string folderPath)
        {
            Directory.CreateDirectory(folderPath);
        }

        /// <summary>Deletes an empty folder; a folder with contents gives an IOException.</summary>
        public static void DeleteFolder(string folderPath)
        {
            Directory.Delete(folderPath);
        }

        public static void MoveFolder(string srcPath, string destPath)
        {
            Directory.Move(srcPath, destPath);
        }

        /// <summary>Moves a file; with overwrite, an existing destination is deleted first.</summary>
        public static void ForcedMove(string srcPath, string destPath, bool overwrite)
        {
            if (overwrite && File.Exists(destPath) && string.Compare(srcPath, destPath, true) != 0)
            {
                File.Delete(destPath);
            }
            File.Move(srcPath, destPath);
        }

        /// <summary>
        /// True while another writer holds the file or its size still changes, checked up to
        /// retryCount times, waitMSec apart.
        /// </summary>
        public static bool IsDuringWriteFile(string filePath, int waitMSec, int retryCount)
        {
            for (int i = 0; i < retryCount; i++)
            {
                try
                {
                    long length;
                    using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.None))
                    {
                        length = fs.Length;
                    }
                    Thread.Sleep(waitMSec);
                    if (new FileInfo(filePath).Length == length)
                    {
                        return false;
                    }
                }
                catch (IOException)
                {
                    Thread.Sleep(waitMSec);
                }
            }
            return true;
        }

        /// <summary>
        /// Total size of the files in the folder and its subfolders, leaving out the files whose
        /// path matches one of the regular expressions in excludePatterns.
        /// </summary>
        public static long GetDirecotySize(string folderPath, string[] excludePatterns, CancellationToken token)
        {
            long size = 0;
            foreach (FileInfo fi in new DirectoryInfo(folderPath).EnumerateFiles("*", SearchOption.AllDirectories))
            {
                token.ThrowIfCancellationRequested();
                bool exclude = false;
                foreach (string pattern in excludePatterns)
                {
                    if (Regex.IsMatch(fi.FullName, pattern, RegexOptions.IgnoreCase))
                    {
                        exclude = true;
                        break;
                    }
                }
                if (!exclude) size += fi.Length;
            }
            return size;
        }

        /// <summary>
        /// True when folderPath1 is folderPath2 or lies inside it, so a folder cannot be moved
        /// into itself or into one of its own subfolders.
        /// </summary>
        public static bool IsDupulicateFolderPath(string folderPath1, string folderPath2)
        {
            string path1 = normalizeFolderPath(folderPath1);
            string path2 = normalizeFolderPath(folderPath2);
            return path1.StartsWith(path2, StringComparison.Ordinal);
        }

        private static string normalizeFolderPath(string folderPath)
        {
            string path = Path.GetFullPath(folderPath.Replace('\\', Path.DirectorySeparatorChar));
            return path.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// The path of a folder that does not exist yet in the parent folder: baseName, or
        /// "baseName (2)", "baseName (3)" and so on.
        /// </summary>
        public static string MakeNewFolderName(string parentFolderPath, string baseName)
        {
            string path = Path.Combine(parentFolderPath, baseName);
            for (int i = 2; Directory.Exists(path) || File.Exists(path); i++)
            {
                path = Path.Combine(parentFolderPath, baseName + " (" + i + ")");
            }
            return path;
        }

        /// <summary>True when the folder lies in the system's program folder.</summary>
        public static bool IsProgramFilesFolder(string folderPath)
        {
            string programFiles = PrgramFilesPath;
            if (string.IsNullOrEmpty(programFiles)) return false;
            return normalizeFolderPath(folderPath).StartsWith(normalizeFolderPath(programFiles), StringComparison.OrdinalIgnoreCase);
        }
    }
}
