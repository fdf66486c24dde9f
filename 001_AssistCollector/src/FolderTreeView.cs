/*
 * Shows the shell namespace as a folder tree inside a UserControl that wraps an ACTreeView. Child
 * nodes are built by enumerating shell folders through a ShellFolder, and their icons are cached
 * in one ImageList. InitFolderTree makes the desktop item the single root, with an empty NodeName,
 * and fills its children; NodeExpand then walks a '|'-separated path of NodeName values and
 * re-enumerates a parent when a segment is missing. The inner tree requests work through events:
 * updateSubNode merges enumerated folders into existing children on the calling thread, while
 * asyncMakeSubNodes probes for subfolders on a background task and applies the results through
 * ResMgr.UISyncContext. Clicks, right-click menus and label edits are handled here and surfaced as
 * TreeNodeSelected and FolderNameChanging.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms.VisualStyles;
using Win32Wrapper;

namespace AssistCollector
{
    /// <summary>
    /// フォルダツリー表示用コンポーネント
    /// </summary>
    public class FolderTreeView : UserControl, IDisposable
    {
#pragma warning disable IDE1006 // 命名スタイル
        //識別子は数字始まりを許可していないので、決まり文字列を宣言
        const string ID20D04FE0_3AEA_1069_A2D8_08002B30309D = "::{20D04FE0-3AEA-1069-A2D8-08002B30309D}";
#pragma warning restore IDE1006 // 命名スタイル

        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// ツリー本体
        /// </summary>
        private ACTreeView tv;

        /// <summary>
        /// シェルフォルダ
        /// </summary>
        private ShellFolder mainShell;

        /// <summary>
        /// アイコン用イメージリスト
        /// </summary>
        private ImageList iconList;

        /// <summary>
        /// イメージインデックス管理
        /// </summary>
        private ImgIdxRecList imgIdxMgr;

        /// <summary>
        /// ツリー上にマウスが入った時に発生
        /// </summary>
        public event EventHandler ACMouseEnter;
        /// <summary>
        /// ツリーからマウスが出た時に発生
        /// </summary>
        public event EventHandler ACMouseLeave;
        /// <summary>
        /// ツリーのノード選択確定時に発生
        /// </summary>
        public event TreeViewEventHandler TreeNodeSelected;
        /// <summary>
        /// フォルダ名変更時に発生
        /// </summary>
        public event NodeNameChangingHandler FolderNameChanging;

        /// <summary>
        /// ターゲットノード
        /// </summary>
        /// <remarks>
        /// SelectedNodeとは別物なので注意！
        /// </remarks>
        public ACFolderTreeNode TargetNode
        {
            get
            {
                if (tv == null)
                    return null;

                return (ACFolderTreeNode)tv.TargetNode;
            }
            set
            {
                if (tv != null) tv.TargetNode = value;
            }
        }

        /// <summary>
        /// 現在のフォルダツリーで選択中のノードを返す
        /// </summary>
        public ACFolderTreeNode SelectedNode
        {
            get
            {
                return (ACFolderTreeNode)(tv.SelectedNode);
            }
        }

        /// <summary>
        /// 右クリックされたノード
        /// </summary>
        ACFolderTreeNode contextMenuNode = null;

        /// <summary>
        /// 右クリックされたノードの設定と確認
        /// </summary>
        /// <remarks>
        /// FolderTreeViewもACTreeViewも同じインスタンスを参照している
        /// </remarks>
        public ACFolderTreeNode ContextMenuNode
        {
            get
            {
                // Each read copies the field back into tv, so after the menu's Closed handler has
                // cleared tv.ContextMenuNode, reading this property restores tv's value from the
                // field.
                tv.ContextMenuNode = contextMenuNode;
                return contextMenuNode;
            }
            set
            {
                // Both copies are written so this control and ACTreeView agree on the node.
                contextMenuNode = value;
                tv.ContextMenuNode = value;
            }
        }

        /// <summary>
        /// フォルダツリー上の余白部分を右クリックした際に表示するコンテキストメニュー
        /// </summary>
        public ContextMenuStrip SpaceContextMenuStrip { get; set; }

        /// <summary>
        /// フォルダツリー上でノードを右クリックした際に表示するコンテキストメニュー
        /// </summary>
        ContextMenuStrip nodeContextMenuStrip;
        /// <summary>
        /// フォルダツリー上でノードを右クリックした際に表示するコンテキストメニュー
        /// </summary>
        public ContextMenuStrip NodeContextMenuStrip
        {
            get
            {
                return nodeContextMenuStrip;
            }
            set
            {
                //同じコンテキストメニューが設定された場合再設定はしない
                if (nodeContextMenuStrip != null && nodeContextMenuStrip.Equals(value))
                {
                    return;
                }

                // Unsubscribing from the previous menu before switching keeps
                // nodeContextMenuStrip_Closed attached to one menu only; assigning null just
                // detaches it.
                if (nodeContextMenuStrip != null)
                {
                    nodeContextMenuStrip.Closed -= nodeContextMenuStrip_Closed;
                }
                nodeContextMenuStrip = value;
                if (nodeContextMenuStrip != null)
                {
                    nodeContextMenuStrip.Closed += nodeContextMenuStrip_Closed;
                }
            }
        }

        /// <summary>
        /// フォルダノードに適応するコンテキストメニューが閉じられたか。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks>
        /// ContextMenuNode(ACTreeViewに常時保持されている)を初期化する
        /// </remarks>
        private void nodeContextMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            // Only the copy in tv is cleared; the contextMenuNode field keeps the node until the
            // next click or assignment.
            tv.ContextMenuNode = null;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FolderTreeView()
        {
            // InitializeComponent must run first because it creates tv, and every line below
            // dereferences tv.
            InitializeComponent();

            mainShell = new ShellFolder();

            // imgIdxMgr maps an icon key (path, index, flags) to a record of its iconList
            // position, so each distinct icon is extracted and added once; see GetIconImageIndex.
            imgIdxMgr = new ImgIdxRecList();
            iconList = new ImageList();
            // Node icons are 16x16 at 32-bit color, and GetIconImageIndex renders fallback bitmaps
            // at this same size.
            iconList.ImageSize = new Size(16, 16);
            iconList.ColorDepth = ColorDepth.Depth32Bit;
            iconList.TransparentColor = Color.Transparent;

            tv.ImageList = this.iconList;
            // These three events are how tv requests work from this control: repaint of one node,
            // synchronous child enumeration, and background subfolder probing.
            tv.NodeRefreshing += tv_NodeRefreshing;
            tv.SubNodeUpdating += tv_SubNodeUpdating;
            tv.SubNodesAsyncMaking += tv_SubNodesAsyncMaking;
            tv.MouseEnter += tv_MouseEnter;
            tv.MouseLeave += tv_MouseLeave;
            this.tv.NodeClick += this.tv_NodeClick;
            this.tv.AfterLabelEdit += this.tv_AfterLabelEdit;
            this.tv.WhiteSpaceClick += this.tv_WhiteSpaceClick;

            // Keeps the selected node highlighted while focus is elsewhere.
            tv.HideSelection = false;
        }

        /// <summary>
        /// リソースが使われていないときに UI コンポーネントが記述?クリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定します。破棄しない場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // The shell folder and the icons are released here, where every Dispose ends, also
            // when the hosting form disposes this control through the base type.
            if (disposing && mainShell != null)
                mainShell.Dispose();

            if (disposing && iconList != null)
            {
                for (int i = 0; i < iconList.Images.Count; i++)
                    iconList.Images[i].Dispose();
                iconList.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// リソースを解放する
        /// </summary>
        public new void Dispose()
        {
            // Component.Dispose() calls Dispose(true), so this method and the explicit IDisposable
            // implementation below both end in the override above.
            base.Dispose();
        }
        void IDisposable.Dispose()
        {
            // Routed through the public Dispose so that disposal through an IDisposable reference
            // follows the same path.
            Dispose();
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.tv = new AssistCollector.ACTreeView();
            this.SuspendLayout();
            // 
            // tv
            // 
            this.tv.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tv.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this.tv.Font = new System.Drawing.Font("メイリオ", 9F);
            this.tv.Location = new System.Drawing.Point(0, 0);
            this.tv.Name = "tv";
            this.tv.Size = new System.Drawing.Size(150, 150);
            this.tv.TabIndex = 0;
            // 
            // FolderTreeView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tv);
            this.Name = "FolderTree";
            this.Load += new System.EventHandler(this.FolderTree_Load);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// フォルダーツリーロード時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FolderTree_Load(object sender, EventArgs e)
        {
            //MyComputer相当の処理

            string special = Environment.GetFolderPath(Environment.SpecialFolder.System);
            // Two bitmaps are appended to the shared image list when the control loads; they get
            // no record in imgIdxMgr, so their positions are just the list count at Load time.
            Bitmap b = ACCom.ComFunc.GetAppIconImage(special, 257u);
            tv.ImageList.Images.Add(b);

            //Desktop相当の処理

            string desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            b = ACCom.ComFunc.GetAppIconImage(desktop, 257u);
            tv.ImageList.Images.Add(b);
        }

        /// <summary>
        /// サブノードを作成する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void tv_SubNodesAsyncMaking(object sender, SubNodeMakingEventArgs e)
        {
            // Hands the whole batch to asyncMakeSubNodes, which returns before the background
            // probe has finished.
            asyncMakeSubNodes(e.Nodes);
        }

        void tv_SubNodeUpdating(object sender, SubNodeMakingEventArgs e)
        {
            foreach (ACFolderTreeNode node in e.Nodes)
            {
                // With e.Always every node is re-enumerated; otherwise nodes already marked
                // IsCheckedSubNode by an earlier updateSubNode are skipped.
                if (e.Always || !node.IsCheckedSubNode)
                    updateSubNode(node);
            }
        }

        /// <summary>
        /// ノードのリフレッシュ
        /// </summary>
        /// <param name="nodes"></param>
        void tv_NodeRefreshing(object sender, TreeViewEventArgs e)
        {
            // The cast assumes every node in tv is an ACFolderTreeNode.
            RefreshNode((ACFolderTreeNode)e.Node);
        }

        void tv_MouseEnter(object sender, EventArgs e)
        {
            if (ACMouseEnter != null)
            {
                // Forwarded with tv as the sender, not this control.
                ACMouseEnter(sender, e);
            }
        }

        void tv_MouseLeave(object sender, EventArgs e)
        {
            if (ACMouseLeave != null)
            {
                ACMouseLeave(sender, e);
            }
        }

        /// <summary>
        /// ディレクトリツリーの初期化
        /// </summary>
        public void InitFolderTree(string nodePath)
        {
            // The shared shell's current folder is reset before the desktop item is fetched;
            // GetSubNode then reads names and attributes through this same mainShell.
            mainShell.SetCurrentFolder("");
            IntPtr pidl = mainShell.GetSpecialPidl(Win32.CSIDL.DESKTOP);
            ACFolderTreeNode root = GetSubNode(pidl);
            // Blanking NodeName lets the root match the empty first segment of a path that begins
            // with '|', as ConvFolderPathToNodeFullPath builds them; the empty InnerFolderPath is
            // the folder updateSubNode enumerates for the root.
            root.NodeName = "";
            root.InnerFolderPath = "";

            // Existing roots are removed one at a time from index 0 until none remain, so a repeat
            // call replaces the tree instead of adding a second root.
            if (0 < tv.Nodes.Count)
                while (0 < tv.Nodes.Count)
                    tv.Nodes.RemoveAt(0);

            tv.Nodes.Add(root);

            // The root's children are enumerated synchronously here, so NodeExpand can match the
            // second path segment without waiting for a background probe.
            updateSubNode(root);

            NodeExpand(nodePath);
        }

        /// <summary>
        /// 指定のフォルダーノードを開く
        /// </summary>
        /// <param name="folderPath"></param>
        public void OpenFolderNode(string folderPath)
        {
            // The wait cursor covers NodeExpand, which may re-enumerate folders through
            // UpdateUnderNode for every missing segment.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            string desktopNodePath;
            string nodePath = ConvFolderPathToNodeFullPath(folderPath, out desktopNodePath);
            // A folder under the desktop is opened through its desktop-relative node path; any
            // other folder goes through the path under the constant shell item.
            if (desktopNodePath != null)
                nodePath = desktopNodePath;
            NodeExpand(nodePath);

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }
        
        /// <summary>
        /// パスからFolderTree用のfullPathに変換する
        /// </summary>
        /// <param name="folderPath"></param>
        /// <returns></returns>
        public string ConvFolderPathToNodeFullPath(string folderPath, out string desktopNodePath)
        {
            // desktopNodePath stays null unless folderPath is the desktop folder itself or lies
            // below it. With desktop path X\Desktop, "X\Desktop" gives "", and "X\Desktop\A\B"
            // gives "|::X\Desktop\A|B", whose segments "", "::X\Desktop\A" and "B" match the root,
            // a root child, and that child's child.
            desktopNodePath = null;
            
            string desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            // The prefix test uses ordinal string equality, so a folderPath that differs from the
            // desktop path only in letter case is not treated as lying under the desktop.
            if (desktopPath.Length <= folderPath.Length &&
                desktopPath == folderPath.Substring(0, desktopPath.Length))
            {
                // The length check requires at least one character after the separator, so
                // "X\Desktop\" alone leaves desktopNodePath null; a path such as "X\DesktopOld"
                // fails the separator test and also leaves it null.
                if (desktopPath.Length == folderPath.Length)
                    desktopNodePath = "";
                else if (desktopPath.Length + 1 < folderPath.Length &&
                    System.IO.Path.DirectorySeparatorChar == folderPath[desktopPath.Length])
                    desktopNodePath = "|::" + desktopPath + System.IO.Path.DirectorySeparatorChar + folderPath.Substring(desktopPath.Length + 1).Replace(System.IO.Path.DirectorySeparatorChar, '|');
            }
            
            // The general form prefixes the constant shell item and turns every separator into
            // '|': "C:\Data\Sub" becomes "|::{...}|C:|Data|Sub", whose segments match the root
            // (""), the constant item, the drive node that makeNodeName names "C:", and so on
            // down.
            string nodePath = "|::{20D04FE0-3AEA-1069-A2D8-08002B30309D}|" + folderPath.Replace(System.IO.Path.DirectorySeparatorChar, '|');
            // A trailing separator, as in the drive root "C:\", would leave an empty last segment;
            // dropping the final '|' gives "...|C:" instead.
            if (nodePath[nodePath.Length - 1] == '|')
                return nodePath.Substring(0, nodePath.Length - 1);
            return nodePath;
        }
        
        /// <summary>
        /// ノードのリフレッシュ
        /// </summary>
        /// <param name="nodes"></param>
        public void RefreshNode(ACFolderTreeNode node)
        {
            // The accessor is fetched from ResMgr.ACFileMgr the first time a node lacks one, and
            // the node is then repainted.
            if (node.FolderNodeAcs == null)
                node.FolderNodeAcs = ResMgr.ACFileMgr.GetFolderNodeAccesor(node.InnerFolderPath);

            tv.Invalidate(node);
        }

        /// <summary>
        /// 指定ノード以下のリフレッシュ
        /// </summary>
        /// <param name="nodes"></param>
        public void RefreshUnderNode(ACFolderTreeNode node)
        {
            // A null node means the whole tree from the first root; when there are no roots, the
            // null is passed on to tv unchanged.
            if (node == null && tv.Nodes.Count > 0)
            {
                tv.RefreshUnderNode(tv.Nodes[0]);
                return;
            }
            tv.RefreshUnderNode(node);
        }

        /// <summary>
        /// ノードの強制アップデート
        /// </summary>
        /// <param name="nodes"></param>
        public void UpdateUnderNode(ACFolderTreeNode node)
        {
            // Null is handled as in RefreshUnderNode; NodeExpand relies on this call to
            // re-enumerate a parent whose child was not found.
            if (node == null && tv.Nodes.Count > 0)
            {
                tv.UpdateUnderNode(tv.Nodes[0]);
                return;
            }
            tv.UpdateUnderNode(node);
        }

        /// <summary>
        /// 全てのノードを折りたたむ
        /// </summary>
        public void NodeCloseAll()
        {
            tv.CollapseAll();
        }

        /// <summary>
        /// フルパスのノードを検索して、ツリーを展開する
        /// </summary>
        /// <param name="fullNodePath"></param>
        public void NodeExpand(string fullNodePath)
        {
            // preNode is the deepest node matched so far; it becomes the result when a later
            // segment cannot be found even after a refresh.
            ACFolderTreeNode preNode = null;
            ACFolderTreeNode treeNode = null;
            // Segments are compared with NodeName, not Text, after lowering both, so "c:" matches
            // a node named "C:". Each segment is looked up only among the children of the node
            // matched for the previous segment.
            string[] nodeNames = fullNodePath.Split('|');
            System.Collections.IEnumerable nodes = tv.Nodes;    //これIEnumerableで定義してしまうとForEachでキャストが必要になる...

            foreach (string fullNodeName in nodeNames)
            {
                treeNode = null;
                if (nodes == null)
                    break;

                // The loop variable casts each node, so a node of any other type in the collection
                // throws InvalidCastException.
                foreach (ACFolderTreeNode checkNode in nodes)
                {
                    if (fullNodeName.ToLower() == checkNode.NodeName.ToLower())
                    {
                        treeNode = checkNode;
                        break;
                    }
                }
                if (treeNode == null)
                {
                    // On a miss, the parent is re-enumerated once through UpdateUnderNode and its
                    // refreshed children are searched again; the first segment has no parent, so a
                    // miss there ends the walk with treeNode null.
                    if (preNode != null)
                    {
                        UpdateUnderNode(preNode);
                        nodes = preNode.Nodes;
                        foreach (ACFolderTreeNode checkNode in nodes)
                        {
                            if (fullNodeName.ToLower() == checkNode.NodeName.ToLower())
                            {
                                treeNode = checkNode;
                                break;
                            }
                        }
                    }

                    //アップデートしても存在しない場合は、親ノードを最大値とする
                    if (treeNode == null)
                    {
                        // Example: for "|::{...}|C:|Missing" the walk stops here on the "C:" node,
                        // which is then selected.
                        treeNode = preNode;
                        break;
                    }
                }

                if (!treeNode.IsExpanded && 0 < treeNode.Nodes.Count)    //未展開かつ子ノードを持つ
                    treeNode.Expand();
                nodes = treeNode.Nodes;
                preNode = treeNode;
            }

            // When nothing matched at all, an existing selection is kept; with no selection, the
            // first root is selected.
            if (treeNode != null)
            {
                tv.SelectedNode = treeNode;
            }
            else if (tv.SelectedNode == null && 0 < tv.Nodes.Count)
            {
                tv.SelectedNode = tv.Nodes[0];
            }
        }

        /// <summary>
        /// フォルダのサブノードを作成する
        /// </summary>
        /// <param name="parentNode"></param>
        private void updateSubNode(ACFolderTreeNode parentNode)
        {
            // Layout is suspended for the whole merge and resumed in finally, which also covers
            // the early return for the thumbnail folder and every error path.
            tv.SuspendLayout();
            
            try
            {
                // insertIndex counts the children confirmed so far, in enumeration order; children
                // before it are final, and children from it onward are candidates for reuse or
                // removal.
                int insertIndex = 0;
                // The thumbnail folder returns without enumerating and without setting
                // IsCheckedSubNode, so when e.Always is false it is offered again on every update
                // request.
                if (parentNode.InnerFolderPath == ResMgr.ACThumbnailFolderPath)   //サムネイルフォルダなら何もしない
                    return;

                // mainShell is shared state: this moves its current folder, and the names and
                // attributes below are read relative to that folder.
                mainShell.SetCurrentFolder(parentNode.InnerFolderPath);
                Win32.ESHCONTF grfFlags = Win32.ESHCONTF.SHCONTF_FOLDERS;
                if (ResMgr.Params.DispHiddenFolder)
                    grfFlags |= Win32.ESHCONTF.SHCONTF_INCLUDEHIDDEN;
                foreach (IntPtr pidl in mainShell.EnumPidl(grfFlags, 0))
                {
                    ACFolderTreeNode updNode = null;

                    string innerFolderPath = null;
                    string displayName = null;
                    Win32.ESFGAO folderAttr;
                    try
                    {
                        // The first attribute query asks only for the bits needed to reject
                        // streams and detect removable items before the parsing name is read.
                        folderAttr = (Win32.ESFGAO)mainShell.GetAttr(pidl, 
                            Win32.ESFGAO.SFGAO_FOLDER |
                            Win32.ESFGAO.SFGAO_REMOVABLE |
                            Win32.ESFGAO.SFGAO_STREAM);
                        if ((folderAttr & Win32.ESFGAO.SFGAO_STREAM) ==
                            Win32.ESFGAO.SFGAO_STREAM)  //ストリームは不採用
                            continue;

                        innerFolderPath = mainShell.GetDisplayNameFromPidl(pidl,
                            Win32.ESHGDN.SHGDN_FORPARSING);
                        // A removable item whose parsing name is under 4 characters, such as the
                        // drive root "E:\", keeps its first attributes plus FILESYSTEM and
                        // FILESYSANCESTOR instead of a second query. Every other item is queried
                        // again for the full set that clicks, renaming and the node itself rely
                        // on.
                        if ((folderAttr & Win32.ESFGAO.SFGAO_REMOVABLE) ==
                            Win32.ESFGAO.SFGAO_REMOVABLE && 
                            (4 > innerFolderPath.Length))   //リムーバブルドライブの場合は属性の再取得を行わない
                            folderAttr |= (Win32.ESFGAO.SFGAO_FILESYSTEM | Win32.ESFGAO.SFGAO_FILESYSANCESTOR);
                        else
                            folderAttr = (Win32.ESFGAO)mainShell.GetAttr(pidl,
                                Win32.ESFGAO.SFGAO_FILESYSTEM |
                                Win32.ESFGAO.SFGAO_FOLDER |
                                Win32.ESFGAO.SFGAO_FILESYSANCESTOR |
                                Win32.ESFGAO.SFGAO_REMOVABLE |
                                Win32.ESFGAO.SFGAO_STREAM |
                                Win32.ESFGAO.SFGAO_READONLY |
                                Win32.ESFGAO.SFGAO_CANDELETE |
                                Win32.ESFGAO.SFGAO_CANRENAME |
                                Win32.ESFGAO.SFGAO_CANMOVE);

                        // The name read with flags 0 becomes the node's Text, while
                        // innerFolderPath, the parsing name, is the key used to match existing
                        // nodes.
                        displayName = mainShell.GetDisplayNameFromPidl(pidl, 0);

                        // Only children from insertIndex onward are searched, so each existing
                        // node is reused at most once.
                        for (int i = insertIndex; i < parentNode.Nodes.Count; i++)
                        {
                            ACFolderTreeNode pn = (ACFolderTreeNode)parentNode.Nodes[i];
                            if (innerFolderPath == pn.InnerFolderPath)
                            {
                                updNode = pn;
                                break;
                            }
                        }
                        
                        if (updNode == null)    //既存のノードに見つからなければ、新規ノードを作成して挿入
                        {
                            updNode = GetSubNode(pidl, innerFolderPath, displayName, folderAttr, parentNode.InnerFolderPath, mainShell);
                            // New children are inserted at insertIndex, so the final order follows
                            // shell enumeration order.
                            parentNode.Nodes.Insert(insertIndex, updNode);
                        }
                        else
                        {
                            // Children lying between insertIndex and the match are no longer
                            // enumerated ahead of it and are removed. Example: with children
                            // [A,B,C] and enumeration A,C,D, A stays at 0, B is removed when C is
                            // found, and D is inserted at 2, giving [A,C,D].
                            while (updNode != parentNode.Nodes[insertIndex])
                                parentNode.Nodes.RemoveAt(insertIndex);

                            if (updNode.Text != displayName)
                                updNode.Text = displayName;
                            // Reused nodes get NodeName, attributes and accessor recomputed from
                            // the fresh attributes; makeNodeName may add READONLY to folderAttr
                            // through the ref before Attr is stored.
                            updNode.NodeName = makeNodeName(innerFolderPath, ref folderAttr, parentNode.InnerFolderPath);
                            updNode.Attr = folderAttr;
                            updNode.FolderNodeAcs = ResMgr.ACFileMgr.GetFolderNodeAccesor(innerFolderPath);
                        }

                        // Items skipped as streams, and items that fail in the catch below, do not
                        // advance insertIndex. An existing node for a failing item is therefore
                        // not confirmed and may be removed later in the loop or by the trim.
                        insertIndex++;
                    }
                    catch (Exception e)
                    {
                        // A failure for one item is logged and the loop continues with the next
                        // item.
                        ResMgr.ACLog.WriteException(e, ResMgr.Msgs.M00026);
                    }
                }

                // Whatever remains past insertIndex was not enumerated this time and is trimmed.
                while (insertIndex < parentNode.Nodes.Count)
                    parentNode.Nodes.RemoveAt(insertIndex);
                    
                // Set only after a complete pass; asyncMakeSubNodes and tv_SubNodeUpdating skip
                // nodes marked this way.
                parentNode.IsCheckedSubNode = true;
            }
            catch (System.IO.FileNotFoundException)
            {
                // On these failures the parent loses all its children, and IsCheckedSubNode keeps
                // its previous value.
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00097, parentNode.FolderPath));
                parentNode.Nodes.Clear();
            }
            catch (System.UnauthorizedAccessException)
            {
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00096, parentNode.FolderPath));
                parentNode.Nodes.Clear();
            }
            catch (Exception e)
            {
                ResMgr.ACLog.WriteException(e, ResMgr.Msgs.M00026);
                parentNode.Nodes.Clear();
            }
            finally
            {
                tv.ResumeLayout();
            }
        }

        /// <summary>
        /// 表示するフォルダ情報（要小分け対象）
        /// </summary>
        class SearchFolder
        {
            /// <summary>
            /// Carries a path to the background task and the probe result back to the UI
            /// continuation; because IsExistSubFolder starts false, an entry whose probe never ran
            /// reads as having no subfolders.
            /// </summary>
            public string InnerFolderPath { get; set; }
            public ACFolderTreeNode TreeNode { get; set; }
            public bool IsExistSubFolder { get; set; }
            public SearchFolder(string innerFolderPath, ACFolderTreeNode treeNode)
            {
                this.InnerFolderPath = innerFolderPath;
                this.TreeNode = treeNode;
                this.IsExistSubFolder = false;
            }
        }

        /// <summary>
        /// フォルダのサブノードを非同期で作成する
        /// </summary>
        /// <param name="parentNode"></param>
        private void asyncMakeSubNodes(System.Collections.IEnumerable parentNodes)
        {
            try
            {
                // Only nodes that still need a probe are collected.
                List<SearchFolder> paths = new List<SearchFolder>();

                foreach (ACFolderTreeNode parentNode in parentNodes)
                {
                    ACFolderTreeNode pn = parentNode;
                    if (pn.IsCheckedSubNode)
                        continue;

                    if (pn.InnerFolderPath == ResMgr.ACThumbnailFolderPath)   //サムネイルフォルダは無視
                        continue;

                    // Removable drive roots, whose parsing name is under 4 characters, are not
                    // probed. If such a node has no children it gets one child labelled "error!",
                    // so the node shows as expandable; it is not marked IsCheckedSubNode.
                    if ((pn.Attr & Win32.ESFGAO.SFGAO_REMOVABLE) ==
                        Win32.ESFGAO.SFGAO_REMOVABLE && 4 > pn.InnerFolderPath.Length)
                    {
                        if (parentNode.Nodes.Count == 0)
                        {
                            ACFolderTreeNode subNode = new ACFolderTreeNode("error!", "", Win32.ESFGAO.SFGAO_FOLDER);
                            parentNode.Nodes.Add(subNode);
                        }
                        continue;
                    }

                    paths.Add(new SearchFolder(pn.InnerFolderPath, pn));
                }

                if (paths.Count > 0)
                {
                    // The probe runs on a thread pool task with its own ShellFolder, disposed at
                    // the end of the batch, so mainShell's current folder is never moved from the
                    // background. The list ConvertAll returns is discarded; the call is used only
                    // to set IsExistSubFolder on the shared SearchFolder objects.
                    Task checkImpl = Task.Factory.StartNew(obj =>
                    {
                        using(ShellFolder localShell = new ShellFolder())
                        {
                            List<SearchFolder> p = (List<SearchFolder>)obj;
                            p.ConvertAll(sf =>
                                {
                                    sf.IsExistSubFolder = IsExistSubNode(sf.InnerFolderPath, localShell);
                                    return sf;
                                });
                        }
                    }, paths);
                    // The continuation receives the same list through AsyncState and is scheduled
                    // with ResMgr.UISyncContext. It also runs when the task faulted, in which case
                    // unprobed entries read as false.
                    checkImpl.ContinueWith(parentTask =>
                    {
                        List<SearchFolder> parentPaths = (List<SearchFolder>)parentTask.AsyncState;

                        List<SearchFolder> addList = new List<SearchFolder>();
                        List<SearchFolder> rmvList = new List<SearchFolder>();
                        foreach (SearchFolder path in parentPaths)
                        {
                            // Only mismatches change the tree: a folder with subfolders but no
                            // children gets one "error!" child, and a folder without subfolders
                            // but with children is cleared. Nodes are not marked IsCheckedSubNode
                            // here.
                            if (path.IsExistSubFolder)
                            {
                                if (path.TreeNode.Nodes.Count == 0)
                                    addList.Add(path);
                            }
                            else
                            {
                                if (path.TreeNode.Nodes.Count > 0)
                                    rmvList.Add(path);
                            }
                        }

                        if (addList.Count > 0 || rmvList.Count > 0)
                        {
                            // All additions and removals happen inside one
                            // SuspendLayout/ResumeLayout pair, and layout is touched only when at
                            // least one change exists.
                            tv.SuspendLayout();

                            foreach (SearchFolder path in addList)
                            {
                                ACFolderTreeNode subNode = new ACFolderTreeNode("error!", "", Win32.ESFGAO.SFGAO_FOLDER);
                                path.TreeNode.Nodes.Add(subNode);
                            }

                            foreach (SearchFolder path in rmvList)
                            {
                                path.TreeNode.Nodes.Clear();
                            }

                            tv.ResumeLayout();
                        }
                    }, ResMgr.UISyncContext);
                    //結果はまとめて受け取り、UIを更新するのは1回にするようにしました。
                }
            }
            catch (Exception e)
            {
                // Only the synchronous part is covered; exceptions thrown inside the task or the
                // continuation do not reach this handler.
                ResMgr.ACLog.WriteException(e, ResMgr.Msgs.M00026);
            }
        }

        /// <summary>
        /// 配下のノードの有無を確認
        /// 処理自体はMakeSubNodesと同じ
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        /// <remarks>
        /// shellFolderの共有は排他を制御してないので危険
        /// </remarks>
        private bool IsExistSubNode(string parentInnerFolderPath, ShellFolder localShell)
        {
            try
            {
                // Uses the same folder flags as updateSubNode, so hidden folders count as
                // subfolders only when DispHiddenFolder is set.
                localShell.SetCurrentFolder(parentInnerFolderPath);
                Win32.ESHCONTF grfFlags = Win32.ESHCONTF.SHCONTF_FOLDERS;
                if (ResMgr.Params.DispHiddenFolder)
                    grfFlags |= Win32.ESHCONTF.SHCONTF_INCLUDEHIDDEN;
                // Enumeration stops at the first item that is not a stream, so the cost does not
                // grow with the size of the folder.
                foreach (IntPtr pidl in localShell.EnumPidl(grfFlags, 0))
                {
                    Win32.ESFGAO folderAttr = (Win32.ESFGAO)localShell.GetAttr(pidl,
                        Win32.ESFGAO.SFGAO_FOLDER |
                        Win32.ESFGAO.SFGAO_STREAM);
                    if ((folderAttr & Win32.ESFGAO.SFGAO_STREAM) !=
                        Win32.ESFGAO.SFGAO_STREAM)  //ストリーム以外
                        return true;
                }
            }
            catch
            {
                // Any failure, such as an inaccessible folder, is reported as having no
                // subfolders, which makes the continuation clear that node's children.
                return false;
            }

            return false;
        }

        /// <summary>
        /// 指定文字列のノードを持つツリーノードを返す
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        /// <remarks>
        /// フォルダ名とInnerFolderPath違う場合は、一致見つからない
        /// </remarks>
        public ACFolderTreeNode GetTreeNode(string nodeFullPath)
        {
            // Walks the same segments as NodeExpand, but only reads the tree: there is no refresh
            // and no expansion, and any missing segment returns null. An empty string yields the
            // single segment "" and so returns the root.
            ACFolderTreeNode treeNode = null;
            string[] nodeNames = nodeFullPath.Split('|');
            TreeNodeCollection nodes = (TreeNodeCollection)tv.Nodes;

            foreach (string fullNodeName in nodeNames)
            {
                treeNode = null;
                if (nodes == null)
                    break;

                foreach (ACFolderTreeNode checkNode in nodes)
                {
                    if (fullNodeName.ToLower() == checkNode.NodeName.ToLower())
                    {
                        treeNode = checkNode;
                        break;
                    }
                }
                if (treeNode == null)
                    return null;

                nodes = treeNode.Nodes;
            }

            return treeNode;
        }

        /// <summary>
        /// ツリー上の余白部分（空白部分）をクリックした際の動作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tv_WhiteSpaceClick(object sender, MouseEventArgs e)
        {
            // Only a right click on empty space, with a menu assigned, shows
            // SpaceContextMenuStrip, at the click point in tv coordinates.
            if (e.Button == MouseButtons.Right && SpaceContextMenuStrip != null)
            {
                SpaceContextMenuStrip.Show(tv, e.X, e.Y);
            }
        }

        /// <summary>
        /// ノードクリック時の動作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tv_NodeClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Every click, left or right, first clears the recorded context node in both places.
            tv.ContextMenuNode = null;
            contextMenuNode = null;

            ACFolderTreeNode innNode = (ACFolderTreeNode)e.Node;
            if (e.Button == MouseButtons.Left)
            {
                Win32.ESFGAO fa = Win32.ESFGAO.SFGAO_FILESYSTEM;
                // Only nodes with the FILESYSTEM bit are checked against the disk; nodes without
                // it go straight to TreeNodeSelected.
                if ((innNode.Attr & fa) != 0 && !System.IO.Directory.Exists(innNode.FolderPath))
                {
                    System.Windows.Forms.MessageBox.Show(this,
                        string.Format(ResMgr.Msgs.M0000B, innNode.FolderPath),
                        ResMgr.ACAplName,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);

                    //フォルダ移動の失敗はフォルダ取得の失敗が考えられる為、
                    //呼び出し前の親ノードのIsCheckedSubNodeがtrueであることを考えリフレッシュ行った後で、1階層上に戻って再度取得をかける
                    ACFolderTreeNode parentNode = innNode.Parent;
                    if (parentNode != null)
                    {
                        // The parent is re-enumerated and selected, and TreeNodeSelected is not
                        // raised for the folder that no longer exists.
                        UpdateUnderNode(parentNode);
                        tv.SelectedNode = parentNode;
                    }

                    //タブ表示変更処理へ派生する為フロー中断
                    return;
                }
                else
                {
                    if (TreeNodeSelected != null)
                        TreeNodeSelected(this, new TreeViewEventArgs(e.Node));
                }
            }
            else if (e.Button == MouseButtons.Right && nodeContextMenuStrip != null)
            { 
                // The node is recorded in both places before the menu opens, so menu handlers can
                // read ContextMenuNode; nodeContextMenuStrip_Closed clears tv's copy afterwards.
                tv.ContextMenuNode = innNode;
                contextMenuNode = innNode;
                nodeContextMenuStrip.Show(tv, e.X, e.Y);
            }
        }

        /// <summary>
        /// ラベル編集後の動作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tv_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // Edits are processed only while LabelEdit is on, which EditNodeText sets; switching
            // it off at once means each EditNodeText call allows a single edit.
            if (!tv.LabelEdit)
                return;

            tv.LabelEdit = false;
            // A null Label means the text was not changed, and the node is left alone; an empty
            // Label cancels the edit.
            if (e.Label != null)
            {
                if (0 < e.Label.Length)
                {
                    if (FolderNameChanging != null)
                    {
                        // Subscribers receive the node and the new text and decide through
                        // EditCancel, and that one flag both cancels the edit event and ends the
                        // node's edit mode. Without a subscriber, the new label is accepted.
                        NodeNameChangedEventArgs x = new NodeNameChangedEventArgs(e.Node, e.Label);
                        FolderNameChanging(this.tv, x);
                        e.CancelEdit = x.EditCancel;
                        e.Node.EndEdit(x.EditCancel);
                    }
                    else
                    {
                        e.Node.EndEdit(false);
                    }
                }
                else
                {
                    e.CancelEdit = true;
                    e.Node.EndEdit(true);
                }
            }
            // Cleared on every path once LabelEdit was on, including the unchanged-label case.
            tv.EditTextNode = null;
        }

        /// <summary>
        /// ノードのフォルダ名変更モードへ移行
        /// </summary>
        /// <param name="node"></param>
        public void EditNodeText(ACFolderTreeNode node)
        {
            // Editing starts only when the node's attributes include CANRENAME.
            if ((node.Attr & Win32.ESFGAO.SFGAO_CANRENAME) ==
                Win32.ESFGAO.SFGAO_CANRENAME)
            {
                tv.LabelEdit = true;
                tv.EditTextNode = node;
                node.BeginEdit();
            }
        }

        /// <summary>
        /// サブノードを返す
        /// </summary>
        /// <param name="pidl"></param>
        /// <returns></returns>
        private ACFolderTreeNode GetSubNode(IntPtr pidl)
        {
            // This form reads both names and a small attribute set through mainShell and passes ""
            // as the parent path; InitFolderTree uses it for the desktop root.
            string innerFolderPath = mainShell.GetDisplayNameFromPidl(pidl, 
                Win32.ESHGDN.SHGDN_FORPARSING);
            string displayName = mainShell.GetDisplayNameFromPidl(pidl, 
                Win32.ESHGDN.SHGDN_NORMAL);
            Win32.ESFGAO folderAttr = (Win32.ESFGAO)mainShell.GetAttr(pidl, 
                Win32.ESFGAO.SFGAO_FOLDER | 
                Win32.ESFGAO.SFGAO_STREAM);

            return GetSubNode(pidl, innerFolderPath, displayName, folderAttr, "", mainShell);
        }

        /// <summary>
        /// サブノードを返す
        /// </summary>
        /// <param name="pidl"></param>
        /// <param name="innerFolderPath"></param>
        /// <param name="displayName"></param>
        /// <param name="folderAttr"></param>
        /// <param name="parentInnerFolderPath"></param>
        /// <returns></returns>
        private ACFolderTreeNode GetSubNode(IntPtr pidl, 
            string innerFolderPath, string displayName, Win32.ESFGAO folderAttr, 
            string parentInnerFolderPath, ShellFolder shellFolder)
        {
            // imageIndex stays -1 when any step of the icon lookup throws, because the catch below
            // swallows the error; the node is still built in finally.
            int imageIndex = -1;

            ACFolderTreeNode subNode = null;
            try
            {
                try
                {
                    //アイコン取得
                    //特定のフォルダ以下ではIExtractIconでアイコンを取り出せない
                    //→取り出せない場合はパスを取得してアイコンを取得する
                    Win32Wrapper.Win32.IExtractIcon extractIcon;
                    try
                    {
                        // A failing GetIID is handled the same way as a missing IExtractIcon.
                        extractIcon = (Win32.IExtractIcon)shellFolder.GetIID(pidl, ShellFolder.IIDExtractIcon);
                    }
                    catch
                    {
                        extractIcon = null;
                    }
                    if (extractIcon != null)
                    {
                        string iconPath;
                        int iconIndex;
                        uint iconFlg;
                        bool ret = shellFolder.GetIconLocation(extractIcon, false, out iconPath, out iconIndex, out iconFlg);
                        // When no icon location is returned, the item's parsing name with index 0
                        // and flags 0 becomes the lookup key instead.
                        if (!ret)
                        {
                            iconPath = shellFolder.GetDisplayNameFromPidl(pidl, 
                                Win32.ESHGDN.SHGDN_FORPARSING);
                            iconIndex = 0;
                            iconFlg = 0;
                        }
                        
                        imageIndex = GetIconImageIndex(extractIcon, iconPath, iconIndex, iconFlg);
                    }
                    else
                    {
                        // Without IExtractIcon, the icon is keyed by the parsing name with index 0
                        // and flags 0.
                        string iconPath = shellFolder.GetDisplayNameFromPidl(pidl,
                            Win32.ESHGDN.SHGDN_FORPARSING);
                        imageIndex = GetIconImageIndex(null, iconPath, 0, 0);
                    }
                }
                catch (Exception)
                {
                }
            }
            finally
            {
                // makeNodeName may add READONLY to folderAttr through the ref, and the node is
                // created with that adjusted value; one index serves as both the image and the
                // selected image.
                string nodeName = makeNodeName(innerFolderPath, ref folderAttr, parentInnerFolderPath);
                subNode = new ACFolderTreeNode(displayName, imageIndex, imageIndex, nodeName, innerFolderPath, folderAttr);
                subNode.FolderNodeAcs = ResMgr.ACFileMgr.GetFolderNodeAccesor(innerFolderPath);
            }
            return subNode;
        }

        /// <summary>
        /// ノード名を作成して返す
        /// </summary>
        /// <param name="innerFolderPath"></param>
        /// <param name="folderAttr"></param>
        /// <param name="parentInnerFolderPath"></param>
        /// <returns></returns>
        private string makeNodeName(string innerFolderPath, 
            ref Win32.ESFGAO folderAttr, string parentInnerFolderPath)
        {
            // A drive root directly under the constant shell item, such as "C:\", is named "C:"
            // and marked READONLY; this is the form ConvFolderPathToNodeFullPath produces for
            // drive segments.
            if (parentInnerFolderPath == ID20D04FE0_3AEA_1069_A2D8_08002B30309D
                && 3 == innerFolderPath.Length
                && ':' == innerFolderPath[1]
                && '\\' == innerFolderPath[2])
            {
                folderAttr |= Win32.ESFGAO.SFGAO_READONLY;
                return innerFolderPath.Substring(0, 2);
            }
            
            // Items with the STORAGE bit are named by their last path component, so "C:\Data\Sub"
            // gives "Sub".
            if ((folderAttr & Win32.ESFGAO.SFGAO_STORAGE) == Win32.ESFGAO.SFGAO_STORAGE)
            {
                return System.IO.Path.GetFileName(innerFolderPath);
            }
            
            // Otherwise the whole parsing name becomes the NodeName, prefixed with "::" unless it
            // already starts with ':'. For example, "X\Desktop\A" becomes "::X\Desktop\A", which
            // matches the desktop-relative segment from ConvFolderPathToNodeFullPath; an empty
            // innerFolderPath throws here.
            if (':' == innerFolderPath[0])
                return innerFolderPath;
            return "::" + innerFolderPath;
        }

        /// <summary>
        /// ImageListに対し、使用するイメージのインデックス値を返す
        /// </summary>
        /// <param name="iconPath"></param>
        /// <param name="iconIndex"></param>
        /// <param name="iconRegFlag"></param>
        /// <returns></returns>
        private int GetIconImageIndex(Win32.IExtractIcon extractIcon, string iconPath, int iconIndex, uint iconRegFlag)
        {
            // IndexOf and Add work with positions in imgIdxMgr, not in iconList; a record's
            // ImgIndex gives its iconList index.
            int imageIndex = imgIdxMgr.IndexOf(iconPath, iconIndex, iconRegFlag);
            if (imageIndex < 0)
            {
                // mainShell.ExtractIcon is tried first; the fallback renders the path's icon at
                // the list's size on tv's background color.
                System.Drawing.Bitmap img = mainShell.ExtractIcon(extractIcon, iconPath, iconIndex, iconRegFlag);
                if (img == null)
                {
                    img = ACCom.ComFunc.GetIconBitmap(iconPath, iconList.ImageSize.Width, iconList.ImageSize.Height, tv.BackColor);
                    if (img == null)
                    {
                        // When both fail, 0 is returned and no record is made, so the next request
                        // with the same key tries extraction again, and the node shows the first
                        // image in the list.
                        return 0;
                    }
                }

                iconList.Images.Add(img);

                // The new image is the last one in iconList, so its index is Count - 1 at this
                // moment.
                ImgIdxRec imgIdx = new ImgIdxRec(iconList.Images.Count - 1, iconPath, iconIndex, iconRegFlag);
                imageIndex = imgIdxMgr.Add(imgIdx);
            }

            return imgIdxMgr[imageIndex].ImgIndex;
        }
    }

}
