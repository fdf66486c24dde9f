using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

namespace AssistCollector.Tests
{
    [Collection("App")]
    public class PreviewTests : IClassFixture<AppFixture>, IDisposable
    {
        private readonly string dir = TestFiles.NewFolder();

        public PreviewTests(AppFixture app)
        {
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void PreviewShowsTheListsFilesInThePlayerTheirTypeTakes()
        {
            ACFileList list = new ACFileList();
            foreach (string name in new[] { "a.jpg", "b.jpg", "c.gif" })
            {
                string path = Path.Combine(dir, name);
                if (name.EndsWith(".gif"))
                {
                    ProcessStartInfo info = new ProcessStartInfo("ffmpeg", "-v error -y -f lavfi -i testsrc=size=64x48:rate=5 -t 1 -f gif \"" + path + "\"");
                    info.UseShellExecute = false;
                    using (Process process = Process.Start(info))
                    {
                        Assert.True(process.WaitForExit(60000));
                    }
                }
                else
                {
                    using (Bitmap bmp = new Bitmap(40, 30))
                    {
                        bmp.Save(path, ImageFormat.Jpeg);
                    }
                }
                // As an archive preview lists its files: each gets an id.
                ACFile acFile = ACFileFactory.GetInstance().Create(path, new FileInfo(path).Length);
                ResMgr.ACFileMgr.InterimAdd(acFile);
                list.Add(acFile);
            }

            using (PreviewPanel panel = new PreviewPanel())
            {
                // Side by side: the two pictures are shown as one pair; the animation is not tiled.
                panel.ImageLayout = 0;
                panel.Display(list, 0);
                using (Bitmap shown = panel.GetCurrentBitmap())
                {
                    Assert.Equal(new Size(80, 30), shown.Size);
                }
                panel.Display(list, 1);
                using (Bitmap shown = panel.GetCurrentBitmap())
                {
                    Assert.Equal(new Size(40, 30), shown.Size);
                }
                // The animation plays in the movie player, which gives its current frame.
                panel.Display(list, 2);
                using (Bitmap shown = panel.GetCurrentBitmap())
                {
                    Assert.Equal(new Size(64, 48), shown.Size);
                }
                panel.PreviewClosing();
                Assert.Null(panel.GetCurrentBitmap());
            }
        }
    }
}
