using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace ACThumbCom
{
    /// <summary>
    /// Colour features of an image for finding similar images: a colour histogram of the whole
    /// image (Total) and one of each of its areas (Area, 4 across and 2 down).
    /// Each histogram has 8 bins, one for each corner of the RGB cube (red, green and blue each low
    /// or high). A pixel is shared between the bins by how near its colour is to each corner, so
    /// a small change of colour moves the values only a little. A bin's value is its share of the
    /// pixels in 1/10000, so the 8 values of a histogram add up to about 10000.
    /// </summary>
    public class ImageData
    {
        /// <summary>
        /// One colour feature value, stored in 2 bytes.
        /// </summary>
        public class ColorValue
        {
            /// <summary>Share of the pixels, 0 to 10000.</summary>
            public int Value { get; set; }

            public byte[] GetByteData()
            {
                return new byte[] { (byte)(Value & 0xFF), (byte)(Value >> 8) };
            }

            public void LoadByteData(byte b0, byte b1)
            {
                Value = b0 | (b1 << 8);
            }
        }

        public const int BinCount = 8;
        public const int AreaColumns = 4;
        public const int AreaRows = 2;
        /// <summary>The image is reduced to this many pixels a side of each area before counting.</summary>
        private const int AreaSize = 16;
        private const int Scale = 10000;

        /// <summary>
        /// Features of the whole image.
        /// </summary>
        public ColorValue[] Total { get; }

        /// <summary>
        /// Features of each area of the image, row by row.
        /// </summary>
        public ColorValue[][] Area { get; }

        public ImageData()
        {
            Total = newHistogram();
            Area = new ColorValue[AreaColumns * AreaRows][];
            for (int i = 0; i < Area.Length; i++)
            {
                Area[i] = newHistogram();
            }
        }

        public void Analyze(Bitmap bmp)
        {
            int width = AreaColumns * AreaSize;
            int height = AreaRows * AreaSize;
            double[] total = new double[BinCount];
            double[][] area = new double[Area.Length][];
            for (int i = 0; i < area.Length; i++)
            {
                area[i] = new double[BinCount];
            }

            using (Bitmap small = new Bitmap(width, height, PixelFormat.Format32bppArgb))
            {
                using (Graphics g = Graphics.FromImage(small))
                {
                    g.InterpolationMode = InterpolationMode.HighQualityBilinear;
                    g.DrawImage(bmp, 0, 0, width, height);
                }

                BitmapData data = small.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                byte[] pixels = new byte[data.Stride * height];
                Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
                small.UnlockBits(data);

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        int p = y * data.Stride + x * 4;
                        // 32 bpp pixels are B, G, R, A.
                        double r = pixels[p + 2] / 255.0;
                        double gr = pixels[p + 1] / 255.0;
                        double b = pixels[p] / 255.0;
                        double[] histogram = area[(y / AreaSize) * AreaColumns + x / AreaSize];
                        for (int bin = 0; bin < BinCount; bin++)
                        {
                            double weight = ((bin & 4) != 0 ? r : 1 - r)
                                * ((bin & 2) != 0 ? gr : 1 - gr)
                                * ((bin & 1) != 0 ? b : 1 - b);
                            histogram[bin] += weight;
                            total[bin] += weight;
                        }
                    }
                }
            }

            setHistogram(Total, total, width * height);
            for (int i = 0; i < Area.Length; i++)
            {
                setHistogram(Area[i], area[i], AreaSize * AreaSize);
            }
        }

        /// <summary>
        /// Compares the images area by area. Negative when the histograms of some area share less
        /// than threshold percent; otherwise how much they differ in all (0 for the same image),
        /// so a smaller value is a closer match.
        /// </summary>
        public static int IsAreaMatch(ImageData data1, ImageData data2, int threshold)
        {
            int difference = 0;
            for (int i = 0; i < data1.Area.Length; i++)
            {
                int common = 0;
                for (int bin = 0; bin < BinCount; bin++)
                {
                    common += Math.Min(data1.Area[i][bin].Value, data2.Area[i][bin].Value);
                }
                if (common * 100 < threshold * Scale) return -1;

                difference += Scale - common;
            }
            return difference;
        }

        private static ColorValue[] newHistogram()
        {
            ColorValue[] histogram = new ColorValue[BinCount];
            for (int bin = 0; bin < BinCount; bin++)
            {
                histogram[bin] = new ColorValue();
            }
            return histogram;
        }

        private static void setHistogram(ColorValue[] histogram, double[] sums, int pixelCount)
        {
            for (int bin = 0; bin < BinCount; bin++)
            {
                histogram[bin].Value = (int)Math.Round(sums[bin] * Scale / pixelCount);
            }
        }
    }
}
