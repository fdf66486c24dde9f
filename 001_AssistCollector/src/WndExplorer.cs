/*
 * Shows one ACFileList in a dock panel, either as an owner-drawn thumbnail view (ilvFile) or as a
 * virtual-mode grid (dgvFile), chosen by listInfo.ViewType, and keeps selection, thumbnails, drag
 * and drop and a context menu in step with the list. SetACFileList hooks the list's change event
 * and calls showView; later changes come through acFileList_ACFileChanged and updateCount, which
 * find the remembered selectedFiles and currentFile again by identity. Thumbnails are drawn from
 * the thumbnail manager's cache, and misses are queued in thumbReqList and issued one at a time by
 * a posted requestThumb. The manager's change notification clears the queue and repaints, so
 * drawing queues any files still missing. The updatingView flag makes the selection handler ignore
 * selection changes made by the code itself, and menu actions run through execMenu, which reads
 * the current selection and logs and reports any exception.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// ファイル一覧ウインドウ
    /// ACFileListInfo.ViewType が 2 なら詳細表示、3 なら登録状況表示（詳細表示）、それ以外はサムネイル表示
    /// </summary>
    public partial class WndExplorer : ACDockPanel
    {
        /// <summary>
        /// ACMouseEnter and ACMouseLeave are raised from view_MouseEnter and view_MouseLeave, with
        /// the inner view as sender.
        /// </summary>
        public event EventHandler ACMouseEnter;
        public event EventHandler ACMouseLeave;
        /// <summary>
        /// Raised at the end of SetACFileList, after the new list is already shown.
        /// </summary>
        public event EventHandler ACFileListChanged;

        /// <summary>
        /// 詳細表示のカラム名（ACParams の WndMain｛カラム名｝Width / Visible / SeqNo に対応）
        /// </summary>
        private static readonly string[] columnNames = { "Thumbnail", "FileName", "Size", "Extension", "Tags",
            "CreateDate", "RegDate", "PixelCount", "Duration", "Bitrate", "AudioInfo", "VideoInfo", "FileCount", "Path" };

        /// <summary>表示中のリスト情報</summary>
        private ACFileListInfo listInfo;

        /// <summary>表示中のリスト</summary>
        private ACFileList acFileList;

        /// <summary>サムネイル表示中か（false は詳細表示）</summary>
        private bool thumbMode = true;

        /// <summary>リストの変更通知が中断中か</summary>
        private bool suspended = false;

        /// <summary>表示更新中（選択変更を無視する）</summary>
        private bool updatingView = false;

        /// <summary>カレントウインドウか</summary>
        private bool current = false;

        /// <summary>選択中とカレントのファイル（リストが変わった時に同じファイルを選択し直す）</summary>
        private ACFile[] selectedFiles = new ACFile[0];
        /// <summary>
        /// currentFile is null when there is no current item. updateCount looks it up again in the
        /// changed list to decide whether file info and preview must be refreshed.
        /// </summary>
        private ACFile currentFile = null;

        /// <summary>サムネイルキャッシュの利用者ID</summary>
        private int thumbCacheId;

        /// <summary>表示でサムネイルがなかったファイル</summary>
        private List<ACFile> thumbReqList = new List<ACFile>();

        /// <summary>サムネイルの読み込みを要求中、または読み込めなかったファイル</summary>
        private HashSet<ACFile> thumbReadSet = new HashSet<ACFile>();

        /// <summary>サムネイル要求の処理を予約済みか</summary>
        private bool thumbReqPosted = false;

        /// <summary>詳細表示で直前に値を取得した行とその情報</summary>
        private int cacheRow = -1;
        /// <summary>
        /// cacheComInfo and cacheExInfo belong to the row in cacheRow. The grid asks for each cell
        /// separately, so a row's info is fetched once and reused for its other columns. Every list
        /// change or repaint sets cacheRow to -1 so stale info is not reused.
        /// </summary>
        private ACFileComInfo cacheComInfo;
        private ACFileExInfo cacheExInfo;

        /// <summary>詳細表示でドラッグを始めない範囲（左ボタンを押した位置の周り）</summary>
        private Rectangle dragBox = Rectangle.Empty;

        /// <summary>メニューに追加した外部コマンドの項目</summary>
        private List<ToolStripMenuItem> cmdItemList = new List<ToolStripMenuItem>();

        /// <summary>
        /// カレントウインドウか（タブのアイコンで示す）
        /// </summary>
        public bool Current
        {
            get { return current; }
            set
            {
                current = value;
                // A current window shows ResMgr.ItemIcon16 and any other shows the list's symbol
                // icon. acFileList must already be set by SetACFileList before this setter runs.
                this.Icon = value ? ResMgr.ItemIcon16 : acFileList.SymbolIcon;
            }
        }

        public WndExplorer()
        {
            // The designer controls must exist before their texts and handlers are set below.
            InitializeComponent();

            // コンテキストメニューテキスト設定
            tsmiRename.Text = ResMgr.Msgs.M01507;                               //名前の変更
            tsmiChangeFolder.Text = ResMgr.Msgs.M00527 + ResMgr.Msgs.M0053B;    //フォルダ名変更
            tsmiCreationDate.Text = ResMgr.Msgs.M00529 + ResMgr.Msgs.M0053B;    //作成日時変更
            tsmiRegistrationDate.Text = ResMgr.Msgs.M0052A + ResMgr.Msgs.M0053B;//登録日時変更
            tsmiSlimer.Text = ResMgr.Msgs.M01719;                               //ファイル名一括変換
            tsmiTag.Text = ResMgr.Msgs.M0052F;                                  //タグ変更
            tsmiThumb.Text = ResMgr.Msgs.M02316;                                //サムネイル変更
            tsmiGifAnime.Text = ResMgr.Msgs.M0231E;                             //GIFアニメの作成
            tsmiProperty.Text = ResMgr.Msgs.M0052E;                             //ファイル情報
            tsmiAnalyze.Text = ResMgr.Msgs.M0231F;                              //選択した登録済み画像ファイル解析
            tsmiUnReg.Text = ResMgr.Msgs.M00075;                                //登録解除
            tsmiDeleteFile.Text = ResMgr.Msgs.M00076;                           //ファイル削除
            tsmiOtherCmd.Text = ResMgr.Msgs.M0231A;                             //その他のコマンド
            tsmiView.Text = ResMgr.Msgs.M02311;                                 //ビューを切替える
            tsmiThumbView.Text = ResMgr.Msgs.M02313;                            //サムネイル表示
            tsmiDetailView.Text = ResMgr.Msgs.M02314;                           //詳細表示
            tsmiRegistView.Text = ResMgr.Msgs.M02315;                           //登録状況表示
            tsmiSelectAll.Text = ResMgr.Msgs.M0231B;                            //全て選択

            // SelectUpperLimit passes the configured limit on selection size to the thumbnail
            // view.
            ilvFile.Font = ResMgr.LVFont;
            ilvFile.SelectUpperLimit = ResMgr.Params.SelectUpperLimit;
            ilvFile.DrawItem += new DrawItemEventHandler(ilvFile_DrawItem);
            // The thumbnail view's CurrentIndexChange and the grid's SelectionChanged both go to
            // view_SelectionChanged, so file info and preview follow either view.
            ilvFile.CurrentIndexChange += new EventHandler(view_SelectionChanged);
            ilvFile.MouseEnter += new EventHandler(view_MouseEnter);
            ilvFile.MouseLeave += new EventHandler(view_MouseLeave);
            ilvFile.DragStart += new ACViewDragAndDropEventHandler(view_DragStart);
            // DragEnter and DragOver share one handler, so the drop effect is worked out on entry
            // and again on every move.
            ilvFile.DragEnter += new DragEventHandler(view_DragOver);
            ilvFile.DragOver += new DragEventHandler(view_DragOver);
            ilvFile.DragDrop += new DragEventHandler(view_DragDrop);

            dgvFile.Font = ResMgr.DGVFont;
            // Columns are created before the grid's ColumnWidthChanged and
            // ColumnDisplayIndexChanged are hooked below. Because of this order, setting widths
            // and DisplayIndex during creation does not write back into ACParams.
            createColumns();
            dgvFile.CellValueNeeded += new DataGridViewCellValueEventHandler(dgvFile_CellValueNeeded);
            dgvFile.CellPainting += new DataGridViewCellPaintingEventHandler(dgvFile_CellPainting);
            dgvFile.CellFormatting += new DataGridViewCellFormattingEventHandler(dgvFile_CellFormatting);
            dgvFile.CellMouseDown += new DataGridViewCellMouseEventHandler(dgvFile_CellMouseDown);
            dgvFile.SelectionChanged += new EventHandler(view_SelectionChanged);
            dgvFile.ColumnWidthChanged += new DataGridViewColumnEventHandler(dgvFile_ColumnWidthChanged);
            dgvFile.ColumnDisplayIndexChanged += new DataGridViewColumnEventHandler(dgvFile_ColumnDisplayIndexChanged);
            dgvFile.MouseEnter += new EventHandler(view_MouseEnter);
            dgvFile.MouseLeave += new EventHandler(view_MouseLeave);
            dgvFile.MouseDown += new MouseEventHandler(dgvFile_MouseDown);
            dgvFile.MouseMove += new MouseEventHandler(dgvFile_MouseMove);
            dgvFile.DragEnter += new DragEventHandler(view_DragOver);
            dgvFile.DragOver += new DragEventHandler(view_DragOver);
            dgvFile.DragDrop += new DragEventHandler(view_DragDrop);
        }

        /// <summary>
        /// ウインドウ情報取得（表示中のリスト情報を位置とともに保存する）
        /// </summary>
        public override ACWndInfo GetACWndInfo(int wndId)
        {
            // The base call's result is not used; this window returns its own ACWndInfo that
            // carries listInfo.
            base.GetACWndInfo(wndId);

            // The current item and the first visible position are saved into listInfo so showView
            // can restore them. The thumbnail view supplies its own FirstDisplayIndex, and the
            // grid supplies FirstDisplayedScrollingRowIndex.
            listInfo.CurrentIndex = getCurrentIndex();
            listInfo.FirstDisplayIndex = thumbMode ? ilvFile.FirstDisplayIndex : dgvFile.FirstDisplayedScrollingRowIndex;
            return new ACWndInfo(typeof(WndExplorer), listInfo);
        }

        /// <summary>
        /// 表示するファイル一覧を設定する
        /// </summary>
        public void SetACFileList(ACFileListInfo info)
        {
            // 表示方法はウインドウのものを引き継ぐ
            if (listInfo != null && info != listInfo)
            {
                // The view type comes over from the old list info only when a different object is
                // passed in. changeViewType passes the same listInfo, so its newly set ViewType is
                // kept.
                info.ViewType = listInfo.ViewType;
            }
            if (acFileList != null)
            {
                // The old list is unhooked so its notifications no longer reach this window.
                // Removing a new delegate instance with the same target and method detaches the
                // existing one.
                acFileList.ACFileChangedHandler -= new ACFileChangedEvent(acFileList_ACFileChanged);
            }

            listInfo = info;
            // The window manager supplies the list object for this info. Its change events are
            // hooked at once so that changes from now on reach updateCount.
            acFileList = ResMgr.WndMgr.GetACFileList(info);
            acFileList.ACFileChangedHandler += new ACFileChangedEvent(acFileList_ACFileChanged);
            // A Suspend received from the old list must not hold back updates from the new one.
            suspended = false;
            // Both thumbnail queues may refer to files of the old list, so they start empty.
            thumbReqList.Clear();
            thumbReadSet.Clear();

            this.Text = info.Text;
            this.ToolTipText = info.ToolTipText;
            // Same icon rule as the Current setter.
            this.Icon = current ? ResMgr.ItemIcon16 : acFileList.SymbolIcon;

            // The view is filled before ACFileListChanged fires, so subscribers see the new
            // contents.
            showView();

            if (ACFileListChanged != null)
            {
                ACFileListChanged(this, new EventArgs());
            }
        }

        #region 表示
        /// <summary>
        /// リスト情報の表示方法でリストを表示する
        /// </summary>
        private void showView()
        {
            // While this flag is set, selection events raised by the RowCount, CurrentCell and
            // Activate calls are ignored. finally clears it even if something throws.
            updatingView = true;
            try
            {
                // ViewType 2 and 3 use the grid; any other value, such as 1, uses thumbnails.
                thumbMode = (listInfo.ViewType != 2 && listInfo.ViewType != 3);
                int count = acFileList.Count;
                // The saved index is clamped to the last item. For example, a saved 10 with 5
                // files gives 4, and an empty list gives -1, so nothing is made current.
                int currentIndex = Math.Min(listInfo.CurrentIndex, count - 1);
                // Rows may now belong to another list, so cached row info is dropped.
                cacheRow = -1;

                if (thumbMode)
                {
                    dgvFile.Visible = false;
                    // The hidden grid is emptied so it stops asking for cell values.
                    dgvFile.RowCount = 0;
                    ilvFile.Activate(ResMgr.Params.ThumbSize, count, currentIndex, listInfo.FirstDisplayIndex);
                    ilvFile.Visible = true;
                }
                else
                {
                    ilvFile.Visible = false;
                    // The hidden thumbnail view is reactivated with zero items and no current
                    // item.
                    ilvFile.Activate(ResMgr.Params.ThumbSize, 0, -1, 0);
                    // Setting RowCount to 0 before count discards all existing rows, so no row
                    // state is left over from the previous list or view.
                    dgvFile.RowCount = 0;
                    dgvFile.RowCount = count;
                    dgvFile.Visible = true;
                    // The grid's current cell must be a visible one, so the current row is entered
                    // through its first visible column.
                    if (0 <= currentIndex)
                    {
                        dgvFile.ClearSelection();
                        dgvFile.CurrentCell = dgvFile.Rows[currentIndex].Cells[firstVisibleColumn()];
                    }
                    // 0 is already the top, so only a positive, in-range first row is applied. A
                    // stale value beyond the list is ignored.
                    if (0 < listInfo.FirstDisplayIndex && listInfo.FirstDisplayIndex < count)
                    {
                        dgvFile.FirstDisplayedScrollingRowIndex = listInfo.FirstDisplayIndex;
                    }
                }
            }
            finally
            {
                updatingView = false;
            }
            // Runs after updatingView is cleared. It only records what ended up selected and does
            // not push it to file info or preview.
            rememberSelection();
        }

        /// <summary>
        /// リストの件数変更を表示に反映する（選択とカレントは同じファイルの新しい位置に移し、
        /// リストから外れたファイルの選択は外す。カレントが動いたらファイル情報とプレビューも合わせる）
        /// </summary>
        private void updateCount()
        {
            // Builds a set of the remembered files, then finds their positions in the changed
            // list. For example, with B and D remembered and the list now [A, B, C], selectedIndex
            // is [1] and D drops out of the selection.
            HashSet<ACFile> selectedSet = new HashSet<ACFile>(selectedFiles);
            int[] selectedIndex = Enumerable.Range(0, acFileList.Count).Where((int index) => selectedSet.Contains(acFileList[index])).ToArray();
            // IndexOf gives -1 when the current file has left the list.
            int currentIndex = (currentFile != null) ? acFileList.IndexOf(currentFile) : -1;
            // Compares the file's new position with the view's current index before the update.
            // For example, if the current file was at row 3 and is now at row 2, currentMoved is
            // true.
            bool currentMoved = (currentIndex != getCurrentIndex());
            updatingView = true;
            try
            {
                cacheRow = -1;
                if (thumbMode)
                {
                    // Count is set before the indices so that they fall within the new range.
                    ilvFile.Count = acFileList.Count;
                    ilvFile.SelectedIndex = selectedIndex;
                    ilvFile.CurrentIndex = currentIndex;
                }
                else
                {
                    // When the current file is gone, CurrentCell is set to null, which leaves the
                    // grid with no current row.
                    dgvFile.RowCount = acFileList.Count;
                    dgvFile.CurrentCell = (0 <= currentIndex) ? dgvFile.Rows[currentIndex].Cells[firstVisibleColumn()] : null;
                    // The selection is cleared after the current cell moves, then only the
                    // remembered rows are selected again.
                    dgvFile.ClearSelection();
                    foreach (int index in selectedIndex)
                    {
                        dgvFile.Rows[index].Selected = true;
                    }
                    // Visible cells may still show values for the old row order, so the whole grid
                    // is repainted.
                    dgvFile.Invalidate();
                }
            }
            finally
            {
                updatingView = false;
            }
            if (currentMoved)
            {
                // Called after updatingView is cleared, so the handler records the new selection
                // and updates file info and preview. When the current file kept its position, file
                // info and preview are not updated.
                view_SelectionChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 表示中のビューを再描画する
        /// </summary>
        private void invalidateView()
        {
            // Cached row info is dropped so the repaint reads fresh values.
            cacheRow = -1;
            if (thumbMode) ilvFile.Invalidate(); else dgvFile.Invalidate();
        }

        /// <summary>
        /// カレントのファイル位置
        /// </summary>
        private int getCurrentIndex()
        {
            if (thumbMode) return ilvFile.CurrentIndex;
            // -1 when the grid has no current cell, for example after an empty list or a removed
            // current file.
            return (dgvFile.CurrentCell != null) ? dgvFile.CurrentCell.RowIndex : -1;
        }

        /// <summary>
        /// 選択中のファイル（表示順）
        /// </summary>
        private ACFile[] getSelectedFiles()
        {
            // Each index is mapped to its file in the same order, so the result follows
            // getSelectedIndex.
            return Array.ConvertAll(getSelectedIndex(), (int index) => acFileList[index]);
        }

        /// <summary>
        /// 選択中とカレントのファイルを覚える（カレントのファイルを返す）
        /// </summary>
        private ACFile rememberSelection()
        {
            // currentFile becomes null when the index is -1 or past the list. This can happen
            // while the list has shrunk but the view has not caught up yet.
            int index = getCurrentIndex();
            selectedFiles = getSelectedFiles();
            currentFile = (0 <= index && index < acFileList.Count) ? acFileList[index] : null;
            return currentFile;
        }

        /// <summary>
        /// 選択中の位置（昇順）
        /// </summary>
        private int[] getSelectedIndex()
        {
            List<int> indexList = new List<int>();
            if (thumbMode)
            {
                // The thumbnail view's indices are taken in the order it gives them.
                indexList.AddRange(ilvFile.SelectedIndex);
            }
            else
            {
                foreach (DataGridViewRow row in dgvFile.SelectedRows)
                {
                    indexList.Add(row.Index);
                }
                // SelectedRows is not guaranteed to be in row order, so grid indices are sorted
                // ascending.
                indexList.Sort();
            }
            return indexList.ToArray();
        }

        /// <summary>
        /// サムネイルを枠に合わせて描画する（なければ取得を要求する）
        /// </summary>
        private void drawThumb(Graphics g, Rectangle rect, ACFile acFile)
        {
            // A null result means a cache miss. The file is queued and nothing is drawn, so only
            // the background (and the name in thumbnail view) shows until ACThumbChanged triggers
            // a repaint.
            IThumbBmp thumbBmp = ResMgr.ACThumbMgr.OpenThumbBmp(acFile, 0);
            if (thumbBmp == null)
            {
                addThumbRequest(acFile);
                return;
            }
            try
            {
                Bitmap bmp = thumbBmp.Bmp;
                if (bmp != null)
                {
                    // The image is fitted inside rect and never enlarged. For example, a 200x100
                    // bitmap in a 100x100 rect gives scale min(1, min(0.5, 1.0)) = 0.5. It is
                    // drawn at 100x50, offset (100 - 50) / 2 = 25 px down so it is centred.
                    float scale = Math.Min(1.0f, Math.Min((float)rect.Width / bmp.Width, (float)rect.Height / bmp.Height));
                    int width = (int)(bmp.Width * scale);
                    int height = (int)(bmp.Height * scale);
                    g.DrawImage(bmp, rect.X + (rect.Width - width) / 2, rect.Y + (rect.Height - height) / 2, width, height);
                }
            }
            finally
            {
                // The thumbnail is closed in finally so it is released even if drawing throws.
                thumbBmp.Close();
            }
        }

        /// <summary>
        /// サムネイルの取得要求を予約する（要求は描画後にまとめて行う）
        /// </summary>
        private void addThumbRequest(ACFile acFile)
        {
            // Each repaint draws a missing file again, so the Contains check keeps one entry per
            // file.
            if (!thumbReqList.Contains(acFile))
            {
                thumbReqList.Add(acFile);
            }
            // At most one requestThumb is posted at a time. BeginInvoke needs a window handle, so
            // before the handle exists the file only waits in the list.
            if (!thumbReqPosted && IsHandleCreated)
            {
                thumbReqPosted = true;
                // BeginInvoke runs requestThumb later from the message loop, after the current
                // painting has finished.
                BeginInvoke(new MethodInvoker(requestThumb));
            }
        }

        /// <summary>
        /// サムネイルの取得要求を１件出す（サムネイルファイルがあれば読み込み、なければ作成）
        /// 受け付けられなかった時は、次のサムネイル変更通知後の描画で再び要求する
        /// </summary>
        private void requestThumb()
        {
            // The flag is cleared first so that a request queued while this method runs can post
            // the next call.
            thumbReqPosted = false;
            while (0 < thumbReqList.Count)
            {
                ACFile acFile = thumbReqList[0];
                // Entries are skipped when their read is pending or failed (in thumbReadSet), or
                // when the cache already holds them.
                if (thumbReadSet.Contains(acFile) || ResMgr.ACThumbMgr.ExistThumbCache(acFile, 0))
                {
                    thumbReqList.RemoveAt(0);
                    continue;
                }

                bool ret;
                // The thumbnail is read rather than created when the status marks no original or a
                // thumbnail error, when a thumbnail file already exists, or when the source file
                // is missing. In every other case a new thumbnail is created.
                if (acFile.IsDone(ACFileStatus.NotThumbOriginal) || acFile.IsDone(ACFileStatus.ThumbErr)
                    || File.Exists(ResMgr.ACThumbMgr.GetThumbFilePath(acFile, 0)) || !acFile.Exists())
                {
                    ret = ResMgr.ACThumbMgr.ReqReadThumb(acFile, 0);
                    // A file whose read was accepted stays in thumbReadSet until a successful
                    // ThumbRead notification removes it. If that read fails, the file is not
                    // requested again until the set is cleared.
                    if (ret) thumbReadSet.Add(acFile);
                }
                else
                {
                    ret = ResMgr.ACThumbMgr.ReqCreateThumb(acFile);
                }
                // A refused request stays at the head of the queue. An accepted one is removed.
                if (ret) thumbReqList.RemoveAt(0);
                // Only one request goes to the manager per call. The next one follows the chain of
                // ACThumbChanged, queue clear, repaint, addThumbRequest and a new post.
                break;
            }
        }

        /// <summary>
        /// 詳細表示のカラムを作成する
        /// </summary>
        private void createColumns()
        {
            // The header texts must be in the same order as columnNames, because they are matched
            // by index.
            string[] headerTexts = { ResMgr.Msgs.M0053F, ResMgr.Msgs.M00526, ResMgr.Msgs.M00528, ResMgr.Msgs.M00520,
                ResMgr.Msgs.M0052B, ResMgr.Msgs.M00529, ResMgr.Msgs.M0052A, ResMgr.Msgs.M00532, ResMgr.Msgs.M00534,
                ResMgr.Msgs.M00535, ResMgr.Msgs.M00536, ResMgr.Msgs.M00537, ResMgr.Msgs.M00533, ResMgr.Msgs.M00540 };
            // サムネイルのカラムは半分の大きさで表示する（幅の設定はない）
            Size thumbSize = new Size(ResMgr.Params.ThumbSize.Width / 2, ResMgr.Params.ThumbSize.Height / 2);

            DataGridViewColumn[] columns = new DataGridViewColumn[columnNames.Length];
            for (int i = 0; i < columnNames.Length; i++)
            {
                // Looks up the ACParams property WndMain{name}Width by reflection. Thumbnail has
                // none, so its width is half the thumbnail width plus 4. For example, ThumbSize
                // 120x90 gives 60x45 and a column width of 64.
                PropertyInfo widthParam = columnParam(columnNames[i], "Width");
                columns[i] = new DataGridViewTextBoxColumn();
                columns[i].Name = columnNames[i];
                columns[i].HeaderText = headerTexts[i];
                columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                columns[i].Width = (widthParam != null) ? (int)widthParam.GetValue(ResMgr.Params, null) : thumbSize.Width + 4;
                // Every column name needs a WndMain{name}Visible property. Without one,
                // columnParam returns null and this line throws.
                columns[i].Visible = (bool)columnParam(columnNames[i], "Visible").GetValue(ResMgr.Params, null);
            }
            // Columns are added in columnNames order, so each column's Index matches its position
            // there. Display order is set afterwards.
            dgvFile.Columns.AddRange(columns);
            if (ResMgr.Params.WndMainThumbnailVisible)
            {
                // Rows are made taller only when the thumbnail column starts visible. For example,
                // a half-size height of 45 gives rows 49 px high.
                dgvFile.RowTemplate.Height = thumbSize.Height + 4;
            }

            // 表示順
            Array.Sort(columns, (DataGridViewColumn x, DataGridViewColumn y) =>
                ((int)columnParam(x.Name, "SeqNo").GetValue(ResMgr.Params, null)).CompareTo((int)columnParam(y.Name, "SeqNo").GetValue(ResMgr.Params, null)));
            // After sorting by the saved SeqNo values, columns get consecutive DisplayIndex values
            // from 0.
            for (int i = 0; i < columns.Length; i++)
            {
                columns[i].DisplayIndex = i;
            }
        }

        /// <summary>
        /// 表示順で最初の表示カラム
        /// </summary>
        private int firstVisibleColumn()
        {
            // Among visible columns, the one with the smallest DisplayIndex wins. If no column is
            // visible, column 0 is returned.
            int index = 0;
            int displayIndex = int.MaxValue;
            foreach (DataGridViewColumn column in dgvFile.Columns)
            {
                if (column.Visible && column.DisplayIndex < displayIndex)
                {
                    index = column.Index;
                    displayIndex = column.DisplayIndex;
                }
            }
            return index;
        }

        /// <summary>
        /// カラムの設定値（ACParams.WndMain｛カラム名｝｛種類｝）
        /// </summary>
        private static PropertyInfo columnParam(string columnName, string kind)
        {
            // For example, ("Size", "Width") looks up WndMainSizeWidth. The result is null when
            // ACParams has no public property of that name.
            return typeof(ACParams).GetProperty("WndMain" + columnName + kind);
        }
        #endregion

        #region ビューのイベント
        /// <summary>
        /// サムネイル表示の項目描画（サムネイルと名前）
        /// </summary>
        private void ilvFile_DrawItem(object sender, DrawItemEventArgs e)
        {
            // コマンド実行中はリストが先に減る（件数は再開時に表示に反映する）
            if (e.Index >= acFileList.Count) return;
            // Reached only for indices inside the current list.
            ACFile acFile = acFileList[e.Index];
            Size imageSize = ilvFile.ImageSize;
            // The image area has the thumbnail size, is centred horizontally in the item and
            // starts 4 px below its top.
            Rectangle imageRect = new Rectangle(e.Bounds.X + (e.Bounds.Width - imageSize.Width) / 2, e.Bounds.Y + 4, imageSize.Width, imageSize.Height);
            drawThumb(e.Graphics, imageRect, acFile);

            // The name fills the space from 2 px below the image to the item's bottom, with 2 px
            // side margins.
            Rectangle textRect = new Rectangle(e.Bounds.X + 2, imageRect.Bottom + 2, e.Bounds.Width - 4, e.Bounds.Bottom - imageRect.Bottom - 2);
            // NoPrefix makes an & in a file name show as itself, and EndEllipsis cuts long names
            // to one line.
            TextRenderer.DrawText(e.Graphics, acFile.Name, e.Font, textRect, ilvFile.ForeColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix);
        }

        /// <summary>
        /// 詳細表示の値
        /// </summary>
        private void dgvFile_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            // While the list is suspended it can be shorter than the grid. Those extra rows get no
            // value.
            if (e.RowIndex >= acFileList.Count) return;
            ACFile acFile = acFileList[e.RowIndex];
            // Info is fetched once per row and reused for each of its columns.
            if (cacheRow != e.RowIndex)
            {
                cacheComInfo = acFile.GetComInfo();
                cacheExInfo = acFile.GetExInfo();
                cacheRow = e.RowIndex;
            }

            switch (dgvFile.Columns[e.ColumnIndex].Name)
            {
                case "FileName": e.Value = acFile.Name; break;
                // For example, 1234567 becomes "1,234,567".
                case "Size": e.Value = acFile.Size.ToString("#,0"); break;
                // The extension keeps its dot, as in ".jpg". A name without an extension gives an
                // empty cell.
                case "Extension": e.Value = Path.GetExtension(acFile.Name); break;
                case "Tags": e.Value = cacheExInfo.GetTagString(" "); break;
                case "CreateDate": e.Value = dateText(cacheComInfo.CreationDate); break;
                case "RegDate": e.Value = dateText(cacheComInfo.RegistrationDate); break;
                case "PixelCount": e.Value = cacheExInfo.PixelCount; break;
                case "Duration": e.Value = cacheExInfo.Duration; break;
                case "Bitrate": e.Value = cacheExInfo.Bitrate; break;
                case "AudioInfo": e.Value = cacheExInfo.AudioInfo; break;
                case "VideoInfo": e.Value = cacheExInfo.VideoInfo; break;
                case "FileCount": e.Value = cacheExInfo.FileCount; break;
                // Thumbnail has no case here, so its value stays empty; it is drawn in
                // dgvFile_CellPainting instead.
                case "Path": e.Value = Path.GetDirectoryName(acFile.FullPath); break;
            }
        }

        private static string dateText(DateTime date)
        {
            // DateTime.MinValue stands for no date and shows as an empty cell.
            return (date == DateTime.MinValue) ? "" : date.ToString("yyyy/MM/dd HH:mm:ss");
        }

        /// <summary>
        /// 詳細表示のサムネイル描画
        /// </summary>
        private void dgvFile_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Only data rows of the Thumbnail column are painted here. Header cells (row -1) and
            // all other columns use default painting.
            if (e.RowIndex < 0 || e.RowIndex >= acFileList.Count || dgvFile.Columns[e.ColumnIndex].Name != "Thumbnail") return;

            // Passing true paints the selection highlight too, so selected rows look the same in
            // this column.
            e.PaintBackground(e.CellBounds, true);
            Rectangle rect = e.CellBounds;
            // Shrinks the cell by 2 px on each side so the image does not touch the grid lines.
            rect.Inflate(-2, -2);
            drawThumb(e.Graphics, rect, acFileList[e.RowIndex]);
            // Handled stops the grid from painting over the thumbnail.
            e.Handled = true;
        }

        /// <summary>
        /// 登録状況表示では、未登録のファイルを灰色で表示する
        /// </summary>
        private void dgvFile_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Only the registration status view (ViewType 3) greys out files with Interim status.
            // The row check keeps lookups inside the list.
            if (listInfo.ViewType == 3 && e.RowIndex < acFileList.Count && acFileList[e.RowIndex].IsDone(ACFileStatus.Interim))
            {
                e.CellStyle.ForeColor = SystemColors.GrayText;
            }
        }

        /// <summary>
        /// 右クリックした行が未選択なら、その行だけを選択してからメニューを出す
        /// </summary>
        private void dgvFile_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // A right click on an already selected row keeps the current multi-selection, so the
            // menu applies to all selected rows.
            if (e.Button == MouseButtons.Right && 0 <= e.RowIndex && !dgvFile.Rows[e.RowIndex].Selected)
            {
                dgvFile.ClearSelection();
                // A negative column index falls back to column 0 when the current cell is set.
                dgvFile.CurrentCell = dgvFile.Rows[e.RowIndex].Cells[0 <= e.ColumnIndex ? e.ColumnIndex : 0];
                dgvFile.Rows[e.RowIndex].Selected = true;
            }
        }

        /// <summary>
        /// Width changes from the user are saved back into ACParams. Thumbnail has no width
        /// property, so its changes are not kept.
        /// </summary>
        private void dgvFile_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            PropertyInfo widthParam = columnParam(e.Column.Name, "Width");
            if (widthParam != null)
            {
                widthParam.SetValue(ResMgr.Params, e.Column.Width, null);
            }
        }

        private void dgvFile_ColumnDisplayIndexChanged(object sender, DataGridViewColumnEventArgs e)
        {
            // Moving one column shifts the DisplayIndex of others, so every column's SeqNo is
            // rewritten.
            foreach (DataGridViewColumn column in dgvFile.Columns)
            {
                columnParam(column.Name, "SeqNo").SetValue(ResMgr.Params, column.DisplayIndex, null);
            }
        }

        /// <summary>
        /// 選択の変更（ファイル情報とプレビューに表示する）
        /// </summary>
        private void view_SelectionChanged(object sender, EventArgs e)
        {
            // Selection changes made by showView or updateCount are ignored here.
            if (updatingView) return;

            // The selection is remembered and the current index goes into listInfo. The index is
            // -1 when there is no current file.
            ACFile acFile = rememberSelection();
            int index = (acFile != null) ? getCurrentIndex() : -1;
            listInfo.CurrentIndex = index;

            // The file property window may not be open, in which case only the preview is updated.
            if (ResMgr.WndMgr.WndFileProperty != null)
            {
                ResMgr.WndMgr.WndFileProperty.SetACFile(acFile);
            }
            ResMgr.WndMgr.SetACFileListOnWndPreview(acFileList, index, listInfo);
        }

        /// <summary>
        /// ドラッグ開始（選択ファイルを、ファイルの配列とパスの両方の形式で渡す）
        /// </summary>
        private void view_DragStart(object sender, ACViewDragAndDropEventArgs e)
        {
            // Indices become files. Both an ACFile[] and a FileDrop path array are offered, so a
            // drop in this program can use the files and other programs can use the paths.
            ACFile[] acFileArray = Array.ConvertAll(e.IndexArray, (int index) => acFileList[index]);
            DataObject dragData = new DataObject();
            dragData.SetData(typeof(ACFile[]), acFileArray);
            dragData.SetData(DataFormats.FileDrop, Array.ConvertAll(acFileArray, (ACFile acFile) => acFile.FullPath));
            e.DragData = dragData;
            e.Effect = DragDropEffects.Copy | DragDropEffects.Move;
        }

        /// <summary>
        /// 詳細表示で行の上で左ボタンを押した時、ドラッグを始めない範囲を決める
        /// </summary>
        private void dgvFile_MouseDown(object sender, MouseEventArgs e)
        {
            // The box is the system drag threshold centred on the press point. For example, a 4x4
            // DragSize pressed at (100, 50) gives the rectangle (98, 48, 4, 4).
            Size dragSize = SystemInformation.DragSize;
            // The box stays empty unless the left button is pressed on a data row, so presses on
            // headers or blank space never start a drag.
            dragBox = (e.Button == MouseButtons.Left && 0 <= dgvFile.HitTest(e.X, e.Y).RowIndex)
                ? new Rectangle(new Point(e.X - dragSize.Width / 2, e.Y - dragSize.Height / 2), dragSize) : Rectangle.Empty;
        }

        /// <summary>
        /// 詳細表示のドラッグ開始（選択行を渡す）
        /// </summary>
        private void dgvFile_MouseMove(object sender, MouseEventArgs e)
        {
            // A drag starts only after the pointer leaves the box while the left button is held.
            if (e.Button != MouseButtons.Left || dragBox.IsEmpty || dragBox.Contains(e.Location)) return;

            // The box is cleared first so one press starts at most one drag.
            dragBox = Rectangle.Empty;
            ACViewDragAndDropEventArgs args = new ACViewDragAndDropEventArgs(getSelectedIndex());
            view_DragStart(dgvFile, args);
            // DoDragDrop returns only when the drag ends.
            dgvFile.DoDragDrop(args.DragData, args.Effect);
        }

        /// <summary>
        /// ドロップされたファイルに対する表示中リストの処理（ドロップできない時は null）
        /// ドロップ位置はポインタの下の項目（項目がなければ -1）
        /// </summary>
        private RegistBaseCmdProc getDropCmdProc(object sender, DragEventArgs e)
        {
            // Drag events give screen coordinates, so they are converted to the sender's client
            // coordinates before hit testing.
            Point pt = ((Control)sender).PointToClient(new Point(e.X, e.Y));
            // The drop index is -1 when the pointer is not over an item or row.
            int dropIndex = thumbMode ? ilvFile.HitTest(pt) : dgvFile.HitTest(pt.X, pt.Y).RowIndex;

            // An ACFile[] from this program is used before plain file paths.
            ACFile[] acFileArray = e.Data.GetData(typeof(ACFile[])) as ACFile[];
            if (acFileArray != null)
            {
                return acFileList.DropFileOnList(acFileArray, dropIndex);
            }
            string[] filePathArray = e.Data.GetData(DataFormats.FileDrop) as string[];
            // null when the data has neither format, or when the list returns no command.
            return (filePathArray != null) ? acFileList.DropFileOnList(filePathArray, dropIndex) : null;
        }

        private void view_DragOver(object sender, DragEventArgs e)
        {
            // The drop is offered as Copy whenever the list would build a command for it.
            e.Effect = (getDropCmdProc(sender, e) != null) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        /// <summary>
        /// ドロップ（表示中リストのドロップ処理を実行する）
        /// </summary>
        private void view_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                // The command is built again from the drop position and data at drop time.
                RegistBaseCmdProc cmdProc = getDropCmdProc(sender, e);
                if (cmdProc != null)
                {
                    ResMgr.ACFileSys.Exec(cmdProc);
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and shown in a message box instead of escaping the drop
                // handler.
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);   //M00026    予期せぬエラーが発生しました。
                MessageBox.Show(this, ResMgr.Msgs.M00026, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void view_MouseEnter(object sender, EventArgs e)
        {
            if (ACMouseEnter != null)
            {
                ACMouseEnter(sender, e);
            }
        }

        private void view_MouseLeave(object sender, EventArgs e)
        {
            if (ACMouseLeave != null)
            {
                ACMouseLeave(sender, e);
            }
        }
        #endregion

        #region リスト・サムネイルのイベント
        /// <summary>
        /// 表示中リストの変更（中断中は再開時にまとめて反映する）
        /// </summary>
        private void acFileList_ACFileChanged(object sender, ACFileChangeEventArgs e)
        {
            // After Suspend, notifications are ignored until Resume. Resume clears the flag and
            // falls through to one updateCount. For example, Suspend, fifty removals and Resume
            // lead to a single update.
            if (e.Action == ACAction.Suspend)
            {
                suspended = true;
                return;
            }
            if (e.Action == ACAction.Resume)
            {
                suspended = false;
            }
            if (!suspended)
            {
                updateCount();
            }
        }

        /// <summary>
        /// サムネイルの変更通知（再描画して、まだないサムネイルを要求し直す）
        /// </summary>
        private void ACThumbMgr_ACThumbChanged(object sender, ACThumbChangeEventArgs e)
        {
            // A successful read leaves thumbReadSet so the file can be requested again if it is
            // still missing. A failed read leaves the file in the set, so it is not asked for
            // again.
            if (e.Action == ACThumbAction.ThumbRead && !e.IsError)
            {
                thumbReadSet.Remove(e.ThumbBmp.ACFile);
            }
            else if (e.Action == ACThumbAction.ThumbCreate)
            {
                // For a creation notification, only the first file of the array leaves the set.
                thumbReadSet.Remove(e.ACFileArray[0]);
            }
            // The queue is emptied, and the repaint queues again any files that still have no
            // cached thumbnail.
            thumbReqList.Clear();
            invalidateView();
        }

        private void WndExplorer_Load(object sender, EventArgs e)
        {
            // The thumbnail cache is opened once the form loads. The returned id is kept so
            // FormClosed can close the same cache.
            thumbCacheId = ResMgr.ACThumbMgr.OpenThumbCache(0, new ACThumbChanged(ACThumbMgr_ACThumbChanged));
        }

        private void WndExplorer_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The list is unhooked and the cache closed with the same handler, so no notification
            // reaches a closed window.
            acFileList.ACFileChangedHandler -= new ACFileChangedEvent(acFileList_ACFileChanged);
            ResMgr.ACThumbMgr.CloseThumbCache(thumbCacheId, new ACThumbChanged(ACThumbMgr_ACThumbChanged));
        }
        #endregion

        #region コンテキストメニュー
        /// <summary>
        /// メニューを開く時に、選択数で項目を有効にし、外部コマンドを並べる
        /// </summary>
        private void cmsFile_Opening(object sender, CancelEventArgs e)
        {
            // Items are enabled by selection size: a few need exactly one file, the rest at least
            // one.
            ACFile[] acFileArray = getSelectedFiles();
            bool single = (acFileArray.Length == 1);
            bool any = (0 < acFileArray.Length);

            tsmiRename.Enabled = single;
            tsmiChangeFolder.Enabled = any;
            tsmiCreationDate.Enabled = any;
            tsmiRegistrationDate.Enabled = any;
            tsmiSlimer.Enabled = any;
            tsmiTag.Enabled = any;
            tsmiThumb.Enabled = single;
            tsmiGifAnime.Enabled = any;
            tsmiProperty.Enabled = single;
            tsmiAnalyze.Enabled = any;
            tsmiUnReg.Enabled = any;
            tsmiDeleteFile.Enabled = any;
            tsmiThumbView.Checked = thumbMode;
            tsmiDetailView.Checked = (listInfo.ViewType == 2);
            tsmiRegistView.Checked = (listInfo.ViewType == 3);
            // The registration status view is offered only for folder lists. This is checked by
            // comparing listInfo.Type with the type name.
            tsmiRegistView.Enabled = (listInfo.Type == typeof(ACFolderFileList).ToString());

            // 外部コマンド（TOPメニュー表示のものはメニュー直下、他は「その他のコマンド」の下）
            foreach (ToolStripMenuItem item in cmdItemList)
            {
                // Items added on the last opening are removed from whichever menu owns them and
                // disposed, so commands are not listed twice.
                item.Owner.Items.Remove(item);
                item.Dispose();
            }
            cmdItemList.Clear();
            // Top-level commands are inserted in list order just before tsmiOtherCmd. For example,
            // with tsmiOtherCmd at position 15, two such commands go to 15 and 16 and it moves to
            // 17.
            int pos = cmsFile.Items.IndexOf(tsmiOtherCmd);
            foreach (CmdLine cmdLine in ResMgr.CmdLineList)
            {
                ToolStripMenuItem item = new ToolStripMenuItem(cmdLine.DisplayName);
                item.Tag = cmdLine;
                item.Enabled = canExecCmdLine(cmdLine, acFileArray);
                item.Click += new EventHandler(tsmiCmdLine_Click);
                if (cmdLine.IsDisplayTopMenu)
                {
                    cmsFile.Items.Insert(pos++, item);
                }
                else
                {
                    tsmiOtherCmd.DropDownItems.Add(item);
                }
                cmdItemList.Add(item);
            }
            // The submenu is enabled only when at least one command was placed under it.
            tsmiOtherCmd.Enabled = (0 < tsmiOtherCmd.DropDownItems.Count);
        }

        /// <summary>
        /// 外部コマンドが選択ファイルに使えるか（選択数の指定が 0 なら使えない、拡張子は ; 区切りか *）
        /// </summary>
        private static bool canExecCmdLine(CmdLine cmdLine, ACFile[] acFileArray)
        {
            if (acFileArray.Length == 0) return false;
            // The command's value for the selection size decides whether it may run: 0 means it
            // may not.
            if (((acFileArray.Length == 1) ? cmdLine.SingleSelValue : cmdLine.MultiSelValue) == 0) return false;
            if (cmdLine.Extension == "*") return true;

            // Extensions are compared in lower case and without the dot. For example, "JPG;png"
            // becomes ["jpg", "png"], and "a.Png" matches "png". A file without an extension
            // matches only if the list has an empty entry, as in "jpg;".
            string[] exts = cmdLine.Extension.ToLower().Split(';');
            foreach (ACFile acFile in acFileArray)
            {
                // Every selected file must match; one mismatch disables the command.
                if (Array.IndexOf(exts, Path.GetExtension(acFile.Name).TrimStart('.').ToLower()) < 0) return false;
            }
            return true;
        }

        /// <summary>
        /// メニュー処理を実行する（予期せぬエラーは記録して通知する）
        /// </summary>
        private void execMenu(Action<ACFile[]> action)
        {
            try
            {
                // The selection is read again at click time, and an empty selection does nothing.
                ACFile[] acFileArray = getSelectedFiles();
                if (0 < acFileArray.Length)
                {
                    action(acFileArray);
                }
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);   //M00026    予期せぬエラーが発生しました。
                MessageBox.Show(this, ResMgr.Msgs.M00026, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void tsmiRename_Click(object sender, EventArgs e)
        {
            // Uses only the first selected file; the menu item is enabled only for a single
            // selection.
            execMenu((ACFile[] acFileArray) => ResMgr.ACFileSys.InputAndChangeFileName(acFileArray[0]));
        }

        private void tsmiChangeFolder_Click(object sender, EventArgs e)
        {
            execMenu((ACFile[] acFileArray) => ResMgr.ACFileSys.InputAndChangeFolderName(acFileArray));
        }

        private void tsmiCreationDate_Click(object sender, EventArgs e)
        {
            execMenu((ACFile[] acFileArray) => ResMgr.ACFileSys.InputAndChangeCreationDate(acFileArray));
        }

        private void tsmiRegistrationDate_Click(object sender, EventArgs e)
        {
            execMenu((ACFile[] acFileArray) => ResMgr.ACFileSys.InputAndChangeRegistrationDate(acFileArray));
        }

        /// <summary>
        /// ファイル名一括変換（変換方法を入力し、ファイル毎に変更する）
        /// </summary>
        private void tsmiSlimer_Click(object sender, EventArgs e)
        {
            execMenu((ACFile[] acFileArray) =>
            {
                // The dialog edits ResMgr.Params.SlimerInfo in place and returns false on Cancel,
                // so nothing is changed then.
                if (inputSlimerInfo(ResMgr.Params.SlimerInfo))
                {
                    // descList is indexed in step with acFileArray, and each file is changed by
                    // its own ChangeCmdProc.
                    List<FileChangeDesc> descList = ResMgr.Params.SlimerInfo.GetFileChangeDesc(acFileArray);
                    for (int i = 0; i < acFileArray.Length; i++)
                    {
                        ResMgr.ACFileSys.Exec(new ChangeCmdProc(new ACFile[] { acFileArray[i] }, descList[i]));
                    }
                }
            });
        }

        /// <summary>
        /// タグ変更（１件の時はそのタグを表示する）
        /// </summary>
        private void tsmiTag_Click(object sender, EventArgs e)
        {
            execMenu((ACFile[] acFileArray) =>
            {
                using (WndInputTagLInes wnd = new WndInputTagLInes())
                {
                    // The existing tags are shown only for a single file. With several files the
                    // dialog starts empty.
                    if (acFileArray.Length == 1)
                    {
                        wnd.TagLines = acFileArray[0].GetExInfo().TagLines;
                    }
                    if (wnd.ShowDialog(this) == DialogResult.OK)
                    {
                        FileChangeDesc desc = new FileChangeDesc();
                        // Add and Delete change only the entered tags. Any other mode replaces the
                        // whole tag set.
                        switch (wnd.ModMethod)
                        {
                            case WndInputTagLInes.ModMethodType.Add: desc.AddTagLines = wnd.TagLines; break;
                            case WndInputTagLInes.ModMethodType.Delete: desc.DelTagLines = wnd.TagLines; break;
                            default: desc.TagLines = wnd.TagLines; break;
                        }
                        ResMgr.ACFileSys.Exec(new ChangeCmdProc(acFileArray, desc));
                    }
                }
            });
        }

        /// <summary>
        /// サムネイル変更（作成されたサムネイルに置き換える）
        /// </summary>
        private void tsmiThumb_Click(object sender, EventArgs e)
        {
            execMenu((ACFile[] acFileArray) =>
            {
                using (WndThumbCreator wnd = new WndThumbCreator())
                {
                    // The thumbnail is replaced only on OK and when a thumbnail file was actually
                    // created.
                    if (wnd.ShowDialog(acFileArray[0]) == DialogResult.OK && wnd.CreateThumbFilePath != null)
                    {
                        ResMgr.ACThumbMgr.ChangeThumbnail(acFileArray[0], 0, wnd.CreateThumbFilePath);
                        // The file leaves thumbReadSet so its new thumbnail can be requested, and
                        // the repaint shows it.
                        thumbReadSet.Remove(acFileArray[0]);
                        invalidateView();
                    }
                }
            });
        }

        private void tsmiGifAnime_Click(object sender, EventArgs e)
        {
            execMenu((ACFile[] acFileArray) =>
            {
                using (WndGifAnimeCreator wnd = new WndGifAnimeCreator())
                {
                    wnd.ShowDialog(acFileArray);
                }
            });
        }

        /// <summary>
        /// ファイル情報ウインドウに表示する（閉じていれば開く）
        /// </summary>
        private void tsmiProperty_Click(object sender, EventArgs e)
        {
            execMenu((ACFile[] acFileArray) =>
            {
                // Creates the file property window when none is open, otherwise brings it forward,
                // then shows the first selected file.
                if (ResMgr.WndMgr.WndFileProperty == null)
                {
                    ResMgr.WndMgr.CreateNewWndFileProperty();
                }
                else
                {
                    ResMgr.WndMgr.WndFileProperty.Activate();
                }
                ResMgr.WndMgr.WndFileProperty.SetACFile(acFileArray[0]);
            });
        }

        /// <summary>
        /// 選択した登録済み画像ファイル解析（類似画像チェック用）
        /// </summary>
        private void tsmiAnalyze_Click(object sender, EventArgs e)
        {
            execMenu((ACFile[] acFileArray) => ResMgr.ACFileSys.Exec(new AnalyzeImageCmdProc(acFileArray)));
        }

        private void tsmiUnReg_Click(object sender, EventArgs e)
        {
            unRegFiles(false);
        }

        private void tsmiDeleteFile_Click(object sender, EventArgs e)
        {
            unRegFiles(true);
        }

        /// <summary>
        /// 登録解除と削除（フォルダツリーと同じく件数を示して確認する）
        /// </summary>
        /// <param name="deleteFile">true=削除、false=削除しない</param>
        private void unRegFiles(bool deleteFile)
        {
            execMenu((ACFile[] acFileArray) =>
            {
                // The number of selected files is formatted into the confirmation message, which
                // differs between removing registration and deleting.
                string msg = string.Format(deleteFile ? ResMgr.Msgs.M0150E : ResMgr.Msgs.M0150D, acFileArray.Length.ToString());
                if (MessageBox.Show(msg, ResMgr.ACAplName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    // Runs only after the user confirms with OK.
                    ResMgr.ACFileSys.Exec(new UnRegCmdProc(acFileArray, deleteFile));
                }
            });
        }

        private void tsmiCmdLine_Click(object sender, EventArgs e)
        {
            // The CmdLine comes from the Tag set when the menu was built in cmsFile_Opening.
            CmdLine cmdLine = (CmdLine)((ToolStripMenuItem)sender).Tag;
            execMenu((ACFile[] acFileArray) => cmdLine.Exec(acFileArray));
        }

        private void tsmiThumbView_Click(object sender, EventArgs e)
        {
            // 1 selects thumbnail view; showView treats any value other than 2 or 3 the same way.
            changeViewType(1);
        }

        private void tsmiDetailView_Click(object sender, EventArgs e)
        {
            changeViewType(2);
        }

        private void tsmiRegistView_Click(object sender, EventArgs e)
        {
            changeViewType(3);
        }

        /// <summary>
        /// 表示方法を変える（登録状況表示との切替えはリストを取得し直す）
        /// </summary>
        private void changeViewType(int viewType)
        {
            // The list is fetched again when entering or leaving view type 3. For example, 1 to 2
            // only redraws, while 2 to 3 reloads.
            bool reload = (listInfo.ViewType == 3 || viewType == 3);
            listInfo.ViewType = viewType;
            // The current item is kept, and the scroll position restarts at the top.
            listInfo.CurrentIndex = getCurrentIndex();
            listInfo.FirstDisplayIndex = 0;
            if (reload)
            {
                // The same listInfo is passed in, so SetACFileList keeps the new ViewType.
                SetACFileList(listInfo);
            }
            else
            {
                showView();
            }
        }

        private void tsmiSelectAll_Click(object sender, EventArgs e)
        {
            // Selects everything in whichever view is showing.
            if (thumbMode) ilvFile.SelectAll(); else dgvFile.SelectAll();
        }

        /// <summary>
        /// ファイル名一括変換の変換方法を入力する
        /// </summary>
        private bool inputSlimerInfo(ACSlimerInfo info)
        {
            // The dialog is built in code, and disposing the form through using also disposes its
            // child controls.
            using (Form dlg = new Form())
            {
                dlg.Text = ResMgr.Msgs.M03400;
                dlg.FormBorderStyle = FormBorderStyle.FixedDialog;
                dlg.StartPosition = FormStartPosition.CenterParent;
                dlg.MaximizeBox = false;
                dlg.MinimizeBox = false;
                dlg.ShowInTaskbar = false;
                dlg.ClientSize = new Size(380, 270);

                GroupBox gbChar = new GroupBox();
                gbChar.Text = ResMgr.Msgs.M03401;
                gbChar.SetBounds(12, 12, 356, 76);
                RadioButton rbNone = new RadioButton();
                RadioButton rbUpper = new RadioButton();
                RadioButton rbLower = new RadioButton();
                rbNone.Text = ResMgr.Msgs.M03402;
                rbUpper.Text = ResMgr.Msgs.M03403;
                rbLower.Text = ResMgr.Msgs.M03404;
                rbNone.SetBounds(12, 20, 330, 18);
                rbUpper.SetBounds(12, 38, 330, 18);
                rbLower.SetBounds(12, 56, 330, 18);
                // Radio buttons in the same group box are mutually exclusive, so only one case
                // option stays checked.
                rbNone.Checked = (info.ConvChar == ACSlimerInfo.ConvCharMethod.None);
                rbUpper.Checked = (info.ConvChar == ACSlimerInfo.ConvCharMethod.Upper);
                rbLower.Checked = (info.ConvChar == ACSlimerInfo.ConvCharMethod.Lower);
                gbChar.Controls.AddRange(new Control[] { rbNone, rbUpper, rbLower });

                GroupBox gbSeq = new GroupBox();
                gbSeq.Text = ResMgr.Msgs.M03405;
                gbSeq.SetBounds(12, 96, 356, 130);
                RadioButton rbNoSeq = new RadioButton();
                RadioButton rbSeq = new RadioButton();
                rbNoSeq.Text = ResMgr.Msgs.M03406;
                rbSeq.Text = ResMgr.Msgs.M03407;
                rbNoSeq.SetBounds(12, 20, 330, 18);
                rbSeq.SetBounds(12, 38, 330, 18);
                rbNoSeq.Checked = !info.AddSeqNum;
                rbSeq.Checked = info.AddSeqNum;
                Label lblSeqNumLen = new Label();
                lblSeqNumLen.Text = ResMgr.Msgs.M03408;
                lblSeqNumLen.SetBounds(30, 60, 120, 18);
                NumericUpDown numSeqNumLen = new NumericUpDown();
                numSeqNumLen.Minimum = 1;
                numSeqNumLen.Maximum = 10;
                // NumericUpDown throws when Value is outside Minimum..Maximum, so the saved length
                // is clamped first. For example, 0 becomes 1 and 12 becomes 10.
                numSeqNumLen.Value = Math.Max(1, Math.Min(10, info.SeqNumLen));
                numSeqNumLen.SetBounds(160, 58, 60, 20);
                CheckBox chkHead = new CheckBox();
                chkHead.Text = ResMgr.Msgs.M03409;
                chkHead.Checked = info.ConvHead;
                chkHead.SetBounds(30, 80, 320, 18);
                TextBox txtHead = new TextBox();
                txtHead.Text = info.ConvHeadString;
                txtHead.SetBounds(48, 100, 296, 20);
                gbSeq.Controls.AddRange(new Control[] { rbNoSeq, rbSeq, lblSeqNumLen, numSeqNumLen, chkHead, txtHead });

                Button btnOK = new Button();
                Button btnCancel = new Button();
                btnOK.Text = ResMgr.Msgs.M00500;
                btnCancel.Text = ResMgr.Msgs.M00501;
                btnOK.DialogResult = DialogResult.OK;
                btnCancel.DialogResult = DialogResult.Cancel;
                btnOK.SetBounds(200, 236, 80, 24);
                btnCancel.SetBounds(288, 236, 80, 24);
                dlg.AcceptButton = btnOK;
                dlg.CancelButton = btnCancel;
                dlg.Controls.AddRange(new Control[] { gbChar, gbSeq, btnOK, btnCancel });

                // Cancel returns false and leaves info untouched.
                if (dlg.ShowDialog(this) != DialogResult.OK) return false;

                // None is used when neither Upper nor Lower is checked.
                info.ConvChar = rbUpper.Checked ? ACSlimerInfo.ConvCharMethod.Upper
                              : rbLower.Checked ? ACSlimerInfo.ConvCharMethod.Lower : ACSlimerInfo.ConvCharMethod.None;
                // These settings are written back only after OK, into the same object the caller
                // passed in.
                info.AddSeqNum = rbSeq.Checked;
                info.SeqNumLen = (int)numSeqNumLen.Value;
                info.ConvHead = chkHead.Checked;
                info.ConvHeadString = txtHead.Text;
                return true;
            }
        }
        #endregion
    }
}
