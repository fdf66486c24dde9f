using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Win32Wrapper;
using Xunit;

namespace AssistCollector.Tests
{
    /// <summary>
    /// DVD drives: the device message that Windows sends to the main window, built
    /// here as a disc being put in or taken out of drive D, and a disc's files re-pointed onto the
    /// drive it is in.
    /// </summary>
    [Collection("App")]
    public class DvdTests : IClassFixture<AppFixture>
    {
        public DvdTests(AppFixture app)
        {
        }

        private static void SendDeviceChange(Form main, Win32.DBT type, char drive)
        {
            Win32.DEV_BROADCAST_VOLUME volume = new Win32.DEV_BROADCAST_VOLUME();
            volume.Size = Marshal.SizeOf(volume);
            volume.DeviceType = 2;
            volume.Mask = 1 << (drive - 'A');
            IntPtr lParam = Marshal.AllocHGlobal(volume.Size);
            try
            {
                Marshal.StructureToPtr(volume, lParam, false);
                Message m = Message.Create(main.Handle, Win32.WM_DEVICECHANGE, (IntPtr)(int)type, lParam);
                typeof(WndMain).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { m });
            }
            finally
            {
                Marshal.FreeHGlobal(lParam);
            }
        }

        [Fact]
        public void ADiscTakenOutOfADriveIsLoggedAndClearsTheDrivesCurrentList()
        {
            ResMgr.Params.DVDDrives = "D";
            ResMgr.Params.AutoDetectDVD = true;
            ResMgr.DVDDriveMgr.SetDriveInfoArray();
            CdDvdDriveInfo drive = ResMgr.DVDDriveMgr.GetDriveInfo("d:");
            OptFiles disc = ResMgr.OptFilesList.CreateNewOptFiles("disc", "", OptFiles.Category.Dvd);
            List<string> lines = new List<string>();
            Action<string> logged = (line) => lines.Add(line);
            ACCom.LogMgr.LineWritten += logged;
            try
            {
                Ui.Run(() =>
                {
                    using (WndMain main = new WndMain())
                    {
                        main.Show();
                        Application.DoEvents();
                        drive.List = disc;
                        SendDeviceChange(main, Win32.DBT.DBT_DEVICEREMOVECOMPLETE, 'D');
                        Assert.Null(drive.List);
                        drive.List = disc;
                        // An arrival re-detects the drive: no disc of a DVD list is in it here.
                        SendDeviceChange(main, Win32.DBT.DBT_DEVICEARRIVAL, 'D');
                        Assert.Null(drive.List);
                        main.Close();
                    }
                });
            }
            finally
            {
                ACCom.LogMgr.LineWritten -= logged;
            }
            Assert.Contains(lines, (line) => line.Contains(string.Format(ResMgr.Msgs.M0002A, "DBT_DEVICEREMOVECOMPLETE(D)")));
            Assert.Contains(lines, (line) => line.Contains(string.Format(ResMgr.Msgs.M0002A, "DBT_DEVICEARRIVAL(D)")));
        }

        [Fact]
        public void ADiscsFilesAreRepointedOntoTheDriveItIsIn()
        {
            // Drive-letter paths do not occur in a catalogue on Linux, so the files are the
            // disc list's records as they were read, before they are changed.
            ACFile moved = ResMgr.ACFileMgr.FileFactory.Create(@"e:\movies\a.avi", 5, false);
            ACFile there = ResMgr.ACFileMgr.FileFactory.Create(@"d:\movies\b.avi", 5, false);
            ChangePathCmdProc proc = new ChangePathCmdProc(new[] { moved, there }, "*", "d:", false);

            Cmd cmd = proc.GetCmdEnum(0).Single();
            FileChangeDesc desc = (FileChangeDesc)typeof(ChangeFileCmd).GetField("desc", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cmd);
            Assert.Equal(@"d:\movies\a.avi", desc.FullPath);
        }
    }
}
