using System;
using System.Drawing;
using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// 動画再生コントロール基底クラス
    /// </summary>
    public abstract class MoviePlayer : UserControl, IPreview
    {
        /// <summary>サムネイルプレビューか</summary>
        protected bool isThumbPreview;

        /// <summary>プレイヤーを配置するパネル</summary>
        protected Panel MoviePartPanel;

        public event MouseEventHandler FileMouseMove;
        public event EventHandler NotifyNextSlideShow;

        public int StretchToFit
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public bool EnabledSlideShow { get; set; }

        public bool IsThumbPreview
        {
            get { return isThumbPreview; }
            set { isThumbPreview = value; }
        }

        /// <summary>
        /// マスタ音声レベル
        /// </summary>
        protected virtual int MasterVolume
        {
            set { throw new NotImplementedException(); }
        }

        protected MoviePlayer()
        {
        }

        /// <summary>
        /// プレイヤーコントロールを作成する
        /// </summary>
        protected abstract IPlayer createPlayer();

        /// <summary>
        /// ファイル読込中処理
        /// </summary>
        protected virtual void innerLoadFile(string filePath)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 動画をクローズする
        /// </summary>
        protected virtual void innerRemoveFile()
        {
            throw new NotImplementedException();
        }

        public void LoadFile(ACFile acFile1, ACFile acFile2)
        {
            throw new NotImplementedException();
        }

        public void RemoveFile()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 静止画像を取得する
        /// </summary>
        public virtual Bitmap GetCurrentBitmap()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// スライドショーの次ファイルへの切り替えを通知する
        /// </summary>
        protected void notifyNextSlideShow()
        {
            throw new NotImplementedException();
        }

        protected void moviePanel_MouseUp(object sender, MouseEventArgs e)
        {
            throw new NotImplementedException();
        }
    }
}
