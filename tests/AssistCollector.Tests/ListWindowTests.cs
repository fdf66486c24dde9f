/*
 * Checks that the list windows redraw their trees when list commands run through ResMgr.ACFileSys.
 * A host form holds a plain-themed DockPanel, and a WindowMgr over that panel creates WndOptFiles
 * and WndSearchFiles docked left. The test then adds, renames, adds and undoes, and deletes lists,
 * reading the node texts after each step. Both windows are closed in finally before the host form
 * is disposed.
 */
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
    /// The list windows (WndOptFiles, WndSearchFiles) docked as WindowMgr docks them, on the UI
    /// thread (Ui), following the list commands run through ResMgr.ACFileSys.Exec/Undo.
    /// </summary>
    [Collection("App")]
    public class ListWindowTests : IClassFixture<AppFixture>
    {
        public ListWindowTests(AppFixture app)
        {
        }

        /// <summary>
        /// Searches nested controls depth first for the first TreeView, returning null when there
        /// is none.
        /// </summary>
        private static TreeView Tree(Control wnd)
        {
            return wnd.Controls.Cast<Control>().Select(c => c as TreeView ?? (c.Controls.Count > 0 ? Tree(c) : null)).FirstOrDefault(t => t != null);
        }

        private static string[] Texts(TreeNodeCollection nodes)
        {
            // Flattens the tree into node texts, each parent before its children, so a name is
            // found at any depth.
            return nodes.Cast<TreeNode>().SelectMany(n => new[] { n.Text }.Concat(Texts(n.Nodes))).ToArray();
        }

        [Fact]
        public void ListWindowsShowTheListsTheCommandsAddChangeAndRemove()
        {
            Ui.Run(() =>
            {
                using (Form host = new Form())
                {
                    DockPanel dockPanel = new DockPanel();
                    dockPanel.Theme = new DockPanelTheme.PlainTheme();
                    dockPanel.Dock = DockStyle.Fill;
                    host.Controls.Add(dockPanel);
                    host.Show();
                    WindowMgr wndMgr = new WindowMgr(dockPanel, false);
                    WndOptFiles wndOpt = wndMgr.CreateWndOptFiles(-1);
                    wndOpt.Show(dockPanel, DockState.DockLeft);
                    WndSearchFiles wndSearch = wndMgr.CreateWndSearchFiles(-1);
                    wndSearch.Show(dockPanel, DockState.DockLeft);
                    try
                    {
                        // Both message texts are already in the opt-list tree before any command
                        // runs.
                        Assert.Contains(ResMgr.Msgs.M0051C, Texts(Tree(wndOpt).Nodes));
                        Assert.Contains(ResMgr.Msgs.M00075, Texts(Tree(wndOpt).Nodes));

                        AddOptListCmdProc addOpt = new AddOptListCmdProc(OptFiles.Category.User, "favouriteList", "");
                        Assert.True(ResMgr.ACFileSys.Exec(addOpt));
                        // The rename uses the identifier of the list the add command made, so the
                        // old name disappears from the tree.
                        Assert.True(ResMgr.ACFileSys.Exec(new ChangeOptListCmdProc(addOpt.NewOptFiles.Identifier, OptFiles.Category.User, "renamedList", "memo")));
                        Assert.Contains("renamedList", Texts(Tree(wndOpt).Nodes));
                        Assert.DoesNotContain("favouriteList", Texts(Tree(wndOpt).Nodes));
                        Assert.True(ResMgr.ACFileSys.Exec(new AddObsrvListCmdProc("watchList", "")));
                        Assert.Contains("watchList", Texts(Tree(wndOpt).Nodes));
                        // Undo reverts the last command, the watch list's addition, and the tree
                        // follows.
                        Assert.True(ResMgr.ACFileSys.Undo());
                        Assert.DoesNotContain("watchList", Texts(Tree(wndOpt).Nodes));

                        Assert.True(ResMgr.ACFileSys.Exec(new AddSearchListCmdProc("searchList", "")));
                        // The new search list is taken as the last item of SearchFilesList, which
                        // supplies the identifier and name for the delete.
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
