using System;

namespace AssistCollector
{
    /// <summary>
    /// Extra information of an archive read by a Susie plug-in.
    /// </summary>
    public class SArcExInfo : ACFileExInfo
    {
        public const byte CurrentVersion = 0x00;

        public override string FileCount { get; set; }

        public SArcExInfo()
        {
            Type = ACFileTypes.SusieArc;
            Version = CurrentVersion;
            Tags = "";
            FileCount = "";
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
