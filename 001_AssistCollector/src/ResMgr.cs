/*
 * Holds the program's shared state in static fields and runs its startup and shutdown. Initialize
 * shows a startup window, loads messages and images, and resolves the working folder. It then
 * derives every subfolder path from that folder, opens the log, and may run a data migration
 * before appInitialize builds the managers and lists in a fixed order. Close saves and disposes
 * those objects in a matching order, writes the settings back, and ends with BackUpFiles, which
 * zips data and settings files and prunes old archives. The symbol defined on this line switches
 * on the Conditional method that changes the application name.
 */
#define SHARE_WARE

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

using System.IO;
using System.Drawing;

using SharpZipWrapper;

using ACCom;

namespace AssistCollector
{
    /// <summary>
    /// Static-only holder that other code reads through its fields, so nearly every field is null
    /// or default until Initialize has run successfully.
    /// </summary>
    public class ResMgr
    {
        #region フィールド
        /// <summary>
        /// Substring(1) drops the leading backslash of the folder name, because Path.Combine treats
        /// a backslash-rooted second argument as rooted and would discard the base path.
        /// </summary>
        public static string CurrentACFolderPath = Path.Combine(ComFunc.CurrentFolderPath, ACFolderName.Substring(1));
        public static string MyDocACFolderPath = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.Personal), ACFolderName.Substring(1));

        /// <summary>
        /// File and folder name constants keep a leading backslash because they are appended with
        /// plain string concatenation, for example ACFolderPath + ACDataFolderName, rather than
        /// with Path.Combine.
        /// </summary>
        public const string ACFolderName = @"\AssistCollector";
        public const string ACLogFileName = @"\AssistCollector.log";
        public const string ACMsgFileName = @"\messages.xml";

        public const string ACSettingFileName = @"\SetParams.xml";
        public const string ACWndStateFileName = @"\WindowState.xml";
        public const string ACWndInfoFileName = @"\WindowInfo.xml";
        public const string SPIFileName = @"\SPI.xml";
        public const string CmdLineFileName = @"\CmdLine.xml";

        public const string ACAutoRegFolderName = @"\AutoReg";
        public const string ACBackUpFolderName = @"\ACBackUp";
        public const string ACRecycleBinFolderName = @"\ACRecycleBin";
        public const string ACDataFolderName = @"\ACData";
        public const string ACXmlFolderName = @"\ACXml";
        public const string ACLogFolderName = @"\ACLog";
        public const string ACStorageFolderName = @"\Storage";
        public const string ACThumbnailFolderName = @"\ACThumb";

        /// <summary>
        /// Replaced by shareVersionProc during Initialize when its Conditional symbol is defined,
        /// so code that runs before that call sees this initial value.
        /// </summary>
        public static string ACAplName = "AssistCollector";
        /// <summary>
        /// Set by Initialize from WorkingFolderText; the derived paths below are filled from it by
        /// SetDefaultVariableSetting.
        /// </summary>
        public static string ACFolderPath;
        public static string ACBackUpFolderPath;
        public static string ACRecycleBinFolderPath;
        public static string ACDataFolderPath;
        public static string ACXmlFolderPath;
        public static string ACLogFolderPath;
        /// <summary>
        /// Storage and thumbnail paths start as subfolders of ACFolderPath, but SetVariableSetting
        /// replaces them when the settings hold a non-empty folder.
        /// </summary>
        public static string ACStorageFolderPath;
        public static string ACThumbnailFolderPath;

        /// <summary>
        /// Passed as the initial flag to the settings reader and to the manager and list
        /// constructors in appInitialize; Initialize forces it to false after a migration.
        /// </summary>
        public static bool Initial = false;

        /// <summary>
        /// Task scheduler that UIInvoke queues its actions to; it has to be assigned before
        /// UIInvoke is first called.
        /// </summary>
        public static TaskScheduler UISyncContext;

        public static Form MainForm;
        public static ToolStripEx MainMenu;
        public static MSGs Msgs;
        public static ACCom.ILogFile ACLog;
        public static ACParams Params;
        public static ACStatMgr StatMgr;
        public static CmdLineList CmdLineList;
        public static ACFileMgr ACFileMgr;
        public static ACThumbMgr ACThumbMgr;
        public static ACFileSys ACFileSys;
        public static WindowMgr WndMgr;

        public static DVDriveMgr DVDDriveMgr;
        public static FormatInfoList FormatAnalyzer = null;

        public static TagTreeList TagTreeList;
        public static TagCategoryList TagCategoryList;
        public static SearchFilesList SearchFilesList;
        public static OptFilesList OptFilesList;
        public static SimilarDataList SimilarInfoList;

        public static ThumbCreatorProc ThumbCreatorProc;
        public static SPIThumbCreatorProc SpiThumbCreatorProc;

        public static Cursor DragIconCur = null;
        public static string DragIconBmpString = "";
        public static bool DragOK = false;
        public static object ObjDragIconBmp = new object();
        public static bool DragIconChanged = false;

        /// <summary>
        /// Lazily created cache behind LVFont and DGVFont; the setters dispose the previous
        /// instance.
        /// </summary>
        private static Font lvFont = null;
        private static Font dgvFont = null;

        /// <summary>
        /// Color.Empty marks "not yet loaded from Params", since a color built by Color.FromArgb
        /// never compares equal to it.
        /// </summary>
        private static Color thumbBGColor = Color.Empty;
        private static Color makeGifBGColor = Color.Empty;


        // 32X32
        public static Icon ACIcon = default(Icon);
        public static Bitmap OpenImage16 = default(Bitmap);
        public static Bitmap ClearImage16 = default(Bitmap);
        public static Bitmap ClipboardImage16 = default(Bitmap);
        public static Bitmap TagImage32 = default(Bitmap);
        public static Bitmap CheckedImage32 = default(Bitmap);
        public static Bitmap AddImage32 = default(Bitmap);
        public static Bitmap CloseImage32 = default(Bitmap);
        public static Bitmap DustBoxImage32 = default(Bitmap);
        // 24X24
        public static Bitmap DvdImage24 = default(Bitmap);
        public static Bitmap FolderImage24 = default(Bitmap);
        public static Bitmap TagImage24 = default(Bitmap);
        public static Bitmap SearchImage24 = default(Bitmap);
        public static Bitmap ListImage24 = default(Bitmap);
        public static Bitmap PicsImage24 = default(Bitmap);
        public static Bitmap UndoImage24 = default(Bitmap);
        public static Bitmap RedoImage24 = default(Bitmap);
        public static Bitmap ListViewImage24 = default(Bitmap);
        public static Bitmap DataGridViewImage24 = default(Bitmap);
        public static Bitmap DeleteImage64 = default(Bitmap);
        public static Bitmap LogImage24 = default(Bitmap);
        public static Bitmap InfoImage24 = default(Bitmap);
        public static Bitmap PlayerImage24 = default(Bitmap);
        public static Bitmap SettingImage24 = default(Bitmap);
        public static Bitmap DustBoxImage24 = default(Bitmap);
        public static Bitmap FavoriteImage24 = default(Bitmap);
        public static Bitmap ObsrvImage24 = default(Bitmap);
        public static Bitmap ImportImage24 = default(Bitmap);
        // 16X16
        public static Icon FolderIcon16 = default(Icon);
        public static Icon TagIcon16 = default(Icon);
        public static Icon SearchIcon16 = default(Icon);
        public static Icon ListIcon16 = default(Icon);
        public static Icon PicsIcon16 = default(Icon);
        public static Icon ItemIcon16 = default(Icon);
        public static Icon LogIcon16 = default(Icon);
        public static Icon InfoIcon16 = default(Icon);
        public static Icon PlayerIcon16 = default(Icon);
        public static Icon SettingIcon16 = default(Icon);
        public static Icon DustBoxIcon16 = default(Icon);
        public static Icon DVDIcon16 = default(Icon);
        public static Icon CurrentDvdIcon16 = default(Icon);
        public static Icon FavoriteIcon16 = default(Icon);
        public static Icon ObsrvIcon16 = default(Icon);
        public static Icon ObsrvingIcon16 = default(Icon);
        #endregion

        #region アプリケーション初期化
        #region アプリケーション初期化
        /// <summary>
        /// 初期化
        /// </summary>
        public static bool Initialize()
        {
            // The startup window is disposed when the using block ends, whatever path Initialize
            // returns by.
            using (var wndStartup = new WndStartup())
            {
                wndStartup.Show();
                // Lets the startup window paint before the slower loading below blocks the UI
                // thread.
                Application.DoEvents();

                // Runs before anything reads ACAplName, so log lines and message box titles use
                // the final name.
                shareVersionProc();

                Msgs = MSGs.Read(ComFunc.CurrentFolderPath + ACMsgFileName);
                // Images are built before the working folder is resolved, so they are available to
                // windows shown from this point on.
                InitializeImage();
                ACFolderPath = WorkingFolderText.GetACFolderPath(wndStartup);
                // A null folder ends startup with false before any path, log or data is touched.
                if (ACFolderPath == null)
                {
                    return false;
                }
                // The derived paths have to exist before the log folder is cleared and the log
                // file is created under ACFolderPath.
                SetDefaultVariableSetting(ACFolderPath);
                LogMgr.ClearLogFile(ACFolderPath + ACLogFolderName, @"*.log");
                // The literal path is the same as ACLogFolderName followed by ACLogFileName.
                ACLog = LogMgr.CreateLogFile(ACFolderPath + @"\ACLog\AssistCollector.log");

                // Migration needs ACLog and Msgs, which are ready at this point, and it runs
                // before appInitialize so that appInitialize loads the migrated data.
                if (OldAssistCollector.OldResMgr.DoDataMaigration)
                {
                    if (!dataMaigration()) { return false; }
                    // Clearing Initial makes appInitialize pass false to every reader and
                    // constructor that takes the flag.
                    Initial = false;
                }
                if (!appInitialize()) { return false; }
                // ガーベッジコレクション
                GC.Collect();
            }

            return true;
        }


        /// <summary>
        /// Calls to this method are compiled in only when SHARE_WARE is defined, and it is defined
        /// on the first line of this file.
        /// </summary>
        [Conditional("SHARE_WARE")]
        private static void shareVersionProc()
        {
            ACAplName = @"AssistCollectorPlus";
        }


        /// <summary>
        /// データ移行処理
        /// </summary>
        /// <returns></returns>
        private static bool dataMaigration()
        {
            // Every failure in this method, including the Abort result rethrown below, ends in the
            // catch block, which deletes the working folder record and returns false.
            try
            {
                ACLog.WriteLine(string.Format(Msgs.M00014, Msgs.M00506));
                // フォルダ設定情報の読み込み、移行処理
                OldAssistCollector.OldResMgr.SettingImport();
                // 不要ファイル削除
                File.Delete(ACXmlFolderPath + ACWndInfoFileName);
                File.Delete(ACXmlFolderPath + ACWndStateFileName);
                // 設定値取得
                Params = ACParams.Read(ACXmlFolderPath + ACSettingFileName, false);
                SetVariableSetting(Params);
                // make folders
                makeFolders();
                // 初期処理
                FormatAnalyzer = FormatInfoList.Initial(ACXmlFolderPath);
                DVDDriveMgr = new DVDriveMgr();

                WndOldDataImport wndOldDataImport = null;
                try
                {
                    wndOldDataImport = new WndOldDataImport();
                    wndOldDataImport.ShowDialog();
                    // Cancel removes the working folder record and returns false without reaching
                    // the catch block, so no error box is shown.
                    if (wndOldDataImport.Result == DialogResult.Cancel)
                    {
                        WorkingFolderText.Delete();
                        ACLog.WriteLine(string.Format(Msgs.M00023, Msgs.M00506));
                        return false;
                    }
                    // Abort carries the dialog's save failure, wrapped as the inner exception,
                    // into the outer catch for logging and the error message.
                    if (wndOldDataImport.Result == DialogResult.Abort)
                    {
                        throw new Exception(wndOldDataImport.SaveException.Message, wndOldDataImport.SaveException);
                    }
                }
                finally
                {
                    // The finally block disposes the dialog on all three outcomes, including the
                    // early return on Cancel.
                    if (wndOldDataImport != null) { wndOldDataImport.Dispose(); }
                }
                // 設定値書き込み
                ACParams.Write(Params, ACXmlFolderPath + ACSettingFileName);

                ACLog.WriteLine(string.Format(Msgs.M00016, Msgs.M00506));

                return true;
            }
            catch (Exception ex)
            {
                WorkingFolderText.Delete();
                string strMsg = string.Format(Msgs.M00015, Msgs.M00506);
                ACLog.WriteException(ex, strMsg);
                MessageBox.Show(strMsg + "\n" + ex.Message, ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <returns></returns>
        
        public static bool appInitialize()
        {
            // On any exception the catch logs it, shows a message and returns false; objects
            // created before the failure stay in their static fields, and Close handles each one
            // through its own null check.
            try
            {
                ACLog.WriteLine(string.Format(Msgs.M00017, ACAplName));

                // Settings are applied before makeFolders so that folder overrides from the
                // settings file are the ones created.
                Params = ACParams.Read(ACXmlFolderPath + ACSettingFileName, Initial);
                SetVariableSetting(Params);
                // make folders
                makeFolders();
                FormatAnalyzer = FormatInfoList.Initial(ACXmlFolderPath);
                ACStatMgr.Status status;

                DVDDriveMgr = new DVDriveMgr();
                ACFileSys = ACFileSys.Getinstance();
                // The recycle bin folder is emptied at startup as well as in Close.
                ACFileSys.ClearRecycleBin();

                // Both thumbnail creator processes receive 30 * 1000 = 30000 as their first
                // argument; the SPI one is also given the SPI enabled setting.
                ThumbCreatorProc = new ThumbCreatorProc(30 * 1000);
                SpiThumbCreatorProc = new SPIThumbCreatorProc(30 * 1000, Params.IsEnabledSPI);

                StatMgr = new ACStatMgr(ACFolderPath, Initial);
                // The previous status is read before it is overwritten with Start, so status holds
                // what the last run left behind, for example Stop when Close completed, and
                // ACFileMgr.Load receives it.
                status = StatMgr.GetStatus();
                StatMgr.SetStatas(ACStatMgr.Status.Start);
                ACThumbMgr = new ACThumbMgr(Params.ThumbCacheNum);
                ACFileMgr = new ACFileMgr(ACDataFolderPath, Params.DataCacheNum, Initial);
                ACFileMgr.Load(status);
                // サムネ、lock.datチェックの為、ACFileMgrのロード後にCache開放
                ACFileMgr.ThumbCacheid = ACThumbMgr.OpenThumbCache(0, new ACThumbChanged(ACFileMgr.ACThumbChanged));

                // Each list is built on ACDataFolderPath and, except the similar-data list, on the
                // loaded ACFileMgr, so these come after ACFileMgr.Load and the thumbnail cache
                // opening.
                TagTreeList = new TagTreeList(ACDataFolderPath, ACFileMgr, Initial);
                TagTreeList.Load();
                TagCategoryList = new TagCategoryList(ACDataFolderPath, ACFileMgr, Initial);
                TagCategoryList.Load();
                SearchFilesList = new SearchFilesList(ACDataFolderPath, ACFileMgr, Initial);
                SearchFilesList.Load();
                OptFilesList = new OptFilesList(ACDataFolderPath, ACFileMgr, Initial);
                OptFilesList.Load();
                SimilarInfoList = new SimilarDataList(ACDataFolderPath, Initial);
                SimilarInfoList.Load();
                // Command line entries are read from the XML folder, and Close writes them back to
                // the same file.
                CmdLineList = CmdLineList.Read(ACXmlFolderPath + CmdLineFileName, Initial);
                // ガーベッジコレクション
                GC.Collect();

                ACLog.WriteLine(string.Format(Msgs.M00019, ACAplName));

                return true;
            }
            catch (Exception ex)
            {
                string strMsg = string.Format(Msgs.M00018, ACAplName);
                ACLog.WriteException(ex, strMsg);
                MessageBox.Show(strMsg + "\n" + ex.Message, ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
        #endregion

        #region アプリケーション終了処理
        /// <summary>
        /// 終了処理
        /// </summary>
        public static void Close(bool isDoBackup = true)
        {
            // An exception in any step skips all later steps, including the settings write and the
            // backup, and only the error is logged and shown.
            try
            {
                if (ACLog != null) ACLog.WriteLine(string.Format(Msgs.M00020, ACAplName));

                if (CmdLineList != null) CmdLineList.Write(CmdLineList, ACXmlFolderPath + CmdLineFileName);

                if (ACFileSys != null) ACFileSys.ClearRecycleBin();

                // The file lists are saved and disposed before ACFileMgr, which each of them was
                // constructed with.
                if (OptFilesList != null)
                {
                    OptFilesList.Save();
                    OptFilesList.Dispose();
                }
                if (SearchFilesList != null)
                {
                    SearchFilesList.Save();
                    SearchFilesList.Dispose();
                }
                if (TagTreeList != null)
                {
                    TagTreeList.Save();
                    TagTreeList.Dispose();
                }
                if (TagCategoryList != null)
                {
                    TagCategoryList.Save();
                    TagCategoryList.Dispose();
                }
                if (ACFileMgr != null)
                {
                    ACThumbMgr.CloseThumbCache(ACFileMgr.ThumbCacheid, new ACThumbChanged(ACFileMgr.ACThumbChanged)); // サムネ、lock.datチェックの為、ACFileMgrの開放前にCache開放
                    ACFileMgr.Save();
                    ACFileMgr.Dispose();
                }
                // The thumbnail manager is disposed only after the file manager has closed its cache.
                if (ACThumbMgr != null) ACThumbMgr.Dispose();
                if (SimilarInfoList != null)
                {
                    SimilarInfoList.Save();
                }
                // Marks a normal stop, which the next appInitialize reads back through GetStatus
                // before it sets Start.
                if (StatMgr != null) StatMgr.SetStatas(ACStatMgr.Status.Stop);

                // Writes the settings after the font and color setters have had their chance to
                // update Params during the session.
                if (Params != null) ACParams.Write(Params, ACXmlFolderPath + ACSettingFileName);

                if (SpiThumbCreatorProc != null)
                {
                    SpiThumbCreatorProc.Stop();
                    SpiThumbCreatorProc.Dispose();
                }

                if (ThumbCreatorProc != null)
                {
                    ThumbCreatorProc.Stop();
                    ThumbCreatorProc.Dispose();
                }

                // The backup runs after all data and settings files have been saved, so the
                // archive holds their final state.
                if (isDoBackup) BackUpFiles();

                if (ACLog != null) ACLog.WriteLine(string.Format(Msgs.M00022, ACAplName));
            }
            catch (Exception ex)
            {
                string strMsg = string.Format(Msgs.M00021, ACAplName);
                if (ACLog != null) ACLog.WriteException(ex, strMsg);
                MessageBox.Show(strMsg + "\n" + ex.Message, ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Outside the try block, so the logs are closed even when a shutdown step throws.
            LogMgr.CloseAll();
        }

        /// <summary>
        /// バックアップ処理
        /// </summary>
        public static void BackUpFiles()
        {
            // Any exception is only logged with a fixed message; it does not propagate to Close.
            try
            {
                // 終了時にバックアップする設定であることを確認
                if (Params.BackUpIntervalNum == 0 || Params.BackUpGenNum == 0) return;
                // バックアップ済みでないことを確認
                bool isEnable = false;
                string backUpFileName = "";
                string backUpFilePath = "";
                // Checks for an archive named after each of the last BackUpIntervalNum days,
                // counting today; with an interval of 3 it tries 3, 2, 1 and 0 days ago and stops
                // at the first file found.
                for (int i = Params.BackUpIntervalNum; 0 <= i; i--)
                {
                    // When no archive is found the loop ends at i = 0, so backUpFilePath is left
                    // holding today's name, and that is the name the new archive gets.
                    backUpFileName = DateTime.Now.AddDays(-i).ToString("yyyyMMdd") + ".zip";
                    backUpFilePath = ACBackUpFolderPath + @"\" + backUpFileName;
                    if (File.Exists(backUpFilePath))
                    {
                        isEnable = true;
                        break;
                    }
                }
                // バックアップ
                if (!isEnable)
                {
                    // Even when a backup is due, the user can decline it; pruning below still
                    // runs.
                    if (MessageBox.Show(Msgs.M00095, ACAplName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        var ACDataFolder = new DirectoryInfo(ACDataFolderPath);
                        var ACXMLFolder = new DirectoryInfo(ACXmlFolderPath);

                        // GetFiles without a search option returns only the top level of each
                        // folder, so subfolders of the data and XML folders are not archived.
                        var datFiles = ACDataFolder.GetFiles(@"*.dat");
                        var xmlFiles = ACXMLFolder.GetFiles(@"*.xml");

                        var fileList = new List<string>();
                        foreach (FileInfo file in datFiles)
                        {
                            fileList.Add(file.FullName);
                        }
                        foreach (FileInfo file in xmlFiles)
                        {
                            fileList.Add(file.FullName);
                        }
                        // ファイル圧縮
                        Archiver.Compress(backUpFilePath, fileList.ToArray());
                    }
                }
                // 世代管理
                {
                    var backupDir = new DirectoryInfo(ACBackUpFolderPath);
                    var fileList = new List<string>();

                    // Every .zip in the backup folder counts as a generation, not just the
                    // date-named archives.
                    var files = backupDir.GetFiles(@"*.zip");
                    foreach (FileInfo file in files)
                    {
                        fileList.Add(file.FullName);
                    }
                    // Because the archives are named yyyyMMdd.zip inside one folder, sorting the
                    // full paths puts the oldest first.
                    fileList.Sort();
                    // Deletes from the front until at most BackUpGenNum remain; with a count of 5
                    // and 7 archives, the two oldest are removed.
                    while (Params.BackUpGenNum < fileList.Count)
                    {
                        File.Delete(fileList[0]);
                        fileList.RemoveAt(0);
                    }
                }
            }
            catch (Exception ex)
            {
                ACLog.WriteException(ex, Msgs.M00093);
            }
        }
        #endregion

        #region ユーティリティー
        /// <summary>
        /// UIActionの呼び出し
        ///     呼び出し側がThreadでも可能な為、同期いらず
        /// </summary>
        /// <param name="act"></param>
        public static void UIInvoke(Action act)
        {
            // Queues the action on UISyncContext and blocks the caller until it finishes; an
            // exception thrown by the action comes back out of Wait wrapped in an
            // AggregateException.
            using (var source = new CancellationTokenSource())
            {
                using (var token = Task.Factory.StartNew(act, source.Token, TaskCreationOptions.None, UISyncContext))
                {
                    token.Wait();
                }
            }
        }

        /// <summary>
        /// デフォルト設定値を設定
        /// </summary>
        /// <param name="acfolderPath"></param>
        private static void SetDefaultVariableSetting(string acfolderPath)
        {
            // 各フォルダ設定
            ACBackUpFolderPath = acfolderPath + ACBackUpFolderName;
            // Every derived path is the working folder plus a backslash-prefixed name, for example
            // ACFolderPath followed by \ACData.
            ACRecycleBinFolderPath = acfolderPath + ACRecycleBinFolderName;
            ACDataFolderPath = acfolderPath + ACDataFolderName;
            ACXmlFolderPath = acfolderPath + ACXmlFolderName;
            ACLogFolderPath = acfolderPath + ACLogFolderName;
            ACStorageFolderPath = acfolderPath + ACStorageFolderName;
            ACThumbnailFolderPath = acfolderPath + ACThumbnailFolderName;
        }

        /// <summary>
        /// 設定値を設定
        /// </summary>
        /// <param name="acParams"></param>
        private static void SetVariableSetting(ACParams acParams)
        {
            // Storageフォルダ設定
            if ("" != acParams.StorageFolder) { ACStorageFolderPath = acParams.StorageFolder; }
            // An empty string in the settings keeps the default path under the working folder.
            if ("" != acParams.ThumbnailFolder) { ACThumbnailFolderPath = acParams.ThumbnailFolder; }
        }

        /// <summary>
        /// 必要なフォルダを作成
        /// </summary>
        private static void makeFolders()
        {
            // Runs after SetVariableSetting, so the storage and thumbnail folders created here may
            // lie outside the working folder.
            ComFunc.MakeFolder(ACBackUpFolderPath);
            ComFunc.MakeFolder(ACRecycleBinFolderPath);
            ComFunc.MakeFolder(ACDataFolderPath);
            ComFunc.MakeFolder(ACXmlFolderPath);
            ComFunc.MakeFolder(ACLogFolderPath);
            ComFunc.MakeFolder(ACStorageFolderPath);
            ComFunc.MakeFolder(ACThumbnailFolderPath);
            // 自動登録フォルダ（既定の監視フォルダ）
            ComFunc.MakeFolder(ACFolderPath + ACAutoRegFolderName);
        }
        #endregion

        #region プロパティ

        public static Font LVFont
        {
            get
            {
                // The first read builds the font from Params, so Params must already be loaded.
                if (lvFont == null) lvFont = new Font(Params.LVFontName, Params.LVFontEmSize);
                return lvFont;
            }
            set
            {
                // Disposes the old font, so callers must not go on using an instance they read
                // before assigning a new one.
                if (lvFont != null) lvFont.Dispose();
                lvFont = value;
                // The name and size are copied into Params, and Close then saves them to the
                // settings file.
                Params.LVFontName = lvFont.FontFamily.Name;
                Params.LVFontEmSize = lvFont.Size;
            }
        }

        public static Font DGVFont
        {
            get
            {
                // Works the same way as LVFont, but takes its values from the DGV font settings.
                if (dgvFont == null) dgvFont = new Font(Params.DGVFontName, Params.DGVFontEmSize);
                return dgvFont;
            }
            set
            {
                if (dgvFont != null) dgvFont.Dispose();
                dgvFont = value;
                Params.DGVFontName = dgvFont.FontFamily.Name;
                Params.DGVFontEmSize = dgvFont.Size;
            }
        }

        /// <summary>
        /// サムネイル背景色の取得／設定
        /// </summary>
        public static Color ThumbBGColor
        {
            get
            {
                // Loaded once from the ARGB integer in Params and cached after that.
                if (thumbBGColor == Color.Empty) thumbBGColor = Color.FromArgb(Params.ThumbBGColor);
                return thumbBGColor;
            }
            set
            {
                thumbBGColor = value;
                // ToArgb stores the color as an integer in Params so Close can write it to the
                // settings file.
                Params.ThumbBGColor = thumbBGColor.ToArgb();
            }
        }

        /// <summary>
        /// MakeGif背景色の取得／設定
        /// </summary>
        public static Color MakeGifBGColor
        {
            get
            {
                // Follows the same cache-then-load rule as ThumbBGColor, with its own settings
                // value.
                if (makeGifBGColor == Color.Empty) makeGifBGColor = Color.FromArgb(Params.MakeGifBGColor);
                return makeGifBGColor;
            }
            set
            {
                makeGifBGColor = value;
                // Mirrors the new color into Params in the same ARGB form the getter reads.
                Params.MakeGifBGColor = makeGifBGColor.ToArgb();
            }
        }
        #endregion
        #endregion

        #region イメージ設定
        public static void InitializeImage()
        {
            ACIcon = Properties.Resources.AC;
            // Makes black pixels transparent in the 16 pixel open image.
            OpenImage16 = new Bitmap(Properties.Resources.openHS);
            OpenImage16.MakeTransparent(Color.Black);

            // Copies a 16 by 16 region starting at (65, 59) of the larger resource image rather
            // than scaling the whole image.
            ClearImage16 = new Bitmap(16, 16);
            using (var g = Graphics.FromImage(ClearImage16))
            {
                g.DrawImage(Properties.Resources.Clear, 0, 0, new Rectangle(65, 59, 16, 16), GraphicsUnit.Pixel);
            }
            ClipboardImage16 = new Bitmap(16, 16);
            using (var g = Graphics.FromImage(ClipboardImage16))
            {
                g.DrawImage(Properties.Resources.Clipboard, 0, 0, new Rectangle(30, 4, 16, 16), GraphicsUnit.Pixel);
            }
            // The Bitmap(Image, width, height) constructor scales each resource to the given size,
            // and several resources are reused at 32, 24 and 16 pixels.
            TagImage32 = new Bitmap(Properties.Resources.Tag, 32, 32);
            CheckedImage32 = new Bitmap(Properties.Resources.Checked, 32, 32);
            AddImage32 = new Bitmap(Properties.Resources.Add, 32, 32);
            CloseImage32 = new Bitmap(Properties.Resources.Close, 32, 32);
            DustBoxImage32 = new Bitmap(Properties.Resources.Recycle_Bin_Empty, 32, 32);

            DvdImage24 = new Bitmap(Properties.Resources.CD, 24, 24);
            FolderImage24 = new Bitmap(Properties.Resources.Folder, 24, 24);
            TagImage24 = new Bitmap(Properties.Resources.Tag, 24, 24);
            SearchImage24 = new Bitmap(Properties.Resources.Search, 24, 24);
            ListImage24 = new Bitmap(Properties.Resources.Document, 24, 24);
            PicsImage24 = new Bitmap(Properties.Resources.Pictures, 24, 24);
            UndoImage24 = new Bitmap(Properties.Resources.Undo, 24, 24);
            RedoImage24 = new Bitmap(Properties.Resources.Redo, 24, 24);
            ListViewImage24 = new Bitmap(Properties.Resources.ListViewImage, 24, 24);
            DataGridViewImage24 = new Bitmap(Properties.Resources.DataGridViewImage, 24, 24);
            DeleteImage64 = new Bitmap(Properties.Resources.Delete, 64, 64); ;
            LogImage24 = new Bitmap(Properties.Resources.Edit, 24, 24);
            InfoImage24 = new Bitmap(Properties.Resources.Info, 24, 24);
            PlayerImage24 = new Bitmap(Properties.Resources.Play, 24, 24);
            SettingImage24 = new Bitmap(Properties.Resources.Settings, 24, 24);
            DustBoxImage24 = new Bitmap(Properties.Resources.Recycle_Bin_Empty, 24, 24);
            FavoriteImage24 = new Bitmap(Properties.Resources.Favorite, 24, 24);
            ImportImage24 = new Bitmap(Properties.Resources.Box, 24, 24);

            // The 16 pixel icons are built as scaled bitmaps that ComFunc.ConvBmpToIcon then
            // converts to icons.
            FolderIcon16 = ComFunc.ConvBmpToIcon(new Bitmap(Properties.Resources.Folder, 16, 16));
            TagIcon16 = ComFunc.ConvBmpToIcon(new Bitmap(Properties.Resources.Tag, 16, 16));
            SearchIcon16 = ComFunc.ConvBmpToIcon(new Bitmap(Properties.Resources.Search, 16, 16));
            ListIcon16 = ComFunc.ConvBmpToIcon(new Bitmap(Properties.Resources.Document, 16, 16));
            PicsIcon16 = ComFunc.ConvBmpToIcon(new Bitmap(Properties.Resources.Pictures, 16, 16));
            ItemIcon16 = ComFunc.ConvBmpToIcon(new Bitmap(Properties.Resources.Current, 16, 16));
            LogIcon16 = ComFunc.ConvBmpToIcon(new Bitmap(Properties.Resources.Edit, 16, 16));
            InfoIcon16 = ComFunc.ConvBmpToIcon(new Bitmap(Properties.Resources.Info, 16, 16));
            PlayerIcon16 = ComFunc.ConvBmpToIcon(new Bitmap(Properties.Resources.Play, 16, 16));
            SettingIcon16 = ComFunc.ConvBmpToIcon(new Bitmap(Properties.Resources.Settings, 16, 16));
            DustBoxIcon16 = ComFunc.ConvBmpToIcon(new Bitmap(Properties.Resources.Recycle_Bin_Empty, 16, 16));
            DVDIcon16 = ComFunc.ConvBmpToIcon(new Bitmap(Properties.Resources.CD, 16, 16));
            FavoriteIcon16 = ComFunc.ConvBmpToIcon(new Bitmap(Properties.Resources.Favorite, 16, 16));

            // The observed-folder image is the search image drawn over the folder image at its
            // top-left corner, and it is then scaled to 16 and 24 pixels.
            using (var folderIco24 = new Bitmap(Properties.Resources.Folder))
            {
                using (var obsrvIco24 = new Bitmap(Properties.Resources.Search))
                using (var g = Graphics.FromImage(folderIco24))
                {
                    g.DrawImage(obsrvIco24, 0, 0);
                }
                ObsrvIcon16 = ComFunc.ConvBmpToIcon(new Bitmap(folderIco24, 16, 16));
                ObsrvImage24 = new Bitmap(folderIco24, 24, 24);
                // The observing icon copies the 24 pixel image and draws a CurThumbPen frame from
                // (1,1) to (22,22) before shrinking it to 16 pixels.
                using (var obsrvingIco24 = new Bitmap(ObsrvImage24))
                {
                    using (var g2 = Graphics.FromImage(obsrvingIco24))
                    {
                        g2.DrawRectangle(ImageListView.CurThumbPen, 1, 1, 21, 21);
                    }
                    ObsrvingIcon16 = ComFunc.ConvBmpToIcon(new Bitmap(obsrvingIco24, 16, 16));
                }
                // DvdImage24 was set earlier in this method, which is why this copy can be taken
                // here; it gets the same frame as the observing icon.
                using (var dvdIco24 = new Bitmap(DvdImage24))
                {
                    using (var g2 = Graphics.FromImage(dvdIco24))
                    {
                        g2.DrawRectangle(ImageListView.CurThumbPen, 1, 1, 21, 21);
                    }
                    CurrentDvdIcon16 = ComFunc.ConvBmpToIcon(new Bitmap(dvdIco24, 16, 16));
                }
            }
        }
        #endregion
    }
}
