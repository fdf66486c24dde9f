/*
 * Represents a folder as a tree node that carries a node name, a folder path, shell attribute
 * flags and an optional accessor that supplies file counts. FolderPath uses the desktop folder
 * when no path is stored. NodeFullPath climbs through parent nodes to build a "|"-joined chain of
 * names. GetNodeCountText turns the accessor's counts, or the global file manager's count, into a
 * "(shown/total)" label.
 */
using System;
using System.Reflection.Emit;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using Win32Wrapper;

namespace AssistCollector
{
    public class ACFolderTreeNode : TreeNode, INodeCountTextProvider
    {
        public string NodeName { get; set; }
        public string InnerFolderPath { get; set; }
        public string FolderPath
        {
            get
            {
                // An empty stored path stands for the desktop, so callers always receive a usable
                // directory path.
                if(0 >= InnerFolderPath.Length)
                {
                    return Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                }
                return InnerFolderPath;
            }
        }
        public Win32.ESFGAO Attr { get; set; }

        public IFolderNodeAccesor FolderNodeAcs { get; set; }
        public bool IsCheckedSubNode { get; set; }

        /// <summary>
        /// Hides TreeNode.Parent so that walking upward yields folder nodes; a parent of any other
        /// TreeNode type reads as null, which ends the walk in NodeFullPath.
        /// </summary>
        public ACFolderTreeNode Parent
        {
            get { return base.Parent as ACFolderTreeNode; }
        }

        public string NodeFullPath
        {
            get
            {
                // Capacity and maximum capacity are both 260, so a joined chain longer than 260
                // characters makes Insert throw.
                StringBuilder nodeFullPath = new StringBuilder(260, 260);

                ACFolderTreeNode acFolderTree = this;
                string seqStr = "";

                while(null != acFolderTree)
                {
                    // Each name is prepended while climbing, and the separator follows every
                    // ancestor's name: for child "b" under root "a", the loop inserts "b" and then
                    // "a|", giving "a|b".
                    nodeFullPath.Insert(0, acFolderTree.NodeName + seqStr);
                    seqStr = "|";   // path 分割文字

                    acFolderTree = acFolderTree.Parent;
                }
                return nodeFullPath.ToString();
            }
        }

        public ACFolderTreeNode(	string displayName      // treenode 上で表示されるフォルダの名称（[md]なら「md」）
                                    , int imageIndex            // 表示用アイコンの index
                                    , int selectedImageIndex
                                    , string nodeName           // 表示上のノードの名(親がドライブなら「新しいフォルダ(1)」とか)
                                    , string innerFolderPath        // フォルダ名 （絶対パスを指定）
                         , Win32.ESFGAO attr            // 属性
                )
            : base(displayName, imageIndex, selectedImageIndex)
        {
            this.NodeName = nodeName;
            this.InnerFolderPath = innerFolderPath;
            this.Attr = attr;
            this.IsCheckedSubNode = false;
        }

        public ACFolderTreeNode(	string displayName      // treenode 上で表示されるフォルダの名称（[md]なら「md」）
                                    , string innerFolderPath        // フォルダ名 （絶対パスを指定）
                         , Win32.ESFGAO attr            // 属性
                )
            : base(displayName)
        {
            // This overload uses the display text as NodeName and keeps the default image indices.
            this.NodeName = displayName;
            this.InnerFolderPath = innerFolderPath;
            this.Attr = attr;
            this.IsCheckedSubNode = false;
        }

        public string GetNodeCountText()
        {
            int totalCount = 0;
            int viewCount = 0;
            string strCount = "";

            if (null != this.FolderNodeAcs)
            {
                viewCount = this.FolderNodeAcs.FileCount; 

                // A root node takes its total from the global file manager, while a child node
                // takes its total from its own accessor.
                if (null == this.Parent)
                {
                    totalCount = ResMgr.ACFileMgr.FileCount;
                }
                else
                {
                    totalCount = this.FolderNodeAcs.TotalFileCount;
                }
            }
            else
            {
                // Without an accessor, only a node whose path equals this fixed shell string gets
                // a total, and its view count stays 0, so the label reads "(0/N)".
                if (this.InnerFolderPath == "::{20D04FE0-3AEA-1069-A2D8-08002B30309D}")
                {
                    totalCount = ResMgr.ACFileMgr.FileCount;
                }
            }

            // The label appears only when the total is positive: an accessor with FileCount 3 on a
            // root node, where the global count is 10, gives "(3/10)".
            if (0 < totalCount)
            {
                strCount = "(" + viewCount + "/" + totalCount + ")";
            }

            return strCount;
        }
    }
}
