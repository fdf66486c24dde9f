using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using ACCom;
using ACThumbCom;
using SusiePlugInWrapper;

namespace AssistCollector
{
    /// <summary>
    /// Susieプラグインを使ってサムネイルを作成する. Runs in this process: the plug-ins that SPIMGR
    /// finds in Params.SPIFolderPath are loaded when the creator is made enabled, and one call at
    /// a time uses them.
    /// </summary>
    public class SPIThumbCreatorProc : IDisposable
    {
        private int timeoutMS;
        private bool isEnabled;
        private List<SusiePlugIn> plugIns = new List<SusiePlugIn>();
        private object lockObj = new object();

        public SPIThumbCreatorProc(int timeoutMS, bool isEnabled)
        {
            this.timeoutMS = timeoutMS;
            this.isEnabled = isEnabled;

            if (isEnabled)
            {
                string folderPath = ResMgr.Params.SPIFolderPath;
                if (string.IsNullOrEmpty(folderPath)) folderPath = SPIMGR.GetFolderPath();

                foreach (string spiPath in SPIMGR.GetPlugInPaths(folderPath))
                {
                    try
                    {
                        plugIns.Add(new SusiePlugIn(spiPath));
                    }
                    catch (Exception ex)
                    {
                        // A file that is no plug-in for this machine is left out.
                        ResMgr.ACLog.WriteException(ex, string.Format(ResMgr.Msgs.M00073, spiPath));
                    }
                }
            }
        }

        /// <summary>The plug-ins are loaded by the constructor, so there is nothing to wait for.</summary>
        public void WaitProcInit()
        {
        }

        /// <summary>Unloads the plug-ins; from then on no file is supported.</summary>
        public void Stop()
        {
            lock (lockObj)
            {
                foreach (SusiePlugIn plugIn in plugIns)
                {
                    plugIn.Dispose();
                }
                plugIns.Clear();
            }
        }

        public bool IsSupportedSPI(string fullPath)
        {
            return findPlugIn(fullPath, false) != null;
        }

        public bool IsSupportedArcSPI(string fullPath)
        {
            return findPlugIn(fullPath, true) != null;
        }

        public string CreateSPIThumb(ACFile acFile, int width, int height, Color bgColor, bool inArcFile, bool inDisc, out SaveException saveEx)
        {
            saveEx = null;
            try
            {
                Bitmap bmp = getBitmap(acFile);
                if (bmp == null) return null;

                using (bmp)
                using (Bitmap thumb = ComFunc.DrawThumbnail(bmp, width, height, bgColor))
                {
                    ThumbCreatorProc.DrawMarks(thumb, inArcFile, inDisc);
                    string path = ComFunc.GetTempFileName();
                    thumb.Save(path, ImageFormat.Jpeg);
                    return path;
                }
            }
            catch (Exception ex)
            {
                saveEx = new SaveException(string.Format(ResMgr.Msgs.M00073, acFile.FullPath), ex);
                return null;
            }
        }

        /// <summary>Extracts every entry of the archive into outFolder; null when no plug-in reads it.</summary>
        public string[] DecompresSPIArcFile(ACFile acFile, string outFolder, out SaveException saveEx)
        {
            saveEx = null;
            try
            {
                string path = ThumbCreatorProc.LocalPath(acFile.FullPath);
                lock (lockObj)
                {
                    SusiePlugIn plugIn = findPlugIn(path, true);
                    if (plugIn == null) return null;

                    List<SusiePlugIn.SusieFileInfo> infoList;
                    plugIn.GetArchiveInfo(path, out infoList);

                    List<string> files = new List<string>();
                    foreach (SusiePlugIn.SusieFileInfo info in infoList)
                    {
                        files.Add(plugIn.ExtractFile(path, info, outFolder));
                    }
                    return files.ToArray();
                }
            }
            catch (Exception ex)
            {
                saveEx = new SaveException(string.Format(ResMgr.Msgs.M00073, acFile.FullPath), ex);
                return null;
            }
        }

        /// <summary>The picture decoded into a temporary BMP file; null when no plug-in reads it.</summary>
        public string GetBitmapFile(ACFile acFile, out SaveException saveEx)
        {
            saveEx = null;
            try
            {
                string path = ThumbCreatorProc.LocalPath(acFile.FullPath);
                lock (lockObj)
                {
                    SusiePlugIn plugIn = findPlugIn(path, false);
                    if (plugIn == null) return null;

                    string bmpPath = ComFunc.GetTempFileName();
                    return plugIn.GetBitmapFile(path, bmpPath) ? bmpPath : null;
                }
            }
            catch (Exception ex)
            {
                saveEx = new SaveException(string.Format(ResMgr.Msgs.M00073, acFile.FullPath), ex);
                return null;
            }
        }

        public void Dispose()
        {
            Stop();
        }

        private Bitmap getBitmap(ACFile acFile)
        {
            string path = ThumbCreatorProc.LocalPath(acFile.FullPath);
            lock (lockObj)
            {
                SusiePlugIn plugIn = findPlugIn(path, false);
                return plugIn == null ? null : plugIn.GetBitmap(path);
            }
        }

        /// <summary>
        /// The first loaded plug-in of the kind asked for that supports the file, judged as Susie
        /// does from the path and its first 2 KB.
        /// </summary>
        private SusiePlugIn findPlugIn(string fullPath, bool isArchive)
        {
            if (!isEnabled) return null;

            string path = ThumbCreatorProc.LocalPath(fullPath);
            byte[] header = new byte[2048];
            using (FileStream fs = File.OpenRead(path))
            {
                fs.Read(header, 0, header.Length);
            }

            lock (lockObj)
            {
                foreach (SusiePlugIn plugIn in plugIns)
                {
                    if (plugIn.IsArchivePlugin == isArchive && plugIn.IsSupported(path, header))
                    {
                        return plugIn;
                    }
                }
            }
            return null;
        }
    }
}
