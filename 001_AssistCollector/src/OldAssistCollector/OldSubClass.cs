/*
 * Holds the classes used to read saved data back in: data-contract file records, tag trees loaded
 * from XML, a line-based file list that is turned into an AssistCollector.OptFiles, and filter
 * classes. OldFilterListDeserializationBinder redirects the type names AssistCollector.Filter and
 * AssistCollector.FilterList to OldFilter and OldFilterList, so serialized filter lists
 * deserialize into the classes here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using ACCom;

namespace OldAssistCollector {
	/// <summary>
	/// The contract name and namespace let DataContractSerializer match serialized ACFileInfo
	/// elements to this class even though the class name differs.
	/// </summary>
	[DataContract(Name="ACFileInfo", Namespace="http://schemas.datacontract.org/2004/07/AssistCollector")]
	[Serializable]
	public class OldACFileInfo : IDisposable {
		public OldACFileInfo() {}

		[DataMember]
		public long crc32 { get; set; }
		[DataMember]
		public DateTime createDate { get; set; }
		[DataMember]
		public int exIdx { get; set; }
		[DataMember]
		public string path { get; set; }
		[DataMember]
		public DateTime regDate { get; set; }
		[DataMember]
		public long size { get; set; }
		[DataMember]
		public string tags { get; set; }
		[DataMember]
		public string thumbnailName { get; set; }

		public void Dispose() { }
	}

	[DataContract(Name="ACFileInfo2", Namespace="http://schemas.datacontract.org/2004/07/AssistCollector")]
	[Serializable]
	public class OldACFileInfo2 : OldACFileInfo {
		public OldACFileInfo2() { }

		/// <summary>
		/// These members are private but marked DataMember, so DataContractSerializer still reads
		/// and writes them.
		/// </summary>
		[DataMember]
		private int iSimDatIndex { get; set; }
		[DataMember]
		private int markColorArgb { get; set; }
	}

	[Serializable]
	public class TagTreeList : List<TagTree> {
		public static TagTreeList ReadList(string filePath) {
			return ComFunc.ReadXML<TagTreeList>(filePath);
		}
	}

	[Serializable]
	public class TagTree {
		public string Name { get; set; }
		public TagNode topNode { get; set; }
		public TagTree(){}
		public TagTree(string name) {
			Name = name;
			topNode = new TagNode(name);
		}

		/// <summary>
		/// Yields the tag path of every node, top first; the top node's own name is never included.
		/// For example, a top node with child A, which has child B, yields [], [A], [A, B].
		/// </summary>
		public IEnumerable<string[]> EnumElement() {
			List<string> tagList = new List<string>();
			foreach (string[] tagArray in topNode.EnumElement(tagList))
				yield return tagArray;
		}
	}

	[Serializable]
	public class TagNodeList : List<TagNode> {
	}

	[Serializable]
	public class TagNode {
		public string Name { get; set; }
		public int FileCount { get; set; }
		public TagNodeList Nodes { get; set; }
		public TagNode() { }
		public TagNode(string name) {
			Name = name;
			FileCount = -1;
			Nodes = new TagNodeList();
		}
		/// <summary>
		/// tagList is shared across the whole recursion: each child's name is added before
		/// descending and removed afterwards, so the list is restored when the loop moves on.
		/// ToArray takes a snapshot, which matters because later steps keep changing the list.
		/// </summary>
		public IEnumerable<string[]> EnumElement(List<string> tagList) {
			string[] array = tagList.ToArray();
			yield return array;

			if (Nodes != null) {
				foreach (TagNode tn in Nodes) {
					tagList.Add(tn.Name);
					foreach (string[] tagArray in tn.EnumElement(tagList))
						yield return tagArray;
					tagList.RemoveAt(tagList.Count - 1);
				}
			}
		}
	}

	public class OldOptFileList : IComparable<OldOptFileList> {
		/// <summary>
		/// The low values are flags, and TypeMask selects the top byte, which holds the list type.
		/// </summary>
		public enum AttrType : uint {
			NoneAttr = 0,							///< なし
			TempAttr = 1,							///< 一時的
			NoAddAttr = 2,							///< 新規追加不可
			TypeMask = 0xFF000000,					///< タイプ部分のマスク
			DvdType = 0x10000000,					///< DVD
			ResultType = 0x20000000,				///< 処理結果
			NormalType = 0x40000000,				///< 通常（仮想リスト）
			SystemType = 0x80000000					///< システム予約
		}

		public DateTime CreateData { get; set; }
		public string CreateDataString {
			get { return CreateData.ToString("yyyyMMddHHmmss"); }
			set { CreateData = DateTime.ParseExact(value, "yyyyMMddHHmmss", null); }
		}
		public string FileName { get { return CreateDataString + ".list"; } }
		public string DatFileName { get { return CreateDataString + ".dat"; } }

		private string name;
		public string Name {
			get { return name; }
			set { name = value; }
		}
		public string Memo { get; set; }
		public AttrType Type { get; set; }
		private int fileNum;
		public int FileNum { get { return fileNum; } }
		public int SeqNo { get; set; }

		private List<OldACFileInfo> acFileInfoList = new List<OldACFileInfo>();
		public List<OldACFileInfo> List { get { return acFileInfoList; } }

		/// <summary>
		/// The first line must equal the file name without its extension, otherwise
		/// ArgumentException is thrown. The next five lines are name, memo, type, file count and
		/// sequence number. Each remaining non-empty line is an entry whose fields are separated by
		/// '?'.
		/// </summary>
		public OldOptFileList(string filePath) {
			using(System.IO.StreamReader sr = new System.IO.StreamReader(filePath)) {
				CreateDataString = sr.ReadLine();
				if (CreateDataString != System.IO.Path.GetFileNameWithoutExtension(filePath))
					throw new ArgumentException();
				name = sr.ReadLine();
				Memo = sr.ReadLine();
				Type = (AttrType)Convert.ToUInt32(sr.ReadLine());
				fileNum = Convert.ToInt32(sr.ReadLine());
				SeqNo = Convert.ToInt32(sr.ReadLine());
				string str;
				while((str = sr.ReadLine()) != null) {
					if (str.Length <= 0)
						continue;
					OldACFileInfo info = new OldACFileInfo();
					// The entry is added before its fields are parsed. If size or date fails to
					// convert, the entry stays in the list with its path set and the fields that
					// were not reached left at their defaults.
					acFileInfoList.Add(info);
					string[] strArray = str.Split(new char[] { '?' });
					info.path = strArray[0];
					if (2 < strArray.Length) {
						try {
							info.size = Convert.ToInt64(strArray[1]);
							info.createDate = new DateTime(Convert.ToInt64(strArray[2]));
						} catch {
							continue;
						}
					} else {
						info.size = -1;
						info.createDate = DateTime.MinValue;
					}
				}
			}
		}

		/// <summary>
		/// Lists with a larger Type come first, so SystemType (0x80000000) sorts ahead of
		/// NormalType (0x40000000). Lists with equal Type are ordered by ascending SeqNo.
		/// </summary>
		public int CompareTo(OldOptFileList other) {
			if (Type != other.Type)
				return (Type < other.Type) ? (1) : (-1);
			return SeqNo - other.SeqNo;
		}

		public AssistCollector.OptFiles CreateOptFiles() {
			AssistCollector.OptFiles.Category category = AssistCollector.OptFiles.Category.User;
			// Only the DvdType bit is tested; every other type becomes a User category.
			if ((Type & AttrType.DvdType) == AttrType.DvdType)
				category = AssistCollector.OptFiles.Category.Dvd;
			return new AssistCollector.OptFiles(name, Memo, category);
		}
	}

	#region 移行（VS2008版のフィルタ形式を読み込む）
	[Serializable]
	public class OldFilter {
		public string name;
		public string file;
		public string ext;
		public int size;
		public AssistCollector.FilterSign sizeSign;
		public DateTime createDate;
		public AssistCollector.FilterSign createDateSign;
		public DateTime regDate;
		public AssistCollector.FilterSign regDateSign;
		public AssistCollector.FilterTagSign tagsSign;
		public string tags;
		public System.Collections.Generic.List<long> IndexList;
	}

	[Serializable]
	public class OldFilterList : List<OldFilter> {
		private DateTime writeTime;
		public DateTime WriteTime { get { return writeTime; } set { writeTime = value; ; } }
	}
	#endregion

	#region AssistCollectorを逆シリアル化するときに使用
	/// <summary>
	/// Only the two listed type names are rewritten; all others are resolved unchanged within the
	/// given assembly.
	/// </summary>
	public class OldFilterListDeserializationBinder : System.Runtime.Serialization.SerializationBinder {
		public override System.Type BindToType(string assemblyName, string typeName) {
			switch (typeName) {
				case "AssistCollector.Filter":
					typeName = "OldAssistCollector.OldFilter";
					break;
				case "AssistCollector.FilterList":
					typeName = "OldAssistCollector.OldFilterList";
					break;
			}
			return Type.GetType(String.Format("{0}, {1}", typeName, assemblyName));
			}
	}
	#endregion
}
