/*
 * Picks the ACFile subclass for a path and builds it through one shared factory object. Create
 * first tries the path's own extension. If nothing matches and the file exists, it tries the
 * extension FormatInfoList gives for the file. Otherwise it falls back to ACFileEtc, so it never
 * returns null. The private create tests the types in a fixed order, and the first whose
 * IsSupported accepts wins; the Susie and SArc checks are reached only for an existing, non-empty
 * file when checkSPI is true.
 */
using System;
using System.IO;
using System.Drawing.Imaging;

namespace AssistCollector
{
	/// <summary>
	/// ACFile生成を一手に引き受けるクラスです。
	/// Singletonパターンで実装されています
	/// </summary>
	public class ACFileFactory
	{
		#region 内部変数
		/// <summary>
		/// Created on the first GetInstance call and returned by every later call.
		/// </summary>
		private static ACFileFactory instatnce;
		#endregion

		#region メソッド
		/// <summary>コンストラクタ</summary>
		private ACFileFactory()
		{
		}
		/// <summary>唯一のクラスインスタンスのみ作成</summary>        
		/// <returns>インスタンス</returns>        
		public static ACFileFactory GetInstance()
		{
			if (instatnce == null)
			{
				instatnce = new ACFileFactory();
			}
			return instatnce;
		}
		#endregion

		#region メソッド
		/// <summary>
		/// ACFileインスタンスを生成します。ファイルの拡張子は正しく無くてもかまいません。
		/// </summary>
		/// <param name="fullPath">ファイルのフルパス</param>
		/// <param name="size">ファイルサイズ</param>
		/// <param name="checkSPI">spiによる判定を実行するか否か？</param>
		/// <returns>作成したインスタンス</returns>
		public ACFile Create(string fullPath, long size, bool checkSPI = true)
		{
			string fileExtension = Path.GetExtension(fullPath);
			ACFile acFile = create(fullPath, size, fileExtension, checkSPI);
			if(acFile == null)
			{
				if(File.Exists(fullPath))
				{
					// A dot is prepended so the value has the same form as Path.GetExtension
					// output for the second create call.
					fileExtension = "." + FormatInfoList.GetInstance().GetExtension(fullPath);
					acFile = create(fullPath, size, fileExtension, checkSPI);
				}
				if(acFile == null)
				{
					acFile = new ACFileEtc(fullPath, size);
				}
			}
			return acFile;
		}
		private ACFile create(string fullPath, long size, string extension, bool checkSPI)
		{
			// IsSupported always receives the extension in lower case, e.g. .JPG arrives as .jpg.
			string lowerExt = extension.ToLower();
			if(ACFileImg.IsSupported(fullPath, lowerExt))
			{
				return new ACFileImg(fullPath, size);
			}
			if(ACFileGif.IsSupported(fullPath, lowerExt))
			{
				return new ACFileGif(fullPath, size);
			}
			if(ACFileZip.IsSupported(fullPath, lowerExt))
			{
				return new ACFileZip(fullPath, size);
			}
			if(ACFileSwf.IsSupported(fullPath, lowerExt))
			{
				return new ACFileSwf(fullPath, size);
			}
			if(ACFileVideo.IsSupported(fullPath, lowerExt))
			{
				return new ACFileVideo(fullPath, size);
			}
			if(ACFileComp.IsSupported(fullPath, lowerExt))
			{
				return new ACFileComp(fullPath, size);
			}
			if(ACFileDVD.IsSupported(fullPath, lowerExt))
			{
				return new ACFileDVD(fullPath, size);
			}
			// Returning ACFileEtc here rather than null means Create's second attempt runs only
			// for an existing, non-empty file with checkSPI set that neither Susie nor SArc
			// accepts.
			if(0 == size || ! File.Exists(fullPath) || ! checkSPI)
			{
				return new ACFileEtc(fullPath, size);
			}
			if(ACFileSusie.IsSupported(fullPath, lowerExt))
			{
				return new ACFileSusie(fullPath, size);
			}
			if(ACFileSArc.IsSupported(fullPath, lowerExt))
			{
				return new ACFileSArc(fullPath, size);
			}
			return null;
		}
		#endregion
	}
}
