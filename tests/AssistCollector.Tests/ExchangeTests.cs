/*
 * Checks that exporting from one data folder and importing into a fresh one restores the
 * registered files' tags, creation dates, registration date and thumbnail. The first AppFixture
 * registers a JPEG and a text file, sets their registration date, and waits for the image's
 * thumbnail. It then exports a CSV with a thumbnail folder beside it. The creation dates are
 * captured before that fixture is disposed. The second AppFixture imports the same CSV, and the
 * assertions compare against the captured values.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Xunit;

namespace AssistCollector.Tests
{
    /// <summary>
    /// Export and import as WndMain's menu runs them, from one data folder into a fresh one; each
    /// data folder is an AppFixture of the test's own.
    /// </summary>
    [Collection("App")]
    public class ExchangeTests
    {
        [Fact]
        public void ExportThenImportIntoAFreshDataFolderGivesBackTheFiles()
        {
            // This folder holds the source files, the CSV and the exported Thumbnail subfolder. It
            // outlives both data folders and is deleted at the end.
            string dir = TestFiles.NewFolder();
            string image = Path.Combine(dir, "a.jpg"), text = Path.Combine(dir, "b.txt");
            using (Bitmap bmp = new Bitmap(64, 48))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.Blue);
                }
                bmp.Save(image, ImageFormat.Jpeg);
            }
            File.WriteAllText(text, "b");
            string csv = Path.Combine(dir, "export.csv");
            // A fixed registration date, so the imported value can be compared exactly with the
            // one the export wrote.
            DateTime regDate = new DateTime(2001, 2, 3, 4, 5, 6);
            DateTime[] created;

            using (new AppFixture())
            {
                // Creation dates are read while the first data folder is open, because the second
                // one knows nothing of the files until the import.
                created = Ui.Run(() =>
                {
                    ResMgr.ACFileSys.Exec(new RegistCmdProc(new[] { image, text }, new[] { "blue", "sky" }));
                    ACFile[] files = { ResMgr.ACFileMgr.GetFiles(image).Single(), ResMgr.ACFileMgr.GetFiles(text).Single() };
                    FileChangeDesc desc = new FileChangeDesc();
                    desc.RegistrationDate = regDate;
                    ResMgr.ACFileSys.Exec(new ChangeCmdProc(files, desc));
                    ResMgr.ACThumbMgr.ReqCreateThumb(files[0]);
                    // Waits until the image's thumbnail is done, so the export has a thumbnail to
                    // write into the folder checked below.
                    Ui.PumpUntil(() => files[0].IsDone(ACFileStatus.Thumb));

                    ExportInfo info = ResMgr.Params.ExportInfo;
                    info.IsExportMode = true;
                    info.CSVFilePath = csv;
                    info.CSVThumbFolderPath = dir;
                    ResMgr.ACFileSys.Exec(new ExportCmdProc(info, null));
                    return files.Select(f => f.GetComInfo().CreationDate).ToArray();
                });
            }
            // The first exported thumbnail sits under Thumbnail in the CSV's thumbnail folder,
            // named by an eight-digit zero index.
            Assert.True(File.Exists(Path.Combine(dir, "Thumbnail", "00000000.jpeg")));

            using (new AppFixture())
            {
                Ui.Run(() =>
                {
                    ExportInfo info = ResMgr.Params.ExportInfo;
                    info.IsExportMode = false;
                    info.CSVFilePath = csv;
                    ResMgr.ACFileSys.Exec(new ImportCmdProc(info));
                });
                ACFile[] files = { ResMgr.ACFileMgr.GetFiles(image).Single(), ResMgr.ACFileMgr.GetFiles(text).Single() };
                for (int i = 0; i < files.Length; i++)
                {
                    Assert.Equal(new[] { "blue", "sky" }, files[i].GetExInfo().TagLines);
                    // Creation dates are compared as text to the second, so a difference below one
                    // second between the exported and the imported value does not fail the test.
                    Assert.Equal(created[i].ToString("yyyyMMddHHmmss"), files[i].GetComInfo().CreationDate.ToString("yyyyMMddHHmmss"));
                    Assert.Equal(regDate, files[i].GetComInfo().RegistrationDate);
                }
                Assert.True(files[0].IsDone(ACFileStatus.Thumb));
                Assert.True(File.Exists(ResMgr.ACThumbMgr.GetThumbFilePath(files[0])));
            }
            Directory.Delete(dir, true);
        }
    }
}
