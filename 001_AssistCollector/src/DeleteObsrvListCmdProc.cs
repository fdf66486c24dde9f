using System.Collections.Generic;
using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// 監視リスト削除処理クラス
    /// </summary>
    public class DeleteObsrvListCmdProc : CmdProc
    {
        /// <summary>
        /// 現在の監視リスト削除コマンド
        /// </summary>
        private DeleteObsrvListCmd currentDeleteObsrvListCmd;

        /// <summary>
        /// 監視リストファイルの識別子
        /// </summary>
        private long listIdentifer;

        /// <summary>
        /// 監視リスト名称
        /// </summary>
        private string name;
        
        /// <summary>
        /// 監視リストファイルの識別子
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
        /// 監視リスト削除クラスのインスタンスを初期化します
        /// </summary>
        /// <param name="listIdentifer">監視リストファイルの識別子</param>
        /// <param name="name">監視リスト名称</param>
        public DeleteObsrvListCmdProc(long listIdentifer, string name)
            : base(1)
        {
            // name is stored but is not passed to the delete command.
            this.listIdentifer = listIdentifer;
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
        /// 監視リスト削除
        /// </summary>
        /// <param name="opeCount">動作カウント</param>
        /// <returns>監視リスト削除コマンドの列挙子</returns>
        public override IEnumerable<Cmd> GetCmdEnum(int opeCount)
        {
            // The field is assigned only when the iterator runs; CmdSetEnd reads its Result.
            currentDeleteObsrvListCmd = new DeleteObsrvListCmd(listIdentifer);
            yield return currentDeleteObsrvListCmd;
        }

        /// <summary>
        /// 処理後のセットアップ
        /// </summary>
        /// <param name="opeCount">現在の動作カウント</param>
        public override void CmdSetEnd(int opeCount)
        {
            // This copies the outcome of the single delete command.
            this.Result = this.currentDeleteObsrvListCmd.Result;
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
