/*
 * Plays SWF files by placing a Flash panel in the movie area, sizing it to fit for thumbnail
 * previews, and storing volume changes in the SWF preview volume parameter.
 */
using System.Drawing;
using System.Windows.Forms;

using Win32Wrapper;

namespace AssistCollector
{
	/// <summary>
	/// SWF再生コントロールクラス
	/// </summary>
	public class FlashPlayer : MoviePlayer
	{
		#region フィールド
		/// <summary>
		/// Flashプレイヤー
		/// </summary>
		private FlashPanel flashPanel;
		#endregion

		#region メソッド
		/// <summary>
		/// プレイヤーコントロールを作成する
		/// </summary>
		/// <returns>プレイヤーコントロール</returns>
		protected override IPlayer createPlayer()
		{
			flashPanel = new FlashPanel();
			MoviePartPanel.Controls.Add(flashPanel);
			flashPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			return flashPanel;
		}

		/// <summary>
		/// ファイル読込中処理
		/// </summary>
		/// <param name="filePath">読み込むファイルパス</param>
		protected override void  innerLoadFile(string filePath)
		{
			if (isThumbPreview) {
                // Fits the thumbnail size into the panel while keeping its aspect ratio, using
                // per-mille integer scaling. Example: a 400x200 panel with a 160x120 thumbnail
                // gives xx 2500, yy 1666 and ratio 1666, so the player is 266x199 and centered at
                // (67, 0).
                int xx = MoviePartPanel.Width * 1000 / ResMgr.Params.ThumbSize.Width;
                int yy = MoviePartPanel.Height * 1000 / ResMgr.Params.ThumbSize.Height;
                int ratio = xx < yy ? xx : yy;
                Size size = new Size(ResMgr.Params.ThumbSize.Width * ratio / 1000, ResMgr.Params.ThumbSize.Height * ratio / 1000);
				flashPanel.Dock = DockStyle.None;
				flashPanel.Size = size;
				flashPanel.Location = new Point((MoviePartPanel.Width - flashPanel.Width) / 2, (MoviePartPanel.Height - flashPanel.Height) / 2);
				// Anchoring on all sides lets the player stretch with the panel after this
				// placement.
				flashPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
				
			}
			Cursor cur = this.Cursor;
			this.Cursor = Cursors.WaitCursor;
			flashPanel.LoadFile(filePath);
			this.Cursor = cur;
		}
		#endregion

		#region マスタボリューム設定
		/// <summary>
		/// マスタ音声レベル
		/// </summary>
		protected override int MasterVolume
		{
			// The value is only stored in the parameter; nothing is passed to the panel here.
			set 
			{
				ResMgr.Params.PreviewSWFVolume = value; 
			}
		}
		#endregion

		#region 静止画像取得

        /// <summary>
        /// 静止画像を取得する
        /// </summary>
        /// <returns>静止画像</returns>
        public override Bitmap GetCurrentBitmap()
        {
			return flashPanel.GetCurrentBitmap();
        }
        #endregion
	}
}
