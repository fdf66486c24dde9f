using System;
using System.Runtime.Serialization;

namespace AssistCollector
{
    /// <summary>
    /// Video or audio file. Its extra information is kept in VideoExInfo.
    /// </summary>
    [DataContract]
    public class ACFileVideo : ACFile
    {
        public static bool IsSupported(string fullPath, string lowerExtension)
        {
            throw new NotImplementedException();
        }

        public ACFileVideo(string fullPath, long size)
            : base(fullPath, size, ACFileTypes.Video)
        {
        }
    }
}
