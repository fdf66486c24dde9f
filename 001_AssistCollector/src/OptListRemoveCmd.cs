using System;

namespace AssistCollector
{
    /// <summary>
    /// リストからファイルを取り除くコマンド
    /// </summary>
    public class OptListRemoveCmd : Cmd
    {
        private ACFile acFile;
        private ACOptFileList acOptFileList;

        public OptListRemoveCmd(ACFile acFile, ACOptFileList acOptFileList)
        {
            this.acFile = acFile;
            this.acOptFileList = acOptFileList;
        }

        protected override bool _exec(out Cmd undoCmd)
        {
            throw new NotImplementedException();
        }
    }
}
