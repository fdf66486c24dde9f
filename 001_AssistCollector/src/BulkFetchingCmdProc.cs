/*
 * Pulls frames from a time range of a media file and turns them into fixed-size bitmaps as a
 * series of progress steps. A subclass starts capture in CmdExecStart: a background task for SWF
 * files, or a MovieCapture2 for video. GetCmdEnum spends one step per whole second of the range
 * waiting on that capture. The last ten steps each convert a tenth of the captured image files
 * with AjustBitmapCmd2, appending to the shared fetchingBmpList. CmdExecEnd makes sure capture has
 * stopped, deletes the image files and logs how many bitmaps were gathered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using ACCom;
using Win32Wrapper;
using System.IO;
using DirectShowDotNetWrapper;
using System.Drawing;
using ACThumbCom;
using System.Drawing.Imaging;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// FetchingForm コマドを作成します
    /// </summary>
    public abstract class BulkFetchingCmdProc : CmdProc
    {
        protected ACFile acFile;
        protected DateTime fromTime;
        protected DateTime toTime;
        protected int getInterval;
        protected TimeSpan timeSpan;
        /// <summary>
        /// Time of day of fromTime to the whole second, with date and milliseconds dropped, passed
        /// on as the starting second; e.g. 00:01:05.700 gives 65.
        /// </summary>
        protected TimeSpan baseTime;
        protected int width;
        protected int height;
        protected Color color;

        /// <summary>
        /// Every AjustBitmapCmd2 of this run appends to this one list, so the resized bitmaps
        /// accumulate in slice order.
        /// </summary>
        protected List<Bitmap> fetchingBmpList;

        /// <summary>
        /// 取得ビットマップ
        /// </summary>
        public Bitmap[] FetchingBmpArray
        {
            get
            {
                // ToArray builds a new array on each read, so callers get a snapshot; the Bitmap
                // objects themselves are shared with the list.
                return fetchingBmpList.ToArray();
            }
        }

        public BulkFetchingCmdProc(ACFile acFile
            , DateTime fromTime
            , DateTime toTime
            , int getInterval
            , int width
            , int height
            , Color color
            ) : base(1)
        {
            this.acFile = acFile;
            this.fromTime = fromTime;
            this.toTime = toTime;
            this.getInterval = getInterval;
            this.timeSpan = toTime - fromTime;

            this.baseTime = new TimeSpan(fromTime.Hour, fromTime.Minute, fromTime.Second);

            this.width = width;
            this.height = height;
            this.color = color;

            this.CloseAtOnce = true;
            this.SuspendDisplay = false;
            this.SaveUndoCmd = false;

            // One waiting step per whole second of the range plus ten conversion steps; e.g. a
            // 30.8 s range gives 30 + 10 = 40. GetCmdEnum relies on procCount - 10 equalling the
            // truncated seconds of timeSpan.
            this.procCount = (int)timeSpan.TotalSeconds + 10;

            fetchingBmpList = new List<Bitmap>();
        }
    }

    /// <summary>
    /// 一括取得処理 SWFファイルを取得します
    /// </summary>
    public class BulkFetchingOfSWFCmdProc : BulkFetchingCmdProc
    {
        Task task;
        SaveException saveEx;
        string[] pathArray;

        WaitTaskCmd waitTaskCmd;
        AjustBitmapCmd2 ajustBitmapCmd2;

        public BulkFetchingOfSWFCmdProc(ACFile acFile
            , DateTime fromTime
            , DateTime toTime
            , int getInterval
            , int width
            , int height
            , Color color
            )
            : base(acFile, fromTime, toTime, getInterval, width, height, color)
        {
        }

        public override bool CmdExecStart()
        {
            System.GC.Collect();

            // End position in seconds from the start of the file; e.g. baseTime 60 and a 30 s
            // range give 90.
            int timeSize = (int)this.baseTime.TotalSeconds + (int)this.timeSpan.TotalSeconds;
            // Frames over the range plus one second; e.g. (30 + 1) * 1000 / 500 = 62 at a 500 ms
            // interval. A getInterval of zero throws DivideByZeroException here.
            int maxFrameCnt = ((int)this.timeSpan.TotalSeconds + 1) * 1000 / this.getInterval;
            double frameRate = ((double)getInterval)/1000;

            SpecificThumbParam param = new SpecificThumbParam(true
                , timeSize
                , (int)baseTime.TotalSeconds
                , false
                , 0
                , true
                , maxFrameCnt
                , frameRate
                , 0);

            // pathArray is written only inside this task, so the task must be waited on before
            // pathArray is read.
            task = Task.Factory.StartNew(
                () =>
                {
                    pathArray = ResMgr.ThumbCreatorProc.CreateSWFRowThumbs(acFile, this.width, this.height, param, out saveEx);
                    // A null result becomes an empty array, so the slicing and cleanup code can
                    // read Length without a null check.
                    if(pathArray == null) pathArray = new String[0];
                }
            );

            return true;
        }

        public override IEnumerable<Cmd> GetCmdEnum(int opeCount)
        {
            if (opeCount < (procCount - 10))
            {
                waitTaskCmd = new WaitTaskCmd(task, 500);
                yield return waitTaskCmd;
            }
            else
            {
                // The first conversion step joins and releases the task; nulling it makes later
                // steps and CmdExecEnd skip this block.
                if(task != null)
                {
                    task.Wait();
                    
                    task.Dispose();
                    task = null;
                }

                // Index within the conversion phase, 0 to 9, because the whole seconds of timeSpan
                // equal procCount - 10.
                int bmpOpeCount = opeCount - (int)timeSpan.TotalSeconds;
                // Slice size is a tenth of the paths, at least one. With 25 paths the size is 2:
                // step 0 takes 0..2, step 8 takes 16..18, and step 9 widens 18..20 to 18..25 to
                // take the remainder. With 5 paths, steps 5 to 9 get indices past the end, which
                // AjustBitmapCmd2 skips.
                int bmpNum = pathArray.Length / 10;
                if (bmpNum == 0) bmpNum = 1;
                int from = bmpOpeCount * bmpNum;
                int to = from + bmpNum;
                if (9 == bmpOpeCount && to < pathArray.Length)
                {
                    to = pathArray.Length;
                }

                ajustBitmapCmd2 = new AjustBitmapCmd2(this.acFile, pathArray, this.fetchingBmpList, from, to, width, height, color);
                yield return ajustBitmapCmd2;
            }
        }

        public override void CmdSetEnd(int opeCount)
        {
        }

        public override void CmdExecEnd(int okCount)
        {
            // Covers an end reached before the conversion phase, so pathArray is set before the
            // cleanup loop reads it.
            if (task != null)
            {
                task.Wait();
                
                task.Dispose();
                task = null;
            }

            // Each captured image file that still exists is deleted; any failure to delete is
            // ignored.
            for(int i = 0; i < this.pathArray.Length; i++)
            {
                if(File.Exists(pathArray[i]))
                {
                    try
                    {
                        File.Delete(pathArray[i]);
                    }
                    catch
                    {
                    }
                }
            }

            System.GC.Collect();

            string message = string.Format(ResMgr.Msgs.M000A0, this.fetchingBmpList.Count.ToString());
            ResMgr.ACLog.WriteLine(message);
            progressingNotify(new ProgressingEventArgs(null, message));
        }
    }

    /// <summary>
    /// 別スレッドでBitmapの調整を行います
    /// </summary>
    public class AjustBitmapCmd2 : Cmd
    {

        protected ACFile acFile;
        private string[] pathArray;
        private List<Bitmap> retBmpList;
        private int from;
        private int to;
        private int width;
        private int height;
        private Color color;

        public bool Result { get; set; }

        public AjustBitmapCmd2(ACFile acFile
            , string[] pathArray
            , List<Bitmap> retBmpList
            , int from
            , int to
            , int width
            , int height
            , Color color
            )
        {
            this.acFile = acFile;
            this.pathArray = pathArray;
            this.retBmpList = retBmpList;
            this.from = from;
            this.to = to;
            this.width = width;
            this.height = height;
            this.color = color;
        }

        protected override bool _exec(out Cmd undoCmd)
        {
            undoCmd = null;

            // Indices outside pathArray are skipped, so slices past the end add nothing. Each file
            // is loaded, resized through AjustImageSize, and only the resized copy is kept; the
            // using block disposes the loaded bitmap.
            for (int i = from; i < to; i++)
            {
                if (0 <= i && i < pathArray.Length)
                {
                    using (Bitmap bmp = new Bitmap(pathArray[i]))
                    {
                        retBmpList.Add(ACCom.ComFunc.AjustImageSize(bmp, width, height, this.color));
                    }
                }
            }

            System.GC.Collect();


            Result = true;
            return true;
        }
    }

    /// <summary>
    /// 一括取得処理 動画を取得します
    /// </summary>
    public class BulkFetchingOfVideoCmdProc : BulkFetchingCmdProc
    {
        protected string[] pathArray;

        MovieCapture2 movieCapture;

        BulkFetchingOfVideoCmd bulkFetchingOfVideoCmd;
        AjustBitmapCmd2 ajustBitmapCmd;

        public BulkFetchingOfVideoCmdProc(ACFile acFile
            , DateTime fromTime
            , DateTime toTime
            , int getInterval
            , int width
            , int height
            , Color color
            )
            : base(acFile, fromTime, toTime, getInterval, width, height, color)
        {
        }

        public override bool CmdExecStart()
        {
            System.GC.Collect();

            int timeSize = (int)this.baseTime.TotalSeconds + (int)this.timeSpan.TotalSeconds;
            int maxFrameCnt = ((int)this.timeSpan.TotalSeconds + 1) * 1000 / this.getInterval;
            double frameRate = ((double)getInterval) / 1000;

            SpecificThumbParam param = new SpecificThumbParam(true
                , timeSize
                , (int)baseTime.TotalSeconds
                , false
                , 0
                , true
                , maxFrameCnt
                , frameRate
                , 0);

            // Capture starts here and keeps running while the waiting steps poll its CurrentTime.
            movieCapture = new MovieCapture2(this.acFile.FullPath, param);
            movieCapture.StartCreateBitmap(); //サムネイル作成開始

            return true;
        }

        public override IEnumerable<Cmd> GetCmdEnum(int opeCount)
        {
            if (opeCount < (procCount - 10))
            {
                // Position in seconds this step waits for, one second past the step's offset from
                // baseTime; e.g. baseTime 60 at step 0 waits until 61.
                int waitTime = (int)baseTime.TotalSeconds + opeCount + 1;
                bulkFetchingOfVideoCmd = new BulkFetchingOfVideoCmd(acFile, movieCapture, waitTime);
                yield return bulkFetchingOfVideoCmd;
            }
            else
            {
                // pathArray stays null until capture is stopped, so this block runs once;
                // afterwards movieCapture is null and must not be used.
                if(this.pathArray == null)
                {
                    movieCapture.StopCreateBitmap();
                    pathArray = movieCapture.GetBitmap();

                    movieCapture.Dispose();
                    movieCapture = null;
                }

                int bmpOpeCount = opeCount - (int)timeSpan.TotalSeconds;
                int bmpNum = pathArray.Length / 10;
                if (bmpNum == 0) bmpNum = 1;
                int from = bmpOpeCount * bmpNum;
                int to = from + bmpNum;
                if (9 == bmpOpeCount && to < pathArray.Length)
                {
                    to = pathArray.Length;
                }

                ajustBitmapCmd = new AjustBitmapCmd2(this.acFile, pathArray, this.fetchingBmpList, from, to, width, height, color);
                yield return ajustBitmapCmd;
            }
        }

        public override void CmdSetEnd(int opeCount)
        {
        }

        public override void CmdExecEnd(int okCount)
        {
            // If the conversion phase was never reached, capture is stopped here so its files can
            // still be collected and deleted.
            if (this.pathArray == null)
            {
                movieCapture.StopCreateBitmap();
                pathArray = movieCapture.GetBitmap();

                movieCapture.Dispose();
                movieCapture = null;
            }

            for(int i = 0; i < this.pathArray.Length; i++)
            {
                if(File.Exists(pathArray[i]))
                {
                    try
                    {
                        File.Delete(pathArray[i]);
                    }
                    catch
                    {
                    }
                }
            }

            System.GC.Collect();

            string message = string.Format(ResMgr.Msgs.M000A0, this.fetchingBmpList.Count.ToString());
            ResMgr.ACLog.WriteLine(message);
            progressingNotify(new ProgressingEventArgs(null, message));
        }
    }

    /// <summary>
    /// BulkFetchingコマドを作成する引数を作成します
    /// </summary>
    public class BulkFetchingOfVideoCmd : Cmd
    {
        protected ACFile acFile;
        private MovieCapture2 movieCapture;
        private int waitTime;

        public bool Result { get; set; }

        public BulkFetchingOfVideoCmd(ACFile acFile, MovieCapture2 movieCapture, int waitTime)
        {
            this.acFile = acFile;
            this.movieCapture = movieCapture;
            this.waitTime = waitTime;
        }

        protected override bool _exec(out Cmd undoCmd)
        {
            undoCmd = null;

            // Polls every 500 ms until the capture position, truncated to whole seconds, reaches
            // waitTime, or ends earlier once CheckCreateBitmap returns true.
            while (this.waitTime > (int)movieCapture.CurrentTime)
            {
                if( movieCapture.CheckCreateBitmap())
                {
                    break;
                }
                System.Threading.Thread.Sleep(500);
            }

            Result = true;

            return true;
        }
    }

    /// <summary>
    /// BulkFetchingコマドを作成する引数を作成します
    /// </summary>
    public class AjustBitmapCmd : Cmd
    {

        protected ACFile acFile;
        private Bitmap[] bmpArray;
        private List<Bitmap> retBmpList;
        private int from;
        private int to;
        private int width;
        private int height;
        private Color color;

        public bool Result { get; set; }

        public AjustBitmapCmd(ACFile acFile
            , Bitmap[] bmpArray
            , List<Bitmap> retBmpList
            , int from
            , int to
            , int width
            , int height
            , Color color
            )
        {
            this.acFile = acFile;
            this.bmpArray = bmpArray;
            this.retBmpList = retBmpList;
            this.from = from;
            this.to = to;
            this.width = width;
            this.height = height;
            this.color = color;
        }

        protected override bool _exec(out Cmd undoCmd)
        {
            undoCmd = null;

            // Works on bitmaps already in memory. Each in-range source is resized into retBmpList,
            // then disposed, and its slot is set to null, so the caller's array no longer holds
            // usable bitmaps for that range.
            for (int i = from; i < to; i++)
            {
                if (0 <= i && i < bmpArray.Length)
                {
                    retBmpList.Add(ACCom.ComFunc.AjustImageSize(bmpArray[i], width, height, this.color));
                    bmpArray[i].Dispose();
                    bmpArray[i] = null;
                }
            }

            System.GC.Collect();


            Result = true;
            return true;
        }
    }
}
