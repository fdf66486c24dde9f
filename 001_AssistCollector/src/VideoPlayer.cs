/*
 * Video player that creates a movie panel as its player control. During a slide show, it moves on
 * to the next file when playback completes.
 */
using System;
using System.Drawing;

namespace AssistCollector
{
	/// <summary>
	/// 動画再生コントロールクラス
	/// </summary>
	public class VideoPlayer : MoviePlayer
	{
		private ACMoviePanel moviePanel;

		/// <summary>
		/// プレイヤーコントロールを作成する
		/// </summary>
		/// <returns>プレイヤーコントロール</returns>
		protected override IPlayer createPlayer()
		{
			// Kept so GetCurrentBitmap can take snapshots. It is null until createPlayer has run.
			moviePanel = createMoviePanel();
			moviePanel.NotifyCompleted += new EventHandler(moviePanel_NotifyCompleted);

			return moviePanel;
		}

		/// <summary>
		/// 再生終了：スライドショー中は次のファイルへ
		/// </summary>
		private void moviePanel_NotifyCompleted(object sender, EventArgs e)
		{
			if (EnabledSlideShow) {
				notifyNextSlideShow();
			}
		}

		/// <summary>
		/// 静止画像を取得する
		/// </summary>
		/// <returns>静止画像</returns>
		public override Bitmap GetCurrentBitmap()
		{
			Exception exc;
			// The exception output is discarded, so the caller sees only the returned image.
			return moviePanel.GetSnapShotImage(out exc);
		}
	}
}
