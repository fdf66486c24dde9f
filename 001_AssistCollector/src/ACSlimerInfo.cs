/*
 * Turns rename settings into one FileChangeDesc per file. The name is case-converted, optionally
 * given a sequence number, and set as a new FullPath in the file's own folder.
 */
using System;
using System.Collections.Generic;
using ACCom;

namespace AssistCollector
{
	public class ACSlimerInfo
	{
		public enum ConvCharMethod {
			None = 0,
			Upper,
			Lower
		};

		public ConvCharMethod ConvChar { get; set; }
		public Boolean AddSeqNum { get; set; }
		public int SeqNumLen { get; set; }
		public Boolean ConvHead { get; set; }
		public string ConvHeadString { get; set; }
		#region コンストラクタ
		public ACSlimerInfo()
		{
			this.ConvChar = ConvCharMethod.None;
			this.AddSeqNum = false;
			this.SeqNumLen = 3;
			this.ConvHead = false;
			this.ConvHeadString = "";
		}
		#endregion

		#region メソッド
		public System.Collections.Generic.List<FileChangeDesc> GetFileChangeDesc(ACFile[] acFileArray)
		{
			System.Collections.Generic.List<FileChangeDesc> fileChangeList = new System.Collections.Generic.List<FileChangeDesc>();
			// Takes SeqNumLen zeros from a ten-zero string, so SeqNumLen must be 0 to 10; with the
			// default 3, i = 0 formats as 001.
			string seqFormat = "0000000000".Substring(0, this.SeqNumLen);
			for(int i=0; i< acFileArray.Length; i++)
			{
				string fileName = acFileArray[i].Name;
				if(this.ConvChar == ConvCharMethod.Upper)
				{
					fileName = fileName.ToUpper();
				}
				else if(this.ConvChar == ConvCharMethod.Lower)
				{
					fileName = fileName.ToLower();
				}
				if(this.AddSeqNum)
				{
					if(this.ConvHead)
					{
						// The base name is replaced by ConvHeadString. For example, head pic and
						// the second file x.JPG under Upper give pic002.JPG; the extension keeps
						// the case conversion.
						fileName = ConvHeadString + (i+1).ToString(seqFormat) + System.IO.Path.GetExtension(fileName);
					}
					else
					{
						fileName = System.IO.Path.GetFileNameWithoutExtension(fileName) + (i+1).ToString(seqFormat) + System.IO.Path.GetExtension(fileName);
					}
				}
				FileChangeDesc fileChangeDesc = new FileChangeDesc();
				fileChangeDesc.FullPath = System.IO.Path.GetDirectoryName(acFileArray[i].FullPath) + @"\" + fileName;
				fileChangeList.Add(fileChangeDesc);
			}
			return fileChangeList;
		}
		#endregion

	}
}
