using System;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Threading;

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

        public static string CurrentFolderPath
        {
            get { throw new NotImplementedException(); }
        }

        public static string PrgramFilesPath
        {
            get { throw new NotImplementedException(); }
        }

        public static void Initial(string aplName)
        {
            throw new NotImplementedException();
        }

        public static void Dispose()
        {
            throw new NotImplementedException();
        }

        /// <summary>Licence key check. Placeholder only.</summary>
        public static bool ChkRandamValue(string key)
        {
            throw new NotImplementedException();
        }

        public static FileInfo[] GetFileInfo(string folderPath, string searchPattern)
        {
            throw new NotImplementedException();
        }

        public static FileInfo[] GetFileInfo(string folderPath, string searchPattern, bool includeSubFolders)
        {
            throw new NotImplementedException();
        }

        public static object LoadBinaryFile(string filePath, SerializationBinder binder)
        {
            throw new NotImplementedException();
        }

        public static object LoadBinaryFile2(string filePath, Type type)
        {
            throw new NotImplementedException();
        }

        public static void SaveBinaryFile2(object obj, string filePath, Type type)
        {
            throw new NotImplementedException();
        }

        public static void ClearFiles(string folderPath, string searchPattern)
        {
            throw new NotImplementedException();
        }

        public static T ReadXML<T>(string filePath)
        {
            throw new NotImplementedException();
        }

        public static void WriteXML<T>(T obj, string filePath)
        {
            throw new NotImplementedException();
        }

        public static Bitmap IconToBitmap(Icon icon, int width, int height, Color bgColor)
        {
            throw new NotImplementedException();
        }

        public static void MakeFolder(string folderPath)
        {
            throw new NotImplementedException();
        }

        public static string GetTempFileName()
        {
            throw new NotImplementedException();
        }

        public static string CreateTempFolder()
        {
            throw new NotImplementedException();
        }

        public static Bitmap DrawThumbnail(Image srcImage, int width, int height, Color bgColor)
        {
            throw new NotImplementedException();
        }

        public static void DrawIconImage(Image destImage, Image iconImage, IconPosition position)
        {
            throw new NotImplementedException();
        }

        public static Bitmap GetIconBitmap(string filePath, int width, int height, Color bgColor)
        {
            throw new NotImplementedException();
        }

        public static Bitmap GetAppIconImage(string path, uint flags)
        {
            throw new NotImplementedException();
        }

        public static Icon ConvBmpToIcon(Bitmap bmp)
        {
            throw new NotImplementedException();
        }

        public static Bitmap AjustImageSize(Bitmap bmp, int width, int height, Color bgColor)
        {
            throw new NotImplementedException();
        }

        public static void ChangeFileCreationDate(string filePath, DateTime creationDate)
        {
            throw new NotImplementedException();
        }

        public static byte[] ReadFileData(FileStream fs, long index, long length)
        {
            throw new NotImplementedException();
        }

        public static void ForcedDeleteFolder(string folderPath)
        {
            throw new NotImplementedException();
        }

        public static void CreateFolder(string folderPath)
        {
            throw new NotImplementedException();
        }

        public static void DeleteFolder(string folderPath)
        {
            throw new NotImplementedException();
        }

        public static void MoveFolder(string srcPath, string destPath)
        {
            throw new NotImplementedException();
        }

        public static void ForcedMove(string srcPath, string destPath, bool overwrite)
        {
            throw new NotImplementedException();
        }

        public static bool IsDuringWriteFile(string filePath, int waitMSec, int retryCount)
        {
            throw new NotImplementedException();
        }

        public static long GetDirecotySize(string folderPath, string[] excludePatterns, CancellationToken token)
        {
            throw new NotImplementedException();
        }

        public static bool IsDupulicateFolderPath(string folderPath1, string folderPath2)
        {
            throw new NotImplementedException();
        }

        public static string MakeNewFolderName(string parentFolderPath, string baseName)
        {
            throw new NotImplementedException();
        }

        public static bool IsProgramFilesFolder(string folderPath)
        {
            throw new NotImplementedException();
        }
    }
}
