using System;

namespace AssistCollector
{
    /// <summary>
    /// アンドゥ・リドゥのコマンドプロセスを管理する
    /// </summary>
    public class UndoCmdMgr
    {
        public int UndoCount
        {
            get { throw new NotImplementedException(); }
        }

        public int RedoCount
        {
            get { throw new NotImplementedException(); }
        }

        public int LimitCmdSetCount { get; set; }

        public void PutUndoCmdProc(UndoCmdProc proc)
        {
            throw new NotImplementedException();
        }

        public UndoCmdProc GetUndoCmdProc()
        {
            throw new NotImplementedException();
        }

        public void RtnUndoCmdProc(UndoCmdProc proc)
        {
            throw new NotImplementedException();
        }

        public void PutRedoCmdProc(RedoCmdProc proc)
        {
            throw new NotImplementedException();
        }

        public RedoCmdProc GetRedoCmdProc()
        {
            throw new NotImplementedException();
        }
    }
}
