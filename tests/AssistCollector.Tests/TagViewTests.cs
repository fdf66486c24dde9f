using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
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
        private class InlineScheduler : TaskScheduler
        {
            protected override void QueueTask(Task task) { TryExecuteTask(task); }
            protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued) { return TryExecuteTask(task); }
            protected override IEnumerable<Task> GetScheduledTasks() { return new Task[0]; }
        }

        public TagViewTests(AppFixture app)
        {
            ResMgr.UISyncContext = new InlineScheduler();
        }

        private static T Control<T>(Form wnd, string name)
        {
            return (T)wnd.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(wnd);
        }

        [Fact]
        public void TagTreeWindowShowsTheNodesTheTagCommandsLeave()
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
