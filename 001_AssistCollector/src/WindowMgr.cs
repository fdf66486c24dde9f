/*
 * Creates, tracks, persists and restores the docked tool windows of the main form, all hosted in
 * one DockPanel. Each window is built by a Create method that hooks shared mouse and close
 * handlers and records it in a single-instance field or a per-type list. ActiveContentChanged and
 * floating-window activation keep "current" explorer and preview pointers and their Current flags
 * in step, while FormClosed removes closed windows from that bookkeeping. SaveWindowState writes a
 * list of window descriptions plus the dock layout, and LoadWidowState reads them back, rebuilding
 * each window through GetDockContentFromPersistString or falling back to CreateDefaultWindow.
 */
#define SHARE_WARE

using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using WeifenLuo.WinFormsUI.Docking;
using ACCom;

namespace AssistCollector
{
    /// <summary>
    /// Keeps one instance per app-wide window type in a field and many instances of explorers,
    /// previews, tag trees and archive previews in lists; the wnd_FormClosed handler is what keeps
    /// both in step with the real windows.
    /// </summary>
    public class WindowMgr
    {
        /// <summary>
        /// The explorer that most recently became the dock panel's active content; null after it
        /// closes, and left unchanged when a non-explorer window gets focus.
        /// </summary>
        private WndExplorer currentWndExplorer;
        /// <summary>
        /// Set whenever a tag tree becomes active content; unlike the explorer and preview pointers
        /// it has no Current flag to toggle.
        /// </summary>
        private WndTagTree currentWndTagTree;
        /// <summary>
        /// The preview marked Current; set both by ActiveContentChanged and by wnd_Activated when a
        /// floating window comes to the front.
        /// </summary>
        private WndPreview currentWndPreview;
        /// <summary>
        /// Handle of the window the mouse is currently over, or IntPtr.Zero after the mouse leaves;
        /// exposed through HandleToWheel.
        /// </summary>
        private IntPtr handleToWheel = IntPtr.Zero;
        /// <summary>
        /// The panel every docked window is shown in and whose layout is saved; bound once in the
        /// constructor.
        /// </summary>
        private DockPanel dockPanel = null;
        /// <summary>
        /// The single-instance fields below hold the most recently created window of each type and
        /// are reset to null by wnd_FormClosed.
        /// </summary>
        private WndLog wndLog;
        private WndFolderTree wndFolderTree;
        private WndOptFiles wndOptFiles;
        private WndSearchFiles wndSearchFiles;
        private WndFileProperty wndFileProperty;
        private WndTagCategory wndTagCategory;
        /// <summary>
        /// Created empty in the constructor, so the loops in SaveWindowState and CloseAllWIndow can
        /// iterate it without a null check.
        /// </summary>
        private List<WndTagTree> wndTagTreeList = null;
        private List<WndExplorer> wndExpList = null;
        private List<WndPreview> wndPreviewList = null;
        /// <summary>
        /// Archive previews live here but are owned by the main form rather than the dock panel, so
        /// they never take part in the saved layout.
        /// </summary>
        private List<WndArcivePreview> wndArcPrevList = null;
        /// <summary>
        /// Filled by SaveWindowState or LoadWidowState; GetDockContentFromPersistString reads an
        /// entry by its position, so this list must be loaded before the dock layout is.
        /// </summary>
        private List<ACWndInfo> wndInfoList = null;
        /// <summary>
        /// Raised when the active explorer changes and when any explorer reports that its file list
        /// changed.
        /// </summary>
        public event EventHandler CurrentFileListChanged;

        // プロパティ --------------------
        public WndExplorer CurrentWndExplorer
        { get { return currentWndExplorer; } }
        /// <summary>
        /// The list properties below return the live lists, so callers see additions and removals
        /// made by this class.
        /// </summary>
        public WndTagTree CurrentWndTagTree
        { get { return currentWndTagTree; } }
        public WndPreview CurrentWndPreview
        { get { return currentWndPreview; } }
        public List<WndExplorer> WndExpList
        { get { return wndExpList; } }
        public List<WndPreview> WndPreviewList
        { get { return wndPreviewList; } }
        public List<WndArcivePreview> WndArcPrevList
        { get { return wndArcPrevList; } }
        public List<WndTagTree> WndTagTreeList
        { get { return wndTagTreeList; } }


        public WndFolderTree WndFolderTree
        { get { return wndFolderTree; } }

        public WndOptFiles WndOptFiles
        { get { return wndOptFiles; } }

        public WndSearchFiles WndSearchFiles
        { get { return wndSearchFiles; } }

        public WndFileProperty WndFileProperty
        { get { return wndFileProperty; } }

        public WndTagCategory WndTagCategory
        { get { return wndTagCategory; } }

        public WndLog WndLog
        { get { return wndLog; } }

        /// <summary>
        /// Read by code that routes mouse-wheel scrolling to the window under the pointer.
        /// </summary>
        public IntPtr HandleToWheel
        { get { return this.handleToWheel; } }
        
        // コンストラクタ ------------------
        public WindowMgr(DockPanel dockPanel, bool initial)
        {
            // A true initial flag deletes both layout files, so the next LoadWidowState finds them
            // missing and builds the default layout instead.
            if (initial)
            {
                string windowInfoPath = ResMgr.ACXmlFolderPath + "\\WindowInfo.xml";
                string windowStatePath = ResMgr.ACXmlFolderPath + "\\WindowState.xml";

                // 情報ファイル＆状態ファイルを削除
                File.Delete(windowInfoPath);
                File.Delete(windowStatePath);
            }
            // The lists must exist before any Create method or the close handler runs, since all
            // of them add to or remove from these lists.
            wndExpList = new List<WndExplorer>();
            wndTagTreeList = new List<WndTagTree>();
            wndPreviewList = new List<WndPreview>();
            wndArcPrevList = new List<WndArcivePreview>();
            this.dockPanel = dockPanel;
            // Subscribing here means every later activation inside the panel updates the
            // current-window pointers.
            this.dockPanel.ActiveContentChanged += new EventHandler(dockPanel_ActiveContentChanged);
        }

