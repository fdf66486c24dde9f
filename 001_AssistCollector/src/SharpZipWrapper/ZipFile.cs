using System;

namespace SharpZipWrapper
{
    /// <summary>Reads the entries of a zip file one by one and extracts them.</summary>
    public class ZipFile : IDisposable
    {
        public ZipFile(string filePath)
        {
            throw new NotImplementedException();
        }

        public string PassWord { get; set; }

        public IZipEntryFile GetZipEntry()
        {
            throw new NotImplementedException();
        }

        public void unZipCurrentEntry(string outFolder)
        {
            throw new NotImplementedException();
        }

        public void Dispose()
        {
            throw new NotImplementedException();
        }
    }
}
