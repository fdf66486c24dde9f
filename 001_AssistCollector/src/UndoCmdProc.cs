using System.Collections.Generic;

namespace AssistCollector
{
    /// <summary>
    /// アンドゥ用のコマンドプロセス。
    /// 実行したコマンドセットの逆コマンドを、格納された順（新しい操作から）に再生する
    /// </summary>
    public class UndoCmdProc : CmdProc
    {
        private CmdSet[] cmdSets;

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
        }

        public override void CmdExecEnd(int okCount)
        {
            string msg = string.Format(ResMgr.Msgs.M0002F, okCount, ProcCount - okCount);
            ResMgr.ACLog.WriteLine(msg);
            progressingNotify(new ProgressingEventArgs(null, msg));
        }
    }
}
