/*
 * Carries one change notification about a document: the action, the affected ACFile, its list
 * index, and optional forward and undo change descriptions. Each constructor sets only what it is
 * given, so undoDesc stays null in the first and third.
 */
using System;

namespace AssistCollector
{
	public class ACFileChangeEventArgs : EventArgs {

		/// <summary>アクション</summary>
		ACAction	action;
		public	ACAction	Action { get { return action; } }

		/// <summary>対象の資料</summary>
		ACFile		acFile;
		public	ACFile ACFile { get { return acFile; } }

		/// <summary>Add/Remove/Modifyの際の、ACFileCollect.ACFileList 中でのfileのインデックス</summary>
		public int Index { get; set; }

		FileChangeDesc		desc;
		FileChangeDesc undoDesc;

		public FileChangeDesc Desc { get { return desc; } }
		public FileChangeDesc UndoDesc { get { return undoDesc; } }


		public ACFileChangeEventArgs( ACFile acFile, ACAction action ) {
			this.action = action;
			this.acFile = acFile;
			// -1 means no list position is known; only the third constructor takes a real index.
			this.Index  = -1;
			this.desc = null;
		}

		public ACFileChangeEventArgs( ACFile acFile, ACAction action, FileChangeDesc desc, FileChangeDesc undoDesc ) {
			this.action = action;
			this.acFile = acFile;
			this.Index  = -1;
			this.desc = desc;
			this.undoDesc = undoDesc;
		}

		public ACFileChangeEventArgs( ACFile acFile, ACAction action, int index ) {
			this.action = action;
			this.acFile = acFile;
			this.Index  = index;
			this.desc = null;
		}
	}
}
