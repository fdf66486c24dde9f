using System;
using System.Runtime.Serialization;

namespace AssistCollector
{
    /// <summary>
    /// Flash (swf) file. Its extra information is kept in SwfExInfo.
    /// </summary>
    [DataContract]
    public class ACFileSwf : ACFile
    {
        public static bool IsSupported(string fullPath, string lowerExtension)
        {
            throw new NotImplementedException();
        }

        public ACFileSwf(string fullPath, long size)
            : base(fullPath, size, ACFileTypes.Swf)
        {
        }
    }
}
