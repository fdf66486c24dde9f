using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using ACCom;
using ACThumbCom;
using DirectShowDotNetWrapper;

namespace AssistCollector
{
    /// <summary>
    /// サムネイルを作成する. Runs in this process; each Create method writes a temporary image file
    /// and returns its path, or null with the error in saveEx.
    /// </summary>
    public class ThumbCreatorProc : IDisposable
    {
        private int timeoutMS;
        private bool stopped;

        public ThumbCreatorProc(int timeoutMS)
        {
            this.timeoutMS = timeoutMS;
        }

        /// <summary>Nothing has to start before the first call, so this returns at once.</summary>
        public void WaitProcInit()
        {
        }

        public bool IsAlive()
        {
            return !stopped;
        }

        public void Stop()
        {
            stopped = true;
        }

        /// <summary>
        /// The thumbnail of an image, a GIF (animated when the GIF is), the first image of a zip,
        /// a frame of a video or an SWF; null for other types.
        /// </summary>
        public string CreateThumb(ACFile acFile, int width, int height, Color bgColor, bool inArcFile, bool inDisc, out SaveException saveEx)
        {
            saveEx = null;
            try
            {
                string path = LocalPath(acFile.FullPath);
                Bitmap thumb;
                switch (acFile.Type)
                {
                    case ACFileTypes.BasicImage:
                        using (FileStream fs = File.OpenRead(path))
                        using (Image img = Image.FromStream(fs))
                        {
                            thumb = ComFunc.DrawThumbnail(img, width, height, bgColor);
                        }
                        break;
                    case ACFileTypes.Gif:
                        return createGifThumb(path, width, height, bgColor, inArcFile, inDisc);
                    case ACFileTypes.Zip:
                        return createZipThumb(acFile, width, height, bgColor, inDisc, out saveEx);
                    case ACFileTypes.Video:
                        thumb = createVideoThumb(path, width, height, bgColor);
                        break;
                    case ACFileTypes.Swf:
                        thumb = getSwfImage(path, width, height, bgColor);
                        break;
                    default:
                        return null;
                }
                if (thumb == null) return null;

                using (thumb)
                {
                    return saveThumb(thumb, inArcFile, inDisc);
                }
            }
            catch (Exception ex)
            {
                saveEx = new SaveException(string.Format(ResMgr.Msgs.M00038, acFile.FullPath), ex);
                return null;
            }
        }

        /// <summary>The file's icon as a thumbnail.</summary>
        public string CreateIconThumb(ACFile acFile, int width, int height, Color bgColor, bool inArcFile, bool inDisc, out SaveException saveEx)
        {
            saveEx = null;
            try
            {
                using (Bitmap thumb = ComFunc.GetIconBitmap(acFile.FullPath, width, height, bgColor))
                {
                    return saveThumb(thumb, inArcFile, inDisc);
                }
            }
            catch (Exception ex)
            {
                saveEx = new SaveException(string.Format(ResMgr.Msgs.M00038, acFile.FullPath), ex);
                return null;
            }
        }

        /// <summary>
        /// Unpacks the archive into outFolder with the program that Params.CompressFormatInfoList
        /// names for its extension, and returns the files written; null when no enabled format
        /// matches or the program fails.
        /// </summary>
        public string[] DecompresArcFile(ACFile acFile, string outFolder, out SaveException saveEx)
        {
            saveEx = null;
            try
            {
                string path = LocalPath(acFile.FullPath);
                CompressFormatInfo info = ResMgr.Params.CompressFormatInfoList.GetFormatInfo(Path.GetExtension(path).ToLower());
                if (info == null) return null;

                ProcessStartInfo startInfo = new ProcessStartInfo(info.ProgramPath, info.GetDeCompArgument(path, LocalPath(outFolder)));
                startInfo.UseShellExecute = false;
                startInfo.CreateNoWindow = true;
                startInfo.RedirectStandardOutput = true;
                startInfo.RedirectStandardError = true;

                using (Process process = Process.Start(startInfo))
                {
                    process.OutputDataReceived += (sender, e) => { };
                    process.ErrorDataReceived += (sender, e) => { };
                    process.BeginOutputReadLine();
                    process.BeginErrorReadLine();
                    if (!process.WaitForExit(ResMgr.Params.CompFormatDeCompTimeoutMS))
                    {
                        process.Kill();
                        throw new TimeoutException(info.ProgramPath);
                    }
                    process.WaitForExit();
                    if (process.ExitCode != 0)
                    {
                        throw new Exception(info.ProgramPath + " : exit code " + process.ExitCode);
                    }
                }

                string[] files = Directory.GetFiles(LocalPath(outFolder), "*", SearchOption.AllDirectories);
                Array.Sort(files, StringComparer.Ordinal);
                return files;
            }
            catch (Exception ex)
            {
                saveEx = new SaveException(string.Format(ResMgr.Msgs.M00072, acFile.FullPath), ex);
                return null;
            }
        }

        /// <summary>
        /// Frames of an SWF for the GIF creator. Flash has no player here, so this is the one image
        /// the Flash panel shows.
        /// </summary>
        public string[] CreateSWFRowThumbs(ACFile acFile, int width, int height, SpecificThumbParam param, out SaveException saveEx)
        {
            saveEx = null;
            try
            {
                using (Bitmap bmp = getSwfImage(LocalPath(acFile.FullPath), width, height, ResMgr.ThumbBGColor))
                {
                    string path = ComFunc.GetTempFileName();
                    bmp.Save(path, ImageFormat.Png);
                    return new string[] { path };
                }
            }
            catch (Exception ex)
            {
                saveEx = new SaveException(string.Format(ResMgr.Msgs.M00038, acFile.FullPath), ex);
                return null;
            }
        }

