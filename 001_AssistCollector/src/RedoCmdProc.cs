using System.Collections.Generic;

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
            foreach (Cmd cmd in cmdSets[opeCount])
            {
                yield return cmd;
            }
        }

        public override void CmdSetEnd(int opeCount)
        {
        }

        public override void CmdExecEnd(int okCount)
        {
            string msg = string.Format(ResMgr.Msgs.M00032, okCount, ProcCount - okCount);
            ResMgr.ACLog.WriteLine(msg);
            progressingNotify(new ProgressingEventArgs(null, msg));
        }
    }
}
