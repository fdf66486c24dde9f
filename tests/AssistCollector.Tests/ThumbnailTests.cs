/*
 * Checks the thumbnail manager end to end. Files of several kinds are written to disk and a
 * thumbnail is requested. Each test then waits for the manager's change notice before reading the
 * result back. waitFor subscribes before the request and waits on a TaskCompletionSource, so an
 * early notice is not lost. Further tests cover deleting thumbnails, the similar-image check on
 * generated pictures, and two command procs that build an animated GIF and pull video frames over
 * a time range.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace AssistCollector.Tests
{
    [Collection("App")]
    public class ThumbnailTests : IClassFixture<AppFixture>, IDisposable
    {
        private readonly string dir = TestFiles.NewFolder();
        /// <summary>
        /// Shared by all tests of the class; Interlocked.Increment hands out 901, 902 and so on, so
        /// no two files made in a run share an id.
        /// </summary>
        private static int nextId = 900;

        public ThumbnailTests(AppFixture app)
        {
            // The notices that WndMain's context would run.
            ResMgr.UISyncContext = TaskScheduler.Default;
            app.EnableSusie();
        }

        public void Dispose()
        {
            // Resets the scheduler set in the constructor, so it does not carry over past this
            // test.
            ResMgr.UISyncContext = null;
            Directory.Delete(dir, true);
        }

        [Theory]
        [InlineData("jpeg")]
        [InlineData("gif")]
        [InlineData("zip")]
        [InlineData("video")]
        [InlineData("ppm")]
        public void ThumbnailIsCreatedThenReadBack(string kind)
        {
            // 48, 128, 192 is 0x3080c0, the colour the video case asks ffmpeg for, so one expected
            // value serves jpeg, zip and video.
            Color colour = Color.FromArgb(48, 128, 192);
            string path = Path.Combine(dir, "file." + kind);
            switch (kind)
            {
                case "jpeg":
                    TestFiles.WriteJpeg(path, colour);
                    break;
                case "gif":
                    // testsrc at 5 frames a second for 1 s gives five frames, the count the gif
                    // check below expects in the thumbnail.
                    TestFiles.Ffmpeg("-f lavfi -i testsrc=size=64x48:rate=5 -t 1 -f gif \"" + path + "\"");
                    break;
                case "zip":
                    TestFiles.WriteJpeg(Path.Combine(dir, "b.jpg"), colour);
                    File.WriteAllText(Path.Combine(dir, "a.txt"), "not an image");
                    using (ZipOutputStream zip = new ZipOutputStream(File.Create(path)))
                    {
                        // The text entry comes first, so a centre colour matching b.jpg shows the
                        // thumbnail came from the image entry.
                        foreach (string name in new[] { "a.txt", "b.jpg" })
                        {
                            zip.PutNextEntry(new ZipEntry(name));
                            byte[] data = File.ReadAllBytes(Path.Combine(dir, name));
                            zip.Write(data, 0, data.Length);
                        }
                    }
                    break;
                case "video":
                    // ffmpeg picks the container from the .mp4 extension, so the path is replaced
                    // before writing.
                    path = Path.Combine(dir, "file.mp4");
                    TestFiles.Ffmpeg("-f lavfi -i color=c=0x3080c0:s=64x48:r=10:d=1 -c:v mpeg4 \"" + path + "\"");
                    break;
                case "ppm":
                    TestFiles.WritePpm(path, 64, 48);
                    // Only the corners of the PPM are red and blue, so the centre of the 64x48
                    // image is grey 128, 128, 128.
                    colour = Color.FromArgb(128, 128, 128);
                    break;
            }
            ACFile acFile = ACFileFactory.GetInstance().Create(path, new FileInfo(path).Length);
            acFile.Id = Interlocked.Increment(ref nextId);

            // The read is only requested after the creation notice and the file check, so it reads
            // a thumbnail already on disk.
            ACThumbChangeEventArgs created = waitFor(ACThumbAction.ThumbCreate, acFile, () => ResMgr.ACThumbMgr.ReqCreateThumb(acFile));
            Assert.False(created.IsError);
            Assert.True(File.Exists(ResMgr.ACThumbMgr.GetThumbFilePath(acFile)));
            ACThumbChangeEventArgs read = waitFor(ACThumbAction.ThumbRead, acFile, () => ResMgr.ACThumbMgr.ReqReadThumb(acFile, 0));
            Assert.False(read.IsError);

            IThumbBmp thumb = ResMgr.ACThumbMgr.OpenThumbBmp(acFile, 0);
            try
            {
                Assert.Equal(ResMgr.Params.ThumbSize, thumb.Bmp.Size);
                // A GIF source must keep all five frames in its thumbnail; every other kind must
                // give a single JPEG whose centre colour is compared.
                if (kind == "gif")
                {
                    Assert.Equal(ThumbType.Gif, thumb.Type);
                    Assert.Equal(5, thumb.Bmp.GetFrameCount(FrameDimension.Time));
                }
                else
                {
                    Assert.Equal(ThumbType.Jpg, thumb.Type);
                    TestFiles.AssertNear(colour, thumb.Bmp.GetPixel(thumb.Bmp.Width / 2, thumb.Bmp.Height / 2));
                }
            }
            finally
            {
                // Closed in finally so a failed assertion does not leave the thumbnail open for
                // later tests.
                thumb.Close();
            }
        }

        [Fact]
        public void DeletingAllPagesDropsTheCachedThumbnail()
        {
            string path = Path.Combine(dir, "a.jpg");
            TestFiles.WriteJpeg(path, Color.Red);
            ACFile acFile = ACFileFactory.GetInstance().Create(path, new FileInfo(path).Length);
            acFile.Id = Interlocked.Increment(ref nextId);
            waitFor(ACThumbAction.ThumbCreate, acFile, () => ResMgr.ACThumbMgr.ReqCreateThumb(acFile));
            waitFor(ACThumbAction.ThumbRead, acFile, () => ResMgr.ACThumbMgr.ReqReadThumb(acFile, 0));
            // Creating and reading fill the cache for page 0, which the delete must then empty.
            Assert.True(ResMgr.ACThumbMgr.ExistThumbCache(acFile, 0));

            ResMgr.ACThumbMgr.DeleteThumbnailAll(acFile);

            Assert.False(ResMgr.ACThumbMgr.ExistThumbCache(acFile, 0));
            // After the delete, the cache entry, the openable bitmap and the file on disk must all
            // be gone.
            Assert.Null(ResMgr.ACThumbMgr.OpenThumbBmp(acFile, 0));
            Assert.False(File.Exists(ResMgr.ACThumbMgr.GetThumbFilePath(acFile)));
        }

        [Fact]
        public void SimilarImageCheckFindsTheNearCopyOnly()
        {
            ACFile original = register("original.jpg", 160, 120, "original");
            ACFile unrelated = register("unrelated.jpg", 160, 120, "unrelated");
            // The same colours in other places: only the areas tell it apart.
            ACFile mirrored = register("mirrored.jpg", 160, 120, "mirrored");
            // The copy is the original drawn at 120x90 instead of 160x120, the same 4:3 shape, so
            // it should match the original alone.
            ACFile copy = register("copy.jpg", 120, 90, "original");

            // Each check first analyses the file and lists its data. The copy may already be listed
            // by the background analysis that registration asks for, so the original's result is
            // left open.
            ACFileSys.SimilarImageCheck(original, ResMgr.Params.ThSimilarCheck);
            Assert.Empty(ACFileSys.SimilarImageCheck(unrelated, ResMgr.Params.ThSimilarCheck));
            Assert.Empty(ACFileSys.SimilarImageCheck(mirrored, ResMgr.Params.ThSimilarCheck));
            Assert.Equal(new[] { original }, ACFileSys.SimilarImageCheck(copy, ResMgr.Params.ThSimilarCheck));
        }

        [Fact]
        public void MakeAnimetedGifCmdProcWritesFramesWithTheirDelay()
        {
            // Lime is pure green, so the three frames each fill a different single channel.
            Color[] colours = { Color.Red, Color.Lime, Color.Blue };
            Bitmap[] frames = colours.Select(c =>
            {
                Bitmap bmp = new Bitmap(20, 10);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(c);
                }
                return bmp;
            }).ToArray();
            string path = Path.Combine(dir, "anime.gif");

            MakeAnimetedGifCmdProc cmd = new MakeAnimetedGifCmdProc(frames, path, 25, Color.White);
            cmd.Proc(new CancellationTokenSource());

            Assert.True(cmd.Result);
            using (Bitmap gif = new Bitmap(path))
            {
                Assert.Equal(3, gif.GetFrameCount(FrameDimension.Time));
                // libgdiplus gives the delay of the active frame only.
                for (int i = 0; i < 3; i++)
                {
                    gif.SelectActiveFrame(FrameDimension.Time, i);
                    Assert.Equal(25, BitConverter.ToInt32(gif.GetPropertyItem(0x5100).Value, 0));
                }
                // The loop leaves frame 2 active, so this pixel comes from the blue frame.
                TestFiles.AssertNear(Color.Blue, gif.GetPixel(10, 5));
            }
        }

        [Fact]
        public void BulkFetchingOfVideoCmdProcReturnsTheFramesOfTheTimeRange()
        {
            // Red for the first 1.5 s, then blue.
            string path = Path.Combine(dir, "range.mp4");
            // concat joins 15 red frames and 25 blue ones at 10 fps, so the colour changes exactly
            // at 1.5 s.
            TestFiles.Ffmpeg("-f lavfi -i color=c=red:s=64x48:r=10:d=1.5 -f lavfi -i color=c=blue:s=64x48:r=10:d=2.5 -filter_complex [0][1]concat=n=2:v=1 -c:v mpeg4 \"" + path + "\"");
            ACFile acFile = new ACFileVideo(path, new FileInfo(path).Length);

            // From 1 s to 3 s, every 500 ms.
            BulkFetchingOfVideoCmdProc cmd = new BulkFetchingOfVideoCmdProc(acFile, new DateTime(2000, 1, 1, 0, 0, 1), new DateTime(2000, 1, 1, 0, 0, 3), 500, 32, 24, Color.White);
            cmd.Proc(new CancellationTokenSource());

            Bitmap[] frames = cmd.FetchingBmpArray;
            Assert.Equal(4, frames.Length);
            Assert.All(frames, f => Assert.Equal(new Size(32, 24), f.Size));
            // The sample at 1.0 s falls in the red part and the one at 1.5 s is the first blue
            // frame.
            TestFiles.AssertNear(Color.Red, frames[0].GetPixel(16, 12));
            TestFiles.AssertNear(Color.Blue, frames[1].GetPixel(16, 12));
            TestFiles.AssertNear(Color.Blue, frames[3].GetPixel(16, 12));
        }

        /// <summary>Sends the request and waits for the notice of the action on the file.</summary>
        private static ACThumbChangeEventArgs waitFor(ACThumbAction action, ACFile acFile, Func<bool> request)
        {
            TaskCompletionSource<ACThumbChangeEventArgs> done = new TaskCompletionSource<ACThumbChangeEventArgs>();
            ACThumbChanged handler = (sender, e) =>
            {
                // A read notice names its file through the bitmap it carries and other notices
                // through the file array, so the handler looks in the matching place.
                ACFile file = e.Action == ACThumbAction.ThumbRead ? e.ThumbBmp.ACFile : e.ACFileArray[0];
                // TrySetResult ignores later matching notices instead of throwing.
                if (e.Action == action && file == acFile) done.TrySetResult(e);
            };
            // The handler is registered before the request, so a notice raised before Wait starts
            // is still caught; it is removed in finally, even on timeout.
            int id = ResMgr.ACThumbMgr.OpenThumbCache(0, handler);
            try
            {
                // The request must report that it was accepted, or the test fails at once.
                Assert.True(request());
                // Fails with the action's name if no matching notice arrives within 60 s.
                Assert.True(done.Task.Wait(60000), action + " timed out");
                return done.Task.Result;
            }
            finally
            {
                ResMgr.ACThumbMgr.CloseThumbCache(id, handler);
            }
        }

        /// <summary>
        /// A blue ellipse on a red-to-yellow ramp ("original"), on a yellow-to-red ramp
        /// ("mirrored"), or a white box on a green-to-black ramp ("unrelated").
        /// </summary>
        private ACFile register(string name, int width, int height, string picture)
        {
            string path = Path.Combine(dir, name);
            using (Bitmap bmp = new Bitmap(width, height))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                Rectangle all = new Rectangle(0, 0, width, height);
                // The centre half of the picture: for 160x120 this starts at 40,30 and is 80x60.
                Rectangle middle = new Rectangle(width / 4, height / 4, width / 2, height / 2);
                if (picture == "unrelated")
                {
                    using (LinearGradientBrush ramp = new LinearGradientBrush(all, Color.Green, Color.Black, LinearGradientMode.Vertical))
                    {
                        g.FillRectangle(ramp, all);
                    }
                    g.FillRectangle(Brushes.White, middle);
                }
                else
                {
                    bool mirrored = picture == "mirrored";
                    // Swapping the ramp ends puts the same colours in other places while the
                    // ellipse stays, which is what the mirrored check relies on.
                    using (LinearGradientBrush ramp = new LinearGradientBrush(all, mirrored ? Color.Yellow : Color.Red, mirrored ? Color.Red : Color.Yellow, LinearGradientMode.Horizontal))
                    {
                        g.FillRectangle(ramp, all);
                    }
                    g.FillEllipse(Brushes.Blue, middle);
                }
                bmp.Save(path, ImageFormat.Jpeg);
            }
            ACFile acFile = ACFileFactory.GetInstance().Create(path, new FileInfo(path).Length);
            ResMgr.ACFileMgr.Add(acFile);
            return acFile;
        }

    }
}
