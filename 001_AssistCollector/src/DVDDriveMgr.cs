/*
 * Tracks the configured CD/DVD drives and which DVD-category file list is current in each one. The
 * drive array is built from the semicolon-separated DVDDrives parameter, either on the first
 * lookup or explicitly, and is rebuilt when that parameter changes. Window device-change messages
 * are turned into DeviceChange events, and this class handles those events itself by re-checking
 * the affected drives when AutoDetectDVD is on. Detection compares the first files of each DVD
 * list with the disc by path, size and creation time. A match runs a path-change command for the
 * list's files and makes that list the drive's current list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Win32Wrapper;

namespace AssistCollector
{
	/// <summary>
	/// DVDドライブ情報と関連したリストを管理する
	/// </summary>
	public class DVDriveMgr
	{
		#region フィールド
		/// <summary>
		/// 接続されているDVDドライブ情報の配列
		/// </summary>
		private CdDvdDriveInfo[] driveInfoArray;

        /// <summary>
        /// デバイス変更通知イベント
        /// </summary>
        private DeviceChange deviceChange;
        #endregion
		#region プロパティ
		/// <summary>
		/// 接続されているDVDドライブ情報の配列
		/// </summary>
		public CdDvdDriveInfo[] DriveInfoArray
		{
			get { return driveInfoArray; }
		}
        /// <summary>
        /// デバイス変更通知イベント
        /// </summary>
        public event DeviceChange DeviceChange
        {
            add { deviceChange += value; }
            remove { deviceChange -= value; }
        }
		#endregion
		#region コンストラクタ
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public DVDriveMgr()
		{
			// Because the class subscribes to its own DeviceChange event, each message passed to
			// DeviceChangeMessageProc ends in DVDDriveMgr_DeviceChange.
			ResMgr.Params.ACParamChanged += new ChangeParamEvent(Params_ACParamChanged);
			this.DeviceChange += new AssistCollector.DeviceChange(DVDDriveMgr_DeviceChange);
		}
		#endregion
		#region イベントハンドラ
        /// <summary>
        /// ACパラメータ変更通知イベントのハンドラ
        /// </summary>
        /// <param name="sender">呼び出し元</param>
        /// <param name="e">変更パラメータ情報</param>
		private void Params_ACParamChanged(object sender, ChangeParamEventArgs e)
		{
			// Only a change to the DVDDrives string is acted on, found by comparing the event's
			// hash with the hash of the current string.
			if (e.ParamHashCode == ResMgr.Params.DVDDrives.GetHashCode()) {
				// The rebuild keeps existing entries, so drives that stay configured keep their
				// current list until detection runs again.
				SetDriveInfoArray();
				if (ResMgr.Params.AutoDetectDVD) {
					// カレントDVDの取り直し
					foreach (CdDvdDriveInfo driveInfo in driveInfoArray) {
						DetectCurrentDVDList(driveInfo);
					}
				}
			}
		}
		#endregion
		#region DVDドライブ
		/// <summary>
		/// DVDドライブ情報配列の初期化
		/// </summary>
		public void InitialDriveInfoArray()
		{
			// The array is created only if no lookup has built it yet, but detection runs on every
			// call when AutoDetectDVD is on.
			if (driveInfoArray == null) {
				SetDriveInfoArray();
			}
			if (ResMgr.Params.AutoDetectDVD) {
				foreach (CdDvdDriveInfo driveInfo in driveInfoArray) {
					DetectCurrentDVDList(driveInfo);
				}
			}
		}

		/// <summary>
		/// システムに接続されているDVDドライブ情報の取り込み
		/// </summary>
		public void SetDriveInfoArray()
		{
            // Splits on a semicolon only when an even number of double quotes follows it, so
            // semicolons inside quoted parts do not split; ExplicitCapture keeps the groups out of
            // the Split result.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(
                ";(?=(([^\"]*\"){2})*[^\"]*$)", System.Text.RegularExpressions.RegexOptions.ExplicitCapture);
            string[] newDriveNameArray = regex.Split(ResMgr.Params.DVDDrives.ToLower());
			// Example: DVDDrives "E;D" is lowered to "e;d", split and sorted to d and e, and
			// becomes the drive names "d:" and "e:". An empty string gives a single entry ":".
			Array.Sort<string>(newDriveNameArray);
			// Entries from the previous array with the same drive name are reused so their current
			// list survives the rebuild; new names get a fresh entry with no list.
			CdDvdDriveInfo[] orgDriveInfoArray = driveInfoArray;
			driveInfoArray = new CdDvdDriveInfo[newDriveNameArray.Length];
			for (int i = 0; i < newDriveNameArray.Length; i++) {
				newDriveNameArray[i] = newDriveNameArray[i] + ":";
				// 再生成のとき以前の情報を引き継ぐ
				if (orgDriveInfoArray != null) {
					foreach (CdDvdDriveInfo oldDriveInfo in orgDriveInfoArray) {
						if (oldDriveInfo.DriveName == newDriveNameArray[i]) {
							driveInfoArray[i] = oldDriveInfo;
							break;
						}
					}
				}
				// 引き継げなかったとき作成する
				if (driveInfoArray[i] == null) {
					driveInfoArray[i] = new CdDvdDriveInfo(newDriveNameArray[i]);
				}
			}
		}

		/// <summary>
		/// DVDドライブにDVD管理リストがあるかどうかを検知する
		/// </summary>
		/// <param name="driveInfo">対象DVDドライブ</param>
		/// <returns>true:マッチ
		///			 false:アンマッチ(カレントDVDはクリアされている)</returns>
		public bool DetectCurrentDVDList(CdDvdDriveInfo driveInfo)
		{
			// Without a UI synchronization context nothing is checked and false is returned,
			// leaving the drive's list unchanged.
			if (ResMgr.UISyncContext == null) {
				return false;
			}
			// A drive whose root does not exist has its current list cleared, and true is
			// returned.
			if (!Directory.Exists(driveInfo.DriveName)) {
				SetCurrentDVDList(driveInfo, null);
				return true;
			}
			// The list is cleared first, so if no list matches, the drive is left with no current
			// list and false is returned.
			driveInfo.List = null;
			foreach (OptFiles optFiles in ResMgr.OptFilesList.Enum(OptFiles.Category.Dvd)) {
				if (optFiles.FileCount != 0) {
					bool blMatch = true;
					bool blDriveChanged;
					// Only the first eight files of each non-empty list are compared, and a
					// shorter list is checked in full; the first list whose checked files all
					// match wins.
					for (int i = 0; i < 8; i++) {
						if (i >= optFiles.List.Count) {
							break;
						}
						if (!IsMatchCdDvdFile(driveInfo.DriveName, optFiles.List[i], out blDriveChanged)) {
							blMatch = false;
							break;
						}
					}
					if (blMatch) {
						SetCurrentDVDList(driveInfo, optFiles);
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// DVDドライブのカレントDVDを指定リストに変更する
		/// </summary>
		/// <param name="driveInfo">対象DVDドライブ</param>
		/// <param name="optFiles">指定リスト</param>
		public void SetCurrentDVDList(CdDvdDriveInfo driveInfo, OptFiles optFiles)
		{
			// For a non-null list, a path-change command covering every file of the list is run
			// with the drive name before the list is assigned.
			if (optFiles != null) {
				// コマンドに記録せず、別にアンドゥログに消されないようにパスを記録する
				ChangePathCmdProc cmd = new ChangePathCmdProc(optFiles.List.ToArray(), "*", driveInfo.DriveName, false);
				cmd.CloseAtOnce = true;
				cmd.SaveUndoCmd = false;
				ResMgr.ACFileSys.Exec(cmd);
			}
			// The list is given to the target drive and taken from any other drive that held it,
			// so a list is current on at most one drive in the array; passing null only clears the
			// target drive.
			for (int i = 0; i < driveInfoArray.Length; i++) {
				if (driveInfo.Equals(driveInfoArray[i])) {
					driveInfoArray[i].List = optFiles;
				} else if (driveInfoArray[i].List != null && driveInfoArray[i].List.Equals(optFiles)) {
					driveInfoArray[i].List = null;
				}
			}
			// Listeners get a Change notification for the DVD category, with -1 as the first
			// argument.
			ResMgr.ACFileSys.OptFilesChangedRaiseEvent(new ACOptFilesChangedEventArgs(-1, OptFiles.Category.Dvd, ACParentAction.Change));
		}


		/// <summary>
		/// DVDドライブとドライブレスパスが同じファイルなら一致と判定する
		/// </summary>
		/// <param name="driveName">対象ドライブ</param>
		/// <param name="acFile">ACファイル</param>
		/// <param name="blDriveChanged">ドライブパスに違いがあったときtrue</param>
		/// <returns>比較結果</returns>
		private bool IsMatchCdDvdFile(String driveName, ACFile acFile, out bool blDriveChanged)
		{
			blDriveChanged = false;
			// Example: drive "e:" and file "D:\a.vob" give "d:\a.vob", which has a backslash right
			// after the two drive characters; the prefix differs, so blDriveChanged is set and
			// "e:\a.vob" is checked on the disc.
			string compFile = acFile.FullPath.ToLower();
			// A path no longer than the drive name plus one character, or one without a backslash
			// right after the drive part, never matches.
			if (driveName.Length + 1 >= compFile.Length
				|| '\\' != compFile[driveName.Length]) {
				return false;
			}
			// This compare is case-sensitive; it works because drive names from SetDriveInfoArray
			// are lowercase, like the lowered path.
			if (String.Compare(driveName, 0, compFile, 0, driveName.Length) != 0) {
				blDriveChanged = true;
				compFile = driveName + compFile.Substring(driveName.Length);
			}
			FileInfo fileInfo = new FileInfo(compFile);
			// The file must exist on the disc and have the recorded size and creation time.
			if (fileInfo.Exists
			   && fileInfo.Length == acFile.Size) {
				ACFileComInfo comInfo = acFile.GetComInfo();
				if (fileInfo.CreationTime == comInfo.CreationDate) {
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// DVDドライブのカレントリストの判別情報を取得する
		/// </summary>
		/// <param name="identifier">カレントリストの判別情報</param>
		/// <returns>カレントDVDドライブ情報(null:カレントでなし)</returns>
		public CdDvdDriveInfo IsCurrentDVDList(long identifier)
		{
			// Resolves the list from its identifier and delegates to the overload that takes the
			// list.
			OptFiles optFiles = ResMgr.OptFilesList.Get(identifier);
			return IsCurrentDVDList(optFiles);
		}
		/// <summary>
		/// DVDドライブのカレントリストを取得する
		/// </summary>
		/// <param name="optFiles">カレントリストの判別情報</param>
		/// <returns>カレントDVDドライブ情報(null:カレントでなし)</returns>
		public CdDvdDriveInfo IsCurrentDVDList(OptFiles optFiles)
		{
			// Like the other lookups, this builds the drive array on first use.
			if (driveInfoArray == null) {
				SetDriveInfoArray();
			}
			foreach (CdDvdDriveInfo driveInfo in driveInfoArray) {
				if (driveInfo.List != null && driveInfo.List.Equals(optFiles)) {
					return driveInfo;
				}
			}
			return null;
		}
		/// <summary>
		/// CD/DVDドライブに対応するDVDドライブ情報を取り出す
		/// </summary>
		/// <param name="driveName">CD/DVDドライブ名</param>
		/// <returns>DVDドライブ情報(コンフィグに登録されてないときはnull。そのとき自動最新化しない)</returns>
		public CdDvdDriveInfo GetDriveInfo(string driveName)
		{
			if (driveInfoArray == null) {
				SetDriveInfoArray();
			}
			foreach (CdDvdDriveInfo driveInfo in driveInfoArray) {
				// The compare ignores case, so "E:" from a device message finds the configured
				// "e:"; unconfigured drives return null and are never auto-detected.
				if (String.Compare(driveInfo.DriveName, driveName, true) == 0) {
					return driveInfo;
				}
			}
			return null;
		}
		#endregion

		#region デバイス変更イベントハンドラ
		/// <summary>
		/// DVDドライブ変更イベント処理
		/// </summary>
		/// <param name="sender"></param>
        /// <param name="e">イベント情報</param>
        private void DVDDriveMgr_DeviceChange(object sender, DeviceChangeEventArgs e)
		{
			if (ResMgr.Params.AutoDetectDVD) {
				// Each volume letter in the event becomes a drive name, e.g. 'E' becomes "E:";
				// only configured drives are re-detected, on both arrival and removal.
				foreach (char c in e.volumes) {
					CdDvdDriveInfo driveInfo = GetDriveInfo(c + ":");
					if (driveInfo != null) {
						DetectCurrentDVDList(driveInfo);
					}
				}
			}
		}
		/// <summary>
		/// フルパスがDVDドライブを指しているかどうかを調査する
		/// </summary>
		/// <param name="fullPath">フルパス形式のパス文字列</param>
		/// <returns>DVDドライブパスかどうか</returns>
		public bool IsDVDDrivePath(string fullPath)
		{
			if (driveInfoArray == null) {
				SetDriveInfoArray();
			}
			for (int i = 0; i < driveInfoArray.Length; i++) {
				// A case-insensitive prefix test over the drive name's length, so "E:\movie\a.vob"
				// counts as a DVD path when "e:" is configured.
				if (String.Compare(driveInfoArray[i].DriveName, 0, fullPath, 0, driveInfoArray[i].DriveName.Length, true) == 0)
				{
					return true;
				}
			}
			return false;
		}

        /// <summary>
        /// デバイス変更イベントの処理
        /// </summary>
        public void DeviceChangeMessageProc(Message m)
        {
            // WParam carries the device event code; only arrival and remove-complete are handled,
            // and for those LParam is read as a volume broadcast structure.
            Win32.DBT nEventType = (Win32.DBT)m.WParam.ToInt32();
			if (nEventType == Win32.DBT.DBT_DEVICEARRIVAL || nEventType == Win32.DBT.DBT_DEVICEREMOVECOMPLETE) {
				Win32.DEV_BROADCAST_VOLUME dev_volume =
					(Win32.DEV_BROADCAST_VOLUME)Marshal.PtrToStructure(m.LParam, typeof(Win32.DEV_BROADCAST_VOLUME));
				DeviceChangeEventArgs e = new DeviceChangeEventArgs(nEventType, dev_volume);
				// The event is logged before any subscriber runs, this class's own handler
				// included.
				ResMgr.ACLog.WriteLine(String.Format(ResMgr.Msgs.M0002A, e.ToString()));

				if (deviceChange != null) {
					deviceChange(this, e);
				}
			}
		}
        #endregion
    }

	/// <summary>
	/// DVDドライブ情報
	/// </summary>
	public class CdDvdDriveInfo
	{
		#region プロパティ
		/// <summary>
		/// ドライブ名
		/// </summary>
		public String DriveName { get; set; }
		/// <summary>
		/// 本ドライブのカレントDVD
		/// </summary>
		public OptFiles List { get; set; }
		#endregion
		#region コンストラクタ
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="driveName">ドライブ名</param>
		public CdDvdDriveInfo(string driveName)
		{
			DriveName = driveName;
		}
		#endregion
	}

	/// <summary>
	/// デバイス変更イベントハンドラの引数
	/// </summary>
    public class DeviceChangeEventArgs : EventArgs
    {
        #region フィールド
        private Win32.DBT type;
        public char[] volumes;
        #endregion
        #region プロパティ
        public Win32.DBT Type { get { return type; } }
        public char[] Volumes { get { return volumes; } }
        #endregion
        #region コンストラクタ
        public DeviceChangeEventArgs(Win32.DBT type, Win32.DEV_BROADCAST_VOLUME dev_volume) 
        {
            this.type = type;
            volumes = dev_volume.Drives;
        }
        #endregion

		public string ToString()
		{
			// Shows the event type followed by the volume letters in parentheses.
			return type.ToString() + "(" + String.Join(", ", volumes) + ")";
		}
    }
}
