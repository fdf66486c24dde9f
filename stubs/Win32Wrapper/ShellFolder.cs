// Stand-in for the Windows shell folder (IShellFolder) wrapper Win32Wrapper.ShellFolder: the
// Windows shell has no host under Mono on Linux, so this presents the Linux file system in the
// shell's shape. The desktop holds the desktop folder's subfolders and then the computer
// ("::{20D04FE0-3AEA-1069-A2D8-08002B30309D}"), the computer holds "/", and every other item is a
// directory named by its full path. A pidl is a handle into this object's table of those names.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Win32Wrapper
{
    /// <summary>
    /// Walks a shell folder: enumerates its item IDs (pidls) and reads their names, attributes and icons.
    /// </summary>
    public class ShellFolder : IDisposable
    {
        public static readonly Guid IIDExtractIcon = new Guid("000214fa-0000-0000-c000-000000000046");

        /// <summary>Parsing name of the computer, as the shell gives it.</summary>
        private const string ComputerName = "::{20D04FE0-3AEA-1069-A2D8-08002B30309D}";

        /// <summary>Name of the desktop in the table (and in SetCurrentFolder).</summary>
        private const string DesktopName = "";

        /// <summary>GIL_NOTFILENAME: the icon location is not a file name.</summary>
        private const uint GIL_NOTFILENAME = 0x8;

        /// <summary>The one icon location: every item shows the plain folder icon.</summary>
        private const string FolderIconLocation = "folder";

        /// <summary>
        /// The IExtractIcon of an item. Only its presence matters: every item has the same icon.
        /// </summary>
        private class FolderExtractIcon : Win32.IExtractIcon
        {
        }

        // Each name keeps one handle for the life of this object, so a pidl stays valid while
        // another folder is enumerated.
        private Dictionary<IntPtr, string> pidlNames = new Dictionary<IntPtr, string>();
        private Dictionary<string, IntPtr> namePidls = new Dictionary<string, IntPtr>();

        private string currentFolder = DesktopName;

        private IntPtr getPidl(string name)
        {
            IntPtr pidl;
            if (!namePidls.TryGetValue(name, out pidl))
            {
                pidl = new IntPtr(pidlNames.Count + 1);
                pidlNames.Add(pidl, name);
                namePidls.Add(name, pidl);
            }
            return pidl;
        }

        private static string desktopPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
        }

        /// <summary>
        /// "" is the desktop. A folder that does not exist throws FileNotFoundException, as the
        /// shell's ERROR_FILE_NOT_FOUND does.
        /// </summary>
        public void SetCurrentFolder(string folderPath)
        {
            if (DesktopName != folderPath && ComputerName != folderPath && !Directory.Exists(folderPath))
            {
                throw new FileNotFoundException(folderPath, folderPath);
            }
            currentFolder = folderPath;
        }

        public IntPtr GetSpecialPidl(Win32.CSIDL csidl)
        {
            return getPidl(DesktopName);
        }

        /// <summary>
        /// The subfolders of the current folder, by name (the desktop's are the desktop folder's,
        /// then the computer); names beginning with '.' only with SHCONTF_INCLUDEHIDDEN. Files are
        /// never listed (there is no SHCONTF_NONFOLDERS).
        /// </summary>
        public IEnumerable<IntPtr> EnumPidl(Win32.ESHCONTF flags, int hwnd)
        {
            List<IntPtr> pidls = new List<IntPtr>();
            if ((flags & Win32.ESHCONTF.SHCONTF_FOLDERS) == 0)
            {
                return pidls;
            }

            if (DesktopName == currentFolder)
            {
                if (Directory.Exists(desktopPath()))
                {
                    addFolders(desktopPath(), flags, pidls);
                }
                pidls.Add(getPidl(ComputerName));
            }
            else if (ComputerName == currentFolder)
            {
                pidls.Add(getPidl("/"));
            }
            else
            {
                addFolders(currentFolder, flags, pidls);
            }
            return pidls;
        }

        private void addFolders(string folderPath, Win32.ESHCONTF flags, List<IntPtr> pidls)
        {
            string[] folders = Directory.GetDirectories(folderPath);
            Array.Sort(folders, StringComparer.OrdinalIgnoreCase);
            foreach (string folder in folders)
            {
                if ((flags & Win32.ESHCONTF.SHCONTF_INCLUDEHIDDEN) != 0 || !Path.GetFileName(folder).StartsWith("."))
                {
                    pidls.Add(getPidl(folder));
                }
            }
        }

        /// <summary>
        /// SHGDN_FORPARSING gives the full path (the desktop's is the desktop folder, the
        /// computer's its "::{...}" name); SHGDN_NORMAL gives the name shown.
        /// </summary>
        public string GetDisplayNameFromPidl(IntPtr pidl, Win32.ESHGDN flags)
        {
            string name = pidlNames[pidl];
            if ((flags & Win32.ESHGDN.SHGDN_FORPARSING) != 0)
            {
                return (DesktopName == name) ? desktopPath() : name;
            }

            if (DesktopName == name)
            {
                string desktop = Path.GetFileName(desktopPath());
                return (0 < desktop.Length) ? desktop : "Desktop";
            }
            if (ComputerName == name)
            {
                return "Computer";
            }
            if ("/" == name)
            {
                return name;
            }
            return Path.GetFileName(name);
        }

        /// <summary>
        /// All the item's attributes, like the shell's file system folder, which answers with more
        /// than the mask asks for (FolderTreeView reads SFGAO_STORAGE without asking for it).
        /// Folders are read-only when their permissions give no write access, and can be renamed,
        /// moved and deleted when their parent is writable. The desktop gives its items without
        /// SFGAO_STORAGE, so the tree names them "::" + full path, as
        /// FolderTreeView.ConvFolderPathToNodeFullPath expects of the desktop's children.
        /// </summary>
        public uint GetAttr(IntPtr pidl, Win32.ESFGAO mask)
        {
            string name = pidlNames[pidl];
            Win32.ESFGAO attr = Win32.ESFGAO.SFGAO_FOLDER | Win32.ESFGAO.SFGAO_FILESYSANCESTOR;
            string folderPath = (DesktopName == name) ? desktopPath() : name;
            if (ComputerName == name || !Directory.Exists(folderPath))
            {
                return (uint)attr;
            }

            attr |= Win32.ESFGAO.SFGAO_FILESYSTEM;
            if (DesktopName != currentFolder)
            {
                attr |= Win32.ESFGAO.SFGAO_STORAGE;
            }
            if ((File.GetAttributes(folderPath) & FileAttributes.ReadOnly) != 0)
            {
                attr |= Win32.ESFGAO.SFGAO_READONLY;
            }
            string parentPath = Path.GetDirectoryName(folderPath);
            if (!string.IsNullOrEmpty(parentPath) && (File.GetAttributes(parentPath) & FileAttributes.ReadOnly) == 0)
            {
                attr |= Win32.ESFGAO.SFGAO_CANRENAME | Win32.ESFGAO.SFGAO_CANDELETE | Win32.ESFGAO.SFGAO_CANMOVE;
            }
            return (uint)attr;
        }

        public object GetIID(IntPtr pidl, Guid iid)
        {
            if (iid != IIDExtractIcon || !pidlNames.ContainsKey(pidl))
            {
                throw new InvalidCastException(iid.ToString());
            }
            return new FolderExtractIcon();
        }

        public bool GetIconLocation(Win32.IExtractIcon extractIcon, bool open, out string iconPath, out int iconIndex, out uint flags)
        {
            iconPath = FolderIconLocation;
            iconIndex = 0;
            flags = GIL_NOTFILENAME;
            return true;
        }

        /// <summary>
        /// A 16 x 16 plain folder icon on a transparent background, whatever the location.
        /// </summary>
        public Bitmap ExtractIcon(Win32.IExtractIcon extractIcon, string iconPath, int iconIndex, uint flags)
        {
            Bitmap bmp = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.FillRectangle(Brushes.Khaki, 1, 2, 7, 3);
                g.FillRectangle(Brushes.Gold, 1, 4, 14, 10);
                g.DrawRectangle(Pens.DarkGoldenrod, 1, 4, 14, 10);
            }
            return bmp;
        }

        public void Dispose()
        {
            pidlNames.Clear();
            namePidls.Clear();
        }
    }
}
