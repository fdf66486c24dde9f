using System;
using System.Drawing;
using System.Drawing.Imaging;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats.Gif;
using SixLabors.ImageSharp.PixelFormats;
using Color = System.Drawing.Color;
using Rectangle = System.Drawing.Rectangle;

namespace ACThumbCom
{
    /// <summary>
    /// Encodes bitmaps into an animated GIF file (with the ImageSharp GIF encoder). The frames
    /// stay the caller's: they are read, never disposed.
    /// </summary>
    public class GifFileCreator : IDisposable
    {
        private readonly Bitmap[] frames;

        public GifFileCreator(Bitmap[] frames)
        {
            this.frames = frames;
        }

        /// <summary>
        /// Set to true to stop MakeAnimetedGifFile2.
        /// </summary>
        public bool DoCancel { get; set; }

        /// <summary>
        /// Progress of MakeAnimetedGifFile2, 0 to 100; 100 once it has returned, whatever the result.
        /// </summary>
        public int PercentComplete { get; private set; }

        /// <summary>
        /// Writes the frames, each shown delayTime hundredths of a second and looping for ever, at
        /// the size of the first frame on bgColor. False when cancelled (no file is written).
        /// </summary>
        public bool MakeAnimetedGifFile2(string filePath, int delayTime, Color bgColor)
        {
            PercentComplete = 0;
            try
            {
                int width = frames[0].Width;
                int height = frames[0].Height;
                using (Image<Rgba32> gif = new Image<Rgba32>(width, height))
                {
                    gif.Metadata.GetGifMetadata().RepeatCount = 0;
                    for (int i = 0; i < frames.Length; i++)
                    {
                        if (DoCancel) return false;

                        using (Image<Rgba32> frame = toImage(frames[i], width, height, bgColor))
                        {
                            frame.Frames.RootFrame.Metadata.GetGifMetadata().FrameDelay = delayTime;
                            gif.Frames.AddFrame(frame.Frames.RootFrame);
                        }
                        // Encoding counts as the last tenth.
                        PercentComplete = (i + 1) * 90 / frames.Length;
                    }
                    gif.Frames.RemoveFrame(0);

                    if (DoCancel) return false;
                    gif.Save(filePath, new GifEncoder());
                }
                return true;
            }
            finally
            {
                PercentComplete = 100;
            }
        }

        /// <summary>The frames belong to the caller, so there is nothing to free.</summary>
        public void Dispose()
        {
        }

        private static Image<Rgba32> toImage(Bitmap bmp, int width, int height, Color bgColor)
        {
            using (Bitmap canvas = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (Graphics g = Graphics.FromImage(canvas))
                {
                    g.Clear(bgColor);
                    g.DrawImage(bmp, 0, 0, bmp.Width, bmp.Height);
                }

                Image<Rgba32> image = new Image<Rgba32>(width, height);
                BitmapData data = canvas.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                try
                {
                    byte[] row = new byte[width * 4];
                    for (int y = 0; y < height; y++)
                    {
                        System.Runtime.InteropServices.Marshal.Copy(data.Scan0 + y * data.Stride, row, 0, row.Length);
                        for (int x = 0; x < width; x++)
                        {
                            // GDI+ keeps 32 bpp pixels as B, G, R, A.
                            image[x, y] = new Rgba32(row[x * 4 + 2], row[x * 4 + 1], row[x * 4], row[x * 4 + 3]);
                        }
                    }
                }
                finally
                {
                    canvas.UnlockBits(data);
                }
                return image;
            }
        }
    }
}
