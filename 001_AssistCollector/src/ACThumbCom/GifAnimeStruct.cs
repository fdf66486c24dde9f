using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace ACThumbCom
{
    /// <summary>
    /// Steps through the frames of an animated GIF shown in a PictureBox, each frame after its own
    /// delay.
    /// </summary>
    public class GifAnimeStruct
    {
        private readonly Bitmap bmp;
        private readonly FrameDimension dimension;
        private readonly int frameCount;
        /// <summary>Delay of each frame in 1/100 s.</summary>
        private readonly int[] delays;
        private int currentFrame;
        private DateTime nextUpdateTime;

        public GifAnimeStruct(Bitmap bmp)
        {
            this.bmp = bmp;
            dimension = new FrameDimension(bmp.FrameDimensionsList[0]);
            frameCount = bmp.GetFrameCount(dimension);

            // Property 0x5100 holds the frame delays, 4 bytes each; libgdiplus holds only the
            // active frame's, so each frame is selected before it is read.
            delays = new int[frameCount];
            for (int i = 0; i < frameCount; i++)
            {
                bmp.SelectActiveFrame(dimension, i);
                byte[] value = bmp.GetPropertyItem(0x5100).Value;
                delays[i] = BitConverter.ToInt32(value, value.Length < (i + 1) * 4 ? 0 : i * 4);
            }
            bmp.SelectActiveFrame(dimension, 0);
            nextUpdateTime = DateTime.UtcNow.AddMilliseconds(delays[0] * 10);
        }

        /// <summary>True once selecting a frame has failed; the animation then stays as it is.</summary>
        public bool IsErrored { get; private set; }

        /// <summary>
        /// Moves to the next frame when its time has come; true when the frame changed.
        /// </summary>
        public bool UpdateFrame()
        {
            DateTime now = DateTime.UtcNow;
            if (IsErrored || now < nextUpdateTime) return false;

            try
            {
                currentFrame = (currentFrame + 1) % frameCount;
                bmp.SelectActiveFrame(dimension, currentFrame);
                nextUpdateTime = now.AddMilliseconds(delays[currentFrame] * 10);
                return true;
            }
            catch (Exception)
            {
                IsErrored = true;
                return false;
            }
        }

        /// <summary>
        /// Goes back to the first frame.
        /// </summary>
        public void InitialActiveFrame()
        {
            currentFrame = 0;
            bmp.SelectActiveFrame(dimension, 0);
            nextUpdateTime = DateTime.UtcNow.AddMilliseconds(delays[0] * 10);
        }
    }
}
