/*
 * Holds the shared input and counters for file registration processes. Derived classes receive
 * either ACFile objects or raw file paths together with a drop index, and the base CmdProc is
 * sized to that array's length. The parameterless form starts with zero operations and no input
 * arrays.
 */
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

        /// <summary>
        /// Per-outcome tallies that derived processes fill as each file is handled.
        /// </summary>
        protected int regCount;
        protected int moveCount;
        protected int skipCount;
        protected int failCount;
        protected int sameCount;
        protected int simiCount;
        protected int addCount;

        /// <summary>
        /// 登録時に Susie プラグインでも種類を判定するか（ACFileFactory.Create の既定と同じ）
        /// </summary>
        public bool CheckSPI { get; } = true;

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
