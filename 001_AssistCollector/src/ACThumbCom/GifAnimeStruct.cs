using System;
using System.Drawing;

namespace ACThumbCom
{
    /// <summary>
    /// Steps through the frames of an animated GIF shown in a PictureBox.
    /// </summary>
    public class GifAnimeStruct
    {
        private readonly Bitmap bmp;

        public GifAnimeStruct(Bitmap bmp)
        {
            this.bmp = bmp;
        }

        public bool IsErrored { get; private set; }

        /// <summary>
        /// Moves to the next frame when its time has come; true when the frame changed.
        /// </summary>
        public bool UpdateFrame()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Goes back to the first frame.
        /// </summary>
        public void InitialActiveFrame()
        {
            throw new NotImplementedException();
        }
    }
}
