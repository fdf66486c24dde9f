/*
 * Represents an archive file whose extension matches an enabled entry in the configured
 * decompression formats, and always reports itself as archived. Extra details are gathered by
 * extracting the archive to temporary files, counting them and deleting them again. The count is
 * stored as text in a CompExInfo and shown as a single name/value pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Runtime.Serialization;

namespace AssistCollector
{
    // 圧縮ファイル(.zip .7z .rar .cab等)
    [DataContract]
    public class ACFileComp : ACFile
    {
        /// <summary>拡張子で圧縮判定</summary>
        /// <returns>サポートであればtrue, それ以外はfalse</returns>
        public static bool IsSupported(string fullPath, string lowerExtension)
        {
            // GetFormatInfo compares extensions exactly, so the extension must already be
            // lowercased; only enabled entries with a non-empty decompression command match.
            var info = ResMgr.Params.CompressFormatInfoList.GetFormatInfo(lowerExtension);
            if (info != null) return true;
            return false;
        }

        public ACFileComp(string fullPath, long size)
            : base(fullPath, size, ACFileTypes.Compress)
        { }

        public override bool IsArchived
        {
            get { return true; }
        }

        public override IPreview CreatePreview(IPreview oldPreview)
        {
            // make Preview, if preview is changeable
            if (oldPreview is CompPanel) { return null; }
            // Returning null when the old preview is already a CompPanel signals that the existing
            // panel can be kept.
            return new CompPanel();
        }

        protected override bool gleanExInfo(ACFileExInfo exInfo)
        {
            var compExInfo = (CompExInfo)exInfo;
            IArchiver archiver = new CompressArchiver();
            IEnumerable<FileInfo> tempFiles = null;

            try
            {
                tempFiles = archiver.Extract(this);
                compExInfo.FileCount = tempFiles.Count().ToString(); 
                
                return true;
            }
            finally
            {
                // This runs even when extraction throws, so temporary files are removed before the
                // exception leaves this method.
                archiver.DeleteFiles();
            }
        }

        protected override void setArcExInfo(ACFileExInfo exInfo, int fileCount)
        {
            var compExInfo = (CompExInfo)exInfo;
            compExInfo.FileCount = fileCount.ToString(); 
        }

        public override bool GetExInfoItem(ACFileExInfo exInfo, int index, out string itemName, out string itemValue)
        {
            itemName = "";
            itemValue = "";

            var compExInfo = (CompExInfo)exInfo;

            switch (index)
            {
                // Only index 0 yields an item; every other index returns false with both strings
                // empty.
                case 0:
                    itemName = ResMgr.Msgs.M00533;
                    itemValue = compExInfo.FileCount;
                    return true;
                default:
                    return false;
            }
        }
    }
}
