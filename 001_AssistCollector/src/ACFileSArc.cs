/*
 * Represents a file that the archive plugin check reports as readable, passing type code 8 to the
 * base ACFile and always reporting itself as archived. Its detail info comes from extracting the
 * archive with a SusieArchiver and storing the number of extracted files as a string in an
 * SArcExInfo. GetExInfoItem then shows that count as its only row.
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
    public class ACFileSArc : ACFile
    {
        public static bool IsSupported(string fullPath, string lowerExtension)
        {
            return ResMgr.SpiThumbCreatorProc.IsSupportedArcSPI(fullPath);
        }

        public ACFileSArc(string fullPath, long size) :
                          base(fullPath, size, 8)
        {
        }

        public override bool IsArchived
        {
            get { return true; }
        }

        /// <summary>
        /// Returns null when the current preview is already a SusieArcPanel; a null or different
        /// preview gets a new panel.
        /// </summary>
        public override IPreview CreatePreview(IPreview oldPreview)
        {
            if(oldPreview is SusieArcPanel) return null;
            return new SusieArcPanel();
        }

        protected override bool gleanExInfo(ACFileExInfo exInfo)
        {
            SArcExInfo sArcExInfo = (SArcExInfo)exInfo;    //キャストに失敗しないはず
            IArchiver archiver = new SusieArchiver();
            try
            {
                // Extraction runs only to count the entries. If Extract throws, no count is
                // written, but the finally block still deletes the extracted files.
                IEnumerable<FileInfo> files = archiver.Extract(this);
                sArcExInfo.FileCount = files.Count().ToString();
                return true;
            }
            finally { archiver.DeleteFiles(); }
        }

        protected override void setArcExInfo(ACFileExInfo exInfo, int fileCount)
        {
            SArcExInfo sArcExInfo = (SArcExInfo)exInfo;    //キャストに失敗しないはず
            sArcExInfo.FileCount = fileCount.ToString();
        }

        #region 詳細情報
        public override bool GetExInfoItem(ACFileExInfo exInfo,
                                            int index ,
                                            out string itemName,
                                            out string itemValue)
        {
            itemName = "";
            itemValue = "";
            SArcExInfo sArcExInfo = (SArcExInfo)exInfo;
            // Index 0 is the only row; any other index returns false with an empty name and value.
            switch(index)
            {
            case 0:
                itemName = ResMgr.Msgs.M00533;  //ファイル数
                itemValue = sArcExInfo.FileCount;
                return true;
            }

            return false;   //該当無し
        }
        #endregion
    }
}
