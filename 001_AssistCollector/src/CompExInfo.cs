/*
 * Holds the tags and file-count text for a compressed file and converts them to and from a
 * length-prefixed byte record. Bytes 0 and 1 carry the type code and the format version. They are
 * followed by the tags and then the file count, each as a 4-byte length followed by its UTF-16
 * bytes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace AssistCollector
{
    public class CompExInfo : ACFileExInfo
    {
        public const byte CurrentVersion = 0x00;

        public override string FileCount { set; get; }

        public CompExInfo()
        {
            Type = ACFileTypes.Compress;
            Version = CurrentVersion;
            Tags = "";
            FileCount = "";
        }

        public override byte[] GetByteData()
        {
            byte[] tagsCode = Encoding.Unicode.GetBytes(Tags);
            // The prefix counts bytes, not characters: Encoding.Unicode uses two bytes per
            // character here, so the text "12" gives a length of 4.
            byte[] tagsCodeLen = BitConverter.GetBytes(tagsCode.Length);

            byte[] fileCountCode = Encoding.Unicode.GetBytes(FileCount);
            byte[] fileCountCodeLen = BitConverter.GetBytes(fileCountCode.Length);

            // タグ情報、ファイル数の長さ・情報用バイト配列を作成
            var ret = new byte[2 + tagsCodeLen.Length + tagsCode.Length + fileCountCodeLen.Length + fileCountCode.Length];
            
            // 共通領域情報設定
            ret[0] = Type;
            ret[1] = Version;
            int idx = 2;

            // タグ情報設定
            tagsCodeLen.CopyTo(ret, idx);
            idx += tagsCodeLen.Length;
            tagsCode.CopyTo(ret, idx);
            idx += tagsCode.Length;

            // ファイル数設定
            fileCountCodeLen.CopyTo(ret, idx);
            idx += fileCountCodeLen.Length;
            // With empty Tags and a FileCount of "12", the record is 2 + 4 + 0 + 4 + 4 = 14 bytes.
            fileCountCode.CopyTo(ret, idx);

            return ret;
        }

        public override void LoadByteData(byte[] buffer)
        {
            Type = buffer[0];
            Version = buffer[1];

            // 共通領域チェック
            if (Type != ACFileTypes.Compress) throw new InvalidDataException("Type=0x" + Type.ToString("x"));


            // Only version 0x00 is readable. Any other version throws after Type and Version are
            // set but before Tags or FileCount change.
            if (Version == CurrentVersion)
            {
                int idx = 2;

                // タグ
                int tagsCodeLen = BitConverter.ToInt32(buffer, idx);
                idx += 4;
                // Decoding exactly the stored byte count returns the text that GetByteData wrote.
                Tags = Encoding.Unicode.GetString(buffer, idx, tagsCodeLen);
                idx += tagsCodeLen;

                // ファイル数
                int fileCountCodeLen = BitConverter.ToInt32(buffer, idx);
                idx += 4;
                FileCount = Encoding.Unicode.GetString(buffer, idx, fileCountCodeLen);

            }
            else
            {
                throw new InvalidDataException("Version=0x" + Version.ToString("x"));
            }
        }
    }
}
