/*
 * Holds the tags of a video file and converts them to and from a byte array. GetByteData always
 * writes the current version. LoadByteData checks the type byte, accepts only version 0x00, and
 * throws InvalidDataException otherwise.
 */
using System;
using System.IO;

namespace AssistCollector
{
    /// <summary>
    /// Extra information of a video file.
    /// </summary>
    public class VideoExInfo : ACFileExInfo
    {
        public const byte CurrentVersion = 0x00;

        public VideoExInfo()
        {
            Type = ACFileTypes.Video;
            Version = CurrentVersion;
            Tags = "";
        }

        /// <summary>
        /// Layout as EtcExInfo: type byte, version byte, then Tags as a 4-byte length in bytes
        /// followed by UTF-16 bytes.
        /// </summary>
        public override byte[] GetByteData()
        {
            byte[] tagsBuf = System.Text.Encoding.Unicode.GetBytes(Tags);
            // BitConverter writes in the machine's byte order, and LoadByteData reads it back with
            // ToInt32. Example: tags "ab" are 4 UTF-16 bytes, so the buffer is 2 + 4 + 4 = 10
            // bytes.
            byte[] tagsLength = BitConverter.GetBytes(tagsBuf.Length);

            byte[] buffer = new byte[2 + tagsLength.Length + tagsBuf.Length];
            buffer[0] = Type;
            buffer[1] = Version;
            tagsLength.CopyTo(buffer, 2);
            tagsBuf.CopyTo(buffer, 2 + tagsLength.Length);
            return buffer;
        }

        public override void LoadByteData(byte[] buffer)
        {
            // Type and Version are assigned before they are checked, so they keep the rejected
            // values when an exception is thrown.
            Type = buffer[0];
            Version = buffer[1];
            if (Type != ACFileTypes.Video)
            {
                throw new InvalidDataException("Type=0x" + Type.ToString("x"));
            }
            if (Version == 0x00)
            {
                int length = BitConverter.ToInt32(buffer, 2);
                // Tags start at offset 6, after the two header bytes and the 4-byte length.
                Tags = System.Text.Encoding.Unicode.GetString(buffer, 6, length);
                return;
            }
            throw new InvalidDataException("Version=0x" + Version.ToString("x"));
        }
    }
}
