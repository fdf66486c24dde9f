using System;

namespace AssistCollector
{
    /// <summary>
    /// 削除したリストを再追加するコマンド（DeleteOptListCmd のアンドゥ）
    /// </summary>
    public class ReAddOptListCmd : Cmd
    {
        private long listIdentifier;
        private OptFiles.Category type;

        public ReAddOptListCmd(long listIdentifier, OptFiles.Category type)
        {
            this.listIdentifier = listIdentifier;
            this.type = type;
        }

        protected override bool _exec(out Cmd undoCmd)
        {
            throw new NotImplementedException();
        }
    }
}
