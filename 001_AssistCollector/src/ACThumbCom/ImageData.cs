using System;
using System.Drawing;

namespace ACThumbCom
{
    /// <summary>
    /// Colour features of an image for finding similar images.
    /// </summary>
    public class ImageData
    {
        /// <summary>
        /// One colour feature value, stored in 2 bytes.
        /// </summary>
        public class ColorValue
        {
            public byte[] GetByteData()
            {
                throw new NotImplementedException();
            }

            public void LoadByteData(byte b0, byte b1)
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Features of the whole image.
        /// </summary>
        public ColorValue[] Total { get; }

        /// <summary>
        /// Features of each area of the image.
        /// </summary>
        public ColorValue[][] Area { get; }

        public void Analyze(Bitmap bmp)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Negative when the areas of the two images do not match within threshold; otherwise a sort key.
        /// </summary>
        public static int IsAreaMatch(ImageData data1, ImageData data2, int threshold)
        {
            throw new NotImplementedException();
        }
    }
}
