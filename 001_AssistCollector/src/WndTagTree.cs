/*
 * Shows one tag tree in a dockable window and turns the user's edits into commands. The
 * constructor looks up the tree by its identifier, and the Load handler builds the view and
 * subscribes to tag and file events; FormClosed drops those subscriptions again. Menu, rename and
 * drag-drop handlers build command objects and run them with ResMgr.ACFileSys.Exec, and TagChanged
 * events for this tree then refresh the view or close the window. Copy and Move put the tree
 * identifier, the action and the tag path on the clipboard for a later Paste. With SHARE_WARE
 * defined, the New and Copy tree handlers go through their methods marked
 * Conditional("SHARE_WARE").
 */
#define SHARE_WARE

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;

using ACCom;
using Win32Wrapper;

namespace AssistCollector
{
    // タグツリーウィンドウ
    public class WndTagTree : ACDockPanel
    {
        ////////////////////////////////////////////////////////////////////
        //
        // コントロール
        //
        ////////////////////////////////////////////////////////////////////
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Every node menu handler reads tvTag.ContextMenuNode as the node it acts on and sets it
        /// back to null at the end of its try block.
        /// </summary>
        private TagTreeView tvTag;
        /// <summary>
        /// Menu shown for a node; contextMenuStrip_ContextMenuOpening enables its items for a root
        /// or non-root node each time it opens.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem tsmiUpdate;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem tsmiRename;
        private System.Windows.Forms.ToolStripMenuItem tsmiCreate;
        private System.Windows.Forms.ToolStripMenuItem tsmiDelete;
        private System.Windows.Forms.ToolStripMenuItem tsmiOpenWnd;
        /// <summary>
        /// Menu for the tree as a whole; its Opening handler enables tree deletion only when more
        /// than one tree exists.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip cmsTagTree;
        private System.Windows.Forms.ToolStripMenuItem tsmiTreeNew;
        private System.Windows.Forms.ToolStripMenuItem tsmiTreeChg;
        private System.Windows.Forms.ToolStripMenuItem tsmiTreeDel;
        private System.Windows.Forms.ToolStripMenuItem tsmiMove;
        private System.Windows.Forms.ToolStripMenuItem tsmiPaste;
        private System.Windows.Forms.ToolStripMenuItem tsmiTreeCopy;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem tsmiCopy;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem tsmiExpandAll;
        private System.Windows.Forms.ToolStripMenuItem tsmiCloseAll;
        private System.Windows.Forms.ToolStripMenuItem tsmiSearchTag;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;

        ////////////////////////////////////////////////////////////////////
        //
        // データメンバ
        //
        ////////////////////////////////////////////////////////////////////
        private long tagTreeIdentifier = 0L;
        /// <summary>
        /// Model of the shown tree, fetched once in the constructor; the name checks in rename and
        /// paste and the tree-level commands use this instance.
        /// </summary>
        private TagTree tagTree = null;
        /// <summary>
        /// Path of the node to open first; it is read only by the Load handler when the tree view
        /// is built.
        /// </summary>
        private string[] initTagArray = null;

        ////////////////////////////////////////////////////////////////////
        //
        // イベント
        //
        ////////////////////////////////////////////////////////////////////
        public event EventHandler ACMouseEnter;
        /// <summary>
        /// ACMouseEnter and ACMouseLeave re-raise the tree view's mouse hooks to subscribers of
        /// this window, passing the tree view's sender on unchanged.
        /// </summary>
        public event EventHandler ACMouseLeave;

        ////////////////////////////////////////////////////////////////////
        //
        // プロパティ
        //
        ////////////////////////////////////////////////////////////////////

        // タグツリーの識別ＩＤ
        public long TagTreeIdentifier
        {
            get
            {
                return this.tagTreeIdentifier;
            }
        }

        ////////////////////////////////////////////////////////////////////
        //
        // コンストラクタ
        //
        ////////////////////////////////////////////////////////////////////
        public WndTagTree(long tagTreeIdentifier, string[] tagArray)
        {
            // The controls must exist before the handlers and menu texts below are attached to
            // them.
            this.InitializeComponent();

            this.tagTreeIdentifier = tagTreeIdentifier;
            // The identifier must name an existing tree: its Name is read a few lines below, so a
            // missing tree makes the constructor throw.
            this.tagTree = ResMgr.TagTreeList.GetTagTree(tagTreeIdentifier);
            this.initTagArray = tagArray;

            this.Icon = ResMgr.TagIcon16;
            this.Text = ResMgr.Msgs.M01600;
            // The tab shows the tree's name; a TagChanged event with the Change action reapplies
            // it after a rename.
            this.TabText = this.tagTree.Name;

            // マウスフック登録
            this.tvTag.ACMouseEnter += new EventHandler(tvTag_ACMouseEnter);
            this.tvTag.ACMouseLeave += new EventHandler(tvTag_ACMouseLeave);

            // ツリー初期化
            this.tvTag.TreeNodeSelected += new TreeViewEventHandler(tvTag_TreeNodeSelected);
            // TagNameChanging validates and commits label edits, NodeDragDrop adds dragged tags as
            // children, and AfterExpand may search for missing tags when that option is on.
            this.tvTag.TagNameChanging += new NodeNameChangingHandler(tvTag_TagNameChanging);
            this.tvTag.NodeDragDrop += new DragDropTreeViewHandler(tvTag_NodeDragDrop);
            this.tvTag.AfterExpand += new TreeViewEventHandler(tvTag_AfterExpand);

            // メニュー
            this.tsmiUpdate.Text = ResMgr.Msgs.M01601;
            // Menu texts come from the message resources and replace the placeholder texts set in
            // InitializeComponent.
            this.tsmiOpenWnd.Text = ResMgr.Msgs.M01606;
            this.tsmiRename.Text = ResMgr.Msgs.M01603;
            this.tsmiCreate.Text = ResMgr.Msgs.M01602;
            this.tsmiDelete.Text = ResMgr.Msgs.M01604;
            this.tsmiCopy.Text = ResMgr.Msgs.M0160E;
            this.tsmiMove.Text = ResMgr.Msgs.M0160B;
            this.tsmiPaste.Text = ResMgr.Msgs.M0160C;
            this.tsmiSearchTag.Text = ResMgr.Msgs.M01610;
            this.tsmiTreeNew.Text = ResMgr.Msgs.M01607;
            this.tsmiTreeChg.Text = ResMgr.Msgs.M01608;
            this.tsmiTreeDel.Text = ResMgr.Msgs.M01609;
            this.tsmiTreeCopy.Text = ResMgr.Msgs.M0160D;
            this.tsmiExpandAll.Text = ResMgr.Msgs.M0200C;
            this.tsmiCloseAll.Text = ResMgr.Msgs.M0200D;
        }

