// Stand-in for the Windows clipboard's pictures (System.Windows.Forms.Clipboard on Windows).
// Mono's X11 clipboard carries text and serialized objects but converts no picture, so a picture
// that another program copied (a PNG on the X CLIPBOARD selection) is read with Debian's xclip and
// handed over as DataFormats.Bitmap; anything else comes from Mono's clipboard.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace XClipboard
{
    public static class Clipboard
    {
        public static IDataObject GetDataObject()
        {
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo("xclip", "-selection clipboard -t image/png -o");
                startInfo.UseShellExecute = false;
                startInfo.RedirectStandardOutput = true;
                startInfo.RedirectStandardError = true;
                using (Process process = Process.Start(startInfo))
                using (MemoryStream png = new MemoryStream())
                {
                    process.ErrorDataReceived += (sender, e) => { };
                    process.BeginErrorReadLine();
                    System.Threading.Tasks.Task copy = process.StandardOutput.BaseStream.CopyToAsync(png);
                    // While xclip waits, this program may be the owner that has to answer it.
                    while (!process.WaitForExit(10))
                    {
                        Application.DoEvents();
                    }
                    copy.Wait();
                    if (process.ExitCode == 0)
                    {
                        png.Position = 0;
                        using (Image image = Image.FromStream(png))
                        {
                            return new DataObject(DataFormats.Bitmap, new Bitmap(image));
                        }
                    }
                }
            }
            catch (Win32Exception)
            {
                // xclip is not installed.
            }
            catch (ArgumentException)
            {
                // Not a picture.
            }
            return System.Windows.Forms.Clipboard.GetDataObject();
        }
    }
}
