using System;

namespace AssistCollector
{
    /// <summary>
    /// 削除した絞り込みリストを再追加するコマンド（DeleteSearchListCmd のアンドゥ）
    /// </summary>
    public class ReAddSearchListCmd : Cmd
    {
        private long listIdentifier;

        public ReAddSearchListCmd(long listIdentifier)
        {
            this.listIdentifier = listIdentifier;
        }

        protected override bool _exec(out Cmd undoCmd)
        {
            throw new NotImplementedException();
        }
    }
}