        /// <summary>
        /// Writes only a log line; it holds no window state.
        /// </summary>
        private void dockPanel_ContentAdded(object sender, DockContentEventArgs e)
        {
            ResMgr.ACLog.WriteLine("dockPanel_ContentAdded");
        }

        /// <summary>
        /// 新規アーカイブプレビューウィンドウ作成
        /// </summary>
        public WndArcivePreview CreateWndArcPrev(int x, int y, int width, int height)
        {
            // An archive preview is a plain owned form, so it gets the mouse handlers and close
            // handler but no DockAreas.
            WndArcivePreview wnd = new WndArcivePreview();

            wnd.ACMouseEnter += new EventHandler(wnd_ACMouseEnter);
            wnd.ACMouseLeave += new EventHandler(wnd_ACMouseLeave);
            wnd.FormClosed += new FormClosedEventHandler(wnd_FormClosed);

            // Added before Show so the close handler can find it in the list even if it closes at
            // once.
            wndArcPrevList.Add(wnd);

            // Location and Size are applied after Show and Activate, placing the form at the
            // caller's coordinates once it is on screen.
            wnd.Show(ResMgr.MainForm);
            wnd.Activate();
            wnd.Location = new System.Drawing.Point(x, y);
            wnd.Size = new System.Drawing.Size(width, height);

            return wnd;
        }

        /// <summary>
        /// 新規プレビューウィンドウを作成する
        /// </summary>
        public void CreateNewWndPreview()
        {
            // With SHARE_WARE defined at the top of this file, the call to the share variant is
            // compiled in; a call to a method whose Conditional symbol is undefined would be
            // dropped.
            createNewWndPreview_share();
        }

        /// <summary>
        ///  新規プレビューウィンドウを作成する（free版）
        ///  プレビューウィンドウは１つまで
        /// </summary>
        [Conditional("FREE_WARE")]
        private void createNewWndPreview_free()
        {
            // Allows at most one preview: with one already open, the message is shown and nothing
            // is created.
            if (WndPreviewList.Count > 0)
            {
                MessageBox.Show(ResMgr.Msgs.M00089,
                                 ResMgr.ACAplName,
                                 MessageBoxButtons.OK,
                                 MessageBoxIcon.Information);
                return;
            }
            // The steps after this mirror the share variant: create, float, activate, then
            // spotlight through the float window if needed.
            WndPreview wnd = CreateWndPreview();
            wnd.Show(this.dockPanel, DockState.Float);
            wnd.Activate();

            // フロートウィンドウで現在プレビューウィンドウが最前面にない場合
            if (wnd.Current == false && wnd.Parent.Parent is FloatWindow)
            {
                // Passes the float window as sender so wnd_Activated can pick the preview shown in
                // its active pane and mark it Current.
                wnd_Activated(wnd.Parent.Parent, new EventArgs());
            }
        }

        /// <summary>
        ///  新規プレビューウィンドウを作成する（share版）
        /// </summary>
        [Conditional("SHARE_WARE")]
        private void createNewWndPreview_share()
        {
            // Every new preview starts floating; CreateWndPreview allows docking it to any edge
            // afterwards.
            WndPreview wnd = CreateWndPreview();
            wnd.Show(this.dockPanel, DockState.Float);
            wnd.Activate();

            // フロートウィンドウで現在プレビューウィンドウが最前面にない場合
            if (wnd.Current == false && wnd.Parent.Parent is FloatWindow)
            {
                // If activation did not make this preview current and it sits in a FloatWindow
                // (its parent's parent), the float-window handler is run by hand so the Current
                // flag still moves to it.
                wnd_Activated(wnd.Parent.Parent, new EventArgs());
            }

        }

        /// <summary>
        /// 新規プレビューウィンドウ作成
        /// </summary>
        public WndPreview CreateWndPreview()
        {
            // Builds but does not show the preview; callers either Show it or hand it back to the
            // dock panel during layout restore.
            WndPreview wnd = new WndPreview();
            wnd.ACMouseEnter += new EventHandler(wnd_ACMouseEnter);
            wnd.ACMouseLeave += new EventHandler(wnd_ACMouseLeave);
            wnd.FormClosed += new FormClosedEventHandler(wnd_FormClosed);
            wnd.DockAreas = DockAreas.Float
                          | DockAreas.DockLeft
                          | DockAreas.DockRight
                          | DockAreas.DockTop
                          | DockAreas.DockBottom;
            // Registration in the list is what lets SaveWindowState describe it and wnd_FormClosed
            // pick a replacement current preview.
            wndPreviewList.Add(wnd);
            return wnd;
        }

        /// <summary>
        /// 新規ファイルエクスプローラーウィンドウを作成する
        /// </summary>
        public void CreateNewWndExplorer()
        {
            // Always delegates to the share variant under the symbol defined at the top of this
            // file.
            createNewWndExplorer_share();
        }

        /// <summary>
        /// 新規ファイルエクスプローラーウィンドウを作成する（free版）
        /// 個エクスプローラーウィンドウは３つ以上生成できない
        /// </summary>
        [Conditional("FREE_WARE")]
        private void createNewWndExplorer_free()
        {
            // Count greater than one means two explorers already exist, so at most two are allowed
            // here.
            if (WndExpList.Count > 1)
            {
                MessageBox.Show(ResMgr.Msgs.M00088,
                                 ResMgr.ACAplName,
                                 MessageBoxButtons.OK,
                                 MessageBoxIcon.Information);
                return;
            }

            // A fresh ACFileListInfo gives the new explorer an initial list description with no
            // other data set on it.
            ACFileListInfo ACFileListInfo = new ACFileListInfo();
            WndExplorer wnd = CreateWndExplorer(ACFileListInfo);

            // Opening next to the current explorer adds the new one as another tab in that
            // explorer's pane rather than in a new document area.
            if (ResMgr.WndMgr.CurrentWndExplorer != null)
            {
                wnd.Show(ResMgr.WndMgr.CurrentWndExplorer.Pane, ResMgr.WndMgr.CurrentWndExplorer);
            }
            else
            {
                wnd.Show(this.dockPanel, DockState.Document);
            }

            wnd.Activate();
        }

