// Stand-in for the Flash player control FlashPanel. Flash has no player here: this plain panel
// shows the file's icon, and that icon is the panel's current image.
using System;
using System.Drawing;
using System.Windows.Forms;
using ACCom;

namespace AssistCollector
{
    /// <summary>
    /// Control that "plays" an SWF file by showing its icon.
    /// </summary>
    public class FlashPanel : UserControl, IPlayer
    {
        private Bitmap image;

        /// <summary>Nothing plays, so nothing completes.</summary>
        public event EventHandler NotifyCompleted
        {
            add { }
            remove { }
        }

        public int StretchToFit { get; set; }

        public bool Mute { get; set; }

        public int Volume { get; set; }

        /// <summary>Always 0: there is no timeline.</summary>
        public double CurrentPosition
        {
            get { return 0; }
            set { }
        }

        public double MovieLength
        {
            get { return 0; }
        }

        public bool CanGetMovieLength
        {
            get { return false; }
        }

        public bool CanSeek
        {
            get { return false; }
        }

        /// <summary>Shows the file's icon at the panel's size.</summary>
        public void LoadFile(string filePath)
        {
            RemoveFile();
            image = ComFunc.GetIconBitmap(filePath, Width, Height, BackColor);
            Invalidate();
        }

        public void RemoveFile()
        {
            if (image != null)
            {
                image.Dispose();
                image = null;
            }
            Invalidate();
        }

        // There is no player: play, pause and stop leave the icon as it is.
        public void Play()
        {
        }

        public void Play(int volume)
        {
            Volume = volume;
        }

        public void Ready()
        {
        }

        public void Pause()
        {
        }

        public void Stop()
        {
        }

        /// <summary>A copy of the image shown; null when no file is loaded.</summary>
        public Bitmap GetCurrentBitmap()
        {
            return image == null ? null : new Bitmap(image);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (image != null)
            {
                e.Graphics.DrawImage(image, (Width - image.Width) / 2, (Height - image.Height) / 2, image.Width, image.Height);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                RemoveFile();
            }
            base.Dispose(disposing);
        }
    }
}
