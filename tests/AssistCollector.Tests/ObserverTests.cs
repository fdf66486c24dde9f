using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace AssistCollector.Tests
{
    /// <summary>
    /// The watched folders as the main window starts them: the default auto-register folder moves
    /// a new file into Storage, has the anti-virus program scan it and registers it.
    /// </summary>
    [Collection("App")]
    public class ObserverTests : IClassFixture<AppFixture>
    {
        private readonly AppFixture app;

        public ObserverTests(AppFixture app)
        {
            this.app = app;
        }

        [Fact]
        public void TheMainWindowWatchesTheAutoRegisterFolderWhichMovesANewPictureIntoStorageHasItScannedAndRegistersIt()
        {
            string autoReg = Path.Combine(app.Folder, "AutoReg");
            // The anti-virus program, given no parameters, is handed the moved file's path; this
            // one writes each argument it gets on a line.
            string scanner = Path.Combine(app.Folder, "scan.sh"), scanned = Path.Combine(app.Folder, "scanned.txt");
            File.WriteAllText(scanner, "#!/bin/sh\nprintf '%s\\n' \"$@\" > '" + scanned + "'\n");
            System.Diagnostics.Process.Start("chmod", "+x \"" + scanner + "\"").WaitForExit();
            ResMgr.Params.AntiVirusProgram = scanner;
            ResMgr.Params.AntiVirusParam = "";
            ResMgr.Params.ObserveInfoList.Single(info => info.FolderPath == autoReg).EnableAntiVirus = true;
            string stored = Ui.Run(() =>
            {
                using (WndMain main = new WndMain())
                {
                    main.Show();
                    Application.DoEvents();
                    // Empty files are ignored; the picture is over the watch's 50000 byte limit.
                    File.WriteAllBytes(Path.Combine(autoReg, "empty.png"), new byte[0]);
                    Random random = new Random(1);
                    using (Bitmap bmp = new Bitmap(200, 200))
                    {
                        for (int i = 0; i < 200 * 200; i++)
                        {
                            bmp.SetPixel(i % 200, i / 200, Color.FromArgb(random.Next(0x1000000) | unchecked((int)0xff000000)));
                        }
                        bmp.Save(Path.Combine(autoReg, "my picture.png"), ImageFormat.Png);
                    }
                    string path = null;
                    Ui.PumpUntil(() => (path = Directory.GetFiles(Path.Combine(app.Folder, "Storage"), "my picture.png", SearchOption.AllDirectories).FirstOrDefault()) != null
                        && ResMgr.ACFileMgr.GetFiles(path).Any());
                    main.Close();
                    return path;
                }
            });
            Assert.NotNull(stored);
            Assert.Single(ResMgr.ACFileMgr.GetFiles(stored));
            Assert.Equal(new[] { Path.Combine(autoReg, "empty.png") }, Directory.GetFiles(autoReg));
            Assert.Equal(new[] { stored }, File.ReadAllLines(scanned));
        }
    }
}
