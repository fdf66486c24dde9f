/*
 * Holds the numeric codes for file kinds, the bit flags for an ACFile's status, and
 * FileChangeDesc, which records a pending change to a file's attributes. Each FileChangeDesc
 * property setter stores its value and ORs the matching Item bit into changedItem.
 * GetActualFileCmd, CreateUndoContens and ToString act only on attributes whose bit is set.
 * CreateUndoContens produces a second FileChangeDesc with the same bits, filled from the ACFile's
 * current values, so it describes the way back.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace AssistCollector
{
	#region ACFileTypes
	/// <summary>
	/// ファイルのタイプ一覧
	/// </summary>
	public class ACFileTypes
	{
		/// <summary>
		/// Byte codes for file kinds, each a distinct value from 0x00 to 0x0A.
		/// </summary>
		public const byte Unknown = 0x00;
		public const byte BasicImage = 0x01;
		public const byte Compress = 0x02;
		public const byte Video = 0x03;
		public const byte Gif = 0x04;
		public const byte DVDVideo = 0x05;
		public const byte Zip = 0x06;
		public const byte Susie = 0x07;
		public const byte SusieArc = 0x08;
		public const byte Swf = 0x09;
		public const byte Pdf = 0x0A;
	}
	#endregion

	#region ACFileStatus
	/// <summary>
	/// ACFileインスタンスのステータスです
	/// </summary>
	public class ACFileStatus
	{
		/// <summary>下位16bitはファイルの情報を保存するために使用されます。</summary>
		/// <summary>なし</summary>
		public const uint None      = 0x00000000;
		/// <summary>最小限</summary>
		public const uint Init      = 0x00000001;
		/// <summary>Crc32計算済</summary>
		public const uint Crc32     = 0x00000002;
		/// <summary>サムネイル有</summary>
		public const uint Thumb     = 0x00000004;
		/// <summary>拡張情報設定済み</summary>
		public const uint ExInfo    = 0x00000008;	// zipファイルは例外
		/// <summary>類似ファイル検索済み</summary>
		public const uint Similar   = 0x00000010;
		/// <summary>CD/DVDイメージ</summary>
		public const uint CdDvd     = 0x00000100;	// CD-RAW, DVD-RAM, DVD-video...
		/// <summary>サムネイル保存済み</summary>
		public const uint IsThumbOriginal  = 0x00000020;
		/// <summary>サムネイルを作れないファイル</summary>
		public const uint NotThumbOriginal = 0x00000040;
		/// <summary>ポータブルデバイス上のファイル</summary>
		public const uint IsPortableDevice = 0x00000200;
		/// <summary>
		/// Alias of CdDvd, so testing IsDisk tests the same bit; IsPageCountSet below likewise
		/// shares the ExInfo bit.
		/// </summary>
		public const uint IsDisk           = CdDvd;
		public const uint IsPageCountSet   = ExInfo;
		/// <summary>イメージファイルはニ進化して保存されます。</summary>
		public const uint SaveMask  = 0x0000FFFF;

		/// <summary>サムネイルを始めとする、上位16bit操作時に使用されます。</summary>
		/// <summary>サムネイル作成エラー</summary>
		public const uint ThumbErr   = 0x80000000;
		/// <summary>サムネイル作成済み状態</summary>
		public const uint Playing    = 0x40000000;	// サムネイルの再生中
		/// <summary>サムネイル再生中で編集</summary>
		public const uint Editing    = 0x20000000;
		/// <summary>サムネイル再生中で削除</summary>
		public const uint Delete     = 0x10000000;
		/// <summary>ファイル消失</summary>
		public const uint NotFound   = 0x08000000;
		/// <summary>途中経過状態</summary>
		public const uint Interim    = 0x04000000;
		/// <summary>拡張情報設定できず</summary>
		public const uint ExInfoErr  = 0x02000000;
		/// <summary>類似ファイル検索エラー</summary>
		public const uint SimilarErr = 0x01000000;
		/// <summary>サムネイルファイル無し</summary>
		public const uint ThumbNotFound = 0x00800000;
		/// <summary>登録解除済み</summary>
		public const uint Retirement = 0x00400000;
	}
	#endregion

	#region ファイル情報を変更するための構造
	/// <summary>
	/// ファイルの情報に変化があった時に使用します。
	/// </summary>
	public class FileChangeDesc
	{
		#region 内部クラス
		/// <summary>
		/// 操作対象の属性を制御します。
		/// </summary>
		public class Item
		{
			/// <summary>
			/// Each flag is a separate bit, so several can be combined in changedItem and tested
			/// together with IsChanged.
			/// </summary>
			public const uint None = 0x00000000;
			public const uint FullPath = 0x00000001;
			public const uint FolderPath = 0x00000002;
			public const uint Size = 0x00000004;
			public const uint Crc32 = 0x00000008;
			public const uint CreationDate = 0x00000010;
			public const uint RegistrationDate = 0x00000020;
			public const uint Tags = 0x00000040;
			public const uint AddTags = 0x00000080;
			public const uint DelTags = 0x00000100;
			public const uint ChgTag = 0x00000200;
		}
		#endregion

		#region 内部変数
		/// <summary>
		/// Only ever gains bits: setters OR into it and nothing clears it after the constructor.
		/// </summary>
		private uint	changedItem;		// 更新属性情報
		private string	fullPath;			// ファイルのフルパス
		private string	folderPath;			// ファイルが存在するフォルダのフォルダパス
		private long	size;				// ファイルのファイルサイズ
		private long	crc32;				// ファイルのCRC32
		private DateTime creationDate;		// ファイルの作成日時
		private DateTime registrationDate;	// ファイルの登録日時
		/// <summary>
		/// One array backs TagLines, AddTagLines, DelTagLines and SetChangeTag. Each setter
		/// overwrites it while ORing a different flag, so the array holds whatever was set last.
		/// </summary>
		private string[] tagLines;			// 全タグ配列、追加タグ配列、削除タグ配列、置換タグ配列（変更前）
		#endregion

		#region プロパティ
		/// <summary>ファイルのフルパス</summary>
		public string FullPath
		{
			get { return fullPath; }
			set
			{
				this.fullPath = value;
				// The bit is set on every assignment, even one that stores the value already held.
				this.changedItem |= Item.FullPath;
			}
		}
		/// <summary>ファイルが存在するフルパス</summary>
		public string FolderPath
		{
			get { return folderPath; }
			set
			{
				this.folderPath = value;
				this.changedItem |= Item.FolderPath;
			}
		}
		/// <summary>ファイルのファイルサイズ</summary>
		public long Size
		{
			get { return size; }
			set
			{
				this.size = value;
				this.changedItem |= Item.Size;
			}
		}
		/// <summary>ファイルのCRC32</summary>
		public long Crc32
		{
			get { return crc32; }
			set
			{
				this.crc32 = value;
				this.changedItem |= Item.Crc32;
			}
		}
		/// <summary>ファイルの作成日時</summary>
		public DateTime CreationDate
		{
			get { return creationDate; }
			set
			{
				this.creationDate = value;
				this.changedItem |= Item.CreationDate;
			}
		}
		/// <summary>ファイルの登録日時</summary>
		public DateTime RegistrationDate
		{
			get { return registrationDate; }
			set
			{
				this.registrationDate = value;
				this.changedItem |= Item.RegistrationDate;
			}
		}
		/// <summary>すべてのタグ情報</summary>
		public string[] TagLines
		{
			get { return tagLines; }
			set
			{
				this.tagLines = value;
				this.changedItem |= Item.Tags;
			}
		}
		/// <summary>追加するタグ情報</summary>
		public string[] AddTagLines
		{
			get { return tagLines; }
			set
			{
				this.tagLines = value;
				this.changedItem |= Item.AddTags;
			}
		}
		/// <summary>削除するタグ情報</summary>
		public string[] DelTagLines
		{
			get { return tagLines; }
			set
			{
				this.tagLines = value;
				this.changedItem |= Item.DelTags;
			}
		}
		/// <summary>置き換え前のタグ情報</summary>
		public string ChangeOldTag
		{
			// Index 0 is the old tag only after SetChangeTag, which stores the pair as { oldTag,
			// newTag }.
			get { return tagLines[0]; }
		}
		/// <summary>置き換え後のタグ情報</summary>
		public string ChangeNewTag
		{
			get { return tagLines[1]; }
		}
		/// <summary>タグ名の変換を表す情報</summary>
		public void SetChangeTag(string oldTag, string newTag)
		{
			this.changedItem |= Item.ChgTag;
			this.tagLines = new string[]{ oldTag, newTag };
		}
		#endregion

		#region メソッド
		/// <summary>
		/// オブジェクトを初期化します。
		/// </summary>
		public FileChangeDesc()
		{
			// With no bits set, IsChanged returns false for every non-zero item until a setter
			// runs.
			this.changedItem = Item.None;
		}

		/// <summary>
		/// ファイルの情報をrecordFormatの値に従って置き換えます
		/// </summary>
		/// <param name="filePath">対象ファイルのパス</param>
		/// <returns>ファイル操作を行うコマンド一覧</returns>
		public System.Collections.Generic.IEnumerable<Cmd> GetActualFileCmd(string filePath)
		{
			// As an iterator this runs lazily: the File.Exists checks happen while the caller
			// enumerates, and no command is produced before then.
			string targetPath = filePath;
			if(this.IsChanged(FileChangeDesc.Item.FullPath) && System.IO.File.Exists(filePath))
			{
				// The creation date command below must target the moved location, not the original
				// path.
				targetPath = fullPath;
				yield return new MoveFileCmd(filePath, fullPath);
			}
			if(this.IsChanged(FileChangeDesc.Item.FolderPath) && System.IO.File.Exists(filePath))
			{
				// Keeps the file name and swaps the folder, e.g. filePath C:\a\x.jpg with
				// folderPath D:\b gives D:\b\x.jpg.
				targetPath = folderPath + @"\" + System.IO.Path.GetFileName(filePath);
				yield return new MoveFileCmd(filePath, targetPath);
			}
			// Either path existing is enough, so the date command is still yielded when the file
			// is already at targetPath.
			if(this.IsChanged(FileChangeDesc.Item.CreationDate) && (System.IO.File.Exists(filePath) || System.IO.File.Exists(targetPath)))
			{
				yield return new ChangeFileCreationDateCmd(targetPath, this.creationDate);
			}
		}

		/// <summary>
		/// Builds the reverse change: for each bit set here, the same bit is set on the result with
		/// the value acFile holds now, so applying the result restores the earlier state.
		/// </summary>
		public FileChangeDesc CreateUndoContens(ACFile acFile)
		{
			FileChangeDesc retFileInfo = new FileChangeDesc();
			ACFileComInfo comInfo = null;
			ACFileExInfo exInfo = null;

			if(this.IsChanged(Item.FullPath))
			{
				retFileInfo.FullPath = acFile.FullPath;
			}
			if(this.IsChanged(Item.FolderPath))
			{
				retFileInfo.FolderPath = System.IO.Path.GetDirectoryName(acFile.FullPath);
			}
			if(this.IsChanged(Item.Size))
			{
				retFileInfo.Size = acFile.Size;
			}
			if(this.IsChanged(Item.Crc32))
			{
				if(comInfo == null)
				{
					// comInfo is fetched once and shared by the CRC32, creation date and
					// registration date branches.
					comInfo = acFile.GetComInfo();//この時点でファイル取得
				}
				retFileInfo.Crc32 = comInfo.Crc32;
			}
			if(this.IsChanged(Item.CreationDate))
			{
				if(comInfo == null)
				{
					comInfo = acFile.GetComInfo();//この時点でファイル取得
				}
				retFileInfo.CreationDate = comInfo.CreationDate;
			}
			if(this.IsChanged(Item.RegistrationDate))
			{
				if(comInfo == null)
				{
					comInfo = acFile.GetComInfo();//この時点でファイル取得
				}
				retFileInfo.RegistrationDate = comInfo.RegistrationDate;
			}
			// Any tag operation is undone by setting the full current tag list through TagLines,
			// not by reversing the add, delete or rename itself.
			if(this.IsChanged(Item.Tags) ||
				this.IsChanged(Item.AddTags) ||
				this.IsChanged(Item.DelTags) ||
				this.IsChanged(Item.ChgTag))
			{
				if(exInfo == null)
				{
					exInfo = acFile.GetExInfo();//この時点でファイル取得
				}
				retFileInfo.TagLines = exInfo.TagLines;
			}
			return retFileInfo;
		}

		/// <summary>
		/// Itemで定義した属性に変化があったかどうかを調査します。
		/// </summary>
		/// <param name="item">属性</param>
		/// <returns>判定結果</returns>
		public bool IsChanged(uint item)
		{
			// Every bit of item must be set. With changedItem = FullPath|Size (0x5),
			// IsChanged(Size) gives 0x4 == 0x4, true, while IsChanged(FullPath|Crc32) gives 0x1 !=
			// 0x9, false.
			return ((this.changedItem & item) == item);
		}

		public string ToString()
		{
			System.Text.StringBuilder tmpMsg = new System.Text.StringBuilder();
			// Empty before the first part so the text does not start with a separator; each later
			// part is preceded by a comma and space.
			string delim = "";
			if(this.IsChanged(Item.FullPath))
			{
				tmpMsg.Append(ResMgr.Msgs.M00526 + this.fullPath);
				delim = ", ";
			}
			if(this.IsChanged(Item.FolderPath))
			{
				tmpMsg.Append(delim + ResMgr.Msgs.M00527 + this.folderPath);
				delim = ", ";
			}
			if(this.IsChanged(Item.Size))
			{
				tmpMsg.Append(delim + ResMgr.Msgs.M00528 + this.size);
				delim = ", ";
			}
			if(this.IsChanged(Item.Crc32))
			{
				tmpMsg.Append(delim + "CRC32=" + this.crc32);
				delim = ", ";
			}
			if(this.IsChanged(Item.CreationDate))
			{
				tmpMsg.Append(delim + ResMgr.Msgs.M00529 + this.creationDate.ToString("F"));
				delim = ", ";
			}
			if(this.IsChanged(Item.RegistrationDate))
			{
				tmpMsg.Append(delim + ResMgr.Msgs.M0052A + this.registrationDate.ToString("F"));
				delim = ", ";
			}

			// Only one tag entry is written, chosen in the order Tags, AddTags, DelTags, ChgTag;
			// for ChgTag the shared array joins as old,new.
			if(this.IsChanged(Item.Tags))
			{
				tmpMsg.Append(delim + ResMgr.Msgs.M0052B + string.Join(",", this.tagLines));
			}
			else if(this.IsChanged(Item.AddTags))
			{
				tmpMsg.Append(delim + ResMgr.Msgs.M0052C + string.Join(",", this.tagLines));
			}
			else if(this.IsChanged(Item.DelTags))
			{
				tmpMsg.Append(delim + ResMgr.Msgs.M0052D + string.Join(",", this.tagLines));
			}
			else if(this.IsChanged(Item.ChgTag))
			{
				tmpMsg.Append(delim + ResMgr.Msgs.M0052F + string.Join(",", this.tagLines));
			}

			return tmpMsg.ToString();
		}
		#endregion
	}
	#endregion
}
