using System;
using System.Collections.Generic;

namespace AssistCollector
{
    /// <summary>
    /// リドゥ用のコマンドプロセス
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
            throw new NotImplementedException();
        }

        public override IEnumerable<Cmd> GetCmdEnum(int opeCount)
        {
            throw new NotImplementedException();
        }

        public override void CmdSetEnd(int opeCount)
        {
            throw new NotImplementedException();
        }

        public override void CmdExecEnd(int okCount)
        {
            throw new NotImplementedException();
        }
    }
}
