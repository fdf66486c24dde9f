/*
 * Builds an animated GIF from a set of bitmaps on a background task while the step loop tracks its
 * progress. CmdExecStart creates a GifFileCreator and starts MakeAnimetedGifFile2. Each step from
 * GetCmdEnum blocks in a MakeAnimetedGifCmd until the creator's PercentComplete reaches that
 * step's threshold. CmdExecEnd sets DoCancel, waits for the task, disposes the creator and reports
 * success or failure from the task's result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using ACCom;
using Win32Wrapper;
using DirectShowDotNetWrapper;
using System.Drawing;
using ACThumbCom;
using System.Drawing.Imaging;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace AssistCollector
{
    /// <summary>
    /// Animetion コマドを作成します
    /// </summary>
    public class MakeAnimetedGifCmdProc : CmdProc
    {
        private Bitmap[] bmpArray;
        private string destPath;
        private int delayTime;
        private Color bgColor;
        private GifFileCreator creator;
        private bool result;
        private Task task;
        private MakeAnimetedGifCmd makeAnimetedGifCmd;

        public bool Result
        {
            get
            {
                return result;
            }
        }

        public MakeAnimetedGifCmdProc(Bitmap[] bmpArray
            ,string destPath
            ,int delayTime
            ,Color bgColor
            ):base(100)
        {
            this.bmpArray = bmpArray;
            this.destPath = destPath;
            this.delayTime = delayTime;
            this.bgColor = bgColor;

            this.CloseAtOnce = true;
            this.SuspendDisplay = false;
            this.SaveUndoCmd = false;
        }

        public override bool CmdExecStart()
        {
            System.GC.Collect();

            // The creator gets its own copy of the array; the bitmaps inside it are the same
            // objects.
            creator = new GifFileCreator(bmpArray.ToArray());

            task = Task.Factory.StartNew(
                () =>
                {
                    result = creator.MakeAnimetedGifFile2(destPath, delayTime, bgColor);
                }
            );

            return true;
        }

        public override IEnumerable<Cmd> GetCmdEnum(int opeCount)
        {
            // Step n waits for PercentComplete to reach n + 1; e.g. step 0 waits for 1 and step 49
            // for 50.
            makeAnimetedGifCmd = new MakeAnimetedGifCmd(creator, opeCount + 1);
            yield return makeAnimetedGifCmd;
        }

        public override void CmdSetEnd(int opeCount)
        {
        }

        public override void CmdExecEnd(int okCount)
        {
            // DoCancel is set before waiting so a creator that is still running can see it. result
            // is read only after Wait returns, when the task has finished writing it.
            creator.DoCancel = true;
            task.Wait();

            task.Dispose();
        
            creator.Dispose();
            System.GC.Collect();
            
            string message = this.Result ? ResMgr.Msgs.M03612 : ResMgr.Msgs.M01203;
            ResMgr.ACLog.WriteLine(message);
            progressingNotify(new ProgressingEventArgs(null, message));
        }
    }

    /// <summary>
    /// Animetion コマドを作成する引数を作成します
    /// </summary>
    public class MakeAnimetedGifCmd : Cmd
    {
        GifFileCreator creator;
        public bool Result { get; set; }

        int waitCompVal;

        public MakeAnimetedGifCmd(GifFileCreator creator, int waitCompVal)
        {
            this.creator = creator;
            this.waitCompVal = waitCompVal;
        }

        protected override bool _exec(out Cmd undoCmd)
        {
            undoCmd = null;

            // Polls every 500 ms; the command completes once PercentComplete is at least
            // waitCompVal.
            while (this.waitCompVal > creator.PercentComplete)
            {
                System.Threading.Thread.Sleep(500);
            }

            Result = true;

            return true;
        }
    }
}
