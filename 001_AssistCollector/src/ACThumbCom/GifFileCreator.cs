using System;
using System.Drawing;

namespace ACThumbCom
{
    /// <summary>
    /// Encodes bitmaps into an animated GIF file.
    /// </summary>
    public class GifFileCreator : IDisposable
    {
        private readonly Bitmap[] frames;

        public GifFileCreator(Bitmap[] frames)
        {
            this.frames = frames;
        }

        /// <summary>
        /// Set to true to stop MakeAnimetedGifFile2.
        /// </summary>
        public bool DoCancel { get; set; }

        /// <summary>
        /// Progress of MakeAnimetedGifFile2, 0 to 100.
        /// </summary>
        public int PercentComplete { get; private set; }

        public bool MakeAnimetedGifFile2(string filePath, int delayTime, Color bgColor)
        {
            throw new NotImplementedException();
        }

        public void Dispose()
        {
            throw new NotImplementedException();
        }
    }
}
