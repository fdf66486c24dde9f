/*
 * Builds an animated GIF from frames collected off a list of files, and lets the user preview and
 * save it. ShowDialog(ACFile[]) fills acFileList before the form loads. Frames come from the
 * preview panel's current image, from a bulk fetch over a time range, or from the hidden clipboard
 * and file buttons. Each frame is resized by createThumb and inserted into gifFrames at the cursor
 * currentFrameIndex. Create writes all frames to a temp GIF through ResMgr.ACFileSys and animates
 * it in picAfter with gifTimer; Modify goes back to editing, and Save copies the temp file out.
 * While trialLimit stays true, frames are capped at limitGifFrame, and Dispose frees every bitmap
 * and deletes the temp files.
 */
#define SHARE_WARE
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
// Pictures come through the clipboard stand-in (stubs/XClipboard).
using Clipboard = XClipboard.Clipboard;


namespace AssistCollector {
	public partial class WndGifAnimeCreator : Form, IDisposable {
		//画像リストの参照値
		private ACFileList acFileList = new ACFileList();
		/// <summary>
		/// Starts at -1 so that the first fileSelect(0) passes the "index differs" test and
		/// displays file 0.
		/// </summary>
		private int currentFileIndex = -1;

		/// <summary>
		/// Temp GIF paths made by btnCreate_Click; Dispose deletes each one that still exists.
		/// </summary>
		private List<string> useTempFileList = new List<string>();

		/// <summary>
		/// Created in Load with a placeholder interval; it only starts once Create has built an
		/// animatable GIF.
		/// </summary>
		private Timer gifTimer;

		/// <summary>
		/// The form owns these bitmaps: they are disposed on delete, on trial trimming and in
		/// Dispose.
		/// </summary>
		private List<Bitmap> gifFrames = new List<Bitmap>();
		/// <summary>
		/// Valid range is 0..gifFrames.Count, where Count is an empty slot after the last frame;
		/// new frames are inserted at this index.
		/// </summary>
		private int currentFrameIndex = -1;

		/// <summary>
		/// Set only when the created GIF can animate; each timer tick advances it, and Modify drops
		/// it.
		/// </summary>
		ACThumbCom.GifAnimeStruct picAfterGifAnimeStr;

		/// <summary>
		/// The created GIF loaded from gifFilePath and shown in picAfter; it is disposed before it
		/// is replaced.
		/// </summary>
		private Bitmap makeGifBitmap;
		/// <summary>
		/// "" means no GIF has been created; Close and Save both test File.Exists on it.
		/// </summary>
		private string gifFilePath = "";
		/// <summary>
		/// Reset on every Create and set after a successful Save; Close asks for confirmation while
		/// it is false.
		/// </summary>
		private bool savedGifFile;

		/// <summary>
		/// Makes a failing animation show its error box once, until a frame update succeeds again.
		/// </summary>
		private bool errorNotified;

		//アニメーションGif数の上限
		private int limitGifFrame = 20;

		//お試し時の生成数制限 お試し時のみ有効
		private bool trialLimit = true;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public WndGifAnimeCreator() {
			InitializeComponent();
		}

		/// <summary>
		/// ウィンドウモードで開く
		/// </summary>
		/// <returns>ダイアログリザルト</returns>
		public DialogResult ShowDialog(ACFile[] acFileArray) {
			// The files are added before base.ShowDialog so that the Load handler already sees
			// them.
			acFileList.AddRange(acFileArray);

			return base.ShowDialog();
		}

