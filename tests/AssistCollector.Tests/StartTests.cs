using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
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
            string[] first = OnNewUiThread(() => openAndClose(true));
            Assert.Equal(new[] {
                "WndExplorer:Document", "WndExplorer:Document", "WndFileProperty:DockBottom",
                "WndFolderTree:DockLeft", "WndLog:DockBottom", "WndOptFiles:DockLeft", "WndPreview:DockLeft",
                "WndSearchFiles:DockLeft", "WndTagCategory:DockLeft", "WndTagTree:DockLeft" }, first);
            Assert.True(File.Exists(Path.Combine(app.Folder, "ACXml", "WindowState.xml")));

            ResMgr.Initial = false;
            Assert.Equal(first, OnNewUiThread(() => openAndClose(false)));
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

        private static T OnNewUiThread<T>(Func<T> func)
        {
            T value = default(T);
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                try
                {
                    value = func();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            Assert.True(thread.Join(TimeSpan.FromMinutes(2)), "the main window did not close DIAG " + string.Join(" | ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + ":" + f.Text + ":" + string.Join(",", f.Controls.Cast<Control>().Select(c => c.Text)))));
            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
            return value;
        }
    }
}
