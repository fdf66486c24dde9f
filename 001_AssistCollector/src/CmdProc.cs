/*
 * Abstract base for a batch of operations whose run loop is built once in the constructor as the
 * Proc delegate. For each index the loop runs the subclass's commands through execCmd, which
 * collects each command's inverse and replays them to roll back if a command fails, then calls
 * CmdSetEnd and reports progress in whole percent. Non-empty inverse sets are stacked newest first
 * and, when SaveUndoCmd is on, wrapped as an UndoCmdProc, or as a RedoCmdProc when this object is
 * itself an UndoCmdProc. CmdExecEnd runs at the end whether or not CmdExecStart succeeded.
 */
using ACCom;
using System;
using System.Collections.Generic;
using System.Threading;

namespace AssistCollector
{
    /// <summary>
    /// コマンドプロセスクラス。
    /// </summary>
    public abstract class CmdProc
    {
        #region protecrted member

        protected Action<object> proc;
        protected int procCount;

        #endregion

        #region private member

        /// <summary>
        /// Stays null until a run with SaveUndoCmd on gets past CmdExecStart.
        /// </summary>
        private CmdProc undoProc;

        #endregion

        #region public abstract method

        /// <summary>
        /// コマンドの開始。
        /// </summary>
        /// <remarks>コマンドの実行をはじめる時に呼ばれる</remarks>
        /// <returns>成功(true) / 失敗(false) を返す</returns>
        public abstract bool CmdExecStart();

        /// <summary>
        /// コマンド一覧の取得。
        /// </summary>
        /// <param name="opeCount"></param>
        /// <returns></returns>
        public abstract IEnumerable<Cmd> GetCmdEnum(int opeCount);

        /// <summary>
        /// コマンドセットの終了。
        /// </summary>
        /// <remarks>コマンドセットの実行が終了した時に呼ばれる</remarks>
        /// <param name="opeCount"></param>
        public abstract void CmdSetEnd(int opeCount);

        /// <summary>
        /// コマンドの終了。
        /// </summary>
        /// <param name="okCount"></param>
        public abstract void CmdExecEnd(int okCount);

        #endregion

        #region public properties
        /// <summary>
        /// コマンドのプロシジャを取得する。
        /// </summary>
        public Action<object> Proc
        {
            get
            {
                return proc;
            }
        }

        /// <summary>
        /// Number of operation indexes the loop runs; ACFileSys compares it with the undo limit.
        /// </summary>
        public int ProcCount
        {
            get
            {
                return procCount;
            }
        }

        /// <summary>
        /// すぐに閉じるプロパティ。
        /// </summary>
        public bool CloseAtOnce { get; set; }


        /// <summary>
        /// 表示の変更を抑制するプロパティ。
        /// </summary>
        public bool SuspendDisplay { get; set; }

        /// <summary>
        /// undo情報保存するプロパティ。
        /// </summary>
        public bool SaveUndoCmd { get; set; }

        /// <summary>
        /// キャンセルされたかを取得する。
        /// </summary>
        public bool IsCancel { get; set; }

        /// <summary>
        /// undo用のコマンドプロセス。
        /// </summary>
        public CmdProc UndoProc
        {
            get
            {
                return undoProc;
            }
        }

        #endregion

        #region public event
        public event ProgressingNotify ProgressingNotify;
        /// <summary>
        /// Raised on the worker thread that runs Proc.
        /// </summary>
        protected void progressingNotify(ProgressingEventArgs e)
        {
            if (ProgressingNotify != null)
            {
                ProgressingNotify(this, e);
            }
        }

        #endregion