        public void Dispose()
        {
            Stop();
        }

        /// <summary>The path with its "\" separators made this system's, for GDI+ and other programs.</summary>
        internal static string LocalPath(string path)
        {
            return path.Replace('\\', Path.DirectorySeparatorChar);
        }

        /// <summary>Marks a thumbnail: a folder for a file in an archive, a disc for a file on a DVD.</summary>
        internal static void DrawMarks(Bitmap thumb, bool inArcFile, bool inDisc)
        {
            if (inArcFile)
            {
                ComFunc.DrawIconImage(thumb, ResMgr.FolderImage24, ComFunc.IconPosition.RightDown);
            }
            if (inDisc)
            {
                ComFunc.DrawIconImage(thumb, ResMgr.DvdImage24, ComFunc.IconPosition.RightUp);
            }
        }

        private static string saveThumb(Bitmap thumb, bool inArcFile, bool inDisc)
        {
            DrawMarks(thumb, inArcFile, inDisc);
            string path = ComFunc.GetTempFileName();
            thumb.Save(path, ImageFormat.Jpeg);
            return path;
        }

        /// <summary>An animated GIF gets an animated thumbnail with the delay of its first frame.</summary>
        private static string createGifThumb(string path, int width, int height, Color bgColor, bool inArcFile, bool inDisc)
        {
            List<Bitmap> frames = new List<Bitmap>();
            try
            {
                int delay;
                using (FileStream fs = File.OpenRead(path))
                using (Image img = Image.FromStream(fs))
                {
                    if (!ImageAnimator.CanAnimate(img))
                    {
                        using (Bitmap thumb = ComFunc.DrawThumbnail(img, width, height, bgColor))
                        {
                            return saveThumb(thumb, inArcFile, inDisc);
                        }
                    }

                    FrameDimension dimension = new FrameDimension(img.FrameDimensionsList[0]);
                    int count = img.GetFrameCount(dimension);
                    // Property 0x5100 holds the delay of each frame, 4 bytes each, in 1/100 s.
                    delay = BitConverter.ToInt32(img.GetPropertyItem(0x5100).Value, 0);
                    for (int i = 0; i < count; i++)
                    {
                        img.SelectActiveFrame(dimension, i);
                        Bitmap frame = ComFunc.DrawThumbnail(img, width, height, bgColor);
                        DrawMarks(frame, inArcFile, inDisc);
                        frames.Add(frame);
                    }
                }

                string gifPath = ComFunc.GetTempFileName();
                using (GifFileCreator creator = new GifFileCreator(frames.ToArray()))
                {
                    creator.MakeAnimetedGifFile2(gifPath, delay, bgColor);
                }
                return gifPath;
            }
            finally
            {
                foreach (Bitmap frame in frames)
                {
                    frame.Dispose();
                }
            }
        }

        /// <summary>The thumbnail of the first image in the zip, by entry name.</summary>
        private string createZipThumb(ACFile acFile, int width, int height, Color bgColor, bool inDisc, out SaveException saveEx)
        {
            saveEx = null;
            ZipArchiver archiver = new ZipArchiver();
            try
            {
                foreach (FileInfo file in archiver.Extract(acFile).OrderBy(f => f.FullName, StringComparer.Ordinal))
                {
                    ACFile entry = ACFileFactory.GetInstance().Create(file.FullName, file.Length, false);
                    if (entry.Type == ACFileTypes.BasicImage || entry.Type == ACFileTypes.Gif)
                    {
                        return CreateThumb(entry, width, height, bgColor, true, inDisc, out saveEx);
                    }
                }
                return null;
            }
            finally
            {
                archiver.DeleteFiles();
            }
        }

        /// <summary>
        /// A frame of the video after the first seconds that Params.ThumbParam skips, or the first
        /// frame of a video shorter than that.
        /// </summary>
        private Bitmap createVideoThumb(string path, int width, int height, Color bgColor)
        {
            string[] frames = captureFrame(path, ResMgr.Params.ThumbParam.IgnoreFirstTime);
            if (frames.Length == 0) frames = captureFrame(path, 0);
            try
            {
                if (frames.Length == 0) return null;

                using (Bitmap frame = new Bitmap(frames[0]))
                {
                    return ComFunc.DrawThumbnail(frame, width, height, bgColor);
                }
            }
            finally
            {
                foreach (string frame in frames)
                {
                    File.Delete(frame);
                }
            }
        }

        private string[] captureFrame(string path, int startSec)
        {
            SpecificThumbParam param = new SpecificThumbParam(true, startSec + 1, startSec, false, 0, true, 1, 1, 0);
            using (MovieCapture2 capture = new MovieCapture2(path, param))
            {
                capture.StartCreateBitmap();
                DateTime limit = DateTime.UtcNow.AddMilliseconds(timeoutMS);
                while (!capture.CheckCreateBitmap() && DateTime.UtcNow < limit)
                {
                    Thread.Sleep(100);
                }
                capture.StopCreateBitmap();
                return capture.GetBitmap();
            }
        }

        /// <summary>What the Flash panel shows for the file.</summary>
        private static Bitmap getSwfImage(string path, int width, int height, Color bgColor)
        {
            using (FlashPanel panel = new FlashPanel())
            {
                panel.Size = new Size(width, height);
                panel.BackColor = bgColor;
                panel.LoadFile(path);
                return panel.GetCurrentBitmap();
            }
        }
    }
}