        // 使用中のリソースをすべてクリーンアップ
        protected override void Dispose(bool disposing)
        {
            // Both context menus were created with components as their container, so disposing it
            // also releases them.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        // コントロール初期化
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tvTag = new TagTreeView();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiUpdate = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiOpenWnd = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiSearchTag = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiRename = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCreate = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiMove = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsTagTree = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiExpandAll = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCloseAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiTreeChg = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiTreeNew = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiTreeCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiTreeDel = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip.SuspendLayout();
            this.cmsTagTree.SuspendLayout();
            this.SuspendLayout();
            // 
            // tvTag
            // 
            this.tvTag.ContextMenuNode = null;
            this.tvTag.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvTag.Location = new System.Drawing.Point(0, 0);
            this.tvTag.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tvTag.Name = "tvTag";
            this.tvTag.NodeContextMenuStrip = null;
            this.tvTag.SelectedNode = null;
            this.tvTag.Size = new System.Drawing.Size(331, 393);
            this.tvTag.SpaceContextMenuStrip = null;
            this.tvTag.TabIndex = 0;
            this.tvTag.TargetNode = null;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiUpdate,
            this.tsmiOpenWnd,
            this.toolStripMenuItem1,
            this.tsmiSearchTag,
            this.toolStripMenuItem5,
            this.tsmiRename,
            this.tsmiCreate,
            this.toolStripMenuItem3,
            this.tsmiCopy,
            this.tsmiMove,
            this.tsmiPaste,
            this.toolStripMenuItem2,
            this.tsmiDelete});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(153, 248);
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_ContextMenuOpening);
            // 
            // tsmiUpdate
            // 
            this.tsmiUpdate.Name = "tsmiUpdate";
            this.tsmiUpdate.Size = new System.Drawing.Size(152, 22);
            this.tsmiUpdate.Text = "Update";
            this.tsmiUpdate.Click += new System.EventHandler(this.tsmiUpdate_Click);
            // 
            // tsmiOpenWnd
            // 
            this.tsmiOpenWnd.Name = "tsmiOpenWnd";
            this.tsmiOpenWnd.Size = new System.Drawing.Size(152, 22);
            this.tsmiOpenWnd.Text = "OpenWnd";
            this.tsmiOpenWnd.Click += new System.EventHandler(this.tsmiOpenWnd_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(149, 6);
            // 
            // tsmiSearchTag
            // 
            this.tsmiSearchTag.Name = "tsmiSearchTag";
            this.tsmiSearchTag.Size = new System.Drawing.Size(152, 22);
            this.tsmiSearchTag.Text = "SearchTag";
            this.tsmiSearchTag.Click += new System.EventHandler(this.tsmiSearchTag_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(149, 6);
            // 
            // tsmiRename
            // 
            this.tsmiRename.Name = "tsmiRename";
            this.tsmiRename.Size = new System.Drawing.Size(152, 22);
            this.tsmiRename.Text = "Rename";
            this.tsmiRename.Click += new System.EventHandler(this.tsmiRename_Click);
            // 
            // tsmiCreate
            // 
            this.tsmiCreate.Name = "tsmiCreate";
            this.tsmiCreate.Size = new System.Drawing.Size(152, 22);
            this.tsmiCreate.Text = "Create";
            this.tsmiCreate.Click += new System.EventHandler(this.tsmiCreate_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(149, 6);
            // 
            // tsmiCopy
            // 
            this.tsmiCopy.Name = "tsmiCopy";
            this.tsmiCopy.Size = new System.Drawing.Size(152, 22);
            this.tsmiCopy.Text = "Copy";
            this.tsmiCopy.Click += new System.EventHandler(this.tsmiCopy_Click);
            // 
            // tsmiMove
            // 
            this.tsmiMove.Name = "tsmiMove";
            this.tsmiMove.Size = new System.Drawing.Size(152, 22);
            this.tsmiMove.Text = "Move";
            this.tsmiMove.Click += new System.EventHandler(this.tsmiMove_Click);
            // 
            // tsmiPaste
            // 
            this.tsmiPaste.Name = "tsmiPaste";
            this.tsmiPaste.Size = new System.Drawing.Size(152, 22);
            this.tsmiPaste.Text = "Paste";
            this.tsmiPaste.Click += new System.EventHandler(this.tsmiPaste_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(149, 6);
            // 
            // tsmiDelete
            // 
            this.tsmiDelete.Name = "tsmiDelete";
            this.tsmiDelete.Size = new System.Drawing.Size(152, 22);
            this.tsmiDelete.Text = "Delete";
            this.tsmiDelete.Click += new System.EventHandler(this.tsmiDelete_Click);
            // 
            // cmsTagTree
            // 
            this.cmsTagTree.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiExpandAll,
            this.tsmiCloseAll,
            this.toolStripMenuItem4,
            this.tsmiTreeChg,
            this.tsmiTreeNew,
            this.tsmiTreeCopy,
            this.tsmiTreeDel});
            this.cmsTagTree.Name = "cmsTagTree";
            this.cmsTagTree.Size = new System.Drawing.Size(133, 142);
            this.cmsTagTree.Opening += new System.ComponentModel.CancelEventHandler(this.cmsTagTree_Opening);
            // 
            // tsmiExpandAll
            // 
            this.tsmiExpandAll.Name = "tsmiExpandAll";
            this.tsmiExpandAll.Size = new System.Drawing.Size(132, 22);
            this.tsmiExpandAll.Text = "ExpandAll";
            this.tsmiExpandAll.Click += new System.EventHandler(this.tsmiExpandAll_Click);
            // 
            // tsmiCloseAll
            // 
            this.tsmiCloseAll.Name = "tsmiCloseAll";
            this.tsmiCloseAll.Size = new System.Drawing.Size(132, 22);
            this.tsmiCloseAll.Text = "CloseAll";
            this.tsmiCloseAll.Click += new System.EventHandler(this.tsmiCloseAll_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(129, 6);
            // 
            // tsmiTreeChg
            // 
            this.tsmiTreeChg.Name = "tsmiTreeChg";
            this.tsmiTreeChg.Size = new System.Drawing.Size(132, 22);
            this.tsmiTreeChg.Text = "Chg";
            this.tsmiTreeChg.Click += new System.EventHandler(this.tsmiTreeChg_Click);
            // 
            // tsmiTreeNew
            // 
            this.tsmiTreeNew.Name = "tsmiTreeNew";
            this.tsmiTreeNew.Size = new System.Drawing.Size(132, 22);
            this.tsmiTreeNew.Text = "New";
            this.tsmiTreeNew.Click += new System.EventHandler(this.tsmiTreeNew_Click);
            // 
            // tsmiTreeCopy
            // 
            this.tsmiTreeCopy.Name = "tsmiTreeCopy";
            this.tsmiTreeCopy.Size = new System.Drawing.Size(132, 22);
            this.tsmiTreeCopy.Text = "Copy";
            this.tsmiTreeCopy.Click += new System.EventHandler(this.tsmiTreeCopy_Click);
            // 
            // tsmiTreeDel
            // 
            this.tsmiTreeDel.Name = "tsmiTreeDel";
            this.tsmiTreeDel.Size = new System.Drawing.Size(132, 22);
            this.tsmiTreeDel.Text = "Del";
            this.tsmiTreeDel.Click += new System.EventHandler(this.tsmiTreeDel_Click);
            // 
            // WndTagTree
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(331, 393);
            this.Controls.Add(this.tvTag);
            this.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "WndTagTree";
            this.Text = "WndTagTree";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WndTagTree_FormClosed);
            this.Load += new System.EventHandler(this.WndTagTree_Load);
            this.contextMenuStrip.ResumeLayout(false);
            this.cmsTagTree.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        // ウィンドウ情報
        public override ACWndInfo GetACWndInfo(int wndId)
        {
            // The base result is discarded; the returned info carries this window's type, the tree
            // identifier and the selected path, the same pair of values the constructor takes.
            base.GetACWndInfo(wndId);

            // With no selection the path is empty, the same value the root node reports.
            string[] tagArray = (this.tvTag.SelectedNode != null ? this.tvTag.SelectedNode.TagArray : new string[0]);

            ACWndInfo acWndInfo = new ACWndInfo(typeof(WndTagTree), this.tagTreeIdentifier, tagArray);
            return acWndInfo;
        }

        // ノードを表示
        public void OpenTagNode(string[] tagArray)
        {
            this.tvTag.OpenTagNode(tagArray);
        }

        // ロード処理
        private void WndTagTree_Load(object sender, EventArgs e)
        {
            // ノードのコンテキストメニューを設定
            this.tvTag.NodeContextMenuStrip = this.contextMenuStrip;

            // 余白のコンテキストメニューを設定
            this.tvTag.SpaceContextMenuStrip = this.cmsTagTree;

            // ツリー初期化
            this.tvTag.InitTagTree(this.tagTree, this.initTagArray);

            // ファイル変更イベントに登録
            ResMgr.ACFileMgr.RegistACFileChangeEvent(new ACFileChangedEvent(this.ACFileChanged));

            // タグ変更イベントに登録
            ResMgr.ACFileSys.TagChanged += new ACTagChangedEvent(this.ACFileSys_TagChanged);
        }

        // フォームクローズ処理
        private void WndTagTree_FormClosed(object sender, FormClosedEventArgs e)
        {
            // タグ変更イベント解除
            ResMgr.ACFileSys.TagChanged -= new ACTagChangedEvent(this.ACFileSys_TagChanged);

            // ファイル変更イベント解除
            ResMgr.ACFileMgr.UnRegistACFileChangeEvent(new ACFileChangedEvent(this.ACFileChanged));
        }

        // タグ変更イベント
        private void ACFileSys_TagChanged(object sender, ACTagChangedEventArgs e)
        {
            // Each tree window subscribes to the shared TagChanged event, so events for other
            // trees are dropped here.
            if (e.Identifier != this.tagTreeIdentifier)
            {
                return;
            }

            // Removing the tree closes its window. FormClosed then unsubscribes from both events.
            // The event comes while the command's progress dialog is modal, when Mono ignores
            // Close, so the window closes once the command has ended.
            if (e.Action == ACParentAction.Remove)
            {
                // 削除
                ResMgr.ACFileSys.ExecutedCommand += new EventHandler(this.ACFileSys_ExecutedCommand);
            }
            else if (e.Action == ACParentAction.Change)
            {
                // タグ名の変更
                this.TabText = this.tagTree.Name;

                // タグをリストから変更
                List<string> tagArray = new List<string>(e.TagArray);
                // The parent of the changed tag is refreshed, because a rename or add changes its
                // list of children. Example: TagArray {"a","b","c"} refreshes node a/b, and {"a"}
                // looks up the empty path. An empty TagArray only updates the tab text above.
                if (0 < tagArray.Count)
                {
                    // 最後の要素を削除
                    tagArray.RemoveAt(tagArray.Count - 1);

                    ACTagTreeNode acNode = this.tvTag.GetTreeNode(tagArray.ToArray());
                    // GetTreeNode returns null when no view node matches; then nothing is redrawn.
                    if (acNode != null)
                    {
                        this.tvTag.UpdateUnderNode(acNode);
                    }
                }
            }
        }

        // タグツリー削除後、コマンド終了時に閉じる
        private void ACFileSys_ExecutedCommand(object sender, EventArgs e)
        {
            // Removing the handler first makes it run once, so later commands do not try to close
            // this window again.
            ResMgr.ACFileSys.ExecutedCommand -= new EventHandler(this.ACFileSys_ExecutedCommand);
            this.Close();
        }

        // ファイル変更イベント
        public void ACFileChanged(object sender, ACFileChangeEventArgs e)
        {
            // Only the Resume action repaints; Invalidate(true) also invalidates the tree view's
            // child controls. Other file actions leave the view as it is.
            if (e.Action == ACAction.Resume)
            {
                // 処理再開
                this.tvTag.Invalidate(true);
            }
        }

        // タグ選択
        private void tvTag_TreeNodeSelected(object sender, TreeViewEventArgs e)
        {
            // The cast relies on every node in tvTag being an ACTagTreeNode.
            ACTagTreeNode acNode = (ACTagTreeNode)e.Node;

            ACFileListInfo listInfo = new ACFileListInfo();

            string[] tagArray = acNode.TagArray;
            // An empty path means the root, so the whole tree is listed. Otherwise the listing is
            // for one tag, given its node text and its path joined by "/", e.g. {"a","b"} gives
            // "a/b".
            if (tagArray.Length == 0)
            {
                // ツリーの Rootを選択した場合

                // リスト情報設定
                listInfo.SetListInfo(this.tagTreeIdentifier);
            }
            else
            {
                // リスト情報設定
                listInfo.SetTagListInfo(this.tagTreeIdentifier, tagArray, e.Node.Text, String.Join("/", tagArray));
            }

            // ファイル管理エクスプローラに表示
            ResMgr.WndMgr.SetACFileListOnWndExp(listInfo);
        }

        // マウスエンターフック
        private void tvTag_ACMouseEnter(object sender, EventArgs e)
        {
            // Nothing is raised when no one has subscribed to this window's event.
            if (this.ACMouseEnter != null)
            {
                this.ACMouseEnter(sender, e);
            }
        }

        // マウスリーブフック
        private void tvTag_ACMouseLeave(object sender, EventArgs e)
        {
            if (this.ACMouseLeave != null)
            {
                this.ACMouseLeave(sender, e);
            }
        }

        // 最新の情報にする
        private void tsmiUpdate_Click(object sender, EventArgs e)
        {
            try
            {
                // Every node command here clears the target node through the window manager before
                // acting, except Paste, which clears it only for a move.
                ResMgr.WndMgr.ClearWndTagTreeTargetNode();

                ACTagTreeNode acNode = this.tvTag.ContextMenuNode;
                if (acNode != null)
                {
                    // The model is looked up again by identifier. A missing tree or a missing node
                    // skips the model refresh, but the view below is still redrawn from the
                    // clicked node's parent.
                    TagTree tagTree0 = ResMgr.TagTreeList.GetTagTree(this.tagTreeIdentifier);
                    if (tagTree0 != null)
                    {
                        // 右クリックしたノードの最新情報にする
                        TagNode tagNode = tagTree0.GetNode(acNode.TagNodeAcs.TagArray, false);
                        if (tagNode != null)
                        {
                            // 下のノードも最新情報にする
                            tagTree0.UpdateUnderNode(tagNode);
                        }
                    }

                    // ビューの更新
                    this.tvTag.UpdateUnderNode(acNode.Parent);
                }

                this.tvTag.ContextMenuNode = null;
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);
                MessageBox.Show(this, ResMgr.Msgs.M00026, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // 新しいウィンドウで開く
        private void tsmiOpenWnd_Click(object sender, EventArgs e)
        {
            try
            {
                ResMgr.WndMgr.ClearWndTagTreeTargetNode();

                ACTagTreeNode acNode = this.tvTag.ContextMenuNode;
                if (acNode != null)
                {
                    // 新しいウィンドウの生成
                    ResMgr.WndMgr.CreateNewWndExplorer();

                    // The new explorer window is created before the listing is set; the listing
                    // rules match tvTag_TreeNodeSelected, using the clicked node's text and path.
                    ACFileListInfo listInfo = new ACFileListInfo();

                    string[] tagArray = acNode.TagArray;
                    if (tagArray.Length == 0)
                    {
                        // ツリーの Rootを選択した場合

                        // リスト情報設定
                        listInfo.SetListInfo(this.tagTreeIdentifier);
                    }
                    else
                    {
                        // リスト情報設定
                        listInfo.SetTagListInfo(this.tagTreeIdentifier, tagArray, acNode.Text, String.Join("/", tagArray));
                    }

                    // ファイル管理エクスプローラに表示
                    ResMgr.WndMgr.SetACFileListOnWndExp(listInfo);
                }

                this.tvTag.ContextMenuNode = null;
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);
                MessageBox.Show(this, ResMgr.Msgs.M00026, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // 名前の変更
        private void tsmiRename_Click(object sender, EventArgs e)
        {
            try
            {
                ResMgr.WndMgr.ClearWndTagTreeTargetNode();

                ACTagTreeNode acNode = this.tvTag.ContextMenuNode;
                if (acNode != null)
                {
                    // This only starts label editing; the rename itself runs later in
                    // tvTag_TagNameChanging when the edit is committed.
                    this.tvTag.EditNodeText(acNode);
                }

                this.tvTag.ContextMenuNode = null;
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);
                MessageBox.Show(this, ResMgr.Msgs.M00026, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // タグ名変更時
        private void tvTag_TagNameChanging(object sender, NodeNameChangedEventArgs e)
        {
            try
            {
                ResMgr.WndMgr.ClearWndTagTreeTargetNode();

                ACTagTreeNode acNode = (ACTagTreeNode)e.Node;
                if (acNode == null)
                {
                    return;
                }

                // 変更タグ配列を生成
                List<string> newTagArray = new List<string>(acNode.TagArray);
                // The last path element is replaced by the edited text, e.g. {"a","b"} edited to
                // "c" gives {"a","c"}. The root has an empty path and would throw here, but the
                // node menu keeps Rename disabled for it.
                newTagArray[newTagArray.Count - 1] = e.NewNodeText;

                // 同名のノードが無いかのチェック
                TagNode tagNode = this.tagTree.GetNode(newTagArray.ToArray(), false);
                // A node found at the new path blocks the rename unless it is this same node, so
                // committing an unchanged name passes the check and still runs the command.
                if (tagNode != null && !tagNode.Equals(acNode.TagNodeAcs))
                {
                    MessageBox.Show(this, 
                        ResMgr.Msgs.M01605, 
                        ResMgr.ACAplName, 
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // Cancelling the edit keeps the old label in the tree view.
                    e.EditCancel = true;
                    return;
                }

                // タグのリネームコマンドを実行
                ChgTagNodeCmdProc cmdChg = new ChgTagNodeCmdProc(this.tagTreeIdentifier, acNode.TagArray, e.NewNodeText);
                ResMgr.ACFileSys.Exec(cmdChg);

                // On success the node is looked up again by the command's new path and selected;
                // on failure the edit is cancelled so the label reverts.
                if (cmdChg.Result)
                {
                    // ノードの選択状態にする
                    this.tvTag.SelectedNode = this.tvTag.GetTreeNode(cmdChg.NewTagArray);
                }
                else
                {
                    e.EditCancel = true;
                }
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);
                MessageBox.Show(this, ResMgr.Msgs.M00026, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // 新規作成
        private void tsmiCreate_Click(object sender, EventArgs e)
        {
            try
            {
                // ターゲットノードをクリア
                ResMgr.WndMgr.ClearWndTagTreeTargetNode();

                ACTagTreeNode acNode = this.tvTag.ContextMenuNode;
                if (acNode != null)
                {
                    // Builds the new child path as the clicked node's path plus a default name
                    // that is free under it.
                    List<string> newTagArray = new List<string>();

                    // 新規に追加する名前
                    string defTagName = ResMgr.Msgs.M00523;
                    // The loop stops at the first name with no matching node in the view; count 0
                    // uses the bare name. Example: with default name D, if D and D(1) exist under
                    // the node, D(2) is chosen.
                    for (int count = 0; true; count++)
                    {
                        string newTagName = defTagName;
                        if (count != 0)
                        {
                            newTagName = defTagName + "(" + count.ToString() + ")";
                        }

                        // 新しいタグを生成
                        newTagArray.Clear();
                        newTagArray.AddRange(acNode.TagArray);
                        newTagArray.Add(newTagName);

                        // ツリーに同名がなくなるまで繰り返す
                        if (this.tvTag.GetTreeNode(newTagArray.ToArray()) == null)
                        {
                            break;
                        }
                    }

                    // タグを追加する情報を作成
                    AddTagNodeCmdProc addCmd = new AddTagNodeCmdProc(this.tagTreeIdentifier, newTagArray.ToArray());
                    ResMgr.ACFileSys.Exec(addCmd);
                    // On failure the error message shows the attempted path joined by "/".
                    if (addCmd.Result == false)
                    {
                        string tagPath = String.Join("/", newTagArray.ToArray());
                        MessageBox.Show(this, 
                            String.Format(ResMgr.Msgs.M00052, tagPath), 
                            ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        // 選択状態にする
                        this.tvTag.SelectedNode = this.tvTag.GetTreeNode(addCmd.NewTagArray);

                        // The new node goes straight into label-edit mode, so naming it runs
                        // through tvTag_TagNameChanging like any rename.
                        ACTagTreeNode newAcNode = this.tvTag.GetTreeNode(newTagArray.ToArray());
                        if (newAcNode != null)
                        {
                            // 名前の編集状態にする
                            this.tvTag.EditNodeText(newAcNode);
                        }
                    }
                }

                this.tvTag.ContextMenuNode = null;
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);
                MessageBox.Show(this, ResMgr.Msgs.M00026, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // コピー
        private void tsmiCopy_Click(object sender, EventArgs e)
        {
            try
            {
                // ターゲットノードをクリア
                ResMgr.WndMgr.ClearWndTagTreeTargetNode();

                ACTagTreeNode acNode = this.tvTag.ContextMenuNode;
                if (acNode != null)
                {
                    // TargetNode marks the source node in this view until a move is pasted or
                    // another command clears it.
                    this.tvTag.TargetNode = acNode;
                    DataObject dataObject = new DataObject();

                    // The clipboard carries three entries: the source tree's identifier as text,
                    // the action, and the source path stored as a file drop list with one string
                    // per level.
                    dataObject.SetData("ACTagTreeNode", tagTree.Identifier.ToString()); // 識別子
                    dataObject.SetData("ACTION", "COPY"); // コピー

                    StringCollection acTreeNodeData = new StringCollection();
                    acTreeNodeData.AddRange(acNode.TagArray);
                    dataObject.SetFileDropList(acTreeNodeData);
                    // Passing true keeps the data on the clipboard after the application exits.
                    Clipboard.SetDataObject(dataObject, true);
                }

                this.tvTag.ContextMenuNode = null;
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);
                MessageBox.Show(this, ResMgr.Msgs.M00026, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // 移動
        private void tsmiMove_Click(object sender, EventArgs e)
        {
            try
            {
                // ターゲットノードをクリア
                ResMgr.WndMgr.ClearWndTagTreeTargetNode();

                ACTagTreeNode acNode = this.tvTag.ContextMenuNode;
                if (acNode != null)
                {
                    this.tvTag.TargetNode = acNode;
                    DataObject dataObject = new DataObject();

                    dataObject.SetData("ACTagTreeNode", tagTree.Identifier.ToString()); // 識別子
                    // Paste treats any action other than COPY as a move, so this value only has to
                    // differ from COPY.
                    dataObject.SetData("ACTION", "PASTE"); // 移動

                    StringCollection acTreeNodeData = new StringCollection();
                    acTreeNodeData.AddRange(acNode.TagArray);
                    dataObject.SetFileDropList(acTreeNodeData);
                    Clipboard.SetDataObject(dataObject, true);
                }

                this.tvTag.ContextMenuNode = null;
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);
                MessageBox.Show(this, ResMgr.Msgs.M00026, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // ターゲットノードをクリアする
        public void ClearTargetNode()
        {
            // Resets the marked copy or move source in this window only.
            this.tvTag.TargetNode = null;
        }

        // 貼り付け
        private void tsmiPaste_Click(object sender, EventArgs e)
        {
            try
            {
                ACTagTreeNode acNode = this.tvTag.ContextMenuNode;

                // Paste needs a target node and the ACTagTreeNode clipboard format; without both
                // it only resets ContextMenuNode.
                if (acNode != null && Clipboard.ContainsData("ACTagTreeNode"))
                {
                    IDataObject dataObject = Clipboard.GetDataObject();
                    String strTagTreeIdentifier = dataObject.GetData("ACTagTreeNode") as String; // 識別子
                    String action = dataObject.GetData("ACTION") as String; // 操作（移動またはコピー）

                    dataObject.GetData(DataFormats.FileDrop);
                    // The source path travels in the file-drop format because the copy and move
                    // handlers store it with SetFileDropList. It comes back as one string per
                    // level, e.g. {"a","b"} for a/b. GetFileDropList reads it back as written
                    // (Mono keeps the StringCollection there rather than a string[]).
                    StringCollection fileDropList = Clipboard.GetFileDropList();
                    String[] tagArray = new String[fileDropList.Count];
                    fileDropList.CopyTo(tagArray, 0);

                    // ターゲットノードをクリア（クリップボードも空になるため、コピーは残して何度でも貼り付けられるようにする）
                    if (action != "COPY")
                    {
                        ResMgr.WndMgr.ClearWndTagTreeTargetNode();
                    }

                    // The identifier is parsed back from text, and a non-numeric value throws into
                    // the error dialog below. The source tree may be a different tree from this
                    // window's.
                    long tagTreeIdentifier = Convert.ToInt64(strTagTreeIdentifier);
                    TagTree tagTree0 = ResMgr.TagTreeList.GetTagTree(tagTreeIdentifier);
                    if (tagTree0 != null)
                    {
                        bool flg = true;

                        // Only same-tree pastes validate the source: it must still exist in this
                        // view, IsDuplicateTagNode must not report the target, and the target must
                        // not already be its parent. A missing source cancels without a message.
                        if (this.tagTree.Identifier == tagTree0.Identifier)
                        {
                            // 同じツリーから貼り付ける時はチェックする

                            ACTagTreeNode tagNodeSource = this.tvTag.GetTreeNode(tagArray);
                            if (tagNodeSource != null)
                            {
                                if (tagNodeSource.IsDuplicateTagNode(acNode) || acNode.Equals(tagNodeSource.Parent))
                                {
                                    MessageBox.Show(this, 
                                        ResMgr.Msgs.M00057, 
                                        ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    flg = false;
                                }
                            }
                            else
                            {
                                flg = false;
                            }
                        }

                        if (flg)
                        {
                            // 同じ名前の情報が無いかを判断する
                            List<string> tagArray2 = new List<string>(acNode.TagArray);
                            // The pasted tag keeps its last path element, so copying a/b onto c
                            // checks for c/b in this tree. An empty source path throws here and
                            // ends in the error dialog.
                            tagArray2.Add(tagArray[tagArray.Length - 1]);

                            if (this.tagTree.GetNode(tagArray2.ToArray(), false) != null)
                            {
                                MessageBox.Show(this,
                                    ResMgr.Msgs.M01605, 
                                    ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                flg = false;
                            }
                        }

                        if (flg)
                        {
                            // Both commands take the source tree and path first, then this tree
                            // and the target path; the view is not updated here.
                            if (action == "COPY")
                            {
                                // コピー

                                CopyTagNodeCmdProc dstCmd = new CopyTagNodeCmdProc(tagTreeIdentifier, tagArray, this.tagTreeIdentifier, acNode.TagArray);
                                ResMgr.ACFileSys.Exec(dstCmd);
                            }
                            else
                            {
                                // 移動

                                MoveTagNodeCmdProc dstCmd = new MoveTagNodeCmdProc(tagTreeIdentifier, tagArray, this.tagTreeIdentifier, acNode.TagArray);
                                ResMgr.ACFileSys.Exec(dstCmd);
                            }
                        }
                    }
                }

                this.tvTag.ContextMenuNode = null;
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);
                MessageBox.Show(this, ResMgr.Msgs.M00026, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // 削除
        private void tsmiDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // ターゲットノードをクリア
                ResMgr.WndMgr.ClearWndTagTreeTargetNode();

                ACTagTreeNode acNode = this.tvTag.ContextMenuNode;
                if (acNode != null)
                {
                    string[] tagArray = acNode.TagArray;

                    // 削除
                    DelTagNodeCmdProc delCmd = new DelTagNodeCmdProc(this.tagTreeIdentifier, tagArray);
                    ResMgr.ACFileSys.Exec(delCmd);

                    // On success the parent, given by the command's ParentTagArray, becomes
                    // selected; on failure the message shows the path joined by "/".
                    if (delCmd.Result)
                    {
                        // 選択状態にする
                        this.tvTag.SelectedNode = this.tvTag.GetTreeNode(delCmd.ParentTagArray);
                    }
                    else
                    {
                        string tagPath = String.Join("/", tagArray);
                        MessageBox.Show(this, 
                            String.Format(ResMgr.Msgs.M00052, tagPath), 
                            ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }

                this.tvTag.ContextMenuNode = null;
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);
                MessageBox.Show(this, ResMgr.Msgs.M00026, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // ツリー新規作成
        private void tsmiTreeNew_Click(object sender, EventArgs e)
        {
            // Runs the SHARE_WARE variant; that call is kept because SHARE_WARE is defined at the
            // top of the file.
            tsmiTreeNew_Click_share(sender, e);
        }
        [Conditional("FREE_WARE")]
        private void tsmiTreeNew_Click_free(object sender, EventArgs e)
        {
            // This variant refuses whenever any tree already exists; past that check it does the
            // same as the SHARE_WARE variant.
            if (0 < ResMgr.TagTreeList.Count)
            {
                MessageBox.Show(ResMgr.Msgs.M0008A, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // タグの新規追加コマンドを実行
            AddTagTreeCmdProc addTagTreeCmdProc = new AddTagTreeCmdProc(null);
            ResMgr.ACFileSys.Exec(addTagTreeCmdProc);

            if (!addTagTreeCmdProc.Result)
            {
                MessageBox.Show(String.Format(ResMgr.Msgs.M00052, ResMgr.Msgs.M00524), ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // 新しく開いたタグを選択状態にしてフォーカスを合わせる
            WndTagTree wnd = ResMgr.WndMgr.CreateWndTagTree(addTagTreeCmdProc.NewTagTree.Identifier, new string[0]);
            wnd.Show(this.Pane, this);
            wnd.Activate();

            // 名称変更
            wnd.ChangeTreeName();
        }

        [Conditional("SHARE_WARE")]
        private void tsmiTreeNew_Click_share(object sender, EventArgs e)
        {
            // タグの新規追加コマンドを実行
            AddTagTreeCmdProc addTagTreeCmdProc = new AddTagTreeCmdProc(null);
            // A null source makes AddTagTreeCmdProc create a new tree. On success a window for
            // that tree is shown in this window's pane and activated, and the name prompt opens on
            // it.
            ResMgr.ACFileSys.Exec(addTagTreeCmdProc);

            if (!addTagTreeCmdProc.Result)
            {
                MessageBox.Show(String.Format(ResMgr.Msgs.M00052, ResMgr.Msgs.M00524), ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // 新しく開いたタグを選択状態にしてフォーカスを合わせる
            WndTagTree wnd = ResMgr.WndMgr.CreateWndTagTree(addTagTreeCmdProc.NewTagTree.Identifier, new string[0]);
            wnd.Show(this.Pane, this);
            wnd.Activate();

            // 名称変更
            wnd.ChangeTreeName();
        }

        // ツリー複製
        private void tsmiTreeCopy_Click(object sender, EventArgs e)
        {
            tsmiTreeCopy_Click_share(sender, e);
        }
        [Conditional("FREE_WARE")]
        private void tsmiTreeCopy_Click_free(object sender, EventArgs e)
        {
            // Like the new-tree free variant, this refuses whenever any tree already exists.
            if (0 < ResMgr.TagTreeList.Count)
            {
                MessageBox.Show(ResMgr.Msgs.M0008A, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // タグの新規追加コマンドを実行
            AddTagTreeCmdProc addTagTreeCmdProc = new AddTagTreeCmdProc(this.tagTree);
            ResMgr.ACFileSys.Exec(addTagTreeCmdProc);

            if (!addTagTreeCmdProc.Result)
            {
                MessageBox.Show(String.Format(ResMgr.Msgs.M00056, ResMgr.Msgs.M00524), ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // 新しく開いたタグを選択状態にしてフォーカスを合わせる
            WndTagTree wnd = ResMgr.WndMgr.CreateWndTagTree(addTagTreeCmdProc.NewTagTree.Identifier, new string[0]);
            wnd.Show(this.Pane, this);
            wnd.Activate();

            // 名称変更
            wnd.ChangeTreeName();
        }

        [Conditional("SHARE_WARE")]
        private void tsmiTreeCopy_Click_share(object sender, EventArgs e)
        {
            // タグの新規追加コマンドを実行
            AddTagTreeCmdProc addTagTreeCmdProc = new AddTagTreeCmdProc(this.tagTree);
            // Passing this.tagTree makes the new tree a copy of the shown one; a failure reports
            // with M00056 instead of M00052.
            ResMgr.ACFileSys.Exec(addTagTreeCmdProc);

            if (!addTagTreeCmdProc.Result)
            {
                MessageBox.Show(String.Format(ResMgr.Msgs.M00056, ResMgr.Msgs.M00524), ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // 新しく開いたタグを選択状態にしてフォーカスを合わせる
            WndTagTree wnd = ResMgr.WndMgr.CreateWndTagTree(addTagTreeCmdProc.NewTagTree.Identifier, new string[0]);
            wnd.Show(this.Pane, this);
            wnd.Activate();

            // 名称変更
            wnd.ChangeTreeName();
        }

        // ツリー変更
        private void tsmiTreeChg_Click(object sender, EventArgs e)
        {
            ChangeTreeName();
        }

        // ツリー削除
        private void tsmiTreeDel_Click(object sender, EventArgs e)
        {
            // The last remaining tree cannot be deleted, repeating the check that disables the
            // menu item. This window is not closed here; the Remove event closes it once the
            // command ends.
            if (1 < ResMgr.TagTreeList.Count)
            {
                string strMsg = String.Format(AssistCollector.ResMgr.Msgs.M0160F, this.TabText);
                if (MessageBox.Show(strMsg, ResMgr.ACAplName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    // タグの削除コマンドを実行
                    DelTagTreeCmdProc cmdDel = new DelTagTreeCmdProc(this.tagTree);
                    ResMgr.ACFileSys.Exec(cmdDel);
                }
            }
        }

        // ツリー名称変更
        public void ChangeTreeName()
        {
            // InputBox returns an empty string when cancelled, so cancel, an empty name and an
            // unchanged name all skip the command.
            string strNewTreeName = Microsoft.VisualBasic.Interaction.InputBox(ResMgr.Msgs.M0160A, ResMgr.ACAplName, this.tagTree.Name);
            if (0 < strNewTreeName.Length && strNewTreeName != this.tagTree.Name)
            {
                // タグの名称変更コマンドを実行
                ChgTagTreeCmdProc cmdChg = new ChgTagTreeCmdProc(this.tagTree, strNewTreeName);
                ResMgr.ACFileSys.Exec(cmdChg);
            }
        }

        // コンテキストメニュー表示開始時
        private void contextMenuStrip_ContextMenuOpening(object sender, CancelEventArgs e)
        {
            // Items are reset to the root defaults on every opening before the clicked node is
            // examined.
            this.tsmiUpdate.Enabled = true;
            this.tsmiOpenWnd.Enabled = true;
            this.tsmiCreate.Enabled = true;
            this.tsmiRename.Enabled = false;
            this.tsmiMove.Enabled = false;
            this.tsmiPaste.Enabled = false;
            this.tsmiDelete.Enabled = false;
            this.tsmiSearchTag.Enabled = true;

            if (this.tvTag.ContextMenuNode != null)
            {
                // A node with no parent is the root, which cannot be renamed, moved or deleted.
                if (this.tvTag.ContextMenuNode.Parent != null)
                {
                    // ルートでなければ

                    this.tsmiRename.Enabled = true;
                    this.tsmiMove.Enabled = true;
                    this.tsmiDelete.Enabled = true;
                    this.tsmiSearchTag.Enabled = true;
                }

                // Paste is offered whenever the format is present, even for data from another
                // tree; whether it fits is checked only when pasting.
                if (Clipboard.ContainsData("ACTagTreeNode"))
                {
                    this.tsmiPaste.Enabled = true;
                }
            }
        }

        // ドラッグ＆ドロップ時
        private void tvTag_NodeDragDrop(object sender, DragDropTreeViewEventArgs e)
        {
            // ドラッグデータを取得
            StringCollection dragTagArray = (StringCollection)e.Data.GetData("ACSelectedTags");

            // Drops on anything but an ACTagTreeNode are ignored. Each dragged tag becomes a child
            // of the drop node unless that child already exists, and the first failed add stops
            // the rest. Example: dropping {x,y} on a where a/x exists adds only a/y.
            ACTagTreeNode acTagTreeNode = e.Node as ACTagTreeNode;
            if (acTagTreeNode != null)
            {
                List<string> tagArray = new List<string>(acTagTreeNode.TagArray);

                // タグを移動させる
                for (int i = 0; i < dragTagArray.Count; i++)
                {
                    tagArray.Add(dragTagArray[i]);
                    if (this.tvTag.GetTreeNode(tagArray.ToArray()) == null)
                    {
                        AddTagNodeCmdProc addTagCmdProc = new AddTagNodeCmdProc(this.tagTreeIdentifier, tagArray.ToArray());
                        ResMgr.ACFileSys.Exec(addTagCmdProc);

                        if (!addTagCmdProc.Result)
                        {
                            break;
                        }
                    }

                    // Restores the drop node's path before the next tag is tried.
                    tagArray.RemoveAt(tagArray.Count - 1);
                }
            }
        }

        // すべて開く
        private void tsmiExpandAll_Click(object sender, EventArgs e)
        {
            this.tvTag.NodeExpandAll();
        }

        // すべて閉じる
        private void tsmiCloseAll_Click(object sender, EventArgs e)
        {
            this.tvTag.NodeCloseAll();
        }

        private void cmsTagTree_Opening(object sender, CancelEventArgs e)
        {
            // ツリーが、複数ある場合は、削除を行える
            this.tsmiTreeDel.Enabled = (1 < ResMgr.TagTreeList.Count);
        }

        // 不足タグの検索
        private bool searchEtcTag(ACTagTreeNode node)
        {
            // 下層タグを検索

            List<string> searchTagArray = new List<string>();

            // For a non-root node the search starts from its path. For the root the path stays
            // empty and the user must confirm a search over all tags; that cancel is the only way
            // to return false.
            if (0 < node.Level)
            {
                searchTagArray.AddRange(node.TagArray);
            }
            else
            {
                // Level = 0  なら、すべてのタグを検索するように確認する
                if (MessageBox.Show(ResMgr.Msgs.M01611, ResMgr.ACAplName, MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                {
                    return false;
                }
            }

            List<string> newTagArray = new List<string>();

            // 下層タグを取得する
            List<string> tagArr0 = ResMgr.ACFileMgr.SearchEtcTag(searchTagArray.ToArray());

            // Tags already in the path are skipped, so no tag is nested under itself; the rest are
            // kept only when no such child is in the view. Example: node a/b, search result
            // {b,c,d}, existing a/b/c: only d is collected.
            for (int i = 0; i < tagArr0.Count; i++)
            {
                // Tag が、Pathに含まれているなら、無視する
                if (!searchTagArray.Contains(tagArr0[i]))
                {
                    // ツリーに加える配列を設定
                    searchTagArray.Add(tagArr0[i]);

                    // ツリーに探しているタグがないなら、保存配列に追加する
                    if (this.tvTag.GetTreeNode(searchTagArray.ToArray()) == null)
                    {
                        newTagArray.Add(tagArr0[i]);
                    }

                    // ツリーに加える配列をRemove
                    searchTagArray.RemoveAt(searchTagArray.Count - 1);
                }
            }

            // Each probe was removed after use, so searchTagArray holds the node's path again and
            // names the parent for all collected tags.
            if (0 < newTagArray.Count)
            {
                // ツリー追加

                // タグの追加コマンドを実行
                AddManyTagNodeCmdProc addCmd = new AddManyTagNodeCmdProc(this.tagTreeIdentifier, searchTagArray.ToArray(), newTagArray.ToArray());
                ResMgr.ACFileSys.Exec(addCmd);
            }

            return true;
        }

        // タグ存在チェック
        private void tsmiSearchTag_Click(object sender, EventArgs e)
        {
            try
            {
                // The wait cursor covers the search, and finally restores the default cursor even
                // after an error.
                Cursor.Current = Cursors.WaitCursor;

                // ターゲットノードをクリア
                ResMgr.WndMgr.ClearWndTagTreeTargetNode();

                ACTagTreeNode acNode = this.tvTag.ContextMenuNode;
                if (acNode != null && searchEtcTag(acNode))
                {
                    // Expanding raises AfterExpand, which can run the search again when the
                    // SearchEtcTag option is on.
                    if (!acNode.IsExpanded)
                    {
                        acNode.Expand();
                    }
                }

                this.tvTag.ContextMenuNode = null;
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);
                MessageBox.Show(this, ResMgr.Msgs.M00026, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        // ノードを開くと同時に検索を行う
        private void tvTag_AfterExpand(object sender, TreeViewEventArgs e)
        {
            // Searches the expanded node, then each of its direct children, so missing tags one
            // level down are added before those children are expanded. The root is skipped, which
            // also avoids the confirmation prompt in searchEtcTag.
            try
            {
                // 未存在タグを探すフラグを確認
                if (ResMgr.Params.SearchEtcTag)
                {
                    // 未存在タグを探す

                    ACTagTreeNode acNode = e.Node as ACTagTreeNode;

                    // ノード表示時
                    if (acNode != null && 0 < acNode.Level && searchEtcTag(acNode))
                    {
                        // 子ノードもチェックする
                        foreach (TreeNode tnode in acNode.Nodes)
                        {
                            searchEtcTag((ACTagTreeNode)tnode);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);
                MessageBox.Show(this, ResMgr.Msgs.M00026, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
