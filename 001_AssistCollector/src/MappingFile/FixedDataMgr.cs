using System;
using System.IO;

namespace MappingFile
{
    /// <summary>
    /// Fixed-length records in one file. Slot i starts at i * (1 + recordLength): a flag byte
    /// (1 = written, 0 = cleared) and then the record, so a cleared or never-written slot reads
    /// back as null. Records are read from and written to the file directly; mapName and
    /// cacheSize served the shared memory map on Windows and are not needed for a plain file.
    /// </summary>
    public class FixedDataMgr : IDisposable
    {
        private FileStream fs;
        private int recordLength;

        public FixedDataMgr(string filePath, string mapName, bool readOnly, int recordLength, int cacheSize)
        {
            fs = new FileStream(filePath, readOnly ? FileMode.Open : FileMode.OpenOrCreate,
                readOnly ? FileAccess.Read : FileAccess.ReadWrite, FileShare.ReadWrite);
            this.recordLength = recordLength;
        }

        public object ReadData(int index, IByteConverter converter)
        {
            long pos = (long)index * (1 + recordLength);
            if (index < 0 || pos + 1 + recordLength > fs.Length) return null;
            byte[] slot = new byte[1 + recordLength];
            fs.Seek(pos, SeekOrigin.Begin);
            int total = 0;
            int read;
            while (total < slot.Length && 0 < (read = fs.Read(slot, total, slot.Length - total)))
            {
                total += read;
            }
            if (slot[0] == 0) return null;
            byte[] buffer = new byte[recordLength];
            Array.Copy(slot, 1, buffer, 0, recordLength);
            return converter.ConvertFrom(buffer);
        }

        /// <summary>Writes the record; data longer than the record length gives an exception.</summary>
        public void WriteData(int index, IByteConvertible data)
        {
            byte[] slot = new byte[1 + recordLength];
            slot[0] = 1;
            data.GetByteData().CopyTo(slot, 1);
            writeSlot(index, slot);
        }

        public void ClearData(int index)
        {
            if (index < 0 || (long)index * (1 + recordLength) >= fs.Length) return;
            writeSlot(index, new byte[1 + recordLength]);
        }

        public void Flush()
        {
            fs.Flush();
        }

        public void Dispose()
        {
            fs.Dispose();
        }

        private void writeSlot(int index, byte[] slot)
        {
            fs.Seek((long)index * slot.Length, SeekOrigin.Begin);
            fs.Write(slot, 0, slot.Length);
        }
    }
}
