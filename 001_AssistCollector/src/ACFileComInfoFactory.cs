/*
 * Packs a per-file record of an index, a CRC value and two timestamps into a fixed 32-byte block
 * and reads it back. A singleton factory makes default records or rebuilds one from bytes.
 * GetByteData writes the fields in a fixed order and LoadByteData reads them at the same offsets,
 * so the two must change together. ConvertFrom returns object so the factory can act as a generic
 * byte converter.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MappingFile;

namespace AssistCollector
{
    public class ACFileComInfo : IByteConvertible
    {
        private byte[] reserve;

        public int Idx { get; set; }
        public long Crc32 { get; set; }
        public DateTime CreationDate { get; set; }
        public DateTime RegistrationDate { get; set; }

        public static int Length
        { 
            get { return 32; } 
        }

        public ACFileComInfo()
        {
            Idx = -1;
            Crc32 = long.MaxValue;
            CreationDate = DateTime.MinValue;
            RegistrationDate = DateTime.MinValue;
            reserve = new byte[4];
        }

        public byte[] GetByteData()
        {
            var idxArr= BitConverter.GetBytes(Idx);

            var crc32Arr = BitConverter.GetBytes(Crc32);

            // ToBinary keeps the DateTimeKind along with the ticks, and FromBinary in LoadByteData
            // restores both.
            var creationDateArr = BitConverter.GetBytes(CreationDate.ToBinary());
            var registrationArr = BitConverter.GetBytes(RegistrationDate.ToBinary());

            // The fields take 4 + 8 + 8 + 8 = 28 bytes of the 32 that Length fixes, so the last
            // four bytes of the output stay zero.
            var ret = new byte[Length];

            int idx = 0;
            idxArr.CopyTo(ret, idx);
            idx += idxArr.Length;
            crc32Arr.CopyTo(ret, idx);
            idx += crc32Arr.Length;
            creationDateArr.CopyTo(ret, idx);
            idx += creationDateArr.Length;
            registrationArr.CopyTo(ret, idx);

            return ret;
        }

        /// <summary>
        /// Reads Idx at offset 0, Crc32 at 4, CreationDate at 12 and RegistrationDate at 20;
        /// BitConverter throws if the buffer is shorter than 28 bytes.
        /// </summary>
        public void LoadByteData(byte[] buffer)
        {
            int idx = 0;

            Idx = BitConverter.ToInt32(buffer, idx);
            idx += 4;

            Crc32 = BitConverter.ToInt64(buffer, idx);
            idx += 8;

            CreationDate = DateTime.FromBinary(BitConverter.ToInt64(buffer, idx));
            idx += 8;

            RegistrationDate = DateTime.FromBinary(BitConverter.ToInt64(buffer, idx));
        }

        public override string ToString()
        {
            return "Idx=" + Idx;
        }
    }


    public class ACFileComInfoFactory : IByteConverter
    {
        private static ACFileComInfoFactory instatnce;

        private ACFileComInfoFactory()
        { }

        public static ACFileComInfoFactory GetInstance()
        {
            // The instance is created on the first call and reused by every later call.
            if (instatnce == null) instatnce = new ACFileComInfoFactory();
            return instatnce;
        }

        public ACFileComInfo Create(ACFile acFile)
        {
            return new ACFileComInfo();
        }

        public object ConvertFrom(byte[] buffer)
        {
            var ret = new ACFileComInfo();
            ret.LoadByteData(buffer);
            return ret;
        }
    }
}
