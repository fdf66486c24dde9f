/*
 * Serializable record types that hold file, thumbnail and event data in older save formats, so
 * that stored binary data can be read back into objects during migration. The file-info classes
 * and the list classes only hold fields. The only logic is OptimaizeTreeTagNo, which walks every
 * event proxy and parses its slash-separated subPath into integers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace OldAssistCollector
{
	/// <summary>
	/// サムネイルへのパスを保存するリスト
	/// </summary>
	[Serializable]
	public class OldThumbnailPathList : List<string>
	{
		/// <summary>
		/// Starts at -1 and has no setter in this class, so a deserialized instance carries
		/// whatever value was stored.
		/// </summary>
		private int _CacheIndex = -1;
		public int CacheIndex { get { return _CacheIndex; } }
	}

	/// <summary>
	/// MediaCollector Version 1.0.0.0の保存形式でファイル情報を保持するクラス。
	/// </summary>
	[Serializable]
	public class OldAnotherFileInfo
	{
		public string path = null;
		public string name = null;	// C:\Music\abc.mp3 に対して、nameは abc.mp3 になる
		public int size = 0;
		public int duration = 0;
		public string nickName = null;
		public List<int> tagIds = null;
		public DateTime lastModifyDate = new DateTime();
		public int thumbnailNo = -1;	// 画像への参照番号
	}

	/// <summary>
	///  AnotherFileInfoに対応するオブジェクトをリストで持つクラス。
	/// </summary>
	[Serializable]
	public class OldAnotherFileInfoList : List<OldAnotherFileInfo>
	{
	}

	/// <summary>
	/// MediaCollector Version 1.0.0.1の保存形式でファイル情報を保持するクラス。
	/// AnotherFileInfoと対応する。
	/// </summary>
	[Serializable]
	public class OldOneFileInfo
	{
		public string path = null;
		public Int64 size = 0;
		public Int64 duration = 0;
		public string nickName = null;
		public List<OldTreeTagInfo> tags = null;
		public DateTime lastModifyDate = new DateTime();
		public int thumbnail = -1;	// 画像への参照番号
		public int thumbWidth = 0;
		public int thumbHeight = 0;
	}

	/// <summary>
	///  OneFileInfoに対応するオブジェクトをリストで持つクラス。
	/// </summary>
	[Serializable]
	public class OldOneFileInfoList : List<OldOneFileInfo>
	{
	}

	/// <summary>
	/// イベントの代理を記録する
	/// </summary>
	[Serializable]
	public class OldFileEventProxy
	{
		public int eventNo = 0;

		public string path = null;
		public Int64 size = 0;
		public DateTime createDate = new DateTime();
		public DateTime lastWriteDate = new DateTime();

		public string subPath = null;

		public int thumbnailNo = -1;
		public int imageWidth = 0;
		public int imageHeight = 0;
	}

	[Serializable]
	public class OldFileEventProxyList : List<OldFileEventProxy>
	{
		private int _CacheIndex = -1;

		public int CacheIndex
		{
			get { return _CacheIndex; }
		}

		/// <summary>
		/// Every proxy needs a non-null subPath made of integers joined by '/'. For "3/12/7" the
		/// loop parses 3, 12 and 7 into aryNo. A null subPath, a segment such as "a", or an empty
		/// segment from "3//7" makes Split or int.Parse throw, which stops the whole walk.
		/// </summary>
		public void OptimaizeTreeTagNo()
		{
			foreach (OldFileEventProxy curProxy in this)
			{
				var ary = curProxy.subPath.Split('/');
				int [] aryNo = new int[ary.Length];

				for(int i=0; i<ary.Length; i++)
				{
					aryNo[i] = int.Parse(ary[i]);
				}
			}
		}
	}
}
