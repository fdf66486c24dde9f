using System;

namespace AssistCollector
{
    /// <summary>
    /// Extra information of an image read by a Susie plug-in.
    /// </summary>
    public class SusieExInfo : ACFileExInfo
    {
        public const byte CurrentVersion = 0x00;

        public override string PixelCount { get; set; }

        public SusieExInfo()
        {
            Type = ACFileTypes.Susie;
            Version = CurrentVersion;
            Tags = "";
            PixelCount = "";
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
