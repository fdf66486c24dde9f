using System;
using System.IO;

namespace MappingFile
{
    /// <summary>
    /// One bit per index (1 = used, 0 = free), kept in a file of bytes: index i is bit i % 8 of
    /// byte i / 8. Every change is written to the file at once. mapName named the shared memory
    /// map on Windows; a plain file serves here.
    /// </summary>
    public class BitDataMgr : IDisposable
    {
        private FileStream fs;
        private byte[] bits;

        public BitDataMgr(string filePath, string mapName, bool readOnly)
        {
            fs = new FileStream(filePath, readOnly ? FileMode.Open : FileMode.OpenOrCreate,
                readOnly ? FileAccess.Read : FileAccess.ReadWrite, FileShare.ReadWrite);
            bits = new byte[fs.Length];
            int total = 0;
            int read;
            while (total < bits.Length && 0 < (read = fs.Read(bits, total, bits.Length - total)))
            {
                total += read;
            }
        }

        /// <summary>The highest index whose bit is 1, or -1 when none is.</summary>
        public int UsedMaxIndex
        {
            get
            {
                for (int i = bits.Length - 1; 0 <= i; i--)
                {
                    if (bits[i] != 0)
                    {
                        for (int b = 7; 0 <= b; b--)
                        {
                            if ((bits[i] & (1 << b)) != 0) return i * 8 + b;
                        }
                    }
                }
                return -1;
            }
        }

        /// <summary>The lowest index whose bit is 0. The bit is not set here.</summary>
        public int GetFreeIndex()
        {
            for (int i = 0; i < bits.Length; i++)
            {
                if (bits[i] != 0xFF)
                {
                    for (int b = 0; b < 8; b++)
                    {
                        if ((bits[i] & (1 << b)) == 0) return i * 8 + b;
                    }
                }
            }
            return bits.Length * 8;
        }

        /// <summary>1 when the index's bit is set, else 0 (also past the end of the file).</summary>
        public int GetData(int index)
        {
            if (index / 8 >= bits.Length) return 0;
            return (bits[index / 8] >> (index % 8)) & 1;
        }

        /// <summary>Sets the index's bit to 1 for a non-zero value, to 0 for zero.</summary>
        public void SetData(int index, int value)
        {
            int pos = index / 8;
            if (pos >= bits.Length)
            {
                Array.Resize(ref bits, pos + 1);
            }
            if (value != 0)
                bits[pos] |= (byte)(1 << (index % 8));
            else
                bits[pos] &= (byte)~(1 << (index % 8));
            fs.Seek(pos, SeekOrigin.Begin);
            fs.WriteByte(bits[pos]);
        }

        public void Flush()
        {
            fs.Flush();
        }

        public void Dispose()
        {
            fs.Dispose();
        }
    }
}
