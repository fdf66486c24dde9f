using System;

namespace AssistCollector
{
    /// <summary>
    /// 削除した監視リストを再追加するコマンド（DeleteObsrvListCmd のアンドゥ）
    /// </summary>
    public class ReAddObsrvListCmd : Cmd
    {
        private long listIdentifier;

        public ReAddObsrvListCmd(long listIdentifier)
        {
            this.listIdentifier = listIdentifier;
        }

        protected override bool _exec(out Cmd undoCmd)
        {
            throw new NotImplementedException();
        }
    }
}
