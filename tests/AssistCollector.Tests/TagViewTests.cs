/*
 * Drives the tag tree window and the tag category windows on the UI thread. It checks that their
 * tree views follow the tag node, tag category and registration commands, which are run directly
 * through Exec and not through the windows. The Menu helper imitates a context-menu click: it sets
 * the view's ContextMenuNode, calls the private opening handler and then calls the item's click
 * handler only when the item is enabled. Each test uses trees, categories and tags with names of
 * its own, because ResMgr's lists are shared across the App collection.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace AssistCollector.Tests
{
    /// <summary>
    /// The tag tree window and the tag category pane as their windows show them: the windows'
    /// own change handlers keep the views in step with the tag and category commands.
    /// </summary>
    [Collection("App")]
    public class TagViewTests : IClassFixture<AppFixture>, IDisposable
    {
        /// <summary>
        /// Holds the file the category test registers; Dispose deletes it with its contents.
        /// </summary>
        private readonly string dir = TestFiles.NewFolder();

        /// <summary>
        /// Taking the fixture makes xUnit create the shared AppFixture before these tests run.
        /// </summary>
        public TagViewTests(AppFixture app)
        {
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>Opens the node's context menu and clicks the item if it is offered.</summary>
        private static bool Menu(WndTagTree wnd, string item, params string[] node)
        {
            TagTreeView view = Private.Field<TagTreeView>(wnd, "tvTag");
            view.ContextMenuNode = view.GetTreeNode(node);
            // The opening handler decides which items are enabled for ContextMenuNode, so it has
            // to run before Enabled is read.
            Private.Handle(wnd, "contextMenuStrip_ContextMenuOpening", null, new CancelEventArgs());
            bool offered = Private.Field<ToolStripMenuItem>(wnd, item).Enabled;
            if (offered)
            {
                // The handler is found by the naming pattern item + "_Click", so renaming a
                // handler breaks this helper.
                Private.Handle(wnd, item + "_Click", null, EventArgs.Empty);
            }
            return offered;
        }

        [Fact]
        public void TagTreeWindowShowsTheNodesTheTagCommandsLeave()
        {
            // Ui.Run runs the body on the UI thread the windows need.
            Ui.Run(tagTreeWindowShowsTheNodes);
        }

        private void tagTreeWindowShowsTheNodes()
        {
            long id = ResMgr.TagTreeList.CreateNewTree("viewTree").Identifier;
            Cmd undo;
            using (WndTagTree wnd = new WndTagTree(id, new string[0]))
            {
                wnd.Show();
                TagTreeView view = Private.Field<TagTreeView>(wnd, "tvTag");

                Assert.Equal(Cmd.Status.Success, new AddTagNodeCmd(id, new[] { "viewA" }).Exec(out undo));
                Assert.Equal(Cmd.Status.Success, new AddTagNodeCmd(id, new[] { "viewA", "viewB" }).Exec(out undo));
                // Lookup by path ignores case: VIEWA finds the node added as viewA, and the child
                // keeps its own text.
                Assert.Equal("viewB", view.GetTreeNode(new[] { "VIEWA", "viewB" }).Text);
                Assert.Equal(Cmd.Status.Success, new ChgTagNodeCmd(id, new[] { "viewA" }, "viewC").Exec(out undo));
                // After the rename, the old path no longer resolves.
                Assert.Null(view.GetTreeNode(new[] { "viewA" }));
                // The child moves with its renamed parent, so viewB is found under viewC.
                Assert.NotNull(view.GetTreeNode(new[] { "viewC", "viewB" }));
                Assert.Equal(Cmd.Status.Success, new DelTagNodeCmd(id, new[] { "viewC", "viewB" }).Exec(out undo));
                // Deleting viewB leaves viewC in place with no children.
                Assert.Empty(view.GetTreeNode(new[] { "viewC" }).Nodes);
                wnd.Close();
            }
        }

        [Fact]
        public void TagCategoryPaneShowsTheCategoriesAndTagsTheCommandsLeave()
        {
            Ui.Run(tagCategoryPaneShowsTheCategories);
        }

        private void tagCategoryPaneShowsTheCategories()
        {
            Cmd undo;
            using (WndInputTagLInes wnd = new WndInputTagLInes())
            {
                wnd.Show();
                TagCategoryView view = Private.Field<TagCategoryView>(wnd, "tvCtg");

                AddTagCategoryCmd add = new AddTagCategoryCmd("viewCategory");
                Assert.Equal(Cmd.Status.Success, add.Exec(out undo));
                // The new category's identifier is read from the command, because the view is
                // searched by identifier.
                long id = add.NewTagCategory.Identifier;
                Assert.Equal(Cmd.Status.Success, new AddTagToCategoryCmd(id, "viewCategory", "viewTag").Exec(out undo));
                // The tag lookup also ignores case, so VIEWTAG finds viewTag.
                Assert.Equal("viewTag", view.GetTreeNode(id, "VIEWTAG").Text);
                Assert.Equal(Cmd.Status.Success, new ChangeTagCategoryCmd(id, "viewRenamed").Exec(out undo));
                Assert.Equal("viewRenamed", view.GetCategoryNode(id).Text);
                Assert.Equal(Cmd.Status.Success, new RemoveTagCategoryCmd(id, "viewRenamed").Exec(out undo));
                Assert.Null(view.GetCategoryNode(id));
                // Removing the category leaves the unclassified category's node in place.
                Assert.NotNull(view.GetCategoryNode(ResMgr.TagCategoryList.unclassifiedTagCategory.Identifier));
                wnd.Close();
            }
        }
    
        [Fact]
        public void TagTreeWindowPastesACopiedNodeUnderTwoNodes()
        {
            Ui.Run(tagTreeWindowPastesACopiedNodeTwice);
        }

        private void tagTreeWindowPastesACopiedNodeTwice()
        {
            long id = ResMgr.TagTreeList.CreateNewTree("pasteTree").Identifier;
            Cmd undo;
            foreach (string name in new[] { "copied", "first", "second" })
            {
                Assert.Equal(Cmd.Status.Success, new AddTagNodeCmd(id, new[] { name }).Exec(out undo));
            }
            // The shared WindowMgr is saved and swapped for one built on a fresh DockPanel, then
            // restored in finally even if an assertion fails.
            WindowMgr wndMgr = ResMgr.WndMgr;
            using (DockPanel dockPanel = new DockPanel())
            {
                ResMgr.WndMgr = new WindowMgr(dockPanel, false);
                try
                {
                    using (WndTagTree wnd = ResMgr.WndMgr.CreateWndTagTree(id, new string[0]))
                    {
                        wnd.Show();
                        TagTreeView view = Private.Field<TagTreeView>(wnd, "tvTag");
                        // Copy on copied, then paste on first and on second: both pastes must be
                        // offered, so one copy can be pasted more than once.
                        Assert.True(Menu(wnd, "tsmiCopy", "copied"));
                        Assert.True(Menu(wnd, "tsmiPaste", "first"));
                        Assert.True(Menu(wnd, "tsmiPaste", "second"));
                        // Each paste puts a copy of the node under its target.
                        Assert.NotNull(view.GetTreeNode(new[] { "first", "copied" }));
                        Assert.NotNull(view.GetTreeNode(new[] { "second", "copied" }));
                        wnd.Close();
                    }
                }
                finally
                {
                    ResMgr.WndMgr = wndMgr;
                }
            }
        }

        [Fact]
        public void TagCategoryWindowSortsAFilesTagAndTheUnclassifiedCategoryFollows()
        {
            string path = Path.Combine(dir, "tagged.txt");
            File.WriteAllText(path, "tagged");
            Ui.Run(() =>
            {
                using (WndTagCategory wnd = new WndTagCategory(-1, ""))
                {
                    wnd.Show();
                    TagCategoryView view = Private.Field<TagCategoryView>(wnd, "tvCtg");
                    long unclassified = ResMgr.TagCategoryList.unclassifiedTagCategory.Identifier;
                    // A tag put on a file is unclassified.
                    ResMgr.ACFileSys.Exec(new RegistCmdProc(new[] { path }, new[] { "sortedTag" }));
                    Ui.PumpUntil(() => view.GetTreeNode(unclassified, "sortedTag") != null);
                    Assert.NotNull(view.GetTreeNode(unclassified, "sortedTag"));

                    // Dropped on a new category, it leaves the unclassified one.
                    Private.Handle(wnd, "tsmiNewCategory_Click", null, EventArgs.Empty);
                    // The new category is taken as the last in TagCategories, and its default name
                    // is the M02007 message.
                    long id = ResMgr.TagCategoryList.TagCategories.Last().Identifier;
                    Assert.Equal(ResMgr.Msgs.M02007, view.GetCategoryNode(id).Text);
                    StringCollection tags = new StringCollection();
                    tags.Add("sortedTag");
                    // The drop is built the way a drag delivers it: the target category node, with
                    // the selected tags in a StringCollection under the ACSelectedTags format.
                    Private.Handle(wnd, "tvCtg_NodeDragDrop", null, new DragDropTreeViewEventArgs(view.GetCategoryNode(id), new DataObject("ACSelectedTags", tags)));
                    Assert.NotNull(view.GetTreeNode(id, "sortedTag"));
                    Assert.Null(view.GetTreeNode(unclassified, "sortedTag"));

                    // Taken out of the category, it is unclassified again.
                    view.ContextMenuNode = view.GetTreeNode(id, "sortedTag");
                    // tsmiDelete_Click acts on the ContextMenuNode set just above: the tag leaves
                    // the category and goes back to the unclassified one.
                    Private.Handle(wnd, "tsmiDelete_Click", null, EventArgs.Empty);
                    Assert.Null(view.GetTreeNode(id, "sortedTag"));
                    Assert.NotNull(view.GetTreeNode(unclassified, "sortedTag"));
                    wnd.Close();
                }
            });
        }
    }
}
