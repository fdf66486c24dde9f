using System;
using System.Drawing;
using System.Threading;
using ACCom;

namespace AssistCollector
{
    /// <summary>
    /// サムネイルイメージ. Equal by file and page; a page of -1 stands for every page of the file.
    /// The bitmap is disposed once the cache has let it go and nobody has it open or locked.
    /// </summary>
    public class ThumbBmp : IThumbBmp, IExclusiveCacheItem
    {
        private ACFile acFile;
        private int seqNo;
        private ThumbType type;
        private Bitmap bmp;

        private int openCount;
        private bool locked;
        private bool cached;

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

        public override bool Equals(object obj)
        {
            ThumbBmp other = obj as ThumbBmp;
            return other != null && acFile.Id == other.acFile.Id
                && (seqNo == other.seqNo || seqNo == -1 || other.seqNo == -1);
        }

        public override int GetHashCode()
        {
            return acFile.Id;
        }

        /// <summary>One more user of the bitmap; waits while it is locked.</summary>
        public void Open()
        {
            lock (this)
            {
                while (locked)
                {
                    Monitor.Wait(this);
                }
                openCount++;
            }
        }

        /// <summary>Ends one user's Open.</summary>
        public void Close()
        {
            lock (this)
            {
                openCount--;
                disposeIfUnused();
            }
        }

        /// <summary>Ends the lock taken through ExclusiveCacheList.LockGet.</summary>
        public void Unlock()
        {
            lock (this)
            {
                locked = false;
                Monitor.PulseAll(this);
                disposeIfUnused();
            }
        }

        bool IExclusiveCacheItem.TryLock()
        {
            lock (this)
            {
                if (locked || 0 < openCount) return false;
                locked = true;
                return true;
            }
        }

        void IExclusiveCacheItem.Hold()
        {
            lock (this)
            {
                cached = true;
            }
        }

        void IExclusiveCacheItem.Release()
        {
            lock (this)
            {
                cached = false;
                disposeIfUnused();
            }
        }

        private void disposeIfUnused()
        {
            if (!cached && !locked && openCount <= 0 && bmp != null)
            {
                bmp.Dispose();
                bmp = null;
            }
        }
    }
}
