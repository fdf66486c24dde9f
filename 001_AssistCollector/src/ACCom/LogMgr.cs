using System;
using System.Collections.Generic;
using System.IO;

namespace ACCom
{
    /// <summary>Creates and closes the log files.</summary>
    public static class LogMgr
    {
        private static List<LogFile> logList = new List<LogFile>();

        /// <summary>Raised with each line as it is written (with its time), on the writing thread.</summary>
        public static event Action<string> LineWritten;

        /// <summary>Deletes the folder's files that match the pattern; a missing folder is fine.</summary>
        public static void ClearLogFile(string folderPath, string searchPattern)
        {
            if (!Directory.Exists(folderPath)) return;
            foreach (string path in Directory.GetFiles(folderPath, searchPattern))
            {
                File.Delete(path);
            }
        }

        /// <summary>Opens the log for appending, creating its folder when needed.</summary>
        public static ILogFile CreateLogFile(string filePath)
        {
            string folderPath = Path.GetDirectoryName(filePath);
            if (!Directory.Exists(folderPath)) Directory.CreateDirectory(folderPath);
            LogFile log = new LogFile(filePath);
            lock (logList)
            {
                logList.Add(log);
            }
            return log;
        }

        public static void CloseAll()
        {
            lock (logList)
            {
                foreach (LogFile log in logList)
                {
                    log.Close();
                }
                logList.Clear();
            }
        }

        /// <summary>
        /// A text log; every line starts with the time it was written. The file stays readable
        /// by others while open. Lines written after Close are dropped.
        /// </summary>
        private class LogFile : ILogFile
        {
            private StreamWriter writer;

            public LogFile(string filePath)
            {
                FileStream fs = new FileStream(filePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite | FileShare.Delete);
                writer = new StreamWriter(fs);
                writer.AutoFlush = true;
            }

            public void WriteLine(string message)
            {
                write(message);
            }

            public void WriteException(Exception ex, string message)
            {
                write(message + Environment.NewLine + ex.ToString());
            }

            public void WriteSaveException(SaveException ex, string message)
            {
                write(message + Environment.NewLine + ex.ToString());
            }

            public void DebugWriteLine(string message)
            {
#if DEBUG
                write("[DEBUG] " + message);
#endif
            }

            public void DebugWriteException(Exception ex, string message)
            {
#if DEBUG
                write("[DEBUG] " + message + Environment.NewLine + ex.ToString());
#endif
            }

            public void Close()
            {
                lock (this)
                {
                    if (writer != null) writer.Dispose();
                    writer = null;
                }
            }

            private void write(string text)
            {
                lock (this)
                {
                    if (writer == null) return;
                    string line = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff") + " " + text;
                    writer.WriteLine(line);
                    Action<string> handler = LineWritten;
                    if (handler != null) handler(line);
                }
            }
        }
    }
}
