/*
 * Checks what PreviewPanel shows for lists of files written on the fly. These are still pictures,
 * a side-by-side pair, a GIF animation in the movie player, a picture read through a Susie
 * plug-in, and a video that is played, paused, stopped, sought and advanced in a slide show. The
 * list helper registers each file with ResMgr.ACFileMgr.InterimAdd before listing it. shownSize
 * and the colour probe both read the panel's current bitmap. The fixture enables the Susie
 * plug-ins, and each test writes into its own folder, which Dispose removes.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace AssistCollector.Tests
{
    [Collection("App")]
    public class PreviewTests : IClassFixture<AppFixture>, IDisposable
    {
        private readonly string dir = TestFiles.NewFolder();

        public PreviewTests(AppFixture app)
        {
            app.EnableSusie();
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>The files, each with an id as an archive preview lists them.</summary>
        private ACFileList list(params string[] paths)
        {
            ACFileList acFileList = new ACFileList();
            foreach (string path in paths)
            {
                ACFile acFile = ACFileFactory.GetInstance().Create(path, new FileInfo(path).Length);
                ResMgr.ACFileMgr.InterimAdd(acFile);
                acFileList.Add(acFile);
            }
            return acFileList;
        }

        private static Size shownSize(PreviewPanel panel)
        {
            // The caller disposes the bitmap GetCurrentBitmap returns once its size has been read.
            using (Bitmap shown = panel.GetCurrentBitmap())
            {
                return shown.Size;
            }
        }

        private static void wait(double seconds)
        {
            // Pumps the message loop instead of sleeping, so timers and playback on the UI thread
            // keep running while the time passes.
            DateTime until = DateTime.Now.AddSeconds(seconds);
            Ui.PumpUntil(() => until < DateTime.Now);
        }

        [Fact]
        public void PreviewShowsTheListsFilesInThePlayerTheirTypeTakes()
        {
            foreach (string name in new[] { "a.jpg", "b.jpg" })
            {
                using (Bitmap bmp = new Bitmap(40, 30))
                {
                    bmp.Save(Path.Combine(dir, name), ImageFormat.Jpeg);
                }
            }
            // One second at 5 frames per second gives an animated 64x48 GIF, which the panel hands
            // to the movie player.
            TestFiles.Ffmpeg("-f lavfi -i testsrc=size=64x48:rate=5 -t 1 -f gif \"" + Path.Combine(dir, "c.gif") + "\"");
            ACFileList files = list(Path.Combine(dir, "a.jpg"), Path.Combine(dir, "b.jpg"), Path.Combine(dir, "c.gif"));

            Ui.Run(() =>
            {
                using (PreviewPanel panel = new PreviewPanel())
                {
                    // Side by side: the two pictures are shown as one pair; the animation is not tiled.
                    panel.ImageLayout = 0;
                    // With layout 0 (side by side), index 0 shows a.jpg and b.jpg together: two
                    // 40x30 pictures make 80x30.
                    panel.Display(files, 0);
                    Assert.Equal(new Size(80, 30), shownSize(panel));
                    // From index 1 the next file is the animation, which is not tiled, so only
                    // b.jpg's 40x30 is shown.
                    panel.Display(files, 1);
                    Assert.Equal(new Size(40, 30), shownSize(panel));
                    // The animation plays in the movie player, which gives its current frame.
                    panel.Display(files, 2);
                    Assert.Equal(new Size(64, 48), shownSize(panel));
                    panel.PreviewClosing();
                    Assert.Null(panel.GetCurrentBitmap());
                }
            });
        }

        [Fact]
        public void PreviewGoesFromASusiePictureToAJpeg()
        {
            // The PPM can only be shown through the Susie plug-in the fixture enabled; the second
            // assertion expects the JPEG TestFiles.WriteJpeg writes to be 64x48.
            TestFiles.WritePpm(Path.Combine(dir, "a.ppm"), 50, 20);
            TestFiles.WriteJpeg(Path.Combine(dir, "b.jpg"), Color.Red);
            ACFileList files = list(Path.Combine(dir, "a.ppm"), Path.Combine(dir, "b.jpg"));

            Ui.Run(() =>
            {
                using (PreviewPanel panel = new PreviewPanel())
                {
                    // Any dialog opened while switching is answered with its accept button, and
                    // Assert.Empty fails the test if one appeared at all.
                    Assert.Empty(Dialogs.Answering(() =>
                    {
                        panel.Display(files, 0);
                        Assert.Equal(new Size(50, 20), shownSize(panel));
                        panel.Display(files, 1);
                        Assert.Equal(new Size(64, 48), shownSize(panel));
                    }, form => Dialogs.Press((Button)form.AcceptButton)));
                }
            });
        }

        [Fact]
        public void VideoPlaysPausesStopsAndSeeksInThePreviewAndTheSlideShowMovesOnAtItsEnd()
        {
            // Red for the first second, then blue for one.
            string video = Path.Combine(dir, "a.mp4");
            // At 10 frames per second each colour lasts ten frames, so the centre pixel is red
            // before the one-second mark and blue after it.
            TestFiles.Ffmpeg("-f lavfi -i color=c=red:s=64x48:r=10:d=1 -f lavfi -i color=c=blue:s=64x48:r=10:d=1 -filter_complex [0][1]concat=n=2:v=1 -c:v mpeg4 \"" + video + "\"");
            TestFiles.WriteJpeg(Path.Combine(dir, "b.jpg"), Color.Green);
            ACFileList files = list(video, Path.Combine(dir, "b.jpg"));

            Ui.Run(() =>
            {
                using (Form form = new Form())
                using (PreviewPanel panel = new PreviewPanel())
                {
                    Func<Color> colour = () =>
                    {
                        using (Bitmap shown = panel.GetCurrentBitmap())
                        {
                            return shown.GetPixel(32, 24);
                        }
                    };
                    panel.Dock = DockStyle.Fill;
                    form.Controls.Add(panel);
                    form.Show();
                    // Without the auto-play setting the video waits at its start.
                    panel.Display(files, 0);
                    // The player and its controls are private, so they are read by field name; the
                    // player is previewHost's first control.
                    Panel previewHost = Private.Field<Panel>(panel, "previewHost");
                    MoviePlayer player = (MoviePlayer)previewHost.Controls[0];
                    Button play = Private.Field<Button>(player, "btnPlay");
                    TrackBar seekBar = Private.Field<TrackBar>(player, "seekBar");
                    TestFiles.AssertNear(Color.Red, colour());

                    // The user drags the seek bar to three quarters.
                    seekBar.Value = 750;
                    // Setting Value does not raise Scroll, so OnScroll is invoked directly to act
                    // as the drag; 750 is three quarters of the bar, inside the blue second.
                    typeof(TrackBar).GetMethod("OnScroll", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(seekBar, new object[] { EventArgs.Empty });
                    TestFiles.AssertNear(Color.Blue, colour());
                    // Stop goes back to the start, so the red first frame shows again.
                    Private.Field<Button>(player, "btnStop").PerformClick();
                    TestFiles.AssertNear(Color.Red, colour());

                    // Played past its first second, then paused there.
                    play.PerformClick();
                    // Waits until the blue channel passes 128, which means playback has crossed
                    // into the blue second.
                    Ui.PumpUntil(() => 128 < colour().B);
                    play.PerformClick();
                    // Waits long enough for at least one half-second update of the seek bar after
                    // the pause.
                    wait(0.7);
                    // The seek bar follows every half second, so it may show up to 0.5 s before the pause.
                    int paused = seekBar.Value;
                    // The pause comes after the one-second mark (500 on the bar), and the bar may
                    // lag by up to 0.5 s (250), so the lowest value allowed is 250.
                    Assert.InRange(paused, 250, 999);
                    wait(1.5);
                    // After another 1.5 s the value must not have moved, which shows that playback
                    // stayed paused.
                    Assert.Equal(paused, seekBar.Value);

                    // In a slide show the video plays and the next file follows at its end.
                    panel.EnabledSlideShow = true;
                    panel.Display(files, 0);
                    // Once the video ends, the slide show displays b.jpg, and its host control is
                    // an ImagePanel.
                    Ui.PumpUntil(() => previewHost.Controls[0] is ImagePanel);
                    Assert.IsType<ImagePanel>(previewHost.Controls[0]);
                }
            });
        }
    }
}
