using System;
using System.Drawing;

namespace AssistCollector
{
    /// <summary>サムネイルイメージ</summary>
    public class ThumbBmp : IThumbBmp
    {
        private ACFile acFile;
        private int seqNo;
        private ThumbType type;
        private Bitmap bmp;

        public ACFile ACFile { get { return acFile; } }
        public int SeqNo { get { return seqNo; } }
        public ThumbType Type { get { return type; } }
        public Bitmap Bmp { get { return bmp; } }

        public ThumbBmp(ACFile acFile, int seqNo)
        {
            this.acFile = acFile;
            this.seqNo = seqNo;
        }

        public ThumbBmp(ACFile acFile, int seqNo, ThumbType type, Bitmap bmp)
        {
            this.acFile = acFile;
            this.seqNo = seqNo;
            this.type = type;
            this.bmp = bmp;
        }

        public void Open()
        {
            throw new NotImplementedException();
        }

        public void Close()
        {
            throw new NotImplementedException();
        }

        public void Unlock()
        {
            throw new NotImplementedException();
        }
    }
}
