/*
 * Tests the folder tree in two ways. The first opens a nested folder in a bare tree and checks the
 * selected node and its path round trip. The second points the desktop at a temporary folder and
 * installs a window manager with a fresh DockPanel. It shows the explorer and folder tree windows,
 * then drives them with simulated node clicks and context menu items fetched by field name. It
 * checks each step against both the disk and the tree. The previous window manager and environment
 * variable are restored afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace AssistCollector.Tests
{
    /// <summary>
    /// Tests in the same xUnit collection do not run in parallel, so these tests can swap shared
    /// state such as ResMgr.WndMgr.
    /// </summary>
    [Collection("App")]
    public class FolderTreeTests : IClassFixture<AppFixture>
    {
        [Fact]
        public void OpenFolderNodeSelectsTheFolderUnderTheComputer()
        {
            Ui.Run(openFolderNodeSelectsTheFolder);
        }

        private void openFolderNodeSelectsTheFolder()
        {
            // Two levels deep, so opening the folder has to pass through "a" to reach "b", the
            // node expected to be selected.
            string folder = Path.Combine(TestFiles.NewFolder(), "a", "b");
            Directory.CreateDirectory(folder);
            using (FolderTreeView tree = new FolderTreeView())
            {
                // The tree is initialised before OpenFolderNode is called on it.
                tree.InitFolderTree("");
                tree.OpenFolderNode(folder);

                string desktopNodePath;
                Assert.Equal(folder, tree.SelectedNode.FolderPath);
                Assert.Equal("b", tree.SelectedNode.Text);
                // The return value of the conversion is compared here; its out value is ignored.
                Assert.Equal(tree.ConvFolderPathToNodeFullPath(folder, out desktopNodePath), tree.SelectedNode.NodeFullPath);
                // Looking up the node's own full path must give back the same node instance, not a
                // copy.
                Assert.Same(tree.SelectedNode, tree.GetTreeNode(tree.SelectedNode.NodeFullPath));
            }
        }

        [Fact]
        public void FolderTreeWindowShowsAndChangesTheDesktopsFolders()
        {
            // The desktop (Mono reads XDG_DESKTOP_DIR first) is a folder of this test's own.
            string desktop = TestFiles.NewFolder();
            // The old value is put back in the finally block, even when the test fails. If the
            // variable was unset, passing null removes it again.
            string saved = Environment.GetEnvironmentVariable("XDG_DESKTOP_DIR");
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", desktop);
            try
            {
                Ui.Run(() => folderTreeWindowChangesFolders(desktop));
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", saved);
                Directory.Delete(desktop, true);
            }
        }

        private void folderTreeWindowChangesFolders(string desktop)
        {
            string a = Path.Combine(desktop, "a"), c = Path.Combine(desktop, "c");
            Directory.CreateDirectory(Path.Combine(a, "b"));
            Directory.CreateDirectory(c);
            // Replaced for this test and restored last in the finally block.
            WindowMgr saveWndMgr = ResMgr.WndMgr;
            ResMgr.WndMgr = new WindowMgr(new DockPanel(), false);
            ACFileListInfo info = new ACFileListInfo();
            info.SetFolderListInfo(desktop, "desktop", desktop);
            WndExplorer exp = ResMgr.WndMgr.CreateWndExplorer(info);
            WndFolderTree wnd = ResMgr.WndMgr.CreateWndFolderTree("");
            // Captured before the windows are shown, so the image list can still be checked after
            // Close.
            ImageList icons = Private.Field<ImageList>(Private.Field<FolderTreeView>(wnd, "tvFolder"), "iconList");
            try
            {
                ((Form)exp).Show();
                ((Form)wnd).Show();
                FolderTreeView tree = Private.Field<FolderTreeView>(wnd, "tvFolder");
                ACTreeView tv = Private.Field<ACTreeView>(tree, "tv");
                // Looks nodes up by the out value, not the return value. Later asserts expect null
                // for folders that no longer exist.
                Func<string, ACFolderTreeNode> node = (path) =>
                {
                    string desktopNodePath;
                    tree.ConvFolderPathToNodeFullPath(path, out desktopNodePath);
                    return tree.GetTreeNode(desktopNodePath);
                };
                Action<string, MouseButtons> click = (path, button) =>
                {
                    ACFolderTreeNode target = node(path);
                    // Scrolling the node into view first keeps its Bounds meaningful for the click
                    // position.
                    target.EnsureVisible();
                    // OnNodeMouseClick is protected on TreeView, so it is invoked by reflection.
                    // The click is a single one, one pixel inside the node's top-left corner.
                    typeof(TreeView).GetMethod("OnNodeMouseClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tv,
                        new object[] { new TreeNodeMouseClickEventArgs(target, button, 1, target.Bounds.Left + 1, target.Bounds.Top + 1) });
                };
                Action<string, string> menu = (path, item) =>
                {
                    // The right click comes first, so the menu item acts on this node.
                    click(path, MouseButtons.Right);
                    Private.Field<ToolStripMenuItem>(wnd, item).PerformClick();
                };

                // Desktop > a shows a's files in the explorer.
                click(a, MouseButtons.Left);
                Assert.Equal("a", exp.Text);

                // A new folder in a opens its name for editing; the name typed renames it.
                menu(a, "tsmiCreateFolder");
                string created = Path.Combine(a, ResMgr.Msgs.M00521), renamed = Path.Combine(a, "renamed");
                Assert.True(Directory.Exists(created));
                Assert.True(node(created).IsEditing);
                tv.Controls.OfType<TextBox>().Single(box => box.Visible).Text = "renamed";
                // Passing false commits the text typed into the edit box rather than cancelling
                // it.
                node(created).EndEdit(false);
                Assert.True(Directory.Exists(renamed));
                Assert.Null(node(created));
                Assert.NotNull(node(renamed));

                // Moved onto c, then deleted from there.
                menu(renamed, "tsmiMoveFolder");
                menu(c, "tsmiPasteFolder");
                string moved = Path.Combine(c, "renamed");
                Assert.True(Directory.Exists(moved));
                Assert.Null(node(renamed));
                Assert.NotNull(node(moved));
                // The delete asks for confirmation: OK, as the user answers.
                Dialogs.Answering(() => menu(moved, "tsmiDeleteFolder"), form => Dialogs.Press((Button)form.AcceptButton));
                Assert.False(Directory.Exists(moved));
                Assert.Null(node(moved));
            }
            finally
            {
                // The windows are closed before the previous window manager is restored.
                wnd.Close();
                exp.Close();
                ResMgr.WndMgr = saveWndMgr;
            }
            // Closing the window releases the tree's folder icons.
            Assert.Empty(icons.Images);
        }
    }
}
