/*
 * A tree node for one category of Opt files. It keeps the OptFiles object as its accessor and the
 * category in Tag, and builds its count text, such as "(12)", from the accessor's FileCount.
 */
using System.Linq.Expressions;
using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// Optファイル情報を持つノードです。
    /// </summary>
    public class ACOptFilesNode : TreeNode, INodeCountTextProvider
    {
            /// <summary>
            /// Optファイルを管理するアクセサ
            /// </summary>
            public IOptNodeAccesor OptNodeAcs { get; set; }

            /// <summary>
            /// 初期化
            /// </summary>
            /// <param name="displayName"></param>
            /// <param name="imageIndex"></param>
            /// <param name="selectedImageIndex"></param>
            /// <param name="optFiles"></param>
            public ACOptFilesNode(string displayName, int imageIndex, int selectedImageIndex,OptFiles optFiles,OptFiles.Category type)
                : base(displayName, imageIndex, selectedImageIndex)
            {
                // This assignment compiles only because OptFiles implements IOptNodeAccesor. The
                // category is kept in Tag for code that reads the node.
                this.OptNodeAcs = optFiles;
                Tag = type;
            }            

            /// <summary>
            /// ファイル数を取得示す文字列
            /// </summary>
            /// <returns></returns>
            public string GetNodeCountText()
            {
                // The setter is public, so the accessor can be null; the count text is then an
                // empty string. A FileCount of 12 gives "(12)".
                if (this.OptNodeAcs != null)
                {
                    return "(" + OptNodeAcs.FileCount + ")";
                }
                return "";
            }
    }
}
