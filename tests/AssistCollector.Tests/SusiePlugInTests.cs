/*
 * Loads the ifppm.spi image plug-in and the axtar.spi archive plug-in through SusiePlugIn. For the
 * image plug-in it checks the reported version, type and extensions, format detection from a file
 * header, decoding to a Bitmap, a BMP file and memory, and the error text of failed decodes. For
 * the archive plug-in it checks listing and extracting the entries of a tar archive. Each test
 * writes its inputs into its own folder, which Dispose deletes, and each plug-in is disposed at
 * the end of its using block.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using SusiePlugInWrapper;
using Xunit;

namespace AssistCollector.Tests
{
    public class SusiePlugInTests : IDisposable
    {
        private readonly string dir = TestFiles.NewFolder();

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ImagePlugInDecodesPpmToBitmap()
        {
            string ppm = Path.Combine(dir, "a.ppm");
            TestFiles.WritePpm(ppm, 3, 2);
            using (SusiePlugIn spi = new SusiePlugIn(TestFiles.PlugIn("ifppm.spi")))
            {
                Assert.Equal("00IN", spi.Version);
                Assert.False(spi.IsArchivePlugin);
                Assert.Equal(new[] { ".ppm" }, spi.Extensions);
                Assert.True(spi.IsSupported(ppm, TestFiles.Header(ppm)));
                // A header of 2048 zero bytes carries no PPM signature, so IsSupported must refuse
                // it even though the name ends in .ppm.
                Assert.False(spi.IsSupported(ppm, new byte[2048]));

                using (Bitmap bmp = spi.GetBitmap(ppm))
                {
                    Assert.Equal(3, bmp.Width);
                    Assert.Equal(2, bmp.Height);
                    // Colours are compared with ToArgb because Color equality also compares names,
                    // so equal values could still differ.
                    Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), bmp.GetPixel(0, 0).ToArgb());
                    Assert.Equal(Color.FromArgb(0, 0, 255).ToArgb(), bmp.GetPixel(2, 1).ToArgb());
                }
                string bmpPath = Path.Combine(dir, "a.bmp");
                Assert.True(spi.GetBitmapFile(ppm, bmpPath));
                byte[] file = File.ReadAllBytes(bmpPath);
                Assert.Equal((byte)'B', file[0]);
                // 54 header bytes with no palette, then two pixel rows of 12 bytes each, since BMP
                // rows are padded to a multiple of four bytes: 54 + 24 = 78.
                Assert.Equal(54 + 12 * 2, file.Length);
            }
        }

        [Fact]
        public void FailingGetPictureRaisesSpiError()
        {
            string bad = Path.Combine(dir, "bad.ppm");
            File.WriteAllText(bad, "P6 broken");
            using (SusiePlugIn spi = new SusiePlugIn(TestFiles.PlugIn("ifppm.spi")))
            {
                // Failures surface as a plain Exception whose message ends with the plug-in error
                // name: broken data gives SPI_NOT_SUPPORT and a missing file gives
                // SPI_FILE_READ_ERROR.
                Exception ex = Assert.Throws<Exception>(() => spi.GetBitmapMemory(bad));
                Assert.EndsWith("SPI_NOT_SUPPORT", ex.Message);
                ex = Assert.Throws<Exception>(() => spi.GetBitmapMemory(Path.Combine(dir, "none.ppm")));
                Assert.EndsWith("SPI_FILE_READ_ERROR", ex.Message);
            }
        }

        [Fact]
        public void ArchivePlugInListsAndExtractsTarEntries()
        {
            string tar = Path.Combine(dir, "a.tar");
            byte[] first = Encoding.ASCII.GetBytes("hello");
            // 700 bytes fill more than one 512-byte tar block, so extraction has to join the
            // blocks.
            byte[] second = Enumerable.Range(0, 700).Select(i => (byte)i).ToArray();
            TestFiles.WriteTar(tar, new KeyValuePair<string, byte[]>("one.txt", first), new KeyValuePair<string, byte[]>("sub/two.bin", second));
            using (SusiePlugIn spi = new SusiePlugIn(TestFiles.PlugIn("axtar.spi")))
            {
                Assert.True(spi.IsArchivePlugin);
                Assert.True(spi.IsSupported(tar, TestFiles.Header(tar)));
                List<SusiePlugIn.SusieFileInfo> list;
                spi.GetArchiveInfo(tar, out list);
                // Entry names come back without their folder, which is given separately in path
                // with a trailing slash.
                Assert.Equal(new[] { "one.txt", "two.bin" }, list.Select(i => i.filename).ToArray());
                Assert.Equal("sub/", list[1].path);
                Assert.Equal(700u, list[1].filesize);

                string outFolder = Path.Combine(dir, "out");
                Directory.CreateDirectory(outFolder);
                // ExtractFile returns the path it wrote under outFolder, and the contents must
                // match byte for byte.
                Assert.Equal(first, File.ReadAllBytes(spi.ExtractFile(tar, list[0], outFolder)));
                Assert.Equal(second, File.ReadAllBytes(spi.ExtractFile(tar, list[1], outFolder)));
            }
        }
    }
}
