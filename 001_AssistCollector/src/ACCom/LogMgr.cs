using System;

namespace ACCom
{
    /// <summary>Creates and closes the log files.</summary>
    public static class LogMgr
    {
        public static void ClearLogFile(string folderPath, string searchPattern)
        {
            throw new NotImplementedException();
        }

        public static ILogFile CreateLogFile(string filePath)
        {
            throw new NotImplementedException();
        }

        public static void CloseAll()
        {
            throw new NotImplementedException();
        }
    }
}
