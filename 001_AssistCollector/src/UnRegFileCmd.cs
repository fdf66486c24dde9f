using System;

namespace AssistCollector
{
    /// <summary>
    /// ファイル登録解除コマンド
    /// </summary>
    public class UnRegFileCmd : Cmd
    {
        private ACFile acFile;
        private bool result;

        public bool Result { get { return result; } }

        public UnRegFileCmd(ACFile acFile)
        {
            this.acFile = acFile;
        }

        protected override bool _exec(out Cmd undoCmd)
        {
            throw new NotImplementedException();
        }
    }
}
