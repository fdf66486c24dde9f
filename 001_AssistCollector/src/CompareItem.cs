/*
 * Describes one step of a rule that inspects a file's bytes. The step either searches a window for
 * a byte pattern (exact bytes, required bits on, or required bits off) or reads bytes out as raw
 * data or as an 8-byte-max integer. The string properties parse settings text, and a parse failure
 * is kept in ErrMsg instead of being thrown. Index, Length and Data may name another list item
 * with "#n", whose read data then supplies the value, and a "+"/"-" prefix on Index makes the
 * offset relative to the EndIndex of item seqNum - 1. Items must be reset with Initial and
 * evaluated in list order, so that referenced items already hold EndIndex and data.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using ACCom;

namespace AssistCollector
{
    public class CompareItem
    {
        /// <summary>
        /// Selects compare or read behaviour in IsMatch, IsMatchComp and GetReadNumData.
        /// </summary>
        ACMethod method;
        /// <summary>
        /// Besides being shown as SeqNum, it locates the base item for a relative Index:
        /// itemList[seqNum - 1].
        /// </summary>
        int seqNum;
        /// <summary>
        /// File offset just past the last matched or read byte; -1 after Initial marks "not
        /// evaluated or not matched", which CalcIndex rejects.
        /// </summary>
        long endIndex;
        /// <summary>
        /// 0 = absolute offset, 1 = add to the base item's EndIndex, -1 = subtract from it.
        /// </summary>
        int indexPlusMinus;
        /// <summary>
        /// -1 means the literal index is used; otherwise the list position whose numeric read data
        /// supplies the offset.
        /// </summary>
        int indexSeqNo;
        long index;
        /// <summary>
        /// -1 means the literal length is used; otherwise the list position whose numeric read data
        /// supplies the length.
        /// </summary>
        int lengthSeqNo;
        long length;
        /// <summary>
        /// -1 means data is literal; otherwise the list position of a GetByteDat item whose bytes
        /// are the pattern.
        /// </summary>
        int dataSeqNo;
        /// <summary>
        /// For compare methods this is the pattern; for Get methods it receives the bytes read by
        /// the last IsMatch.
        /// </summary>
        byte[] data;
        /// <summary>
        /// Only failures write this, so a later successful set does not clear an earlier error.
        /// </summary>
        string errMsg;

        public string Method
        {
            get { return method.ToString(); }
            set
            {
                try
                {
                    // Reset before parsing so that a failed parse leaves CompByte, not the
                    // previous method.
                    method = ACMethod.CompByte;
                    method = (ACMethod)Enum.Parse(typeof(ACMethod), value);
                }
                catch (Exception exc) { errMsg = "Method=" + value + "(" + exc.Message + ")"; }
            }
        }

        public string SeqNum
        {
            get { return seqNum.ToString(); }
            set
            {
                try
                {
                    // A failed conversion leaves -1 rather than the old value.
                    seqNum = -1;
                    seqNum = Convert.ToInt32(value);
                }
                catch (Exception exc) { errMsg = "SeqNum=" + value + "(" + exc.Message + ")"; }
            }
        }

        public long EndIndex { get { return endIndex; } }

        public int IndexSeqNo { get { return indexSeqNo; } }

        public string Index
        {
            get
            {
                // Rebuilds the text form, e.g. indexPlusMinus -1 with indexSeqNo 3 gives "-#3",
                // and +1 with index 16 gives "+16".
                string plmns = "";
                if (1 == indexPlusMinus)
                {
                    plmns = "+";
                }
                else if (-1 == indexPlusMinus)
                {
                    plmns = "-";
                }
                if (0 <= indexSeqNo)
                {
                    return plmns + "#" + indexSeqNo.ToString();
                }
                return plmns + index.ToString();
            }
            set
            {
                try
                {
                    // Reset first, so that on any failure the item falls back to absolute offset
                    // 0.
                    index = 0;
                    indexSeqNo = -1;
                    indexPlusMinus = 0;
                    value = value.Trim();
                    // A sign is stripped only when something follows, so "-5" gives indexPlusMinus
                    // -1 with index 5 (the magnitude is kept here and CalcIndex negates it), while
                    // a lone "-" reaches Convert.ToInt32 and fails.
                    if (1 < value.Length)
                    {
                        if ('+' == value[0])
                        {
                            indexPlusMinus = 1;
                            value = value.Substring(1);
                        }
                        else if ('-' == value[0])
                        {
                            indexPlusMinus = -1;
                            value = value.Substring(1);
                        }
                    }
                    // "#2" refers to list item 2; a bare "#" is not treated as a reference and
                    // fails in Convert.ToInt32.
                    if (1 < value.Length && '#' == value[0])
                    {
                        indexSeqNo = Convert.ToInt32(value.Substring(1));
                    }
                    else
                    {
                        index = Convert.ToInt32(value);
                    }
                }
                catch (Exception exc) { errMsg = "Index=" + value + "(" + exc.Message + ")"; }
            }
        }

        public int LengthSeqNo { get { return lengthSeqNo; } }

        public string Length
        {
            get
            {
                if (0 <= lengthSeqNo)
                {
                    return "#" + lengthSeqNo.ToString();
                }
                return length.ToString();
            }
            set
            {
                try
                {
                    // Reset first; "#n" references item n, anything else must parse as a whole
                    // number.
                    length = 0;
                    lengthSeqNo = -1;
                    value = value.Trim();
                    if (1 < value.Length && '#' == value[0])
                    {
                        lengthSeqNo = Convert.ToInt32(value.Substring(1));
                    }
                    else
                    {
                        length = Convert.ToInt32(value);
                    }
                }
                catch (Exception exc) { errMsg = "Length=" + value + "(" + exc.Message + ")"; }
            }
        }

        public int DataSeqNo { get { return dataSeqNo; } }

        public string Data
        {
            get
            {
                // Renders the reference as "#n" or literal bytes as hex, e.g. {0x1F, 0xA0} gives
                // "0x1F,0xA0".
                if (0 <= dataSeqNo)
                {
                    return "#" + dataSeqNo.ToString();
                }
                string comma = "";
                StringBuilder sb = new StringBuilder();
                foreach (byte val in data)
                {
                    sb.Append(comma + "0x" + string.Format("{0:X2}", val));
                    comma = ",";
                }
                return sb.ToString();
            }
            set
            {
                try
                {
                    dataSeqNo = -1;
                    // Null or blank input leaves an empty pattern and no reference.
                    data = new byte[0];
                    if (null != value)
                    {
                        value = value.Trim();
                        if (0 < value.Length)
                        {
                            if (1 < value.Length && '#' == value[0])
                            {
                                dataSeqNo = Convert.ToInt32(value.Substring(1));
                            }
                            else
                            {
                                // Each comma-separated token is parsed as hex (Convert.ToByte with
                                // base 16 also accepts a "0x" prefix).
                                string[] split = value.Split(',');
                                data = new byte[split.Length];
                                for (int i = 0; i < split.Length; i++)
                                {
                                    split[i] = split[i].Trim();
                                    try
                                    {
                                        data[i] = Convert.ToByte(split[i], 16);
                                    }
                                    catch
                                    {
                                        // A bad or out-of-range token becomes 0 instead of setting
                                        // ErrMsg, e.g. "41,zz" gives {0x41, 0x00}.
                                        data[i] = 0;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception exc) { errMsg = "Data=" + value + "(" + exc.Message + ")"; }
            }
        }

        public string ErrMsg
        {
            get
            {
                // Never returns null, so callers can test for an empty string.
                if (null == errMsg)
                {
                    return "";
                }
                return errMsg;
            }
        }

        public CompareItem()
        {
            // Index, Length and Data are set through their properties so that the parsing and
            // resets also apply to defaults.
            method = ACMethod.CompByte;
            seqNum = -1;
            Index = "0";
            Length = "-1";
            Data = null;
        }

        public CompareItem(ACMethod m, int seq, string idx, string len, string dat)
        {
            // Method and sequence number are stored directly; only idx, len and dat go through
            // parsing, and their failures land in ErrMsg.
            method = m;
            seqNum = seq;
            Index = idx;
            Length = len;
            Data = dat;
        }

        public void Initial()
        {
            // Clears the previous result so that a stale EndIndex cannot feed a relative Index.
            // Data from earlier reads is also dropped for Get methods, while compare patterns are
            // kept.
            endIndex = -1;
            if (ACMethod.GetByteDat == method
                    || ACMethod.GetNumDatBE == method
                    || ACMethod.GetNumDatLE == method)
            {
                data = new byte[0];
            }
        }

        public bool IsMatch(List<CompareItem> itemList, FileStream fs, byte[] head)
        {
            bool result = false;
            // Methods not listed fall through and report false; exceptions from the Calc methods
            // propagate to the caller.
            switch (method)
            {
                case ACMethod.CompByte:
                    result = IsMatchComp(itemList, fs, head);
                    break;
                case ACMethod.CompBitOn:
                    result = IsMatchComp(itemList, fs, head);
                    break;
                case ACMethod.CompBitOff:
                    result = IsMatchComp(itemList, fs, head);
                    break;
                case ACMethod.GetNumDatBE:
                    result = IsMatchGetData(itemList, fs, head);
                    break;
                case ACMethod.GetNumDatLE:
                    result = IsMatchGetData(itemList, fs, head);
                    break;
                case ACMethod.GetByteDat:
                    result = IsMatchGetData(itemList, fs, head);
                    break;
                default:
                    break;
            }
            return result;
        }

        private bool IsMatchComp(List<CompareItem> itemList, FileStream fs, byte[] head)
        {
            // The head buffer is assumed to hold the file from offset 0.
            long headIndex = (long)0;
            byte[] headData = head;
            long idx = CalcIndex(itemList);
            long len = CalcLength(itemList);
            long readLen = len;

            byte[] dataChk = CalcData(itemList);
            // Covers a referenced item that is not GetByteDat (null) or has read nothing (empty).
            if (null == dataChk || 0 == dataChk.Length)
            {
                throw new Exception(SeqNum + ":Data=" + Data + "（データが取得できません）");
            }
            // The window must hold len start positions plus the pattern's tail, e.g. len 10 and a
            // 4-byte pattern gives 13 bytes.
            readLen = len + dataChk.Length - 1;
            // For len of 0 or less, at least the pattern's length is read.
            if (readLen < dataChk.Length)
            {
                readLen = dataChk.Length;
            }

            // Head bytes are reused only when the whole window lies inside them; otherwise the
            // window is read from the stream and headIndex moves to idx.
            if (idx < headIndex || idx + readLen > headIndex + headData.Length)
            {
                headData = ComFunc.ReadFileData(fs, idx, readLen);
                headIndex = idx;
            }

            // pos indexes headData and len counts the remaining start positions, so at most len
            // positions are tried. The headData.Length bound stops the loop before the pattern
            // would run past the buffer, and len of 0 or less tries none.
            for (long pos = idx - headIndex; (0 < len) && (pos <= ((long)headData.Length) - ((long)dataChk.Length)); pos++, len--)
            {
                bool matchFlg = true;
                for (int i = 0; i < dataChk.Length; i++)
                {
                    switch (method)
                    {
                        case ACMethod.CompByte:
                            matchFlg = dataChk[i] == headData[pos + i];
                            break;
                        case ACMethod.CompBitOn:
                            // Every bit set in the pattern must be set in the file byte, e.g.
                            // pattern 0x81 against 0xC1 gives 0x81, a match.
                            matchFlg = (dataChk[i] & headData[pos + i]) == dataChk[i];
                            break;
                        case ACMethod.CompBitOff:
                            // Every bit clear in the pattern must be clear in the file byte, e.g.
                            // pattern 0x0F matches 0x05 (OR is 0x0F) but not 0x15 (OR is 0x1F).
                            matchFlg = (dataChk[i] | headData[pos + i]) == dataChk[i];
                            break;
                    }
                    if ( !matchFlg ) break;
                }
                if (matchFlg)
                {
                    // Absolute offset after the match, e.g. headIndex 100, pos 2 and a 4-byte
                    // pattern give 106.
                    endIndex = headIndex + pos + (long)dataChk.Length;
                    return true;
                }
            }
            return false;
        }

        private bool IsMatchGetData(List<CompareItem> itemList, FileStream fs, byte[] head)
        {
            long headIndex = (long)0;
            byte[] headData = head;

            long idx = CalcIndex(itemList);
            long len = CalcLength(itemList);
            if (ACMethod.GetNumDatBE == method || ACMethod.GetNumDatLE == method)
            {
                // The bytes are later decoded into an Int64, so at most 8 are allowed.
                if(8 < len)
                {
                    throw new Exception(SeqNum + ":Length=" + len.ToString() + "（数値データ取得に8以上のLength値を指定できません）");
                }
            }

            if (idx < headIndex || idx + len > headIndex + headData.Length)
            {
                headData = ComFunc.ReadFileData(fs, idx, len);
                headIndex = idx;
            }

            // Sized to the requested length; on a short read the unfilled tail stays zero.
            data = new byte[len];
            long writePos = (long)0;
            for (long pos = idx - headIndex; (0 < len) && (pos < (long)headData.Length); len--, pos++, writePos++)
            {
                data[writePos] = headData[pos];
            }
            // Bytes still owed mean the buffer ended before len bytes were copied, so the read
            // counts as failed.
            if (0 < len)
            {
                return false;
            }
            endIndex = idx + (long)data.Length;
            return true;
        }

        public long CalcIndex(List<CompareItem> itemList)
        {
            long calcIdx = (long)0;
            // The base is the end of item seqNum - 1, e.g. seqNum 3 uses itemList[2].EndIndex.
            if (0 != indexPlusMinus)
            {
                calcIdx = itemList[seqNum - 1].EndIndex;
                if (-1 == calcIdx)
                {
                    throw new Exception(SeqNum + ":Index=" + Index + "（データが取得できません）");
                }
            }

            long wkCalcIdx = index;
            if (0 <= indexSeqNo)
            {
                wkCalcIdx = itemList[indexSeqNo].GetReadNumData();
                if (-1 == wkCalcIdx)
                {
                    throw new Exception(SeqNum + ":Index=" + Index + "（データが取得できません）");
                }
            }

            // Example: base EndIndex 200 with "-#1", where item 1 read 16, gives 200 - 16 = 184;
            // with no sign the base is 0 and the offset is absolute.
            if (0 > indexPlusMinus)
            {
                wkCalcIdx = -wkCalcIdx;
            }

            return calcIdx + wkCalcIdx;
        }

        public long CalcLength(List<CompareItem> itemList)
        {
            if (0 <= lengthSeqNo)
            {
                // Example: item lengthSeqNo read {0x20} as GetNumDatLE, so the length is 32.
                long len = itemList[lengthSeqNo].GetReadNumData();
                if (-1 == len)
                {
                    throw new Exception(SeqNum + ":Length=" + Length + "（データが取得できません）");
                }
                return len;
            }
            return length;
        }

        public byte[] CalcData(List<CompareItem> itemList)
        {
            if (0 <= dataSeqNo)
            {
                // Only a GetByteDat item yields bytes; any other yields null, which IsMatchComp
                // rejects.
                return itemList[dataSeqNo].GetReadByteData();
            }
            return data;
        }

        public byte[] GetReadByteData()
        {
            if (ACMethod.GetByteDat != method)
            {
                return null;
            }
            return data;
        }

        /// <summary>
        /// -1 means "nothing read", so a value that is really -1 is indistinguishable from that.
        /// Short data is zero-padded to the 8 bytes BitConverter reads from offset 0.
        /// </summary>
        public long GetReadNumData()
        {
            if (null != data && 0 < data.Length)
            {
                if (ACMethod.GetNumDatLE == method)
                {
                    // Example: data {0x34, 0x12} pads to {0x34, 0x12, 0, …}; on a little-endian
                    // machine BitConverter reads this as 0x1234 = 4660.
                    byte[] numdat = new byte[Math.Max(data.Length, 8)];
                    data.CopyTo(numdat, 0);
                    return BitConverter.ToInt64(numdat, 0);
                }
                else if (ACMethod.GetNumDatBE == method)
                {
                    byte[] revdat = new byte[Math.Max(data.Length, 8)];
                    data.CopyTo(revdat, 0);
                    // Only the read bytes are reversed, so big-endian {0x12, 0x34} becomes {0x34,
                    // 0x12, 0, …} and also gives 4660.
                    Array.Reverse(revdat, 0, data.Length);
                    return BitConverter.ToInt64(revdat, 0);
                }
            }
            return -1;
        }
    }
}
