/*
 * Serializable search-filter records and their list, which OldResMgr.listImport3 reads from stored
 * filter data and turns into search conditions. Clone makes a deep copy by copying every field of
 * each filter into a new object.
 */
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
		/// <summary>
		/// Each *Sign field goes with the value declared just before it, and listImport3 passes
		/// these pairs unchanged to ACFileFilterCond.
		/// </summary>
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
		/// Creates an independent copy. The copy has its own internal storage
		/// and its own copies of the OldFilter objects.
		/// </summary>
		public OldFilterList Clone()
		{
			OldFilterList copy = new OldFilterList();
			foreach (OldFilter f in this)
			{
				copy.Add(CloneFilter(f));
			}
			return copy;
		}

		private static OldFilter CloneFilter(OldFilter f)
		{
			// A null entry stays null in the copy, so the copy keeps the same count and positions.
			if (f == null) return null;
			OldFilter c = new OldFilter();
			// A field-by-field copy is fully independent because string is immutable and DateTime
			// is a value type.
			c.name = f.name;
			c.file = f.file;
			c.ext = f.ext;
			c.size = f.size;
			c.sizeSign = f.sizeSign;
			c.createDate = f.createDate;
			c.createDateSign = f.createDateSign;
			c.regDate = f.regDate;
			c.regDateSign = f.regDateSign;
			c.tags = f.tags;
			c.tagsSign = f.tagsSign;
			return c;
		}
	}
}
