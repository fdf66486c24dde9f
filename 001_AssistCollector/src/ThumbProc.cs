using System;
using System.Threading;

namespace AssistCollector
{
    /// <summary>
    /// 要求を受けて処理を繰り返すバックグラウンド処理
    /// </summary>
    public class ThumbProc
    {
        /// <summary>
        /// The proc also runs this often without a request: ACThumbMgr moves GIF frames on and
        /// FolderObserver handles files that became due.
        /// </summary>
        private const int IdleIntervalMS = 100;

        private readonly AutoResetEvent requestEvent = new AutoResetEvent(false);
        private CancellationTokenSource cancelSource;
        private Thread thread;

        /// <summary>
        /// Runs proc over and over on a thread of its own until Close; between two runs it waits
        /// for Request or IdleIntervalMS.
        /// </summary>
        public void Start(Action<CancellationToken> proc)
        {
            cancelSource = new CancellationTokenSource();
            CancellationToken ctoken = cancelSource.Token;
            WaitHandle[] handles = new WaitHandle[] { requestEvent, ctoken.WaitHandle };

            thread = new Thread(() =>
            {
                while (!ctoken.IsCancellationRequested)
                {
                    try
                    {
                        proc(ctoken);
                    }
                    catch (Exception ex)
                    {
                        // One failed run does not end the loop.
                        ResMgr.ACLog.WriteException(ex, string.Format(ResMgr.Msgs.M0000E, proc.Method.Name));
                    }
                    WaitHandle.WaitAny(handles, IdleIntervalMS);
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        public void Request()
        {
            requestEvent.Set();
        }

        /// <summary>
        /// Cancels the token given to the proc and waits until the running proc returns.
        /// </summary>
        public void Close()
        {
            cancelSource.Cancel();
            thread.Join();
            cancelSource.Dispose();
            requestEvent.Close();
        }
    }
}