		/// <summary>
		/// ロード時の初期化
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void WndGifAnimeCreator_Load(object sender, EventArgs e) {
			#region GUI設定

			//タイトル
			this.Text = ResMgr.Msgs.M03600;
			btnClose.Text = ResMgr.Msgs.M0054B;
			//
			btnCreate.Text = ResMgr.Msgs.M03601;
			btnSave.Text = ResMgr.Msgs.M03602;
			btnModify.Text = ResMgr.Msgs.M03603;
			//サムネイルパラメータ
			groupBox4.Text = ResMgr.Msgs.M00528;
			label9.Text = ResMgr.Msgs.M03604;
			label8.Text = ResMgr.Msgs.M03605;
			label10.Text = ResMgr.Msgs.M03606;
			label5.Text = ResMgr.Msgs.M03607;
			label55.Text = ResMgr.Msgs.M03608;
			//画像ファイルを一枚取込ボタン
			btnImage.Text = ResMgr.Msgs.M0250B;
			//ファイル選択して一枚取り込む
			btnFile.Text = ResMgr.Msgs.M0250C;
			//プレビュー
			label15.Text = ResMgr.Msgs.M00540;
			label16.Text = ResMgr.Msgs.M0360E;
			groupBox1.Text = ResMgr.Msgs.M03611;
			//画像の一括取込
			groupBox2.Text = ResMgr.Msgs.M03609;
			label2.Text = ResMgr.Msgs.M0360A;
			label6.Text = ResMgr.Msgs.M0360B;
			label12.Text = ResMgr.Msgs.M0360C;

			#endregion

			#region パラメータの取込
			//幅、高さ
			txtWidth.Text = ResMgr.Params.MakeGifWidth.ToString();
			txtHeight.Text = ResMgr.Params.MakeGifHeight.ToString();
			//切り替え時間
			txtGifUpdateInterval.Text = ResMgr.Params.MakeGifUpdateInterval.ToString();
			//背景色
			btnGifBGColor.BackColor = ResMgr.MakeGifBGColor;
			//取込み時間
			//開始
			txtFromHour.Text = ResMgr.Params.MakeGifFromTime.Hour.ToString();
			txtFromMin.Text = ResMgr.Params.MakeGifFromTime.Minute.ToString();
			txtFromSec.Text = ResMgr.Params.MakeGifFromTime.Second.ToString();
			//終了
			txtToHour.Text = ResMgr.Params.MakeGifToTime.Hour.ToString();
			txtToMin.Text = ResMgr.Params.MakeGifToTime.Minute.ToString();
			txtToSec.Text = ResMgr.Params.MakeGifToTime.Second.ToString();
			//取込間隔
			txtIntervalTime.Text = ResMgr.Params.MakeGifGetInterval.ToString();
			#endregion

			// Total file count shown next to the 1-based number box.
			lbFileCount.Text = acFileList.Count().ToString();
			// Shows the first file; when the list is empty, fileSelect does nothing.
			fileSelect(0);

			// With no frames, index 0 is the empty slot, so this sets the cursor to 0 and disables
			// frame deletion.
			displayGifFrame(0);

			gifTimer = new Timer();
			gifTimer.Tick += new EventHandler(gifTimer_Tick);
			// Placeholder only; btnCreate_Click replaces it with the GIF update interval before
			// starting.
			gifTimer.Interval = 10;
		}

		#region ファイル選択

		/// <summary>
		/// ファイルを指定
		/// </summary>
		/// <param name="fIndex">ファイル番号</param>
		private void fileSelect(int fIndex) {
			// Out-of-range or unchanged indexes are ignored, so pressing an arrow at either end of
			// the list has no effect.
			if (0 <= fIndex && fIndex < acFileList.Count && currentFileIndex != fIndex) {
				currentFileIndex = fIndex;

				previewPanel.Display(acFileList, currentFileIndex);

				txtPath.Text = acFileList[currentFileIndex].FullPath;	//フルパス
				txtFileCount.Text = (currentFileIndex + 1).ToString();	//番号

				ACFileExInfo exInfo = acFileList[currentFileIndex].GetExInfo();
				txtSize.Text = exInfo.PixelCount;						//画素数

				// Re-applies the current mode, because btnApply2's state depends on whether the
				// newly selected file supports bulk fetching.
				gifControlEnable(btnApply.Enabled);
			}
		}
		#endregion

		#region イベントハンドラ(選択ファイル)

		//ファイルを指定
		// [←]
		private void btnFileLeft_Click(object sender, EventArgs e) {
			// Bounds are enforced inside fileSelect.
			fileSelect(currentFileIndex - 1);
		}
		// [→]
		private void btnFileRight_Click(object sender, EventArgs e) {
			fileSelect(currentFileIndex + 1);
		}

		// [入力ボックス]
		private void txtFileCount_KeyPress(object sender, KeyPressEventArgs e) {
			TextBox tb = (TextBox)sender;

			// Enter commits the number through the Leave handler; Handled stops the key from being
			// processed further.
			if (e.KeyChar == '\r') {
				txtFileCount_Leave(sender, e);
				tb.SelectAll();
				e.Handled = true;
			}
		}

