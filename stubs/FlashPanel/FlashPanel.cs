// Stand-in for the Flash player control FlashPanel (namespace Win32Wrapper, which FlashPlayer.cs imports for it).
using System;
using System.Drawing;
using System.Windows.Forms;
using AssistCollector;

namespace Win32Wrapper
{
    /// <summary>
    /// Control that plays an SWF file.
    /// </summary>
    public class FlashPanel : UserControl, IPlayer
    {
        public event EventHandler NotifyCompleted;

        public int StretchToFit
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public bool Mute
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public int Volume
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public double CurrentPosition
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public double MovieLength
        {
            get { throw new NotImplementedException(); }
        }

        public bool CanGetMovieLength
        {
            get { throw new NotImplementedException(); }
        }

        public bool CanSeek
        {
            get { throw new NotImplementedException(); }
        }

        public void LoadFile(string filePath)
        {
            throw new NotImplementedException();
        }

        public void RemoveFile()
        {
            throw new NotImplementedException();
        }

        public void Play()
        {
            throw new NotImplementedException();
        }

        public void Play(int volume)
        {
            throw new NotImplementedException();
        }

        public void Ready()
        {
            throw new NotImplementedException();
        }

        public void Pause()
        {
            throw new NotImplementedException();
        }

        public void Stop()
        {
            throw new NotImplementedException();
        }

        public Bitmap GetCurrentBitmap()
        {
            throw new NotImplementedException();
        }
    }
}
