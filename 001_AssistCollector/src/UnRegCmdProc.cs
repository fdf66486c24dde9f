using System;
using System.Collections.Generic;

namespace AssistCollector
{
    /// <summary>
    /// ファイル登録解除（またはファイル削除）処理クラス
    /// </summary>
    public class UnRegCmdProc : CmdProc
    {
        private ACFile[] acFileArray;
        private bool deleteFile;

        public UnRegCmdProc(ACFile[] acFileArray, bool deleteFile)
            : base(acFileArray.Length)
        {
            this.acFileArray = acFileArray;
            this.deleteFile = deleteFile;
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