		private void txtFileCount_Leave(object sender, EventArgs e) {
			TextBox tb = (TextBox)sender;

			int value;
			if (!int.TryParse(txtFileCount.Text, out value)) {
				MessageBox.Show(ResMgr.Msgs.M00074, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				tb.Select();
				// Undo reverts the box to its text before the last edit.
				tb.Undo();
				tb.SelectAll();
				return;
			}

			// Accepts 1..Count because the box shows a 1-based number; for 3 files, 1 to 3 are
			// valid.
			if (0 >= value || acFileList.Count < value) {
				MessageBox.Show(ResMgr.Msgs.M0007D, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				tb.Select();
				tb.Undo();
				tb.SelectAll();
				return;
			}

			// Converts the 1-based entry to the 0-based index.
			fileSelect(value - 1);
		}
		
		#endregion

		#region GIFアニメタイマー

		/// <summary>
		/// GIFアニメタイマー
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void gifTimer_Tick(object sender, EventArgs e) {
			try {
				// The timer is stopped while a frame is handled so that a modal message box cannot
				// trigger overlapping ticks; if an exception escapes, it is not restarted and the
				// animation stops.
				gifTimer.Stop();

				if (picAfterGifAnimeStr != null) {
					// A true result means the image changed, so picAfter is repainted.
					if (picAfterGifAnimeStr.UpdateFrame()) {
						errorNotified = false;
						picAfter.Invalidate();
					}
					else {
						// A false result without IsErrored is silent; an error is reported once
						// until a later update succeeds.
						if (picAfterGifAnimeStr.IsErrored && !errorNotified) {
							errorNotified = true;
							MessageBox.Show(ResMgr.Msgs.M02507, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}
				}

				gifTimer.Start();
			}
			catch (Exception ex) {
				ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M02507);
				MessageBox.Show(ResMgr.Msgs.M02507, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		#endregion

		#region トライアル判定
		/// <summary>
		/// トライアル判定
		/// </summary>
		[Conditional("SHARE_WARE")]
		private void trialChk() {
			//ライセンス確認
			if (ACCom.ComFunc.ChkRandamValue(ResMgr.Params.Key)) {
				//本ライセンス
				trialLimit = false;
			}
		}
		#endregion

		#region フレーム操作
		/// <summary>
		/// 新規に追加したBitmapの型変換後のオブジェクトを指定します。
		/// </summary>
		/// <param name="bmp"></param>
		private void addBitmap(Bitmap bmp) {
			//トライアルを常に判定する
			trialLimit = true;
			// trialLimit is reset first so that each add re-checks the licence. Because trialChk
			// is conditional on SHARE_WARE, removing that define leaves the limit always in force.
			trialChk();

			// With the cursor on the empty slot this appends; otherwise the new frame goes before
			// the one shown.
			gifFrames.Insert(currentFrameIndex, bmp);
			// Over the limit, the element at index limitGifFrame is removed. With 20 frames and
			// the cursor at 20, the new frame itself lands at 20 and is removed, and the cursor
			// drops to 19. With the cursor at 5, the old last frame is pushed out instead.
			if (limitGifFrame < gifFrames.Count && trialLimit) {
				string msg = string.Format(ResMgr.Msgs.M0360D, (limitGifFrame + 1).ToString());
				MessageBox.Show(msg, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

				gifFrames[limitGifFrame].Dispose();
				gifFrames.RemoveAt(limitGifFrame);

				if (currentFrameIndex == limitGifFrame) {
					currentFrameIndex--;
				}
				displayGifFrame(currentFrameIndex);
				return;
			}

			displayGifFrame(currentFrameIndex);

			// Shows the added frame for 500 ms on the UI thread, then moves to the next slot.
			// Under trial, this stops once the cursor reaches limit-1: from 18 it moves to 19, but
			// from 19 it stays.
			if (!trialLimit || limitGifFrame - 1 > currentFrameIndex) {
				System.Threading.Thread.Sleep(500);
				currentFrameIndex++;
				displayGifFrame(currentFrameIndex);
			}
		}

		private void addBitmap(Bitmap[] bmpArray) {
			//トライアルを常に判定する
			trialLimit = true;
			trialChk();

			// Each frame goes in at the advancing cursor, so the array order is kept. From cursor
			// 2, three frames land at 2, 3 and 4, the cursor ends at 5, and the decrement below
			// brings it back to 4.
			for (int k = 0; k < bmpArray.Length; k++) {
				Bitmap bmp = bmpArray[k];
				gifFrames.Insert(currentFrameIndex, bmp);
				currentFrameIndex++;
			}

			//一括生成の場合は、フレーム番号を最後の生成フレームにする
			currentFrameIndex--;

			// Frames are trimmed from the end until exactly limitGifFrame remain, which may also
			// drop existing frames that the insertion pushed to the tail.
			if (limitGifFrame < gifFrames.Count && trialLimit) {
				string msg = string.Format(ResMgr.Msgs.M0360D, (limitGifFrame + 1).ToString());
				MessageBox.Show(msg, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

				while (limitGifFrame < gifFrames.Count) {
					gifFrames[gifFrames.Count - 1].Dispose();
					gifFrames.RemoveAt(gifFrames.Count - 1);
				}

				// Keeps the cursor on a real frame after trimming, at index 19 for a limit of 20.
				if (currentFrameIndex >= limitGifFrame) {
					currentFrameIndex = limitGifFrame - 1;
				}
				displayGifFrame(currentFrameIndex);
				return;
			}

			displayGifFrame(currentFrameIndex);

			// Same 500 ms pause and advance rule as the single-frame add.
			if (!trialLimit || limitGifFrame - 1 > currentFrameIndex) {
				System.Threading.Thread.Sleep(500);
				currentFrameIndex++;
				displayGifFrame(currentFrameIndex);
			}
		}
		#endregion

		#region イベントハンドラ

		#region フレーム操作

		//GIFフレーム指定
		// [入力ボックス]
		private void txtGifFrameCount_KeyPress(object sender, KeyPressEventArgs e) {
			TextBox tb = (TextBox)sender;

			// Enter commits the frame number the same way as the file number box.
			if (e.KeyChar == '\r') {
				txtGifFrameCount_Leave(sender, e);
				tb.SelectAll();
				e.Handled = true;
			}
		}

		private void txtGifFrameCount_Leave(object sender, EventArgs e) {
			TextBox tb = (TextBox)sender;

			int value;
			if (!int.TryParse(txtGifFrameCount.Text, out value)) {
				MessageBox.Show(ResMgr.Msgs.M00074, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				tb.Select();
				tb.Undo();
				tb.SelectAll();
				return;
			}

			// Accepts 1..Count+1; the extra value selects the empty insertion slot after the last
			// frame.
			if (0 >= value || gifFrames.Count + 1 < value) {
				MessageBox.Show(ResMgr.Msgs.M0007D, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				tb.Select();
				tb.Undo();
				tb.SelectAll();
				return;
			}
			displayGifFrame(value - 1);
		}

		// [|<]
		private void btnGifFrameTop_Click(object sender, EventArgs e) {
			displayGifFrame(0);
		}

		// [<<]
		private void btnGifFrameLeft_Click(object sender, EventArgs e) {
			// displayGifFrame ignores -1, so at the first frame this only refreshes the labels.
			displayGifFrame(currentFrameIndex - 1);
		}

		// [>>]
		private void btnGifFrameRight_Click(object sender, EventArgs e) {
			displayGifFrame(currentFrameIndex + 1);
		}
		// [>|]
		private void btnGifFrameTail_Click(object sender, EventArgs e) {
			// Count is the empty slot, so the next frame added is appended.
			displayGifFrame(gifFrames.Count);
		}
		// [×]
		private void btnDelFrame_Click(object sender, EventArgs e) {
			// Nothing is removed when the cursor is on the empty slot. After a removal, the same
			// index shows the following frame, or the empty slot if the last frame was removed.
			if (currentFrameIndex < gifFrames.Count) {
				gifFrames[currentFrameIndex].Dispose();
				gifFrames.RemoveAt(currentFrameIndex);
			}

			displayGifFrame(currentFrameIndex);
		}
		/// <summary>
		///  指定Gifアニメフレームをプレビュー上に表示する
		/// </summary>
		/// <param name="frameIndex">Gifアニメフレーム番号</param>
		private void displayGifFrame(int frameIndex) {

			// Out-of-range indexes leave the cursor unchanged, but the labels and control states
			// below are still refreshed.
			if (0 <= frameIndex && frameIndex < gifFrames.Count + 1) {
				currentFrameIndex = frameIndex;
				if (frameIndex < gifFrames.Count) {
					picAfter.Image = gifFrames[frameIndex];
					btnDelFrame.Enabled = true;
				}
				else {
					picAfter.Image = null;
					btnDelFrame.Enabled = false;
				}
				picAfter.Refresh();
			}

			txtGifFrameCount.Text = (currentFrameIndex + 1).ToString();
			lbGifFrameCount.Text = gifFrames.Count.ToString();


			// Every call returns the form to edit mode; btnModify_Click relies on this.
			gifControlEnable(true);

			// Size and background color are locked once any frame exists, so that all frames share
			// them; they unlock when the last frame is deleted.
			if (0 == gifFrames.Count) {
				txtWidth.Enabled = true;
				txtHeight.Enabled = true;
				btnGifBGColor.Enabled = true;
			}
			else {
				txtWidth.Enabled = false;
				txtHeight.Enabled = false;
				btnGifBGColor.Enabled = false;
			}

		}
		#endregion

		#region 選択イメージの取込み
		/// <summary>
		/// GifAnimeパラメータのチェック
		/// </summary>
		/// <returns></returns>
		private bool checkWidthHeight() {
			// tb tracks which box is being checked, so that the right one is reverted and focused
			// on error.
			TextBox tb = txtWidth;

			int wVal;
			if (!int.TryParse(txtWidth.Text, out wVal)) {
				MessageBox.Show(ResMgr.Msgs.M00074, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				tb.Select();
				tb.Undo();
				tb.SelectAll();
				return false;
			}

			// Width and height must each be 1..9999.
			if (0 >= wVal || 9999 < wVal) {
				MessageBox.Show(ResMgr.Msgs.M0007D, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				tb.Select();
				tb.Undo();
				tb.SelectAll();
				return false;
			}

			tb = txtHeight;
			int hVal;
			if (!int.TryParse(txtHeight.Text, out hVal)) {
				MessageBox.Show(ResMgr.Msgs.M00074, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				tb.Select();
				tb.Undo();
				tb.SelectAll();
				return false;
			}

			if (0 >= hVal || 9999 < hVal) {
				MessageBox.Show(ResMgr.Msgs.M0007D, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				tb.Select();
				tb.Undo();
				tb.SelectAll();
				return false;
			}

			// Both values are saved to the settings only after both have passed.
			ResMgr.Params.MakeGifWidth = wVal;
			ResMgr.Params.MakeGifHeight = hVal;

			return true;
		}

		/// <summary>
		/// Each field is checked in order and the first failure stops the rest; isNumeric has
		/// already shown a message by then.
		/// </summary>
		private bool checkBulkFetchingParam() {
			int fromHourVal;
			if (!isNumeric(txtFromHour, out fromHourVal)) {
				return false;
			}

			//分
			int fromMinVal;
			if (!isNumeric(txtFromMin, out fromMinVal)) {
				return false;
			}

			//秒
			int fromSecVal;
			if (!isNumeric(txtFromSec, out fromSecVal)) {
				return false;
			}

			//時
			int toHourVal;
			if (!isNumeric(txtToHour, out toHourVal)) {
			    return false;
			}

			//分
			int toMinVal;
			if (!isNumeric(txtToMin, out toMinVal)) {
				return false;
			}

			//秒
			int toSecVal;
			if (!isNumeric(txtToSec, out toSecVal)) {
				return false;
			}

			//取得間隔
			int intervalVal;
			if (!isNumeric(txtIntervalTime, out intervalVal)) {
				return false;
			}
			// The interval is in milliseconds; anything below 30 is rejected.
			if (30 > intervalVal) {					//最小値 mSecなので注意
				MessageBox.Show(ResMgr.Msgs.M0007D, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				txtIntervalTime.Select();
				txtIntervalTime.Undo();
				txtIntervalTime.SelectAll();
				return false;
			}

			//時刻入力チェック
			DateTime tmpFromTime = DateTime.MinValue;
			DateTime tmpToTime = DateTime.MinValue;

			// Builds a time of day as an offset from DateTime.MinValue, so fields over their
			// normal range carry over: 0 h 90 m 0 s becomes 01:30:00. Values large enough to pass
			// DateTime's maximum make AddHours throw, and btnApply2_Click's catch reports it.
			tmpFromTime = tmpFromTime.AddHours(fromHourVal);
			tmpFromTime = tmpFromTime.AddMinutes(fromMinVal);
			tmpFromTime = tmpFromTime.AddSeconds(fromSecVal);
			// A total of 24 hours or more rolls into day 2, so 25:00:00 is clamped to 23:59:59.
			if (tmpFromTime.Day > 1) {
				tmpFromTime = new DateTime(1, 1, 1, 23, 59, 59);
			}


			tmpToTime = tmpToTime.AddHours(toHourVal);
			tmpToTime = tmpToTime.AddMinutes(toMinVal);
			tmpToTime = tmpToTime.AddSeconds(toSecVal);
			if (tmpToTime.Day > 1) {
				tmpToTime = new DateTime(1, 1, 1, 23, 59, 59);
			}

			//終了時刻より開始時刻が大きい場合はエラー
			if (tmpFromTime >= tmpToTime) {
				MessageBox.Show(ResMgr.Msgs.M03610, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				txtFromHour.Select();
				txtFromHour.SelectAll();
				return false;
			}

			// The normalised values are written back, so 0:90:0 is shown as 1:30:0.
			txtFromHour.Text = tmpFromTime.Hour.ToString();
			txtFromMin.Text = tmpFromTime.Minute.ToString();
			txtFromSec.Text = tmpFromTime.Second.ToString();
			txtToHour.Text = tmpToTime.Hour.ToString();
			txtToMin.Text = tmpToTime.Minute.ToString();
			txtToSec.Text = tmpToTime.Second.ToString();

			//パラメータ保存
			ResMgr.Params.MakeGifFromTime = tmpFromTime;
			// Saved to the settings only after the whole range has been checked.
			ResMgr.Params.MakeGifToTime = tmpToTime;
			ResMgr.Params.MakeGifGetInterval = intervalVal;

			return true;
		}

		private bool isNumeric(TextBox textBox, out int value) {
			value = 0;	//戻り値初期化

			if (!int.TryParse(textBox.Text, out value)) {
				MessageBox.Show(ResMgr.Msgs.M00074, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				textBox.Select();
				textBox.Undo();
				textBox.SelectAll();
				return false;
			}

			// Only negatives are rejected; zero is accepted.
			if (0 > value) {
				MessageBox.Show(ResMgr.Msgs.M0007D, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				textBox.Select();
				textBox.Undo();
				textBox.SelectAll();
				return false;
			}

			return true;
		}

		#endregion

		#region アプライボタン

		private void btnApply_Click(object sender, EventArgs e) {
			try {
				//入力チェック
				if (!checkWidthHeight()) {
					return;
				}

				// The picture currently shown by the preview panel; null means there is nothing to
				// take.
				Bitmap bmp = previewPanel.GetCurrentBitmap();

				if (bmp == null) {
					MessageBox.Show(ResMgr.Msgs.M02509, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return;
				}

				// createThumb returns a new bitmap that gifFrames takes ownership of, so the
				// source can be disposed right after.
				addBitmap(createThumb(bmp));

				bmp.Dispose();
			}
			catch (Exception ex) {
				ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M02509);
				MessageBox.Show(ResMgr.Msgs.M02509, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

		}

		private void btnApply2_Click(object sender, EventArgs e) {
			try {
				//入力チェック
				//サムネイルパラメータ
				if (!checkWidthHeight()) {
					return;
				}

				//一括取込みパラメータ
				if (!checkBulkFetchingParam()) {
					return;
				}

				//取込数と必要メモリ量の計算
				long totalFetchCount = (long)(ResMgr.Params.MakeGifToTime - ResMgr.Params.MakeGifFromTime).TotalMilliseconds / ResMgr.Params.MakeGifGetInterval;
				// Bytes per frame at 4 bytes per pixel. The product is computed in int but is at
				// most 9999*9999*4 = 399,920,004, which fits.
				long requiredMemorySize = ResMgr.Params.MakeGifWidth * ResMgr.Params.MakeGifHeight * 4;

				// From 00:00:00 to 00:01:00 at a 100 ms interval, 60000/100 = 600 frames; at
				// 320x240, each frame is 307,200 bytes. The total of 184,320,000 stays under
				// 200,000,000, so there is no prompt.
				if ((requiredMemorySize * totalFetchCount) > 200000000) {
					//メモリ使用量確認のメッセージを表示する
					if (DialogResult.Cancel == MessageBox.Show(ResMgr.Msgs.M03613, ResMgr.ACAplName, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk)) {
						return;
					}
				}


				//一括取込処理オブジェクト
				//コマンドオブジェクトを生成しACFileSysへ渡す
				BulkFetchingCmdProc cmd = acFileList[currentFileIndex].GetBulkFetchingCmdProc(ResMgr.Params.MakeGifFromTime, ResMgr.Params.MakeGifToTime, ResMgr.Params.MakeGifGetInterval
					, ResMgr.Params.MakeGifWidth, ResMgr.Params.MakeGifHeight, ResMgr.MakeGifBGColor);
				// A null command means this file gives no bulk fetch; Exec runs the command, and
				// its resulting bitmaps are added in order.
				if (cmd != null) {
					ResMgr.ACFileSys.Exec(cmd);
					if (cmd.FetchingBmpArray != null && 0 < cmd.FetchingBmpArray.Length) {
						addBitmap(cmd.FetchingBmpArray);
					}
				}
			}
			catch (Exception ex) {
				ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M02509);
				MessageBox.Show(ResMgr.Msgs.M02509, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private Bitmap createThumb(Bitmap bmp) {
			//アスペクト比を維持して指定された画素数に収まるようにリサイズ
			//背景色を指定して補正(余白部分を塗る)
			return ACCom.ComFunc.AjustImageSize(bmp, ResMgr.Params.MakeGifWidth, ResMgr.Params.MakeGifHeight, ResMgr.MakeGifBGColor);
		}
		#endregion

		#region クリップボードから取込み(1st)
		private void btnImage_Click(object sender, EventArgs e) {
			try {
				//クリップボードに画像が無い場合nullが返る。（Mono では空のクリップボードで iData も null）
				IDataObject iData = Clipboard.GetDataObject();
				// Only a Bitmap is accepted from the clipboard; it is disposed once its thumbnail
				// has been made.
				Bitmap paste_image = iData == null ? null : (Bitmap)iData.GetData(DataFormats.Bitmap);
				if (paste_image != null) {
					addBitmap(createThumb(paste_image));
					paste_image.Dispose();
				}
				else {
					MessageBox.Show(ResMgr.Msgs.M0250D, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return;
				}
			}
			catch (Exception ex) {
				ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);
				MessageBox.Show(ResMgr.Msgs.M00026, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);

			}
		}
		#endregion

		#region ファイルから取込み(2nd)
		private void btnFile_Click(object sender, EventArgs e) {
			try {
				using (OpenFileDialog dialog = new OpenFileDialog()) {
					if (DialogResult.OK == dialog.ShowDialog()) {
						try {
							// The source image is released once the thumbnail has been made. A
							// load failure gets its own message, while the outer catch covers
							// errors from the dialog.
							using (Bitmap src = new Bitmap(dialog.FileName)) {
								addBitmap(createThumb(src));
							}
						}
						catch (Exception ex) {
							ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M0250E);
							MessageBox.Show(ResMgr.Msgs.M0250E, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}
				}
			}
			catch (Exception ex) {
				ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);
				MessageBox.Show(ResMgr.Msgs.M00026, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

		}
		#endregion

		#region クローズ
		private void btnClose_Click(object sender, EventArgs e) {
			// Confirms only when a created GIF still exists and has not been saved; "" fails
			// File.Exists, so there is no prompt after Modify.
			if (gifFilePath != null && System.IO.File.Exists(gifFilePath) && !savedGifFile) {
				if (MessageBox.Show(ResMgr.Msgs.M0360F, ResMgr.ACAplName, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.Cancel) {
					return;
				}
			}
			this.Close();
		}
		#endregion

		#region 終了
		/// <summary>
		/// GIFアニメ作成終了処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void WndGifAnimeCreator_FormClosing(object sender, FormClosingEventArgs e) {
			// Only the preview and the timer are shut down here; frame bitmaps and temp files are
			// released in Dispose.
			previewPanel.PreviewClosing();

			if (gifTimer != null) {
				gifTimer.Stop();
				gifTimer.Dispose();
			}
		}
		#endregion

		#region BGカラー指定
		private void btnGifBGColor_Click(object sender, EventArgs e) {

			using (ColorDialog dialog = new ColorDialog()) {
				dialog.Color = btnGifBGColor.BackColor;
				dialog.AnyColor = true;
				if (dialog.ShowDialog() == DialogResult.Cancel) {
					return;
				}

				btnGifBGColor.BackColor = dialog.Color;
				// The color is stored in ResMgr so that createThumb and the bulk fetch pad new
				// frames with it.
				ResMgr.MakeGifBGColor = dialog.Color;

			}
		}
		#endregion

		#endregion

		/// <summary>
		/// Declared with new, so calls through a Form or Component reference reach the base
		/// Dispose, not this one. The IDisposable re-implementation below routes using statements
		/// and interface calls here.
		/// </summary>
		public new void Dispose() {
			if (makeGifBitmap != null) {
				makeGifBitmap.Dispose();
			}

			foreach (Bitmap bmp in gifFrames) {
				bmp.Dispose();
			}

			//一時ファイルを削除する。
			foreach (string file in useTempFileList) {
				// Checked first, because a path may already be gone.
				if (File.Exists(file)) {
					File.Delete(file);
				}
			}
			base.Dispose();
		}

		/// <summary>
		/// Re-implementing the interface makes IDisposable.Dispose run the frame and temp-file
		/// cleanup above.
		/// </summary>
		void IDisposable.Dispose() {
			Dispose();
		}

		#region ボタン操作
		/// <summary>
		/// Create(GIF生成)ボタン
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnCreate_Click(object sender, EventArgs e) {
			try {
				//update Interval
				TextBox tb = txtGifUpdateInterval;
				int value;
				if (!int.TryParse(txtGifUpdateInterval.Text, out value)) {
					MessageBox.Show(ResMgr.Msgs.M00074, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					tb.Select();
					tb.Undo();
					tb.SelectAll();
					return;
				}

				// The update interval must be 10..9999 ms.
				if (10 > value || 9999 < value) {
					MessageBox.Show(ResMgr.Msgs.M0007D, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					tb.Select();
					tb.Undo();
					tb.SelectAll();
					return;
				}

				//トライアルを常に判定する
				trialLimit = true;
				trialChk();

				// Under trial, a frame list over the limit is refused without building anything.
				if (limitGifFrame < gifFrames.Count && trialLimit) {
					string msg = string.Format(ResMgr.Msgs.M0360D, (limitGifFrame + 1).ToString());
					MessageBox.Show(msg, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return;
				}

				ResMgr.Params.MakeGifUpdateInterval = value;

				// The GIF is built in a temp file; Save later copies it to the chosen place.
				gifFilePath = ACCom.ComFunc.GetTempFileName();

				// The interval is divided by 10 because GIF frame delays are stored in hundredths
				// of a second: 100 ms becomes 10.
				MakeAnimetedGifCmdProc command = new MakeAnimetedGifCmdProc(
					gifFrames.ToArray(),
					gifFilePath,
					ResMgr.Params.MakeGifUpdateInterval / 10,
					ResMgr.ThumbBGColor
					);
				ResMgr.ACFileSys.Exec(command);
				// On failure, the form stays in edit mode and the path is not tracked for cleanup.
				if (command.Result == false) {
					return;
				}
				useTempFileList.Add(gifFilePath);	//後始末用

				savedGifFile = false;

				// The previous result is released before the new file is loaded.
				if (makeGifBitmap != null) {
					makeGifBitmap.Dispose();
					makeGifBitmap = null;
				}
				makeGifBitmap = new System.Drawing.Bitmap(gifFilePath);


				picAfter.Image = makeGifBitmap;

				// Only multi-frame images animate; a single-frame result is shown still and the
				// timer stays off.
				if (System.Drawing.ImageAnimator.CanAnimate(picAfter.Image)) {
					picAfterGifAnimeStr = new ACThumbCom.GifAnimeStruct((Bitmap)picAfter.Image);
					// Each tick then advances one frame every update interval.
					gifTimer.Interval = ResMgr.Params.MakeGifUpdateInterval;
					gifTimer.Start();
				}

				// Switches to view mode: frame navigation is hidden, Save and Modify are enabled,
				// and Create and Apply are disabled.
				gifControlEnable(false);
			}
			catch (Exception ex) {
				ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);
				MessageBox.Show(ResMgr.Msgs.M00026, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void btnModify_Click(object sender, EventArgs e) {
			try {
				// The timer stops before the animation state and bitmap are dropped, so no tick
				// touches the disposed image.
				gifTimer.Stop();

				if (picAfterGifAnimeStr != null) {
					picAfterGifAnimeStr = null;
				}

				if (makeGifBitmap != null) {
					makeGifBitmap.Dispose();
					makeGifBitmap = null;
				}

				// The temp file stays in useTempFileList for Dispose; clearing the path only stops
				// Close and Save from using it.
				gifFilePath = "";
				savedGifFile = false;

				gifControlEnable(true);

				// Puts the current frame back into picAfter in place of the disposed GIF.
				displayGifFrame(currentFrameIndex);

			}
			catch (Exception ex) {
				ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);
				MessageBox.Show(ResMgr.Msgs.M00026, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void btnSave_Click(object sender, EventArgs e) {
			try {
				// Does nothing unless a created GIF file exists.
				string filePath = gifFilePath;
				//ファイル保存ダイヤルログ
				if (filePath != null && System.IO.File.Exists(filePath)) {
					// An open dialog serves as the save picker; with both existence checks off, a
					// new name can be entered.
					using (System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog()) {

						dlg.Title = ResMgr.Msgs.M00559;
						dlg.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
						dlg.FileName = "AnimatedGif.gif";
						dlg.Filter = "gif files (*.gif)|*.gif|All files (*.*)|*.*";
						dlg.CheckFileExists = false;
						dlg.CheckPathExists = false;
						if (System.Windows.Forms.DialogResult.OK != dlg.ShowDialog()) {
							dlg.Dispose();
							return;
						}

						//保存処理
						string outFileName = dlg.FileName;
						string path = Path.GetDirectoryName(outFileName);
						// The chosen folder must already exist.
						if (!Directory.Exists(path)) {
							MessageBox.Show(string.Format(ResMgr.Msgs.M0000B, path), ResMgr.ACAplName);
							return;
						}
						// An existing target is deleted after confirmation, because File.Copy
						// without overwrite fails on an existing file.
						if (File.Exists(outFileName)) {
							string msg = string.Format(ResMgr.Msgs.M00084, outFileName);
							if (MessageBox.Show(msg, ResMgr.ACAplName, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.Cancel) {
								return;
							}
							File.Delete(outFileName);
						}

						// The temp file itself stays in place until Dispose.
						File.Copy(filePath, outFileName);

						string logMsg = string.Format(ResMgr.Msgs.M02419, outFileName);
						ResMgr.ACLog.WriteLine(logMsg);
						MessageBox.Show(logMsg, ResMgr.ACAplName, MessageBoxButtons.OK);
						// Marks the GIF as saved, so Close no longer asks for confirmation.
						savedGifFile = true;
					}
				}
			}
			catch (Exception ex) {
				ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);
				MessageBox.Show(ResMgr.Msgs.M00026, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		#endregion

		#region コントロールを有効化、無効化する
		/// <summary>
		/// 編集中と、表示のみのgif作成パネルの表示を切り替えます。
		/// </summary>
		/// <param name="enable">trueで編集可能な状態にする falseで表示のみ</param>
		private void gifControlEnable(bool enable) {
			// Frame navigation and delete are shown only in edit mode.
			btnGifFrameTop.Visible = enable;
			btnGifFrameLeft.Visible = enable;
			txtGifFrameCount.Visible = enable;
			label3.Visible = enable;
			lbGifFrameCount.Visible = enable;
			btnGifFrameRight.Visible = enable;
			btnGifFrameTail.Visible = enable;
			btnDelFrame.Visible = enable;

			// Create needs at least one frame, even in edit mode.
			btnCreate.Enabled = 0 >= gifFrames.Count ? false : enable;
			btnSave.Enabled = !enable;
			btnModify.Enabled = !enable;
			btnApply.Enabled = enable;
			// Reads the selected file, so currentFileIndex must point to a file; bulk import is
			// offered only when that file supports it.
			btnApply2.Enabled = enable && acFileList[currentFileIndex].CanBulkFetchingOfImage();
			// The bulk time inputs follow the bulk button's state.
			groupBox2.Enabled = btnApply2.Enabled;
		}
		#endregion
	}
}
