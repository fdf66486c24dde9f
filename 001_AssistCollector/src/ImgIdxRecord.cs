/*
 * Stores image-index records keyed by path, index and flag in a list that stays sorted by that
 * key, so lookups can use binary search. Add places each record at its sorted position, and
 * IndexOf searches with the same comparer. The order holds only while records enter through this
 * Add.
 */
using System.Collections.Generic;
using System;
using System.Windows.Forms;
using System.IO;

namespace AssistCollector
{
    public class ImgIdxRec
    {
        public int ImgIndex { get; set; }
        public string Path { get; set; }
        public int Index { get; set; }
        public uint RetFlag { get; set; }

        public ImgIdxRec()
        {
            // -1 marks an image index and an index that are not yet set.
            this.ImgIndex = -1;
            this.Path = "";
            this.Index = -1;
            this.RetFlag = 0;
        }
        public ImgIdxRec(int imgindex, string path, int index, uint retflag)
        {
            this.ImgIndex = imgindex;
            this.Path = path;
            this.Index = index;
            this.RetFlag = retflag;
        }
    }

    public class ImgIdxRecList : List<ImgIdxRec>, IComparer<ImgIdxRec>
    {
        public int Compare(ImgIdxRec x, ImgIdxRec y)
        {
            // The key is ordered by culture-sensitive path comparison, then by Index, then by
            // RetFlag.
            int cmp = string.Compare(x.Path, y.Path);
            if (0 == cmp)
            {
                // Explicit comparisons are used rather than subtraction, which could overflow for
                // large or unsigned values.
                cmp = (x.Index == y.Index) ? 0 : ((x.Index < y.Index) ? -1 : 1);
                if (0 == cmp)
                {
                    cmp = (x.RetFlag == y.RetFlag) ? 0 : ((x.RetFlag < y.RetFlag) ? -1 : 1);
                }
            }
            return cmp;
        }
        public int IndexOf(string path, int index, uint retflag)
        {
            ImgIdxRec tag = new ImgIdxRec(-1, path, index, retflag);
            int resIdx = BinarySearch(tag, this as IComparer<ImgIdxRec>);
            // BinarySearch returns a negative complement when the key is missing, and that is
            // reduced to -1 here.
            if(0 > resIdx)
                return -1;

            return resIdx;
        }

        public new int Add(ImgIdxRec rec)
        {
            int insertPos = BinarySearch(rec, this as IComparer<ImgIdxRec>);
            // When [A, C] is searched for B, BinarySearch gives ~1 = -2, which turns back into 1,
            // so B is inserted between them. An equal key is inserted at the matching index, so
            // duplicate keys are kept.
            insertPos = (0 > insertPos) ? ~insertPos : insertPos;

            Insert(insertPos, rec);
            
            return insertPos;
        }
    }
}
