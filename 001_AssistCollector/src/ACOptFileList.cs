/*
 * Defines option file lists that differ mostly in their icons, a folder-match condition and a
 * trash-box list. Drop handling depends on the parent's category: Temp and User lists accept any
 * drop of ACFile objects, while other categories accept one only when IsAllExist holds for the
 * dropped files. The trash-box list also watches change notifications. It undoes an Add whose Id
 * it already holds and a Remove whose Id it lacks, and re-raises Suspend and Resume to its own
 * listeners.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

namespace AssistCollector {

	public class ACOptFileList : ACFileList {
		public readonly OptFiles Parent;
		public override Icon SymbolIcon { get { return ResMgr.ListIcon16; } }
		public override Bitmap SymbolImage { get { return ResMgr.ListImage24; } }
		public override string DragIconText {
			get {
				// Empty for categories other than Temp and User; otherwise the message is prefixed
				// with a line break so it starts on its own line beside the drag icon.
				return (Parent.Type != OptFiles.Category.Temp && Parent.Type != OptFiles.Category.User) ? "" : "\n" + ResMgr.Msgs.M0051D;
			}
		}

		public ACOptFileList( OptFiles parent ) : base(null) {
			this.Parent = parent;
		}

		/// <summary>
		/// リストに指定のACFileをドロップした時の動作確認
		/// </summary>
		/// <param name="acFileArray">ドロップするACFile
		/// </param>
		/// <param name="dragIconText">ドラッグアイコン脇に表示する文字列
		/// </param>
		/// <returns>動作が可能ならTrue
		/// </returns>
		public override bool CanDrop( ACFile[] acFileArray, out string dragIconText ) {
			dragIconText = "";

			// Other categories refuse here, although DropFileOnList still builds a command for
			// them when IsAllExist holds.
			if (Parent.Type != OptFiles.Category.Temp && Parent.Type != OptFiles.Category.User) {
				return false;
			}

			// The hint text switches on IsAllExist, but either way the drop is allowed.
			if (!IsAllExist(acFileArray)) {
				dragIconText = DragIconText;
			}
			else {
				dragIconText = "\n" + ResMgr.Msgs.M00531;
			}
			return true;
		}

		/// <summary>
		/// リストにACFileをドロップした時の処理
		/// </summary>
		/// <param name="acFileArray">ドロップしたACFile
		/// </param>
		/// <param name="dropIndex">ドロップされた場所のインデックス
		/// </param>
		/// <returns>処理コマンド
		/// </returns>
		public override RegistBaseCmdProc DropFileOnList( ACFile[] acFileArray, int dropIndex ) {

			// Without a parent there is no category to check, so no command is produced.
			if (Parent == null) {
				return null;
			}

			// For non-Temp/User lists, null tells the caller there is nothing to do.
			if (Parent.Type != OptFiles.Category.Temp && Parent.Type != OptFiles.Category.User) {
				if (IsAllExist(acFileArray)) {
					return new DropOptListCmdProc(acFileArray, this, dropIndex);
				}
				else {
					return null;
				}
			}

			return new DropOptListCmdProc(acFileArray, this, dropIndex);
		}

		/// <summary>
		/// リストにFileDropの情報をドロップした時の処理
		/// </summary>
		/// <param name="filePathArray">ドロップしたファイルパスの配列
		/// </param>
		/// <param name="dropIndex">ドロップされた場所のインデックス
		/// </param>
		/// <returns>処理コマンド
		/// </returns>
		public override RegistBaseCmdProc DropFileOnList( string[] filePathArray, int dropIndex ) {
			// Path drops are not checked against the category or the parent; a command is built
			// for every call.
			return new DropOptListCmdProc( filePathArray, this, dropIndex );
		}
	}




	public class ACNewFileList : ACOptFileList {

		public override Icon SymbolIcon { get { return ResMgr.FavoriteIcon16; } }
		public override Bitmap SymbolImage { get { return ResMgr.FavoriteImage24; } }

		public ACNewFileList( OptFiles parent ) : base(parent) {
		}
	}




	public class ACDVDFileList : ACOptFileList {

		public override Icon SymbolIcon { get { return ResMgr.DVDIcon16; } }
		public override Bitmap SymbolImage { get { return ResMgr.DvdImage24; } }

		public ACDVDFileList( OptFiles parent ) : base(parent) {
		}
	}




	public class ACObrsrvFileList : ACOptFileList {

		public override Icon SymbolIcon { get { return ResMgr.ObsrvIcon16; } }
		public override Bitmap SymbolImage { get { return ResMgr.ObsrvImage24; } }

		public ACObrsrvFileList( OptFiles parent ) : base(parent) {
		}
	}



	public class ACFileFolderCond : IACFileCond {
		string folderCond;

		public string FolderCond { get { return folderCond; } }

		public ACFileFolderCond( string folderCond ) {
			this.folderCond = folderCond;
		}

		/// <summary>
		/// Compares the directory part of the full path with the stored folder, ignoring case; for
		/// example, folder C:\Docs matches C:\docs\a.txt but not C:\Docs\Sub\a.txt.
		/// </summary>
		public bool IsMatching( ACFile acFile ) {
			return 0 == string.Compare(folderCond, System.IO.Path.GetDirectoryName(acFile.FullPath), true);
		}
	}



	/// <summary>
	/// ゴミ箱内リスト
	/// </summary>
	public class ACDustFileList : ACOptFileList {

		public override Icon SymbolIcon { get { return ResMgr.DustBoxIcon16; } }
		public override Bitmap SymbolImage { get { return ResMgr.DustBoxImage24; } }
		public override string DragIconText { get { return ""; } }

		public ACDustFileList( OptFiles parent ) : base(parent) {
		}

		/// <summary>
		/// リスト位置保存のために、フォルダ変更が不可であることを通知する
		/// </summary>
		/// <returns>コマンド生成が可能ならtrue
		/// </returns>
		public override bool CanDisplayWndChangePath() {
			return false;
		}

		protected override void ACFileChanged( object sender, ACFileChangeEventArgs e ) {

			// Notifications that arrive after the list has become invalid raise an exception
			// rather than being ignored.
			if (!IsValid) {
				throw new System.InvalidOperationException();
			}

			// Suspend and Resume are re-raised with no file attached, and nothing else happens for
			// them.
			if (e.Action == ACAction.Suspend) {
				base.NotifyACFileChanged(new ACFileChangeEventArgs(null, ACAction.Suspend));
				return;
			}
			if (e.Action == ACAction.Resume) {
				base.NotifyACFileChanged(new ACFileChangeEventArgs(null, ACAction.Resume));
				return;
			}

			if (e.Action == ACAction.Add) {
				// BinarySearch needs seqFileIdList sorted by Id; a non-negative result means the
				// Id is present.
				int index = seqFileIdList.BinarySearch(e.ACFile.Id);
				if (0 <= index) {	// 追加しようとして発見したらおかしいのでなかったことにして終了
					Remove(e.ACFile);
					return;
				}
			}
			else if (e.Action == ACAction.Remove) {
				int index = seqFileIdList.BinarySearch(e.ACFile.Id);
				if (0 > index) {	// 削除しようとして見つからなかったらおかしいのでなかったことにして終了
					Add(e.ACFile);
					return;
				}
			}
		}
	}

}
