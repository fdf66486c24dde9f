/*
 * Builds the inputs the tests feed to the program: a fresh temporary folder, the path of a built
 * plug-in, raw PPM, JPEG and tar files written byte by byte, and videos or GIFs made by running
 * ffmpeg. It also reads a file's first bytes and compares colours with a tolerance, since JPEG and
 * video coding shift pixel values slightly. The methods keep no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using Xunit;

namespace AssistCollector.Tests
{
    /// <summary>Writes the small files the tests feed to the program.</summary>
    internal static class TestFiles
    {
        public static string NewFolder()
        {
            // The GUID in "N" form is 32 hex digits with no hyphens, so each call names a folder
            // no other test uses; callers delete it themselves.
            string path = Path.Combine(Path.GetTempPath(), "actest_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>The stand-in Susie plug-ins that .ci/run builds into stubs/susie/bin.</summary>
        public static string PlugIn(string name, [CallerFilePath] string source = "")
        {
            // CallerFilePath is the caller's source path, fixed at compile time; three steps up
            // from tests/AssistCollector.Tests/X.cs reach the folder that holds tests, so callers
            // must sit at that depth.
            string root = Path.GetDirectoryName(Path.GetDirectoryName(Path.GetDirectoryName(source)));
            return Path.Combine(root, "stubs", "susie", "bin", name);
        }

        public static byte[] Header(string path)
        {
            // The result is always 2048 bytes long: a shorter file leaves the rest of the buffer
            // zero.
            byte[] buffer = new byte[2048];
            using (FileStream fs = File.OpenRead(path))
            {
                fs.Read(buffer, 0, buffer.Length);
            }
            return buffer;
        }

        /// <summary>A binary PPM: red top-left, blue bottom-right, grey elsewhere.</summary>
        public static void WritePpm(string path, int width, int height)
        {
            using (FileStream fs = File.Create(path))
            {
                // P6 header: magic, a comment line, width and height, then 255 as the top sample
                // value, so each pixel below is three bytes, R, G, B.
                byte[] head = Encoding.ASCII.GetBytes("P6\n# test\n" + width + " " + height + "\n255\n");
                fs.Write(head, 0, head.Length);
                for (int y = 0; y < height; ++y)
                {
                    for (int x = 0; x < width; ++x)
                    {
                        // Rows run top to bottom, so a 64x48 image gives 9216 pixel bytes. In a
                        // 1x1 image the single pixel is red, since the top-left test comes first.
                        byte[] px = (0 == x && 0 == y) ? new byte[] { 255, 0, 0 }
                            : (width - 1 == x && height - 1 == y) ? new byte[] { 0, 0, 255 } : new byte[] { 128, 128, 128 };
                        fs.Write(px, 0, 3);
                    }
                }
            }
        }

        public static void WriteJpeg(string path, Color colour)
        {
            using (Bitmap bmp = new Bitmap(64, 48))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(colour);
                }
                bmp.Save(path, ImageFormat.Jpeg);
            }
        }

        public static void Ffmpeg(string arguments)
        {
            // -v error prints only errors and -y overwrites an existing output; with
            // UseShellExecute off, ffmpeg has to be found on the PATH.
            ProcessStartInfo info = new ProcessStartInfo("ffmpeg", "-v error -y " + arguments);
            info.UseShellExecute = false;
            using (Process process = Process.Start(info))
            {
                Assert.True(process.WaitForExit(60000));
                Assert.Equal(0, process.ExitCode);
            }
        }

        public static void AssertNear(Color expected, Color actual)
        {
            // Each channel must differ by less than 24, so an expected 128 accepts 105 to 151.
            Assert.True(Math.Abs(expected.R - actual.R) < 24 && Math.Abs(expected.G - actual.G) < 24 && Math.Abs(expected.B - actual.B) < 24,
                "expected about " + expected + ", got " + actual);
        }

        public static void WriteTar(string path, params KeyValuePair<string, byte[]>[] entries)
        {
            using (FileStream fs = File.Create(path))
            {
                foreach (KeyValuePair<string, byte[]> entry in entries)
                {
                    byte[] header = new byte[512];
                    Encoding.ASCII.GetBytes(entry.Key).CopyTo(header, 0);
                    Encoding.ASCII.GetBytes("0000644\0").CopyTo(header, 100);
                    // Size as 11 octal digits and a NUL; for example, 700 bytes becomes
                    // 00000001274.
                    Encoding.ASCII.GetBytes(Convert.ToString(entry.Value.Length, 8).PadLeft(11, '0') + "\0").CopyTo(header, 124);
                    Encoding.ASCII.GetBytes("00000000000\0").CopyTo(header, 136);
                    header[156] = (byte)'0';
                    // C# has no octal escapes, so this writes "ustar", a NUL and the version "00",
                    // the POSIX ustar magic.
                    Encoding.ASCII.GetBytes("ustar\000").CopyTo(header, 257);
                    // The checksum is summed with its own eight bytes counted as spaces, then
                    // written as six octal digits, a NUL and a space.
                    for (int i = 148; i < 156; ++i)
                    {
                        header[i] = (byte)' ';
                    }
                    int sum = 0;
                    foreach (byte b in header)
                    {
                        sum += b;
                    }
                    Encoding.ASCII.GetBytes(Convert.ToString(sum, 8).PadLeft(6, '0') + "\0 ").CopyTo(header, 148);
                    fs.Write(header, 0, 512);
                    fs.Write(entry.Value, 0, entry.Value.Length);
                    // Pads the data to a 512-byte boundary: 700 bytes gets 324 zeros, and 1024
                    // bytes gets none because of the outer modulo.
                    fs.Write(new byte[(512 - entry.Value.Length % 512) % 512], 0, (512 - entry.Value.Length % 512) % 512);
                }
                // Two zero blocks mark the end of the archive.
                fs.Write(new byte[1024], 0, 1024);
            }
        }
    }
}
