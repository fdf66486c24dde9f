using System.IO;
using Xunit;

namespace AssistCollector.Tests
{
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
            string folder = Path.Combine(TestFiles.NewFolder(), "a", "b");
            Directory.CreateDirectory(folder);
            using (FolderTreeView tree = new FolderTreeView())
            {
                tree.InitFolderTree("");
                tree.OpenFolderNode(folder);

                string desktopNodePath;
                Assert.Equal(folder, tree.SelectedNode.FolderPath);
                Assert.Equal("b", tree.SelectedNode.Text);
                Assert.Equal(tree.ConvFolderPathToNodeFullPath(folder, out desktopNodePath), tree.SelectedNode.NodeFullPath);
                Assert.Same(tree.SelectedNode, tree.GetTreeNode(tree.SelectedNode.NodeFullPath));
            }
        }
    }
}
