// Stand-in for the DirectShow movie wrapper DirectShowDotNetWrapper: movie player control.
// DirectShow is a Windows media host; this shows frames that Debian's ffmpeg grabs and takes the
// length from ffprobe. It keeps the play, pause and stop state and the position, and shows the
// frame at the position on load and on a seek, but plays no moving picture or sound.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace DirectShowDotNetWrapper
{
    /// <summary>
    /// Control that plays a movie file.
    /// </summary>
    public class MoviePanel : UserControl
    {
        private enum PlayState { Stopped, Paused, Playing }

        private string filePath;
        private Bitmap frame;
        private PlayState state = PlayState.Stopped;
        /// <summary>Position at the last state change, in seconds.</summary>
        private double position;
        /// <summary>Running while playing; the position is position plus its time.</summary>
        private readonly Stopwatch playWatch = new Stopwatch();
        private readonly Timer endTimer = new Timer();
        private double movieLength;
        private Action timeoutAction;
        private int timeoutSec = 10;

        public event EventHandler NotifyCompleted;

        public MoviePanel()
        {
            endTimer.Interval = 500;
            endTimer.Tick += endTimer_Tick;
        }

        /// <summary>Non-zero: the frame is fitted to the panel; 0: shown at its own size.</summary>
        public int StretchToFit { get; set; }

        public bool Mute { get; set; }

        public int Volume { get; set; }

        /// <summary>Position in the movie, in seconds.</summary>
        public double CurrentPosition
        {
            get
            {
                double now = position + playWatch.Elapsed.TotalSeconds;
                return CanGetMovieLength ? Math.Min(now, movieLength) : now;
            }
            set
            {
                position = value;
                if (playWatch.IsRunning) playWatch.Restart();
                showFrame();
            }
        }

        /// <summary>Length of the movie in seconds, as ffprobe reports it.</summary>
        public double MovieLength
        {
            get { return movieLength; }
        }

        public bool CanGetMovieLength
        {
            get { return 0 < movieLength; }
        }

        public bool CanSeek
        {
            get { return CanGetMovieLength; }
        }

        /// <summary>Loads the movie stopped at its start and shows its first frame.</summary>
        public void LoadFile(string filePath)
        {
            LoadFile(filePath, false);
        }

        /// <summary>As LoadFile(filePath); play starts at once when autoPlay is true.</summary>
        public void LoadFile(string filePath, bool autoPlay)
        {
            RemoveFile();
            this.filePath = filePath.Replace('\\', Path.DirectorySeparatorChar);

            double length;
            string output = run("ffprobe", string.Format("-v error -show_entries format=duration -of default=noprint_wrappers=1:nokey=1 \"{0}\"", this.filePath));
            movieLength = double.TryParse(output.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out length) ? length : 0;

            showFrame();

            if (autoPlay) Play();
        }

        public void RemoveFile()
        {
            Stop();
            filePath = null;
            movieLength = 0;
            if (frame != null)
            {
                frame.Dispose();
                frame = null;
            }
            Invalidate();
        }

        public void Play()
        {
            if (filePath == null || state == PlayState.Playing) return;

            state = PlayState.Playing;
            playWatch.Restart();
            endTimer.Start();
        }

        public void Play(int volume)
        {
            Volume = volume;
            Play();
        }

        /// <summary>Stopped at the start, ready to play.</summary>
        public void Ready()
        {
            Stop();
        }

        public void Pause()
        {
            if (state != PlayState.Playing) return;

            position = CurrentPosition;
            playWatch.Reset();
            endTimer.Stop();
            state = PlayState.Paused;
        }

        public void Stop()
        {
            position = 0;
            playWatch.Reset();
            endTimer.Stop();
            state = PlayState.Stopped;
        }

        /// <summary>The frame at the current position; null with the error in exception when it cannot be had.</summary>
        public Bitmap GetSnapShotImage(out Exception exception)
        {
            exception = null;
            try
            {
                string arguments = string.Format(CultureInfo.InvariantCulture,
                    "-v error -ss {0} -i \"{1}\" -frames:v 1 -f image2pipe -vcodec png pipe:1", CurrentPosition, filePath);
                using (MemoryStream image = new MemoryStream(runBinary("ffmpeg", arguments)))
                using (Image bmp = Image.FromStream(image))
                {
                    return new Bitmap(bmp);
                }
            }
            catch (Exception ex)
            {
                exception = ex;
                return null;
            }
        }

        /// <summary>
        /// Sets the action run when ffmpeg or ffprobe does not answer within timeoutSec seconds.
        /// </summary>
        public void SetTimeoutAction(Action timeoutAction, int timeoutSec)
        {
            this.timeoutAction = timeoutAction;
            this.timeoutSec = timeoutSec;
        }

        private void showFrame()
        {
            if (frame != null) frame.Dispose();
            Exception exception;
            frame = GetSnapShotImage(out exception);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (frame == null) return;

            Rectangle rect = new Rectangle((Width - frame.Width) / 2, (Height - frame.Height) / 2, frame.Width, frame.Height);
            if (StretchToFit != 0)
            {
                double scale = Math.Min((double)Width / frame.Width, (double)Height / frame.Height);
                int w = (int)(frame.Width * scale);
                int h = (int)(frame.Height * scale);
                rect = new Rectangle((Width - w) / 2, (Height - h) / 2, w, h);
            }
            e.Graphics.DrawImage(frame, rect);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                RemoveFile();
                endTimer.Dispose();
            }
            base.Dispose(disposing);
        }

        private void endTimer_Tick(object sender, EventArgs e)
        {
            if (CanGetMovieLength && movieLength <= CurrentPosition)
            {
                Stop();
                if (NotifyCompleted != null) NotifyCompleted(this, EventArgs.Empty);
            }
        }

        private string run(string program, string arguments)
        {
            return System.Text.Encoding.UTF8.GetString(runBinary(program, arguments));
        }

        /// <summary>Runs the program and returns what it wrote to its standard output.</summary>
        private byte[] runBinary(string program, string arguments)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo(program, arguments);
            startInfo.UseShellExecute = false;
            startInfo.CreateNoWindow = true;
            startInfo.RedirectStandardOutput = true;
            startInfo.RedirectStandardError = true;

            using (Process process = Process.Start(startInfo))
            using (MemoryStream output = new MemoryStream())
            {
                process.ErrorDataReceived += (sender, e) => { };
                process.BeginErrorReadLine();
                System.Threading.Tasks.Task copy = process.StandardOutput.BaseStream.CopyToAsync(output);
                if (!process.WaitForExit(timeoutSec * 1000))
                {
                    process.Kill();
                    if (timeoutAction != null) timeoutAction();
                    throw new TimeoutException(program);
                }
                copy.Wait();
                return output.ToArray();
            }
        }
    }
}
