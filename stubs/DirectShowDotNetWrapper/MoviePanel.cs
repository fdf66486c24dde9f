// Stand-in for the DirectShow movie wrapper DirectShowDotNetWrapper: movie player control.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DirectShowDotNetWrapper
{
    /// <summary>
    /// Control that plays a movie file.
    /// </summary>
    public class MoviePanel : UserControl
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

        public void LoadFile(string filePath, bool flag)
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

        public Bitmap GetSnapShotImage(out Exception exception)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Sets the action run when the player does not answer within timeoutSec seconds.
        /// </summary>
        public void SetTimeoutAction(Action timeoutAction, int timeoutSec)
        {
            throw new NotImplementedException();
        }
    }
}
