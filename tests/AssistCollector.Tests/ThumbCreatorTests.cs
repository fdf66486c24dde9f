/*
 * Opens the thumbnail editor modally on the UI thread and plays the user with a one-shot timer.
 * Pressing the picture button with an empty clipboard must raise one message. A PNG that xclip
 * then puts on the clipboard must become the thumbnail once OK is pressed. The editor's output is
 * handed to the thumbnail manager and read back. The file is a red JPEG and the clipboard picture
 * is blue, so a blue centre proves the clipboard picture won.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace AssistCollector.Tests
{
    /// <summary>
    /// Editing a file's thumbnail with WndThumbCreator, as the explorer's menu opens it and then
    /// puts the thumbnail made in place.
    /// </summary>
    [Collection("App")]
    public class ThumbCreatorTests : IClassFixture<AppFixture>, IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own folder, removed in
        /// Dispose.
        /// </summary>
        private readonly string dir = TestFiles.NewFolder();

        /// <summary>
        /// The fixture is taken only so the shared app set-up exists; the collection keeps these
        /// tests from running in parallel with others in it.
        /// </summary>
        public ThumbCreatorTests(AppFixture app)
        {
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void AClipboardPictureBecomesTheThumbnail()
        {
            string path = Path.Combine(dir, "a.jpg");
            TestFiles.WriteJpeg(path, Color.Red);
            ACFile acFile = ResMgr.ACFileMgr.FileFactory.Create(path, new FileInfo(path).Length, false);
            string picture = Path.Combine(dir, "copied.png");
            using (Bitmap bmp = new Bitmap(80, 60))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.Blue);
                }
                bmp.Save(picture, ImageFormat.Png);
            }

            // Declared outside Ui.Run so the finally block can end xclip even when an assertion
            // inside the dialog fails.
            Process copier = null;
            try
            {
                Ui.Run(() =>
                {
                    ResMgr.ACFileMgr.Add(acFile);
                    using (WndThumbCreator wnd = new WndThumbCreator())
                    {
                        List<string> messages = null;
                        // A Windows Forms timer ticks on the UI thread, so its first tick runs
                        // once the ShowDialog message loop is up; disposing it in the tick makes
                        // it fire only once.
                        Timer user = new Timer();
                        user.Interval = 100;
                        user.Tick += (s, e) =>
                        {
                            user.Dispose();
                            // An empty clipboard has no picture to take.
                            Clipboard.Clear();
                            // The first press must show exactly one message, and each box is
                            // answered by pressing its accept button so the dialog flow can go on.
                            messages = Dialogs.Answering(() => Private.Handle(wnd, "btnImage_Click", null, EventArgs.Empty), form => Dialogs.Press((Button)form.AcceptButton));
                            // Another program copies a picture; xclip says when it holds the clipboard.
                            ProcessStartInfo info = new ProcessStartInfo("xclip", "-quiet -selection clipboard -t image/png -i \"" + picture + "\"");
                            info.UseShellExecute = false;
                            info.RedirectStandardError = true;
                            copier = Process.Start(info);
                            // Blocks until xclip's line arrives, so the next picture press cannot
                            // look at the clipboard before the PNG is there.
                            copier.StandardError.ReadLine();
                            Private.Handle(wnd, "btnImage_Click", null, EventArgs.Empty);
                            Private.Handle(wnd, "btnOK_Click", null, EventArgs.Empty);
                        };
                        user.Start();
                        Assert.Equal(DialogResult.OK, wnd.ShowDialog(acFile));
                        // messages stays null if the tick never ran, and that also fails here.
                        Assert.Equal(new[] { ResMgr.Msgs.M0250D }, messages);
                        ResMgr.ACThumbMgr.ChangeThumbnail(acFile, 0, wnd.CreateThumbFilePath);
                    }
                });
            }
            finally
            {
                if (copier != null)
                {
                    // With -quiet, xclip keeps running in the foreground as the clipboard owner,
                    // so it has to be killed.
                    copier.Kill();
                    copier.Dispose();
                }
            }
            using (Bitmap thumb = new Bitmap(ResMgr.ACThumbMgr.GetThumbFilePath(acFile)))
            {
                Assert.Equal(ResMgr.Params.ThumbSize, thumb.Size);
                // The thumbnail is scaled to the configured size, and a blue centre shows the
                // clipboard picture was used rather than the red file.
                TestFiles.AssertNear(Color.Blue, thumb.GetPixel(thumb.Width / 2, thumb.Height / 2));
            }
        }
    }
}
