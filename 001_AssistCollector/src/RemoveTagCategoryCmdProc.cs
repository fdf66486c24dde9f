using System;
using System.Collections.Generic;

namespace AssistCollector
{
    /// <summary>
    /// タグカテゴリ削除コマンド（処理要求）
    /// </summary>
    public class RemoveTagCategoryCmdProc : CmdProc
    {
        private long identifier;
        private string categoryName;

        public RemoveTagCategoryCmdProc(long identifier, string categoryName)
            : base(1)
        {
            this.identifier = identifier;
            this.categoryName = categoryName;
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
