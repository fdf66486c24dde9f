using System;
using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// 属性カテゴリツリーコントロール（カテゴリノードの Tag は識別ID(long)）
    /// </summary>
    public class TagCategoryView : UserControl
    {
        /// <summary>タグ名変更時に発生</summary>
        public event NodeNameChangingHandler TagNameChanging;
        /// <summary>ノードへのドロップ時に発生</summary>
        public event DragDropTreeViewHandler NodeDragDrop;
        /// <summary>タグノードのダブルクリック時に発生</summary>
        public event EventHandler TagNodeDoubleClick;

        /// <summary>
        /// 選択中のノード
        /// </summary>
        public TreeNode SelectedNode
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// 右クリックされたノード
        /// </summary>
        public TreeNode ContextMenuNode
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// ターゲットノード
        /// </summary>
        public TreeNode TargetNode
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// ノードを右クリックした際に表示するコンテキストメニュー
        /// </summary>
        public ContextMenuStrip NodeContextMenuStrip
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// 余白部分を右クリックした際に表示するコンテキストメニュー
        /// </summary>
        public ContextMenuStrip SpaceContextMenuStrip { get; set; }

        /// <summary>
        /// 選択中のタグ名
        /// </summary>
        public string[] GetSelectedTagNames
        {
            get { throw new NotImplementedException(); }
        }

        public TagCategoryView()
        {
        }

        /// <summary>
        /// ツリーを初期化する
        /// </summary>
        public void InitOptFiles(long identifier, string tagName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// カテゴリノードを取得する
        /// </summary>
        public TreeNode GetCategoryNode(long identifier)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// カテゴリ内のタグノードを取得する
        /// </summary>
        public TreeNode GetTreeNode(long categoryIdentifier, string tagName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// カテゴリノードを更新する
        /// </summary>
        public void UpdateTopNode()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 指定ノードの子ノードを更新する
        /// </summary>
        public void UpdateSubNode(TreeNode node)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// ノード名を編集状態にする
        /// </summary>
        public void EditNodeText(TreeNode node)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 全ノードを展開する
        /// </summary>
        public void NodeExpandAll()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 全ノードを閉じる
        /// </summary>
        public void NodeCloseAll()
        {
            throw new NotImplementedException();
        }
    }
}
