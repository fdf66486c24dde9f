// Stand-in for the DirectShow movie wrapper DirectShowDotNetWrapper: video frame grabber.
using System;

namespace DirectShowDotNetWrapper
{
    /// <summary>
    /// Grabs frames of a video into bitmap files.
    /// </summary>
    public class MovieCapture2 : IDisposable
    {
        private readonly string filePath;
        private readonly SpecificThumbParam param;

        public MovieCapture2(string filePath, SpecificThumbParam param)
        {
            this.filePath = filePath;
            this.param = param;
        }

        /// <summary>
        /// Position of the capture in the video, in seconds.
        /// </summary>
        public double CurrentTime { get; private set; }

        public void StartCreateBitmap()
        {
            throw new NotImplementedException();
        }

        public void StopCreateBitmap()
        {
            throw new NotImplementedException();
        }

        public bool CheckCreateBitmap()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Paths of the bitmap files made so far.
        /// </summary>
        public string[] GetBitmap()
        {
            throw new NotImplementedException();
        }

        public void Dispose()
        {
            throw new NotImplementedException();
        }
    }
}
