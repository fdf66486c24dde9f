using System;

namespace MappingFile
{
    /// <summary>Memory-mapped store of fixed-length records.</summary>
    public class FixedDataMgr : IDisposable
    {
        public FixedDataMgr(string filePath, string mapName, bool readOnly, int recordLength, int cacheSize)
        {
            throw new NotImplementedException();
        }

        public object ReadData(int index, IByteConverter converter)
        {
            throw new NotImplementedException();
        }

        public void WriteData(int index, IByteConvertible data)
        {
            throw new NotImplementedException();
        }

        public void ClearData(int index)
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
