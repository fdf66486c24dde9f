/*
 * Shows a dialog for entering tags one per line, alongside a tag-category tree (tvCtg) that can
 * itself be edited. Callers read the text box lines through TagLines and the chosen apply mode
 * through ModMethod. Tags reach the text box by dragging "ACSelectedTags" data onto it, by
 * double-clicking tag nodes, or by inserting folder-name placeholders from its context menu. Tree
 * edits are not applied to the tree directly: each handler builds a command object and runs it
 * with ResMgr.ACFileSys.Exec. The tree is refreshed from the TagCategoryCanged event, which the
 * form subscribes to in Load and unsubscribes from in FormClosed. The node-menu handlers share
 * tvCtg.ContextMenuNode and reset it to null when they finish.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// タグの入力フォームクラス
    /// </summary>
    public partial class WndInputTagLInes : Form
    {
        #region Enum型宣言
        /// <summary>
        /// 変更タグの修正方法の列挙型
        /// </summary>
        public enum ModMethodType
        {
            /// <summary>
            /// 指定したタグで書換え
            /// </summary>
            Rewrite,

            /// <summary>
            /// 指定したタグを追加
            /// </summary>
            Add,

            /// <summary>
            /// 指定したタグを削除
            /// </summary>
            Delete
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// タグのリストプロパティ
        /// </summary>
        public string[] TagLines
        {
            // Reads and writes the text box directly, so setting this replaces the whole content
            // and getting it returns whatever the user has typed.
            get { return txtTags.Lines; }
            set { txtTags.Lines = value; }
        }

        /// <summary>
        /// 書換えのみを許可するかどうか
        /// </summary>
        public bool RewriteOnly
        {
            // No separate field holds this flag: the getter reads only rbAdd.Enabled, which the
            // setter keeps in step with rbDelete.
            get { return !rbAdd.Enabled; }
            set
            {
                // The setter also switches the window title between the rewrite-only message and
                // the normal one that the constructor sets.
                this.Text = value ? ResMgr.Msgs.M0055C : ResMgr.Msgs.M0052F;
                rbAdd.Enabled = !value;
                rbDelete.Enabled = !value;
            }
        }

        /// <summary>
        /// 指定した変更方法
        /// </summary>
        public ModMethodType ModMethod
        {
            // Add is tested before Delete, and Rewrite is the fallback when neither is checked;
            // rbRewrite is the button checked at design time.
            get { return rbAdd.Checked ? ModMethodType.Add : rbDelete.Checked ? ModMethodType.Delete : ModMethodType.Rewrite; }
        }
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public WndInputTagLInes()
        {
            // フォームの初期化
            InitializeComponent();

            // UI要素初期化
            this.Text = ResMgr.Msgs.M0052F;
            // The designer texts are placeholders; every visible caption is replaced here from the
            // message resources.
            btnOK.Text = ResMgr.Msgs.M00500;
            btnCancel.Text = ResMgr.Msgs.M00501;
            tsmiUpdate.Text = ResMgr.Msgs.M02002;
            tsmiRename.Text = ResMgr.Msgs.M02003;
            tsmiCreate.Text = ResMgr.Msgs.M02004;
            tsmiDelete.Text = ResMgr.Msgs.M02005;
            tsmiNewCategory.Text = ResMgr.Msgs.M02006;
            // One checkbox caption joins the expand and collapse messages with a slash, because a
            // single control toggles both actions.
            chkExpand.Text = ResMgr.Msgs.M0200C + "/" + ResMgr.Msgs.M0200D;
            groupBox1.Text = ResMgr.Msgs.M0200E;
            rbRewrite.Text = ResMgr.Msgs.M0053C;
            rbAdd.Text = ResMgr.Msgs.M0053D;
            rbDelete.Text = ResMgr.Msgs.M0053E;
            tsmiFolderName.Text = ResMgr.Msgs.M0200F;
            tsmiUpperFolderName.Text = ResMgr.Msgs.M02010;
            label1.Text = ResMgr.Msgs.M02012;

            // TreeViewのイベントハンドラ
            tvCtg.AllowDrop = true;
            // The tree only raises these events; the handlers below turn a rename or a drop into a
            // command on ResMgr.ACFileSys.
            tvCtg.TagNameChanging += new NodeNameChangingHandler(tvCtg_TagNameChanging);
            tvCtg.NodeDragDrop += new DragDropTreeViewHandler(tvCtg_NodeDragDrop);

            // A double-click appends the tree's selected tag names to the text box.
            tvCtg.TagNodeDoubleClick += new EventHandler(tvCtg_TagNodeDoubleClick);

            // TextBoxのイベントハンドラ
            txtTags.AllowDrop = true;
            // DragOver reuses the DragEnter handler, so the effect is worked out again on every
            // mouse move over the box.
            txtTags.DragEnter += new DragEventHandler(txtTags_DragEnter);
            txtTags.DragOver += new DragEventHandler(txtTags_DragEnter);
            txtTags.DragDrop += new DragEventHandler(txtTags_DragDrop);
        }

        #region イベントハンドラ
        /// <summary>
        /// タグ入力テキストボックスのドラッグエンター
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void txtTags_DragEnter(object sender, DragEventArgs e)
        {
            // Data without the "ACSelectedTags" format, or a drag source that does not allow Copy,
            // leaves e.Effect unset, so the box refuses the drop.
            if (e.Data.GetDataPresent("ACSelectedTags") == false) return;

            if ((e.AllowedEffect & DragDropEffects.Copy) != DragDropEffects.Copy) return;

            e.Effect = DragDropEffects.Copy;
        }

        /// <summary>
        /// タグ入力テキストボックスのドラッグドロップ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void txtTags_DragDrop(object sender, DragEventArgs e)
        {
            // The drop handler repeats both checks before it reads the data.
            if (e.Data.GetDataPresent("ACSelectedTags") == false) return;

            if ((e.AllowedEffect & DragDropEffects.Copy) != DragDropEffects.Copy) return;

            // The data is cast to a StringCollection and each name is appended after the current
            // lines with no duplicate check; lines ["a"] plus dropped ["b","a"] give
            // ["a","b","a"].
            System.Collections.Specialized.StringCollection scTagNames =
                (System.Collections.Specialized.StringCollection)e.Data.GetData("ACSelectedTags");

            List<string> tags = new List<string>(txtTags.Lines);

            for (int i = 0; i < scTagNames.Count; i++)
                tags.Add(scTagNames[i]);

            txtTags.Lines = tags.ToArray();
        }

        void tvCtg_TagNodeDoubleClick(object sender, EventArgs e)
        {
            // The selected names are appended as they come, without removing tags already in the
            // box.
            List<string> tags = new List<string>(txtTags.Lines);
            tags.AddRange(tvCtg.GetSelectedTagNames);
            txtTags.Lines = tags.ToArray();
        }

        /// <summary>
        /// フォームロード時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void WndInputMultiLineText_Load(object sender, EventArgs e)
        {
            // The tree's menus are attached here rather than in the constructor: node right-clicks
            // use contextMenuStrip, and clicks on empty space use cmsCategory.
            tvCtg.NodeContextMenuStrip = contextMenuStrip;
            tvCtg.SpaceContextMenuStrip = cmsCategory;

            tvCtg.InitOptFiles(-1, "");

            // ResMgr.ACFileSys is shared beyond this form, so the subscription must be removed in
            // FormClosed; otherwise the event would keep calling into a closed form and its tree.
            ResMgr.ACFileSys.TagCategoryCanged += new ACTagCategoryChangedEvent(ACFileSys_TagCategoryCanged);

            // Restoring the saved state raises CheckedChanged only if the value actually changes,
            // which then expands or collapses the whole tree.
            chkExpand.Checked = ResMgr.Params.WndInputTagLinesExpanded;
        }

        /// <summary>
        /// フォーム閉じだとき
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void WndInputMultiLineText_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Removing a newly built delegate works because delegates compare equal when their
            // target object and method match.
            ResMgr.ACFileSys.TagCategoryCanged -= new ACTagCategoryChangedEvent(ACFileSys_TagCategoryCanged);
        }

        /// <summary>
        /// タグカテゴリーが更新された
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ACFileSys_TagCategoryCanged(object sender, ACTagCategoryChangedEventArgs e)
        {
            // A known category identifier refreshes only that category's children; an unknown one,
            // such as a category just added, rebuilds the top level.
            TreeNode nd = tvCtg.GetCategoryNode(e.Identifier);
            if (nd != null)
            {
                tvCtg.UpdateSubNode(nd);
            }
            else
            {
                tvCtg.UpdateTopNode();
            }
        }

        /// <summary>
        /// 罫コンテキストメニューをオープン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void contextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Update is always available. Rename, Create and Delete start disabled and are enabled
            // only when a node was right-clicked.
            tsmiUpdate.Enabled = true;
            tsmiRename.Enabled = false;
            tsmiCreate.Enabled = false;
            tsmiDelete.Enabled = false;

            TreeNode node = tvCtg.ContextMenuNode;
            if (node != null)
            {
                // A tag node has a non-long Tag and passes through the first test; a category node
                // passes unless its identifier is the unclassified category, which gets Update
                // only.
                if (!(node.Tag is long) || (long)node.Tag != ResMgr.TagCategoryList.unclassifiedTagCategory.Identifier)
                {
                    // Create adds a tag to a category, so it is offered only on top-level nodes;
                    // tag nodes get just Rename and Delete.
                    if (node.Parent == null)
                    {
                        tsmiCreate.Enabled = true;
                    }

                    tsmiRename.Enabled = true;
                    tsmiDelete.Enabled = true;
                }
            }
        }

        /// <summary>
        /// コンテキストメニューの[更新]がクリックされたときの処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiUpdate_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode parentNode = tvCtg.ContextMenuNode;
                if (parentNode != null)
                {
                    // Update reloads the level that holds the clicked node: the whole top level
                    // for a category, or the parent category's children for a tag.
                    if (parentNode.Parent == null)
                        tvCtg.UpdateTopNode();
                    else
                        tvCtg.UpdateSubNode(parentNode.Parent);
                }

                tvCtg.ContextMenuNode = null;
            }
            catch (Exception ex)
            {
                // Every handler in the form uses the same catch pattern: log the exception, then
                // show one generic error message.
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);
                MessageBox.Show(this, ResMgr.Msgs.M00026, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// コンテキストメニューの[名前変更]がクリックされたときの処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiRename_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode parentNode = tvCtg.ContextMenuNode;
                if (parentNode != null)
                {
                    // This only starts the label edit; the new name is checked and applied later,
                    // in tvCtg_TagNameChanging.
                    tvCtg.EditNodeText(parentNode);
                }

                tvCtg.ContextMenuNode = null;
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);
                MessageBox.Show(this, ResMgr.Msgs.M00026, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// コンテキストメニューの[作成]がクリックされたときの処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiCreate_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode pnd = tvCtg.ContextMenuNode;
                // Only category nodes, whose Tag is a long identifier, can receive a new tag.
                if (pnd != null && pnd.Tag is long)
                {
                    string s = ResMgr.Msgs.M02008;
                    string newTagName;
                    int n = 0;
                    newTagName = s;
                    // Finds an unused default name in this category. When the base name s and
                    // "s(1)" both exist, the loop checks s twice (n goes 0 then 1), moves to
                    // "s(1)" (n=2), then to "s(2)" (n=3), and stops on "s(2)".
                    while (tvCtg.GetTreeNode((long)pnd.Tag, newTagName) != null)
                    {
                        if (n != 0)
                            newTagName = s + "(" + n.ToString() + ")";
                        n++;
                    }

                    AddTagToCategoryCmdProc cmd =
                        new AddTagToCategoryCmdProc((long)pnd.Tag, pnd.Text, new string[] { newTagName });
                    ResMgr.ACFileSys.Exec(cmd);
                    // On failure the message names both the category and the tag that could not be
                    // added.
                    if (cmd.Result == false)
                    {
                        MessageBox.Show(this, string.Format(ResMgr.Msgs.M0006C, pnd.Text, newTagName),
                            ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        // The new node is looked up again after Exec. If the tree has not picked
                        // up the new tag by then, no edit is started.
                        TreeNode nd = tvCtg.GetTreeNode((long)pnd.Tag, newTagName);
                        if (nd != null)
                        {
                            // The category is expanded first so the new tag node is visible when
                            // its label edit begins.
                            if (nd.Parent.IsExpanded == false)
                                nd.Parent.Expand();

                            tvCtg.EditNodeText(nd);
                        }
                    }
                }

                tvCtg.ContextMenuNode = null;
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);
                MessageBox.Show(this, ResMgr.Msgs.M00026, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// コンテキストメニューの[削除]がクリックされたときの処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiDelete_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode node = tvCtg.ContextMenuNode;
                if (node != null)
                {
                    // A category node removes the whole category. A tag node under a category
                    // removes only that tag from it. Any other node is ignored, and the Result is
                    // not checked here.
                    if (node.Tag is long)
                    {
                        RemoveTagCategoryCmdProc cmd = new RemoveTagCategoryCmdProc((long)node.Tag, node.Text);
                        ResMgr.ACFileSys.Exec(cmd);
                    }
                    else if (node.Parent != null && node.Parent.Tag is long)
                    {
                        DeleteTagFromCategoryCmdProc cmd = new DeleteTagFromCategoryCmdProc((long)node.Parent.Tag, node.Parent.Text, node.Text);
                        ResMgr.ACFileSys.Exec(cmd);
                    }
                }

                tvCtg.ContextMenuNode = null;
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);
                MessageBox.Show(this, ResMgr.Msgs.M00026, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// カテゴリー表のコンテキストメニューの[カテゴリー名の追加]がクリックされたときの処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void tsmiNewCategory_Click(object sender, EventArgs e)
        {
            try
            {
                // Unlike tag creation, the new category always gets the plain default name, with
                // no search for an unused one.
                AddTagCategoryCmdProc cmd = new AddTagCategoryCmdProc(ResMgr.Msgs.M02007);
                ResMgr.ACFileSys.Exec(cmd);

                if (cmd.Result == false)
                {
                    MessageBox.Show(this, string.Format(ResMgr.Msgs.M00068, ResMgr.Msgs.M02007),
                        ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    // cmd.NewTagCategory is read only after a successful Result, to find the new
                    // node and open its name for editing.
                    TreeNode nd = tvCtg.GetCategoryNode(cmd.NewTagCategory.Identifier);
                    if (nd != null)
                    {
                        tvCtg.EditNodeText(nd);
                    }
                }
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);
                MessageBox.Show(this, ResMgr.Msgs.M00026, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// タグカテゴリーツリーのノードの編集の変更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tvCtg_TagNameChanging(object sender, NodeNameChangedEventArgs e)
        {
            try
            {
                TreeNode editTarget = e.Node;
                if (editTarget != null)
                {
                    // Category nodes are renamed by identifier. Tag nodes are renamed within their
                    // parent category after a duplicate check, and setting EditCancel reports any
                    // rejection back to the tree.
                    if (editTarget.Tag is long)
                    {
                        ChangeTagCategoryCmdProc cmd = new ChangeTagCategoryCmdProc((long)editTarget.Tag, e.NewNodeText);
                        ResMgr.ACFileSys.Exec(cmd);
                        if (cmd.Result == false) e.EditCancel = true;
                    }
                    else if (editTarget.Parent != null && editTarget.Parent.Tag is long)
                    {
                        // If another tag in the same category already has the requested name, the
                        // user is told and the edit is cancelled without running a command.
                        TreeNode sameNdTag = tvCtg.GetTreeNode((long)editTarget.Parent.Tag, e.NewNodeText);
                        if (sameNdTag != null)
                        {
                            MessageBox.Show(this, ResMgr.Msgs.M01605, ResMgr.ACAplName,
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
                            e.EditCancel = true;
                        }
                        else
                        {
                            ChangeTagOnCategoryCmdProc cmd =
                                new ChangeTagOnCategoryCmdProc((long)editTarget.Parent.Tag, editTarget.Parent.Text,
                                    editTarget.Text, e.NewNodeText);
                            ResMgr.ACFileSys.Exec(cmd);
                            if (cmd.Result == false)
                            {
                                e.EditCancel = true;
                            }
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

        /// <summary>
        /// タグカテゴリーツリーのノードのドラッグドロップ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void tvCtg_NodeDragDrop(object sender, DragDropTreeViewEventArgs e)
        {
            // A drop onto a node keeps only the names not already in that category; with "a"
            // present, dropping "a" and "b" adds ["b"]. If every name is already present, the
            // command still runs with an empty array.
            System.Collections.Specialized.StringCollection scTagNames =
                (System.Collections.Specialized.StringCollection)e.Data.GetData("ACSelectedTags");
            List<string> tagNames = new List<string>();

            for (int i = 0; i < scTagNames.Count; i++)
            {
                // e.Node.Tag is cast straight to long, so the drop target has to be a category
                // node.
                if (tvCtg.GetTreeNode((long)e.Node.Tag, scTagNames[i]) == null)
                    tagNames.Add(scTagNames[i]);
            }

            AddTagToCategoryCmdProc cmdAdd = new AddTagToCategoryCmdProc((long)e.Node.Tag, e.Node.Text, tagNames.ToArray());
            ResMgr.ACFileSys.Exec(cmdAdd);
        }
        #endregion

        #region ボタンイベント
        /// <summary>
        /// OK
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // DialogResult is set before Close so that the caller sees OK after the dialog
            // returns.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// キャンセル
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        #endregion

        #region UI イベント
        /// <summary>
        /// 全展開と全畳みのチェックボックスのイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void chkExpand_CheckedChanged(object sender, EventArgs e)
        {
            // The whole tree is expanded or collapsed, and the choice is stored in ResMgr.Params
            // so that Load restores it next time.
            if (chkExpand.Checked)
            {
                tvCtg.NodeExpandAll();
            }
            else
            {
                tvCtg.NodeCloseAll();
            }

            ResMgr.Params.WndInputTagLinesExpanded = chkExpand.Checked;
        }

        /// <summary>
        /// タグ文字列登録用ボタンのイベント、フォルダ名取得
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiFolderName_Click(object sender, EventArgs e)
        {
            try
            {
                // Replaces the current selection in the text box with the folder-name placeholder.
                insertTagParameter("%FolderName%");
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);
                MessageBox.Show(this, ResMgr.Msgs.M00026, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// タグ文字列登録用ボタンのイベント、上位階層取得
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiUpperFolderName_Click(object sender, EventArgs e)
        {
            try
            {
                string upperFolderName = "";
                // The folder picker starts at the user's Personal folder. Cancelling returns
                // without touching the text box.
                using (FolderBrowserDialog dlg = new FolderBrowserDialog())
                {
                    dlg.Description = ResMgr.Msgs.M02011;
                    dlg.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    if (dlg.ShowDialog() == DialogResult.Cancel) return;
                    // The chosen path is embedded in the placeholder; picking C:\Photos inserts
                    // "%UpperFolderNames%<C:\Photos>".
                    upperFolderName = string.Format("%UpperFolderNames%<{0}>", dlg.SelectedPath);
                }
                insertTagParameter(upperFolderName);
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);
                MessageBox.Show(this, ResMgr.Msgs.M00026, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 特殊文字列を挿入する
        /// </summary>
        private void insertTagParameter(string parameter)
        {
            System.Text.StringBuilder newTagText = new System.Text.StringBuilder();

            // The text is split around the current selection, so any selected text is dropped and
            // replaced by the parameter.
            string beforeTagText = txtTags.Text.Substring(0, txtTags.SelectionStart);
            string afterTagText = txtTags.Text.Substring(txtTags.SelectionStart + txtTags.SelectionLength);

            newTagText.Append(beforeTagText);
            // The insert position is saved before appending. With Text "abcdef", SelectionStart 2
            // and SelectionLength 2, the result is "ab%FolderName%ef", with start 2.
            int start = newTagText.Length;
            newTagText.Append(parameter);
            newTagText.Append(afterTagText);

            // Assigning Text resets the selection, so the inserted parameter is then selected
            // again from the saved start, 12 characters long for "%FolderName%".
            txtTags.Text = newTagText.ToString();
            txtTags.SelectionStart = start;
            txtTags.SelectionLength = parameter.Length;
        }
        #endregion
    }
}
