/*
 * Represents a DVD video entry as an ACFile of type DVDVideo, whose IsSupported reports false for
 * any path and extension, so no file matches it by extension.
 */
#region Using Directives

using System.Runtime.Serialization;
using System.Windows.Forms;

#endregion

namespace AssistCollector
{
	/// <summary>
	/// DVDディスクのファイルです。
	/// </summary>
	///
	[DataContract]
	public class ACFileDVD : ACFile
	{
		#region 静的メソッド

		public static bool IsSupported(string fullPath, string lowerExtension)
		{
			return false;
		}

		#endregion

		#region コンストラクタ

		public ACFileDVD(string fullPath, long size)
			: base(fullPath, size, ACFileTypes.DVDVideo)
		{
		}

		#endregion

	}
}
