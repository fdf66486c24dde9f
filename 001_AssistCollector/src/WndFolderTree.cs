/*
 * Hosts a dockable folder tree window: a FolderTreeView fills the form, and its context menu runs
 * folder-level operations on the right-clicked node. Selecting a node forwards that folder to
 * ResMgr.WndMgr as an ACFileListInfo, while file and folder change notifications from ResMgr come
 * back in to refresh parts of the tree. Most menu handlers read tvFolder.ContextMenuNode, check
 * that the node's physical folder exists, build a command object, pass it to ResMgr.ACFileSys.Exec
 * and then clear ContextMenuNode. Moving a folder takes two steps that share tvFolder.TargetNode:
 * Move marks a node and Paste consumes the mark. contextMenuStrip_Opening decides which items are
 * usable for the clicked node before the menu appears.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using ACCom;

namespace AssistCollector
{
    /// <summary>
    /// フォルダツリーウインドウ－クラス
    /// </summary>
    public partial class WndFolderTree : ACDockPanel
    {
        /// <summary>ACMouseEnterイベント</summary>
        public event EventHandler ACMouseEnter;

        /// <summary>ACMouseLeaveイベント</summary>
        public event EventHandler ACMouseLeave;

        /// <summary>初期化ノードパス</summary>
        private string initNodePath;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="nodePath">表示対象ノードパス</param>
        public WndFolderTree(string nodePath)
        {
            //InitializeComponent
            InitializeComponent();
            // Runs after InitializeComponent so that the controls created by the designer exist
            // before they are configured and wired below.
            this.Icon = ResMgr.FolderIcon16;

            //以下独自の初期化
            this.Text = ResMgr.Msgs.M01500;    //ウインドウ名
            // Kept until the Load event, where it is handed to InitFolderTree; the tree is not
            // filled in the constructor.
            this.initNodePath = nodePath;     //初期化ノードパス
            // The tree's enter and leave events are relayed outward through this window's own
            // ACMouseEnter and ACMouseLeave events.
            this.tvFolder.ACMouseEnter += new EventHandler(this.tvFolder_ACMouseEnter);
            this.tvFolder.ACMouseLeave += new EventHandler(this.tvFolder_ACMouseLeave);
            // Selecting a node pushes its folder to the file list, and a finished name edit is
            // checked and carried out by tvFolder_FolderNameChanging.
            this.tvFolder.TreeNodeSelected += new TreeViewEventHandler(this.tvFolder_TreeNodeSelected);
            this.tvFolder.FolderNameChanging += new NodeNameChangingHandler(this.tvFolder_FolderNameChanging);

            //コンテキストメニューテキスト設定
            tsmiUpdate.Text = ResMgr.Msgs.M01501;             //M01501    更新
            // Together with the Update line above, these assignments overwrite the placeholder
            // Text of all twelve menu items set in InitializeComponent, so the labels shown come
            // only from ResMgr.Msgs.
            tsmiOpenWnd.Text = ResMgr.Msgs.M0150C;            //M0150C    新規Explore
            tsmiOpen.Text = ResMgr.Msgs.M01502;               //M01502    開く
            tsmiRegist.Text = ResMgr.Msgs.M01503;             //M01503    登録
            tsmiDVDReg.Text = ResMgr.Msgs.M01504;             //M01504    DVD登録
            tsmiDeleteReg.Text = ResMgr.Msgs.M01505;          //M01505    登録解除
            tsmiDeleteFile.Text = ResMgr.Msgs.M01506;         //M01506    削除
            tsmiRenFolderName.Text = ResMgr.Msgs.M01507;      //M01507    フォルダ名変更
            tsmiMoveFolder.Text = ResMgr.Msgs.M01508;         //M01508    移動
            tsmiPasteFolder.Text = ResMgr.Msgs.M0150B;        //M0150B    貼付け
            tsmiDeleteFolder.Text = ResMgr.Msgs.M01509;       //M01509    フォルダ削除
            tsmiCreateFolder.Text = ResMgr.Msgs.M0150A;       //M0150A    新規フォルダ
        }


        /// <summary>
        /// ウインドウ情報取得
        /// </summary>
        /// <param name="wndId">取得対象ウインドウID</param>
        /// <returns>ウインドウ情報</returns>
        public override ACWndInfo GetACWndInfo(int wndId)
        {
            // The base result is discarded; the returned info is built fresh below.
            base.GetACWndInfo(wndId);

            //選択フォルダパス取得
            string nodeFullPath = (tvFolder.SelectedNode != null) ? tvFolder.SelectedNode.NodeFullPath : "";

            //ウインドウ情報生成
            ACWndInfo wndInfo = new ACWndInfo(typeof(WndFolderTree), nodeFullPath);

            // The info carries only the window type and the selected node's NodeFullPath, or an
            // empty string when no node is selected.
            return wndInfo;
        }


        /// <summary>
        /// フォルダノードのオープン
        /// </summary>
        /// <param name="folderPath">フォルダパス</param>
        public void OpenFolderNode(string folderPath)
        {
            // Forwards the path unchanged to the tree's OpenFolderNode; no checking is done at
            // this level.
            tvFolder.OpenFolderNode(folderPath);
        }



        //////////////////////////////////////////////////
        //イベント
        /// <summary>
        /// ロードイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WndFolderTree_Load(object sender, EventArgs e)
        {
            // The menu is attached here because the designer leaves NodeContextMenuStrip null; it
            // is in place before the tree is filled on the next line.
            tvFolder.NodeContextMenuStrip = this.contextMenuStrip;
            // Builds the tree from the path given to the constructor.
            this.tvFolder.InitFolderTree(this.initNodePath);
            // Both subscriptions are undone in WndFolderTree_FormClosed; a new one added here
            // needs a matching removal there, or the shared ResMgr objects keep calling into a
            // closed window.
            ResMgr.ACFileMgr.RegistACFileChangeEvent(new ACFileChangedEvent(this.ACFileChanged));
            ResMgr.ACFileSys.FolderChanged += new ACFolderChangedEvent(ACFileSys_FolderChanged);
        }


        /// <summary>
        /// 終了イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WndFolderTree_FormClosed(object sender, FormClosedEventArgs e)
        {
            // A new delegate made from the same method and target compares equal to the one added
            // in Load, so -= removes the original subscription.
            ResMgr.ACFileSys.FolderChanged -= new ACFolderChangedEvent(ACFileSys_FolderChanged);
            ResMgr.ACFileMgr.UnRegistACFileChangeEvent(new ACFileChangedEvent(this.ACFileChanged));
        }


        /// <summary>
        /// AsistCollectorのフォルダファイルシステムのイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ACFileSys_FolderChanged(object sender, ACFolderChangedEventArgs e)
        {
            //親が変わった場合
            if (e.Action == ACParentAction.Change)
            {
                // Only the Change action is handled; other actions are ignored. Example: a folder
                // now at C:\Work\Docs gives parentFolder C:\Work. For a drive root
                // GetDirectoryName returns null, Directory.Exists(null) is false, and nothing is
                // refreshed.
                string parentFolder = System.IO.Path.GetDirectoryName(e.FolderPath);
                if (System.IO.Directory.Exists(parentFolder))   //移動先の親のフォルダが存在するか
                {
                    // Receives a second node path from the converter; null means there is no
                    // second node to refresh.
                    string path2;   //物理フォルダ割り当て用の適用先
                    string path = tvFolder.ConvFolderPathToNodeFullPath(parentFolder, out path2);

                    // A null node means no matching tree node was found, and that refresh is
                    // skipped.
                    ACFolderTreeNode node = tvFolder.GetTreeNode(path);
                    if (node != null)
                    {
                        tvFolder.UpdateUnderNode(node);
                    }

                    if (path2 != null)  //物理フォルダ割当先があればそれも更新
                    {
                        node = tvFolder.GetTreeNode(path2);
                        if (node != null)
                        {
                            tvFolder.UpdateUnderNode(node);
                        }
                    }
               }
            }
        }


        /// <summary>
        /// ファイル変更時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ACFileChanged(object sender, ACFileChangeEventArgs e)
        {
            // Only the Resume action triggers a refresh, and it passes null rather than a specific
            // node; every other file action is ignored by this window.
            if (e.Action == ACAction.Resume)
            {
                tvFolder.RefreshUnderNode(null);
            }
        }


        /// <summary>
        /// フォルダツリーのノード選択イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tvFolder_TreeNodeSelected(object sender, TreeViewEventArgs e)
        {
            //ファイル一覧更新
            ACFolderTreeNode node = (ACFolderTreeNode)e.Node;
            // A new ACFileListInfo is built on every selection; the node's FolderPath fills both
            // path arguments and its display Text fills the middle one.
            ACFileListInfo chaFlInfo = new ACFileListInfo();

            chaFlInfo.SetFolderListInfo(node.FolderPath, e.Node.Text, node.FolderPath);
            // Hands the filled info to the window manager; the tree keeps no reference to it.
            ResMgr.WndMgr.SetACFileListOnWndExp(chaFlInfo);
        }


        /// <summary>
        /// フォルダツリーのMouseEnterイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tvFolder_ACMouseEnter(object sender, EventArgs e)
        {
            // The null check skips raising when nothing is subscribed, which would otherwise throw
            // NullReferenceException; the tree's sender and args are forwarded unchanged.
            if (ACMouseEnter != null)
            {
                ACMouseEnter(sender, e);
            }
        }


        /// <summary>
        /// フォルダツリーのMouseLeaveイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tvFolder_ACMouseLeave(object sender, EventArgs e)
        {
            // Same relay as for ACMouseEnter: no subscribers means no call, and the original
            // sender and args are passed on.
            if (ACMouseLeave != null)
            {
                ACMouseLeave(sender, e);
            }
        }


        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiUpdate_Click(object sender, EventArgs e)
        {
            // The menu handlers with a try block share this shape: any exception is logged and
            // shown in an error box, and because the ContextMenuNode reset sits inside try, it is
            // skipped when an exception occurs.
            try
            {
                // Drops any folder marked by Move; among the menu actions only OpenWnd and Open
                // leave that mark in place, and Paste consumes it.
                tvFolder.TargetNode = null;
                ACFolderTreeNode node = tvFolder.ContextMenuNode;

                if (node != null)
                {
                    // Reloads the children of the clicked node's parent, so the clicked node and
                    // its siblings are refreshed together.
                    tvFolder.UpdateUnderNode(node.Parent);
                }
                
                // Every menu handler except the DVDReg one clears ContextMenuNode when done, so a
                // later action cannot work on a stale right-click target.
                tvFolder.ContextMenuNode = null;
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);   //M00026    予期せぬエラーが発生しました。
                MessageBox.Show(this, ResMgr.Msgs.M00026, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// 新規Windowで開く
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiOpenWnd_Click(object sender, EventArgs e)
        {
            try
            {
                ACFolderTreeNode node = tvFolder.ContextMenuNode;
                if (node != null)
                {
                    // Creates a new explorer window before the file list info is set; the info
                    // built next matches what tvFolder_TreeNodeSelected builds for a plain
                    // selection.
                    ResMgr.WndMgr.CreateNewWndExplorer();
                    ACFileListInfo chaFlInfo = new ACFileListInfo();
                    chaFlInfo.SetFolderListInfo(node.FolderPath, node.Text, node.FolderPath);
                    ResMgr.WndMgr.SetACFileListOnWndExp(chaFlInfo);
                }
                tvFolder.ContextMenuNode = null;
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);   //M00026    予期せぬエラーが発生しました。
                MessageBox.Show(this, ResMgr.Msgs.M00026, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// 開く
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiOpen_Click(object sender, EventArgs e)
        {
            try
            {
                ACFolderTreeNode node = tvFolder.ContextMenuNode;
                // Paths starting with ':' or '\' skip the existence check and go straight to
                // Explorer; for any other path a missing folder brings up an information box
                // instead. Example: \\server\share opens unchecked, while a missing C:\Gone shows
                // M0000B.
                if (node != null)
                {
                    //物理フォルダがあるか
                    if ((node.FolderPath[0] != ':') && (node.FolderPath[0] != '\\') && 
                        (!System.IO.Directory.Exists(node.FolderPath)))
                    {
                        MessageBox.Show(this, string.Format(ResMgr.Msgs.M0000B, node.FolderPath),
                            ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        // The /n switch with the quoted path opens a new Explorer window, and the
                        // quotes keep a FolderPath containing spaces as one argument.
                        System.Diagnostics.Process.Start("explorer.exe", "/n,\"" + node.FolderPath + "\"");
                    }
                }
                tvFolder.ContextMenuNode = null;
            }
            catch (Exception ex)
            {
                // This catch logs and shows M00033 instead of the general M00026 that the other
                // handlers use.
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00033);   //M00033    Explore不可能なフォルダです。
                MessageBox.Show(this, ResMgr.Msgs.M00033, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// 登録
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiRegist_Click(object sender, EventArgs e)
        {
            try
            {
                tvFolder.TargetNode = null;
                ACFolderTreeNode node = tvFolder.ContextMenuNode;

                if (node != null)
                {
                    //物理フォルダがあるか
                    if (!System.IO.Directory.Exists(node.FolderPath))
                    {
                        MessageBox.Show(this, string.Format(ResMgr.Msgs.M0000B, node.FolderPath),
                            ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        using (WndSelectFile wndSelFile = new WndSelectFile())
                        {
                            wndSelFile.TagEnabled = true;   //タグ関連の使用許可
                            // Nothing is registered unless the dialog closes with OK.
                            if (wndSelFile.ShowDialog() == DialogResult.OK)
                            {
                                string exts = wndSelFile.cmbExts.Text;
                                bool subFolder = wndSelFile.chkSubFolder.Checked;

                                // exts is the free text of the extension combo box; an empty
                                // string stops the whole registration before anything is stored.
                                if (exts.Length > 0)
                                {
                                    //拡張子を正規表現リストに登録
                                    ResMgr.Params.ManRegExtList.Regist(exts);

                                    //登録許可されているファイルのパスリストを取得
                                    List<FileInfo> filePaths = WndSearchingFile.GetAcceptableFilePath(
                                        node.FolderPath, exts, ResMgr.Params.ExceptionFolderRegexArray,
                                        ResMgr.Params.ExceptionFileRegexArray, subFolder, null);

                                    // A null result skips registration, while an empty list still
                                    // builds and runs a command holding no paths.
                                    if (filePaths != null)
                                    {
                                        List<string> lstPath = new List<string>();
                                        foreach (FileInfo fi in filePaths)
                                        {
                                            lstPath.Add(fi.FullName);
                                        }

                                        // Tags are sent only when chkAddTag is checked; otherwise
                                        // an empty array, not null, is passed.
                                        string[] tagNames = new string[]{};
                                        if (wndSelFile.chkAddTag.Checked)
                                        {
                                            tagNames = wndSelFile.TagArray;
                                        }

                                        RegistCmdProc proc = new RegistCmdProc(lstPath.ToArray(), tagNames);
                                        // The command is built from the files' full paths and
                                        // handed to ResMgr.ACFileSys for execution.
                                        ResMgr.ACFileSys.Exec(proc);
                                    }
                                }
                            }
                        }
                    }
                }
                tvFolder.ContextMenuNode = null;
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);   //M00026    予期せぬエラーが発生しました。
                MessageBox.Show(this, ResMgr.Msgs.M00026, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// DVD登録
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiDVDReg_Click(object sender, EventArgs e)
        {
            // Clearing the Move mark is the only effect of this item.
            tvFolder.TargetNode = null;
        }


        /// <summary>
        /// 登録解除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiDeleteReg_Click(object sender, EventArgs e)
        {
            // Shares deleteProc with the delete item; false selects the unregister prompt M0150D
            // and is passed on into UnRegCmdProc.
            this.deleteProc(false);
        }


        /// <summary>
        /// 削除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiDeleteFile_Click(object sender, EventArgs e)
        {
            // true selects the delete prompt M0150E and is passed on into UnRegCmdProc.
            this.deleteProc(true);
        }


        /// <summary>
        /// 登録解除と削除
        /// </summary>
        /// <param name="deleteFile">true=削除、false=削除しない</param>
        private void deleteProc(bool deleteFile)
        {
            try
            {
                tvFolder.TargetNode = null;
                ACFolderTreeNode node = tvFolder.ContextMenuNode;

                if (node != null)
                {
                    //物理フォルダがあるか
                    if (!System.IO.Directory.Exists(node.FolderPath))
                    {
                        MessageBox.Show(this, string.Format(ResMgr.Msgs.M0000B, node.FolderPath),
                            ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        using (WndSelectFile wndSelFile = new WndSelectFile())
                        {
                            // The tag controls are turned off because neither unregistering nor
                            // deleting takes tags.
                            wndSelFile.TagEnabled = false;   //タグ関連の使用不許可
                            if (wndSelFile.ShowDialog() == DialogResult.OK)
                            {
                                string exts = wndSelFile.cmbExts.Text;
                                bool subFolder = wndSelFile.chkSubFolder.Checked;

                                if (exts.Length > 0)
                                {
                                    //拡張子を正規表現リストに登録
                                    ResMgr.Params.ManRegExtList.Regist(exts);

                                    //登録されているファイルのパスリストを取得
                                    List<ACFile> filePaths = WndSearchingFile.GetAcceptableACFile(
                                        node.FolderPath, exts, ResMgr.Params.ExceptionFolderRegexArray,
                                        ResMgr.Params.ExceptionFileRegexArray, subFolder, null);
                                    // Unlike registration, this lists ACFile objects through
                                    // GetAcceptableACFile; a null result skips the confirmation
                                    // and the command.
                                    if (filePaths != null)
                                    {
                                        ACFile[] acFiles = filePaths.ToArray();

                                        string msg;
                                        if (deleteFile)
                                        {
                                            // Example: three matching files give a prompt
                                            // formatted from M0150E with "3"; the count is turned
                                            // into text with ToString before formatting.
                                            msg = string.Format(ResMgr.Msgs.M0150E, acFiles.Length.ToString());     //M0150E    %s件のアーカイブを削除します。よろしいですか？
                                        }
                                        else
                                        {
                                            msg = string.Format(ResMgr.Msgs.M0150D, acFiles.Length.ToString());     //M0150D    %s件のアーカイブを登録解除します。よろしいですか？
                                        }

                                        if (MessageBox.Show(msg, ResMgr.ACAplName,
                                                MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                                        {
                                            // Runs only after OK; a list of zero files still
                                            // reaches the prompt, which then shows a count of 0.
                                            UnRegCmdProc proc = new UnRegCmdProc(acFiles, deleteFile);
                                            ResMgr.ACFileSys.Exec(proc);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                tvFolder.ContextMenuNode = null;
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);   //M00026    予期せぬエラーが発生しました。
                MessageBox.Show(this, ResMgr.Msgs.M00026, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// フォルダ名変更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiChgFolderName_Click(object sender, EventArgs e)
        {
            try
            {
                tvFolder.TargetNode = null;
                ACFolderTreeNode node = tvFolder.ContextMenuNode;

                if (node != null)
                {
                    //物理フォルダがあるか
                    if (!System.IO.Directory.Exists(node.FolderPath))
                    {
                        MessageBox.Show(this, string.Format(ResMgr.Msgs.M0000B, node.FolderPath),
                            ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        // Only starts label editing on the node; no folder is renamed here, and
                        // tvFolder_FolderNameChanging receives the new text.
                        tvFolder.EditNodeText(node);
                    }
                }
                tvFolder.ContextMenuNode = null;
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);   //M00026    予期せぬエラーが発生しました。
                MessageBox.Show(this, ResMgr.Msgs.M00026, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// フォルダ名変更を終了する時のイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tvFolder_FolderNameChanging(object sender, NodeNameChangedEventArgs e)
        {
            try
            {
                // Works from e.Node rather than ContextMenuNode, and does not clear
                // ContextMenuNode afterwards.
                tvFolder.TargetNode = null;
                ACFolderTreeNode node = (ACFolderTreeNode)e.Node;

                if (node != null)
                {
                    //物理フォルダがあるか
                    if (!System.IO.Directory.Exists(node.FolderPath))
                    {
                        MessageBox.Show(this, string.Format(ResMgr.Msgs.M0000B, node.FolderPath),
                            ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        //物理フォルダ下にある登録・未登録ファイルを取得
                        List<ACFile> filePaths = WndSearchingFile.GetAcceptableACFile(
                            node.FolderPath, "*", ResMgr.Params.ExceptionFolderRegexArray,
                            ResMgr.Params.ExceptionFileRegexArray, true, null);

                        // All files below the folder, subfolders included ("*" and true), are
                        // gathered for the move command. A null list leaves EditCancel untouched
                        // and no move is tried.
                        if (filePaths != null)
                        {
                            // Example: FolderPath C:\Data\Old with new text New gives
                            // changeFolderPath C:\Data\New.
                            string nodeParentPath = System.IO.Path.GetDirectoryName(node.FolderPath);
                            string changeFolderPath = System.IO.Path.Combine(nodeParentPath, e.NewNodeText);

                            if (System.IO.Directory.Exists(changeFolderPath))
                            {
                                MessageBox.Show(this, string.Format(ResMgr.Msgs.M0004A, changeFolderPath),
                                    ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Information);    //M0004A    フォルダ[%s]は既に存在しています。
                                // Setting EditCancel tells the tree that the rename was refused,
                                // since no folder was moved.
                                e.EditCancel = true;
                            }
                            else
                            {
                                MoveFolderCmdProc proc = new MoveFolderCmdProc(
                                    filePaths.ToArray(), node.FolderPath, changeFolderPath);
                                ResMgr.ACFileSys.Exec(proc);
                                // EditCancel mirrors proc.Result: a failed move cancels the edit,
                                // and a successful one lets the new text stand.
                                e.EditCancel = !proc.Result;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);   //M00026    予期せぬエラーが発生しました。
                MessageBox.Show(this, ResMgr.Msgs.M00026, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// フォルダ移動
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiMoveFolder_Click(object sender, EventArgs e)
        {
            try
            {
                tvFolder.TargetNode = null;
                ACFolderTreeNode node = tvFolder.ContextMenuNode;

                if (node != null)
                {
                    //物理フォルダがあるか
                    if (!System.IO.Directory.Exists(node.FolderPath))
                    {
                        MessageBox.Show(this, string.Format(ResMgr.Msgs.M0000B, node.FolderPath),
                            ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        // Only marks the node; nothing moves until Paste is chosen on a
                        // destination node, and contextMenuStrip_Opening reads this mark to enable
                        // Paste.
                        tvFolder.TargetNode = node;
                    }
                }
                tvFolder.ContextMenuNode = null;
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);   //M00026    予期せぬエラーが発生しました。
                MessageBox.Show(this, ResMgr.Msgs.M00026, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// フォルダ移動(貼付け)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiPasteFolder_Click(object sender, EventArgs e)
        {
            try
            {
                // Here node is the destination and tvFolder.TargetNode is the folder marked
                // earlier by Move; if the destination is missing, the mark is not cleared and
                // stays for a later Paste.
                ACFolderTreeNode node = tvFolder.ContextMenuNode;

                if (node != null)
                {
                    //物理フォルダがあるか
                    if (!System.IO.Directory.Exists(node.FolderPath))
                    {
                        MessageBox.Show(this, string.Format(ResMgr.Msgs.M0000B, node.FolderPath),
                            ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        ACFolderTreeNode targetNode = tvFolder.TargetNode;
                        // The mark is taken and cleared before its own checks, so any failure
                        // below means the folder must be marked with Move again.
                        tvFolder.TargetNode = null;

                        if (targetNode != null)
                        {
                            //物理フォルダがあるか
                            if (!System.IO.Directory.Exists(targetNode.FolderPath))
                            {
                                MessageBox.Show(this, string.Format(ResMgr.Msgs.M0000B, targetNode.FolderPath),
                                    ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            else
                            {
                                //親フォルダからDropしようとしていないか
                                if (ComFunc.IsDupulicateFolderPath(node.FolderPath, targetNode.FolderPath))
                                {
                                    // Shown when ComFunc.IsDupulicateFolderPath returns true for
                                    // the destination and the marked path; no files are gathered
                                    // and nothing moves.
                                    MessageBox.Show(this, ResMgr.Msgs.M00057,   //M00057    選択したフォルダに移動することはできません。
                                        ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }
                                else
                                {
                                    //物理フォルダ下にある登録・未登録ファイルを取得
                                    List<ACFile> filePaths = WndSearchingFile.GetAcceptableACFile(
                                        targetNode.FolderPath, "*", ResMgr.Params.ExceptionFolderRegexArray,
                                        ResMgr.Params.ExceptionFileRegexArray, true, null);
                                    if (filePaths != null)
                                    {
                                        // Example: a marked C:\A\Photos pasted onto C:\B gives
                                        // movFolderPath C:\B\Photos; an existing folder at that
                                        // path stops the move.
                                        string movFolderPath = System.IO.Path.Combine(node.FolderPath, System.IO.Path.GetFileName(targetNode.FolderPath));
                                        if (System.IO.Directory.Exists(movFolderPath))
                                        {
                                            MessageBox.Show(this, string.Format(ResMgr.Msgs.M0004A, movFolderPath),
                                                ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Information);    //M0004A    フォルダ[%s]は既に存在しています。
                                        }
                                        else
                                        {
                                            MoveFolderCmdProc proc = new MoveFolderCmdProc(
                                                filePaths.ToArray(), targetNode.FolderPath, movFolderPath);
                                            // Unlike the rename path, proc.Result is not read
                                            // after this move.
                                            ResMgr.ACFileSys.Exec(proc);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                tvFolder.ContextMenuNode = null;
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);   //M00026    予期せぬエラーが発生しました。
                MessageBox.Show(this, ResMgr.Msgs.M00026, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// フォルダ削除＋ファイル削除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiDeleteFolder_Click(object sender, EventArgs e)
        {
            try
            {
                tvFolder.TargetNode = null;
                ACFolderTreeNode node = tvFolder.ContextMenuNode;

                if (node != null)
                {
                    //物理フォルダがあるか
                    if (!System.IO.Directory.Exists(node.FolderPath))
                    {
                        MessageBox.Show(this, string.Format(ResMgr.Msgs.M0000B, node.FolderPath),
                            ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        //物理フォルダ下にある登録・未登録ファイルを取得
                        List<ACFile> filePaths = WndSearchingFile.GetAcceptableACFile(
                            node.FolderPath, "*", ResMgr.Params.ExceptionFolderRegexArray,
                            ResMgr.Params.ExceptionFileRegexArray, true, null);
                        // The prompt count covers every file found recursively with "*"; a folder
                        // with no files still prompts, showing 0.
                        if (filePaths != null)
                        {
                            ACFile[] acFiles = filePaths.ToArray();

                            string msg = string.Format(ResMgr.Msgs.M0150F, acFiles.Length.ToString(), node.FolderPath);     //M0150F  %s件のファイルが見つかりました、このフォルダ[%s]以下を全て削除しますか？

                            if (MessageBox.Show(msg, ResMgr.ACAplName,
                                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                            {
                                // Receives both the gathered files and the folder path, and runs
                                // only after OK.
                                DeleteFolderCmdProc proc = new DeleteFolderCmdProc(acFiles, node.FolderPath);
                                ResMgr.ACFileSys.Exec(proc);
                            }
                        }
                    }
                }
                tvFolder.ContextMenuNode = null;
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);   //M00026    予期せぬエラーが発生しました。
                MessageBox.Show(this, ResMgr.Msgs.M00026, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// 新規フォルダ作成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiCreateFolder_Click(object sender, EventArgs e)
        {
            try
            {
                tvFolder.TargetNode = null;
                ACFolderTreeNode node = tvFolder.ContextMenuNode;

                if (node != null)
                {
                    //物理フォルダがあるか
                    if (!System.IO.Directory.Exists(node.FolderPath))
                    {
                        MessageBox.Show(this, string.Format(ResMgr.Msgs.M0000B, node.FolderPath),
                            ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        //新規フォルダ名を取得
                        string newFolderPath = ComFunc.MakeNewFolderName(node.FolderPath, ResMgr.Msgs.M00521);    //M00521    新しいフォルダ

                        // The lookup below runs right after Exec returns, so it finds the new node
                        // only if the tree already shows the new folder by then.
                        CreateFolderCmdProc proc = new CreateFolderCmdProc(newFolderPath);
                        ResMgr.ACFileSys.Exec(proc);

                        //ツリーノード情報取得
                        string editPath = node.NodeFullPath + "|" + System.IO.Path.GetFileName(newFolderPath);
                        // Node paths join levels with '|': for node.NodeFullPath Root|Docs and a
                        // new folder named New, the key is Root|Docs|New. If no node is found, the
                        // folder keeps its generated name and no edit starts.
                        ACFolderTreeNode newNode = tvFolder.GetTreeNode(editPath);
                        if (newNode != null)
                        {
                            // Starts in-place renaming of the new node with the same call the
                            // rename item makes.
                            tvFolder.EditNodeText(newNode);
                        }
                    }
                }
                tvFolder.ContextMenuNode = null;
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);   //M00026    予期せぬエラーが発生しました。
                MessageBox.Show(this, ResMgr.Msgs.M00026, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// コンテキストメニューオープン時のイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void contextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Every item is reset first so that nothing enabled for an earlier node carries over;
            // Update alone is always enabled.
            tsmiUpdate.Enabled = true;
            tsmiOpenWnd.Enabled = false;
            tsmiOpen.Enabled = false;
            tsmiRegist.Enabled = false;
            tsmiDVDReg.Visible = false;
            tsmiDeleteReg.Enabled = false;
            tsmiDeleteFile.Enabled = false;
            tsmiRenFolderName.Enabled = false;
            tsmiMoveFolder.Enabled = false;
            tsmiPasteFolder.Enabled = false;
            tsmiDeleteFolder.Enabled = false;
            tsmiCreateFolder.Enabled = false;

            // With no right-clicked node, Update stays the only usable item.
            if (tvFolder.ContextMenuNode != null)
            {
                ACFolderTreeNode node = tvFolder.ContextMenuNode;
                // Paths starting with two colons or two backslashes get only Open, which matches
                // tsmiOpen_Click skipping the existence check for them. The create-folder check
                // after this block runs for either branch, needs both WritableCurrentFolder and
                // WritableFolder in Attr, and ignores whether the folder exists.
                if ((node.FolderPath[0] == ':' && node.FolderPath[1] == ':') ||
                    (node.FolderPath[0] == '\\' && node.FolderPath[1] == '\\'))
                {
                    tsmiOpen.Enabled = true;
                }
                else
                {
                    // Any other node can be opened in a new explorer window even when its physical
                    // folder is missing.
                    tsmiOpenWnd.Enabled = true;     //新規Explore

                    //物理フォルダがあるか
                    if (System.IO.Directory.Exists(node.FolderPath))
                    {
                        tsmiOpen.Enabled = true;    //開く

                        //内部フォルダパス有か(フォルダエクスプローラーで開いたフォルダは除外)
                        if ("" != node.InnerFolderPath)
                        {
                            // Register and the items below need an existing physical folder and a
                            // non-empty InnerFolderPath.
                            tsmiRegist.Enabled = true;  //登録
                            // DVD registration is enabled only for paths that ResMgr.DVDDriveMgr
                            // recognises as DVD drive paths.
                            if (ResMgr.DVDDriveMgr.IsDVDDrivePath(node.FolderPath))
                            {
                                tsmiDVDReg.Enabled = true;  //DVD登録
                            }
                            IFolderNodeAccesor acsr = node.FolderNodeAcs;
                            // Unregister and delete need a folder accessor reporting at least one
                            // file; a null accessor or a count of 0 keeps them disabled.
                            if ((acsr != null) && (0 < acsr.TotalFileCount))
                            {
                                tsmiDeleteReg.Enabled = true;
                                tsmiDeleteFile.Enabled = true;
                            }

                            //選択フォルダが移動しうるフォルダで無く、子孫でもない
                            if (((Attributes.Move & node.Attr) == Attributes.Move) &&
                                ((Attributes.MoveDisable & node.Attr) != Attributes.MoveDisable))
                            {
                                // Rename needs the Move flag set and MoveDisable clear in
                                // node.Attr; Move below needs EditChild in place of Move, and
                                // Delete needs the Delete flag, each also with MoveDisable clear.
                                // Example: an Attr holding Move and MoveDisable enables none of
                                // the three.
                                tsmiRenFolderName.Enabled = true;
                            }

                            //選択フォルダが移動しうるフォルダで無く、子孫でもない
                            if (((Attributes.EditChild & node.Attr) == Attributes.EditChild) &&
                                ((Attributes.MoveDisable & node.Attr) != Attributes.MoveDisable))
                            {
                                tsmiMoveFolder.Enabled = true;
                            }

                            //選択フォルダが削除しうるフォルダで無い、子孫でもない
                            if (((Attributes.Delete & node.Attr) == Attributes.Delete) &&
                                ((Attributes.MoveDisable & node.Attr) != Attributes.MoveDisable))
                            {
                                tsmiDeleteFolder.Enabled = true;
                            }

                            //Drag移動先がNullでない
                            if (tvFolder.TargetNode != null)
                            {
                                // Paste is enabled only while a node marked by an earlier Move is
                                // still held in TargetNode.
                                tsmiPasteFolder.Enabled = true;
                            }
                        }
                    }
                }

                //選択フォルダのアクセス権が物理フォルダ書き込みカレントディレクトリ
                if (((Attributes.WritableCurrentFolder & node.Attr) == Attributes.WritableCurrentFolder) &&
                    ((Attributes.WritableFolder & node.Attr) == Attributes.WritableFolder))
                {
                    //新規フォルダが作成できるフォルダ
                    tsmiCreateFolder.Enabled = true;
                }
            }
        }
    }
}
