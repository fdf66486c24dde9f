/*
 * Holds the application's persisted options as one object: paths to its data and log files, watch
 * and registration rules, thumbnail, preview, player and archive options, window geometry, column
 * widths, and which columns each filter shows. The parameterless constructor fills in the
 * defaults, and the static Read method checks that a settings file exists before passing its path
 * to ComFunc.ReadXML to build an instance. Two background colors are kept twice, as an int that is
 * stored and as a Color marked XmlIgnore that is rebuilt from that int, and each setter keeps the
 * pair in step. Several options are semicolon-separated strings whose entries line up by position
 * with the entries of a sibling string, so those strings must be edited together.
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Serialization;

using ACCom;
using static AssistCollector.ResMgr;

namespace OldAssistCollector {
	/// <summary>
	/// 設定ファイルです。このクラスをそのままシリアライズします。
	/// </summary>
    [Serializable]
    [DataContract(Name="ACSettings")]
	public class ACSettings {
		/// <summary>
		/// 監視フォルダのパスです。
		/// </summary>
        public string WatchFolder { get; set; }
		
		/// <summary>
		/// 監視対象の拡張子です。Exe,Png,Jpg
		/// </summary>
        public string WatchTargetExtension { get; set; }

		/// <summary>
		/// 監視対象下限ファイルサイズ
		/// </summary>
        public int WatchLowerLimitSize { get; set; }

		/// <summary>
		/// 自動登録監視フォルダのパスです。
		/// </summary>
        public string AutoRegFolder { get; set; }

		/// <summary>
		/// 自動登録間隔[ms]です。
		/// </summary>
        public int AutoRegInterval { get; set; }

		/// <summary>
		/// ファイルの格納先の第1階層のフォルダのパスです。
		/// </summary>
        public string StorageFolder { get; set; }

		/// <summary>
		/// 手動登録対象の拡張子です。Exe,Png,Jpg
		/// </summary>
        public string ManualRegTargetExtension { get; set; }

		/// <summary>
		/// 手動登録対象の拡張子リストです。
		/// </summary>
        public string[] ManualRegTargetExtensionList { get; set; }

		/// <summary>
		/// 手動登録で検索しないフォルダの文字列表現です。
		/// </summary>
        public string ManualRegExcptionFolder { get; set; }

		/// <summary>
		/// ファイルの二重登録を許すかどうかを示す値です。
		/// </summary>
        public bool IsAllowedDualReg { get; set; }

		/// <summary>
		/// ファイルの二重登録チェックを行うかどうかを示す値です。
		/// </summary>
        public bool IsCheckedDualReg { get; set; }

		/// <summary>
		/// ファイルのハッシュチェックの二重登録を許すかどうかを示す値です。
		/// </summary>
        public bool IsAllowedSameBinaryReg { get; set; }

		/// <summary>
		/// ファイルのハッシュチェックの二重登録チェックを行うかどうかを示す値です。
		/// </summary>
        public bool IsCheckedSameBinaryReg { get; set; }

		/// <summary>
		/// ファイルの移動を許すかどうかを示す値です。
		/// </summary>
        public bool IsAllowedMoveFile { get; set; }

		/// <summary>
		/// ファイルの移動を行うかどうかを示す値です。
		/// </summary>
        public bool IsCheckedMoveFile { get; set; }

		/// <summary>
		/// ファイルの高速ハッシュ判定に関わらずCRC32を計算するかどうかを指定します。
		/// </summary>
        public bool IsAlwaysUseCrc32 { get; set; }

		/// <summary>
		/// サムネをするかどうかを示す値です。
		/// </summary>
        public bool IsEnabledThumbnail { get; set; }

		/// <summary>
		/// サムネのフォルダのパスです。
		/// </summary>
        public string ThumbnailFolder { get; set; }

		/// <summary>
		/// 背景にサムネを表示するかどうかを示す値です。
		/// </summary>
        public bool IsEnabledThumbnailBG { get; set; }

		/// <summary>
		/// 背景をサムネにする場合の表示します。
		/// </summary>
        public bool IsEnabledThumbnailBGDisp { get; set; }

		/// <summary>
		/// 登録ウィンドウでサムネを表示するかどうかを示す値です。
		/// </summary>
        public bool IsEnabledThumbnailRG { get; set; }

		/// <summary>
		/// サムネのイメージの高さです。
		/// </summary>
        public int ThumbnailHeight { get; set; }

		/// <summary>
		/// サムネのイメージの幅です。
		/// </summary>
        public int ThumbnailWidth { get; set; }

		/// <summary>
		/// 削除モードの自動切り替えを行うかどうかを示す値です。
		/// </summary>
        public bool IsCheckedChangeDeleteMode { get; set; }

		/// <summary>
		/// 単体削除のメッセージボックスの表示の表示を行うかどうかを示す値です。
		/// </summary>
        public bool IsCheckedDeleteSingleReg { get; set; }

		/// <summary>
		/// 複数削除のメッセージボックスの表示の表示を行うかどうかを示す値です。
		/// </summary>
        public bool IsCheckedDeleteMultiReg { get; set; }

		/// <summary>
		/// 単体削除のメッセージボックスの表示の表示を行うかどうかを示す値です。
		/// </summary>
        public bool IsCheckedDeleteSingleFile { get; set; }

		/// <summary>
		/// 複数削除のメッセージボックスの表示の表示を行うかどうかを示す値です。
		/// </summary>
        public bool IsCheckedDeleteMultiFile { get; set; }

		/// <summary>
		/// ウィンドウ間で連携した単体削除のメッセージボックスの表示の表示を行うかどうかを示す値です。
		/// </summary>
        public bool IsCheckedDeleteSingleListReg { get; set; }

		/// <summary>
		/// ウィンドウ間で連携した複数削除のメッセージボックスの表示の表示を行うかどうかを示す値です。
		/// </summary>
        public bool IsCheckedDeleteMultiListReg { get; set; }

		/// <summary>
		/// ファイルリストのファイルのプレビューを有効にするかどうかを示す値です。
		/// </summary>
        public bool IsEnabledPreview { get; set; }

		/// <summary>
		/// プレビュー後に監視対象から外すかどうかを示す値です。
		/// </summary>
        public bool IsClosedPreview { get; set; }

		/// <summary>
		/// フォルダ参照の表示時にドットから始まるフォルダを非表示にするかどうかを示す値です。
		/// </summary>
        public bool TreeFolderHiddenFolder { get; set; }

		/// <summary>
		/// プレビュー時にフラッシュを使用するかどうかを示す値です。
		/// </summary>
        public int UsePlayerIndex { get; set; }

		/// <summary>
		/// DataGridView、ListViewのItemDoubleClickの有り無しを示します。
		/// </summary>
        public int ItemDoubleClick { get; set; }

		/// <summary>
		/// 本体フォームの左上のX,Y
		/// </summary>
        public System.Drawing.Point WndMainLocation { get; set; }

		/// <summary>
		/// 本体フォームのFormWindowState
		/// </summary>
        public FormWindowState WndMainWindowState { get; set; }

		/// <summary>
		/// 本体フォームのサイズ
		/// </summary>
        public System.Drawing.Size WndMainSize { get; set; }

		/// <summary>
		/// 本体フォームの左右の小窓枠の位置を指定します。
		/// </summary>
        public int WndMainSplitterDistance { get; set; }

		/// <summary>
		/// 本体フォームの左右の下部の小窓枠の位置を指定します。
		/// </summary>
        public int WndMainSplitter2Distance { get; set; }

		/// <summary>
		/// 本体フォームで削除時に項目を削除するかどうかを示す値です。
		/// </summary>
        public bool WndMainDeleteFile { get; set; }

		/// <summary>
		/// 本体フォームで削除時に項目を削除するは、完全削除にするかどうかを示す値です。
		/// </summary>
        public int WndMainDeleteType { get; set; }

		/// <summary>
		/// 連携削除を使用するかどうかを示す値です。
		/// </summary>
        public bool ChangeDelFromList { get; set; }

		/// <summary>
		/// 現在のインデックスパスです。
		/// </summary>
        public int CurrentIndex { get; set; }

		/// <summary>
		/// アシストコレクタのデータファイルのパスです。
		/// </summary>
        public string AssistCollectorDatFilePath { get; set; }

		/// <summary>
		/// アシストコレクタのデータファイル拡張のパスです。
		/// </summary>
        public string AssistCollectorExDatFilePath { get; set; }

		/// <summary>
		/// 類似ファイル検索のデータファイルのパスです。
		/// </summary>
        public string SimSearchDatFilePath { get; set; }

        /// <summary>
        /// フィルタのデータファイルのパスです。
        /// </summary>
        public string FilterDatFilePath { get; set; }

        /// <summary>
        /// タグのデータファイルのパスです。
        /// </summary>
        public string TagDatFilePath { get; set; }

        /// <summary>
        /// タブ情報のデータファイルのパス
        /// </summary>
        public string TabInfoDatFilePath { get; set; }

        /// <summary>
        /// フォルダリストのデータファイルのパスです。
        /// </summary>
        public string FolderDatFilePath { get; set; }

        /// <summary>
        /// タグツリーのデータファイルのパスです。
        /// </summary>
        public string TagTreeXMLFilePath { get; set; }

		/// <summary>
		/// エラーログのデータファイルのパスです。
		/// </summary>
        public string ErrorLogFilePath { get; set; }

		/// <summary>
		/// 起動時に保管したいエラーログのパスです。
		/// </summary>
        public string StartUpLogFilePath { get; set; }

		/// <summary>
		/// コマンドラインツールから呼ばれた時の橋渡しデータのデータファイルのパスです。
		/// </summary>
        public string CmdLineXMLFilePath { get; set; }

		/// <summary>
		/// コマンドライン処理の結果行の最大保存行を示す値です。
		/// </summary>
        public int CmdLineResultMaxLine { get; set; }

		/// <summary>
		/// 本体フォームの初期表示ページ位置を示す値です。
		/// </summary>
        public int WndMainViewStat { get; set; }

		/// <summary>
		/// ビューワーウィンドのフォームの初期表示ページ位置を示す値です。
		/// </summary>
        public int WndViewViewStat { get; set; }

        /// <summary>
        /// ファイル追加時の初期表示フォルダを示す値です。
        /// </summary>
        public string FileAddInitialDirectory { get; set; }

        /// <summary>
        /// フォルダー追加時の初期表示フォルダを示す値です。
        /// </summary>
        public string FolderAddInitialDirectory { get; set; }

		//---本体フォームのカラム幅の記憶用-
        public int WndMainDeleteWidth { get; set; }
        /// <summary>
        /// The main form's column widths come in two parallel sets: the names without a suffix and
        /// the names ending in 2. The constructor gives most pairs the same default, for example
        /// 130 for the file name in both sets. Tags is the exception, with 100 in the first set and
        /// 60 in the second.
        /// </summary>
        public int WndMainFileNameWidth { get; set; }
        public int WndMainSizeWidth { get; set; }
        public int WndMainExtensionWidth { get; set; }
        public int WndMainCreateDateWidth { get; set; }
        public int WndMainRegDateWidth { get; set; }
        public int WndMainTagsWidth { get; set; }
        public int WndMainPathWidth { get; set; }
        public int WndMainPixelCountWidth { get; set; }
        public int WndMainDurationWidth { get; set; }
        public int WndMainBitrateWidth { get; set; }
        public int WndMainAudioInfoWidth { get; set; }
        public int WndMainVideoInfoWidth { get; set; }
        public int WndMainFileCountWidth { get; set; }
        /// <summary>
        /// The second main-form width set has the same fourteen columns as the first: delete, file
        /// name, size, extension, the two dates, tags, path, pixel count, duration, bitrate, audio,
        /// video and file count. Each width here has a counterpart without the 2, and it starts
        /// from that counterpart's default except for tags.
        /// </summary>
        public int WndMainDeleteWidth2 { get; set; }
        public int WndMainFileNameWidth2 { get; set; }
        public int WndMainSizeWidth2 { get; set; }
        public int WndMainExtensionWidth2 { get; set; }
        public int WndMainCreateDateWidth2 { get; set; }
        public int WndMainRegDateWidth2 { get; set; }
        public int WndMainTagsWidth2 { get; set; }
        public int WndMainPathWidth2 { get; set; }
        public int WndMainPixelCountWidth2 { get; set; }
        public int WndMainDurationWidth2 { get; set; }
        public int WndMainBitrateWidth2 { get; set; }
        public int WndMainAudioInfoWidth2 { get; set; }
        public int WndMainVideoInfoWidth2 { get; set; }
        public int WndMainFileCountWidth2 { get; set; }

		/// <summary>
		/// ビューワーウィンドのフォームの左上のX,Y
		/// </summary>
        public System.Drawing.Point WndViewLocation { get; set; }

		/// <summary>
		/// ビューワーウィンドのフォームのFormWindowState
		/// </summary>
        public FormWindowState WndViewWindowState { get; set; }

		/// <summary>
		/// ビューワーウィンドのフォームのサイズ
		/// </summary>
        public System.Drawing.Size WndViewSize { get; set; }

		/// <summary>
		/// ビューワーウィンドの左右の小窓枠の位置を指定します。
		/// </summary>
        public int WndViewSplitterDistance { get; set; }

 		/// <summary>
		/// ビューワーウィンドでファイル名に関するカラム幅を保存します。
		/// </summary>
        public int WndViewFileNameWidth { get; set; }
        /// <summary>
        /// The viewer's width set holds nine columns against the main form's fourteen. It has no
        /// delete, tags or path width and neither date width, so a viewer column added later needs
        /// a new pair of properties and matching constructor defaults.
        /// </summary>
        public int WndViewSizeWidth { get; set; }
        public int WndViewExtensionWidth { get; set; }
        public int WndViewPixelCountWidth { get; set; }
        public int WndViewDurationWidth { get; set; }
        public int WndViewBitrateWidth { get; set; }
        public int WndViewAudioInfoWidth { get; set; }
        public int WndViewVideoInfoWidth { get; set; }
        public int WndViewFileCountWidth { get; set; }
        /// <summary>
        /// The second viewer width set mirrors the nine columns of the first, and the constructor
        /// gives it identical defaults: 130 for file name, 80 for size, 60 for extension and 100
        /// for the other six.
        /// </summary>
        public int WndViewFileNameWidth2 { get; set; }
        public int WndViewSizeWidth2 { get; set; }
        public int WndViewExtensionWidth2 { get; set; }
        public int WndViewPixelCountWidth2 { get; set; }
        public int WndViewDurationWidth2 { get; set; }
        public int WndViewBitrateWidth2 { get; set; }
        public int WndViewAudioInfoWidth2 { get; set; }
        public int WndViewVideoInfoWidth2 { get; set; }
        public int WndViewFileCountWidth2 { get; set; }

		/// <summary>
		/// 登録ウィンドで1行編集後に保存したかどうかを示します。
		/// </summary>
        public bool IsSavedRegSingleFile { get; set; }

		/// <summary>
		/// 登録ウィンドで複数行編集後に保存したかどうかを示します。
		/// </summary>
        public bool IsSavedRegMultiFile { get; set; }

		/// <summary>
		/// アイテム編集ウィンドで1つ編集後に保存したかどうかを示します。
		/// </summary>
        public bool IsSavedEditSingleFile { get; set; }

		/// <summary>
		/// アイテム編集ウィンドで複数編集後に保存したかどうかを示します。
		/// </summary>
        public bool IsSavedEditMultiFile { get; set; }

        /// <summary>
        /// 削除ウィンドで1つ削除後に保存したかどうかを示します。
        /// </summary>
        public bool IsSavedDeleteSingleFile { get; set; }

		/// <summary>
		/// 削除ウィンドで複数削除後に保存したかどうかを示します。
		/// </summary>
        public bool IsSavedDeleteMultiFile { get; set; }

		/// <summary>
		/// プレビューウィンドが閉じられたときに、編集中のウィンドを閉じるかどうかを示します。
		/// </summary>
        public bool IsClosedEditComp { get; set; }

		/// <summary>
		/// 監視情報の保存先ファイルのパス
		/// </summary>
        public string WatchInfoXMLFilePath { get; set; }

		/// <summary>
		/// アーカイブファイルプレビュー用プラグインの設定ファイルのパス
		/// </summary>
        public string SPIXMLFilePath { get; set; }

		/// <summary>
		/// データファイルに変更があったかどうかを示します。
		/// </summary>
        public bool IsChangedRegFile { get; set; }

		/// <summary>
		/// プレビュー時に右クリック時にプレビューをするかどうかを示します。
		/// </summary>
        public bool RightClickPreview { get; set; }

		/// <summary>
		/// 同時待ち受けファイルの最大数
		/// </summary>
        public int MaxCopyFileNum { get; set; }

		/// <summary>
		/// スムーズスクロールを行うかどうかを示します。
		/// </summary>
        public bool SmoothScrolThumb { get; set; }

		/// <summary>
		/// テーブルでスムーズスクロールを行うかどうかを示します。
		/// </summary>
        public bool SmoothScrolDGVThumb { get; set; }

		/// <summary>
		/// サムネファイルのキャッシュ数を示します。
		/// </summary>
        public int ThumbCacheNum { get; set; }

		/// <summary>
		/// サムネにマウスを載せてツールチップを表示するまでの時間を示します。
		/// </summary>
        public int ThumbToolTipDelay { get; set; }

		/// <summary>
		/// サムネのツールチップの表示時間を示します。
		/// </summary>
        public int ThumbToolTipTime { get; set; }

		/// <summary>
		/// サムネのツールチップの幅を示します。
		/// </summary>
        public int ThumbToolTipWidth { get; set; }

        /// <summary>
        /// タグツリーの表示時に_でのグループ化をオンにするかどうかの設定
        /// </summary>
        public bool chkFormatPath { get; set; }
        /// <summary>
        /// These flags sit with chkFormatPath under one tag-tree grouping description. The
        /// constructor switches on only chkFormatPath and leaves size, create, reg, CRC32, thumb
        /// and tags off.
        /// </summary>
        public bool chkFormatSize { get; set; }
        public bool chkFormatCreate { get; set; }
        public bool chkFormatReg { get; set; }
        public bool chkFormatCRC32 { get; set; }
        public bool chkFormatThumb { get; set; }
        public bool chkFormatTags { get; set; }

		/// <summary>
		/// CSVインポート時のファイルパスを示します。
		/// </summary>
        public string CSVFilePath { get; set; }

		/// <summary>
		/// インポート時のフォルダパスを示します。
		/// </summary>
        public string CSVFolderPath { get; set; }

		/// <summary>
		/// インポートモードを示します。
		/// </summary>
        public int ImportMode { get; set; }

		/// <summary>
		/// CSVファイルの文字コードです。
		/// </summary>
        public string CVSCharCode { get; set; }

		/// <summary>
		/// ファイル種別ごとのサムネ処理を使用するかどうかを示します。
		/// </summary>
        public bool IsEnabledSpecificThumb { get; set; }

        /// <summary>
	    /// 画像ファイルの黒フレームを回避するかどうかを示します。(画像ファイルの真っ白なフレームにも効きます。)
        /// </summary>
        public bool IgnorBlackFrame { get; set; }

		/// <summary>
		/// 黒フレーム除外設定における経過時間を示す値です。
		/// </summary>
        public int IgnoreFirstTime { get; set; }

		/// <summary>
		/// 黒フレーム除外判定を行うRGBの幅を示す値です。
		/// </summary>
        public int BlackFlameValue { get; set; }

        /// <summary>
        /// 黒フレーム用のタイムアウト時間(秒数)を示す値です。
        /// </summary>
        public int BlackFlameTimeOut { get; set; }

		/// <summary>
		/// フレームを使用する際の経過フレーム数を示す値です。
		/// </summary>
        public int IgnoreFirstFrame { get; set; }

		/// <summary>
		/// プレビューに対応している拡張子のリストを保持する値です。
		/// </summary>
        public string PreviewSupportMovieFormat { get; set; }

		/// <summary>
		/// サムネに対応している拡張子のリストを保持する値です。
		/// </summary>
        public string ThumbnailSupportMovieFormat { get; set; }

		/// <summary>
		/// プレイヤー起動・サムネ取得時のタイムアウト時間(秒数)を示す値です。
		/// </summary>
        public int PlayerTimeout { get; set; }

		/// <summary>
		/// 拡張子に特化されたプレイヤーの表示にチェックを入れているかどうかを示す値です。
		/// </summary>
        public bool IsCheckedFileFormat { get; set; }

		/// <summary>
		/// 拡張子を判別しない特化プレイヤーの表示設定を有効にするかどうかを示します。
		/// </summary>
        public bool IgnoreFileExtension { get; set; }

		/// <summary>
		/// FLVプレイヤーとしてIEを使用するかどうかを示す値です。
		/// </summary>
        public bool UseIE { get; set; }

		/// <summary>
		/// FLVプレイヤーとしてFLASHPLAYを使用するかどうかを示す値です。
		/// </summary>
        public bool UseFF { get; set; }

		/// <summary>
		/// FLVプレイヤーとしてGOMPLAYを使用するかどうかを示す値です。
		/// </summary>
        public bool UseGC { get; set; }

		/// <summary>
		/// FLVプレイヤーとしてOPERAを使用するかどうかを示す値です。
		/// </summary>
        public bool UseOP { get; set; }

		/// <summary>
		/// FLVプレイヤーとしてFlashPlayerを使用する場合のパスです。
		/// </summary>
        public string WatchFolderFF { get; set; }

		/// <summary>
		/// FLVプレイヤーとしてGomPlayerを使用する場合のパスです。
		/// </summary>
        public string WatchFolderGC { get; set; }

		/// <summary>
		/// FLVプレイヤーとしてOperaを使用する場合のパスです。
		/// </summary>
        public string WatchFolderOP { get; set; }

		/// <summary>
		/// ツールチップを表示するかどうかを示す値です。
		/// </summary>
        public bool IsEnabledToolTip { get; set; }

		/// <summary>
		/// Keyを示す値です。
		/// </summary>
        public string Key { get; set; }

		/// <summary>
		/// ファイルリストのサムネ部分でアニメーションを有効にするかどうかを示します。
		/// </summary>
        public bool IsEnabledGifAnime { get; set; }

		/// <summary>
		/// ファイルリストのサムネ部分でアニメーション用のキャプチャを保持する枚数を示す値です。
		/// </summary>
        public int GifAnimeFrameNum { get; set; }

		/// <summary>
		/// ファイルリストのサムネ部分でアニメーション用のキャプチャの更新間隔を示す値です。
		/// </summary>
        public int GifAnimeUpdateInterval { get; set; }

		/// <summary>
		/// ファイルリストのサムネ部分でアニメーション用のキャプチャを取得するタイミングを指定する値です。
		/// </summary>
        public int GifAnimeGetInterval { get; set; }

		/// <summary>
		/// ファイルリストのサムネ部分でアニメーション用のキャプチャを取得するタイミングを指定する値です。
		/// </summary>
        public int GifAnimeGetInterval2 { get; set; }

		/// <summary>
		/// サムネイル情報の再生時に音声を消すかのフラグ値です。
		/// </summary>
        public bool ThumbMute { get; set; }

		/// <summary>
		/// アニメーション用のキャプチャの高さを示す値です。
		/// </summary>
        public int GifAnime2Height { get; set; }

		/// <summary>
		/// アニメーション用のキャプチャの幅を示す値です。
		/// </summary>
        public int GifAnime2Width { get; set; }

		/// <summary>
		/// ファイルリストのサムネ部分でアニメーション用のキャプチャの更新間隔を示す値です。
		/// </summary>
        public int GifAnime2UpdateInterval { get; set; }

		/// <summary>
		/// アニメーション用のキャプチャを高画質で表示するかどうかを示す値です。
		/// </summary>
        public bool GifAnime2HighQuality { get; set; }

		/// <summary>
		/// アニメーション用のキャプチャを取得する間隔を示す値です。
		/// </summary>
        public int GifAnime2GetInterval { get; set; }

		/// <summary>
		/// アニメーション用のキャプチャを取得する開始位置を示す値です。
		/// </summary>
        public int GifAnime2GetFromTime { get; set; }

		/// <summary>
		/// アニメーション用のキャプチャを取得する終了位置を示す値です。
		/// </summary>
        public int GifAnime2GetToTime { get; set; }

		/// <summary>
		/// ツリーを初期表示時に縮込ませるかどうかを示す値です。
		/// </summary>
        public bool IsCollapsabledTagTree { get; set; }

        //以下はフィルタ情報を保持する値です

        //フィルタ1
        public bool IsVisibledDelButtonCol1 { get; set; }
        /// <summary>
        /// The five filter groups differ in which columns they cover. Filter 1 has fourteen flags
        /// matching the main form's columns. Filter 2 has thirteen, lacking file name. Filter 3 has
        /// the viewer's nine columns. Filter 4 has eight, lacking file name. Filter 5 uses Item
        /// names for thirteen entries. The constructor sets every flag in all five groups to true.
        /// </summary>
        public bool IsVisibledFileNameCol1 { get; set; }
        public bool IsVisibledSizeCol1 { get; set; }
        public bool IsVisibledExtensionCol1 { get; set; }
        public bool IsVisibledTagsCol1 { get; set; }
        public bool IsVisibledCreDateCol1 { get; set; }
        public bool IsVisibledRegDateCol1 { get; set; }
        public bool IsVisibledPathCol1 { get; set; }
        public bool IsVisibledPixelCountCol1 { get; set; }
        /// <summary>
        /// The n in IsVisiblednDuration is part of the name in filters 1 to 4, while filter 5 uses
        /// IsVisibledDurationItem. Because XmlSerializer names elements after properties, renaming
        /// one of these means a settings file written earlier no longer fills it in on load, and
        /// the property keeps its constructor default.
        /// </summary>
        public bool IsVisiblednDurationCol1 { get; set; }
        public bool IsVisibledBitrateCol1 { get; set; }
        public bool IsVisibledAudioInfoCol1 { get; set; }
        public bool IsVisibledVideoInfoCol1 { get; set; }
        public bool IsVisibledFileCountCol1 { get; set; }

        //フィルタ2
        public bool IsVisibledDelButtonCol2 { get; set; }
        /// <summary>
        /// Filter 2 starts with the delete button flag and has no file name flag, so its thirteen
        /// flags are filter 1's fourteen minus file name.
        /// </summary>
        public bool IsVisibledSizeCol2 { get; set; }
        public bool IsVisibledExtensionCol2 { get; set; }
        public bool IsVisibledTagsCol2 { get; set; }
        public bool IsVisibledCreDateCol2 { get; set; }
        public bool IsVisibledRegDateCol2 { get; set; }
        public bool IsVisibledPathCol2 { get; set; }
        public bool IsVisibledPixelCountCol2 { get; set; }
        public bool IsVisiblednDurationCol2 { get; set; }
        public bool IsVisibledBitrateCol2 { get; set; }
        public bool IsVisibledAudioInfoCol2 { get; set; }
        public bool IsVisibledVideoInfoCol2 { get; set; }
        public bool IsVisibledFileCountCol2 { get; set; }

        //フィルタ3
        public bool IsVisibledFileNameCol3 { get; set; }
        /// <summary>
        /// Filter 3 carries exactly the nine columns that the viewer width sets cover, starting
        /// with file name.
        /// </summary>
        public bool IsVisibledSizeCol3 { get; set; }
        public bool IsVisibledExtensionCol3 { get; set; }
        public bool IsVisibledPixelCountCol3 { get; set; }
        public bool IsVisiblednDurationCol3 { get; set; }
        public bool IsVisibledBitrateCol3 { get; set; }
        public bool IsVisibledAudioInfoCol3 { get; set; }
        public bool IsVisibledVideoInfoCol3 { get; set; }
        public bool IsVisibledFileCountCol3 { get; set; }

        //フィルタ4
        public bool IsVisibledSizeCol4 { get; set; }
        /// <summary>
        /// Filter 4 is filter 3 without the file name flag, which leaves eight flags from size
        /// through file count.
        /// </summary>
        public bool IsVisibledExtensionCol4 { get; set; }
        public bool IsVisibledPixelCountCol4 { get; set; }
        public bool IsVisiblednDurationCol4 { get; set; }
        public bool IsVisibledBitrateCol4 { get; set; }
        public bool IsVisibledAudioInfoCol4 { get; set; }
        public bool IsVisibledVideoInfoCol4 { get; set; }
        public bool IsVisibledFileCountCol4 { get; set; }

        //フィルタ5
        public bool IsVisibledFileNameItem { get; set; }
        /// <summary>
        /// Filter 5 uses Item names rather than Col names. It adds tags, the two dates and path to
        /// the viewer's columns but has no delete button flag.
        /// </summary>
        public bool IsVisibledSizeItem { get; set; }
        public bool IsVisibledExtensionItem { get; set; }
        public bool IsVisibledTagsItem { get; set; }
        public bool IsVisibledCreDateItem { get; set; }
        public bool IsVisibledRegDateItem { get; set; }
        public bool IsVisibledPixelCountItem { get; set; }
        public bool IsVisibledDurationItem { get; set; }
        public bool IsVisibledBitrateItem { get; set; }
        public bool IsVisibledAudioInfoItem { get; set; }
        public bool IsVisibledVideoInfoItem { get; set; }
        public bool IsVisibledFileCountItem { get; set; }
        public bool IsVisibledPathItem { get; set; }

        /// <summary>
        /// 本体画面DataGridViewのフォント名
        /// </summary>
        public string DgvFileListFontName { get; set; }
        /// <summary>
        /// 本体画面DataGridViewのフォントサイズ
        /// </summary>
        public float DgvFileListFontEmSize { get; set; }
        /// <summary>
        /// ビュー画面DataGridViewのフォント名
        /// </summary>
        public string LvFileListFontName { get; set; }
        /// <summary>
        /// ビュー画面DataGridViewのフォントサイズ
        /// </summary>
        public float LvFileListFontEmSize { get; set; }

		/// <summary>
		/// ファイルリストの右クリック メニューの圧縮リストの使用/未使用の値を保持します。
		/// </summary>
        public string CompFormatEnableList { get; set; }
		/// <summary>
		/// ファイルリストの右クリック メニューの圧縮リストの設定名を保持します。
		/// </summary>
        public string CompFormatSettingNameList { get; set; }
		/// <summary>
		/// ファイルリストの右クリック メニューの圧縮リストの詳細表示用の拡張子リストを保持します。
		/// </summary>
        public string CompFomatExtensionList { get; set; }
		/// <summary>
		/// ファイルリストの右クリック メニューの圧縮リストのパスリストを保持します。
		/// </summary>
        public string CompFormatPgmList { get; set; }
		/// <summary>
		/// ファイルリストの右クリック メニューの圧縮リストの圧縮オプションリストを保持します。
		/// </summary>
        public string CompFormatDeCompCmdList { get; set; }
		/// <summary>
		/// ファイルリストの右クリック メニューの圧縮リストのプレビュー用の圧縮オプションリストを保持します。
		/// </summary>
        public string CompFormatPreviewCmdList { get; set; }
		/// <summary>
		/// ファイルリストの右クリック メニューの圧縮リストの圧縮実行用のタイムアウト(秒数)を保持します。
		/// </summary>
        public int CompFormatDeCompTimeout { get; set; }
		/// <summary>
		/// プレビュー用の右クリックの解凍リスト実行用のタイムアウト時間(秒数)を保持します。
		/// </summary>
        public int CompFormatPrvwDeCompTimeout { get; set; }

		/// <summary>
		/// 削除設定の保持用の値です。
		/// </summary>
        public int DeleteMethod { get; set; }

		/// <summary>
		/// SWFのボリューム設定値の保持用の値です。
		/// </summary>
        public int SwfVolume { get; set; }

		/// <summary>
		/// プレイヤーのボリューム設定値の保持用の値です。
		/// </summary>
        public int PlayerVolume { get; set; }

		/// <summary>
		/// プレイヤーのmute設定値の保持用の値です。
		/// </summary>
        public bool PlayerMute { get; set; }

		/// <summary>
		/// プレイヤーのrepeat設定値の保持用の値です。
		/// </summary>
        public bool PlayerRepeat { get; set; }

		/// <summary>
		/// プレビューに対応している拡張子のリストを保持する値です。
		/// </summary>
        public string SupportImageFormat { get; set; }

		/// <summary>
		/// 外部アンチウィルスを有効にするかどうかを示す値です。
		/// </summary>
        public bool IsEnabledAntiVirus { get; set; }

		/// <summary>
		/// 外部アンチウィルスを呼び出すプログラムのパスを示します。
		/// </summary>
        public string AntiVirusProgram { get; set; }

		/// <summary>
		/// 外部アンチウィルスを起動するときの引数を示します。
		/// </summary>
        public string AntiVirusParam { get; set; }

		/// <summary>
		/// ドッキングパネルの表示モードを示します。
		/// </summary>
        public int PaneSetting { get; set; }

		/// <summary>
		/// ドッキングパネルの表示位置を示します。
		/// </summary>
        public int PaneLocation { get; set; }

		/// <summary>
		/// ファイル編集時の音を再生するかどうかを示します。
		/// </summary>
        public bool IsEnabledCompSound { get; set; }

		/// <summary>
		/// バージョンチェックを行うかどうかを示します。
		/// </summary>
        public bool IsEnabledVerCheck { get; set; }

		/// <summary>
		/// ファイルパス表示用の拡張toolTipを使用するかどうかを示します。
		/// </summary>
        public bool IsEnabledFileToolTip { get; set; }

		/// <summary>
		/// Susieプラグインのフォルダを示すフォルダパスです。
		/// </summary>
        public string SusiePluginFolder { get; set; }

		/// <summary>
		/// SPIによる圧縮ファイルのプレビューを使用するかどうかを示します。
		/// </summary>
        public bool IsEnabledSPI { get; set; }

		/// <summary>
		/// Spiを使用した圧縮ファイルのプレビュー用のタイムアウト時間(秒数)を示す値です。
		/// </summary>
        public int SPITimeout { get; set; }

		/// <summary>
		/// プレビューテーブルのツールストリップを固定するかどうかを示します。
		/// </summary>
        public bool FixedPreviewToolStrip { get; set; }

		/// <summary>
		/// 圧縮ファイルのプレビューを有効にするかどうかを示します。
		/// </summary>
        public bool IsEnabledArcivePreview { get; set; }

		/// <summary>
		/// プレチューテーブル表示時に表示サイズを強制的に変更するかどうかを示します。
		/// </summary>
        public bool StretchPreview { get; set; }

		/// <summary>
		/// マウスムーブを有効にするかどうかを示します。
		/// </summary>
        public bool IsEnabledMouseMove { get; set; }

		/// <summary>
		/// タイル表示を有効にするかどうかを示します。
		/// </summary>
        public bool IsEnabledTileDisplay { get; set; }

		/// <summary>
		/// プレチューテーブル表示時に表示サイズを反転表示するかどうかを示します。
		/// </summary>
        public bool IsReversedTile { get; set; }

		/// <summary>
		/// 虫眼鏡を有効にするかどうかを示します。
		/// </summary>
        public bool IsEnabledLoupe { get; set; }

		/// <summary>
		/// 虫眼鏡の直径を示す値です。
		/// </summary>
        public int LoupeSize { get; set; }

		/// <summary>
		/// 虫眼鏡の倍率を示す値です。
		/// </summary>
        public int MagnificationOfLoupe { get; set; }

		/// <summary>
		/// 変換型プレビューの変換前のパスを格納する値です。
		/// </summary>
        public string BeforeConvPath { get; set; }

		/// <summary>
		/// 変換型プレビューの変換後のパスを格納する値です。
		/// </summary>
        public string AfterConvPath { get; set; }

		/// <summary>
		/// 変換型プレビューのファイルパスの変換設定を使用するかどうかを格納する値です。
		/// </summary>
        public bool IsCheckedConvPath { get; set; }

		/// <summary>
		/// スライドショーのスライド表示時間を格納する値です。
		/// </summary>
        public int SlideShowDispSec { get; set; }

		/// <summary>
		/// スライドショーの同時表示数を格納する値です。
		/// </summary>
        public int SlideShowPlayNum { get; set; }

		/// <summary>
		/// スライドショーのランダム再生の使用するかどうかを格納する値です。
		/// </summary>
        public bool SlideShowRandomPlay { get; set; }

		/// <summary>
		/// スライドショーのリスト表示のループの使用するかどうかを格納する値です。
		/// </summary>
        public bool SlideShowListLoop { get; set; }

		/// <summary>
		/// 監視フォルダの登録ファイルの移動を有効にする
		/// </summary>
        public bool IsEnabledRegMoveFolder { get; set; }

		/// <summary>
		/// 監視フォルダからファイルを取り込む際にタグツリーの情報をタグに付く
		/// </summary>
        public bool IsEnabledRegAddTags { get; set; }

		/// <summary>
		/// リストビューのカラム幅保持用
		/// </summary>
        public int LvOptFileListNameWidth { get; set; }

		/// <summary>
		/// リストビューのカラム幅保持用
		/// </summary>
        public int LvOptFileListNumberWidth { get; set; }

		/// <summary>
		/// リストビューのカラム幅保持用
		/// </summary>
        public int LvOptFileListMemoWidth { get; set; }

		/// <summary>
		/// 新規リストを自動で削除するかを示す値です。
		/// </summary>
        public bool IsEnabledAutoDelNewList { get; set; }

		/// <summary>
		/// 新規リストを自動で削除する最大数を示す値です。
		/// </summary>
        public int LimitAutoDelNewList { get; set; }

		/// <summary>
		/// 類似検索の閾値を取得または設定する値です。1-256
		/// </summary>
        public int SimCheckThVal { get; set; }

		/// <summary>
		/// メモリーリストにてデータを暫定的に登録・削除するかどうかを指定します。
		/// </summary>
        public bool IsEnabledInterimRegList { get; set; }

		/// <summary>
		/// リストのデータを削除する方法を保持する値です。
		/// </summary>
        public int DelMethodInterimReg { get; set; }

		/// <summary>
		/// DVDのドライブレター
		/// </summary>
        public string DVDDrive { get; set; }

		/// <summary>
		/// 光学ドライブを自動で認識する
		/// </summary>
        public bool AutoDetectDVD { get; set; }

        /// <summary>
        /// DVDビデオをロードしたら、リスト画面を更新する
        /// </summary>
        public bool AutoUpdateDVDList { get; set; }

		/// <summary>
		/// DVDビデオをロードした時、情報を随時記録する
		/// </summary>
        public bool WriteDVDVideoLog { get; set; }

	    /// <summary>
        /// gifAnime2BGColorRGBプロパティ
	    /// </summary>
        public int GifAnime2BGColorRGB {
            // The int is the stored form of the animation background color, so a settings file
            // holds a single number per color instead of a structured Color value.
            get {
                return this.gifAnime2BGColorRGB;
            }
            set {
                this.gifAnime2BGColorRGB = value;
                // The setter rebuilds the cached Color immediately, so the two stay in agreement
                // however the int is assigned, including when a deserializer sets it. For example,
                // assigning -1 caches Color.FromArgb(-1), which is opaque white with alpha, red,
                // green and blue all 255.
                this.gifAnime2BGColor = Color.FromArgb( this.gifAnime2BGColorRGB );
            }
        }
		/// <summary>
		/// This plain field is the one that binary serialization writes, because the matching Color
		/// field is excluded with NonSerialized.
		/// </summary>
		private int gifAnime2BGColorRGB;

        /// <summary>
        /// アニメgifの背景色を示す値です。
        /// Nameが"0"の色は無視されます。
        /// </summary>
        [XmlIgnore]
        public Color GifAnime2BGColor {
            // The cache is rebuilt only while it is the default Color, which is what a freshly
            // deserialized object has when its NonSerialized field was skipped. A color produced
            // by FromArgb never reports IsEmpty, even for the value 0.
            get {
                if ( this.gifAnime2BGColor.IsEmpty ) {
                    this.gifAnime2BGColor = Color.FromArgb( this.GifAnime2BGColorRGB );
                }
                return this.gifAnime2BGColor;
            }
            set {
                // Color.Empty and any unnamed color whose ARGB value is 0 both report Name "0", so
                // assigning either one is silently ignored and the previous color stays.
                if ( "0" != value.Name ) {
                    this.gifAnime2BGColor = value;
                    // Writing through the int property runs its setter, which replaces the cache
                    // with Color.FromArgb of the same value. After assigning Color.White, the
                    // getter therefore returns an unnamed color whose Name is ffffffff. It is not
                    // equal to Color.White under ==, so compare colors with ToArgb.
                    this.GifAnime2BGColorRGB = this.gifAnime2BGColor.ToArgb();
                }
            }
        }
		/// <summary>
		/// Together with XmlIgnore on the property, NonSerialized keeps the Color out of both XML
		/// and binary output. Only the int survives a save, and the getter recreates the Color from
		/// that int.
		/// </summary>
		[NonSerialized]
		private Color gifAnime2BGColor;

        /// <summary>
        /// thumbBGColorRGBプロパティ
        /// </summary>
        public int ThumbBGColorRGB {
            // The thumbnail background color follows the same pattern as the animation color. The
            // int is stored, and its setter refreshes the cached Color.
            get {
                return this.thumbBGColorRGB;
            }
            set {
                this.thumbBGColorRGB = value;
                // Keeping the cache in step here is what lets the lazy check in ThumbBGColor
                // trigger only after binary deserialization. After an XML load, this setter has
                // already rebuilt the cache.
                this.thumbBGColor = Color.FromArgb( this.thumbBGColorRGB );
            }
        }
		/// <summary>
		/// This field is the persisted form of the thumbnail background color.
		/// </summary>
		private int thumbBGColorRGB;

        /// <summary>
        /// サムネの背景色を示す値です。
        /// Nameが"0"の色は無視されます。
        /// </summary>
        [XmlIgnore]
        public Color ThumbBGColor {
            get {
                // This rebuilds the cache only when the NonSerialized field is still the default
                // Color.
                if ( this.thumbBGColor.IsEmpty ) {
                    this.thumbBGColor = Color.FromArgb( this.ThumbBGColorRGB );
                }
                return this.thumbBGColor;
            }
            set {
                // The same guard as the animation color applies: Color.Empty and unnamed zero
                // colors report Name "0" and leave the stored value unchanged.
                if ( "0" != value.Name ) {
                    this.thumbBGColor = value;
                    // The int setter replaces the cache with Color.FromArgb of the value, so the
                    // getter returns an unnamed color even when a named one was assigned.
                    this.ThumbBGColorRGB = this.thumbBGColor.ToArgb();
                }
            }
        }
		/// <summary>
		/// The cache is excluded from serialization. ThumbBGColorRGB carries the value across a
		/// save and load.
		/// </summary>
		[NonSerialized]
		private Color thumbBGColor;
		
        /// <summary>
        /// The constructor gives each setting its starting value. Every string property ends up
        /// non-null, most of them empty, and the one array is empty rather than null. A serializer
        /// that calls this constructor before assigning, as XmlSerializer does, leaves any setting
        /// missing from the file at the value set here.
        /// </summary>
        public ACSettings()
        {
			//---本体ウィンドのフォーム関連の初期化
			this.WndMainWindowState = FormWindowState.Normal;
			// Both the main and viewer forms start at Normal state at 50, 50 with size 700 by 600.
			// The splitter distance of 300 is measured inside that 700-wide window.
			this.WndMainLocation = new Point(50, 50);
			this.WndMainSize = new Size(700, 600);
			this.WndMainSplitterDistance = 300;
			//---本体フォームのカラム幅
			this.WndMainDeleteWidth = 50;
			this.WndMainFileNameWidth = 130;
			this.WndMainSizeWidth = 80;
			this.WndMainExtensionWidth = 60;
			this.WndMainCreateDateWidth = 120;
			this.WndMainRegDateWidth = 120;
			this.WndMainPathWidth = 500;
			this.WndMainPixelCountWidth = 100;
			this.WndMainDurationWidth = 100;
			this.WndMainBitrateWidth = 100;
			this.WndMainAudioInfoWidth = 100;
			this.WndMainVideoInfoWidth = 100;
			this.WndMainFileCountWidth = 100;
            //---ビューワーウィンドのフォーム関連の初期化
            this.WndViewSplitterDistance = 300;
			this.WndViewFileNameWidth = 130;
            this.WndViewSizeWidth = 80;
            this.WndViewExtensionWidth = 60;
            this.WndViewPixelCountWidth = 100;
            this.WndViewDurationWidth = 100;
            this.WndViewBitrateWidth = 100;
            this.WndViewAudioInfoWidth = 100;
            this.WndViewVideoInfoWidth = 100;
            this.WndViewFileCountWidth = 100;

			//---設定フォームの初期化
			this.WatchFolder = "";
			this.WatchTargetExtension = "";
			this.AutoRegFolder = "";
			// The interval is documented in milliseconds, so 10000 means the automatic
			// registration folder is polled every ten seconds.
			this.AutoRegInterval = 10000;
			this.StorageFolder = "";
			this.ManualRegTargetExtension = "";
			// An empty array is used instead of null so that code looping over the list can run
			// without a null check on a fresh instance.
			this.ManualRegTargetExtensionList = new string[0];
			this.IsEnabledThumbnail = true;
			this.ThumbnailFolder = "";
			this.IsEnabledThumbnailBG = true;
			this.IsCheckedChangeDeleteMode = true;
			// The delete confirmation flags default to true for multi-item deletes and for single
			// file deletes, but false for single registration and single list-linked deletes.
			this.IsCheckedDeleteSingleReg = false;
			this.IsCheckedDeleteMultiReg = true;
			this.IsCheckedDeleteSingleFile = true;
			this.IsCheckedDeleteMultiFile = true;
			this.IsCheckedDeleteSingleListReg = false;
			this.IsCheckedDeleteMultiListReg = true;

			this.WndViewWindowState = FormWindowState.Normal;
			this.WndViewLocation = new Point(50, 50);
			this.WndViewSize = new Size(700, 600);
			this.WndMainViewStat = 0;
			this.WndViewViewStat = 0;

			this.WndMainDeleteFile = false;
			this.WndMainDeleteType = 0;
			this.ChangeDelFromList = true;
			this.IsEnabledThumbnailRG = false;
			// The thumbnail defaults to 144 by 108, a 4:3 shape. The animation capture size set
			// further down uses the same 144 and 108.
			this.ThumbnailWidth = 144;
			this.ThumbnailHeight = 108;
			this.CurrentIndex = 0;
			this.IsAllowedDualReg = false;
			this.IsCheckedDualReg = false;
			this.IsAllowedSameBinaryReg = false;
			// Duplicate path registration is neither allowed nor checked by default, but the
			// same-binary check starts on with its allowance off.
			this.IsCheckedSameBinaryReg = true;
			this.IsAllowedMoveFile = true;
			this.IsCheckedMoveFile = false;
			this.ItemDoubleClick = 0;
            this.FileAddInitialDirectory = "";
            this.FolderAddInitialDirectory = "";
            this.AssistCollectorDatFilePath = "";
			this.AssistCollectorExDatFilePath = "";
			this.SimSearchDatFilePath = "";
			this.IsEnabledPreview = true;
			this.WndMainSplitter2Distance = 260;
			this.IsEnabledThumbnailBGDisp = true;
			// With the escapes resolved, the stored text is two double-quoted folder paths
			// separated by a comma: "C:\Windows","C:\Program Files".
			this.ManualRegExcptionFolder = "\"C:\\Windows\",\"C:\\Program Files\"";
			this.CmdLineXMLFilePath = "";
			// This caps the number of command-line result lines kept, at 999 by default.
			this.CmdLineResultMaxLine = 999;
			this.IsAlwaysUseCrc32 = false;
			// This is the lower limit on the size of files the watcher considers, 50000 by
			// default.
			this.WatchLowerLimitSize = 50000;
			this.FilterDatFilePath = "";
			this.TagDatFilePath = "";
			this.TabInfoDatFilePath = "";
			this.WndMainTagsWidth = 100;
			this.FolderDatFilePath = "";
			this.TreeFolderHiddenFolder = false;
			this.IsSavedRegSingleFile = false;
			this.IsSavedRegMultiFile = false;
			this.IsSavedEditSingleFile = false;
			this.IsSavedEditMultiFile = false;
			this.IsSavedDeleteSingleFile = false;
			this.IsSavedDeleteMultiFile = false;
			this.IsClosedPreview = false;
			this.UsePlayerIndex = 0;
			this.IsClosedEditComp = true;
			this.WatchInfoXMLFilePath = "";
			this.SPIXMLFilePath = "";
			this.IsChangedRegFile = false;

            //以下はフィルタ情報を保持する値です

            //---本体フォームのカラム幅
            this.WndMainDeleteWidth2 = 50;
            this.WndMainFileNameWidth2 = 130;
            this.WndMainSizeWidth2 = 80;
            this.WndMainExtensionWidth2 = 60;
            // This is the only width whose second-set default, 60, differs from its first-set
            // value of 100.
            this.WndMainTagsWidth2 = 60;
            this.WndMainCreateDateWidth2 = 120;
            this.WndMainRegDateWidth2 = 120;
            this.WndMainPathWidth2 = 500;
            this.WndMainPixelCountWidth2 = 100;
            this.WndMainDurationWidth2 = 100;
            this.WndMainBitrateWidth2 = 100;
            this.WndMainAudioInfoWidth2 = 100;
            this.WndMainVideoInfoWidth2 = 100;
            this.WndMainFileCountWidth2 = 100;

            //---ビューワーウィンドのカラム幅
            this.WndViewFileNameWidth2 = 130;
            this.WndViewSizeWidth2 = 80;
            this.WndViewExtensionWidth2 = 60;
            this.WndViewPixelCountWidth2 = 100;
            this.WndViewDurationWidth2 = 100;
            this.WndViewBitrateWidth2 = 100;
            this.WndViewAudioInfoWidth2 = 100;
            this.WndViewVideoInfoWidth2 = 100;
            this.WndViewFileCountWidth2 = 100;

			//---タグツリーで使用する情報の保存
			this.TagTreeXMLFilePath = "";

			//--エラーログを書き出すファイルのパス
			this.ErrorLogFilePath = "";
			//--エラーログを書き出すファイルのパス
			this.StartUpLogFilePath = "";

			//--プレビュー右クリック保持用
			this.RightClickPreview = false;

			//--設定最大送信数の保持用
			this.MaxCopyFileNum = 3000;

			//---サムネの処理速度を上げるために情報を保存するなどの内容
			this.SmoothScrolThumb = true;
			// Smooth scrolling starts on for the thumbnail view and off for the table view. The
			// thumbnail cache then holds 100 entries.
			this.SmoothScrolDGVThumb = false;
			this.ThumbCacheNum = 100;

			//---サムネにマウスを載せた時に表示するツールチップに関するパラメータ
			this.ThumbToolTipDelay = 1000;
			this.ThumbToolTipTime = 10000;
			this.ThumbToolTipWidth = 300;

			//---フォルダツリーのグループ化判定パラメータ
			this.chkFormatPath = true;
			this.chkFormatSize = false;
			this.chkFormatCreate = false;
			this.chkFormatReg = false;
			this.chkFormatCRC32 = false;
			this.chkFormatThumb = false;
			this.chkFormatTags = false;

			//--- CSVインポート時のファイル情報
			this.CSVFilePath = "";
			this.CSVFolderPath = "";
			this.ImportMode = 0;
			// This holds the CSV character set as a name string, utf-8 by default.
			this.CVSCharCode = "utf-8";


			//--- 画像ファイルの黒フレーム回避(画像ファイルの真っ白なフレームにも効きます。)
			this.IgnorBlackFrame = true;
			//動画ファイルと黒フレームの経過時間
			this.IgnoreFirstTime = 2;
			//黒フレーム判定するときにどこまで許容するかの設定
			this.BlackFlameValue = 100;

            //動画ファイルとフレーム数
			this.IgnoreFirstFrame = 30;
			// Assigning through the property stores White.ToArgb(), which is -1, in
			// ThumbBGColorRGB.
			this.ThumbBGColor = System.Drawing.Color.White;
			this.BlackFlameTimeOut = 30;
			this.IsEnabledSpecificThumb = true;
			// The extension list and the boolean list below each hold 33 semicolon-separated
			// entries. Adding or removing an extension without the matching boolean breaks the
			// position-by-position correspondence. For example, the sixth entries are .mp3 and
			// false.
			this.PreviewSupportMovieFormat = ".mpeg;.mpg;.avi;.divx;.mp4;.mp3;.wmv;.wma;.wm;.asf;.asx;.flv;.ram;.rm;.rmvb;.ra;.mov;.3gp;.3g2;.m4v;.m4a;.m2v;.mid;.midi;.wav;.wave;.fll;.264;.h264;.ts;.m2t;.m2ts;.vob";
            // Entries 6, 8, 16, 21 and 23 to 26 are false and the other 25 are true. By position,
            // those falses fall on .mp3, .wma, .ra, .m4a, .mid, .midi, .wav and .wave.
            this.ThumbnailSupportMovieFormat = "true;true;true;true;true;false;true;false;true;true;true;true;true;true;true;false;true;true;true;true;false;true;false;false;false;false;true;true;true;true;true;true;true";
			this.PlayerTimeout = 40;
			this.IsCheckedFileFormat = true;
			this.IgnoreFileExtension = false;
			// Of the four player choices, only UseIE starts as true, and the three matching path
			// strings start empty.
			this.UseIE = true;
			this.UseFF = false;
			this.UseGC = false;
			this.UseOP = false;
			this.WatchFolderFF = "";
			this.WatchFolderGC = "";
			this.WatchFolderOP = "";
            this.IsEnabledToolTip = true;
			this.Key = "";
			this.IsEnabledGifAnime = true;
			// These are the first animation set's starting values: three frames, an update value
			// of 3, and capture timing values of 5 and 75.
			this.GifAnimeFrameNum = 3;
			this.GifAnimeUpdateInterval = 3;
			this.GifAnimeGetInterval = 5;
			this.GifAnimeGetInterval2 = 75;
			this.ThumbMute = true;
			this.GifAnime2Height = 108;
			this.GifAnime2Width = 144;
			// These are the second animation set's defaults: update interval 100, capture interval
			// 100, and a capture window from 0 to 5 in the units of GifAnime2GetFromTime and
			// GifAnime2GetToTime.
			this.GifAnime2UpdateInterval = 100;
			this.GifAnime2HighQuality = false;
			// As with the thumbnail color, this stores -1 in GifAnime2BGColorRGB through the
			// property pair.
			this.GifAnime2BGColor = System.Drawing.Color.White;
			this.GifAnime2GetInterval = 100;
			this.GifAnime2GetFromTime = 0;
			this.GifAnime2GetToTime = 5;
			this.IsCollapsabledTagTree = false;

            //フィルタ1
            this.IsVisibledDelButtonCol1 = true;
            this.IsVisibledFileNameCol1 = true;
            this.IsVisibledSizeCol1 = true;
            this.IsVisibledExtensionCol1 = true;
            this.IsVisibledTagsCol1 = true;
            this.IsVisibledCreDateCol1 = true;
            this.IsVisibledRegDateCol1 = true;
            this.IsVisibledPathCol1 = true;
            this.IsVisibledPixelCountCol1 = true;
            this.IsVisiblednDurationCol1 = true;
            this.IsVisibledBitrateCol1 = true;
            this.IsVisibledAudioInfoCol1 = true;
            this.IsVisibledVideoInfoCol1 = true;
            this.IsVisibledFileCountCol1 = true;

            //フィルタ2
            this.IsVisibledDelButtonCol2 = true;
            this.IsVisibledSizeCol2 = true;
            this.IsVisibledExtensionCol2 = true;
            this.IsVisibledTagsCol2 = true;
            this.IsVisibledCreDateCol2 = true;
            this.IsVisibledRegDateCol2 = true;
            this.IsVisibledPathCol2 = true;
            this.IsVisibledPixelCountCol2 = true;
            this.IsVisiblednDurationCol2 = true;
            this.IsVisibledBitrateCol2 = true;
            this.IsVisibledAudioInfoCol2 = true;
            this.IsVisibledVideoInfoCol2 = true;
            this.IsVisibledFileCountCol2 = true;

            //フィルタ3
            this.IsVisibledFileNameCol3 = true;
            this.IsVisibledSizeCol3 = true;
            this.IsVisibledExtensionCol3 = true;
            this.IsVisibledPixelCountCol3 = true;
            this.IsVisiblednDurationCol3 = true;
            this.IsVisibledBitrateCol3 = true;
            this.IsVisibledAudioInfoCol3 = true;
            this.IsVisibledVideoInfoCol3 = true;
            this.IsVisibledFileCountCol3 = true;

            //フィルタ4
            this.IsVisibledSizeCol4 = true;
            this.IsVisibledExtensionCol4 = true;
            this.IsVisibledPixelCountCol4 = true;
            this.IsVisiblednDurationCol4 = true;
            this.IsVisibledBitrateCol4 = true;
            this.IsVisibledAudioInfoCol4 = true;
            this.IsVisibledVideoInfoCol4 = true;
            this.IsVisibledFileCountCol4 = true;

            //フィルタ5
            this.IsVisibledFileNameItem = true;
            this.IsVisibledSizeItem = true;
            this.IsVisibledExtensionItem = true;
            this.IsVisibledTagsItem = true;
            this.IsVisibledCreDateItem = true;
            this.IsVisibledRegDateItem = true;
            this.IsVisibledPixelCountItem = true;
            this.IsVisibledDurationItem = true;
            this.IsVisibledBitrateItem = true;
            this.IsVisibledAudioInfoItem = true;
            this.IsVisibledVideoInfoItem = true;
            this.IsVisibledFileCountItem = true;
            this.IsVisibledPathItem = true;
            // The main table and the viewer list both start with the same font name and a 9-point
            // em size.
            this.DgvFileListFontName = "MS UI Gothic";
            this.DgvFileListFontEmSize = 9.0F;
            this.LvFileListFontName = "MS UI Gothic";
            this.LvFileListFontEmSize = 9.0F;

            //圧縮情報の初期表示
            this.CompFormatEnableList = "false;false;false";
		    this.CompFormatSettingNameList = "7-Zip(.7z);7-Zip(.rar);7-Zip(.lzh)";
		    this.CompFomatExtensionList = ".7z;.rar;.lzh";
		    this.CompFormatPgmList = "C:\\Program Files\\7-Zip\\7z.exe;C:\\Program Files\\7-Zip\\7z.exe;C:\\Program Files\\7-Zip\\7z.exe";
            // The percent-delimited tokens %Target-FilePath% and %Output-FolderPath% are kept word
            // for word in the setting.
            this.CompFormatDeCompCmdList = "e %Target-FilePath% -o%Output-FolderPath%;e %Target-FilePath% -o%Output-FolderPath%;e %Target-FilePath% -o%Output-FolderPath%";
            this.CompFormatPreviewCmdList = "e %Target-FilePath% -o%Output-FolderPath%;e %Target-FilePath% -o%Output-FolderPath%;e %Target-FilePath% -o%Output-FolderPath%";
            // The extraction timeout is 60 seconds, while the preview extraction timeout at 3
            // seconds is much shorter.
            this.CompFormatDeCompTimeout = 60;
            this.CompFormatPrvwDeCompTimeout = 3;

		    this.DeleteMethod = 0;
		    this.SwfVolume = 0;
		    this.PlayerVolume = 0;
		    this.PlayerMute = true;
		    this.PlayerRepeat = true;
		    // The image extension list holds six semicolon-separated entries with a leading dot,
		    // in the same format as the movie list.
		    this.SupportImageFormat = ".jpeg;.jpg;.png;.bmp;.tiff;.tif";
		    this.IsEnabledAntiVirus = false;
		    this.AntiVirusProgram = "";
		    this.AntiVirusParam = "";
		    this.PaneSetting = 0;
		    this.PaneLocation = 0;
		    this.IsEnabledCompSound = true;
		    this.IsEnabledVerCheck = true;
		    this.IsEnabledFileToolTip = true;
		    this.SusiePluginFolder = "";
		    this.IsEnabledSPI = false;
            this.SPITimeout = 30;
            this.FixedPreviewToolStrip = true;
            this.IsEnabledArcivePreview = true;
            this.StretchPreview = true;
            this.IsEnabledMouseMove = true;
            this.IsEnabledTileDisplay = false;
            this.IsReversedTile = false;
            this.IsEnabledLoupe = false;
            // The loupe is off by default, with a diameter of 300 and a magnification of 1.
            this.LoupeSize = 300;
            this.MagnificationOfLoupe = 1;
            this.BeforeConvPath = "";
            this.AfterConvPath = "";
            this.IsCheckedConvPath = true;
            // The slide show starts with 10 seconds per slide, one item shown at a time, and no
            // random play or list looping.
            this.SlideShowDispSec = 10;
            this.SlideShowPlayNum = 1;
            this.SlideShowRandomPlay = false;
            this.SlideShowListLoop = false;
            this.IsEnabledRegMoveFolder = false;
            this.IsEnabledRegAddTags = false;
            this.LvOptFileListNameWidth = 140;
            this.LvOptFileListNumberWidth = 80;
            this.LvOptFileListMemoWidth = 200;
            this.IsEnabledAutoDelNewList = true;
            // Automatic deletion of new lists starts on, with a limit of 3.
            this.LimitAutoDelNewList = 3;
			// The threshold's documented range is 1 to 256, and 64 sits a quarter of the way up
			// that range.
			this.SimCheckThVal = 64;
			this.IsEnabledInterimRegList = false;
            this.DelMethodInterimReg = 0;

            //--DVD関連

            this.DVDDrive = "";
            // The DVD drive letter starts empty, while automatic detection, list refresh on load
            // and video logging all start on.
            this.AutoDetectDVD = true;
            this.AutoUpdateDVDList = true;
            this.WriteDVDVideoLog = true;
		}


        /// <summary>
        /// 設定を読む
        /// </summary>
        /// <param name="filePath">設定のファイパス</param>
        /// <returns>設定ファイルから読み込んだ設定を返します。ファイルが存在しない場合はFileNotFoundExceptionをスローします。</returns>
        public static ACSettings Read( string filePath )
        {
            // File.Exists also returns false for a null or empty path, so those inputs take this
            // branch too.
            if ( File.Exists( filePath ) == false ) {
                // The message comes from the resource string Msgs.M0000C with the path filled in.
                // A null path formats as empty text.
                throw new FileNotFoundException(
                    String.Format( Msgs.M0000C, filePath )
                );
            }
            // Once the file exists, building the instance is left entirely to ComFunc.ReadXML. The
            // type argument names ACSettings as the type to produce.
            return ComFunc.ReadXML<ACSettings>( filePath );
        }
	}
}
