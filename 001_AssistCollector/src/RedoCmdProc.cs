/*
 * Replays, in stored order, the command sets produced while undoing, with one set per operation
 * index. CmdSetEnd records how many sets have finished. After an interruption, GetRestCmdProc uses
 * that count to build a new process from the sets not yet run, keeping the same display options.
 */
using System.Collections.Generic;
using System.Linq;

namespace AssistCollector
{
    /// <summary>
    /// リドゥ用のコマンドプロセス。
    /// アンドゥで実行したコマンドセットの逆コマンドを、格納された順に再生する。
    /// UndoCmdProc の派生ではない（CmdProc は UndoCmdProc の実行からだけ RedoCmdProc を作る）
    /// </summary>
    public class RedoCmdProc : CmdProc
    {
        private CmdSet[] cmdSets;

        /// <summary>実行を終えたコマンドセットの数（中断するとそれ以降は実行されない）</summary>
        private int doneCount = 0;

        public RedoCmdProc(CmdSet[] cmdSets, bool closeAtOnce, bool suspendDisplay)
            : base(cmdSets.Length)
        {
            this.cmdSets = cmdSets;
            CloseAtOnce = closeAtOnce;
            SuspendDisplay = suspendDisplay;
        }

        public override bool CmdExecStart()
        {
            return true;
        }

        public override IEnumerable<Cmd> GetCmdEnum(int opeCount)
        {
            // The base constructor receives the number of sets, so each opeCount here indexes
            // exactly one stored set.
            foreach (Cmd cmd in cmdSets[opeCount])
            {
                yield return cmd;
            }
        }

        public override void CmdSetEnd(int opeCount)
        {
            // Stores one past the finished index. For example, after set 2 completes, doneCount is
            // 3, and Skip(3) starts the remainder at set 3.
            doneCount = opeCount + 1;
        }

        /// <summary>
        /// 中断で実行されなかったコマンドセット（次のリドゥで続きを実行する。残りがなければ件数 0）
        /// </summary>
        public RedoCmdProc GetRestCmdProc()
        {
            return new RedoCmdProc(cmdSets.Skip(doneCount).ToArray(), CloseAtOnce, SuspendDisplay);
        }

        public override void CmdExecEnd(int okCount)
        {
            // The failure count is ProcCount minus okCount. The message is logged and also sent as
            // a message notification with no maximum.
            string msg = string.Format(ResMgr.Msgs.M00032, okCount, ProcCount - okCount);
            ResMgr.ACLog.WriteLine(msg);
            progressingNotify(new ProgressingEventArgs(null, msg));
        }
    }
}
