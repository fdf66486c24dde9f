using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace AssistCollector.Tests
{
    /// <summary>
    /// The tag tree window and the tag category pane as their windows show them: the windows'
    /// own change handlers keep the views in step with the tag and category commands.
    /// </summary>
    [Collection("App")]
    public class TagViewTests : IClassFixture<AppFixture>
    {
        public TagViewTests(AppFixture app)
        {
        }

        private static T Control<T>(Form wnd, string name)
        {
            return (T)wnd.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(wnd);
        }

        [Fact]
        public void TagTreeWindowShowsTheNodesTheTagCommandsLeave()
        {
            Ui.Run(tagTreeWindowShowsTheNodes);
        }

        private void tagTreeWindowShowsTheNodes()
        {
            long id = ResMgr.TagTreeList.CreateNewTree("viewTree").Identifier;
            Cmd undo;
            using (WndTagTree wnd = new WndTagTree(id, new string[0]))
            {
                wnd.Show();
                TagTreeView view = Control<TagTreeView>(wnd, "tvTag");

                Assert.Equal(Cmd.Status.Success, new AddTagNodeCmd(id, new[] { "viewA" }).Exec(out undo));
                Assert.Equal(Cmd.Status.Success, new AddTagNodeCmd(id, new[] { "viewA", "viewB" }).Exec(out undo));
                Assert.Equal("viewB", view.GetTreeNode(new[] { "VIEWA", "viewB" }).Text);
                Assert.Equal(Cmd.Status.Success, new ChgTagNodeCmd(id, new[] { "viewA" }, "viewC").Exec(out undo));
                Assert.Null(view.GetTreeNode(new[] { "viewA" }));
                Assert.NotNull(view.GetTreeNode(new[] { "viewC", "viewB" }));
                Assert.Equal(Cmd.Status.Success, new DelTagNodeCmd(id, new[] { "viewC", "viewB" }).Exec(out undo));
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
                TagCategoryView view = Control<TagCategoryView>(wnd, "tvCtg");

                AddTagCategoryCmd add = new AddTagCategoryCmd("viewCategory");
                Assert.Equal(Cmd.Status.Success, add.Exec(out undo));
                long id = add.NewTagCategory.Identifier;
                Assert.Equal(Cmd.Status.Success, new AddTagToCategoryCmd(id, "viewCategory", "viewTag").Exec(out undo));
                Assert.Equal("viewTag", view.GetTreeNode(id, "VIEWTAG").Text);
                Assert.Equal(Cmd.Status.Success, new ChangeTagCategoryCmd(id, "viewRenamed").Exec(out undo));
                Assert.Equal("viewRenamed", view.GetCategoryNode(id).Text);
                Assert.Equal(Cmd.Status.Success, new RemoveTagCategoryCmd(id, "viewRenamed").Exec(out undo));
                Assert.Null(view.GetCategoryNode(id));
                Assert.NotNull(view.GetCategoryNode(ResMgr.TagCategoryList.unclassifiedTagCategory.Identifier));
                wnd.Close();
            }
        }
    }
}
