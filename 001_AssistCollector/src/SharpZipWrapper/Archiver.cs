using System;

namespace SharpZipWrapper
{
    /// <summary>Zip and checksum helpers.</summary>
    public static class Archiver
    {
        public static long GetCrc32(string filePath)
        {
            throw new NotImplementedException();
        }

        public static void Compress(string zipFilePath, string[] filePaths)
        {
            throw new NotImplementedException();
        }
    }
}
