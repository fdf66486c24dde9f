/*
 * Wraps SharpZipLib for two jobs: computing a file's CRC-32 by streaming it through Crc32, and
 * writing a new zip from a list of files. Both copy through a 64 KiB buffer, so a large file is
 * never loaded whole.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;

namespace SharpZipWrapper
{
    /// <summary>Zip and checksum helpers over SharpZipLib.</summary>
    public static class Archiver
    {
        /// <summary>The CRC-32 of the file's contents, or long.MaxValue when it cannot be read.</summary>
        public static long GetCrc32(string filePath)
        {
            try
            {
                Crc32 crc = new Crc32();
                byte[] buffer = new byte[64 * 1024];
                // The share flags let the file be read while another process has it open for
                // writing or deletion.
                using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                {
                    int read;
                    while (0 < (read = fs.Read(buffer, 0, buffer.Length)))
                    {
                        crc.Update(new ArraySegment<byte>(buffer, 0, read));
                    }
                }
                // A CRC-32 fits in 32 bits, so long.MaxValue can never be a real result and marks
                // failure. Exception types other than the two caught still propagate.
                return crc.Value;
            }
            catch (IOException)
            {
                return long.MaxValue;
            }
            catch (UnauthorizedAccessException)
            {
                return long.MaxValue;
            }
        }

        /// <summary>Creates the zip file with the given files, each stored under its file name.</summary>
        public static void Compress(string zipFilePath, string[] filePaths)
        {
            byte[] buffer = new byte[64 * 1024];
            // File.Create replaces an existing zip. Disposing the zip stream finishes the archive
            // and closes the file.
            using (ZipOutputStream zip = new ZipOutputStream(File.Create(zipFilePath)))
            {
                foreach (string filePath in filePaths)
                {
                    FileInfo fi = new FileInfo(filePath);
                    // Only the file name is kept, so every entry lands at the archive root
                    // whatever folder it came from.
                    ZipEntry entry = new ZipEntry(ZipEntry.CleanName(fi.Name));
                    entry.DateTime = fi.LastWriteTime;
                    entry.Size = fi.Length;
                    zip.PutNextEntry(entry);
                    using (FileStream fs = fi.OpenRead())
                    {
                        StreamUtils.Copy(fs, zip, buffer);
                    }
                    zip.CloseEntry();
                }
            }
        }
    }
}