        /// <summary>
        /// 新規ファイルエクスプローラーウィンドウを作成する（share版）
        /// </summary>
        [Conditional("SHARE_WARE")]
        private void createNewWndExplorer_share()
        {
            // Same flow as the free variant without the count limit.
            ACFileListInfo ACFileListInfo = new ACFileListInfo();
            WndExplorer wnd = CreateWndExplorer(ACFileListInfo);

            // Without a current explorer, for example when all were closed, the window is shown as
            // a plain document in the panel.
            if (ResMgr.WndMgr.CurrentWndExplorer != null)
            {
                wnd.Show(ResMgr.WndMgr.CurrentWndExplorer.Pane, ResMgr.WndMgr.CurrentWndExplorer);
            }
            else
            {
                wnd.Show(this.dockPanel, DockState.Document);
            }

            wnd.Activate();
        }

        /// <summary>
        /// 新規ファイルエクスプローラーウィンドウ作成
        /// </summary>
        public WndExplorer CreateWndExplorer(ACFileListInfo info)
        {
            // Explorers are the only windows whose list changes are forwarded outward, through
            // ACFileListChanged.
            WndExplorer wnd = new WndExplorer();
            wnd.ACMouseEnter += new EventHandler(wnd_ACMouseEnter);
            wnd.ACMouseLeave += new EventHandler(wnd_ACMouseLeave);
            wnd.FormClosed += new FormClosedEventHandler(wnd_FormClosed);
            wnd.ACFileListChanged += new EventHandler(wnd_ACFileListChanged);
            // Restricted to the document area, so explorers cannot be dragged to a side dock or
            // floated.
            wnd.DockAreas = DockAreas.Document;
            // The list info is applied before registration, so the explorer carries its content
            // before anything else sees it.
            wnd.SetACFileList(info);
            wndExpList.Add(wnd);
            return wnd;
        }

        /// <summary>
        /// Re-raises the event with the explorer as sender, whether or not that explorer is the
        /// current one.
        /// </summary>
        private void wnd_ACFileListChanged(object sender, EventArgs e)
        {
            if (CurrentFileListChanged != null)
            {
                CurrentFileListChanged(sender, e);
            }
        }

        /// <summary>
        /// ウィンドウが閉じられたら、リストから削除する
        /// </summary>
        private void wnd_FormClosed(object sender, FormClosedEventArgs e)
        {
            // List-based windows clear their current pointer, leave their list, and hand
            // activation to the last remaining window of the same type; single-instance windows
            // just null their field.
            if (sender is WndExplorer)
            {
                WndExplorer wnd = sender as WndExplorer;

                if (wnd.Equals(currentWndExplorer))
                {
                    currentWndExplorer = null;
                }
                wndExpList.Remove(wnd);

                if (wndExpList.Count > 0)
                {
                    // Activating the newest survivor gives the panel an explorer to make active
                    // again after the current one is gone.
                    wndExpList[wndExpList.Count - 1].Activate();
                }
            }
            else if (sender is WndPreview)
            {
                WndPreview wnd = sender as WndPreview;

                if (wnd.Equals(currentWndPreview))
                {
                    currentWndPreview = null;
                }
                wndPreviewList.Remove(wnd);

                if (wndPreviewList.Count > 0)
                {
                    wndPreviewList[wndPreviewList.Count - 1].Activate();
                }
            }
            else if (sender is WndArcivePreview)
            {
                WndArcivePreview wnd = sender as WndArcivePreview;
                // Archive previews have no current pointer, so removal from the list is all that
                // is needed.
                wndArcPrevList.Remove(wnd);
            }
            else if (sender is WndFolderTree)
            {
                // Nulling the field is what makes SaveWindowState and CloseAllWIndow skip this
                // window type from then on.
                wndFolderTree = null;
            }
            else if (sender is WndOptFiles)
            {
                wndOptFiles = null;
            }
            else if (sender is WndSearchFiles)
            {
                wndSearchFiles = null;
            }
            else if (sender is WndTagTree)
            {
                WndTagTree wnd = sender as WndTagTree;

                if (wnd.Equals(currentWndTagTree))
                {
                    currentWndTagTree = null;
                }
                wndTagTreeList.Remove(wnd);

                if (wndTagTreeList.Count > 0)
                {
                    wndTagTreeList[wndTagTreeList.Count - 1].Activate();
                }
            }
            else if (sender is WndFileProperty)
            {
                wndFileProperty = null;
            }
            else if (sender is WndTagCategory)
            {
                wndTagCategory = null;
            }
            else if (sender is WndLog)
            {
                wndLog = null;
            }
        }

        private void dockPanel_ActiveContentChanged(object sender, EventArgs e)
        {
            // Only explorers, previews and tag trees are tracked; when another window type becomes
            // active, all three current pointers keep their previous values.
            if (dockPanel.ActiveContent is WndExplorer)
            {
                //
                // アクティブがファイルエクスプローラーの場合は、ファイルエクスプローラー情報を変更する
                //
                if (currentWndExplorer != null)
                {
                    // Clearing the old flag first keeps at most one explorer marked Current by
                    // this handler.
                    currentWndExplorer.Current = false;
                }

                // The handler reads ActiveContent rather than the sender, so a direct call from
                // LoadWidowState works whatever sender is passed.
                currentWndExplorer = dockPanel.ActiveContent as WndExplorer;
                currentWndExplorer.Current = true;

                if (CurrentFileListChanged != null)
                {
                    // Listeners receive the newly active explorer as sender so they can refresh
                    // from its list.
                    CurrentFileListChanged(dockPanel.ActiveContent, e);
                }
            }
            else if (dockPanel.ActiveContent is WndPreview)
            {
                //
                // アクティブがプレビューの場合は、プレビュー情報を更新する
                //
                if (currentWndPreview != null)
                {
                    currentWndPreview.Current = false;
                }

                // Same switch-over as for explorers, but no event is raised for previews.
                currentWndPreview = dockPanel.ActiveContent as WndPreview;
                currentWndPreview.Current = true;
            }
            else if (dockPanel.ActiveContent is WndTagTree)
            {

                //
                // アクティブが分類ウィンドウの場合は、分類情報を更新する
                //
                currentWndTagTree = dockPanel.ActiveContent as WndTagTree;
            }
        }

