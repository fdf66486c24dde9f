using System;

namespace MappingFile
{
    /// <summary>Memory-mapped table of per-index values (used / free flags).</summary>
    public class BitDataMgr : IDisposable
    {
        public BitDataMgr(string filePath, string mapName, bool readOnly)
        {
            throw new NotImplementedException();
        }

        public int UsedMaxIndex
        {
            get { throw new NotImplementedException(); }
        }

        public int GetFreeIndex()
        {
            throw new NotImplementedException();
        }

        public int GetData(int index)
        {
            throw new NotImplementedException();
        }

        public void SetData(int index, int value)
        {
            throw new NotImplementedException();
        }

        public void Flush()
        {
            throw new NotImplementedException();
        }

        public void Dispose()
        {
            throw new NotImplementedException();
        }
    }
}
