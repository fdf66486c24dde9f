/*
 * Loads a Susie plug-in DLL, reads its self-description and binds its exported functions to
 * managed delegates, so callers can decode images to BMP bytes or list and extract archive
 * entries. The constructor fixes the call order: the library is loaded, GetPluginInfo fills
 * Version, Information, Extensions and FileTypes, and only then SetFunctionAdress binds either the
 * image or the archive exports, choosing by Version. Every native buffer the plug-in returns is a
 * local-memory handle that is locked, copied into managed arrays and then unlocked and freed in a
 * finally block. Non-success return codes become exceptions whose message carries the plug-in
 * path. Dispose unloads the module, after which no bound delegate may be called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Win32;
using System.IO;
using System.Runtime.InteropServices;
using Win32Wrapper;
using System.Drawing;

namespace SusiePlugInWrapper
{
    public class SusiePlugIn : IDisposable
    {
        /// <summary>
        /// Extension filters without a leading '*', lower-cased; index i matches FileTypes[i].
        /// </summary>
        public string[] Extensions;
        /// <summary>
        /// One description per entry in Extensions, repeated for every extension that shared one
        /// filter string.
        /// </summary>
        public string[] FileTypes;
        public string FullPath { get; set; }
        public string Version { get; set; }
        public string Infomation { get; set; }
        /// <summary>
        /// True only when the plug-in reported the version string "00AM"; this decides which
        /// exports SetFunctionAdress binds.
        /// </summary>
        public bool IsArchivePlugin
        {
            get
            {
                if ("00AM" == Version)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// True when the optional ConfigurationDlg export was found during binding.
        /// </summary>
        public bool IsEnabledConfDlg
        {
            get
            {
                if (null != configurationDlg)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Throws if the DLL cannot be loaded or lacks a required export. GetPluginInfo must run
        /// before SetFunctionAdress because binding reads IsArchivePlugin, which depends on
        /// Version.
        /// </summary>
        public SusiePlugIn(string spiPath)
        {
            this.FullPath = spiPath;
            hModule = Win32.LoadLibrary(this.FullPath);
            if (IntPtr.Zero == hModule)
            {
                throw new Exception("SusiePlugInException");
            }
            GetPluginInfo();
            SetFunctionAdress();
        }

        /// <summary>
        /// Queries GetPluginInfo by index: 0 gives the version, 1 the description, and from 2 on
        /// the indexes come in pairs of filter string and type description.
        /// </summary>
        private void GetPluginInfo()
        {
            IntPtr ptrGetPluginInfo;
            StringBuilder sb;
            List<string> lExt = new List<string>();
            List<string> lFile = new List<string>();

            try
            {
                // The export is looked up only once; later calls reuse the cached delegate.
                if (null == getPluginInfo)
                {

                    ptrGetPluginInfo = Win32.GetProcAddress(hModule, "GetPluginInfo");
                    if (IntPtr.Zero == ptrGetPluginInfo)
                    {
                        throw new Exception("SusiePlugInException");
                    }
                    getPluginInfo = (dlgtGetPluginInfo)Marshal.GetDelegateForFunctionPointer(ptrGetPluginInfo, typeof(dlgtGetPluginInfo));
                }

                // Every query uses a 256-character buffer, and the same length is passed so the
                // plug-in does not write past it.
                sb = new StringBuilder(256);
                getPluginInfo(0, sb, 256);
                this.Version = sb.ToString();

                // Clearing the builder between calls keeps text from an earlier query out of the
                // next result.
                sb.Length = 0;
                getPluginInfo(1, sb, 256);
                this.Infomation = sb.ToString();

                int retCode = -1;
                int num = 2;
                // The loop stops as soon as either call of a pair returns 0, so a filter whose
                // description query fails is dropped and ends the scan.
                while (0 != retCode)
                {
                    sb.Length = 0;
                    retCode = getPluginInfo(num, sb, 256);
                    if (0 != retCode)
                    {
                        // Example: "*.JPG;*.jpeg" becomes "*.jpg;*.jpeg" and splits into "*.jpg"
                        // and "*.jpeg", stored below as ".jpg" and ".jpeg", each paired with the
                        // same description.
                        string str = sb.ToString().ToLower();
                        string[] ext = str.Split(';');

                        sb.Length = 0;
                        retCode = getPluginInfo(num + 1, sb, 256);
                        if (0 != retCode)
                        {
                            for (int i = 0; i < ext.Length; ++i)
                            {
                                // The length test keeps an empty piece, such as after a trailing
                                // ';', from indexing past its end; that piece is stored as an
                                // empty string.
                                if (0 < ext[i].Length
                                    && '*' == ext[i][0])
                                {
                                    lExt.Add(ext[i].Substring(1));
                                }
                                else
                                {
                                    lExt.Add(ext[i]);
                                }
                                lFile.Add(sb.ToString());

                            }
                        }
                    }
                    // Advances to the next filter/description pair: 2,3 then 4,5 and so on.
                    num += 2;
                }
                this.Extensions = lExt.ToArray();
                this.FileTypes = lFile.ToArray();
            }
            finally
            {
            }
        }

        /// <summary>
        /// IsSupported is required for every plug-in. Archive plug-ins must also export
        /// GetArchiveInfo and GetFile, image plug-ins GetPicture; a missing required export throws.
        /// ConfigurationDlg is optional in both branches and is left null when absent.
        /// </summary>
        private void SetFunctionAdress()
        {
            try
            {
                IntPtr ptrIsSupported;

                if (null == isSupported)
                {
                    ptrIsSupported = Win32.GetProcAddress(hModule, "IsSupported");
                    if (IntPtr.Zero == ptrIsSupported)
                    {
                        throw new Exception("SusiePlugInException");
                    }
                    isSupported = (dlgtIsSupported)Marshal.GetDelegateForFunctionPointer(ptrIsSupported, typeof(dlgtIsSupported));
                }

                if (this.IsArchivePlugin)
                {
                    if (null == getArchiveInfo)
                    {
                        IntPtr ptrGetArchiveInfo;
                        ptrGetArchiveInfo = Win32.GetProcAddress(hModule, "GetArchiveInfo");
                        if (IntPtr.Zero == ptrGetArchiveInfo)
                        {
                            throw new Exception("SusiePlugInException");
                        }
                        getArchiveInfo = (dlgtGetArchiveInfo)Marshal.GetDelegateForFunctionPointer(ptrGetArchiveInfo, typeof(dlgtGetArchiveInfo));
                    }

                    if (null == getFile)
                    {
                        IntPtr ptrGetFile;
                        ptrGetFile = Win32.GetProcAddress(hModule, "GetFile");
                        if (IntPtr.Zero == ptrGetFile)
                        {
                            throw new Exception("SusiePlugInException");
                        }
                        getFile = (dlgtGetFile)Marshal.GetDelegateForFunctionPointer(ptrGetFile, typeof(dlgtGetFile));
                    }

                    if (null == configurationDlg)
                    {
                        IntPtr ptrConfigurationDlg;
                        ptrConfigurationDlg = Win32.GetProcAddress(hModule, "ConfigurationDlg");
                        if (IntPtr.Zero != ptrConfigurationDlg)
                        {
                            configurationDlg = (dlgtConfigurationDlg)Marshal.GetDelegateForFunctionPointer(ptrConfigurationDlg, typeof(dlgtConfigurationDlg));
                        }
                    }
                }
                else
                {
                    if (null == getPicture)
                    {
                        IntPtr ptrGetPicture;
                        ptrGetPicture = Win32.GetProcAddress(hModule, "GetPicture");
                        if (IntPtr.Zero == ptrGetPicture)
                        {
                            throw new Exception("SusiePlugInException");
                        }
                        getPicture = (dlgtGetPicture)Marshal.GetDelegateForFunctionPointer(ptrGetPicture, typeof(dlgtGetPicture));
                    }

                    if (null == configurationDlg)
                    {
                        IntPtr ptrConfigurationDlg;
                        ptrConfigurationDlg = Win32.GetProcAddress(hModule, "ConfigurationDlg");
                        if (IntPtr.Zero != ptrConfigurationDlg)
                        {
                            configurationDlg = (dlgtConfigurationDlg)Marshal.GetDelegateForFunctionPointer(ptrConfigurationDlg, typeof(dlgtConfigurationDlg));
                        }
                    }
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// Passes the caller's file name and header bytes straight to the plug-in; any non-zero
        /// return counts as supported.
        /// </summary>
        public bool IsSupported(String filePath, byte[] buffer)
        {
            if (isSupported(filePath, buffer) == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds, but does not throw, an exception for a plug-in return code. Codes not listed
        /// here keep their number in the message as UNKNOWN_ERROR(n).
        /// </summary>
        private Exception createExcption(int retCode)
        {
            switch (retCode)
            {
                case Win32.SPI_NO_FUNCTION: return new Exception("SusiePlugIn (" + this.FullPath + ") : SPI_NO_FUNCTION");
                case Win32.SPI_ALL_RIGHT: return new Exception("SusiePlugIn (" + this.FullPath + ") : SPI_ALL_RIGHT");
                case Win32.SPI_ABORT: return new Exception("SusiePlugIn (" + this.FullPath + ") : SPI_ABORT");
                case Win32.SPI_NOT_SUPPORT: return new Exception("SusiePlugIn (" + this.FullPath + ") : SPI_NOT_SUPPORT");
                case Win32.SPI_OUT_OF_ORDER: return new Exception("SusiePlugIn (" + this.FullPath + ") : SPI_OUT_OF_ORDER");
                case Win32.SPI_NO_MEMORY: return new Exception("SusiePlugIn (" + this.FullPath + ") : SPI_NO_MEMORY");
                case Win32.SPI_MEMORY_ERROR: return new Exception("SusiePlugIn (" + this.FullPath + ") : SPI_MEMORY_ERROR");
                case Win32.SPI_FILE_READ_ERROR: return new Exception("SusiePlugIn (" + this.FullPath + ") : SPI_FILE_READ_ERROR");
                case Win32.SPI_WINDOW_ERROR: return new Exception("SusiePlugIn (" + this.FullPath + ") : SPI_WINDOW_ERROR");
                case Win32.SPI_OTHER_ERROR: return new Exception("SusiePlugIn (" + this.FullPath + ") : SPI_OTHER_ERROR");
                case Win32.SPI_FILE_WRITE_ERROR: return new Exception("SusiePlugIn (" + this.FullPath + ") : SPI_FILE_WRITE_ERROR");
                case Win32.SPI_END_OF_FILE: return new Exception("SusiePlugIn (" + this.FullPath + ") : SPI_END_OF_FILE");
                default:
                    return new Exception("SusiePlugIn (" + this.FullPath + ") : UNKNOWN_ERROR(" + retCode.ToString() + ")");
            }
        }

        /// <summary>
        /// Writes the complete BMP file produced by GetBitmapMemory to outPath, replacing any
        /// existing file. Returns false without touching outPath when no bytes were produced.
        /// </summary>
        public bool GetBitmapFile(String filePath, String outPath)
        {
            byte[] buffer = GetBitmapMemory(filePath);
            if (null != buffer)
            {
                using (FileStream file = new FileStream(outPath, FileMode.Create, FileAccess.Write))
                using (BinaryWriter writer = new BinaryWriter(file))
                {
                    writer.Write(buffer);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// The MemoryStream is not disposed here; a Bitmap built from a stream needs that stream
        /// open for its lifetime.
        /// </summary>
        public Bitmap GetBitmap(string filePath)
        {
            byte[] buffer = GetBitmapMemory(filePath);
            if (null != buffer)
            {
                MemoryStream memStream = new MemoryStream(buffer);
                return new Bitmap(memStream);
            }
            return null;
        }

        /// <summary>
        /// Returns null for archive plug-ins, which have no GetPicture. Otherwise it assembles a
        /// complete BMP file in memory: a generated file header, then the info header and palette
        /// from the plug-in, then the pixel bits.
        /// </summary>
        public byte[] GetBitmapMemory(String filePath)
        {
            if (null == getPicture)
            {
                return null;
            }
            IntPtr pHBInfo = IntPtr.Zero;
            IntPtr pHBm = IntPtr.Zero;
            IntPtr pLocalHBInfo = IntPtr.Zero;
            IntPtr pLocalHBm = IntPtr.Zero;
            try
            {
                // Zeroes for length and flag, and a null progress callback, are passed as fixed
                // values; the first argument is the file path.
                int retCode = getPicture(filePath, 0, 0, out pHBInfo, out pHBm, (IntPtr)0, 0);
                if (Win32.SPI_ALL_RIGHT != retCode)
                {
                    throw (createExcption(retCode));
                }
                // Both handles are locked before reading; the finally block unlocks and frees only
                // those that were actually obtained.
                pLocalHBInfo = Win32.LocalLock(pHBInfo);
                pLocalHBm = Win32.LocalLock(pHBm);

                Win32.BITMAPFILEHEADER bmfh = new Win32.BITMAPFILEHEADER();
                Win32.BITMAPINFOHEADER bmih = (Win32.BITMAPINFOHEADER)Marshal.PtrToStructure(pLocalHBInfo, typeof(Win32.BITMAPINFOHEADER));
                // The file header is derived from the info header, giving the total size and the
                // offset of the pixel data.
                this.makeBmpFileHeader(ref bmfh, ref bmih);

                byte[] buffer = new byte[bmfh.bfSize];
                // Pinning lets the managed struct's bytes be copied straight into the front of the
                // buffer.
                GCHandle handle = GCHandle.Alloc(bmfh, GCHandleType.Pinned);
                try
                {
                    Marshal.Copy(handle.AddrOfPinnedObject(), buffer, 0, Marshal.SizeOf(bmfh));
                }
                finally
                {
                    handle.Free();
                }
                // Copies the info header and any palette: every byte between the end of the file
                // header and bfOffBits.
                Marshal.Copy(pLocalHBInfo, buffer, Marshal.SizeOf(bmfh), (int)bmfh.bfOffBits - Marshal.SizeOf(bmfh));
                // Copies the pixel bits, which fill the rest of the buffer from bfOffBits up to
                // bfSize.
                Marshal.Copy(pLocalHBm, buffer, (int)bmfh.bfOffBits, (int)(bmfh.bfSize - bmfh.bfOffBits));
                return buffer;
            }
            finally
            {
                if (IntPtr.Zero != pLocalHBm)
                {
                    Win32.LocalUnlock(pHBm);
                }
                if (IntPtr.Zero != pLocalHBInfo)
                {
                    Win32.LocalUnlock(pHBInfo);
                }
                if (IntPtr.Zero != pHBm)
                {
                    Win32.LocalFree(pHBm);
                }
                if (IntPtr.Zero != pHBInfo)
                {
                    Win32.LocalFree(pHBInfo);
                }
            }
        }

        /// <summary>
        /// Fills a BITMAPFILEHEADER so that bfOffBits equals the two header sizes plus the palette,
        /// and bfSize equals that offset plus the pixel data.
        /// </summary>
        private void makeBmpFileHeader(ref Win32.BITMAPFILEHEADER dest, ref Win32.BITMAPINFOHEADER org)
        {
            // Each row is rounded up to a multiple of 4 bytes. Example: width 10 at 24 bpp gives
            // 10*24+31=271, 271>>3=33, 33&~3=32 bytes per row, so a height of 5 gives 160 bytes of
            // pixels.
            dest.bfSize = (uint)(((org.biWidth * org.biBitCount + 31) >> 3 & ~3) * org.biHeight);
            dest.bfOffBits = (uint)(Marshal.SizeOf(dest) + Marshal.SizeOf(org));
            // Images of 8 bpp or less carry a palette of 4 bytes per color. When biClrUsed is 0
            // the full palette is assumed, e.g. 8 bpp gives 1<<8=256 colors, adding 256<<2=1024
            // bytes to the offset.
            if (org.biBitCount <= 8)
            {
                uint colors = org.biClrUsed;
                if (0 == colors)
                {
                    colors = (uint)(1 << (int)org.biBitCount);
                }
                dest.bfOffBits += colors << 2;
            }
            dest.bfSize += dest.bfOffBits;
            // 0x4d42 is the little-endian form of the "BM" signature.
            dest.bfType = 0x4d42;
            dest.bfReserved1 = 0;
            dest.bfReserved2 = 0;
        }

        /// <summary>
        /// Unloads the DLL once; repeated calls do nothing because hModule is reset. The cached
        /// delegates point into the unloaded module, so none may be called afterwards.
        /// </summary>
        public void Dispose()
        {
            if (IntPtr.Zero != hModule)
            {
                Win32.FreeLibrary(hModule);
                hModule = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Ansi, sequential layout matching one archive entry record; the strings are fixed-length
        /// character arrays of 8, 200 and 200. Its marshaled size is the stride used to walk the
        /// record array.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct SusieFileInfo
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string method;
            public uint position;
            public uint compsize;
            public uint filesize;
            public int timestamp;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 200)]
            public string path;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 200)]
            public string filename;
            public uint crc;
        }

        /// <summary>
        /// Every plug-in export is bound as a stdcall function with Ansi strings.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private delegate int dlgtGetPluginInfo(int infono, StringBuilder buf, int buflen);

        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private delegate int dlgtIsSupported(String filename, [In]byte[] dw);

        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private delegate int dlgtGetPicture(string buf, int len, uint flag, out IntPtr pHBInfo, out IntPtr pHBm, IntPtr lpProgressCallback, int lData);

        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private delegate int dlgtGetArchiveInfo(string buf, int len, uint flag, out IntPtr hInf);

        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private delegate int dlgtGetFile(string buf, uint len, out IntPtr dest, uint flag, IntPtr prgressCallback, int lData);

        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private delegate int dlgtConfigurationDlg(IntPtr parent, int fnc);

        /// <summary>
        /// Handle of the loaded DLL; IntPtr.Zero once Dispose has run.
        /// </summary>
        private IntPtr hModule = IntPtr.Zero;
        private dlgtGetPluginInfo getPluginInfo;
        private dlgtIsSupported isSupported;
        private dlgtGetPicture getPicture;
        private dlgtGetArchiveInfo getArchiveInfo;
        private dlgtGetFile getFile;
        /// <summary>
        /// Optional; null when the plug-in does not export ConfigurationDlg.
        /// </summary>
        private dlgtConfigurationDlg configurationDlg;

        /// <summary>
        /// Fills the list with one record per archive entry. It stays empty for image plug-ins,
        /// whose getArchiveInfo is null.
        /// </summary>
        public void GetArchiveInfo(string filePath, out List<SusieFileInfo> susieFileInfoList)
        {
            IntPtr hInf = IntPtr.Zero;
            IntPtr localHInf = IntPtr.Zero;
            susieFileInfoList = new List<SusieFileInfo>();
            try
            {
                if (null != getArchiveInfo)
                {
                    int retCode = getArchiveInfo(filePath, 0, 0, out hInf);
                    // SPI_NOT_SUPPORT is tolerated when it still comes with a handle. A null
                    // handle always throws, even alongside SPI_ALL_RIGHT.
                    if (Win32.SPI_ALL_RIGHT != retCode && Win32.SPI_NOT_SUPPORT != retCode || IntPtr.Zero == hInf)
                    {
                        throw (createExcption(retCode));
                    }
                    localHInf = Win32.LocalLock(hInf);
                    IntPtr ptrFileInfo = localHInf;
                    int fileInfoCount = 0;
                    // The record array has no count; it ends at the first record whose first byte,
                    // the start of its method field, is zero.
                    while (0 != Marshal.ReadByte(ptrFileInfo))
                    {
                        SusieFileInfo fileInfo = (SusieFileInfo)Marshal.PtrToStructure(ptrFileInfo, typeof(SusieFileInfo));
                        susieFileInfoList.Add(fileInfo);
                        // Steps to the next record by the marshaled struct size. ToInt64 keeps the
                        // pointer arithmetic correct on 64-bit processes.
                        ptrFileInfo = new IntPtr(ptrFileInfo.ToInt64() + Marshal.SizeOf(fileInfo));
                        ++fileInfoCount;
                    }
                }
            }
            finally
            {
                if (IntPtr.Zero != localHInf)
                {
                    Win32.LocalUnlock(localHInf);
                }
                if (IntPtr.Zero != hInf)
                {
                    Win32.LocalFree(hInf);
                }
            }
        }

        /// <summary>
        /// Extracts one entry into outFolder under the entry's stored file name and returns the
        /// written path. Returns null for image plug-ins, which have no GetFile.
        /// </summary>
        public string ExtractFile(string path, SusieFileInfo susieFileInfo, string outFolder)
        {
            IntPtr memory = IntPtr.Zero;
            IntPtr localMemory = IntPtr.Zero;
            if (null == getFile)
            {
                return null;
            }
            try
            {
                // The entry is located by its position field. The flag 256u is passed unchanged
                // together with a null progress callback.
                int retCode = getFile(path, susieFileInfo.position, out memory, 256u, IntPtr.Zero, 0);
                if (Win32.SPI_ALL_RIGHT != retCode)
                {
                    throw (createExcption(retCode));
                }
                localMemory = Win32.LocalLock(memory);

                // A zero size in the record is replaced by the bfSize from a BMP header, and only
                // for ".bmp" names. Any other zero-size entry writes an empty file.
                if (0 == susieFileInfo.filesize)
                {
                    susieFileInfo.filesize = getFileSize(localMemory, susieFileInfo.filename);
                }

                byte[] bytes = new byte[susieFileInfo.filesize];
                Marshal.Copy(localMemory, bytes, 0, bytes.Length);
                String outFile = outFolder + Path.DirectorySeparatorChar + susieFileInfo.filename;
                // The entry path must resolve inside outFolder, compared case-insensitively; a
                // name such as "..\x.txt" resolves outside it and raises an IOException before
                // anything is written.
                string baseDir = Path.GetFullPath(outFolder + Path.DirectorySeparatorChar);
                if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    baseDir += Path.DirectorySeparatorChar;
                }
                if (!Path.GetFullPath(outFile).StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                {
                    throw new IOException("SusiePlugIn (" + this.FullPath + ") : invalid entry name (" + susieFileInfo.filename + ")");
                }
                // Creates any subfolders named in the entry path before the file is opened.
                string dirName = Path.GetDirectoryName(outFile);
                if (!Directory.Exists(dirName))
                {
                    Directory.CreateDirectory(dirName);
                }

                // FileShare.Delete allows other handles to delete or rename the file while it is
                // being written.
                FileStream fs = new FileStream(outFile, FileMode.Create, FileAccess.Write, FileShare.Delete);
                try
                {
                    fs.Write(bytes, 0, bytes.Length);
                }
                finally
                {
                    fs.Flush();
                    fs.Close();
                    fs.Dispose();
                    fs = null;
                }
                return outFile;
            }
            finally
            {
                if (IntPtr.Zero != localMemory)
                {
                    Win32.LocalUnlock(memory);
                }
                if (IntPtr.Zero != memory)
                {
                    Win32.LocalFree(memory);
                }
            }
        }

        /// <summary>
        /// Returns 0 whenever the size cannot be read from a BMP header, including a null pointer,
        /// a non-BMP name or a failure while marshaling.
        /// </summary>
        private uint getFileSize(IntPtr memory, String fileName)
        {
            try
            {
                if (IntPtr.Zero != memory && ".bmp" == Path.GetExtension(fileName).ToLower())
                {
                    Win32.BITMAPFILEHEADER bmfh = (Win32.BITMAPFILEHEADER)Marshal.PtrToStructure(memory, typeof(Win32.BITMAPFILEHEADER));
                    return bmfh.bfSize;
                }
            }
            catch
            {

            }
            return 0;
        }

        /// <summary>
        /// Opens the plug-in's settings dialog, passing 1 as the function code. Returns true on
        /// SPI_ALL_RIGHT and false when the dialog is unavailable or the plug-in returns -1; any
        /// other code throws.
        /// </summary>
        public bool ConfigurationDlg(IntPtr parent)
        {
            if (null != configurationDlg)
            {
                int retCode = configurationDlg(parent, 1);
                if (Win32.SPI_ALL_RIGHT == retCode)
                {
                    return true;
                }
                if (-1 != retCode)
                {
                    throw (createExcption(retCode));
                }
            }
            return false;
        }
    }
}
