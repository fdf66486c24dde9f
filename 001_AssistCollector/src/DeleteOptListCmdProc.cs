using System.Collections.Generic;
using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// 赤枠削除処理クラス
    /// </summary>
    public class DeleteOptListCmdProc : CmdProc
    {
        /// <summary>
        /// 現在の赤枠削除コマンド
        /// </summary>
        private DeleteOptListCmd currentDeleteOptListCmd;

        /// <summary>
        /// 赤枠ファイルの識別子
        /// </summary>
        private long listIdentifer;

        /// <summary>
        /// 赤枠の種別
        /// </summary>
        private OptFiles.Category type;

        /// <summary>
        /// 赤枠名称
        /// </summary>
        private string name;

        /// <summary>
        /// 赤枠の識別子
        /// </summary>
        public long ListIdentifier
        {
            get
            {
                return listIdentifer;
            }
        }

        /// <summary>
        /// Gets or sets the process result.
        /// </summary>
        public bool Result { get; set; }

        /// <summary>
        /// 赤枠削除クラスのインスタンスを初期化します
        /// </summary>
        /// <param name="listIdentifer">赤枠ファイルの識別子</param>
        /// <param name="type">赤枠の種別</param>
        /// <param name="name">赤枠名称</param>
        public DeleteOptListCmdProc(long listIdentifer, OptFiles.Category type, string name)
            : base(1)
        {
            // name is stored but is not used by the commands here.
            this.listIdentifer = listIdentifer;
            this.type = type;
            this.name = name;
            CloseAtOnce = true;
        }

        /// <summary>
        /// 処理を準備し、結果を返します.
        /// </summary>
        /// <returns>true:成功, false:失敗.</returns>
        public override bool CmdExecStart()
        {
            return true;
        }

        /// <summary>
        /// 赤枠削除
        /// </summary>
        /// <param name="opeCount">動作カウント</param>
        /// <returns>赤枠削除コマンドの列挙子</returns>
        public override IEnumerable<Cmd> GetCmdEnum(int opeCount)
        {
            // The field is assigned only when the iterator runs; CmdSetEnd reads its Result.
            currentDeleteOptListCmd = new DeleteOptListCmd(listIdentifer, type);
            yield return currentDeleteOptListCmd;
        }

        /// <summary>
        /// 処理後のセットアップ
        /// </summary>
        /// <param name="opeCount">現在の動作カウント</param>
        public override void CmdSetEnd(int opeCount)
        {
            // This copies the outcome of the single delete command.
            this.Result = this.currentDeleteOptListCmd.Result;
        }

        /// <summary>
        /// 全ての処理が終わった後の処理
        /// </summary>
        /// <param name="okCount">処理が成功した回数</param>
        public override void CmdExecEnd(int okCount)
        {
        }
    }
}
