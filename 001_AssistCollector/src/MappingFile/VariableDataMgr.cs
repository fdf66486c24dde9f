using System;
using System.Collections.Generic;
using System.IO;

namespace MappingFile
{
    /// <summary>
    /// Variable-length records in two files named from the prefix: prefix + "000000.dat" holds
    /// one 16-byte entry per index (data offset, record length, space reserved; length -1 marks a
    /// free index) and prefix + "000001.dat" holds the records. A freed index is given out again
    /// by WriteData together with its space when the new record fits in it. mapPrefix and
    /// cacheSize served the shared memory maps on Windows and are not needed for plain files.
    /// </summary>
    public class VariableDataMgr : IDisposable
    {
        private const int EntryLength = 16;

        private struct Entry
        {
            public long Offset;
            public int Length;
            public int Capacity;
        }

        private FileStream indexFs;
        private FileStream dataFs;
        private List<Entry> entries = new List<Entry>();

        public VariableDataMgr(string folderPath, string filePrefix, string mapPrefix, bool readOnly, int cacheSize)
        {
            FileMode mode = readOnly ? FileMode.Open : FileMode.OpenOrCreate;
            FileAccess access = readOnly ? FileAccess.Read : FileAccess.ReadWrite;
            indexFs = new FileStream(Path.Combine(folderPath, filePrefix + "000000.dat"), mode, access, FileShare.ReadWrite);
            dataFs = new FileStream(Path.Combine(folderPath, filePrefix + "000001.dat"), mode, access, FileShare.ReadWrite);
            byte[] buffer = readFully(indexFs, 0, (int)(indexFs.Length / EntryLength * EntryLength));
            for (int pos = 0; pos < buffer.Length; pos += EntryLength)
            {
                Entry entry;
                entry.Offset = BitConverter.ToInt64(buffer, pos);
                entry.Length = BitConverter.ToInt32(buffer, pos + 8);
                entry.Capacity = BitConverter.ToInt32(buffer, pos + 12);
                entries.Add(entry);
            }
        }

        /// <summary>The record at index, or null for a free or unknown index.</summary>
        public object ReadData(int index, IByteConverter converter)
        {
            if (index < 0 || index >= entries.Count || entries[index].Length < 0) return null;
            return converter.ConvertFrom(readFully(dataFs, entries[index].Offset, entries[index].Length));
        }

        /// <summary>Stores the record under the lowest free index and returns that index.</summary>
        public int WriteData(IByteConvertible data)
        {
            byte[] bytes = data.GetByteData();
            int index = entries.FindIndex(e => e.Length < 0);
            Entry entry;
            if (index < 0)
            {
                index = entries.Count;
                entry = new Entry();
                entries.Add(entry);
            }
            else
            {
                entry = entries[index];
            }
            if (entry.Capacity < bytes.Length)
            {
                entry.Offset = dataFs.Length;
                entry.Capacity = bytes.Length;
            }
            entry.Length = bytes.Length;
            writeRecord(index, entry, bytes);
            return index;
        }

        /// <summary>
        /// Replaces the record at index. It stays there when it fits in the space of the old one;
        /// otherwise it is stored as by WriteData and the new index is returned, and the caller
        /// clears the old index.
        /// </summary>
        public int RewriteData(int index, IByteConvertible data)
        {
            byte[] bytes = data.GetByteData();
            if (index < 0 || index >= entries.Count || entries[index].Length < 0 || entries[index].Capacity < bytes.Length)
            {
                return WriteData(data);
            }
            Entry entry = entries[index];
            entry.Length = bytes.Length;
            writeRecord(index, entry, bytes);
            return index;
        }

        /// <summary>Frees the index; its space is kept for a later record.</summary>
        public void ClearData(int index)
        {
            if (index < 0 || index >= entries.Count || entries[index].Length < 0) return;
            Entry entry = entries[index];
            entry.Length = -1;
            entries[index] = entry;
            writeEntry(index, entry);
        }

        public void Flush()
        {
            dataFs.Flush();
            indexFs.Flush();
        }

        public void Dispose()
        {
            dataFs.Dispose();
            indexFs.Dispose();
        }

        private void writeRecord(int index, Entry entry, byte[] bytes)
        {
            dataFs.Seek(entry.Offset, SeekOrigin.Begin);
            dataFs.Write(bytes, 0, bytes.Length);
            entries[index] = entry;
            writeEntry(index, entry);
        }

        private void writeEntry(int index, Entry entry)
        {
            byte[] buffer = new byte[EntryLength];
            BitConverter.GetBytes(entry.Offset).CopyTo(buffer, 0);
            BitConverter.GetBytes(entry.Length).CopyTo(buffer, 8);
            BitConverter.GetBytes(entry.Capacity).CopyTo(buffer, 12);
            indexFs.Seek((long)index * EntryLength, SeekOrigin.Begin);
            indexFs.Write(buffer, 0, buffer.Length);
        }

        private static byte[] readFully(FileStream fs, long offset, int length)
        {
            byte[] buffer = new byte[length];
            fs.Seek(offset, SeekOrigin.Begin);
            int total = 0;
            int read;
            while (total < length && 0 < (read = fs.Read(buffer, total, length - total)))
            {
                total += read;
            }
            return buffer;
        }
    }
}
