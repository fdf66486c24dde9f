/*
 * Previews a movie through an IPlayer supplied by a subclass, and drives it with a play/pause
 * toggle, a stop button and a seek bar. LoadFile closes any earlier movie and loads the new one
 * through innerLoadFile. It also starts a 500 ms timer that moves the seek bar to the player's
 * position, and RemoveFile undoes this. The playing flag decides whether the toggle pauses or
 * plays; loading, the buttons and the player's completion event all change it. createPlayer runs
 * inside this base constructor, so a subclass's own constructor body has not run yet when it is
 * called.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// 動画再生コントロール基底クラス
    /// </summary>
    /// <remarks>
    /// The player made by createPlayer sits in MoviePartPanel; below it a seek bar and the
    /// buttons that play, pause and stop it. A movie starts playing when it is loaded with the
    /// auto-play setting on or in a slide show; the subclasses' players start on load.
    /// </remarks>
    public abstract class MoviePlayer : UserControl, IPreview
    {
        /// <summary>サムネイルプレビューか</summary>
        protected bool isThumbPreview;

        /// <summary>プレイヤーを配置するパネル</summary>
        protected Panel MoviePartPanel;

        private IPlayer player;
        /// <summary>
        /// True when the toggle button should pause; stopping, removal and completion clear it so
        /// that the next click plays.
        /// </summary>
        private bool playing;
        private Panel controlPanel;
        private Button btnPlay;
        private Button btnStop;
        private TrackBar seekBar;
        private Timer seekTimer;

        /// <summary>
        /// Raised from the movie panel's MouseUp, with that panel as sender.
        /// </summary>
        public event MouseEventHandler FileMouseMove;
        public event EventHandler NotifyNextSlideShow;

        public int StretchToFit
        {
            get { return player.StretchToFit; }
            set { player.StretchToFit = value; }
        }

        /// <summary>
        /// When true, innerLoadFile starts each loaded movie even when the auto-play setting is
        /// off.
        /// </summary>
        public bool EnabledSlideShow { get; set; }

        public bool IsThumbPreview
        {
            get { return isThumbPreview; }
            set { isThumbPreview = value; }
        }

        /// <summary>
        /// マスタ音声レベル
        /// </summary>
        protected virtual int MasterVolume
        {
            set { player.Volume = value; }
        }

        protected MoviePlayer()
        {
            InitializeComponent();
            btnPlay.Text = ResMgr.Msgs.M02118;     //再生／一時停止
            btnStop.Text = ResMgr.Msgs.M02119;     //停止
            player = createPlayer();
            // Attaching this right after createPlayer keeps playing false once a movie ends.
            player.NotifyCompleted += new EventHandler(player_NotifyCompleted);
        }

        /// <summary>
        /// プレイヤーコントロールを作成する
        /// </summary>
        protected abstract IPlayer createPlayer();

        /// <summary>
        /// ACMoviePanel を作成して MoviePartPanel に配置する
        /// </summary>
        /// <remarks>
        /// On player timeout the error is logged and shown, resources are closed, then the process
        /// is killed outright.
        /// </remarks>
        protected ACMoviePanel createMoviePanel()
        {
            ACMoviePanel moviePanel = new ACMoviePanel();
            moviePanel.SetTimeoutAction(delegate()
            {
                ResMgr.ACLog.WriteLine(ResMgr.Msgs.M02105);
                MessageBox.Show(ResMgr.Msgs.M02105, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                ResMgr.Close(true);
                System.Diagnostics.Process proc = System.Diagnostics.Process.GetCurrentProcess();
                proc.Kill();
            },
            ResMgr.Params.PlayerTimeout);
            moviePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            MoviePartPanel.Controls.Add(moviePanel);
            moviePanel.MouseUp += new MouseEventHandler(moviePanel_MouseUp);
            return moviePanel;
        }

        /// <summary>
        /// ファイル読込中処理
        /// </summary>
        protected virtual void innerLoadFile(string filePath)
        {
            player.LoadFile(filePath);
            // Replaces the true that LoadFile set just before, so playing stays true only when the
            // movie was started here.
            playing = ResMgr.Params.PreivewAutoPlay || EnabledSlideShow;
            if (playing)
            {
                player.Play();
            }
        }

        /// <summary>
        /// 動画をクローズする
        /// </summary>
        protected virtual void innerRemoveFile()
        {
            player.RemoveFile();
        }

        public void LoadFile(ACFile acFile1, ACFile acFile2)
        {
            // Closes any earlier movie first; a null first file leaves the control empty with the
            // seek bar disabled.
            RemoveFile();
            if (acFile1 != null)
            {
                playing = true;
                innerLoadFile(acFile1.FullPath);
                // Seeking is offered only when the player supports it, and the timer then polls
                // its position.
                seekBar.Enabled = player.CanSeek;
                seekTimer.Start();
            }
        }

        public void RemoveFile()
        {
            // Stopping the timer first means no tick reads the position of a movie being closed.
            seekTimer.Stop();
            innerRemoveFile();
            playing = false;
            seekBar.Value = 0;
            seekBar.Enabled = false;
        }

        /// <summary>
        /// 静止画像を取得する
        /// </summary>
        public virtual Bitmap GetCurrentBitmap()
        {
            return null;
        }

        /// <summary>
        /// スライドショーの次ファイルへの切り替えを通知する
        /// </summary>
        protected void notifyNextSlideShow()
        {
            if (NotifyNextSlideShow != null)
            {
                NotifyNextSlideShow(this, new EventArgs());
            }
        }

        protected void moviePanel_MouseUp(object sender, MouseEventArgs e)
        {
            if (FileMouseMove != null)
            {
                FileMouseMove(sender, e);
            }
        }

        private void player_NotifyCompleted(object sender, EventArgs e)
        {
            playing = false;
        }

        private void btnPlay_Click(object sender, EventArgs e)
        {
            if (playing)
            {
                player.Pause();
            }
            else
            {
                player.Play();
            }
            // One button serves both actions, so the flag is flipped after either call.
            playing = !playing;
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            player.Stop();
            playing = false;
        }

        /// <summary>
        /// The seek bar runs from 0 to 1000 over the movie's length.
        /// </summary>
        private void seekBar_Scroll(object sender, EventArgs e)
        {
            // For example, a movie length of 120 with the bar at 250 gives 120 * 250 / 1000 = 30.
            player.CurrentPosition = player.MovieLength * seekBar.Value / seekBar.Maximum;
        }

        private void seekTimer_Tick(object sender, EventArgs e)
        {
            // Skipped while the left mouse button is down, so the timer does not pull back a drag
            // on the bar.
            if (player.CanSeek && (Control.MouseButtons & MouseButtons.Left) == 0)
            {
                // Math.Min keeps the value within Maximum even if the position runs past the
                // length, since TrackBar rejects values above Maximum.
                seekBar.Value = (int)(seekBar.Maximum * Math.Min(1, player.CurrentPosition / player.MovieLength));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The timer is not in the Controls collection, so it is disposed here and not with
                // the child controls.
                seekTimer.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.MoviePartPanel = new Panel();
            this.controlPanel = new Panel();
            this.btnPlay = new Button();
            this.btnStop = new Button();
            this.seekBar = new TrackBar();
            this.seekTimer = new Timer();
            this.controlPanel.SuspendLayout();
            this.SuspendLayout();
            //
            // MoviePartPanel
            //
            this.MoviePartPanel.BackColor = Color.Black;
            this.MoviePartPanel.Dock = DockStyle.Fill;
            this.MoviePartPanel.Name = "MoviePartPanel";
            this.MoviePartPanel.TabIndex = 0;
            //
            // controlPanel
            //
            this.controlPanel.Controls.Add(this.btnStop);
            this.controlPanel.Controls.Add(this.btnPlay);
            this.controlPanel.Controls.Add(this.seekBar);
            this.controlPanel.Dock = DockStyle.Bottom;
            this.controlPanel.Height = 50;
            this.controlPanel.Name = "controlPanel";
            this.controlPanel.TabIndex = 1;
            //
            // btnPlay
            //
            this.btnPlay.AutoSize = true;
            this.btnPlay.Dock = DockStyle.Left;
            this.btnPlay.Name = "btnPlay";
            this.btnPlay.TabIndex = 0;
            this.btnPlay.UseVisualStyleBackColor = true;
            this.btnPlay.Click += new EventHandler(this.btnPlay_Click);
            //
            // btnStop
            //
            this.btnStop.AutoSize = true;
            this.btnStop.Dock = DockStyle.Left;
            this.btnStop.Name = "btnStop";
            this.btnStop.TabIndex = 1;
            this.btnStop.UseVisualStyleBackColor = true;
            this.btnStop.Click += new EventHandler(this.btnStop_Click);
            //
            // seekBar
            //
            this.seekBar.AutoSize = false;
            this.seekBar.Dock = DockStyle.Top;
            this.seekBar.Height = 24;
            this.seekBar.Enabled = false;
            this.seekBar.Maximum = 1000;
            this.seekBar.Name = "seekBar";
            this.seekBar.TabIndex = 2;
            this.seekBar.TickStyle = TickStyle.None;
            this.seekBar.Scroll += new EventHandler(this.seekBar_Scroll);
            //
            // seekTimer
            //
            this.seekTimer.Interval = 500;
            this.seekTimer.Tick += new EventHandler(this.seekTimer_Tick);
            //
            // MoviePlayer
            //
            this.Controls.Add(this.MoviePartPanel);
            this.Controls.Add(this.controlPanel);
            this.Name = "MoviePlayer";
            this.Size = new Size(205, 206);
            this.controlPanel.ResumeLayout(false);
            this.controlPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
