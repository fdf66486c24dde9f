using System;

namespace AssistCollector
{
    /// <summary>
    /// ファイル登録コマンド。Result は Results のフラグの組み合わせ
    /// </summary>
    public class RegistFileCmd : Cmd
    {
        private string filePath;
        private uint result;
        private ACFile acFile;

        public bool CheckSPI { get; set; }
        public uint Result { get { return result; } }
        public ACFile ACFile { get { return acFile; } }

        public RegistFileCmd(string filePath)
        {
            this.filePath = filePath;
        }

        protected override bool _exec(out Cmd undoCmd)
        {
            throw new NotImplementedException();
        }
    }
}
