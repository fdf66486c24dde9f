using System;
using System.IO;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;

namespace SharpZipWrapper
{
    /// <summary>Reads the entries of a zip file one by one and extracts them.</summary>
    public class ZipFile : IDisposable
    {
        private ICSharpCode.SharpZipLib.Zip.ZipFile zipFile;
        private int nextIndex;
        private ZipEntryFile current;

        public ZipFile(string filePath)
        {
            zipFile = new ICSharpCode.SharpZipLib.Zip.ZipFile(
                new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read));
        }

        /// <summary>Password for the encrypted entries; null until one is given.</summary>
        public string PassWord { get; set; }

        /// <summary>Moves to the next entry and returns it, or null after the last one.</summary>
        public IZipEntryFile GetZipEntry()
        {
            current = null;
            if (nextIndex < zipFile.Count)
            {
                current = new ZipEntryFile(zipFile[nextIndex++]);
            }
            return current;
        }

        /// <summary>
        /// Extracts the current entry below outFolder, keeping the folders of its name.
        /// </summary>
        public void unZipCurrentEntry(string outFolder)
        {
            ZipEntry entry = current.Entry;
            string path = Path.Combine(outFolder, entry.Name.Replace('/', Path.DirectorySeparatorChar));
            if (entry.IsDirectory)
            {
                Directory.CreateDirectory(path);
                return;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            zipFile.Password = PassWord;
            using (Stream input = zipFile.GetInputStream(entry))
            using (FileStream output = File.Create(path))
            {
                StreamUtils.Copy(input, output, new byte[64 * 1024]);
            }
            File.SetLastWriteTime(path, entry.DateTime);
        }

        public void Dispose()
        {
            zipFile.Close();
        }

        private class ZipEntryFile : IZipEntryFile
        {
            public readonly ZipEntry Entry;

            public ZipEntryFile(ZipEntry entry)
            {
                Entry = entry;
            }

            public bool IsCrypted
            {
                get { return Entry.IsCrypted; }
            }
        }
    }
}
