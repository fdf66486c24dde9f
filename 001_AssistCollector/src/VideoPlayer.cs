using System;
using System.Drawing;
using System.Windows.Forms;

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
			moviePanel = new ACMoviePanel();
			// As GifPlayer: on player timeout the data is saved and the process ends.
			moviePanel.SetTimeoutAction(delegate()
			{
				ResMgr.ACLog.WriteLine(ResMgr.Msgs.M02105);
				MessageBox.Show(ResMgr.Msgs.M02105, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				ResMgr.Close(true);
				System.Diagnostics.Process.GetCurrentProcess().Kill();
			},
			ResMgr.Params.PlayerTimeout);
			moviePanel.Dock = DockStyle.Fill;
			MoviePartPanel.Controls.Add(moviePanel);
			moviePanel.MouseUp += new MouseEventHandler(moviePanel_MouseUp);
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
			return moviePanel.GetSnapShotImage(out exc);
		}
	}
}
