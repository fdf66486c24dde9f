/*
 * Keeps a most-recent-first list of paths from the Explorer context menu: a path registered again
 * moves to the front, and the list is trimmed to 16 entries.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using Win32Wrapper;

namespace AssistCollector
{
	/// <summary>
	/// ExplorerContextMenu経由で送られてきた情報を処理する
	/// </summary>
	public class ACExtList : List<string>
	{
		/// <summary>
		/// コンテキストメニュー経由でアクセスされたパスを記録する
		/// ここに入っているファイルは、パレットに表示する
		/// </summary>
		/// <param name="item">ファイルのパス</param>
		public void Regist(string item)
		{
			if (item != null && 0 < item.Length) {
				int n = IndexOf(item);
				if (0 <= n) {
					RemoveAt(n);
				}
				Insert(0, item);
				while (Count > 16) {
					RemoveAt(Count - 1);
				}
			}
		}
	}
}
