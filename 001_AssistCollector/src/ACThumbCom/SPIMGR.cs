using System;

namespace ACThumbCom
{
    /// <summary>
    /// Susie plug-in manager.
    /// </summary>
    public static class SPIMGR
    {
        public static string GetFolderPath()
        {
            throw new NotImplementedException();
        }
    }
}
