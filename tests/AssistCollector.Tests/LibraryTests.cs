/*
 * Exercises the libraries on their own against temporary folders. It covers message and
 * format-rule files written on first read, and bit, fixed-size and variable-size stores reopened
 * after dispose. It also covers zip backups unpacked with and without a password, and log files.
 * LibraryAppTests then checks that settings and a file's CRC survive app.Reopen on the same data
 * folder. Each store test writes with one set of instances and reads with a second, so only what
 * reached the files counts.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using ACCom;
using ICSharpCode.SharpZipLib.Zip;
using MappingFile;
using Xunit;

namespace AssistCollector.Tests
{
    /// <summary>
    /// The own libraries: ACCom, the MappingFile stores and SharpZipWrapper. LogMgr.CloseAll closes
    /// every log, ResMgr's too, so these run in the "App" collection, never beside ResMgr.Close.
    /// </summary>
    [Collection("App")]
    public class LibraryTests
    {
        [Fact]
        public void MessagesAreWrittenOnFirstReadAndTheFileIsReadAfterwards()
        {
            string path = Path.Combine(TestFiles.NewFolder(), "messages.xml");
            // The first Read writes the file, and its value matches the one a new MSGs holds.
            Assert.Equal(new MSGs().M00000, MSGs.Read(path).M00000);

            // Only the M00000 element's text is replaced; the second Read must return it, showing
            // the existing file is read rather than rewritten.
            File.WriteAllText(path, Regex.Replace(File.ReadAllText(path), "<M00000>[^<]*</M00000>", "<M00000>edited</M00000>"));
            Assert.Equal("edited", MSGs.Read(path).M00000);
        }

        [Fact]
        public void FormatRulesAreWrittenAndDetectPngAndZipByContent()
        {
            string folder = TestFiles.NewFolder();
            // Initial writes FileFormat.xml into the folder when it is not there.
            FormatInfoList rules = FormatInfoList.Initial(folder);
            Assert.True(File.Exists(Path.Combine(folder, "FileFormat.xml")));

            string png = Path.Combine(folder, "picture.dat");
            // Neither file has a telling extension, so GetExtension must judge from the leading
            // bytes.
            File.WriteAllBytes(png, new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 0x0D });
            string zip = Path.Combine(folder, "archive.dat");
            File.WriteAllBytes(zip, new byte[] { 0x50, 0x4B, 0x03, 0x04, 0x14, 0 });
            // Read again: the rules now come from the file just written.
            rules = FormatInfoList.Initial(folder);
            Assert.Equal("png", rules.GetExtension(png));
            Assert.Equal("zip", rules.GetExtension(zip));
        }

        [Fact]
        public void LicenceCheckRefusesEveryKey()
        {
            Assert.False(ComFunc.ChkRandamValue(""));
            Assert.False(ComFunc.ChkRandamValue("0123-4567-89AB-CDEF"));
        }

        [Fact]
        public void StoresKeepRecordsAcrossANewInstance()
        {
            string folder = TestFiles.NewFolder();
            string bitPath = Path.Combine(folder, "bits.dat");
            string fixedPath = Path.Combine(folder, "fixed.dat");
            DateTime date = new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Local);
            int first, second, moved;
            // All three stores are disposed at the end of this block, so the second block reopens
            // them from what was written.
            using (BitDataMgr bits = new BitDataMgr(bitPath, "b", false))
            using (FixedDataMgr fixedData = new FixedDataMgr(fixedPath, "f", false, ACFileComInfo.Length, 10))
            using (VariableDataMgr varData = new VariableDataMgr(folder, "ACD3", "v", false, 10))
            {
                // A new bit store has no used index yet, which it reports as -1.
                Assert.Equal(-1, bits.UsedMaxIndex);
                bits.SetData(0, 1);
                bits.SetData(9, 1);
                // With bits 0 and 9 set, the lowest clear index is 1.
                Assert.Equal(1, bits.GetFreeIndex());

                // Slot 3 gets a full record. Slot 4 is written and then cleared, so it reads back
                // null like the never-written slot 2.
                fixedData.WriteData(3, new ACFileComInfo { Idx = 5, Crc32 = 0xCBF43926, CreationDate = date });
                fixedData.WriteData(4, new ACFileComInfo());
                fixedData.ClearData(4);

                first = varData.WriteData(new EtcExInfo { Tags = "a" });
                second = varData.WriteData(new EtcExInfo { Tags = "b" });
                // A longer record does not fit in the old space and moves to a free index.
                moved = varData.RewriteData(first, new EtcExInfo { Tags = "a longer tag" });
                // Clearing first frees that index, which the second block expects WriteData to
                // hand out again.
                varData.ClearData(first);
                varData.Flush();
            }
            Assert.NotEqual(first, moved);

            using (BitDataMgr bits = new BitDataMgr(bitPath, "b", false))
            using (FixedDataMgr fixedData = new FixedDataMgr(fixedPath, "f", false, ACFileComInfo.Length, 10))
            using (VariableDataMgr varData = new VariableDataMgr(folder, "ACD3", "v", false, 10))
            {
                // After reopening, UsedMaxIndex reports the highest set bit, 9, and the unset bit
                // 8 reads 0.
                Assert.Equal(9, bits.UsedMaxIndex);
                Assert.Equal(1, bits.GetData(9));
                Assert.Equal(0, bits.GetData(8));

                // Reading takes a factory that builds the record object to fill.
                ACFileComInfo comInfo = (ACFileComInfo)fixedData.ReadData(3, ACFileComInfoFactory.GetInstance());
                Assert.Equal(5, comInfo.Idx);
                Assert.Equal(0xCBF43926, comInfo.Crc32);
                // The date comes back equal, so the fixed record keeps the full date and time down
                // to the second.
                Assert.Equal(date, comInfo.CreationDate);
                Assert.Null(fixedData.ReadData(4, ACFileComInfoFactory.GetInstance()));
                Assert.Null(fixedData.ReadData(2, ACFileComInfoFactory.GetInstance()));

                ACFileExInfoFactory factory = ACFileExInfoFactory.GetInstance();
                Assert.Null(varData.ReadData(first, factory));
                Assert.Equal("b", ((ACFileExInfo)varData.ReadData(second, factory)).Tags);
                Assert.Equal("a longer tag", ((ACFileExInfo)varData.ReadData(moved, factory)).Tags);
                // The freed index is given out again, and a record that fits stays in place.
                Assert.Equal(first, varData.WriteData(new EtcExInfo { Tags = "c" }));
                // "d" is no longer than "b", so the rewrite keeps the same index.
                Assert.Equal(second, varData.RewriteData(second, new EtcExInfo { Tags = "d" }));
                Assert.Equal("d", ((ACFileExInfo)varData.ReadData(second, factory)).Tags);
            }
        }

        [Fact]
        public void BackupZipIsExtractedAndAnEncryptedEntryNeedsItsPassword()
        {
            string folder = TestFiles.NewFolder();
            // A data file is compressed into a backup archive and later unpacked into the out
            // folder.
            string data = Path.Combine(folder, "ACD0000000.dat");
            File.WriteAllText(data, "123456789");
            string backup = Path.Combine(folder, "20240101.zip");
            SharpZipWrapper.Archiver.Compress(backup, new[] { data });
            Assert.Equal(0xCBF43926, SharpZipWrapper.Archiver.GetCrc32(data));
            // A missing file gives long.MaxValue rather than an exception.
            Assert.Equal(long.MaxValue, SharpZipWrapper.Archiver.GetCrc32(Path.Combine(folder, "missing")));

            string crypted = Path.Combine(folder, "crypted.zip");
            // Built directly with SharpZipLib so the entry is password-protected; disposing the
            // stream finishes the archive.
            using (ZipOutputStream zip = new ZipOutputStream(File.Create(crypted)))
            {
                zip.Password = "secret";
                zip.PutNextEntry(new ZipEntry("sub/x.txt"));
                zip.Write(Encoding.ASCII.GetBytes("xyz"), 0, 3);
            }

            string outFolder = Path.Combine(folder, "out");
            using (SharpZipWrapper.ZipFile zip = new SharpZipWrapper.ZipFile(backup))
            {
                // The wrapper starts at the first entry; after it is unpacked no entry remains,
                // and GetZipEntry returns null.
                Assert.False(zip.GetZipEntry().IsCrypted);
                zip.unZipCurrentEntry(outFolder);
                Assert.Null(zip.GetZipEntry());
            }
            Assert.Equal("123456789", File.ReadAllText(Path.Combine(outFolder, "ACD0000000.dat")));
            using (SharpZipWrapper.ZipFile zip = new SharpZipWrapper.ZipFile(crypted))
            {
                Assert.True(zip.GetZipEntry().IsCrypted);
                zip.PassWord = "wrong";
                // A wrong password makes the unpack throw. The same entry is then unpacked with
                // the right password, creating the sub folder.
                Assert.ThrowsAny<Exception>(() => zip.unZipCurrentEntry(outFolder));
                zip.PassWord = "secret";
                zip.unZipCurrentEntry(outFolder);
            }
            Assert.Equal("xyz", File.ReadAllText(Path.Combine(outFolder, "sub", "x.txt")));
        }

        [Fact]
        public void LogLinesAreStampedAndDroppedAfterCloseAll()
        {
            string folder = Path.Combine(TestFiles.NewFolder(), "ACLog");
            // Removes any .log files already in the folder, so only this test's lines are read.
            LogMgr.ClearLogFile(folder, "*.log");
            ILogFile log = LogMgr.CreateLogFile(Path.Combine(folder, "AssistCollector.log"));
            log.WriteLine("started");
            log.WriteException(new InvalidOperationException("broken"), "failed");
            // CloseAll ends every open log, so the later WriteLine does not reach the file.
            LogMgr.CloseAll();
            log.WriteLine("after close");

            string[] lines = File.ReadAllLines(Path.Combine(folder, "AssistCollector.log"));
            // Each line starts with a stamp to the millisecond. The exception's type and message
            // follow on the third line, after the line carrying the text passed with it.
            Assert.Matches(@"^\d{4}/\d\d/\d\d \d\d:\d\d:\d\d\.\d{3} started$", lines[0]);
            Assert.EndsWith(" failed", lines[1]);
            Assert.StartsWith("System.InvalidOperationException: broken", lines[2]);
            Assert.DoesNotContain(lines, l => l.Contains("after close"));

            LogMgr.ClearLogFile(folder, "*.log");
            Assert.Empty(Directory.GetFiles(folder));
        }
    }

    /// <summary>The stores and the binary tree file as ACFileMgr uses them over a restart.</summary>
    [Collection("App")]
    public class LibraryAppTests : IClassFixture<AppFixture>
    {
        private readonly AppFixture app;

        public LibraryAppTests(AppFixture app)
        {
            // Kept to call Reopen and to reach the fixture's data folder.
            this.app = app;
            // The change notices go to the UI scheduler, which the main window sets.
            ResMgr.UISyncContext = TaskScheduler.Default;
        }

        [Fact]
        public void SettingsWrittenAtShutdownAreReadAtTheNextStart()
        {
            // Both values must be saved when the fixture closes and read back when it opens again.
            ResMgr.Params.BackUpGenNum = 7;
            ResMgr.Params.ThumbSize = new Size(200, 150);
            app.Reopen();
            Assert.Equal(7, ResMgr.Params.BackUpGenNum);
            Assert.Equal(new Size(200, 150), ResMgr.Params.ThumbSize);
        }

        [Fact]
        public void FileCrcIsComputedOnceAndKeptAcrossARestart()
        {
            // The file lives in the fixture's data folder, and 9 is its length in bytes.
            string path = Path.Combine(app.Folder, "crc.bin");
            File.WriteAllText(path, "123456789");
            ACFile acFile = ResMgr.ACFileMgr.FileFactory.Create(path, 9, false);
            ResMgr.ACFileMgr.Add(acFile);
            Assert.Equal(0xCBF43926, acFile.GetCrc32());

            app.Reopen();
            // FileIdList finds the reloaded file by the Id it had before the reopen.
            ACFile loaded = ResMgr.ACFileMgr.FileIdList[acFile.Id];
            Assert.Equal("crc.bin", loaded.Name);
            // The content changes, but the CRC recorded at the first computation is read back.
            File.WriteAllText(path, "987654321");
            Assert.Equal(0xCBF43926, loaded.GetCrc32());
        }
    }
}
