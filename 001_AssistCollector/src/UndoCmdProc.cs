using System;
using System.Collections.Generic;

namespace AssistCollector
{
    /// <summary>
    /// アンドゥ用のコマンドプロセス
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
