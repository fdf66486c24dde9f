using System;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace AssistCollector.Tests
{
    /// <summary>
    /// The list windows (WndOptFiles, WndSearchFiles) docked as WindowMgr docks them, on a UI thread
    /// whose context is ResMgr.UISyncContext, following the list commands run through
    /// ResMgr.ACFileSys.Exec/Undo.
    /// </summary>
    /// <remarks>
    /// Mono's WindowsFormsSynchronizationContext posts to the first UI thread of the process (the
    /// one of CommandTests when it ran first), so this thread's context posts through its own form.
    /// </remarks>
    [Collection("App")]
    public class ListWindowTests : IClassFixture<AppFixture>
    {
        public ListWindowTests(AppFixture app)
        {
        }

        private static void OnUi(Action action)
        {
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            Assert.True(thread.Join(TimeSpan.FromMinutes(3)), "the UI action did not end");
            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        private class FormContext : SynchronizationContext
        {
            private readonly Control control;

            public FormContext(Control control)
            {
                this.control = control;
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                control.BeginInvoke(d, state);
            }
        }

        private static TreeView Tree(Control wnd)
        {
            return wnd.Controls.Cast<Control>().Select(c => c as TreeView ?? (c.Controls.Count > 0 ? Tree(c) : null)).FirstOrDefault(t => t != null);
        }

        private static string[] Texts(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().SelectMany(n => new[] { n.Text }.Concat(Texts(n.Nodes))).ToArray();
        }

        [Fact]
        public void ListWindowsShowTheListsTheCommandsAddChangeAndRemove()
        {
            OnUi(() =>
            {
                using (Form host = new Form())
                {
                    DockPanel dockPanel = new DockPanel();
                    dockPanel.Theme = new DockPanelTheme.PlainTheme();
                    dockPanel.Dock = DockStyle.Fill;
                    host.Controls.Add(dockPanel);
                    host.Show();
                    SynchronizationContext.SetSynchronizationContext(new FormContext(host));
                    ResMgr.UISyncContext = TaskScheduler.FromCurrentSynchronizationContext();
                    WindowMgr wndMgr = new WindowMgr(dockPanel, false);
                    WndOptFiles wndOpt = wndMgr.CreateWndOptFiles(-1);
                    wndOpt.Show(dockPanel, DockState.DockLeft);
                    WndSearchFiles wndSearch = wndMgr.CreateWndSearchFiles(-1);
                    wndSearch.Show(dockPanel, DockState.DockLeft);
                    try
                    {
                        Assert.Contains(ResMgr.Msgs.M0051C, Texts(Tree(wndOpt).Nodes));
                        Assert.Contains(ResMgr.Msgs.M00075, Texts(Tree(wndOpt).Nodes));

                        AddOptListCmdProc addOpt = new AddOptListCmdProc(OptFiles.Category.User, "favouriteList", "");
                        Assert.True(ResMgr.ACFileSys.Exec(addOpt));
                        Assert.True(ResMgr.ACFileSys.Exec(new ChangeOptListCmdProc(addOpt.NewOptFiles.Identifier, OptFiles.Category.User, "renamedList", "memo")));
                        Assert.Contains("renamedList", Texts(Tree(wndOpt).Nodes));
                        Assert.DoesNotContain("favouriteList", Texts(Tree(wndOpt).Nodes));
                        Assert.True(ResMgr.ACFileSys.Exec(new AddObsrvListCmdProc("watchList", "")));
                        Assert.Contains("watchList", Texts(Tree(wndOpt).Nodes));
                        Assert.True(ResMgr.ACFileSys.Undo());
                        Assert.DoesNotContain("watchList", Texts(Tree(wndOpt).Nodes));

                        Assert.True(ResMgr.ACFileSys.Exec(new AddSearchListCmdProc("searchList", "")));
                        SearchFiles search = ResMgr.SearchFilesList[ResMgr.SearchFilesList.Count - 1];
                        Assert.Contains("searchList", Texts(Tree(wndSearch).Nodes));
                        Assert.True(ResMgr.ACFileSys.Exec(new DeleteSearchListCmdProc(search.Identifier, search.Name)));
                        Assert.DoesNotContain("searchList", Texts(Tree(wndSearch).Nodes));
                    }
                    finally
                    {
                        // Closing unhooks the windows from ResMgr.ACFileSys's events.
                        wndOpt.Close();
                        wndSearch.Close();
                    }
                }
            });
        }
    }
}
