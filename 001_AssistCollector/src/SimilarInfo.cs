/*
 * Serializes an image's similarity data into a fixed 144-byte block and reads it back. The Total
 * entries are written first, then the Area entries row by row.
 */
using ACThumbCom;
using MappingFile;

namespace AssistCollector
{
    public class SimilarInfo : IByteConvertible
    {
        public ImageData ImgData { get; set; }

        public static int Length
        {
            get { return 144; }
        }

        public SimilarInfo()
        {
            ImgData = new ImageData();
        }

        public byte[] GetByteData()
        {
            int idx = 0;
            // The element bytes must fit in 144 bytes, or CopyTo throws; any unused tail of the
            // block stays zero.
            var ret = new byte[Length];

            byte[] byteCh;
            for (int j = 0; j < ImgData.Total.Length; j++)
            {
                byteCh = ImgData.Total[j].GetByteData();
                byteCh.CopyTo(ret, idx);
                idx += byteCh.Length;
            }

            for (int j = 0; j < ImgData.Area.Length; j++)
            {
                for (int k = 0; k < ImgData.Area[j].Length; k++)
                {
                    byteCh = ImgData.Area[j][k].GetByteData();
                    byteCh.CopyTo(ret, idx);
                    idx += byteCh.Length;
                }
            }

            return ret;
        }

        public void LoadByteData(byte[] buffer)
        {
            int idx = 0;
            for (int j = 0; j < ImgData.Total.Length; j++)
            {
                // Each element is read from two bytes, in the order GetByteData writes them. Every
                // element must therefore serialize to exactly two bytes, or the offsets will not
                // line up.
                ImgData.Total[j].LoadByteData(buffer[idx], buffer[idx + 1]);
                idx += 2;
            }

            for (int j = 0; j < ImgData.Area.Length; j++)
            {
                for (int k = 0; k < ImgData.Area[j].Length; k++)
                {
                    ImgData.Area[j][k].LoadByteData(buffer[idx], buffer[idx + 1]);
                    idx += 2;
                }
            }
        }
    }
}
