// Stand-in for the Windows shell folder (IShellFolder) wrapper Win32Wrapper.ShellFolder.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Win32Wrapper
{
    /// <summary>
    /// Walks a shell folder: enumerates its item IDs (pidls) and reads their names, attributes and icons.
    /// </summary>
    public class ShellFolder : IDisposable
    {
        public static readonly Guid IIDExtractIcon = new Guid("000214fa-0000-0000-c000-000000000046");

        public void SetCurrentFolder(string folderPath)
        {
            throw new NotImplementedException();
        }

        public IntPtr GetSpecialPidl(Win32.CSIDL csidl)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<IntPtr> EnumPidl(Win32.ESHCONTF flags, int hwnd)
        {
            throw new NotImplementedException();
        }

        public string GetDisplayNameFromPidl(IntPtr pidl, Win32.ESHGDN flags)
        {
            throw new NotImplementedException();
        }

        public uint GetAttr(IntPtr pidl, Win32.ESFGAO mask)
        {
            throw new NotImplementedException();
        }

        public object GetIID(IntPtr pidl, Guid iid)
        {
            throw new NotImplementedException();
        }

        public bool GetIconLocation(Win32.IExtractIcon extractIcon, bool open, out string iconPath, out int iconIndex, out uint flags)
        {
            throw new NotImplementedException();
        }

        public Bitmap ExtractIcon(Win32.IExtractIcon extractIcon, string iconPath, int iconIndex, uint flags)
        {
            throw new NotImplementedException();
        }

        public void Dispose()
        {
            throw new NotImplementedException();
        }
    }
}
