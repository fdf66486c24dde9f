using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace AssistCollector.Tests
{
    /// <summary>
    /// The main window as Program.Main runs it after the start-up checks: it opens the default
    /// layout on the first start and saves the layout on closing for the next start.
    /// </summary>
    [Collection("App")]
    public class StartTests : IClassFixture<AppFixture>
    {
        private readonly AppFixture app;

        public StartTests(AppFixture app)
        {
            this.app = app;
        }

        [Fact]
        public void FirstStartDocksTheDefaultWindowsAndTheNextStartRestoresTheSavedLayout()
        {
            string[] first = Ui.Run(() => openAndClose(true));
            Assert.Equal(new[] {
                "WndExplorer:Document", "WndExplorer:Document", "WndFileProperty:DockBottom",
                "WndFolderTree:DockLeft", "WndLog:DockBottom", "WndOptFiles:DockLeft", "WndPreview:DockLeft",
                "WndSearchFiles:DockLeft", "WndTagCategory:DockLeft", "WndTagTree:DockLeft" }, first);
            Assert.True(File.Exists(Path.Combine(app.Folder, "ACXml", "WindowState.xml")));

            ResMgr.Initial = false;
            Assert.Equal(first, Ui.Run(() => openAndClose(false)));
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
