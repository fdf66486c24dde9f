using System;

namespace AssistCollector
{
    /// <summary>
    /// Extra information of a video file.
    /// </summary>
    public class VideoExInfo : ACFileExInfo
    {
        public const byte CurrentVersion = 0x00;

        public VideoExInfo()
        {
            Type = ACFileTypes.Video;
            Version = CurrentVersion;
            Tags = "";
        }

        public override byte[] GetByteData()
        {
            throw new NotImplementedException();
        }

        public override void LoadByteData(byte[] buffer)
        {
            throw new NotImplementedException();
        }
    }
}
