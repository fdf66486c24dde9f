/*
 * Detects a file's format by running each format's ordered CompareItem steps against the file and
 * returning the extension of the first format whose steps all pass. FormatInfo holds one format's
 * extension, display name and steps. Its priorCheck validates how those steps refer to one
 * another, and IsMatch refuses to run while that check has left an error. FormatInfoList is a
 * single shared list loaded from FileFormat.xml in a given folder, or built from a built-in table
 * and written back when reading gives null, and every load is validated before it is returned.
 * Initial must run before GetInstance, and GetExtension tries formats in list order, so earlier
 * entries win.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Forms;
using ACCom;

namespace AssistCollector
{
    /// <summary>
    /// One detectable format: the extension reported on a match, a label, and the ordered steps
    /// that must all succeed.
    /// </summary>
    public class FormatInfo
    {
        /// <summary>
        /// Holds the result of the last priorCheck. An empty string means no problems were found;
        /// null means priorCheck has not run yet. Both count as no error for ErrFlag and ErrMsg.
        /// </summary>
        public string errMsg;
        public string Extension
        {
            get;
            set;
        }
        public string DisplayName
        {
            get;
            set;
        }
        public List<CompareItem> CompareItemList
        {
            get;
            set;
        }
        /// <summary>
        /// True only when errMsg has text, so IsMatch treats a format whose check has not run
        /// (null) the same as one that passed ("").
        /// </summary>
        public bool ErrFlag
        {
            get
            {
                if (errMsg != null && 0 < errMsg.Length)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Returns the accumulated messages when ErrFlag is true, otherwise the literal "OK", so
        /// callers can always print it without a null check.
        /// </summary>
        public string ErrMsg
        {
            get
            {
                if (errMsg != null && 0 < errMsg.Length)
                {
                    return errMsg;
                }
                return "OK";
            }
        }
        /// <summary>
        /// Leaves DisplayName null and gives an empty step list. A format built this way with no
        /// steps added matches every file in IsMatch.
        /// </summary>
        public FormatInfo()
        {
            Extension = "";
            CompareItemList = new List<CompareItem>();
        }
        public FormatInfo(string ext , string name)
        {
            Extension = ext;
            DisplayName = name;
            CompareItemList = new List<CompareItem>();
        }
        private void setErrMsg(string msg)
        {
             errMsg = "ERROR!, 実行時エラー（"+msg+"）";
        }
        /// <summary>
        /// Checks the step list for consistency and stores every problem found in errMsg, one per
        /// line, joined with CRLF. Nothing is thrown here; FormatInfoList.PriorCheck turns a
        /// non-empty result into an exception. Because errMsg is overwritten each call, a clean run
        /// clears earlier errors.
        /// </summary>
        public void priorCheck()
        {
            StringBuilder sb = new StringBuilder();
            string sep = "";
            for (int i = 0; i < CompareItemList.Count; i++)
            {
                CompareItem item = CompareItemList[i];
                // SeqNum is a string and must equal the item's position written as a decimal
                // number. For example, the third item must have SeqNum "2", and "02" fails. A
                // mismatch skips all other checks for that item, because its later references
                // cannot be trusted.
                if (item.SeqNum != i.ToString())
                {
                    sb.Append(sep + item.SeqNum + ":" + "SeqNum=" + item.SeqNum + "（SeqNumが昇順ではない）");
                    sep = "\r\n";
                    continue;
                }
                // An error that the item itself already recorded is reported as-is, and the
                // reference checks below are skipped for it.
                if (0 < item.ErrMsg.Length)
                {
                    sb.Append(sep + item.SeqNum + ":" + item.ErrMsg);
                    sep = "\r\n";
                    continue;
                }
                // Steps that fetch data from the file must not also carry comparison Data. This is
                // reported, but the reference checks that follow still run.
                if (item.Method == "GetNumDatBE" || item.Method == "GetNumDatLE" ||
                        item.Method == "GetByteDat")
                {
                    if (0 < item.Data.Length)
                    {
                        sb.Append(sep + item.SeqNum + ":" + "Data=" + item.Data + "（データ取得でDataが指定されている）");
                        sep = "\r\n";
                    }
                }
                // Comparison steps need Data to compare against, so an empty Data is an error
                // here.
                if (item.Method == "CompByte" || item.Method == "CompBitOn" ||
                        item.Method == "CompBitOff")
                {
                    if (item.Data.Length == 0)
                    {
                        sb.Append(sep + item.SeqNum + ":" + "Data=" + item.Data + "（データ比較でDataが指定されていない）");
                        sep = "\r\n";
                    }
                }
                // A negative IndexSeqNo means no reference. Otherwise the target must exist, be a
                // numeric fetch (GetNumDatBE/LE) and come before this item, because steps run in
                // list order and a later step has produced no value yet. The range test comes
                // first so the list lookup in the next branch cannot go out of range.
                if (0 <= item.IndexSeqNo)
                {
                    // Count is the first invalid position. With three items, IndexSeqNo 3 is
                    // reported here rather than indexing past the end.
                    if (CompareItemList.Count <= item.IndexSeqNo)
                    {
                        sb.Append(sep + item.SeqNum + ":" + "Index=" + item.Index + "（対象のSeqNumが存在しない）");
                        sep = "\r\n";
                    }
                    else if (CompareItemList[item.IndexSeqNo].Method != "GetNumDatBE" &&
                        CompareItemList[item.IndexSeqNo].Method != "GetNumDatLE")
                    {
                        sb.Append(sep + item.SeqNum + ":" + "Index=" + item.Index + "（対象のSeqNumがGetNumDat**ではない）");
                        sep = "\r\n";
                    }
                    else if (item.IndexSeqNo >= i)
                    {
                        sb.Append(sep + item.SeqNum + ":" + "Index=" + item.Index + "（対象のSeqNumが自SeqNumより大きい）");
                        sep = "\r\n";
                    }
                }
                // Same three-stage rule as for the index reference: in range, a GetNumDatBE/LE
                // step, and strictly earlier than the current position i.
                if (0 <= item.LengthSeqNo)
                {
                    if (CompareItemList.Count <= item.LengthSeqNo)
                    {
                        sb.Append(sep + item.SeqNum + ":" + "Length=" + item.Length + "（対象のSeqNumが存在しない）");
                        sep = "\r\n";
                    }
                    else if (CompareItemList[item.LengthSeqNo].Method != "GetNumDatBE" &&
                        CompareItemList[item.LengthSeqNo].Method != "GetNumDatLE")
                    {
                        sb.Append(sep + item.SeqNum + ":" + "Length=" + item.Length + "（対象のSeqNumがGetNumDat**ではない）");
                        sep = "\r\n";
                    }
                    else if (item.LengthSeqNo >= i)
                    {
                        sb.Append(sep + item.SeqNum + ":" + "Length=" + item.Length + "（対象のSeqNumが自SeqNumより大きい）");
                        sep = "\r\n";
                    }
                }
                // A data reference must point to an earlier GetByteDat step rather than a numeric
                // fetch, since it supplies bytes to compare instead of a number.
                if (0 <= item.DataSeqNo)
                {
                    if (CompareItemList.Count <= item.DataSeqNo)
                    {
                        sb.Append(sep + item.SeqNum + ":" + "Data=" + item.Data + "（対象のSeqNumが存在しない）");
                        sep = "\r\n";
                    }
                    else if (CompareItemList[item.DataSeqNo].Method != "GetByteDat")
                    {
                        sb.Append(sep + item.SeqNum + ":" + "Data=" + item.Data + "（対象のSeqNumがGetByteDatではない）");
                        sep = "\r\n";
                    }
                    else if (item.DataSeqNo >= i)
                    {
                        sb.Append(sep + item.SeqNum + ":" + "Data=" + item.Data + "（対象のSeqNumが自SeqNumより大きい）");
                        sep = "\r\n";
                    }
                }
            }
            // With no problems the builder is empty, so errMsg becomes "" and ErrFlag turns false.
            errMsg = sb.ToString();
        }
        /// <summary>
        /// Runs the steps in list order against the open stream and the already-read head buffer,
        /// and stops at the first step that fails. An empty list returns true. A format whose
        /// priorCheck failed never matches. For example, the AVI entry needs both of its steps to
        /// pass.
        /// </summary>
        public bool IsMatch(FileStream fs, Byte[] head)
        {
            if (ErrFlag)
            {
                return false;
            }
            foreach (CompareItem item in CompareItemList)
            {
                // Resets the step before each use, because the same CompareItem objects are reused
                // for every file checked. The whole list is passed in so a step can use what
                // earlier steps produced during this same pass.
                item.Initial();
                if (!item.IsMatch(CompareItemList, fs, head))
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// The shared, ordered list of formats. Order is the detection priority used by GetExtension.
    /// </summary>
    public class FormatInfoList : List<FormatInfo>
    {
        /// <summary>
        /// Set only by Initial. It stays null, and GetInstance keeps throwing, until a load
        /// succeeds.
        /// </summary>
        private static FormatInfoList instatnce = null;
        // コンストラクタ
        private FormatInfoList()
        {
        }
        /// <summary>
        /// Loads and validates the list, then makes it the shared instance. If Read throws (for
        /// example, validation fails), the assignment never happens and any previous instance is
        /// kept. Calling it again replaces the instance.
        /// </summary>
        public static FormatInfoList Initial(string folderPath)
        {
            instatnce = FormatInfoList.Read(folderPath);
            return instatnce;
        }
        /// <summary>
        /// Throws InvalidOperationException when called before Initial has completed, rather than
        /// returning null.
        /// </summary>
        public static FormatInfoList GetInstance()
        {
            if (instatnce == null) throw new InvalidOperationException();
            return instatnce;
        }
        /// <summary>
        /// Returns the extension of the first format that matches the file at path, or "" when none
        /// does. Several formats share an extension (two "tiff", many "mp4"), so only the
        /// extension, not which entry matched, reaches the caller. Exceptions from opening the file
        /// propagate.
        /// </summary>
        public string GetExtension(string path)
        {
            Byte[] head;
            // The sharing flags let the file be opened even while another process has it open for
            // writing or marks it for deletion.
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read,
                FileShare.ReadWrite | FileShare.Delete))
            {
                // One read fills at most 1024 bytes. For a shorter file, Read returns fewer and
                // the rest of the buffer stays zero. The return value is not kept, so steps see a
                // full 1024-byte array either way.
                head = new Byte[1024];
                fs.Read(head, 0, head.Length);
                // The same stream and head are reused for every format, so each format's steps
                // start from the stream position left by the previous format's steps.
                foreach (FormatInfo info in this)
                {
                    if (info.IsMatch(fs, head))
                    {
                        return info.Extension;
                    }
                }
            }
            return "";
        }
        /// <summary>
        /// Validates formats in list order and throws on the first one with problems; formats after
        /// it are not checked. The message carries that format's ErrMsg lines.
        /// </summary>
        public void PriorCheck()
        {
            foreach (FormatInfo info in this)
            {
                info.priorCheck();
                if (info.ErrFlag)
                {
                    throw new Exception("ファイルフォーマット読込み失敗：" + info.ErrMsg);
                }
            }
        }
        /// <summary>
        /// Reads FileFormat.xml from folderPath. A null result from ComFunc.ReadXML is treated as a
        /// failed read and replaced by the built-in table. Both paths end in PriorCheck, so a
        /// malformed XML file makes Read throw instead of returning.
        /// </summary>
        public static FormatInfoList Read(string folderPath)
        {
            string fileName = folderPath+ "\\FileFormat.xml";
            FormatInfoList items =
                ComFunc.ReadXML<FormatInfoList>(fileName);
            // 読み込み失敗時は既定値をセットして返す
            if (items == null)
            {
                // Built-in table, in priority order. Entries with identical first steps are told
                // apart by later steps, and more specific entries are placed before broader ones.
                items = new FormatInfoList();
                FormatInfo info1 = new FormatInfo("jpeg", "JPEG");
                CompareItem item1 = new CompareItem(ACMethod.CompByte, 0, "0", "1", "0xFF, 0xD8");
                info1.CompareItemList.Add(item1);
                items.Add(info1);
                FormatInfo info2 = new FormatInfo("gif", "GIF");
                CompareItem item2 = new CompareItem(ACMethod.CompByte, 0, "0", "1", "0x47, 0x49, 0x46");
                info2.CompareItemList.Add(item2);
                items.Add(info2);
                FormatInfo info3 = new FormatInfo("png", "PNG");
                CompareItem item3 = new CompareItem(ACMethod.CompByte, 0, "0", "1", "0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A");
                info3.CompareItemList.Add(item3);
                items.Add(info3);
                FormatInfo info4 = new FormatInfo("bmp", "BMP");
                CompareItem item4 = new CompareItem(ACMethod.CompByte, 0, "0", "1", "0x42, 0x4D");
                info4.CompareItemList.Add(item4);
                items.Add(info4);
                FormatInfo info5 = new FormatInfo("tiff", "TIFF(MM)");
                CompareItem item5 = new CompareItem(ACMethod.CompByte, 0, "0", "1", "0x4D, 0x4D, 0x2A");
                info5.CompareItemList.Add(item5);
                items.Add(info5);
                FormatInfo info6 = new FormatInfo("tiff", "TIFF(II)");
                CompareItem item6 = new CompareItem(ACMethod.CompByte, 0, "0", "1", "0x49, 0x49, 0x2A");
                info6.CompareItemList.Add(item6);
                items.Add(info6);
                FormatInfo info7 = new FormatInfo("mpeg", "MPEG1/MPEG2");
                CompareItem item7 = new CompareItem(ACMethod.CompByte, 0, "0", "1", "0x00, 0x00, 0x01, 0xBA");
                info7.CompareItemList.Add(item7);
                items.Add(info7);
                FormatInfo info8 = new FormatInfo("m2v", "MPEG2(VIDEO)");
                CompareItem item8 = new CompareItem(ACMethod.CompByte, 0, "0", "1", "0x00, 0x00, 0x01, 0xB3");
                info8.CompareItemList.Add(item8);
                items.Add(info8);
                // The AVI and WAVE entries share the same first comparison and differ only in
                // their second step. Both require two passing steps, so neither can claim the
                // other's files.
                FormatInfo info9 = new FormatInfo("avi", "AVI");
                CompareItem item9 = new CompareItem(ACMethod.CompByte, 0, "0", "1", "0x52, 0x49, 0x46, 0x46");
                CompareItem item10 = new CompareItem(ACMethod.CompByte, 1, "8", "1", "0x41, 0x56, 0x49");
                info9.CompareItemList.Add(item9);
                info9.CompareItemList.Add(item10);
                items.Add(info9);
                FormatInfo info10 = new FormatInfo("3g2", "3GPP2(ftyp=3g2*)");
                CompareItem item11 = new CompareItem(ACMethod.CompByte, 0, "4", "1", "0x66, 0x74, 0x79, 0x70, 0x33, 0x67, 0x32");
                info10.CompareItemList.Add(item11);
                items.Add(info10);
                FormatInfo info11 = new FormatInfo("3g2", "3GPP2(ftyp=KDDI)");
                CompareItem item12 = new CompareItem(ACMethod.CompByte, 0, "4", "1", "0x66, 0x74, 0x79, 0x70, 0x4B, 0x44, 0x44, 0x49");
                info11.CompareItemList.Add(item12);
                items.Add(info11);
                FormatInfo info12 = new FormatInfo("3gp", "3GP(ftyp=3gp*)");
                CompareItem item13 = new CompareItem(ACMethod.CompByte, 0, "4", "1", "0x66, 0x74, 0x79, 0x70, 0x33, 0x67, 0x70");
                info12.CompareItemList.Add(item13);
                items.Add(info12);
                FormatInfo info13 = new FormatInfo("3gp", "3GP(ftyp=3gg*)");
                CompareItem item14 = new CompareItem(ACMethod.CompByte, 0, "4", "1", "0x66, 0x74, 0x79, 0x70, 0x33, 0x67, 0x67");
                info13.CompareItemList.Add(item14);
                items.Add(info13);
                FormatInfo info14 = new FormatInfo("3gp", "3GP(ftyp=3ge*)");
                CompareItem item15 = new CompareItem(ACMethod.CompByte, 0, "4", "1", "0x66, 0x74, 0x79, 0x70, 0x33, 0x67, 0x65");
                info14.CompareItemList.Add(item15);
                items.Add(info14);
                FormatInfo info15 = new FormatInfo("3gp", "3GP(ftyp=3gs*)");
                CompareItem item16 = new CompareItem(ACMethod.CompByte, 0, "4", "1", "0x66, 0x74, 0x79, 0x70, 0x33, 0x67, 0x73");
                info15.CompareItemList.Add(item16);
                items.Add(info15);
                FormatInfo info16 = new FormatInfo("mp4", "MP4(ftyp=avc1)");
                CompareItem item17 = new CompareItem(ACMethod.CompByte, 0, "4", "1", "0x66, 0x74, 0x79, 0x70, 0x61, 0x76, 0x63, 0x31");
                info16.CompareItemList.Add(item17);
                items.Add(info16);
                FormatInfo info17 = new FormatInfo("mp4", "MP4(ftyp=F4*)");
                CompareItem item18 = new CompareItem(ACMethod.CompByte, 0, "4", "1", "0x66, 0x74, 0x79, 0x70, 0x46, 0x34");
                info17.CompareItemList.Add(item18);
                items.Add(info17);
                FormatInfo info18 = new FormatInfo("mp4", "MP4(ftyp=iso*)");
                CompareItem item19 = new CompareItem(ACMethod.CompByte, 0, "4", "1", "0x66, 0x74, 0x79, 0x70, 0x69, 0x73, 0x6F");
                info18.CompareItemList.Add(item19);
                items.Add(info18);
                FormatInfo info19 = new FormatInfo("mp4", "MP4(ftyp=M4B)");
                CompareItem item20 = new CompareItem(ACMethod.CompByte, 0, "4", "1", "0x66, 0x74, 0x79, 0x70, 0x4D, 0x34, 0x42");
                info19.CompareItemList.Add(item20);
                items.Add(info19);
                FormatInfo info20 = new FormatInfo("mp4", "MP4(ftyp=M4P)");
                CompareItem item21 = new CompareItem(ACMethod.CompByte, 0, "4", "1", "0x66, 0x74, 0x79, 0x70, 0x4D, 0x34, 0x50");
                info20.CompareItemList.Add(item21);
                items.Add(info20);
                FormatInfo info21 = new FormatInfo("mp4", "MP4(ftyp=mmp4)");
                CompareItem item22 = new CompareItem(ACMethod.CompByte, 0, "4", "1", "0x66, 0x74, 0x79, 0x70, 0x6D, 0x6D, 0x70, 0x34");
                info21.CompareItemList.Add(item22);
                items.Add(info21);
                FormatInfo info22 = new FormatInfo("mp4", "MP4(ftyp=mp4*)");
                CompareItem item23 = new CompareItem(ACMethod.CompByte, 0, "4", "1", "0x66, 0x74, 0x79, 0x70, 0x6D, 0x70, 0x34");
                info22.CompareItemList.Add(item23);
                items.Add(info22);
                FormatInfo info23 = new FormatInfo("mp4", "MP4(ftyp=MSNV)");
                CompareItem item24 = new CompareItem(ACMethod.CompByte, 0, "4", "1", "0x66, 0x74, 0x79, 0x70, 0x4D, 0x53, 0x4E, 0x56");
                info23.CompareItemList.Add(item24);
                items.Add(info23);
                FormatInfo info24 = new FormatInfo("mp4", "MP4(ftyp=NDAS)");
                CompareItem item25 = new CompareItem(ACMethod.CompByte, 0, "4", "1", "0x66, 0x74, 0x79, 0x70, 0x4E, 0x44, 0x41, 0x53");
                info24.CompareItemList.Add(item25);
                items.Add(info24);
                FormatInfo info25 = new FormatInfo("mp4", "MP4(ftyp=NDS*)");
                CompareItem item26 = new CompareItem(ACMethod.CompByte, 0, "4", "1", "0x66, 0x74, 0x79, 0x70, 0x4E, 0x44, 0x53");
                info25.CompareItemList.Add(item26);
                items.Add(info25);
                FormatInfo info26 = new FormatInfo("mp4", "MP4(ftyp=NDX*)");
                CompareItem item27 = new CompareItem(ACMethod.CompByte, 0, "4", "1", "0x66, 0x74, 0x79, 0x70, 0x4E, 0x44, 0x58");
                info26.CompareItemList.Add(item27);
                items.Add(info26);
                FormatInfo info27 = new FormatInfo("m4a", "MP4(ftyp=M4A)");
                CompareItem item28 = new CompareItem(ACMethod.CompByte, 0, "4", "1", "0x66, 0x74, 0x79, 0x70, 0x4D, 0x34, 0x41");
                info27.CompareItemList.Add(item28);
                items.Add(info27);
                FormatInfo info28 = new FormatInfo("m4v", "MP4(ftyp=M4V)");
                CompareItem item29 = new CompareItem(ACMethod.CompByte, 0, "4", "1", "0x66, 0x74, 0x79, 0x70, 0x4D, 0x34, 0x56");
                info28.CompareItemList.Add(item29);
                items.Add(info28);
                FormatInfo info29 = new FormatInfo("mqv", "QuickTime(ftyp=mqt)");
                CompareItem item30 = new CompareItem(ACMethod.CompByte, 0, "4", "1", "0x66, 0x74, 0x79, 0x70, 0x6D, 0x71, 0x74");
                info29.CompareItemList.Add(item30);
                items.Add(info29);
                FormatInfo info30 = new FormatInfo("mov", "QuickTime(ftyp=qt)");
                CompareItem item31 = new CompareItem(ACMethod.CompByte, 0, "4", "1", "0x66, 0x74, 0x79, 0x70, 0x71, 0x74");
                info30.CompareItemList.Add(item31);
                items.Add(info30);
                FormatInfo info31 = new FormatInfo("mov", "QuickTime");
                CompareItem item32 = new CompareItem(ACMethod.CompByte, 0, "4", "1", "0x6D, 0x6F, 0x6F, 0x76");
                info31.CompareItemList.Add(item32);
                items.Add(info31);
                FormatInfo info32 = new FormatInfo("mp3", "MP3(ID3_TAG)");
                CompareItem item33 = new CompareItem(ACMethod.CompByte, 0, "0", "1", "0x49, 0x44, 0x33");
                info32.CompareItemList.Add(item33);
                items.Add(info32);
                FormatInfo info33 = new FormatInfo("mp3", "MP3(TAGなし)");
                CompareItem item34 = new CompareItem(ACMethod.CompByte, 0, "0", "1", "0xFF");
                CompareItem item35 = new CompareItem(ACMethod.CompBitOn, 1, "+0", "1", "0xF2");
                info33.CompareItemList.Add(item34);
                info33.CompareItemList.Add(item35);
                items.Add(info33);
                // WMV and WMA share a first comparison with the later ASF entry. They add a
                // numeric fetch and a further comparison, so they are tried before the one-step
                // ASF entry, which catches whatever remains.
                FormatInfo info34 = new FormatInfo("wmv", "WMV/WM");
                CompareItem item36 = new CompareItem(ACMethod.CompByte, 0, "0", "1", "0x30, 0x26, 0xB2, 0x75, 0x8E, 0x66, 0xCF, 0x11, 0xA6, 0xD9, 0x00, 0xAA, 0x00, 0x62, 0xCE, 0x6C");
                CompareItem item37 = new CompareItem(ACMethod.GetNumDatLE, 1, "+0", "8", "");
                CompareItem item38 = new CompareItem(ACMethod.CompByte, 2, "0", "#1", "0xC0, 0xEF, 0x19, 0xBC, 0x4D, 0x5B, 0xCF, 0x11, 0xA8, 0xFD, 0x00, 0x80, 0x5F, 0x5C, 0x44, 0x2B");
                info34.CompareItemList.Add(item36);
                info34.CompareItemList.Add(item37);
                info34.CompareItemList.Add(item38);
                items.Add(info34);
                FormatInfo info35 = new FormatInfo("wma", "WMA");
                CompareItem item39 = new CompareItem(ACMethod.CompByte, 0, "0", "1", "0x30, 0x26, 0xB2, 0x75, 0x8E, 0x66, 0xCF, 0x11, 0xA6, 0xD9, 0x00, 0xAA, 0x00, 0x62, 0xCE, 0x6C");
                CompareItem item40 = new CompareItem(ACMethod.GetNumDatLE, 1, "+0", "8", "");
                CompareItem item41 = new CompareItem(ACMethod.CompByte, 2, "0", "#1", "0x40, 0x9E, 0x69, 0xF8, 0x4D, 0x5B, 0xCF, 0x11, 0xA8, 0xFD, 0x00, 0x80, 0x5F, 0x5C, 0x44, 0x2B");
                info35.CompareItemList.Add(item39);
                info35.CompareItemList.Add(item40);
                info35.CompareItemList.Add(item41);
                items.Add(info35);
                FormatInfo info36 = new FormatInfo("asf", "ASF");
                CompareItem item42 = new CompareItem(ACMethod.CompByte, 0, "0", "1", "0x30, 0x26, 0xB2, 0x75, 0x8E, 0x66, 0xCF, 0x11, 0xA6, 0xD9, 0x00, 0xAA, 0x00, 0x62, 0xCE, 0x6C");
                info36.CompareItemList.Add(item42);
                items.Add(info36);
                FormatInfo info37 = new FormatInfo("flv", "FLV");
                CompareItem item43 = new CompareItem(ACMethod.CompByte, 0, "0", "1", "0x46, 0x4C, 0x56");
                info37.CompareItemList.Add(item43);
                items.Add(info37);
                FormatInfo info38 = new FormatInfo("swf", "SWF(uncompressed)");
                CompareItem item44 = new CompareItem(ACMethod.CompByte, 0, "0", "1", "0x46, 0x57, 0x53");
                info38.CompareItemList.Add(item44);
                items.Add(info38);
                FormatInfo info39 = new FormatInfo("swf", "SWF(compressed)");
                CompareItem item45 = new CompareItem(ACMethod.CompByte, 0, "0", "1", "0x43, 0x57, 0x53");
                info39.CompareItemList.Add(item45);
                items.Add(info39);
                FormatInfo info40 = new FormatInfo("zip", "ZIP");
                CompareItem item46 = new CompareItem(ACMethod.CompByte, 0, "0", "1", "0x50, 0x4B, 0x03, 0x04");
                info40.CompareItemList.Add(item46);
                items.Add(info40);
                FormatInfo info41 = new FormatInfo("ram", "RM/RAM/RMVB");
                CompareItem item47 = new CompareItem(ACMethod.CompByte, 0, "0", "1", "0x2E, 0x52, 0x4D, 0x46");
                info41.CompareItemList.Add(item47);
                items.Add(info41);
                FormatInfo info42 = new FormatInfo("ra", "RA");
                CompareItem item48 = new CompareItem(ACMethod.CompByte, 0, "0", "1", "0x2E, 0x72, 0x61, 0xFD");
                info42.CompareItemList.Add(item48);
                items.Add(info42);
                FormatInfo info43 = new FormatInfo("midi", "MIDI/MID");
                CompareItem item49 = new CompareItem(ACMethod.CompByte, 0, "0", "1", "0x4D, 0x54, 0x68, 0x64");
                info43.CompareItemList.Add(item49);
                items.Add(info43);
                FormatInfo info44 = new FormatInfo("wave", "WAVE/WAV");
                CompareItem item50 = new CompareItem(ACMethod.CompByte, 0, "0", "1", "0x52, 0x49, 0x46, 0x46");
                CompareItem item51 = new CompareItem(ACMethod.CompByte, 1, "8", "1", "0x57, 0x41, 0x56, 0x45");
                info44.CompareItemList.Add(item50);
                info44.CompareItemList.Add(item51);
                items.Add(info44);
                // Three comparisons against the same byte. The plain and TTS variants differ only
                // in the first offset and in the "+187" versus "+191" offsets of the later steps.
                FormatInfo info45 = new FormatInfo("ts", "MPEG2-TS/M2TS/M2T");
                CompareItem item52 = new CompareItem(ACMethod.CompByte, 0, "0", "1", "0x47");
                CompareItem item53 = new CompareItem(ACMethod.CompByte, 1, "+187", "1", "0x47");
                CompareItem item54 = new CompareItem(ACMethod.CompByte, 2, "+187", "1", "0x47");
                info45.CompareItemList.Add(item52);
                info45.CompareItemList.Add(item53);
                info45.CompareItemList.Add(item54);
                items.Add(info45);
                FormatInfo info46 = new FormatInfo("ts", "MPEG2-TS/M2TS/M2T(TTS)");
                CompareItem item55 = new CompareItem(ACMethod.CompByte, 0, "4", "1", "0x47");
                CompareItem item56 = new CompareItem(ACMethod.CompByte, 1, "+191", "1", "0x47");
                CompareItem item57 = new CompareItem(ACMethod.CompByte, 2, "+191", "1", "0x47");
                info46.CompareItemList.Add(item55);
                info46.CompareItemList.Add(item56);
                info46.CompareItemList.Add(item57);
                items.Add(info46);
                // Saves the built-in table so later runs load it from the file instead of
                // rebuilding it. This happens before PriorCheck, so the table is written even if
                // validation then throws.
                items.Write(folderPath);
            }
            // Runs on both loaded and built-in lists. Every returned list has passed validation,
            // so IsMatch never finds ErrFlag set on these entries.
            items.PriorCheck();
            return items;
        }
        /// <summary>
        /// Writes the list to FileFormat.xml under folderPath, creating the folder first if it does
        /// not exist.
        /// </summary>
        public void Write(string folderPath)
        {
            string fileName = folderPath + "\\FileFormat.xml";
            // Takes the folder part of the built file name rather than folderPath directly, so the
            // directory created is exactly the one the file will be written into.
            string path = Path.GetDirectoryName(fileName);
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            ComFunc.WriteXML<FormatInfoList>(this, fileName);
        }
    }
}