        /// <summary>
        /// マウスホイールスクロールの有効化解除（離れた時）
        /// </summary>
        private void wnd_ACMouseLeave(object sender, EventArgs e)
        {
            // Any window the mouse leaves clears the wheel target, even if the pointer has already
            // entered another window.
            this.handleToWheel = IntPtr.Zero;
        }

        /// <summary>
        /// マウスホイールスクロールの有効化
        /// </summary>
        private void wnd_ACMouseEnter(object sender, EventArgs e)
        {
            // Reset first so a sender that is not a Control leaves the target at IntPtr.Zero.
            this.handleToWheel = IntPtr.Zero;

            Control control = sender as Control;
            if (control != null)
            {
                // Reading Control.Handle creates the handle if it does not exist yet, so the
                // stored value is never Zero for a Control.
                this.handleToWheel = control.Handle;
            }
        }

        /// <summary>
        /// 新規フォルダツリーウィンドウを作成する
        /// </summary>
        public void CreateNewWndFolderTree()
        {
            // An empty node path is passed for a new folder tree; a restored one gets the path
            // saved in its window info.
            WndFolderTree wnd = CreateWndFolderTree("");
            wnd.Show(this.dockPanel, DockState.DockLeft);
            wnd.Activate();
        }

        /// <summary>
        /// フォルダーツリーウィンドウ作成
        /// </summary>
        /// <returns>作成したフォルダーツリーウィンドウ</returns>
        public WndFolderTree CreateWndFolderTree(string nodePath)
        {
            // Builds without showing; the field below is overwritten, so it always points at the
            // newest folder tree.
            WndFolderTree wnd = new WndFolderTree(nodePath);
            wnd.ACMouseEnter += new EventHandler(wnd_ACMouseEnter);
            wnd.ACMouseLeave += new EventHandler(wnd_ACMouseLeave);
            wnd.FormClosed += new FormClosedEventHandler(wnd_FormClosed);
            wndFolderTree = wnd;
            wnd.DockAreas = DockAreas.DockLeft
                          | DockAreas.DockRight
                          | DockAreas.DockTop
                          | DockAreas.DockBottom;
            
            return wnd;
        }

        /// <summary>
        /// 新規検索結果ウィンドウを作成する
        /// </summary>
        public void CreateNewWndSearchFiles()
        {
            // A new search-results window is created with -1 as its list identifier; a restored
            // one gets the saved identifier.
            WndSearchFiles wnd = CreateWndSearchFiles(-1);
            wnd.Show(this.dockPanel, DockState.DockLeft);
            wnd.Activate();
        }

        /// <summary>
        /// 検索結果ウィンドウ作成
        /// </summary>
        /// <returns>作成した検索結果ウィンドウ</returns>
        public WndSearchFiles CreateWndSearchFiles(long listIdentifier)
        {
            // Same construction pattern as the other tool windows: mouse handlers, close handler,
            // side-dock areas, then recorded in its field.
            WndSearchFiles wnd = new WndSearchFiles(listIdentifier);
            wnd.ACMouseEnter += new EventHandler(wnd_ACMouseEnter);
            wnd.ACMouseLeave += new EventHandler(wnd_ACMouseLeave);
            wnd.FormClosed += new FormClosedEventHandler(wnd_FormClosed);
            wnd.DockAreas = DockAreas.DockLeft
                          | DockAreas.DockRight
                          | DockAreas.DockTop
                          | DockAreas.DockBottom;
            wndSearchFiles = wnd;
            return wnd;
        }

        /// <summary>
        /// 新規分類ツリーウィンドウを作成する
        /// </summary>
        /// <param name="tagTree">追加する分類ツリー</param>
        public void CreateNewWndTagTree(TagTree tagTree)
        {
            // A new tag tree starts from the given tree's identifier with an empty tag array;
            // restored trees get their saved DataList instead.
            WndTagTree wnd = CreateWndTagTree(tagTree.Identifier, new string[0]);
            wnd.Show(this.dockPanel, DockState.DockLeft);
            wnd.Activate();
        }

        /// <summary>
        /// 分類ツリーウィンドウ作成
        /// </summary>
        /// <returns>作成した分類ツリーウィンドウ</returns>
        public WndTagTree CreateWndTagTree(long tagTreeIdentifier, string[] tagArray)
        {
            // Tag trees are list-based, so several can be open; each is added to wndTagTreeList
            // for saving and close handling.
            WndTagTree wnd = new WndTagTree(tagTreeIdentifier, tagArray);
            wnd.ACMouseEnter += new EventHandler(wnd_ACMouseEnter);
            wnd.ACMouseLeave += new EventHandler(wnd_ACMouseLeave);
            wnd.FormClosed += new FormClosedEventHandler(wnd_FormClosed);
            wnd.DockAreas = DockAreas.DockLeft
                          | DockAreas.DockRight
                          | DockAreas.DockTop
                          | DockAreas.DockBottom;
            wndTagTreeList.Add(wnd);
            return wnd;
        }

        /// <summary>
        /// 新規ファイルプロパティウィンドウを作成する
        /// </summary>
        public void CreateNewWndFileProperty()
        {
            // Created with no file; the window gets its file later through SetACFile.
            WndFileProperty wnd = CreateWndFileProperty(null);
            wnd.Show(this.dockPanel, DockState.DockBottom);
            wnd.Activate();
        }

        /// <summary>
        /// ファイルプロパティウィンドウ作成
        /// </summary>
        /// <returns>作成したファイルプロパティウィンドウ</returns>
        public WndFileProperty CreateWndFileProperty(ACFile acFile)
        {
            // Only one file-property window is tracked; a second creation replaces the field's
            // reference.
            WndFileProperty wnd = new WndFileProperty();
            wnd.ACMouseEnter += new EventHandler(wnd_ACMouseEnter);
            wnd.ACMouseLeave += new EventHandler(wnd_ACMouseLeave);
            wnd.FormClosed += new FormClosedEventHandler(wnd_FormClosed);
            wnd.DockAreas = DockAreas.DockLeft
                          | DockAreas.DockRight
                          | DockAreas.DockTop
                          | DockAreas.DockBottom;
            wnd.SetACFile(acFile);
            wndFileProperty = wnd;
            return wnd;
        }

