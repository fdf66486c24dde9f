using System;

namespace MappingFile
{
    /// <summary>Memory-mapped store of variable-length records.</summary>
    public class VariableDataMgr : IDisposable
    {
        public VariableDataMgr(string folderPath, string filePrefix, string mapPrefix, bool readOnly, int cacheSize)
        {
            throw new NotImplementedException();
        }

        public object ReadData(int index, IByteConverter converter)
        {
            throw new NotImplementedException();
        }

        public int WriteData(IByteConvertible data)
        {
            throw new NotImplementedException();
        }

        public int RewriteData(int index, IByteConvertible data)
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
