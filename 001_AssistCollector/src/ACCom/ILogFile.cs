/*
 * Declares what a log file offers: writing a line, or an exception with a message, in plain and
 * debug forms.
 */
using System;

namespace ACCom
{
    /// <summary>A log file created by LogMgr.CreateLogFile.</summary>
    public interface ILogFile
    {
        void WriteLine(string message);
        void WriteException(Exception ex, string message);
        void WriteSaveException(SaveException ex, string message);
        void DebugWriteLine(string message);
        void DebugWriteException(Exception ex, string message);
    }
}
