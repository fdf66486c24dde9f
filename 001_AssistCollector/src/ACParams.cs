/*
 * Holds the application's user settings as one serializable object and moves it between memory and
 * an XML file. ACParams(true) fills most settings with defaults, including three watch entries,
 * two observe entries, three compression formats and thirty-four video formats; the parameterless
 * constructor then empties those four lists. Read loads the file through ComFunc.ReadXML or falls
 * back to ACParams(true), then repairs the ffmpeg path and fills in CD-ROM drive letters, while
 * Write saves through ComFunc.WriteXML. CopyFrom builds settings from an older settings object,
 * and NotifyChangeParam raises ACParamChanged to subscribers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Drawing;

using ACCom;
using static AssistCollector.ResMgr;
using MappingFile;
using DirectShowDotNetWrapper;

namespace AssistCollector
{
	/// <summary>
	/// パラメータクラス
	/// </summary>
	[Serializable]
	public class ACParams
	{
		///--------------
		/// メンバ変数
		///--------------
		// ウイルス対策ソフト
		private String antiVirusProgram;
		private String antiVirusParam;

		// 監視化フォルダ
		private List<WatchFileInfo> watchFileInfoList;
		/// <summary>
		/// The constructor builds two entries that both point at the first watchFileInfoList entry,
		/// and CopyFrom addresses this list by index, so the order of its entries matters.
		/// </summary>
		private List<ObserveInfo> observeInfoList;

		// IE設定
		private Boolean displayIEMenu;

		// DVDドライブレター
		private String dvdDrives;
		private Boolean autoDetectDVD;
		private Boolean autoUpdateDVDList;

		// 手動登録関連
		private ACExtList manRegExtList;
		private String storageFolder;
		/// <summary>
		/// Comma-separated folder patterns, each optionally wrapped in double quotes, with * and ?
		/// wildcards; ExceptionFolderRegexArray turns it into regexes. It has no field initializer,
		/// so it stays null until a constructor sets it.
		/// </summary>
		private String exceptionFolders;
		/// <summary>
		/// Same comma-separated wildcard format as exceptionFolders. Starting as an empty string
		/// makes ExceptionFileRegexArray return an empty array instead of failing on ToLower.
		/// </summary>
		private String exceptionFiles = "";

		// 選択ファイルへの一括付加タグ関連
		private Boolean wndSelectFileChkAddTags;
		private String wndSelectFileAddTags = "";

		// 圧縮ファイル
		private int compFormatDeCompTimeoutMS;
		/// <summary>
		/// Built by the constructor from six parallel semicolon-separated strings, and rebuilt by
		/// CopyFrom from the older settings.
		/// </summary>
		private CompressFormatInfoList compressFormatInfoList;

		private VideoFormatInfoList videoFormatInfoList;

		// SPI
		private Boolean isEnabledSPI;
		/// <summary>
		/// Held in milliseconds; the default is 3000, and CopyFrom multiplies the old value by
		/// 1000, so an old 3 becomes 3000.
		/// </summary>
		private int spiTimeoutMS;
		private String spiFolderPath;

		// サムネイル関連
		private String ffmpegPath;
		private String thumbnailFolder;
		private int thumbCacheNum;
		private Size thumbSize;
		/// <summary>
		/// Stored as an ARGB integer from Color.ToArgb rather than as a Color; white gives -1,
		/// because all four bytes are 0xFF. Color.FromArgb turns the value back into a Color.
		/// </summary>
		private int thumbBGColor;
		/// <summary>
		/// Created by the constructor; CopyFrom then changes this same instance through its
		/// properties instead of replacing it.
		/// </summary>
		private SpecificThumbParam thumbParam;

		// GifAnimeの表示間隔
		private int gifAnimeUpdateInterval;

		// 再生のタイムアウト
		private int playerTimeout;

		// 画像の引き伸ばし方向
		private int previewStretchDirection;

		// ミュート
		private Boolean previewPlayerMute;

		// ボリューム
		private int previewPlayerVolume;
		private int previewSwfVolume;

		// リピート
		private Boolean previewPlayerRepeat;
		// 自動再生
		private Boolean previewAutoPlay;
		// 離散音量表示
		private Boolean useDiscreteVolume;

		// 動画表示画面の下部コントロールパネルの自動非表示
		private Boolean previewBottomPanelAutoHide;
		// 動画表示画面の上部パネルの自動非表示
		private Boolean previewUpperPanelAutoHide;

		private int previewImageDirection;
		private int previewImageLayout;
		private Boolean previewImageReverse;
		private Boolean previewMouseMove;

		// 動画シャッフル関連
		private int slideShowDispSec;
		private int slideShowPlayNum;
		private Boolean slideShowRandomPlay;
		private Boolean slideShowListLoop;

		// サムネイル表示の選択件数上限
		private int selectUpperLimit;

		// クリック時の動作
		private int singleClickAction = 1;
		/// <summary>
		/// Defaults of 1 and 3 are given here and assigned again through the properties in
		/// ACParams(Boolean).
		/// </summary>
		private int doubleClickAction = 3;

		// データキャッシュ待ち数
		private int dataCacheNum;

		// ファイルリスト表示設定
		private String dgvFontName;
		private float dgvFontEmSize;

		// ファイルグループ表示設定
		private String lvFontName;
		private float lvFontEmSize;

		// メイン画面のカラム表示設定
		// カラムの幅
		private int wndMainFileNameWidth;
		/// <summary>
		/// The thirteen widths default to 100 or more in the constructor, with 130 for the file
		/// name column and 500 for the path column.
		/// </summary>
		private int wndMainSizeWidth;
		private int wndMainExtensionWidth;
		private int wndMainTagsWidth;
		private int wndMainCreateDateWidth;
		private int wndMainRegDateWidth;
		private int wndMainPixelCountWidth;
		private int wndMainDurationWidth;
		private int wndMainBitrateWidth;
		private int wndMainAudioInfoWidth;
		private int wndMainVideoInfoWidth;
		private int wndMainFileCountWidth;
		private int wndMainPathWidth;
		// カラムの表示/非表示
		private Boolean wndMainThumbnailVisible;
		/// <summary>
		/// The constructor shows every column by default, the thumbnail column included.
		/// </summary>
		private Boolean wndMainFileNameVisible;
		private Boolean wndMainSizeVisible;
		private Boolean wndMainExtensionVisible;
		private Boolean wndMainTagsVisible;
		private Boolean wndMainCreateDateVisible;
		private Boolean wndMainRegDateVisible;
		private Boolean wndMainPixelCountVisible;
		private Boolean wndMainDurationVisible;
		private Boolean wndMainBitrateVisible;
		private Boolean wndMainAudioInfoVisible;
		private Boolean wndMainVideoInfoVisible;
		private Boolean wndMainFileCountVisible;
		private Boolean wndMainPathVisible;
		// カラムの表示順
		private int wndMainThumbnailSeqNo;
		/// <summary>
		/// The constructor gives these fourteen fields the distinct positions 0 to 13, with the
		/// video info column at 10 placed before the audio info column at 11.
		/// </summary>
		private int wndMainFileNameSeqNo;
		private int wndMainSizeSeqNo;
		private int wndMainExtensionSeqNo;
		private int wndMainTagsSeqNo;
		private int wndMainCreateDateSeqNo;
		private int wndMainRegDateSeqNo;
		private int wndMainPixelCountSeqNo;
		private int wndMainDurationSeqNo;
		private int wndMainBitrateSeqNo;
		private int wndMainAudioInfoSeqNo;
		private int wndMainVideoInfoSeqNo;
		private int wndMainFileCountSeqNo;
		private int wndMainPathSeqNo;

		// 新着リストの表示期間（単位：日）
		private int expireDateOfNewList;

		// ファイルリスト編集の戻し最大数
		private int undoUpperLimit;

		// ファイルリスト出力
		private ExportInfo exportInfo;

		// 選択ファイルパス変更ウィンドウ表示
		private Boolean enableWndChangePath;

		// 暗号化キー
		private String key;

		/// <summary>
		/// Also assigned twice in ACParams(Boolean), so each constructed instance ends up with the
		/// last ACSlimerInfo created there.
		/// </summary>
		private ACSlimerInfo slimerInfo = new ACSlimerInfo();

		private Boolean concatAddHeaderFile;
		/// <summary>
		/// Built from ComFunc.CurrentFolderPath, so the default points into a Header\FLV folder
		/// under the program's current folder.
		/// </summary>
		private String concatHeaderFilePath = ComFunc.CurrentFolderPath + "\\Header\\FLV";

		private Boolean cutOutFLVMetaData;

		// ファイルリストのバックアップ世代数
		private int backUpGenNum = 3;

		// ファイルリスト自動バックアップのインターバル日数
		private int backUpIntervalNum = 7;

		// 隠しフォルダ表示
		private Boolean dispHiddenFolder;

		// その他のタグの検索
		private Boolean searchEtcTag;

		// 類似画像チェック
		private Boolean checkSimilarImg;
		// 類似データ作成機能許可
		private Boolean creatingSimilarData;
		/// <summary>
		/// Both similarity thresholds default to 80, here and again in ACParams(Boolean).
		/// </summary>
		private int thSimilarCheck = 80;
		private int thAnyTimeSimilarCheck = 80;

		// GIFアニメ作成パラメータ
		private int makeGifWidth = 144;
		/// <summary>
		/// Defaults to the same 144 x 108 as the thumbSize default set in the constructor.
		/// </summary>
		private int makeGifHeight = 108;
		private int makeGifUpdateInterval = 100;
		/// <summary>
		/// The GIF background colour uses the same ARGB integer form as thumbBGColor, so the white
		/// default is -1.
		/// </summary>
		private int makeGifBGColor = Color.White.ToArgb();
		/// <summary>
		/// DateTime.MinValue is the default for both the start and end times; the constructor sets
		/// the same value again.
		/// </summary>
		private DateTime makeGifFromTime = DateTime.MinValue;
		private DateTime makeGifToTime = DateTime.MinValue;
		private int makeGifGetInterval = 100;

		// メインウィンドウ表示位置
		private Point wndMainLocation;
		// メインウィンドウ表示状態
		private FormWindowState wndMainWindowState;
		// メインウィンドウサイズ
		private Size wndMainSize;

		// 検索ペインの表示領域の分割比
		private int wndSearchFilesSplitterDistance;

		// 全履歴ペインの入力タグ欄の表示方式。trueのとき、指定行数だけ表示する。
		private Boolean wndInputTagLinesExpanded;

		// フォルダを開く際にサブフォルダ内を検索するかどうか
		private Boolean wndSelectFileChkSubFolder;


		///--------------
		/// プロパティ
		///--------------
		// ----------------
		// ■ウィルス対策ソフト
		public String AntiVirusProgram
		{
			get
			{
				return this.antiVirusProgram;
			}
			set
			{
				antiVirusProgram = value;
			}
		}
		public String AntiVirusParam
		{
			get
			{
				return this.antiVirusParam;
			}
			set
			{
				antiVirusParam = value;
			}
		}


		// ----------------
		// ■監視対象フォルダ
		public List<WatchFileInfo> WatchFileInfoList
		{
			// Returns the stored list itself, so adding or removing entries through this getter
			// changes the settings directly.
			get
			{
				return this.watchFileInfoList;
			}
			set
			{
				watchFileInfoList = value;
			}
		}
		/// <summary>
		/// Index 0 holds the internet cache entry and index 1 the AutoReg folder entry after
		/// ACParams(true), and CopyFrom writes to those two indexes.
		/// </summary>
		public List<ObserveInfo> ObserveInfoList
		{
			get
			{
				return this.observeInfoList;
			}
			set
			{
				observeInfoList = value;
			}
		}


		// ----------------
		// ■IEメニュー
		public Boolean DisplayIEMenu
		{
			get
			{
				return this.displayIEMenu;
			}
			set
			{
				displayIEMenu = value;
			}
		}

		// ----------------
		// ■DVDドライブレター
		/// <summary>
		/// DVDドライブ。アルファベット，｜つき形式。
		/// </summary>
		public String DVDDrives
		{
			get
			{
				return this.dvdDrives;
			}
			set
			{
				// Unlike every other setter here, this one normalizes its input: " d;e " is stored
				// as "D;E". A null value throws, because Trim is called on it, so callers must
				// pass a string, empty if there are no drives.
				this.dvdDrives = value.Trim().ToUpper();
			}
		}
		public Boolean AutoDetectDVD
		{
			get
			{
				return this.autoDetectDVD;
			}
			set
			{
				autoDetectDVD = value;
			}
		}
		public Boolean AutoUpdateDVDList
		{
			get
			{
				return this.autoUpdateDVDList;
			}
			set
			{
				autoUpdateDVDList = value;
			}
		}

		// ----------------
		// ■手動登録関連
		/// <summary>
		/// 手動登録の拡張子
		/// </summary>
		public ACExtList ManRegExtList
		{
			get
			{
				return this.manRegExtList;
			}
			set
			{
				manRegExtList = value;
			}
		}
		public String StorageFolder
		{
			get
			{
				return this.storageFolder;
			}
			set
			{
				storageFolder = value;
			}
		}

		public String ExceptionFolders
		{
			get
			{
				return this.exceptionFolders;
			}
			set
			{
				exceptionFolders = value;
			}
		}
		/// <summary>
		/// Recomputed on every read, so each call compiles new Regex objects from the current
		/// exceptionFolders text.
		/// </summary>
		public Regex[] ExceptionFolderRegexArray
		{
			get
			{
				// Splits on commas that are followed by an even number of double quotes up to the
				// end, so commas inside a quoted pattern are kept. ExplicitCapture stops the
				// groups from capturing, which keeps Regex.Split from inserting group text into
				// the output.
				Regex delimiter = new Regex(",(?=(([^\"]*\"){2})*[^\"]*$)", RegexOptions.ExplicitCapture);
				// Example: "\"c:\\windows\",\"c:\\program files\"" splits into two quoted pieces.
				// A null exceptionFolders throws at ToLower.
				String[] patterns = delimiter.Split(this.exceptionFolders.ToLower());

				List<Regex> result = new List<Regex>();
				for (Int32 index = 0; index < patterns.Length; index++)
				{
					// Removes surrounding quotes and spaces. A piece that becomes empty, such as
					// the single "" piece produced by an empty setting, is skipped by the length
					// check below.
					patterns[index] = patterns[index].Trim(new Char[] { '"', ' ' });
					if (0 < patterns[index].Length)
					{
						// Escaping first makes every character literal; Regex.Escape turns * into
						// \* and ? into \?, which are then turned back into wildcards. The * step
						// produces ".*?", which has no backslash before its ?, so the ? step
						// leaves it alone.
						patterns[index] = Regex.Escape(patterns[index]);
						patterns[index] = patterns[index].Replace(@"\*", ".*?");
						patterns[index] = patterns[index].Replace(@"\?", ".");
						// The anchors make each pattern match a whole string, not a substring.
						// "c:\windows" becomes ^c:\\windows$, and "*.tmp" becomes ^.*?\.tmp$,
						// which matches "a.tmp".
						patterns[index] = "^" + patterns[index] + "$";
						// IgnoreCase makes matching independent of the case of the tested path,
						// even though the pattern text was already lowercased.
						result.Add(new Regex(patterns[index], RegexOptions.IgnoreCase));
					}
				}
				return result.ToArray();
			}
		}

		/// <summary>
		/// Plain accessor for the raw wildcard text; setting it changes what the next
		/// ExceptionFileRegexArray call returns.
		/// </summary>
		public String ExceptionFiles
		{
			get
			{
				return this.exceptionFiles;
			}
			set
			{
				exceptionFiles = value;
			}
		}
		/// <summary>
		/// Same split, trim, escape, wildcard and anchor steps as ExceptionFolderRegexArray,
		/// applied to exceptionFiles instead; see that getter for a worked example.
		/// </summary>
		public Regex[] ExceptionFileRegexArray
		{
			get
			{
				Regex delimiter = new Regex(",(?=(([^\"]*\"){2})*[^\"]*$)", RegexOptions.ExplicitCapture);
				// Because exceptionFiles starts as "", this yields one empty piece that the loop
				// skips, so the default result is an empty array.
				String[] patterns = delimiter.Split(this.exceptionFiles.ToLower());

				List<Regex> result = new List<Regex>();
				for (Int32 index = 0; index < patterns.Length; index++)
				{
					patterns[index] = patterns[index].Trim(new Char[] { '"', ' ' });
					if (0 < patterns[index].Length)
					{
						patterns[index] = Regex.Escape(patterns[index]);
						patterns[index] = patterns[index].Replace(@"\*", ".*?");
						patterns[index] = patterns[index].Replace(@"\?", ".");
						patterns[index] = "^" + patterns[index] + "$";
						result.Add(new Regex(patterns[index], RegexOptions.IgnoreCase));
					}
				}
				return result.ToArray();
			}
		}

		// ----------------
		// ■選択ファイルへの一括付加タグ関連
		public Boolean WndSelectFileChkAddTags
		{
			get
			{
				return this.wndSelectFileChkAddTags;
			}
			set
			{
				wndSelectFileChkAddTags = value;
			}
		}
		public String WndSelectFileAddTags
		{
			get
			{
				return this.wndSelectFileAddTags;
			}
			set
			{
				wndSelectFileAddTags = value;
			}
		}

		// ----------------
		// ■圧縮ファイル
		/// <summary>
		/// 圧縮ファイル展開タイムアウト
		/// </summary>
		public int CompFormatDeCompTimeoutMS
		{
			// The value is in milliseconds: 30000 by default, and old second values are multiplied
			// by 1000 in CopyFrom.
			get
			{
				return this.compFormatDeCompTimeoutMS;
			}
			set
			{
				compFormatDeCompTimeoutMS = value;
			}
		}
		public CompressFormatInfoList CompressFormatInfoList
		{
			get
			{
				return this.compressFormatInfoList;
			}
			set
			{
				compressFormatInfoList = value;
			}
		}

		public VideoFormatInfoList VideoFormatInfoList
		{
			get
			{
				return this.videoFormatInfoList;
			}
			set
			{
				videoFormatInfoList = value;
			}
		}

		// ----------------
		// ■SPI
		/// <summary>
		/// SPI有効チェック
		/// </summary>
		public Boolean IsEnabledSPI
		{
			get
			{
				return this.isEnabledSPI;
			}
			set
			{
				isEnabledSPI = value;
			}
		}
		/// <summary>
		/// SPIタイムアウト
		/// </summary>
		public int SPITimeoutMS
		{
			get
			{
				return this.spiTimeoutMS;
			}
			set
			{
				spiTimeoutMS = value;
			}
		}
		/// <summary>
		/// SPIフォルダパス
		/// </summary>
		public String SPIFolderPath
		{
			get
			{
				return this.spiFolderPath;
			}
			set
			{
				spiFolderPath = value;
			}
		}

		// ----------------
		// サムネイル関連
		/// <summary>
		/// ffmpegのパス
		/// </summary>
		public String FFMpegPath
		{
			get
			{
				return this.ffmpegPath;
			}
			set
			{
				ffmpegPath = value;
			}
		}
		/// <summary>
		/// サムネイルフォルダ
		/// </summary>
		public String ThumbnailFolder
		{
			get
			{
				return this.thumbnailFolder;
			}
			set
			{
				thumbnailFolder = value;
			}
		}
		/// <summary>
		/// サムネイルキャッシュ数
		/// </summary>
		public int ThumbCacheNum
		{
			get
			{
				return this.thumbCacheNum;
			}
			set
			{
				thumbCacheNum = value;
			}
		}
		/// <summary>
		/// 表示されるサムネイル画像のサイズ
		/// </summary>
		public Size ThumbSize
		{
			get
			{
				return this.thumbSize;
			}
			set
			{
				thumbSize = value;
			}
		}
		/// <summary>
		/// サムネイル画像で用いる背景色
		/// </summary>
		public int ThumbBGColor
		{
			// Returns the ARGB integer as stored; use Color.FromArgb to get a Color.
			get
			{
				return this.thumbBGColor;
			}
			set
			{
				thumbBGColor = value;
			}
		}
		/// <summary>
		/// 動画のサムネイルスペック
		/// </summary>
		public SpecificThumbParam ThumbParam
		{
			get
			{
				return this.thumbParam;
			}
			set
			{
				thumbParam = value;
			}
		}
		/// <summary>
		/// GifAnimeの表示間隔
		/// </summary>
		public Int32 GifAnimeUpdateInterval
		{
			get
			{
				return this.gifAnimeUpdateInterval;
			}
			set
			{
				gifAnimeUpdateInterval = value;
			}
		}

		// 再生のタイムアウト
		public int PlayerTimeout
		{
			get
			{
				return this.playerTimeout;
			}
			set
			{
				playerTimeout = value;
			}
		}

		// 引き伸ばし方向
		public int PreviewStretchDirection
		{
			get
			{
				return this.previewStretchDirection;
			}
			set
			{
				previewStretchDirection = value;
			}
		}

		// ミュート
		public Boolean PreviewPlayerMute
		{
			get
			{
				return this.previewPlayerMute;
			}
			set
			{
				previewPlayerMute = value;
			}
		}

		// ボリューム
		public int PreviewPlayerVolume
		{
			get
			{
				return this.previewPlayerVolume;
			}
			set
			{
				previewPlayerVolume = value;
			}
		}

		/// <summary>
		/// Kept separate from PreviewPlayerVolume; both default to 0 in the constructor.
		/// </summary>
		public int PreviewSWFVolume
		{
			get
			{
				return this.previewSwfVolume;
			}
			set
			{
				previewSwfVolume = value;
			}
		}

		// リピート
		public Boolean PreviewPlayerRepeat
		{
			get
			{
				return this.previewPlayerRepeat;
			}
			set
			{
				previewPlayerRepeat = value;
			}
		}
		// 自動再生
		public Boolean PreivewAutoPlay
		{
			get
			{
				return this.previewAutoPlay;
			}
			set
			{
				previewAutoPlay = value;
			}
		}


		// 音量管理モード
		public Boolean UseDiscreteVolume
		{
			get
			{
				return this.useDiscreteVolume;
			}
			set
			{
				useDiscreteVolume = value;
			}
		}


		// 動画再生ポップアップパネルの非表示（下部）
		public Boolean PreviewBottomPanelAutoHide
		{
			get
			{
				return this.previewBottomPanelAutoHide;
			}
			set
			{
				previewBottomPanelAutoHide = value;
			}
		}

		// 動画再生ポップアップパネルの非表示（上部）
		public Boolean PreviewUpperPanelAutoHide
		{
			get
			{
				return this.previewUpperPanelAutoHide;
			}
			set
			{
				previewUpperPanelAutoHide = value;
			}
		}

		// 静止画像表示パラメータ
		public int PreviewImageDirection
		{
			get
			{
				return this.previewImageDirection;
			}
			set
			{
				previewImageDirection = value;
			}
		}

		public int PreviewImageLayout
		{
			get
			{
				return this.previewImageLayout;
			}
			set
			{
				previewImageLayout = value;
			}
		}

		public Boolean PreviewImageReverse
		{
			get
			{
				return this.previewImageReverse;
			}
			set
			{
				previewImageReverse = value;
			}
		}

		public Boolean PreviewMouseMove
		{
			get
			{
				return this.previewMouseMove;
			}
			set
			{
				previewMouseMove = value;
			}
		}


		// ----------------
		// ■スライドショー関連
		/// <summary>
		/// 動画の再生時間
		/// </summary>
		public int SlideShowDispSec
		{
			get
			{
				return this.slideShowDispSec;
			}
			set
			{
				slideShowDispSec = value;
			}
		}
		/// <summary>
		/// 一つの動画で再生する時間
		/// </summary>
		public int SlideShowPlayNum
		{
			get
			{
				return this.slideShowPlayNum;
			}
			set
			{
				slideShowPlayNum = value;
			}
		}
		/// <summary>
		/// ランダム再生チェック
		/// </summary>
		public Boolean SlideShowRandomPlay
		{
			get
			{
				return this.slideShowRandomPlay;
			}
			set
			{
				slideShowRandomPlay = value;
			}
		}
		/// <summary>
		/// ループチェック
		/// </summary>
		public Boolean SlideShowListLoop
		{
			get
			{
				return this.slideShowListLoop;
			}
			set
			{
				slideShowListLoop = value;
			}
		}


		// ----------------
		// ■サムネイルキャッシュ
		/// <summary>
		/// サムネイル表示件数
		/// </summary>
		public int SelectUpperLimit
		{
			get
			{
				return this.selectUpperLimit;
			}
			set
			{
				selectUpperLimit = value;
			}
		}

		// ----------------
		// ■ファイルリスト表示設定
		public int SingleClickAction
		{
			get
			{
				return this.singleClickAction;
			}
			set
			{
				singleClickAction = value;
			}
		}

		public int DoubleClickAction
		{
			get
			{
				return this.doubleClickAction;
			}
			set
			{
				doubleClickAction = value;
			}
		}

		public int DataCacheNum
		{
			get
			{
				return this.dataCacheNum;
			}
			set
			{
				dataCacheNum = value;
			}
		}

		/// <summary>
		/// ファイルリスト表示設定(フォント-ファイル一覧)
		/// </summary>
		public String DGVFontName
		{
			get
			{
				return this.dgvFontName;
			}
			set
			{
				dgvFontName = value;
			}
		}

		public float DGVFontEmSize
		{
			get
			{
				return this.dgvFontEmSize;
			}
			set
			{
				dgvFontEmSize = value;
			}
		}

		/// <summary>
		/// ファイルリスト表示設定(フォント-まとめ)
		/// </summary>
		public String LVFontName
		{
			get
			{
				return this.lvFontName;
			}
			set
			{
				lvFontName = value;
			}
		}

		public float LVFontEmSize
		{
			get
			{
				return this.lvFontEmSize;
			}
			set
			{
				lvFontEmSize = value;
			}
		}

		///
		/// メイン画面のカラム表示設定
		///
		// カラムの幅
		public int WndMainFileNameWidth
		{
			get
			{
				return this.wndMainFileNameWidth;
			}
			set
			{
				wndMainFileNameWidth = value;
			}
		}
		public int WndMainSizeWidth
		{
			get
			{
				return this.wndMainSizeWidth;
			}
			set
			{
				wndMainSizeWidth = value;
			}
		}
		public int WndMainExtensionWidth
		{
			get
			{
				return this.wndMainExtensionWidth;
			}
			set
			{
				wndMainExtensionWidth = value;
			}
		}
		public int WndMainTagsWidth
		{
			get
			{
				return this.wndMainTagsWidth;
			}
			set
			{
				wndMainTagsWidth = value;
			}
		}
		public int WndMainCreateDateWidth
		{
			get
			{
				return this.wndMainCreateDateWidth;
			}
			set
			{
				wndMainCreateDateWidth = value;
			}
		}
		public int WndMainRegDateWidth
		{
			get
			{
				return this.wndMainRegDateWidth;
			}
			set
			{
				wndMainRegDateWidth = value;
			}
		}
		public int WndMainPixelCountWidth
		{
			get
			{
				return this.wndMainPixelCountWidth;
			}
			set
			{
				wndMainPixelCountWidth = value;
			}
		}
		public int WndMainDurationWidth
		{
			get
			{
				return this.wndMainDurationWidth;
			}
			set
			{
				wndMainDurationWidth = value;
			}
		}
		public int WndMainBitrateWidth
		{
			get
			{
				return this.wndMainBitrateWidth;
			}
			set
			{
				wndMainBitrateWidth = value;
			}
		}
		public int WndMainAudioInfoWidth
		{
			get
			{
				return this.wndMainAudioInfoWidth;
			}
			set
			{
				wndMainAudioInfoWidth = value;
			}
		}
		public int WndMainVideoInfoWidth
		{
			get
			{
				return this.wndMainVideoInfoWidth;
			}
			set
			{
				wndMainVideoInfoWidth = value;
			}
		}
		public int WndMainFileCountWidth
		{
			get
			{
				return this.wndMainFileCountWidth;
			}
			set
			{
				wndMainFileCountWidth = value;
			}
		}
		public int WndMainPathWidth
		{
			get
			{
				return this.wndMainPathWidth;
			}
			set
			{
				wndMainPathWidth = value;
			}
		}
		// カラムの表示/非表示
		public Boolean WndMainThumbnailVisible
		{
			get
			{
				return this.wndMainThumbnailVisible;
			}
			set
			{
				wndMainThumbnailVisible = value;
			}
		}
		public Boolean WndMainFileNameVisible
		{
			get
			{
				return this.wndMainFileNameVisible;
			}
			set
			{
				wndMainFileNameVisible = value;
			}
		}
		public Boolean WndMainSizeVisible
		{
			get
			{
				return this.wndMainSizeVisible;
			}
			set
			{
				wndMainSizeVisible = value;
			}
		}
		public Boolean WndMainExtensionVisible
		{
			get
			{
				return this.wndMainExtensionVisible;
			}
			set
			{
				wndMainExtensionVisible = value;
			}
		}
		public Boolean WndMainTagsVisible
		{
			get
			{
				return this.wndMainTagsVisible;
			}
			set
			{
				wndMainTagsVisible = value;
			}
		}
		public Boolean WndMainCreateDateVisible
		{
			get
			{
				return this.wndMainCreateDateVisible;
			}
			set
			{
				wndMainCreateDateVisible = value;
			}
		}
		public Boolean WndMainRegDateVisible
		{
			get
			{
				return this.wndMainRegDateVisible;
			}
			set
			{
				wndMainRegDateVisible = value;
			}
		}
		public Boolean WndMainPixelCountVisible
		{
			get
			{
				return this.wndMainPixelCountVisible;
			}
			set
			{
				wndMainPixelCountVisible = value;
			}
		}
		public Boolean WndMainDurationVisible
		{
			get
			{
				return this.wndMainDurationVisible;
			}
			set
			{
				wndMainDurationVisible = value;
			}
		}
		public Boolean WndMainBitrateVisible
		{
			get
			{
				return this.wndMainBitrateVisible;
			}
			set
			{
				wndMainBitrateVisible = value;
			}
		}
		public Boolean WndMainAudioInfoVisible
		{
			get
			{
				return this.wndMainAudioInfoVisible;
			}
			set
			{
				wndMainAudioInfoVisible = value;
			}
		}
		public Boolean WndMainVideoInfoVisible
		{
			get
			{
				return this.wndMainVideoInfoVisible;
			}
			set
			{
				wndMainVideoInfoVisible = value;
			}
		}
		public Boolean WndMainFileCountVisible
		{
			get
			{
				return this.wndMainFileCountVisible;
			}
			set
			{
				wndMainFileCountVisible = value;
			}
		}
		public Boolean WndMainPathVisible
		{
			get
			{
				return this.wndMainPathVisible;
			}
			set
			{
				wndMainPathVisible = value;
			}
		}
		// カラムの表示順
		public int WndMainThumbnailSeqNo
		{
			get
			{
				return this.wndMainThumbnailSeqNo;
			}
			set
			{
				wndMainThumbnailSeqNo = value;
			}
		}
		public int WndMainFileNameSeqNo
		{
			get
			{
				return this.wndMainFileNameSeqNo;
			}
			set
			{
				wndMainFileNameSeqNo = value;
			}
		}
		public int WndMainSizeSeqNo
		{
			get
			{
				return this.wndMainSizeSeqNo;
			}
			set
			{
				wndMainSizeSeqNo = value;
			}
		}
		public int WndMainExtensionSeqNo
		{
			get
			{
				return this.wndMainExtensionSeqNo;
			}
			set
			{
				wndMainExtensionSeqNo = value;
			}
		}
		public int WndMainTagsSeqNo
		{
			get
			{
				return this.wndMainTagsSeqNo;
			}
			set
			{
				wndMainTagsSeqNo = value;
			}
		}
		public int WndMainCreateDateSeqNo
		{
			get
			{
				return this.wndMainCreateDateSeqNo;
			}
			set
			{
				wndMainCreateDateSeqNo = value;
			}
		}
		public int WndMainRegDateSeqNo
		{
			get
			{
				return this.wndMainRegDateSeqNo;
			}
			set
			{
				wndMainRegDateSeqNo = value;
			}
		}
		public int WndMainPixelCountSeqNo
		{
			get
			{
				return this.wndMainPixelCountSeqNo;
			}
			set
			{
				wndMainPixelCountSeqNo = value;
			}
		}
		public int WndMainDurationSeqNo
		{
			get
			{
				return this.wndMainDurationSeqNo;
			}
			set
			{
				wndMainDurationSeqNo = value;
			}
		}
		public int WndMainBitrateSeqNo
		{
			get
			{
				return this.wndMainBitrateSeqNo;
			}
			set
			{
				wndMainBitrateSeqNo = value;
			}
		}
		public int WndMainAudioInfoSeqNo
		{
			get
			{
				return this.wndMainAudioInfoSeqNo;
			}
			set
			{
				wndMainAudioInfoSeqNo = value;
			}
		}
		public int WndMainVideoInfoSeqNo
		{
			get
			{
				return this.wndMainVideoInfoSeqNo;
			}
			set
			{
				wndMainVideoInfoSeqNo = value;
			}
		}
		public int WndMainFileCountSeqNo
		{
			get
			{
				return this.wndMainFileCountSeqNo;
			}
			set
			{
				wndMainFileCountSeqNo = value;
			}
		}
		public int WndMainPathSeqNo
		{
			get
			{
				return this.wndMainPathSeqNo;
			}
			set
			{
				wndMainPathSeqNo = value;
			}
		}

		/// <summary>
		/// 新着リストの不要ファイルを自動削除するまでの日数
		/// </summary>
		public int ExpireDateOfNewList
		{
			get
			{
				return this.expireDateOfNewList;
			}
			set
			{
				expireDateOfNewList = value;
			}
		}

		/// <summary>
		/// 編集戻し要求最大件数
		/// </summary>
		public int UndoUpperLimit
		{
			get
			{
				return this.undoUpperLimit;
			}
			set
			{
				undoUpperLimit = value;
			}
		}

		/// <summary>
		/// ファイルリスト出力
		/// </summary>
		public ExportInfo ExportInfo
		{
			get
			{
				return this.exportInfo;
			}
			set
			{
				exportInfo = value;
			}
		}

		/// <summary>
		/// 選択ファイルパス変更ウィンドウ表示
		/// </summary>
		public Boolean EnableWndChangePath
		{
			get
			{
				return this.enableWndChangePath;
			}
			set
			{
				enableWndChangePath = value;
			}
		}

		/// <summary>
		/// 暗号化キー
		/// </summary>
		public string Key
		{
			// The constructor does not set this field, so a new instance returns null until a
			// value is assigned.
			get
			{
				return this.key;
			}
			set
			{
				this.key = value;
			}
		}

		public ACSlimerInfo SlimerInfo
		{
			get
			{
				return this.slimerInfo;
			}
			// Replaces the instance that the constructor created.
			set
			{
				this.slimerInfo = value;
			}
		}

		/// <summary>
		/// FLVスピード切替時のヘッダファイル
		/// </summary>
		public String ConcatHeaderFilePath
		{
			// Defaults to the Header\FLV folder under ComFunc.CurrentFolderPath.
			get
			{
				return this.concatHeaderFilePath;
			}
			set
			{
				this.concatHeaderFilePath = value;
			}
		}
		/// <summary>
		/// FLVスピード切替時のヘッダファイルの追加
		/// </summary>
		public Boolean ConcatAddHeaderFile
		{
			get
			{
				return this.concatAddHeaderFile;
			}
			set
			{
				concatAddHeaderFile = value;
			}
		}
		/// <summary>
		/// FLVスピード切替時のメタデータの削除
		/// </summary>
		public Boolean CutOutFLVMetaData
		{
			get
			{
				return this.cutOutFLVMetaData;
			}
			set
			{
				this.cutOutFLVMetaData = value;
			}
		}
		/// <summary>
		/// ファイルリストのバックアップ世代数
		/// </summary>
		public int BackUpGenNum
		{
			// Defaults to 3, set both by the field initializer and in the constructor.
			get
			{
				return this.backUpGenNum;
			}
			set
			{
				this.backUpGenNum = value;
			}
		}
		/// <summary>
		/// ファイルリスト自動バックアップのインターバル日数
		/// </summary>
		public int BackUpIntervalNum
		{
			// Defaults to 7, set by the field initializer and in the constructor.
			get
			{
				return this.backUpIntervalNum;
			}
			set
			{
				this.backUpIntervalNum = value;
			}
		}

		/// <summary>
		/// 隠しフォルダ表示
		/// </summary>
		public Boolean DispHiddenFolder
		{
			get
			{
				return this.dispHiddenFolder;
			}
			set
			{
				this.dispHiddenFolder = value;
			}
		}

		/// <summary>
		/// ファイルのその他のタグの検索
		/// </summary>
		public Boolean SearchEtcTag
		{
			get
			{
				return this.searchEtcTag;
			}
			set
			{
				this.searchEtcTag = value;
			}
		}

		/// <summary>
		/// 類似画像チェック
		/// </summary>
		public Boolean CheckSimilarImg
		{
			get
			{
				return this.checkSimilarImg;
			}
			set
			{
				this.checkSimilarImg = value;
			}
		}

		/// <summary>
		/// 類似データ作成機能許可
		/// </summary>
		public Boolean CreatingSimilarData
		{
			get
			{
				return this.creatingSimilarData;
			}
			set
			{
				this.creatingSimilarData = value;
			}
		}

		/// <summary>
		/// 類似判定のしきい値
		/// </summary>
		public int ThSimilarCheck
		{
			// Defaults to 80; ThAnyTimeSimilarCheck below has a separate value with the same
			// default.
			get
			{
				return this.thSimilarCheck;
			}
			set
			{
				this.thSimilarCheck = value;
			}
		}

		/// <summary>
		/// 随時類似判定のしきい値
		/// </summary>
		public int ThAnyTimeSimilarCheck
		{
			get
			{
				return this.thAnyTimeSimilarCheck;
			}
			set
			{
				this.thAnyTimeSimilarCheck = value;
			}
		}

		/// <summary>
		/// GIFアニメ作成時のサムネイルサイズ_幅
		/// </summary>
		public int MakeGifWidth
		{
			get
			{
				return this.makeGifWidth;
			}
			set
			{
				this.makeGifWidth = value;
			}
		}
		/// <summary>
		/// GIFアニメ作成時のサムネイルサイズ_高さ
		/// </summary>
		public int MakeGifHeight
		{
			get
			{
				return this.makeGifHeight;
			}
			set
			{
				this.makeGifHeight = value;
			}
		}
		/// <summary>
		/// GIFアニメ作成時のGIFの表示間隔
		/// </summary>
		public int MakeGifUpdateInterval
		{
			get
			{
				return this.makeGifUpdateInterval;
			}
			set
			{
				this.makeGifUpdateInterval = value;
			}
		}
		/// <summary>
		/// GIFアニメ作成時のGIFの背景色
		/// </summary>
		public int MakeGifBGColor
		{
			// ARGB integer form, as with ThumbBGColor.
			get
			{
				return this.makeGifBGColor;
			}
			set
			{
				this.makeGifBGColor = value;
			}
		}

		/// <summary>
		/// GIFアニメ作成時のサムネイルを作成する開始時間
		/// </summary>
		public DateTime MakeGifFromTime
		{
			// DateTime.MinValue is the default for both this and MakeGifToTime.
			get
			{
				return this.makeGifFromTime;
			}
			set
			{
				this.makeGifFromTime = value;
			}
		}
		/// <summary>
		/// GIFアニメ作成時のサムネイルを作成する終了時間
		/// </summary>
		public DateTime MakeGifToTime
		{
			get
			{
				return this.makeGifToTime;
			}
			set
			{
				this.makeGifToTime = value;
			}
		}
		/// <summary>
		/// GIFアニメ作成時のサムネイルを作成する取得間隔時間
		/// </summary>
		public int MakeGifGetInterval
		{
			get
			{
				return this.makeGifGetInterval;
			}
			set
			{
				this.makeGifGetInterval = value;
			}
		}

		/// <summary>
		/// メインウィンドウ表示位置
		/// </summary>
		public Point WndMainLocation
		{
			// Defaults to (50, 50), with WndMainSize at 800 x 600 and a Normal window state.
			get
			{
				return this.wndMainLocation;
			}
			set
			{
				this.wndMainLocation = value;
			}
		}

		/// <summary>
		/// メインウィンドウ表示状態
		/// </summary>
		public FormWindowState WndMainWindowState
		{
			get
			{
				return this.wndMainWindowState;
			}
			set
			{
				this.wndMainWindowState = value;
			}
		}

		/// <summary>
		/// メインウィンドウサイズ
		/// </summary>
		public Size WndMainSize
		{
			get
			{
				return this.wndMainSize;
			}
			set
			{
				this.wndMainSize = value;
			}
		}

		/// <summary>
		/// 検索ペインの表示領域の分割比
		/// </summary>
		public int WndSearchFilesSplitterDistance
		{
			get
			{
				return this.wndSearchFilesSplitterDistance;
			}
			set
			{
				this.wndSearchFilesSplitterDistance = value;
			}
		}

		/// <summary>
		/// 全履歴ペインの入力タグ欄の表示方式。trueのとき、指定行数だけ表示する。
		/// </summary>
		public Boolean WndInputTagLinesExpanded
		{
			get
			{
				return this.wndInputTagLinesExpanded;
			}
			set
			{
				this.wndInputTagLinesExpanded = value;
			}
		}

		/// <summary>
		/// フォルダを開く際にサブフォルダ内を検索するかどうか
		/// </summary>
		public Boolean WndSelectFileChkSubFolder
		{
			get
			{
				return this.wndSelectFileChkSubFolder;
			}
			set
			{
				// The constructor does not set this flag, so it is false on a new instance.
				wndSelectFileChkSubFolder = value;
			}
		}

		///--------------
		/// デリゲート
		///--------------
		/// <summary>
		/// パラメータ変更通知イベント
		/// </summary>
		public event ChangeParamEvent ACParamChanged;


		///--------------
		/// メソッド
		///--------------
		#region イニシャライズ
		/// <summary>
		/// プロジェクト作成のインスタンスを生成する
		/// </summary>
		public ACParams() : this(false)
		{
			// XmlSerializer adds the saved entries to these lists, so they start empty here.
			watchFileInfoList.Clear();
			observeInfoList.Clear();
			// The lists are emptied only after this(false) has filled them, so a plain new
			// ACParams() holds empty lists, while new ACParams(true), as used by Read and
			// CopyFrom, keeps the defaults.
			compressFormatInfoList.Clear();
			videoFormatInfoList.Clear();
		}

		/// <summary>
		/// プロジェクト作成のインスタンスを生成する
		/// </summary>
		public ACParams(Boolean init)
		{
			// ファイルリスト表示設定
			exceptionFiles = "";
			// These repeat the field initializers. The init argument is not read anywhere in this
			// constructor; the parameterless one then empties the default lists.
			wndSelectFileAddTags = "";
			// Uses the plain property setters, which has the same effect as assigning the fields.
			this.SingleClickAction = 1;
			this.DoubleClickAction = 3;

			// Slimerオープン設定
			slimerInfo = new ACSlimerInfo();

			// flv書き出し設定
			concatHeaderFilePath = ComFunc.CurrentFolderPath + "\\Header\\FLV";			// FLVスピード切替時のヘッダファイル

			// バックアップ設定
			backUpGenNum = 3;
			backUpIntervalNum = 7;

			// 類似判定するしきい値
			thSimilarCheck = 80;
			thAnyTimeSimilarCheck = 80;

			// GIFアニメ作成パラメータ
			makeGifWidth = 144;
			makeGifHeight = 108;
			makeGifUpdateInterval = 100;
			makeGifBGColor = Color.White.ToArgb();
			makeGifFromTime = DateTime.MinValue;
			makeGifToTime = DateTime.MinValue;
			makeGifGetInterval = 100;

			// ウイルス対策ソフト
			antiVirusProgram = "";
			antiVirusParam = "";

			// 監視対象フォルダ
			watchFileInfoList = new List<WatchFileInfo>(new WatchFileInfo[]
			{
				new WatchFileInfo(Msgs.M01011 ,"*"                    , 50000),
				new WatchFileInfo(Msgs.M01012 ,"mpeg;mpg;avi;divx;mp4;wmv;swf;flv;ram;rm;rmvb;mov;3gp;3g2;m4v;m2v;fll;h264;264;webm", 50000),
				new WatchFileInfo(Msgs.M01013 ,"jpeg;jpg;gif;png;bmp;tiff;tif"  , 50000)
			});
			// Both observe entries take watchFileInfoList[0], the "*" entry built just above, so
			// the watch list must be created first. CopyFrom expects index 0 to be the
			// InternetCache folder entry and index 1 the AutoReg folder under ResMgr.ACFolderPath.
			observeInfoList = new List<ObserveInfo>(new ObserveInfo[]
			{
				new ObserveInfo(Msgs.M01714 ,Msgs.M01714 ,Environment.GetFolderPath(Environment.SpecialFolder.InternetCache), watchFileInfoList[0], false, -1, ObserveInfo.FileActionMethod.COPY, ObserveInfo.ObserveType.IECache, true, false, 3),
				new ObserveInfo(Msgs.M01713 ,Msgs.M01713 ,Path.Combine(ResMgr.ACFolderPath, "AutoReg")                      , watchFileInfoList[0], false, -1, ObserveInfo.FileActionMethod.MOVE, ObserveInfo.ObserveType.Folder, false, true,  10)
			});

			// IE
			displayIEMenu = true;

			// CD/DVDドライブレター
			dvdDrives = "";
			// With dvdDrives left empty above, Read fills in the detected CD-ROM letters the first
			// time these defaults are loaded.
			autoDetectDVD = true;
			autoUpdateDVDList = true;

			// 手動登録
			storageFolder = "";
			manRegExtList = new ACExtList();
			// Written in the quoted comma-separated form that ExceptionFolderRegexArray parses,
			// which produces the two anchored patterns ^c:\\windows$ and ^c:\\program\ files$.
			exceptionFolders = "\"c:\\windows\",\"c:\\program files\"";

			// 圧縮ファイル
			String compEnableList = "false;false;false";
			String compSettingName = "7-Zip(.7z);7-Zip(.rar);7-Zip(.lzh)";
			String compIDList = "7z;RAR;LZH";
			String compExtList = ".7z;.rar;.lzh";
			String compPgmList = "/usr/bin/7z;/usr/bin/7z;/usr/bin/7z";
			String compDecCmd  = @"e %Target-FilePath% -o%Output-FolderPath%;e %Target-FilePath% -o%Output-FolderPath%;e %Target-FilePath% -o%Output-FolderPath%";
			// 30000 ms is a 30-second extraction timeout.
			this.compFormatDeCompTimeoutMS = 30000;
			// Entries are paired by position, so adding a format means appending to all six
			// strings in the same place.
			compressFormatInfoList = new CompressFormatInfoList(compEnableList, compSettingName, compIDList, compExtList, compPgmList, compDecCmd);

			// Format names; some names appear twice because each name is paired with one extension
			// from the next list, such as MPEG with both .mpeg and .mpg.
			String videoExtensionList = "MPEG" + ";" + "MPEG" + ";" + "AVI" + ";" + "DivX" + ";" + "MP4" + ";" + "MP3" + ";" + "WMV" + ";" + "WMV" + ";" + "WM" + ";" + "ASF" + ";" + "ASX" + ";" + "FLV" + ";" + "RAM" + ";" + "RM" + ";" + "RMVB" + ";" + "RA" + ";" + "MOV" + ";" + "3GP" + ";" + "3G2" + ";" + "M4V" + ";" + "M4A" + ";" + "M2V" + ";" + "MIDI" + ";" + "MIDI" + ";" + "WAVE" + ";" + "WAVE" + ";" + "FLL" + ";" + "H264" + ";" + "H264" + ";" + "TS" + ";" + "M2T" + ";" + "M2TS" + ";" + "VOB" + ";" + "VP8";
			// Thirty-four extensions, one for each entry of the name list above; for example,
			// position 8 pairs "WMV" with ".wma", and the last pairs "VP8" with ".webm".
			String videoExtList       = ".mpeg"+ ";" + ".mpg"  + ";" + ".avi" + ";" + ".divx" + ";" + ".mp4" + ";" + ".mp3" + ";" + ".wmv" + ";" + ".wma" + ";" + ".wm" + ";" + ".asf" + ";" + ".asx" + ";" + ".flv" + ";" + ".ram" + ";" + ".rm" + ";" + ".rmvb" + ";" + ".ra" + ";" + ".mov" + ";" + ".3gp" + ";" + ".3g2" + ";" + ".m4v" + ";" + ".m4a" + ";" + ".m2v" + ";" + ".mid"  + ";" + ".midi" + ";" + ".wav" + ";" + ".wave" + ";" + ".fll" + ";" + ".264" + ";" + ".h264" + ";" + ".ts" + ";" + ".m2t" + ";" + ".m2ts" + ";" + ".vob" + ";" + ".webm";
			// Thirty-four flags in the same order. The false entries are .mp3, .wma, .ra, .m4a,
			// .mid, .midi, .wav and .wave; every other extension starts enabled.
			String videoEnableList    = "true"     + ";" + "true"  + ";" + "true"+ ";" + "true"  + ";" + "true"+ ";" + "false"+ ";" + "true"+ ";" + "false"+ ";" + "true"+ ";" + "true"+ ";" + "true"+ ";" + "true"+ ";" + "true"+ ";" + "true"+ ";" + "true" + ";" + "false"+ ";" + "true"+ ";" + "true"+ ";" + "true"+ ";" + "true"+ ";" + "false"+ ";" + "true"+ ";" + "false"+ ";" + "false"+ ";" + "false"+ ";" + "false"+ ";" + "true"+ ";" + "true"+ ";" + "true"+ ";" + "true"+ ";" + "true"+ ";" + "true"+ ";" + "true"+ ";" + "true";
			// All three strings must keep the same number of entries so that positions line up.
			videoFormatInfoList = new VideoFormatInfoList(videoExtensionList, videoExtList, videoEnableList);

			// SPI
			isEnabledSPI = false;
			spiTimeoutMS = 3000;
			// The default comes from ACThumbCom.SPIMGR, while CopyFrom replaces it with the old
			// plugin folder.
			spiFolderPath = ACThumbCom.SPIMGR.GetFolderPath();
			// Read replaces this path with the same default whenever the stored path points at a
			// missing file.
			ffmpegPath = ComFunc.CurrentFolderPath + "\\ffmpeg\\ffmpeg.exe";

			// サムネイル関連
			thumbnailFolder = "";
			// 128 cached thumbnails at 144 x 108 on a white (-1) background are the defaults.
			thumbCacheNum = 128;
			thumbSize = new Size(144, 108);
			thumbBGColor = Color.White.ToArgb();
			thumbParam = new SpecificThumbParam(true, 30, 2, true, 100, true, 3, 5, 3);
			gifAnimeUpdateInterval = 3;

			// プレビュー
			playerTimeout = 10;
			// With playerTimeout at 10 above, these are the preview player defaults: muted off,
			// both volumes 0, no repeat, no auto play, only the upper panel auto-hidden.
			previewStretchDirection = 3;
			previewPlayerMute = false;
			previewPlayerVolume = 0;
			previewSwfVolume = 0;
			previewPlayerRepeat = false;
			previewAutoPlay = false;
			previewUpperPanelAutoHide = true;
			previewBottomPanelAutoHide = false;
			previewImageDirection = 0;
			previewImageLayout = 2;
			previewImageReverse = false;
			previewMouseMove = true;

			// スライドショー
			slideShowDispSec = 3;
			// The slide show defaults to 3 for the display time, 1 for the play count, no shuffle,
			// and looping the list.
			slideShowPlayNum = 1;
			slideShowRandomPlay = false;
			slideShowListLoop = true;

			// サムネイル表示上限件数
			selectUpperLimit = 1024;
			// The selection upper limit above defaults to 1024, and the data cache to 256.
			dataCacheNum = 256;

			// ファイルリスト表示設定
			dgvFontName = Msgs.M01901;
			// Both lists use the font named by Msgs.M01901 at 9 points.
			dgvFontEmSize = 9.0f;
			lvFontName = Msgs.M01901;
			lvFontEmSize = 9.0f;

			// カラムの幅
			wndMainFileNameWidth = 130;
			wndMainSizeWidth = 80;
			wndMainExtensionWidth = 60;
			wndMainTagsWidth = 100;
			wndMainCreateDateWidth = 120;
			wndMainRegDateWidth = 120;
			wndMainPixelCountWidth = 100;
			wndMainDurationWidth = 100;
			wndMainBitrateWidth = 100;
			wndMainAudioInfoWidth = 100;
			wndMainVideoInfoWidth = 100;
			wndMainFileCountWidth = 100;
			wndMainPathWidth = 500;
			// カラムの表示/非表示
			wndMainThumbnailVisible = true;
			wndMainFileNameVisible = true;
			wndMainSizeVisible = true;
			wndMainExtensionVisible = true;
			wndMainTagsVisible = true;
			wndMainCreateDateVisible = true;
			wndMainRegDateVisible = true;
			wndMainPixelCountVisible = true;
			wndMainDurationVisible = true;
			wndMainBitrateVisible = true;
			wndMainAudioInfoVisible = true;
			wndMainVideoInfoVisible = true;
			wndMainFileCountVisible = true;
			wndMainPathVisible = true;
			// カラムの表示順
			wndMainThumbnailSeqNo = 0;
			wndMainFileNameSeqNo = 1;
			wndMainSizeSeqNo = 2;
			wndMainExtensionSeqNo = 3;
			wndMainTagsSeqNo = 4;
			wndMainCreateDateSeqNo = 5;
			wndMainRegDateSeqNo = 6;
			wndMainPixelCountSeqNo = 7;
			wndMainDurationSeqNo = 8;
			wndMainBitrateSeqNo = 9;
			// The video info column takes position 10, ahead of the audio info column at 11, which
			// differs from the order of the fields.
			wndMainVideoInfoSeqNo = 10;
			wndMainAudioInfoSeqNo = 11;
			wndMainFileCountSeqNo = 12;
			wndMainPathSeqNo = 13;

			// 新着リストの表示期間（単位：日）
			expireDateOfNewList = 3;

			// ファイルリスト編集の戻し最大数
			undoUpperLimit = 1024;

			// ファイルリスト出力
			exportInfo = new ExportInfo();

			// 選択ファイルパス変更ウィンドウ表示
			enableWndChangePath = true;
			// Creates another ACSlimerInfo, replacing the one assigned near the top of this
			// constructor.
			slimerInfo = new ACSlimerInfo();

			// バックアップ設定
			backUpGenNum = 3;

			// 類似画像チェック
			checkSimilarImg = false;

			// メインウィンドウ表示位置
			wndMainLocation = new Point(50, 50);
			// メインウィンドウサイズ
			wndMainSize = new Size(800, 600);
			// メインウィンドウ表示状態
			wndMainWindowState = FormWindowState.Normal;

			// 検索ペインの表示領域の分割比
			wndSearchFilesSplitterDistance = 150;

			// 全履歴ペインの入力タグ欄の表示方式。trueのとき、指定行数だけ表示する。
			wndInputTagLinesExpanded = true;
		}
		#endregion イニシャライズ

		/// <summary>
		/// 旧バージョンのパラメータを当クラスパラメータへコピーする
		/// </summary>
		public static ACParams CopyFrom(OldAssistCollector.ACSettings oldSettings, OldAssistCollector.WatchInfoList oldWatchInfoList)
		{
			// ACParams(true) keeps the default lists, so ObserveInfoList already has the two
			// entries indexed below, and any setting not copied here keeps its default.
			ACParams newSettings = new ACParams(true);

			// Windowsアンチウイルスソフト設定
			newSettings.AntiVirusProgram = oldSettings.AntiVirusProgram;
			// Settings copied from the old object overwrite the defaults one by one.
			newSettings.AntiVirusParam = oldSettings.AntiVirusParam;

			// 監視対象フォルダ設定
			newSettings.WatchFileInfoList = new List<WatchFileInfo>();
			// The old watch list is rebuilt entry by entry into a fresh list, replacing the three
			// default entries; an empty old list gives an empty watch list.
			for (int index = 0; index < oldWatchInfoList.Count; index++)
			{
				// Copies the display name, extension list and lower size limit, the same three
				// values the defaults pass to WatchFileInfo.
				newSettings.WatchFileInfoList.Add(new WatchFileInfo(oldWatchInfoList[index].DisplayName,
																	oldWatchInfoList[index].Extension,
																	oldWatchInfoList[index].LowerLimitSize));
			}

			// Index 0 is the internet cache observe entry from the constructor; its folder and
			// antivirus flag come from the old watch settings.
			newSettings.ObserveInfoList[0].FolderPath = oldSettings.WatchFolder;
			newSettings.ObserveInfoList[0].EnableAntiVirus = oldSettings.IsEnabledAntiVirus;
			// The old auto-registration folder is assigned only when it differs from the default
			// AutoReg path under ResMgr.ACFolderPath.
			if (oldSettings.AutoRegFolder != newSettings.ObserveInfoList[1].FolderPath)
			{
				newSettings.ObserveInfoList[1].FolderPath = oldSettings.AutoRegFolder;
			}

			// DVDドライブレター
			newSettings.DVDDrives = oldSettings.DVDDrive;
			// DVDDrives above goes through the trimming and uppercasing setter, so a null old
			// value would throw there.
			newSettings.AutoDetectDVD = oldSettings.AutoDetectDVD;
			newSettings.AutoUpdateDVDList = oldSettings.AutoUpdateDVDList;

			// 手動登録
			if (oldSettings.StorageFolder != ResMgr.ACStorageFolderPath)
			{
				// Copied only when the old folder differs from ResMgr.ACStorageFolderPath;
				// otherwise StorageFolder keeps the constructor's empty string.
				newSettings.StorageFolder = oldSettings.StorageFolder;
			}
			// サポートしない拡張子を選択した可能性
			newSettings.ManRegExtList.Regist(oldSettings.ManualRegTargetExtension);
			// Ver.1.1.0.0から
			foreach (String ext in oldSettings.ManualRegTargetExtensionList)
			{
				// The single extension from the old setting is registered first, then each
				// extension of its list, all into the ACExtList the constructor created.
				newSettings.ManRegExtList.Regist(ext);
			}
			// Replaces the default quoted folder list with the old exclusion text, which
			// ExceptionFolderRegexArray then parses in the same comma-separated format.
			newSettings.ExceptionFolders = oldSettings.ManualRegExcptionFolder;

			// 圧縮ファイル
			newSettings.CompFormatDeCompTimeoutMS = oldSettings.CompFormatDeCompTimeout * 1000;
			// Seconds become milliseconds just above, so an old timeout of 30 gives 30000. The
			// compression list is then rebuilt from five of the old parallel lists.
			newSettings.CompressFormatInfoList    = new CompressFormatInfoList(oldSettings.CompFormatEnableList,
																			   oldSettings.CompFormatSettingNameList,
																			   oldSettings.CompFomatExtensionList,
																			   oldSettings.CompFormatPgmList,
																			   oldSettings.CompFormatDeCompCmdList);
			// Replaces the thirty-four default video formats with a list built from the old
			// preview and thumbnail format settings.
			newSettings.VideoFormatInfoList       = new VideoFormatInfoList(oldSettings.PreviewSupportMovieFormat,
																		   oldSettings.ThumbnailSupportMovieFormat);

			// SPI
			newSettings.IsEnabledSPI = oldSettings.IsEnabledSPI;
			// Seconds to milliseconds again, so 3 gives 3000.
			newSettings.SPITimeoutMS = oldSettings.SPITimeout * 1000;
			newSettings.SPIFolderPath = oldSettings.SusiePluginFolder;

			// サムネイル関連
			newSettings.ThumbSize = new Size(oldSettings.ThumbnailWidth, oldSettings.ThumbnailHeight);
			// The thumbnail size is rebuilt from the separate old width and height, and the colour
			// is copied as an integer.
			newSettings.ThumbBGColor = oldSettings.ThumbBGColorRGB;
			// These lines change the SpecificThumbParam instance the constructor created, so it
			// must not be null at this point.
			newSettings.ThumbParam.IsEnabled = oldSettings.IsEnabledSpecificThumb;
			newSettings.ThumbParam.Timeout = oldSettings.BlackFlameTimeOut;
			newSettings.ThumbParam.IgnoreFirstTime = oldSettings.IgnoreFirstTime;
			newSettings.ThumbParam.IgnoreBlackFrame = oldSettings.IgnorBlackFrame;
			newSettings.ThumbParam.BlackFrameThVal = oldSettings.BlackFlameValue;
			newSettings.ThumbParam.IsEnabledGif = oldSettings.IsEnabledGifAnime;
			newSettings.ThumbParam.NumOfGifFrame = oldSettings.GifAnimeFrameNum;
			newSettings.ThumbParam.GetInterval = oldSettings.GifAnimeGetInterval;
			newSettings.ThumbParam.UpdateInterval = oldSettings.GifAnimeUpdateInterval;
			// The old GIF update interval is written both into ThumbParam.UpdateInterval and into
			// the separate top-level GifAnimeUpdateInterval.
			newSettings.GifAnimeUpdateInterval = oldSettings.GifAnimeUpdateInterval;

			// スライドショー
			newSettings.slideShowDispSec = oldSettings.SlideShowDispSec;
			// These slide show values are written straight to the private fields, which a static
			// member of the class may do; the effect is the same as using the plain setters.
			newSettings.slideShowPlayNum = oldSettings.SlideShowPlayNum;
			newSettings.slideShowRandomPlay = oldSettings.SlideShowRandomPlay;
			newSettings.slideShowListLoop = oldSettings.SlideShowListLoop;

			// ファイルリスト表示設定
			newSettings.DGVFontName = oldSettings.DgvFileListFontName;
			// The font names and sizes for both file lists are copied one for one.
			newSettings.DGVFontEmSize = oldSettings.DgvFileListFontEmSize;
			newSettings.LVFontName = oldSettings.LvFileListFontName;
			newSettings.LVFontEmSize = oldSettings.LvFileListFontEmSize;

			// ファイルリスト出力
			newSettings.ExportInfo.ChkFormatPath = oldSettings.chkFormatPath;
			// The export flags and paths are written into the ExportInfo created by the
			// constructor, one property at a time.
			newSettings.ExportInfo.ChkFormatSize = oldSettings.chkFormatSize;
			newSettings.ExportInfo.ChkFormatCreate = oldSettings.chkFormatCreate;
			newSettings.ExportInfo.ChkFormatReg = oldSettings.chkFormatReg;
			newSettings.ExportInfo.ChkFormatCRC32 = oldSettings.chkFormatCRC32;
			newSettings.ExportInfo.ChkFormatThumb = oldSettings.chkFormatThumb;
			newSettings.ExportInfo.ChkFormatTags = oldSettings.chkFormatTags;
			newSettings.ExportInfo.CSVFilePath = oldSettings.CSVFilePath;
			newSettings.ExportInfo.CSVThumbFolderPath = oldSettings.CSVFolderPath;
			newSettings.ExportInfo.CVSCharCode = oldSettings.CVSCharCode;

			// 隠しフォルダ表示
			newSettings.DispHiddenFolder = oldSettings.TreeFolderHiddenFolder;

			// The result has not been saved yet; a caller must pass it to Write to persist it.
			return newSettings;
		}

		/// <summary>
		/// XML形式データを読み込む
		/// </summary>
		/// <param name="filePath">ファイルパス</param>
		/// <returns>プロジェクト作成オブジェクト</returns>
		public static ACParams Read(String filePath, Boolean initial)
		{
			// Stays null when the file is absent or reading it fails, which selects the defaults
			// further down.
			ACParams objACParams = null;

			// With initial set, an existing file is deleted so the defaults below are used. This
			// deletion is outside the try, so its exceptions reach the caller.
			if (initial && File.Exists(filePath))
			{
				File.Delete(filePath);
			}

			// Only the read itself is guarded; a failure is logged, shown to the user, and then
			// the method carries on with defaults.
			try
			{
				if (File.Exists(filePath) == true)
				{
					// The file is read only if it exists, so a missing file is not an error and
					// simply leads to defaults.
					objACParams = ComFunc.ReadXML<ACParams>(filePath);
				}
			}
			catch (Exception ex)
			{
				// The same Msgs.M00000 text, formatted with the file path, is used for both the
				// log and the message box.
				ACLog.WriteException(ex, String.Format(Msgs.M00000, filePath));

				MessageBox.Show(String.Format(Msgs.M00000, filePath) + "\n\n" + ex.Message,
								ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			// ACParams(true) is used rather than the parameterless constructor, so a fresh setup
			// gets the default watch, observe, compression and video lists.
			if (objACParams == null)
			{
				objACParams = new ACParams(true);
			}

			// The check runs for both loaded and default settings; a missing executable resets the
			// path to ffmpeg\ffmpeg.exe under ComFunc.CurrentFolderPath.
			if (!File.Exists(objACParams.FFMpegPath))
			{
				objACParams.FFMpegPath = ComFunc.CurrentFolderPath + "\\ffmpeg\\ffmpeg.exe";
			}

			// Runs only when no drive letters are stored, so a user's list is never overwritten.
			// If no CD-ROM drive is found, the value stays empty and detection runs again on the
			// next Read.
			if (objACParams.DVDDrives == null || objACParams.DVDDrives.Length == 0)
			{
				String[] fileEntrys = System.IO.Directory.GetLogicalDrives();
				String sep = "";
				StringBuilder driveLetters = new StringBuilder();
				for (int i = 0; i < fileEntrys.Length; i++)
				{
					// GetLogicalDrives returns roots such as "D:\", and the first character gives
					// the letter "D" that DriveInfo accepts.
					String driveLetter = fileEntrys[i].Substring(0, 1);
					System.IO.DriveInfo targetDrive = new System.IO.DriveInfo(driveLetter);
					if (targetDrive.DriveType == System.IO.DriveType.CDRom)
					{
						// The separator is empty before the first match and ";" afterwards, so
						// CD-ROM drives D and E give "D;E".
						driveLetters.Append(sep);
						driveLetters.Append(driveLetter);
						sep = ";";
					}
				}
				// Assigned through the property, so the joined letters are trimmed and uppercased.
				objACParams.DVDDrives = driveLetters.ToString();
			}

			// Never null: every path above ends with either the loaded settings or the defaults.
			return objACParams;
		}

		/// <summary>
		/// XML形式データを書き込む
		/// </summary>
		/// <param name="obj">XML形式データに書き込みたいオブジェクト</param>
		/// <param name="filePath">ファイルパス</param>
		public static Boolean Write(ACParams obj, String filePath)
		{
			// ディレクトリがなければ作成する
			string settingDir = Path.GetDirectoryName(filePath);
			// The folder is created first so the write does not fail on a missing directory. This
			// step is outside the try, and a filePath with no folder part makes GetDirectoryName
			// return an empty string, which CreateDirectory rejects.
			if (Directory.Exists(settingDir) == false)
			{
				// ディレクトリを作成する
				Directory.CreateDirectory(settingDir);
			}

			// XMLファイル形式で保存する
			try
			{
				// Only the serialization is guarded; any failure is logged, shown with
				// Msgs.M00001, and reported to the caller as false.
				ComFunc.WriteXML<ACParams>(obj, filePath);
			}
			catch (Exception ex)
			{
				ACLog.WriteException(ex, String.Format(Msgs.M00001, filePath));

				MessageBox.Show(String.Format(Msgs.M00001, filePath) + "\n\n" + ex.Message,
								ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Error);
				// The caller learns about a failed save only through this false return; the
				// exception is not rethrown.
				return false;
			}

			// True means ComFunc.WriteXML returned without throwing.
			return true;
		}

		/// <summary>
		/// パラメータ変更通知の配送
		/// </summary>
		/// <param name="paramHashCode">対象パラメータ名</param>
		public void NotifyChangeParam(Int32 paramHashCode)
		{
			//購読者がいるかどうか調べる
			if (this.ACParamChanged != null)
			{
				// The Int32 passed in is forwarded unchanged inside the event arguments so
				// subscribers can tell which parameter changed.
				ChangeParamEventArgs e = new ChangeParamEventArgs(paramHashCode);
				// The event is raised synchronously, so this call returns only after every
				// subscriber's handler has run.
				ACParamChanged(this, e);
			}
		}
	}
}
