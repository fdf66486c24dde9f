namespace AssistCollector
{
    /// <summary>
    /// ファイル登録系コマンドプロセスの基底クラス
    /// </summary>
    public abstract class RegistBaseCmdProc : CmdProc
    {
        protected ACFile[] acFileArray;
        protected string[] filePathArray;
        protected int dropIndex;

        protected int regCount;
        protected int moveCount;
        protected int skipCount;
        protected int failCount;
        protected int sameCount;
        protected int simiCount;
        protected int addCount;

        public bool CheckSPI { get; }

        protected RegistBaseCmdProc()
            : base(0)
        {
        }

        protected RegistBaseCmdProc(ACFile[] acFileArray, int dropIndex)
            : base(acFileArray.Length)
        {
            this.acFileArray = acFileArray;
            this.dropIndex = dropIndex;
        }

        protected RegistBaseCmdProc(string[] filePathArray, int dropIndex)
            : base(filePathArray.Length)
        {
            this.filePathArray = filePathArray;
            this.dropIndex = dropIndex;
        }
    }
}
