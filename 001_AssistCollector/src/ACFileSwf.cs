/*
 * Represents a .swf file in the collection. It is recognized by its extension alone and previewed
 * with a FlashPlayer. Images can be fetched from it in bulk by a BulkFetchingOfSWFCmdProc, which
 * is built from the requested time range, interval, size and colour.
 */
using System;
using System.Drawing;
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
            if (".swf" == lowerExtension) return true;
            return false;
        }

        public ACFileSwf(string fullPath, long size)
            : base(fullPath, size, ACFileTypes.Swf)
        {
        }

        public override IPreview CreatePreview(IPreview oldPreview)
        {
            // Returns null when the old preview is already a FlashPlayer, so no new player is
            // created for it.
            if (oldPreview is FlashPlayer) return null;
            return new FlashPlayer();
        }

        public override bool CanBulkFetchingOfImage()
        {
            return true;
        }

        public override BulkFetchingCmdProc GetBulkFetchingCmdProc(DateTime fromTime, DateTime toTime, int getInterval, int width, int height, Color color)
        {
            return new BulkFetchingOfSWFCmdProc(this, fromTime, toTime, getInterval, width, height, color);
        }
    }
}
