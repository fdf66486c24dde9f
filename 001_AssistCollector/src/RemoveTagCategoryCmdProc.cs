/*
 * Wraps a single tag category removal as a one-operation process. The base is sized to 1, and
 * GetCmdEnum yields one RemoveTagCategoryCmd for the stored identifier and name. CloseAtOnce is
 * set, the start always succeeds, and the end hooks do nothing.
 */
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
            this.CloseAtOnce = true;
        }

        public override bool CmdExecStart()
        {
            return true;
        }

        public override IEnumerable<Cmd> GetCmdEnum(int opeCount)
        {
            yield return new RemoveTagCategoryCmd(this.identifier, this.categoryName);
        }

        public override void CmdSetEnd(int opeCount)
        {
        }

        public override void CmdExecEnd(int okCount)
        {
        }
    }
}
