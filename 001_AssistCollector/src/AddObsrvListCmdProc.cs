using System.Collections.Generic;

namespace AssistCollector
{
    /// <summary>
    /// 監視リスト追加処理クラス
    /// </summary>
    public class AddObsrvListCmdProc : CmdProc
    {
        /// <summary>
        /// 現在の監視リスト追加コマンド
        /// </summary>
        private AddObsrvListCmd currentAddObsrvListCmd;

        /// <summary>
        /// 監視リスト名称
        /// </summary>
        private string newName;

        /// <summary>
        /// 監視リストメモ
        /// </summary>
        private string newMemo;
        
        /// <summary>
        /// Gets or sets the process result.
        /// </summary>
        public bool Result { get; set; }

        /// <summary>
        /// 監視リスト追加クラスのインスタンスを初期化します
        /// </summary>
        /// <param name="newName">監視リスト名称</param>
        /// <param name="newMemo">監視リストメモ</param>
        public AddObsrvListCmdProc(string newName, string newMemo)
            : base(1)
        {
            // The name and memo are passed unchanged to AddObsrvListCmd.
            this.newName = newName;
            this.newMemo = newMemo;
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
        /// 監視リスト追加
        /// </summary>
        /// <param name="opeCount">動作カウント</param>
        /// <returns>監視リスト追加コマンドの列挙子</returns>
        public override IEnumerable<Cmd> GetCmdEnum(int opeCount)
        {
            // The field is assigned only when the iterator runs; CmdSetEnd reads its Result.
            currentAddObsrvListCmd = new AddObsrvListCmd(newName, newMemo);
            yield return currentAddObsrvListCmd;
        }

        /// <summary>
        /// 処理後のセットアップ
        /// </summary>
        /// <param name="opeCount">現在の動作カウント</param>
        public override void CmdSetEnd(int opeCount)
        {
            // This copies the outcome of the single add command.
            this.Result = this.currentAddObsrvListCmd.Result;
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
