/*
 * Declares the shared vocabulary of the AssistCollector namespace: enums that tag kinds of change
 * or operation, event delegates that all take a sender and a specific EventArgs type, and
 * interfaces that let the thumbnail view, archive handling, folder, favourite and tag trees, media
 * playback, previews, filters and thumbnail bitmaps be used without naming their concrete classes.
 * Only declarations live here, so every behaviour comes from the implementing and subscribing
 * types elsewhere in the program.
 */
using System;
using System.Collections.Generic;

namespace AssistCollector
{
////////////////////////////////////////
//	ファイル一覧変更
////////////////////////////////////////
public enum ACAction
{
	/// <summary>
	/// The values are numbered from 0, so None is 0 and default(ACAction) is None. Add is 1 and
	/// SortOrder is 9, and inserting a member shifts the numbers of every member after it, which
	/// matters to any code that stores or compares them as integers.
	/// </summary>
	None, Add, Change, Remove, Invalidate, Suspend, Resume, PreChange, PreRemove, SortOrder
}
////////////////////////////////////////
// ファイル変更イベント
////////////////////////////////////////
public delegate void  ACFileChangedEvent(object sender, ACFileChangeEventArgs e);
////////////////////////////////////////
//	表示フォルダー変更イベント
////////////////////////////////////////
public delegate void ACFolderChangedEvent(object sender, ACFolderChangedEventArgs e);
////////////////////////////////////////
//	監視フォルダー変更イベント
////////////////////////////////////////
////////////////////////////////////////
//	DLL内規定クラス
////////////////////////////////////////
public enum ACMethod
{
	// 信号処理系
	CompByte , CompBitOn , CompBitOff ,
	/// <summary>
	/// The six members run from CompByte = 0 to GetByteDat = 5, split over two lines only for
	/// layout.
	/// </summary>
	GetNumDatBE ,GetNumDatLE ,GetByteDat
}
/// <summary>
/// Like the other delegates here, it returns void, so subscribers can pass results back only
/// through the event argument object.
/// </summary>
public delegate void ACNeedSortEvent(object sender, ACNeedSortEventArgs e);
////////////////////////////////////////
// お気に入り変更イベント
////////////////////////////////////////
public delegate void ACOptFilesChangedEvent(object sender, ACOptFilesChangedEventArgs e);
////////////////////////////////////////
//	サブによる親Viewへの即時メッセージ
////////////////////////////////////////
public enum ACParentAction
{
	/// <summary>
	/// Add, Change and Remove have the same numbers here (1, 2, 3) as in ACAction. The two enums
	/// are still distinct types, so converting between them needs an explicit cast.
	/// </summary>
	None, Add, Change, Remove
}
////////////////////////////////////////
// 絞り込み一覧変更イベント
////////////////////////////////////////
public delegate void ACSearchFilesChangedEvent(object sender, ACSearchFilesChangedEventArgs e);
////////////////////////////////////////
// タグカテゴリー変更イベント
////////////////////////////////////////
public delegate void ACTagCategoryChangedEvent(object sender, ACTagCategoryChangedEventArgs e);
////////////////////////////////////////
// タグ変更イベント
////////////////////////////////////////
public delegate void ACTagChangedEvent(object sender, ACTagChangedEventArgs e);
////////////////////////////////////////
//	サムネイルデータ変更アクション
////////////////////////////////////////
public enum ACThumbAction
{
	/// <summary>
	/// The values run from None = 0 through SimiDatCreate = 6. The line break between
	/// GifThumbUpdate and GleanExInfo does not affect numbering.
	/// </summary>
	None,ThumbRead,LvThumbRead,ThumbCreate,GifThumbUpdate,
	GleanExInfo, SimiDatCreate
}
////////////////////////////////////////
// サムネイル変更イベント
////////////////////////////////////////
public delegate void ACThumbChanged(object sender, ACThumbChangeEventArgs e);
////////////////////////////////////////
// サムネイル用ビューからのドラッグイベント
////////////////////////////////////////
public delegate void ACViewDragAndDropEventHandler(object sender, ACViewDragAndDropEventArgs e);
////////////////////////////////////////
// サムネイル用ビュー操作イベント
////////////////////////////////////////
public delegate void ACViewEventHandler(object sender, ACViewEventArgs e);
////////////////////////////////////////
// サムネイル用ビューからのメニュー要求イベント
////////////////////////////////////////
public delegate void ACViewMenuRequestEventHandler(object sender, ACViewMenuRequestEventArgs e);
////////////////////////////////////////
// 外部APIによるパラメータ変更イベント
////////////////////////////////////////
public delegate void ChangeParamEvent(object sender, ChangeParamEventArgs e);
////////////////////////////////////////
// デバイスの着脱通知
////////////////////////////////////////
public delegate void DeviceChange(object sender, DeviceChangeEventArgs e);
////////////////////////////////////////
//	ドラッグ＆ドロップ
////////////////////////////////////////
public delegate void DragDropTreeViewHandler(object sender,  DragDropTreeViewEventArgs e);
////////////////////////////////////////
//	ファイルフィルター用タグ演算子
////////////////////////////////////////
public enum FilterTagSign
{
	/// <summary>
	/// Lower-case member names; no = 0 is the default, so an unset field of this type reads as no.
	/// </summary>
	no,or,and,exp
}
////////////////////////////////////////
//	ファイルフィルター用符号
////////////////////////////////////////
public enum FilterSign
{
	/// <summary>
	/// As with FilterTagSign, no = 0 is what an uninitialised FilterSign holds.
	/// </summary>
	no,eq,gt,lt
}
////////////////////////////////////////
//	ファイルフィルターインターフェイス
////////////////////////////////////////
public interface IACFileCond{
	/// <summary>
	/// Takes a single ACFile and returns a bool, so implementations can be used directly as a
	/// per-file filter predicate.
	/// </summary>
	bool IsMatching(ACFile acFile);
}
////////////////////////////////////////
//	サムネイル一覧ビュー用インターフェイス
////////////////////////////////////////
interface IACView: IDisposable
{
	/// <summary>
	/// IACView has no access modifier, so it is internal to this assembly, unlike the public
	/// interfaces around it. Because it extends IDisposable, every implementation must also supply
	/// Dispose.
	/// </summary>
	bool Active{ get; }
	int Count{ get; set;}
	int MaxDisplayCount{ get;}
	int CurrentIndex{ get; set;}
	int FirstDisplayIndex{ get; set;}
	int LastDisplayIndex{ get;}
	int SelectedCount{ get;}
	/// <summary>
	/// Exposed as an int array with a setter, so the selection is read and replaced as a whole set
	/// of indices.
	/// </summary>
	int[] SelectedIndex{ get; set;}
	int FirstSelectedIndex{ get;}
	int LastSelectedIndex{ get;}
	int SelectUpperLimit{ get; set;}
	System.Windows.Forms.ContextMenuStrip SpaceContextMenuStrip{ get; set;}
	System.Windows.Forms.ContextMenuStrip FileContextMenuStrip{ get; set;}
	/// <summary>
	/// Takes the image size together with the item count and the starting current and first visible
	/// indices.
	/// </summary>
	void Activate(System.Drawing.Size imageSize, int count, int curentIndex, int firstDisplayIndex);
	void Inactivate();
	void Invalidate();
	void Invalidate(int index);
	void EnsureVisible(int index);
	void SelectAll();
	void SelectReset();
	bool IsDisplay(int index);
	void DrawDragIcomBmp(string text, bool dragok);

