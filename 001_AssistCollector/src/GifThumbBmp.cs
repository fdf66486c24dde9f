/*
 * Animates a GIF thumbnail by switching the active frame of the base class bitmap in place. The
 * constructor reads every frame's delay once, selects frame 0 and schedules the first change.
 * UpdateFrame is meant to be polled. It advances one frame only after the scheduled UTC time has
 * passed and wraps to the first frame after the last. If a frame switch fails, the error is logged
 * and the animation stops for good.
 */
using System;
using System.Drawing;

namespace AssistCollector
{
    /// <summary>アニメーションGIFサムネイルイメージ</summary>
    public class GifThumbBmp : ThumbBmp
    {
        public int Index;
        DateTime nextUpdateTime;
        bool isError;
        /// <summary>
        /// Taken from the bitmap's first frame dimension and used for every frame count and frame
        /// selection.
        /// </summary>
        System.Drawing.Imaging.FrameDimension dimension;
        int frameCount;
        int currentFrame;
        /// <summary>
        /// Raw delays in 10 ms units, one per frame, indexed by currentFrame.
        /// </summary>
        int[] delayNumArr;

        /// <summary>次の更新時間</summary>
        public DateTime NextUpdateTime { get { return nextUpdateTime; } }
        /// <summary>エラー状態</summary>
        public bool IsError { get { return isError; } }

        public GifThumbBmp(ACFile acFile, int seqNo, System.Drawing.Bitmap bmp)
            : base(acFile, seqNo, ThumbType.Gif, bmp)
        {
            this.dimension =
                new System.Drawing.Imaging.FrameDimension(this.Bmp.FrameDimensionsList[0]);
            this.frameCount = this.Bmp.GetFrameCount(this.dimension);

            // フレーム数だけ、delayNumArrを作っておく。
            this.delayNumArr = new int[frameCount];
            // プロパティを取り出す
            for (int i = 0; i < frameCount; i++)
            {
                // Property 0x5100 is the GIF frame delay list: one 4-byte integer per frame, in
                // units of 10 ms. A raw value of 5 gives 50 ms. libgdiplus holds only the active
                // frame's delay, so each frame is selected before it is read.
                this.Bmp.SelectActiveFrame(this.dimension, i);
                byte[] byteArr = Bmp.GetPropertyItem(0x5100).Value;
                // A value shorter than (i+1)*4 bytes is read at offset 0. For frame 2, a 4-byte
                // value is read at offset 0, while a 12-byte value is read at offset 8.
                this.delayNumArr[i] = BitConverter.ToInt32(byteArr, byteArr.Length < (i + 1) * 4 ? 0 : i * 4);
            }
            // Switches back to the first frame so the shown image matches currentFrame = 0.
            this.Bmp.SelectActiveFrame(this.dimension, 0);

            this.currentFrame = 0;
            // 遅延時間は10msec単位
            this.nextUpdateTime =
                    DateTime.UtcNow.AddMilliseconds(this.delayNumArr[this.currentFrame] * 10);
            this.isError = false;
        }

        /// <summary>
        /// 次のフレームへ進める。指定時間が経過していなければ何もしない
        /// </summary>
        /// <returns>フレームを更新したときはtrue</returns>
        public bool UpdateFrame()
        {
            if (this.isError == false)
            {
                DateTime currentTime = DateTime.UtcNow;
                // However late the call, at most one frame is advanced per call.
                if (this.nextUpdateTime < currentTime)
                {
                    this.currentFrame++;
                    // With 3 frames, frame 2 increments to 3 and wraps to 0.
                    if (this.currentFrame >= this.frameCount)
                    {
                        this.currentFrame = 0;
                    }
                    try
                    {
                        this.Bmp.SelectActiveFrame(this.dimension, this.currentFrame);
                        // The next deadline is counted from now rather than from the missed
                        // deadline, so lateness is not caught up on.
                        this.nextUpdateTime =
                            currentTime.AddMilliseconds(this.delayNumArr[this.currentFrame] * 10);
                        return true;
                    }
                    catch (Exception e)
                    {
                        ResMgr.ACLog.WriteException(e, string.Format(
                                ResMgr.Msgs.M00036, ACFile.FullPath, SeqNo));
                        // Once set, every later call returns false without checking the time.
                        this.isError = true;
                    }
                }
            }
            return false;
        }
    }
}
