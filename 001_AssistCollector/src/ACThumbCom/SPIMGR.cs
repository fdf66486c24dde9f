using System;
using System.IO;
using ACCom;

namespace ACThumbCom
{
    /// <summary>
    /// Susie plug-in manager: the plug-in folder and the plug-ins in it.
    /// </summary>
    public static class SPIMGR
    {
        /// <summary>
        /// The default plug-in folder, "spi" beside the program (the build puts the stand-in
        /// plug-ins there).
        /// </summary>
        public static string GetFolderPath()
        {
            return Path.Combine(ComFunc.CurrentFolderPath, "spi");
        }

        /// <summary>The plug-in files (*.spi) in the folder, by name; none when there is no such folder.</summary>
        public static string[] GetPlugInPaths(string folderPath)
        {
            if (!Directory.Exists(folderPath)) return new string[0];

            string[] paths = Directory.GetFiles(folderPath, "*.spi");
            Array.Sort(paths, StringComparer.OrdinalIgnoreCase);
            return paths;
        }
    }
}