	// 公開イベント
	event ACViewDragAndDropEventHandler DragStart;
	/// <summary>
	/// These three events use the standard WinForms DragEventHandler, while DragStart uses the
	/// program's own ACViewDragAndDropEventHandler.
	/// </summary>
	event System.Windows.Forms.DragEventHandler DragEnter;
	event System.Windows.Forms.DragEventHandler DragOver;
	event System.Windows.Forms.DragEventHandler DragDrop;
	event EventHandler Painted;
	event EventHandler CurrentIndexChange;
	event ACViewEventHandler ImageClick;
	event ACViewEventHandler ImageDoubleClick;
}
////////////////////////////////////////
//	圧縮ファイル操作インターフェイス
////////////////////////////////////////
public interface IArchiver{
	/// <summary>
	/// Returns the extracted entries as FileInfo objects for one ACFile. DeleteFiles takes no
	/// arguments, so it acts on whatever the implementation itself holds.
	/// </summary>
	IEnumerable<System.IO.FileInfo> Extract(ACFile acFile);
	void DeleteFiles();
	string FolderName{ get;}
}
////////////////////////////////////////
//	フォルダーツリー用ノードインターフェイス
////////////////////////////////////////
public interface IFolderNodeAccesor {
	/// <summary>
	/// FileCount and TotalFileCount are separate members. GetSubNodeAccesors returns the same
	/// interface type, so a caller can walk the folder tree recursively.
	/// </summary>
	int FileCount{ get; }
	int TotalFileCount{ get; }
	string FolderPath{ get; }
	IEnumerable<IFolderNodeAccesor> GetSubNodeAccesors();
}
////////////////////////////////////////
//	フォルダー用サブインターフェイス
////////////////////////////////////////
public interface INodeCountTextProvider{
	string GetNodeCountText();
}
////////////////////////////////////////
//	お気に入りツリー用ノードインターフェイス
////////////////////////////////////////
public interface IOptNodeAccesor {
	int FileCount{ get; }
	/// <summary>
	/// Type is the Category type nested inside OptFiles.
	/// </summary>
	OptFiles.Category Type{ get; }
	long Identifier{ get; }
	string Memo{ get; }
	ObserveInfo ObserveInfo{ get; }
}
////////////////////////////////////////
// マルチメディアプレイヤーインターフェース
////////////////////////////////////////
public interface IPlayer {
	IntPtr Handle{ get; }
	bool Visible{ get; set; }
	int StretchToFit{ get; set; }	
	bool Mute{ get; set; }
	int Volume{ get; set; }
	double CurrentPosition{ get; set; }
	double MovieLength{ get; }
	bool CanGetMovieLength{ get; }
	bool CanSeek{ get; }
	void LoadFile(string filePath);
	void Play(int volume);
	/// <summary>
	/// Play has two overloads; the other one takes a volume argument.
	/// </summary>
	void Play();
	void Ready();
	void Pause();
	void Stop();
	void RemoveFile();
	event EventHandler NotifyCompleted;
}
////////////////////////////////////////
//	動画用インターフェイス
////////////////////////////////////////
public interface IPreview {
	event EventHandler MouseEnter;
	event EventHandler MouseLeave;
	event System.Windows.Forms.MouseEventHandler FileMouseMove;
	event EventHandler NotifyNextSlideShow;
	/// <summary>
	/// LoadFile receives two ACFile arguments at once.
	/// </summary>
	void LoadFile(ACFile acFile1, ACFile acFile2);
	void RemoveFile();
	int StretchToFit{ get; set;}
	bool EnabledSlideShow{ get; set;}
	bool IsThumbPreview{ get; set;}
	System.Drawing.Bitmap GetCurrentBitmap();
}
////////////////////////////////////////
//	絞り込み結果タブ用プロパティ
////////////////////////////////////////
public interface ISearchFilesAccesor {
	int FileCount{ get;}
	long Identifier{ get; }
	string Memo{ get; }
	ACFileFilterCond Cond{ get; }
}
////////////////////////////////////////
//	タグ検索リスト用インターフェイス
////////////////////////////////////////
public interface ISearchTagExpr {
	/// <summary>
	/// ISearchTagExpr redeclares ToString, but every class already inherits a public
	/// object.ToString, so that member is satisfied without any extra code.
	/// </summary>
	bool IsMatch(ACFile acFile);
	ACFileList GetACFileList();
	string ToString();
}
////////////////////////////////////////
//	タグーツリー用ノードインターフェイス
////////////////////////////////////////
public interface ITagNodeAccesor {
	int FileCount{ get; }
	int TotalFileCount{ get; }
	string TagName{ get; }
	string[] TagArray{ get; }
	/// <summary>
	/// Like the folder node interface, this returns child nodes of its own type, so the tag tree
	/// can be walked recursively.
	/// </summary>
	IEnumerable<ITagNodeAccesor> GetSubNodeAccesors();
}
////////////////////////////////////////
//	ビットマップ用
////////////////////////////////////////
public interface IThumbBmp{
	ACFile ACFile{ get; }
	int SeqNo{ get; }
	ThumbType Type{ get; }
	System.Drawing.Bitmap Bmp{ get; }
	/// <summary>
	/// Close is the only method; the other members are read-only properties.
	/// </summary>
	void Close();
}
}
