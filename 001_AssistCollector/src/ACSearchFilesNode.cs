/*
 * A tree node that holds a search-files accessor and shows its file count in parentheses, such as
 * "(12)", next to the node's name.
 */
using System.Windows.Forms;

namespace AssistCollector
{
    public class ACSearchFilesNode : TreeNode, INodeCountTextProvider
    {
        public ISearchFilesAccesor SearchLFilesAcs { get; set; }

        #region コンストラクタ

        public ACSearchFilesNode(string displayName, int imageIndex, int selectedImageIndex, SearchFiles searchFiles)
            : base(displayName, imageIndex, selectedImageIndex)
        {
            // The SearchFiles argument is kept through the ISearchFilesAccesor interface, which is
            // the only member the count text reads.
            SearchLFilesAcs = searchFiles;
        }

        #endregion

        #region INodeCountTextProvider メンバ

        public string GetNodeCountText()
        {
            // With no accessor, an empty string is returned so nothing is added after the node
            // name.
            if (SearchLFilesAcs != null)
                return "(" + SearchLFilesAcs.FileCount + ")";
            else
                return "";
        }

        #endregion
    }
}
