using System;

namespace AssistCollector
{
    /// <summary>
    /// Extra information of a Flash (swf) file.
    /// </summary>
    public class SwfExInfo : ACFileExInfo
    {
        public const byte CurrentVersion = 0x00;

        public SwfExInfo()
        {
            Type = ACFileTypes.Swf;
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
