/*
 * Stores the extra information kept for archives opened through a Susie plug-in and converts it to
 * and from bytes. GetByteData writes the type and version bytes, then two length-prefixed UTF-16
 * strings. LoadByteData reads that layout back. It accepts only the Susie archive type with
 * version 0 and throws InvalidDataException for anything else.
 */
using System;
using System.IO;

namespace AssistCollector
{
    /// <summary>
    /// Extra information of an archive read by a Susie plug-in.
    /// </summary>
    public class SArcExInfo : ACFileExInfo
    {
        public const byte CurrentVersion = 0x00;

        public override string FileCount { get; set; }

        public SArcExInfo()
        {
            Type = ACFileTypes.SusieArc;
            Version = CurrentVersion;
            Tags = "";
            FileCount = "";
        }

        /// <summary>
        /// Layout as ZipExInfo without the password: type byte, version byte, then Tags and
        /// FileCount, each a 4-byte length in bytes followed by UTF-16 bytes.
        /// </summary>
        public override byte[] GetByteData()
        {
            byte[] tagsBuf = System.Text.Encoding.Unicode.GetBytes(Tags);
            // BitConverter writes each length in the machine's byte order. The length counts
            // bytes, not characters: Tags "ab" gives 4.
            byte[] tagsLength = BitConverter.GetBytes(tagsBuf.Length);
            byte[] fileCountBuf = System.Text.Encoding.Unicode.GetBytes(FileCount);
            byte[] fileCountLength = BitConverter.GetBytes(fileCountBuf.Length);

            // Size example: Tags "ab" and FileCount "3" give 2 + 4 + 4 + 4 + 2 = 16 bytes.
            byte[] buffer = new byte[2 + tagsLength.Length + tagsBuf.Length + fileCountLength.Length + fileCountBuf.Length];
            buffer[0] = Type;
            buffer[1] = Version;
            int offset = 2;
            tagsLength.CopyTo(buffer, offset); offset += tagsLength.Length;
            tagsBuf.CopyTo(buffer, offset); offset += tagsBuf.Length;
            fileCountLength.CopyTo(buffer, offset); offset += fileCountLength.Length;
            fileCountBuf.CopyTo(buffer, offset);
            return buffer;
        }

        public override void LoadByteData(byte[] buffer)
        {
            Type = buffer[0];
            Version = buffer[1];
            // The type is checked before the version, so a foreign type is reported even when its
            // version byte is 0.
            if (Type != ACFileTypes.SusieArc)
            {
                throw new InvalidDataException("Type=0x" + Type.ToString("x"));
            }
            if (Version == 0x00)
            {
                int offset = 2;
                // Offsets advance by the same steps GetByteData used. A stored length reaching
                // past the end of the buffer makes the decoding throw.
                int length = BitConverter.ToInt32(buffer, offset); offset += 4;
                Tags = System.Text.Encoding.Unicode.GetString(buffer, offset, length); offset += length;
                length = BitConverter.ToInt32(buffer, offset); offset += 4;
                FileCount = System.Text.Encoding.Unicode.GetString(buffer, offset, length);
                return;
            }
            throw new InvalidDataException("Version=0x" + Version.ToString("x"));
        }
    }
}
