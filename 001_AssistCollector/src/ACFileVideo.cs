using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace AssistCollector
{
    /// <summary>
    /// Video or audio file. Its extra information is kept in VideoExInfo.
    /// </summary>
    [DataContract]
    public class ACFileVideo : ACFile
    {
        /// <summary>
        /// Supported when the extension has an enabled entry in the video format settings.
        /// </summary>
        public static bool IsSupported(string fullPath, string lowerExtension)
        {
            var info = ResMgr.Params.VideoFormatInfoList.GetFormatInfo(lowerExtension);
            if (info != null) return true;
            return false;
        }

        public ACFileVideo(string fullPath, long size)
            : base(fullPath, size, ACFileTypes.Video)
        {
        }

        public override IPreview CreatePreview(IPreview oldPreview)
        {
            if (oldPreview is VideoPlayer) return null;
            return new VideoPlayer();
        }

        public override bool CanBulkFetchingOfImage()
        {
            return true;
        }

        public override BulkFetchingCmdProc GetBulkFetchingCmdProc(DateTime fromTime, DateTime toTime, int getInterval, int width, int height, Color color)
        {
            return new BulkFetchingOfVideoCmdProc(this, fromTime, toTime, getInterval, width, height, color);
        }
    }
}
