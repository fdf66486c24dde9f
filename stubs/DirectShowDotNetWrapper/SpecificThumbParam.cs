// Stand-in for the DirectShow movie wrapper DirectShowDotNetWrapper: video-thumbnail settings.
namespace DirectShowDotNetWrapper
{
    /// <summary>
    /// Settings for taking thumbnails from a video. XML-serialised inside ACParams.
    /// </summary>
    public class SpecificThumbParam
    {
        public bool IsEnabled { get; set; }
        public int Timeout { get; set; }
        public int IgnoreFirstTime { get; set; }
        public bool IgnoreBlackFrame { get; set; }
        public int BlackFrameThVal { get; set; }
        public bool IsEnabledGif { get; set; }
        public int NumOfGifFrame { get; set; }
        public double GetInterval { get; set; }
        public int UpdateInterval { get; set; }

        public SpecificThumbParam()
        {
        }

        public SpecificThumbParam(bool isEnabled, int timeout, int ignoreFirstTime, bool ignoreBlackFrame, int blackFrameThVal, bool isEnabledGif, int numOfGifFrame, double getInterval, int updateInterval)
        {
            IsEnabled = isEnabled;
            Timeout = timeout;
            IgnoreFirstTime = ignoreFirstTime;
            IgnoreBlackFrame = ignoreBlackFrame;
            BlackFrameThVal = blackFrameThVal;
            IsEnabledGif = isEnabledGif;
            NumOfGifFrame = numOfGifFrame;
            GetInterval = getInterval;
            UpdateInterval = updateInterval;
        }
    }
}
