using System;
using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// タグツリーコントロール
    /// </summary>
    public class TagTreeView : UserControl
    {
        /// <summary>ツリー上にマウスが入った時に発生</summary>
        public event EventHandler ACMouseEnter;
        /// <summary>ツリーからマウスが出た時に発生</summary>
        public event EventHandler ACMouseLeave;
        /// <summary>ノード選択確定時に発生</summary>
        public event TreeViewEventHandler TreeNodeSelected;
        /// <summary>ノード展開後に発生</summary>
        public event TreeViewEventHandler AfterExpand;
        /// <summary>タグ名変更時に発生</summary>
        public event NodeNameChangingHandler TagNameChanging;
        /// <summary>ノードへのドロップ時に発生</summary>
        public event DragDropTreeViewHandler NodeDragDrop;

        /// <summary>
        /// 選択中のノード
        /// </summary>
        public ACTagTreeNode SelectedNode
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// 右クリックされたノード
        /// </summary>
        public ACTagTreeNode ContextMenuNode
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// ターゲットノード（コピー・移動対象）
        /// </summary>
        public ACTagTreeNode TargetNode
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

        public TagTreeView()
        {
        }

        /// <summary>
        /// タグツリーを初期化する
        /// </summary>
        public void InitTagTree(TagTree tagTree, string[] initTagArray)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 指定タグのノードを開く
        /// </summary>
        public void OpenTagNode(string[] tagArray)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 指定タグのノードを取得する
        /// </summary>
        public ACTagTreeNode GetTreeNode(string[] tagArray)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 指定ノード以下を更新する
        /// </summary>
        public void UpdateUnderNode(ACTagTreeNode node)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// ノード名を編集状態にする
        /// </summary>
        public void EditNodeText(ACTagTreeNode node)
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
