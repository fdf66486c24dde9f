/*
 * Handles files whose lowercased extension is exactly ".zip", passing type code 6 to the base
 * ACFile, the same code that ZipExInfo writes and requires. The file count is found by extracting
 * with a ZipArchiver, counting the results and deleting the extracted files in a finally block,
 * and GetExInfoItem shows that count as its single row. ZipExInfo holds the tags, file count and
 * password as strings and converts them to and from a versioned byte layout, so GetByteData and
 * LoadByteData must keep the same field order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace AssistCollector
{
    [DataContract]
    public class ACFileZip : ACFile
    {
        public static bool IsSupported(string fullPath, string lowerExtension)
        {
            if(".zip" == lowerExtension) return true;
            return false;
        }

        public ACFileZip(string fullPath, long size) :
                         base(fullPath, size, 6)
        {}

        public override bool IsArchived
        {
            get { return true; }
        }

        /// <summary>
        /// Returns null when the current preview is already a ZipPanel; a null or other preview
        /// gets a new ZipPanel.
        /// </summary>
        public override IPreview CreatePreview(IPreview oldPreview)
        {
            //zipプレビューを表示するならZipPanel
            if(oldPreview is ZipPanel) return null;
            return new ZipPanel();
        }

        protected override bool gleanExInfo(ACFileExInfo exInfo)
        {
            ZipExInfo zipExInfo = (ZipExInfo)exInfo;    //キャストに失敗しないはず
            IArchiver archiver = new ZipArchiver();
            try
            {
                // If Extract throws, no count is stored, but the finally block still deletes any
                // extracted files.
                IEnumerable<FileInfo> files = archiver.Extract(this);
                zipExInfo.FileCount = files.Count().ToString();
                return true;
            }
            finally { archiver.DeleteFiles(); }
        }

        protected override void setArcExInfo(ACFileExInfo exInfo, int fileCount)
        {
            ZipExInfo zipExInfo = (ZipExInfo)exInfo;    //キャストに失敗しないはず
            zipExInfo.FileCount = fileCount.ToString();
        }

        #region 詳細情報
        public override bool GetExInfoItem(ACFileExInfo exInfo,
                                            int index ,
                                         out string itemName,
                                         out string itemValue)
        {
            itemName = "";
            itemValue = "";
            ZipExInfo zipExInfo = (ZipExInfo)exInfo;
            switch(index)
            {
            case 0:
                itemName = ResMgr.Msgs.M00533;  //ファイル数
                itemValue = zipExInfo.FileCount;
                return true;
            }

            return false;   //該当無し
        }
        #endregion
    }

    /// <summary>
    /// ZIP用拡張情報クラス
    /// </summary>
    public class ZipExInfo : ACFileExInfo
    {
        /// <summary>
        /// LoadByteData reads only this version and throws for any other.
        /// </summary>
        public const byte CurrentVersion = 0x00;

        #region フィールド
        override public String FileCount                // 圧縮ファイル数
        { get; set; }
        override public String Password
        { get; set; }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// Every string starts empty rather than null, which GetByteData needs because
        /// Encoding.GetBytes throws on null.
        /// </summary>
        public ZipExInfo()
        {
            Type = 6;
            Version = CurrentVersion;
            Tags = "";
            FileCount = "";
            Password = "";
        }
        #endregion

        #region メソッド

        /// <summary>
        /// Layout: byte 0 is the type and byte 1 the version. Tags, file count and password follow,
        /// each as a 4-byte BitConverter length (machine byte order) and then that many UTF-16LE
        /// bytes. Example: empty tags, FileCount "12" and an empty password give 2 + (4+0) + (4+4)
        /// + (4+0) = 18 bytes.
        /// </summary>
        public override byte[] GetByteData()
        {
            byte[] tagsBuf = System.Text.Encoding.Unicode.GetBytes(Tags);
            byte[] tagsLength = BitConverter.GetBytes(tagsBuf.Length);
            byte[] fileCountBuf = System.Text.Encoding.Unicode.GetBytes(FileCount);
            byte[] fileCountLength = BitConverter.GetBytes(fileCountBuf.Length);
            byte[] passwordBuf = System.Text.Encoding.Unicode.GetBytes(Password);
            byte[] passwordLength = BitConverter.GetBytes(passwordBuf.Length);

            byte[] allBuf = new byte[2 +
                                     tagsLength.Length + tagsBuf.Length +
                                     fileCountLength.Length + fileCountBuf.Length +
                                     passwordLength.Length + passwordBuf.Length];
            allBuf[0] = Type;
            allBuf[1] = Version;
            {
                int offset = 2;
                tagsLength.CopyTo(allBuf,                       offset); offset += tagsLength.Length;
                tagsBuf.CopyTo(allBuf,                          offset); offset += tagsBuf.Length;
                fileCountLength.CopyTo(allBuf,                  offset); offset += fileCountLength.Length;
                fileCountBuf.CopyTo(allBuf,                     offset); offset += fileCountBuf.Length;
                passwordLength.CopyTo(allBuf,                   offset); offset += passwordLength.Length;
                passwordBuf.CopyTo(allBuf,                      offset);
            }
            return allBuf;
        }

        /// <summary>
        /// Reads the three length-prefixed strings in the same order GetByteData writes them,
        /// moving offset past each 4-byte length and its bytes. Type and Version are assigned
        /// before they are checked, so a rejected buffer still overwrites them.
        /// </summary>
        public override void LoadByteData(byte[] buffer)
        {
            Type = buffer[0];
            Version = buffer[1];
            if(Type != 6)
                throw new InvalidDataException("Type=0x" + Type.ToString("x"));
            // 対応バージョン
            // Verion=0x00
            if(Version == 0x00)
            {
                int offset = 2;
                int length =BitConverter.ToInt32(buffer, offset); offset+=4;
                Tags = System.Text.Encoding.Unicode.GetString(buffer, offset, length); offset+=length;
                int fileCountLength = BitConverter.ToInt32(buffer, offset); offset+=4;
                FileCount = System.Text.Encoding.Unicode.GetString(buffer, offset, fileCountLength); offset+=fileCountLength;
                int passwordLength = BitConverter.ToInt32(buffer, offset); offset+=4;
                Password = System.Text.Encoding.Unicode.GetString(buffer, offset, passwordLength);
                return;
            }
            throw new InvalidDataException("Version=0x" + Version.ToString("x"));
        }
        #endregion
    }
}
