/*
 * Holds the tags and pixel count of an image read by a Susie plug-in and converts them to and from
 * the byte record stored for the file. GetByteData writes the record, and LoadByteData reads it
 * back, refusing any type or version other than its own.
 */
using System;
using System.IO;

namespace AssistCollector
{
    /// <summary>
    /// Extra information of an image read by a Susie plug-in.
    /// </summary>
    public class SusieExInfo : ACFileExInfo
    {
        public const byte CurrentVersion = 0x00;

        public override string PixelCount { get; set; }

        public SusieExInfo()
        {
            Type = ACFileTypes.Susie;
            Version = CurrentVersion;
            Tags = "";
            PixelCount = "";
        }

        /// <summary>
        /// Layout as ImgExInfo: type byte, version byte, then Tags and PixelCount, each a 4-byte
        /// length in bytes followed by UTF-16 bytes.
        /// </summary>
        public override byte[] GetByteData()
        {
            byte[] tagsBuf = System.Text.Encoding.Unicode.GetBytes(Tags);
            // The length counts bytes, not characters. For example, Tags "ab" gives 4, and with an
            // empty PixelCount the buffer is 2+4+4+4+0 = 14 bytes.
            byte[] tagsLength = BitConverter.GetBytes(tagsBuf.Length);
            byte[] pixelCountBuf = System.Text.Encoding.Unicode.GetBytes(PixelCount);
            byte[] pixelCountLength = BitConverter.GetBytes(pixelCountBuf.Length);

            byte[] buffer = new byte[2 + tagsLength.Length + tagsBuf.Length + pixelCountLength.Length + pixelCountBuf.Length];
            buffer[0] = Type;
            buffer[1] = Version;
            int offset = 2;
            tagsLength.CopyTo(buffer, offset); offset += tagsLength.Length;
            tagsBuf.CopyTo(buffer, offset); offset += tagsBuf.Length;
            pixelCountLength.CopyTo(buffer, offset); offset += pixelCountLength.Length;
            pixelCountBuf.CopyTo(buffer, offset);
            return buffer;
        }

        public override void LoadByteData(byte[] buffer)
        {
            Type = buffer[0];
            Version = buffer[1];
            // The type is checked before the version, so a record of another file type fails here
            // whatever its version.
            if (Type != ACFileTypes.Susie)
            {
                throw new InvalidDataException("Type=0x" + Type.ToString("x"));
            }
            if (Version == 0x00)
            {
                int offset = 2;
                int length = BitConverter.ToInt32(buffer, offset); offset += 4;
                // GetString takes the stored byte count directly, and the offset then skips past
                // those bytes to the next length field.
                Tags = System.Text.Encoding.Unicode.GetString(buffer, offset, length); offset += length;
                length = BitConverter.ToInt32(buffer, offset); offset += 4;
                PixelCount = System.Text.Encoding.Unicode.GetString(buffer, offset, length);
                return;
            }
            throw new InvalidDataException("Version=0x" + Version.ToString("x"));
        }
    }
}