        /// <summary>
        /// 新規属性情報ウィンドウを作成する
        /// </summary>
        public void CreateNewWndTagCategory()
        {
            // A new tag category window starts with -1 and an empty tag name; restore passes the
            // saved identifier and first DataList entry.
            WndTagCategory wnd = CreateWndTagCategory(-1, "");
            wnd.Show(this.dockPanel, DockState.DockLeft);
            wnd.Activate();
        }

        /// <summary>
        /// 属性情報ウィンドウ作成
        /// </summary>
        /// <returns>作成した属性情報ウィンドウ</returns>
        public WndTagCategory CreateWndTagCategory(long identifer, string tagName)
        {
            // Same pattern as the other single-instance tool windows.
            WndTagCategory wnd = new WndTagCategory(identifer,tagName);
            wnd.ACMouseEnter += new EventHandler(wnd_ACMouseEnter);
            wnd.ACMouseLeave += new EventHandler(wnd_ACMouseLeave);
            wnd.FormClosed += new FormClosedEventHandler(wnd_FormClosed);
            wnd.DockAreas = DockAreas.DockLeft
                          | DockAreas.DockRight
                          | DockAreas.DockTop
                          | DockAreas.DockBottom;
            wndTagCategory = wnd;
            return wnd;
        }

        /// <summary>
        /// 新規操作ファイルウィンドウを作成する
        /// </summary>
        public void CreateNewWndOptFiles()
        {
            // A new operation-files window is created with -1 as its list identifier.
            WndOptFiles wnd = CreateWndOptFiles(-1);
            wnd.Show(this.dockPanel, DockState.DockLeft);
            wnd.Activate();
        }

        /// <summary>
        /// 操作ファイルウィンドウ作成
        /// </summary>
        public WndOptFiles CreateWndOptFiles(long listIdentifier)
        {
            // Recorded in wndOptFiles so it is saved and closed with the others.
            WndOptFiles wnd = new WndOptFiles(listIdentifier);
            wnd.ACMouseEnter += new EventHandler(wnd_ACMouseEnter);
            wnd.ACMouseLeave += new EventHandler(wnd_ACMouseLeave);
            wnd.FormClosed += new FormClosedEventHandler(wnd_FormClosed);
            wnd.DockAreas = DockAreas.DockLeft
                          | DockAreas.DockRight
                          | DockAreas.DockTop
                          | DockAreas.DockBottom;
            wndOptFiles = wnd;
            return wnd;
        }

        /// <summary>
        /// 新規ログウィンドウを作成する
        /// </summary>
        public void CreateNewWndLog()
        {
            // The log is docked at the bottom like the file-property window, which lets
            // CreateDefaultWindow dock it beside that window's pane.
            WndLog wnd = CreateWndLog();
            wnd.Show(this.dockPanel, DockState.DockBottom);
            wnd.Activate();
        }

        /// <summary>
        /// ログウィンドウ作成
        /// </summary>
        /// <returns>作成したログウィンドウ</returns>
        public WndLog CreateWndLog()
        {
            // The close handler is hooked after DockAreas here; the order has no effect because
            // nothing can close the window inside this method.
            WndLog wnd = new WndLog();
            wnd.ACMouseEnter += new EventHandler(wnd_ACMouseEnter);
            wnd.ACMouseLeave += new EventHandler(wnd_ACMouseLeave);
            wnd.DockAreas = DockAreas.DockLeft
                          | DockAreas.DockRight
                          | DockAreas.DockTop
                          | DockAreas.DockBottom;
            wnd.FormClosed += new FormClosedEventHandler(wnd_FormClosed);
            wndLog = wnd;
            return wnd;
        }

