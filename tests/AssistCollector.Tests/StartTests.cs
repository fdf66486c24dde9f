using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace AssistCollector.Tests
{
    /// <summary>
    /// The start as Program.Main runs it: ResMgr.Initialize asks for the data folder on the first
    /// start, the licence check refuses the typed key and goes on in trial mode, and the main window
    /// opens the default layout; the next start reads the folder from the marker and restores the
    /// layout the main window saved on closing. The marker's folder (the documents one) is moved
    /// to a temporary folder here.
    /// </summary>
    [Collection("App")]
    public class StartTests : IDisposable
    {
        private readonly string myDocFolder = ResMgr.MyDocACFolderPath;
        private readonly string home = TestFiles.NewFolder();
        private readonly string folder;

        public StartTests()
        {
            ResMgr.MyDocACFolderPath = Path.Combine(home, "AssistCollector");
            folder = Path.Combine(home, "data");
        }

        public void Dispose()
        {
            ResMgr.MyDocACFolderPath = myDocFolder;
            Directory.Delete(home, true);
        }

        /// <summary>The first start's answers: the data folder, a key, OK to every message.</summary>
        private void answer(Form form, DialogResult reply)
        {
            if (form is WndSetFolder)
            {
                Dialogs.Enter(form, folder);
            }
            else if (form is WndRegist)
            {
                Dialogs.Enter(form, "1234-5678-9012");
            }
            else
            {
                form.DialogResult = reply;
            }
        }

        [Fact]
        public void FirstStartAsksTheFolderAndKeyAndOpensTheDefaultLayoutTheNextRestoresTheSavedOne()
        {
            string[] first = null;
            List<string> asked = Ui.Run(() => Dialogs.Answering(() =>
            {
                Assert.True(ResMgr.Initialize());
                typeof(ResMgr).Assembly.GetType("AssistCollector.Program").GetMethod("checkKey", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
                first = openAndClose(true);
                ResMgr.Close(false);
            }, form => answer(form, DialogResult.OK)));
            Assert.Equal(new[] { "WndSetFolder", "WndRegist", ResMgr.Msgs.M03202 }, asked);
            Assert.True((bool)typeof(ResMgr).Assembly.GetType("AssistCollector.Program").GetField("cont", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
            Assert.Equal(new[] {
                "WndExplorer:Document", "WndExplorer:Document", "WndFileProperty:DockBottom",
                "WndFolderTree:DockLeft", "WndLog:DockBottom", "WndOptFiles:DockLeft", "WndPreview:DockLeft",
                "WndSearchFiles:DockLeft", "WndTagCategory:DockLeft", "WndTagTree:DockLeft" }, first);

            ResMgr.Initial = false;
            string[] next = null;
            asked = Ui.Run(() => Dialogs.Answering(() =>
            {
                Assert.True(ResMgr.Initialize());
                next = openAndClose(false);
                ResMgr.Close(false);
            }, form => answer(form, DialogResult.OK)));
            Assert.Empty(asked);
            Assert.Equal(folder, ResMgr.ACFolderPath);
            Assert.Equal(first, next);
        }

        /// <summary>
        /// A data folder chosen beside the program keeps its marker there, and the next start finds
        /// it although the documents folder exists.
        /// </summary>
        [Fact]
        public void TheProgramFolderChosenOnceIsFoundOnTheNextStartBesideAnExistingDocumentsFolder()
        {
            string current = ResMgr.CurrentACFolderPath;
            bool initial = ResMgr.Initial;
            ResMgr.CurrentACFolderPath = Path.Combine(home, "beside");
            Directory.CreateDirectory(ResMgr.MyDocACFolderPath);
            try
            {
                Func<string> start = () => { using (WndStartup wndStartup = new WndStartup()) { return WorkingFolderText.GetACFolderPath(wndStartup); } };
                List<string> asked = Ui.Run(() => Dialogs.Answering(() =>
                {
                    Assert.Equal(ResMgr.CurrentACFolderPath, start());
                    Assert.Equal(ResMgr.CurrentACFolderPath, start());
                }, form => Dialogs.Enter(form, ResMgr.CurrentACFolderPath)));
                Assert.Equal(new[] { "WndSetFolder" }, asked);
            }
            finally
            {
                ResMgr.CurrentACFolderPath = current;
                ResMgr.Initial = initial;
            }
        }

        /// <summary>
        /// The shutdown after a start: ResMgr.Close offers the backup, zips the data and settings
        /// files under today's date and deletes the oldest zips beyond BackUpGenNum (3).
        /// </summary>
        [Fact]
        public void ShutdownZipsTheDataInADatedBackupAndKeepsItsGenerations()
        {
            Ui.Run(() => Dialogs.Answering(() => Assert.True(ResMgr.Initialize()), form => answer(form, DialogResult.OK)));
            string[] zips = new[] { 30, 20, 10, 0 }.Select(days => Path.Combine(ResMgr.ACBackUpFolderPath, DateTime.Now.AddDays(-days).ToString("yyyyMMdd") + ".zip")).ToArray();
            foreach (string old in zips.Take(3))
            {
                File.WriteAllText(old, "");
            }

            List<string> asked = Ui.Run(() => Dialogs.Answering(() => ResMgr.Close(), form => answer(form, DialogResult.Yes)));
            Assert.Equal(new[] { ResMgr.Msgs.M00095 }, asked);
            Assert.Equal(zips.Skip(1), Directory.GetFiles(ResMgr.ACBackUpFolderPath).OrderBy(path => path));
            using (ZipFile zip = new ZipFile(zips[3]))
            {
                string[] names = zip.Cast<ZipEntry>().Select(entry => entry.Name).ToArray();
                Assert.Contains("SetParams.xml", names);
                Assert.Contains(names, name => name.EndsWith(".dat"));
            }
        }

        /// <summary>
        /// With the tag list's tab brought in front of the preview, the restored layout never gives
        /// the preview a handle; the main window's close still closes it and ends, the lists are
        /// saved, and the next start restores that layout again.
        /// </summary>
        [Fact]
        public void ClosingALayoutWithAWindowNeverShownEndsAndTheNextStartRestoresIt()
        {
            bool[] previewShown = new bool[3];
            for (int start = 0; start < 3; start++)
            {
                Ui.Run(() => Dialogs.Answering(() =>
                {
                    Assert.True(ResMgr.Initialize());
                    using (WndMain main = new WndMain())
                    {
                        main.Show();
                        Application.DoEvents();
                        if (start == 0) ResMgr.WndMgr.WndTagCategory.Activate();
                        previewShown[start] = ResMgr.WndMgr.WndPreviewList[0].IsHandleCreated;
                        main.Close();
                    }
                    Assert.Empty(ResMgr.WndMgr.WndPreviewList);
                    ResMgr.Close(false);
                }, form => answer(form, DialogResult.OK)));
                Assert.Equal(ACStatMgr.Status.Stop, ResMgr.StatMgr.GetStatus());
                ResMgr.Initial = false;
            }
            Assert.Equal(new[] { true, false, false }, previewShown);
        }

        /// <summary>
        /// Shows the main window, opens a second explorer on the first start (so the restored
        /// layout differs from the default one), lists the docked windows and closes it.
        /// </summary>
        private static string[] openAndClose(bool addExplorer)
        {
            using (WndMain main = new WndMain())
            {
                main.Show();
                Application.DoEvents();
                WindowMgr wndMgr = ResMgr.WndMgr;
                if (addExplorer) wndMgr.CreateNewWndExplorer();
                var windows = new List<DockContent> { wndMgr.WndFolderTree, wndMgr.WndOptFiles, wndMgr.WndSearchFiles,
                    wndMgr.WndFileProperty, wndMgr.WndTagCategory, wndMgr.WndLog };
                windows.AddRange(wndMgr.WndTagTreeList);
                windows.AddRange(wndMgr.WndExpList);
                windows.AddRange(wndMgr.WndPreviewList);
                string[] layout = windows.Where(w => w != null).Select(w => w.GetType().Name + ":" + w.DockState).OrderBy(s => s).ToArray();
                main.Close();
                return layout;
            }
        }
    }
}
