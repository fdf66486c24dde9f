/*
 * Handles GIF files for the collector: it accepts files by extension, picks a preview control
 * depending on whether the image animates, and records pixel size and an animation flag as extra
 * info. CreatePreview and CanTileDisplay read the animation flag from the stored GifExInfo once
 * IsDone(1u) holds, gleaning it first if IsDone(8u) does not; otherwise they open the bitmap
 * directly. GifExInfo holds that info and converts it to and from a versioned, length-prefixed
 * byte layout.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.IO;
using System.Runtime.Serialization;
using System.Drawing.Imaging;
using System.Drawing;

namespace AssistCollector
{
	[DataContract]
	public class ACFileGif: ACFile
	{
		/// <summary>
		/// 拡張子からのファイルチェック
		/// </summary>
		/// <param name="fullPath"></param>
		/// <param name="lowerExtension"></param>
		/// <returns></returns>
		public static bool IsSupported(string fullPath, string lowerExtension)
		{
			// The extension must already be lower-cased and include the dot; fullPath is not used.
			if( ".gif" == lowerExtension ) {
				return true;
			}

			return false;
		}

		/// <summary>
		/// The 4 passed to the base matches the Type value GifExInfo writes and LoadByteData
		/// requires.
		/// </summary>
		public ACFileGif(string fullPath, long size) : base(fullPath,size,4) {
		}

		public override IPreview CreatePreview(IPreview oldPreview) {
			bool canAnimate = false;
			// Before IsDone(1u) holds, the file is opened directly; any load failure is swallowed
			// and leaves canAnimate false, so an unreadable file gets an ImagePanel.
			if( !IsDone(1u) ) {
				try {
					using( System.Drawing.Bitmap img = new System.Drawing.Bitmap(FullPath) ) {
						canAnimate = ImageAnimator.CanAnimate(img);
					}
				}
				catch {
				}
			}
			else {
				// Extra info is gleaned on demand so the cast below reads filled-in values rather
				// than the constructor defaults.
				if( !IsDone(8u) ) {
					GleanExInfo();
				}
				GifExInfo imgInfo = (GifExInfo)GetExInfo();
				canAnimate = imgInfo.CanAnimate;
			}

			if( canAnimate ) {
				// Returning null tells the caller to keep its current preview; a GifPlayer
				// subclass also counts as a match here.
				if( oldPreview is GifPlayer ) {
					return null;
				}
				return new GifPlayer();
			}
			else {
				// Unlike the GifPlayer test this compares exact types, so a subclass of ImagePanel
				// is replaced by a new ImagePanel.
				if( oldPreview != null && oldPreview.GetType() == typeof(ImagePanel) ) {
					return null;
				}
				return new ImagePanel();
			}
		}

		/// <summary>
		/// ポップアップでファイルの内容を表示（Tile表示を行なうかのチェック）
		/// </summary>
		public override bool CanTileDisplay {
			get {
				bool canAnimate = false;
				if( !IsDone(1u) ) {
					try {
						using( System.Drawing.Bitmap img = new System.Drawing.Bitmap(FullPath) ) {
							canAnimate = ImageAnimator.CanAnimate(img);
						}
					}
					catch {
					}
				}
				else {
					if( !IsDone(8u) ) {
						GleanExInfo();
					}
					GifExInfo imgInfo = (GifExInfo)GetExInfo();
					canAnimate = imgInfo.CanAnimate;
				}

				// Uses the same lookup as CreatePreview; animated GIFs go to the player rather
				// than a tile, so the result is the inverse of the flag.
				return !canAnimate;
			}
		}


		/// <summary>
		/// 追加情報取得
		/// </summary>
		/// <returns></returns>
		protected override bool gleanExInfo(ACFileExInfo exInfo) {
			GifExInfo ex = (GifExInfo)exInfo;

			// Load errors are not caught here and reach the caller. A 640 by 480 image stores
			// PixelCount as "640x480".
			using( System.Drawing.Bitmap img = new System.Drawing.Bitmap(FullPath) ) {
				ex.PixelCount = img.Width + "x" + img.Height;
				ex.CanAnimate = System.Drawing.ImageAnimator.CanAnimate(img);
			}
			return true;
		}


		/// <summary>
		/// 画像毎の特徴取得（ImgDB.ImgData.Analyze用）
		/// </summary>
		/// <returns>null:取得失敗</returns>
		protected override SimilarInfo analyzeImage() {
			SimilarInfo sInfo = new SimilarInfo();

			using( System.Drawing.Bitmap img = new System.Drawing.Bitmap(FullPath) ) {
				sInfo.ImgData.Analyze(img);
			}
			return sInfo;
		}

		public override bool CanSimilarCheck() {
			return true;
		}

		/// <summary>
		/// 追加情報取得
		/// </summary>
		/// <param name="itemName">返値：項目名</param>
		/// <param name="itemValue">返値：値</param>
		/// <returns></returns>
		public override bool GetExInfoItem(ACFileExInfo exInfo, int index, out string itemName, out string itemValue) {
			itemName = "";
			itemValue = "";
			GifExInfo info = (GifExInfo)exInfo;

			// Index 0 gives the pixel size and 1 the animation flag as one of two messages; any
			// other index returns false with empty outputs.
			switch( index ) {
			case 0:
				itemName  = ResMgr.Msgs.M00532;
				itemValue = info.PixelCount;
				return true;
			case 1:
				itemName = ResMgr.Msgs.M00538;
				itemValue = info.CanAnimate ? ResMgr.Msgs.M00539 : ResMgr.Msgs.M0053A;
				return true;
			}
			return false;
		}
	}

		/// <summary>
	/// 追加情報クラス
	/// </summary>
	public class GifExInfo : ACFileExInfo
	{
		/// <summary>
		/// Written as the second byte of GetByteData; LoadByteData accepts only version 0.
		/// </summary>
		public const byte CurrentVersion = 0;		//バイナリデータ用のバージョン

		public override string PixelCount {
			get;
			set;
		}

		public override bool CanAnimate {
			get;
			set;
		}

		public GifExInfo()
		{
			Type = 4;
			Version = CurrentVersion;
			Tags = "";
			PixelCount = "";
		}

		/// <summary>
		/// バイナリデータ化
		/// </summary>
		/// <returns></returns>
		public override byte[] GetByteData()
		{
			// Layout: type byte, version byte, then three fields, each a 4-byte length in
			// BitConverter's machine byte order followed by UTF-16LE text. Empty Tags, "640x480"
			// and CanAnimate true give 2 + (4+0) + (4+14) + (4+8) = 36 bytes.
			byte[] tagsBuf = Encoding.Unicode.GetBytes(Tags);
			byte[] lenTagBuf = BitConverter.GetBytes(tagsBuf.Length);
			byte[] pixelBuf = Encoding.Unicode.GetBytes(PixelCount);
			byte[] lenPixelBuf = BitConverter.GetBytes(pixelBuf.Length);
			// The flag is stored as its ToString text, "True" or "False", which Convert.ToBoolean
			// parses on load.
			byte[] animBuf = Encoding.Unicode.GetBytes(CanAnimate.ToString());
			byte[] lenAnimBuf = BitConverter.GetBytes(animBuf.Length);

			byte[] buf = new byte[1 + 1 + lenTagBuf.Length + tagsBuf.Length + lenPixelBuf.Length + pixelBuf.Length + lenAnimBuf.Length + animBuf.Length];
			buf[0] = Type;
			buf[1] = Version;

			int idx = 2;
			lenTagBuf.CopyTo(buf, idx);
			idx += lenTagBuf.Length;

			tagsBuf.CopyTo(buf, idx);
			idx += tagsBuf.Length;

			lenPixelBuf.CopyTo(buf, idx);
			idx += lenPixelBuf.Length;

			pixelBuf.CopyTo(buf, idx);
			idx += pixelBuf.Length;

			lenAnimBuf.CopyTo(buf, idx);
			idx += lenAnimBuf.Length;

			animBuf.CopyTo(buf, idx);

			return buf;
		}

		/// <summary>
		/// バイナリデータから追加情報を保持
		/// </summary>
		/// <param name="buffer"></param>
		public override void LoadByteData(byte[] buffer) {
			// The header is assigned before validation, so after a throw this object keeps the
			// rejected values.
			Type = buffer[0];
			Version = buffer[1];
			if( Type != 4 ) {
				throw new InvalidDataException("Type=0x" + Type.ToString("x"));
			}

			if( Version == 0 ) {
				int idx = 2;
				// Each length counts bytes, not characters; a truncated buffer makes these reads
				// throw.
				int len = BitConverter.ToInt32(buffer, idx);
				idx += 4;
				Tags = Encoding.Unicode.GetString(buffer, idx, len);
				idx += len;

				len = BitConverter.ToInt32(buffer, idx);
				idx += 4;
				PixelCount = Encoding.Unicode.GetString(buffer, idx, len);
				idx += len;

				len = BitConverter.ToInt32(buffer, idx);
				idx += 4;
				CanAnimate = Convert.ToBoolean(Encoding.Unicode.GetString(buffer, idx, len));
			}
			else {
				throw new InvalidDataException("Version=0x" + Version.ToString("x"));
			}
		}
	}
}
