// Stand-in for the DirectShow movie wrapper DirectShowDotNetWrapper: video frame grabber. DirectShow
// is a Windows media host; this runs Debian's ffmpeg instead.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace DirectShowDotNetWrapper
{
    /// <summary>
    /// Grabs frames of a video into image files: from param.IgnoreFirstTime seconds up to
    /// param.Timeout seconds, one every param.GetInterval seconds, at most param.NumOfGifFrame.
    /// </summary>
    public class MovieCapture2 : IDisposable
    {
        private readonly string filePath;
        private readonly SpecificThumbParam param;
        /// <summary>The frame files are named from this and a 4-digit number.</summary>
        private readonly string framePrefix = "MovieCapture2_" + Guid.NewGuid().ToString("N") + "_";
        private Process process;

        public MovieCapture2(string filePath, SpecificThumbParam param)
        {
            this.filePath = filePath;
            this.param = param;
        }

        /// <summary>
        /// Position of the capture in the video, in seconds.
        /// </summary>
        public double CurrentTime { get; private set; }

        /// <summary>Starts ffmpeg; frames are written while it runs.</summary>
        public void StartCreateBitmap()
        {
            CurrentTime = param.IgnoreFirstTime;
            string arguments = string.Format(CultureInfo.InvariantCulture,
                "-v error -ss {0} -i \"{1}\" -t {2} -vf fps=1/{3} -frames:v {4} -progress pipe:1 \"{5}%04d.png\"",
                param.IgnoreFirstTime, filePath.Replace('\\', Path.DirectorySeparatorChar),
                Math.Max(param.Timeout - param.IgnoreFirstTime, 0), param.GetInterval, param.NumOfGifFrame,
                Path.Combine(Path.GetTempPath(), framePrefix));

            ProcessStartInfo startInfo = new ProcessStartInfo("ffmpeg", arguments);
            startInfo.UseShellExecute = false;
            startInfo.CreateNoWindow = true;
            startInfo.RedirectStandardInput = true;
            startInfo.RedirectStandardOutput = true;
            startInfo.RedirectStandardError = true;

            process = new Process();
            process.StartInfo = startInfo;
            // -progress reports "out_time_us=<microseconds>" lines as the capture goes on.
            process.OutputDataReceived += (sender, e) =>
            {
                long us;
                if (e.Data != null && e.Data.StartsWith("out_time_us=")
                    && long.TryParse(e.Data.Substring("out_time_us=".Length), out us))
                {
                    CurrentTime = param.IgnoreFirstTime + us / 1000000.0;
                }
            };
            process.ErrorDataReceived += (sender, e) => { };
            process.Start();
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
        }

        /// <summary>Ends the capture; the frames written so far stay.</summary>
        public void StopCreateBitmap()
        {
            if (process != null && !process.HasExited)
            {
                // "q" makes ffmpeg finish the frame it is writing and quit.
                process.StandardInput.Write("q");
                process.StandardInput.Flush();
                if (!process.WaitForExit(5000))
                {
                    process.Kill();
                }
                process.WaitForExit();
            }
        }

        /// <summary>True once the capture has ended.</summary>
        public bool CheckCreateBitmap()
        {
            return process == null || process.HasExited;
        }

        /// <summary>
        /// Paths of the bitmap files made so far, in time order. The caller deletes them.
        /// </summary>
        public string[] GetBitmap()
        {
            string[] paths = Directory.GetFiles(Path.GetTempPath(), framePrefix + "*.png");
            Array.Sort(paths, StringComparer.Ordinal);
            return paths;
        }

        /// <summary>Stops the capture; the frame files are left to the caller.</summary>
        public void Dispose()
        {
            StopCreateBitmap();
            if (process != null)
            {
                process.Dispose();
                process = null;
            }
        }
    }
}
