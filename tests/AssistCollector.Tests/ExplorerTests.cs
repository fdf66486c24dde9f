using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace AssistCollector.Tests
{
    [Collection("App")]
    public class ExplorerTests : IClassFixture<AppFixture>, IDisposable
    {
        private readonly string dir = TestFiles.NewFolder();

        public ExplorerTests(AppFixture app)
        {
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private ACFile regist(string name, Color colour)
        {
            string path = Path.Combine(dir, name);
            using (Bitmap bmp = new Bitmap(80, 60))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(colour);
                }
                bmp.Save(path, ImageFormat.Png);
            }
            ACFile acFile = ResMgr.ACFileMgr.FileFactory.Create(path, new FileInfo(path).Length, false);
            ResMgr.ACFileMgr.Add(acFile);
            return acFile;
        }

        [Fact]
        public void ExplorerShowsAFolderAndHasItsThumbnailsMadeAndRead()
        {
            Ui.Run(explorerShowsAFolder);
        }

        private void explorerShowsAFolder()
        {
            ACFile red = regist("red.png", Color.Red);
            ACFile blue = regist("blue.png", Color.Blue);
            WindowMgr saveWndMgr = ResMgr.WndMgr;
            ResMgr.WndMgr = new WindowMgr(new DockPanel(), false);
            ACFileListInfo info = new ACFileListInfo();
            info.SetFolderListInfo(dir, "dir", dir);

            WndExplorer wnd = ResMgr.WndMgr.CreateWndExplorer(info);
            try
            {
                Assert.Equal("dir", wnd.Text);
                ((Form)wnd).Show();
                // Only the explorer's drawing asks for reading, so a cached thumbnail shows it drew both.
                Ui.PumpUntil(() => ResMgr.ACThumbMgr.ExistThumbCache(red, 0) && ResMgr.ACThumbMgr.ExistThumbCache(blue, 0));
            }
            finally
            {
                // Closing a shown window disposes it.
                wnd.Close();
                ResMgr.WndMgr = saveWndMgr;
            }

            Assert.True(ResMgr.ACThumbMgr.ExistThumbCache(red, 0));
            Assert.True(File.Exists(ResMgr.ACThumbMgr.GetThumbFilePath(red)));
            IThumbBmp thumb = ResMgr.ACThumbMgr.OpenThumbBmp(blue, 0);
            try
            {
                Color centre = thumb.Bmp.GetPixel(thumb.Bmp.Width / 2, thumb.Bmp.Height / 2);
                Assert.True(centre.B > 200 && centre.R < 50, centre.ToString());
            }
            finally
            {
                thumb.Close();
            }
        }

        [Fact]
        public void PropertyWindowShowsTheFileDetailsAndFollowsTagChanges()
        {
            Ui.Run(propertyWindowShowsTheFile);
        }

        private void propertyWindowShowsTheFile()
        {
            ACFile acFile = regist("prop.png", Color.Green);
            WndFileProperty wnd = new WndFileProperty();
            try
            {
                ((Form)wnd).Show();
                wnd.SetACFile(acFile);
                ListView list = wnd.Controls.OfType<ListView>().Single();
                Func<string, string[]> values = (name) => list.Items.Cast<ListViewItem>()
                    .SkipWhile((item) => item.Text != name).TakeWhile((item, i) => i == 0 || item.Text == "")
                    .Select((item) => item.SubItems[1].Text).ToArray();

                Assert.Equal(new[] { "prop.png" }, values(ResMgr.Msgs.M00526));
                // The pixel count is gleaned in the background when first shown.
                Ui.PumpUntil(() => values(ResMgr.Msgs.M00532).SequenceEqual(new[] { "80x60" }));
                Assert.Equal(new[] { "80x60" }, values(ResMgr.Msgs.M00532));

                FileChangeDesc desc = new FileChangeDesc();
                desc.TagLines = new[] { "green", "leaf" };
                // Changes come from a command's worker and wait for this thread to take the notice.
                Task change = Task.Run(() => ResMgr.ACFileMgr.ACFileChange(acFile, desc));
                Ui.PumpUntil(() => change.IsCompleted && 0 < values(ResMgr.Msgs.M0052B).Length);
                Assert.Equal(new[] { "green", "leaf" }, values(ResMgr.Msgs.M0052B));
            }
            finally
            {
                wnd.Close();
            }
        }
    }
}
