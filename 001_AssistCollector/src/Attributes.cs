using Win32Wrapper;

namespace AssistCollector
{
    /// <summary>
    /// Shell attributes of a folder tree node (ACFolderTreeNode.Attr) that enable the folder
    /// commands of WndFolderTree.
    /// </summary>
    public static class Attributes
    {
        /// <summary>The folder can be renamed.</summary>
        public const Win32.ESFGAO Move = Win32.ESFGAO.SFGAO_CANRENAME;
        /// <summary>The folder must not be renamed, moved or deleted.</summary>
        public const Win32.ESFGAO MoveDisable = Win32.ESFGAO.SFGAO_READONLY;
        /// <summary>The folder can be moved.</summary>
        public const Win32.ESFGAO EditChild = Win32.ESFGAO.SFGAO_CANMOVE;
        /// <summary>The folder can be deleted.</summary>
        public const Win32.ESFGAO Delete = Win32.ESFGAO.SFGAO_CANDELETE;
        /// <summary>The folder is a file-system folder (set on removable drive roots too).</summary>
        public const Win32.ESFGAO WritableCurrentFolder = Win32.ESFGAO.SFGAO_FILESYSTEM;
        /// <summary>The folder is in the file system (set on removable drive roots too).</summary>
        public const Win32.ESFGAO WritableFolder = Win32.ESFGAO.SFGAO_FILESYSANCESTOR;
    }
}
