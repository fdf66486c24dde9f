using System;
using System.Collections.Generic;

namespace OldAssistCollector
{
	[Serializable]
	public class OldFilter
	{
		public string name = null;
		public string file = null;
		public string ext = null;
		public long size = 0;
		public int sizeSign = 0;
		public DateTime createDate = new DateTime();
		public int createDateSign = 0;
		public DateTime regDate = new DateTime();
		public int regDateSign = 0;
		public string tags = null;
		public int tagsSign = 0;
	}

	/// <summary>
	/// Filterを登録できるクラス。主に検索に使用する。
	/// </summary>
	[Serializable]
	public class OldFilterList : List<OldFilter>
	{
		/// <summary>
		/// MemberwiseClone copies only this object's fields. The copy shares its internal storage
		/// and its OldFilter objects with the original.
		/// </summary>
		public OldFilterList Clone()
		{
			return (OldFilterList)this.MemberwiseClone();
		}
	}
}