        /// <summary>
        /// ウィンドウ状態の保存
        /// </summary>
        public void SaveWindowState(DockPanel dockPanel)
        {
            // プレビューウィンドウの表示を終了しておく
            while (wndArcPrevList.Count > 0)
            {
                // closeWindow removes the window from the list; without that removal this loop
                // would never end. Archive previews are closed first so they never appear in the
                // saved layout.
                closeWindow(wndArcPrevList[0]);
            }
            // Both file names must match those used by the constructor and LoadWidowState, which
            // expect the pair together.
            string windowInfoPath = ResMgr.ACXmlFolderPath + "\\WindowInfo.xml";
            string windowStatePath = ResMgr.ACXmlFolderPath + "\\WindowState.xml";
            // Path.GetDirectoryName yields the data folder itself, since both files sit directly
            // in it.
            string windowInfoFolderPath = Path.GetDirectoryName(windowInfoPath);

            // データフォルダがなかったら作成する（消されてたりするらしい。。。）
            if (!Directory.Exists(windowInfoFolderPath))
            {
                Directory.CreateDirectory(windowInfoFolderPath);
            }

            // ウィンドウ情報ファイル作成
            try
            {
                // Each saved window gets the next consecutive index, which matches its position in
                // wndInfoList; with a folder tree, two tag trees, a log and one explorer the
                // indices are 0, 1, 2, 3 and 4.
                int index = 0;
                wndInfoList = new List<ACWndInfo>();

                // フォルダツリーウィンドウ
                if (wndFolderTree != null)
                    wndInfoList.Add(wndFolderTree.GetACWndInfo(index++));

                // 属性ツリーウィンドウ
                foreach (WndTagTree wnd in wndTagTreeList)
                    wndInfoList.Add(wnd.GetACWndInfo(index++));

                // 操作ファイルウィンドウ
                if (wndOptFiles != null)
                    wndInfoList.Add(wndOptFiles.GetACWndInfo(index++));

                // 検索結果ウィンドウ
                if (wndSearchFiles != null)
                    wndInfoList.Add(wndSearchFiles.GetACWndInfo(index++));

                // ログウィンドウ
                if (wndLog != null)
                    wndInfoList.Add(wndLog.GetACWndInfo(index++));

                // エクスプローラーウィンドウ
                foreach (WndExplorer wnd in wndExpList)
                    wndInfoList.Add(wnd.GetACWndInfo(index++));

                // プレビューウィンドウ
                foreach (WndPreview wnd in wndPreviewList)
                    wndInfoList.Add(wnd.GetACWndInfo(index++));

                // ファイルプロパティウィンドウ
                if (wndFileProperty != null)
                    wndInfoList.Add(wndFileProperty.GetACWndInfo(index++));

                // タグ情報ウィンドウ
                if (wndTagCategory != null)
                    wndInfoList.Add(wndTagCategory.GetACWndInfo(index++));

                // The info file is written before the layout, so a failure here stops before any
                // layout is saved.
                ComFunc.WriteXML<List<ACWndInfo>>(wndInfoList, windowInfoPath);
            }
            catch (Exception ex)
            {
                string message = string.Format(ResMgr.Msgs.M00001, windowInfoPath);
                ResMgr.ACLog.WriteException(ex, message);
                MessageBox.Show(message + "\n\n" + ex.Message, ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Deleting both files keeps them as a pair; LoadWidowState then sees one or both
                // missing and builds the default layout.
                File.Delete(windowInfoPath);
                File.Delete(windowStatePath);
                return;
            }

            // ウィンドウ状態ファイル作成
            try
            {
                // Uses the panel passed in rather than the field, so a caller can save any panel's
                // layout through this bookkeeping.
                dockPanel.SaveAsXml(windowStatePath);
            }
            catch (Exception ex)
            {
                string message = string.Format(ResMgr.Msgs.M00001, windowStatePath);
                ResMgr.ACLog.WriteException(ex, message);
                MessageBox.Show(message + "\n\n" + ex.Message, ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // A failed layout write also removes the info file just written, again so a
                // mismatched pair is never left behind.
                File.Delete(windowInfoPath);
                File.Delete(windowStatePath);
                return;
            }
        }

        /// <summary>
        /// 全てのウィンドウを終了する
        /// </summary>
        public void CloseAllWIndow()
        {
            // Single-instance windows are closed directly and rely on FormClosed to null their
            // fields; list windows go through closeWindow so each loop shrinks its list.
            if (wndFolderTree != null)
            {
                wndFolderTree.Close();
            }
            // Each pass closes item 0 and relies on closeWindow to shrink the list, so the loop
            // ends when the list is empty.
            while (wndTagTreeList.Count > 0)
            {
                closeWindow(wndTagTreeList[0]);
            }
            if (wndOptFiles != null)
            {
                wndOptFiles.Close();
            }
            if (wndSearchFiles != null)
            {
                wndSearchFiles.Close();
            }
            while (wndExpList.Count > 0)
            {
                closeWindow(wndExpList[0]);
            }
            while (wndPreviewList.Count > 0)
            {
                closeWindow(wndPreviewList[0]);
            }
            // Archive previews are closed last among the lists; as owned forms they are not part
            // of the dock panel.
            while (wndArcPrevList.Count > 0)
            {
                closeWindow(wndArcPrevList[0]);
            }
            if (wndFileProperty != null)
            {
                wndFileProperty.Close();
            }
            if (wndTagCategory != null)
            {
                wndTagCategory.Close();
            }
            if (wndLog != null)
            {
                wndLog.Close();
            }
        }

        /// <summary>
        /// ウィンドウを閉じる（ハンドルが作られていないウィンドウは Close で破棄されるだけで
        /// FormClosed が来ないので、ここでリストから削除する）
        /// </summary>
        private void closeWindow(Form wnd)
        {
            // The flag is read before Close because Close itself changes the window's state.
            bool handleCreated = wnd.IsHandleCreated;
            wnd.Close();
            if (!handleCreated)
            {
                // CloseReason.None marks this as a manual cleanup call rather than a close raised
                // by the window.
                wnd_FormClosed(wnd, new FormClosedEventArgs(CloseReason.None));
            }
        }

        /// <summary>
        /// ウィドウ状態の取得
        /// </summary>
        public void LoadWidowState()
        {
            string windowInfoPath = ResMgr.ACXmlFolderPath + "\\WindowInfo.xml";
            string windowStatePath = ResMgr.ACXmlFolderPath + "\\WindowState.xml";
            // Either file missing means the pair is incomplete, so the default layout is built
            // instead of a partial restore.
            if (!File.Exists(windowInfoPath) || !File.Exists(windowStatePath))
            {
                CreateDefaultWindow();
                return;
            }

            // ウィンドウ情報ファイル読み込み
            try
            {
                // The info list must be in memory before LoadFromXml, because the restore callback
                // indexes into it.
                wndInfoList = ComFunc.ReadXML<List<ACWndInfo>>(windowInfoPath);
            }
            catch (Exception ex)
            {
                string message = string.Format(ResMgr.Msgs.M00000, windowInfoPath);
                ResMgr.ACLog.WriteException(ex, message);
                MessageBox.Show(message + "\n\n" + ex.Message, ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // An unreadable info file leaves the layout file in place, but the default layout
                // is built for this run.
                CreateDefaultWindow();
                return;
            }

            // ウィンドウ状態ファイル読み込み
            try
            {
                // The dock panel calls GetDockContentFromPersistString once for each saved content
                // and places whatever that returns.
                dockPanel.LoadFromXml(windowStatePath, new DeserializeDockContent(GetDockContentFromPersistString));
                if (0 < wndExpList.Count)
                {
                    // After restore the first explorer is activated and the handler run directly,
                    // so currentWndExplorer is set and listeners are told about it whether or not
                    // Activate raised the event.
                    wndExpList[0].Activate();
                    dockPanel_ActiveContentChanged(wndExpList[0], new EventArgs());
                }
            }
            catch (Exception ex)
            {
                string message = ResMgr.Msgs.M00085;
                ResMgr.ACLog.WriteException(ex, message);
                MessageBox.Show(message, ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Both files are removed so the next start builds the default layout, then the
                // exception is rethrown to the caller.
                File.Delete(windowInfoPath);
                File.Delete(windowStatePath);
                throw;
            }
        }

        /// <summary>
        /// 全てのウィンドウを終了する（free版）
        /// </summary>
        [Conditional("FREE_WARE")]
        private void closeWnd_free()
        {
            // Trims to at most one preview, two explorers and one tag tree by closing the newest
            // windows first; each loop relies on FormClosed removing the closed window from its
            // list.
            while (WndPreviewList.Count > 1)
            {
                WndPreviewList[WndPreviewList.Count - 1].Close();
            }
            while (WndExpList.Count > 2)
            {
                WndExpList[WndExpList.Count - 1].Close();
            }
            while (WndTagTreeList.Count > 1)
            {
                WndTagTreeList[WndTagTreeList.Count - 1].Close();
            }
        }

        /// <summary>
        /// デフォルトのウィンドウを作成する
        /// </summary>
        public void CreateDefaultWindow()
        {
            // Layout is suspended while nine windows are created and docked, and resumed at the
            // end.
            ResMgr.MainForm.SuspendLayout();

            // あっても邪魔なだけだからファイルプロパティをデフォルトで有効に
            CreateNewWndFileProperty();

            // ログウィンドウ
            CreateNewWndLog();

            // フォルダツリー
            CreateNewWndFolderTree();

            // 分類ツリー
            CreateNewWndTagTree(ResMgr.TagTreeList[0]);

            // 操作ファイル一覧
            CreateNewWndOptFiles();

            // 検索リスト
            CreateNewWndSearchFiles();

            // エクスプローラー
            CreateNewWndExplorer();
            // Activating the folder tree before docking gives it focus among the left-docked tool
            // windows.
            wndFolderTree.Activate();

            // ログウィンドウをファイルプロパティの右に入れる
            wndLog.DockTo(wndFileProperty.Pane, System.Windows.Forms.DockStyle.Right, 0);

            // Makes the explorer active, which through ActiveContentChanged sets the current
            // explorer and raises CurrentFileListChanged.
            wndExpList[0].Activate();

            // タグ情報
            CreateNewWndTagCategory();
            // The tag category needs the folder tree's pane to exist, which is why the folder tree
            // is created earlier.
            wndTagCategory.DockTo(wndFolderTree.Pane, System.Windows.Forms.DockStyle.Bottom, 0);

            // プレビューウィンドウ
            CreateNewWndPreview();
            // Fill joins the preview into the tag category's pane as another tab, and the second
            // Activate brings that tab to the front.
            wndPreviewList[0].DockTo(wndTagCategory.Pane, System.Windows.Forms.DockStyle.Fill, 0);
            wndPreviewList[0].Activate();

            ResMgr.MainForm.ResumeLayout();
        }

        // DockContentを生成する
        private IDockContent GetDockContentFromPersistString(string persistString)
        {
            // A persist string that is not a number, or is at or past the end of wndInfoList,
            // yields null so that entry is not rebuilt.
            int index;
            if (int.TryParse(persistString, out index) && wndInfoList != null && index < wndInfoList.Count)
            {
                ACWndInfo info = wndInfoList[index];
                // Window types are matched by comparing the saved WndType string with each class's
                // full type name, so renaming a class breaks restore of saved layouts.
                if (info.WndType == typeof(WndExplorer).ToString())
                {
                    // Restored explorers get their saved list info; restored previews and
                    // file-property windows start empty.
                    return CreateWndExplorer(info.ListInfo);
                }
                else if (info.WndType == typeof(WndPreview).ToString())
                {
                    return CreateWndPreview();
                }
                else if (info.WndType == typeof(WndFileProperty).ToString())
                {
                    return CreateWndFileProperty(null);
                }
                else if (info.WndType == typeof(WndTagCategory).ToString())
                {
                    string tagName = "";
                    // The tag name is the first DataList entry when present, otherwise an empty
                    // string.
                    if (info.DataList != null && 0 < info.DataList.Length) tagName = info.DataList[0];
                    return CreateWndTagCategory(info.Identifier, tagName);
                }
                else if (info.WndType == typeof(WndFolderTree).ToString())
                {
                    // The folder tree reopens at its saved path, and tag trees reopen with their
                    // saved identifier and tag array.
                    return CreateWndFolderTree(info.Path);
                }
                else if (info.WndType == typeof(WndTagTree).ToString())
                {
                    return CreateWndTagTree(info.Identifier, info.DataList);
                }
                else if (info.WndType == typeof(WndOptFiles).ToString())
                {
                    return CreateWndOptFiles(info.Identifier);
                }
                else if (info.WndType == typeof(WndSearchFiles).ToString())
                {
                    return CreateWndSearchFiles(info.Identifier);
                }
                else if (info.WndType == typeof(WndLog).ToString())
                {
                    return CreateWndLog();
                }
            }
            // Archive previews and unknown types also land here, since no branch handles them.
            return null;
        }

        /// <summary>
        /// ACFileListを取得する
        /// </summary>
        public ACFileList GetACFileList(ACFileListInfo info)
        {
            // Resolves a saved list description to a live list, dispatching on info.Type as a
            // type-name string and looking the list up by info.Indentifier.
            ACFileList fileList = null;

            if (info != null)
            {
                if (info.Type == typeof(ACFileList).ToString())
                {
                    // The ACFileList type maps to a tag tree's top list; a tag tree that no longer
                    // exists leaves fileList null.
                    TagTree tagTree = ResMgr.TagTreeList.GetTagTree(info.Indentifier);
                    if (tagTree != null)
                    {
                        fileList = tagTree.GetTopTagList();
                    }
                }
                else if (info.Type == typeof(ACSearchFilesList).ToString())
                {
                    SearchFiles searchFiles = ResMgr.SearchFilesList.Get(info.Indentifier);
                    if (searchFiles != null)
                    {
                        fileList = searchFiles.List;
                    }
                }
                else if (info.Type == typeof(ACOptFileList).ToString())
                {
                    OptFiles optFiles = ResMgr.OptFilesList.Get(info.Indentifier);
                    if (optFiles != null)
                    {
                        fileList = optFiles.List;
                    }
                }
                else if (info.Type == typeof(ACDustFileList).ToString())
                {
                    // The dust list is taken directly from OptFilesList without an identifier
                    // lookup.
                    OptFiles optFiles = ResMgr.OptFilesList.DustList;
                    fileList = optFiles.List;
                }
                else if (info.Type == typeof(ACTagFileList).ToString())
                {
                    TagTree tagTree = ResMgr.TagTreeList.GetTagTree(info.Indentifier);
                    if (tagTree != null)
                    {
                        // The tag array selects the list inside the tree; false is passed as the
                        // second argument.
                        fileList = tagTree.GetTagList(info.TagArray, false);
                    }
                }
                else if (info.Type == typeof(ACFolderFileList).ToString())
                {
                    // When ViewType is 3 the list comes from GetRegistFolderList, otherwise from
                    // GetFolderList, both for the same folder path.
                    if (info.ViewType == 3)
                    {
                        fileList = ResMgr.ACFileMgr.GetRegistFolderList(info.FolderPath);
                    }
                    else
                    {
                        fileList = ResMgr.ACFileMgr.GetFolderList(info.FolderPath);
                    }
                }
            }

            // リストが取得できなかったらからのリストを返す
            // 本来はエラーを返すべきだが。。。
            if (fileList == null)
            {
                // On any miss the caller's info is changed: Text and ToolTipText get the message
                // and Type is cleared, so later calls with it skip every branch. For example, a
                // deleted tag tree id gives null, Type becomes empty, and an empty ACFileList is
                // returned.
                if (info != null)
                {
                    info.Text = ResMgr.Msgs.M00522;
                    info.ToolTipText = ResMgr.Msgs.M00522;
                    info.Type = "";
                }
                // A null or unresolved info never yields null; callers always get a list they can
                // display.
                fileList = new ACFileList();
            }

            return fileList;
        }

        /// <summary>
        /// ファイルエクスプローラー表示の更新
        /// </summary>
        public void SetACFileListOnWndExp(ACFileListInfo listInfo)
        {
            // Uses the current explorer when there is one; otherwise it falls back to the newest
            // explorer in the list.
            WndExplorer wndExp = CurrentWndExplorer;

            // 現在のファイルエクスプローラーランプを点灯しているかチェック、してなかったらランプが残っているウィンドウを表示
            if (currentWndExplorer == null && wndExpList.Count > 0)
            {
                wndExp = wndExpList[wndExpList.Count - 1];
                // Activating the fallback makes it the panel's active content, so it becomes
                // current through ActiveContentChanged.
                wndExp.Activate();
            }

            // ファイルエクスプローラーを更新
            if (wndExp != null)
            {
                // When no explorer exists at all, the update is dropped silently.
                wndExp.SetACFileList(listInfo);
            }

        }

        /// <summary>
        /// プレビュー表示の更新
        /// </summary>
        public void SetACFileListOnWndPreview(ACFileList acFileList, int index, ACFileListInfo listInfo)
        {
            // Picks the target the same way as explorers, with an extra step for floating
            // previews.
            WndPreview wndPrev = CurrentWndPreview;

            // 現在のプレビューウィンドウのランプを点灯しているかチェック、してなかったらランプが残っているウィンドウを表示
            if (wndPrev == null && WndPreviewList.Count > 0)
            {
                wndPrev = WndPreviewList[WndPreviewList.Count - 1];
                wndPrev.Activate();
                // フロートウィンドウで現在プレビューウィンドウが最前面にない場合
                if (wndPrev.Current == false && wndPrev.DockState == DockState.Float)
                {
                    // Activating the hosting float window raises its Activated event, which
                    // wnd_Activated uses to mark a preview Current.
                    FloatWindow floatWindow = wndPrev.Parent.Parent as FloatWindow;
                    floatWindow.Activate();
                }
            }

            // プレビューウィンドウを更新
            if (wndPrev != null)
            {
                // Passes the list, the index within it and the list info straight to the preview;
                // nothing is shown when no preview exists.
                wndPrev.Display(acFileList, index, listInfo);
            }
        }

        /// <summary>
        /// 属性ツリー画面のターゲットノードをクリアする
        /// </summary>
        public void ClearWndTagTreeTargetNode()
        {
            // The whole clipboard is cleared, but only when it holds data in the ACTagTreeNode
            // format.
            if (Clipboard.ContainsData("ACTagTreeNode"))
            {
                Clipboard.Clear();
            }
            // Every open tag tree drops its target node, not just the current one.
            foreach (WndTagTree wndTagTree in wndTagTreeList)
            {
                wndTagTree.ClearTargetNode();
            }
        }

        /// <summary>
        /// フロートウィンドウの活性化イベントを登録する
        /// </summary>
        /// <param name="wnd">対象のフロートウィンドウ</param>
        public void RegistFloatWindow(FloatWindow wnd)
        {
            // Callers register each float window here so that bringing it to the front can move
            // the preview spotlight.
            wnd.Activated += new EventHandler(wnd_Activated);
        }

        /// <summary>
        /// フロートウィンドウが最前面に来た時によばれる
        /// </summary>
        private void wnd_Activated(object sender, EventArgs e)
        {
            FloatWindow wnd = sender as FloatWindow;
            // Only FloatWindow senders are handled; anything else is ignored.
            if (wnd != null)
            {
                // フロートウィンドウが最前面に来た時によばれる
                if (CurrentWndPreview != null)
                {
                    // 既にスポットライトがあたっているウィンドウの場合は何もしない
                    for (int i = 0; i < wnd.NestedPanes.Count; ++i)
                    {
                        DockPane pane = wnd.NestedPanes[i];
                        for (int j = 0; j < pane.Contents.Count; ++j)
                        {
                            if (CurrentWndPreview.Equals(pane.Contents[j]))
                            {
                                return;
                            }
                        }
                    }
                }

                // ペイン（タブ）アクティブのプレビューウィンドウがあったら、そのウィンドウにスポットライトをあてる
                for (int i = 0; i < wnd.VisibleNestedPanes.Count; ++i)
                {
                    DockPane pane = wnd.VisibleNestedPanes[i];
                    WndPreview wndPrev = pane.ActiveContent as WndPreview;

                    if (wndPrev != null)
                    {
                        // スポットライトをあてる
                        if (currentWndPreview != null)
                        {
                            currentWndPreview.Current = false;
                        }
                        currentWndPreview = wndPrev;
                        currentWndPreview.Current = true;
                        // The loop stops at the first preview found, so at most one preview gains
                        // the Current flag per activation.
                        break;
                    }
                }

            }
        }

    }
}
