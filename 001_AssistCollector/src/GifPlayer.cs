/*
 * Shows a GIF animation and, during a slideshow, asks for the next item after a set number of
 * seconds. It uses a one-shot timer that is created on each load and disposed on close;
 * createPlayer must run first to create the panel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AssistCollector
{
	/// <summary>
	/// GIFアニメーション再生コントロールクラス
	/// </summary>
	public class GifPlayer : MoviePlayer
	{
		#region プロパティ
		/// <summary>
		/// GIFアニメーションスライドショー時の切り替え間隔時間
		/// </summary>
		public int SlideShowDispSec { get; set; }

		#endregion

		private ACMoviePanel moviePanel;
		private Timer dispTimer;

		/// <summary>
		/// ファイル読込中処理
		/// </summary>
		/// <param name="filePath">読み込むファイルパス</param>
		protected override void innerLoadFile(string filePath)
		{
			moviePanel.LoadFile(filePath, true);
			dispTimer = new Timer();
			dispTimer.Tick += new EventHandler(dispTimer_Tick);
			// Converts seconds to milliseconds, e.g. 5 gives 5000; a value of zero is rejected by
			// Timer.Interval.
			dispTimer.Interval = SlideShowDispSec * 1000;// mil.sec.
			dispTimer.Start();
		}

		/// <summary>
		/// 動画をクローズする
		/// </summary>
		protected override void innerRemoveFile()
		{
			if (dispTimer != null) {
				dispTimer.Stop();
				dispTimer.Dispose();
				dispTimer = null;
			}
			base.innerRemoveFile();
		}

		/// <summary>
		/// プレイヤーコントロールを作成する
		/// </summary>
		/// <returns>プレイヤーコントロール</returns>
		protected override IPlayer createPlayer()
		{
			moviePanel = createMoviePanel();
			return moviePanel;
		}

		#region 画像切り替え用タイマー処理
		private void dispTimer_Tick(object sender, EventArgs e)
		{
			// 表示を止める
			dispTimer.Stop();
			// The timer is stopped first, so each load advances the slideshow at most once.
			if (EnabledSlideShow) {
				notifyNextSlideShow();
			}
		}

		#endregion

		#region マスタボリューム設定
		/// <summary>
		/// マスタ音声レベル
		/// </summary>
		protected override int MasterVolume
		{
			// Volume is ignored for GIF playback.
			set { }
		}

		#endregion

		#region 静止画像取得
		/// <summary>
		/// 静止画像を取得する
		/// </summary>
		/// <returns>静止画像</returns>
		public override Bitmap GetCurrentBitmap()
		{
			Exception exc;
			// Any error reported by the snapshot call is discarded.
			return moviePanel.GetSnapShotImage(out exc);
		}
		#endregion
	}
}
