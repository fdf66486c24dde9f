/*
 * Replays stored command sets, one set per operation index, and records how far it got so an
 * interrupted undo can be resumed. CmdSetEnd moves the progress mark forward. GetRestCmdProc
 * builds a new process from the sets not yet done, with the same closing and display options.
 */
using System.Collections.Generic;
using System.Linq;

namespace AssistCollector
{
    /// <summary>
    /// アンドゥ用のコマンドプロセス。
    /// 実行したコマンドセットの逆コマンドを、格納された順（新しい操作から）に再生する
    /// </summary>
    public class UndoCmdProc : CmdProc
    {
        private CmdSet[] cmdSets;

        /// <summary>実行を終えたコマンドセットの数（中断するとそれ以降は実行されない）</summary>
        private int doneCount = 0;

        public UndoCmdProc(CmdSet[] cmdSets, bool closeAtOnce, bool suspendDisplay)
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
            foreach (Cmd cmd in cmdSets[opeCount])
            {
                yield return cmd;
            }
        }

        public override void CmdSetEnd(int opeCount)
        {
            // Progress is taken from the index rather than counted, which assumes sets end in
            // index order. After index 2 ends, doneCount is 3.
            doneCount = opeCount + 1;
        }

        /// <summary>
        /// 中断で実行されなかったコマンドセット（次のアンドゥで続きを実行する。残りがなければ件数 0）
        /// </summary>
        public UndoCmdProc GetRestCmdProc()
        {
            // Example: with 5 sets and an interruption after index 1, doneCount is 2 and the rest
            // holds 3 sets. If every set finished, the rest holds no sets.
            return new UndoCmdProc(cmdSets.Skip(doneCount).ToArray(), CloseAtOnce, SuspendDisplay);
        }

        public override void CmdExecEnd(int okCount)
        {
            string msg = string.Format(ResMgr.Msgs.M0002F, okCount, ProcCount - okCount);
            ResMgr.ACLog.WriteLine(msg);
            progressingNotify(new ProgressingEventArgs(null, msg));
        }
    }
}