        #region public method
        /// <summary>
        ///  コンストラクタ。
        /// </summary>
        /// <param name="opeCount">操作回数</param>
        public CmdProc(int opeCount)
        {
            procCount = opeCount;
            // Undo recording is on by default; ACFileSys can switch it off before running.
            SaveUndoCmd = true;

            proc = new Action<object>(
                (obj) =>
                    {
                        // The state object must be the CancellationTokenSource that doCommand
                        // passes to the Task.
                        CancellationTokenSource cts = (CancellationTokenSource)obj;
                        int progressNo = 0;
                        int progressCurrNo = 0;

                        int okCount = 0;
                        List<CmdSet> cmdExecLog = new List<CmdSet>();

                        if (CmdExecStart())
                        {
                            if (this.SuspendDisplay)
                            {
                                ResMgr.ACFileMgr.SuspendAllListDisplay();
                            }

                            for (int i = 0; i < procCount; i++)
                            {
                                // 終了要求があったら終了する
                                if (cts.IsCancellationRequested == true)
                                {
                                    // Cancellation is checked only between operations; inverses of
                                    // completed operations stay in the log, so a cancelled run can
                                    // still be undone.
                                    ResMgr.ACLog.WriteLine(ResMgr.Msgs.M00023);
                                    break;
                                }

                                // Null means this index failed and was already rolled back;
                                // CmdSetEnd is still called for it.
                                CmdSet stack = execCmd(i);
                                CmdSetEnd(i);

                                if (stack != null)
                                {
                                    // Counts successful indexes, including those that produced no
                                    // inverse commands.
                                    okCount++;
                                    // Empty sets, and every set while SaveUndoCmd is off, are not
                                    // logged.
                                    if (0 < stack.Count && this.SaveUndoCmd == true)
                                    {
                                        cmdExecLog.Insert(0, stack);    //逆実行用のコマンドを実行順と逆順に格納
                                    }
                                }

                                // Integer percent, reported only when it changes; e.g. with 250
                                // operations, indexes 0 and 1 give 0 and report nothing, index 2
                                // gives 300/250 = 1 and reports.
                                progressNo = (i + 1) * 100 / procCount;
                                if (progressNo != progressCurrNo)
                                {
                                    progressCurrNo = progressNo;
                                    progressingNotify(new ProgressingEventArgs(100, progressNo, ResMgr.Msgs.M0050A));
                                }
                            }

                            if (this.SuspendDisplay)
                            {
                                ResMgr.ACFileMgr.ResumeAllListDisplay();
                            }
                            if (this.SaveUndoCmd == true)
                            {
                                // Undoing yields a redo; any other subclass, redo included, yields
                                // an undo.
                                if (this is UndoCmdProc)
                                {
                                    undoProc = new RedoCmdProc(cmdExecLog.ToArray(), this.CloseAtOnce, this.SuspendDisplay);
                                }
                                else
                                {
                                    undoProc = new UndoCmdProc(cmdExecLog.ToArray(), this.CloseAtOnce, this.SuspendDisplay);
                                }
                            }
                        }
                        // Runs even when CmdExecStart failed, then with okCount 0.
                        CmdExecEnd(okCount);
                    }
                );
        }
        #endregion

        #region private method
        /// <summary>
        /// コマンド実行関数
        /// </summary>
        /// <param name="opeCount">操作の番号</param>
        /// <returns>成功(コマンドセット、コマンドなし)/ 失敗(null) を返す</returns>
        private CmdSet execCmd(int opeCount)
        {
            // Kept newest first through Insert(0), so replaying from the front undoes the latest
            // command first.
            List<Cmd> undoStack = new List<Cmd>();

            foreach (Cmd cmd in GetCmdEnum(opeCount))
            {
                Cmd undoCmd;
                // On failure, the inverses gathered so far for this index are run newest first,
                // restoring the state before the index began.
                if (Cmd.Status.Success != cmd.Exec(out undoCmd))
                {
                    //失敗したらundo stackをしておく
                    while (0 < undoStack.Count)
                    {
                        undoStack[0].Exec(out undoCmd);
                        undoStack.RemoveAt(0);
                    }
                    return null;
                }
                // A command that returns no inverse is not recorded, so it is neither rolled back
                // nor undone later.
                if (undoCmd != null)
                {
                    undoStack.Insert(0, undoCmd);    //逆実行用コマンドを格納
                }
            }
            // May be an empty set when no command returned an inverse; the loop counts it as a
            // success but does not log it.
            return new CmdSet(undoStack.ToArray());
        }
        #endregion
    }
}
