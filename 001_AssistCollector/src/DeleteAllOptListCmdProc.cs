using System.Collections.Generic;
using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// すべての赤枠を削除するコマンド列挙子
    /// </summary>
    public class DeleteAllOptListCmdProc : CmdProc
    {
        /// <summary>
        /// 現在の赤枠削除コマンド
        /// </summary>
        private DeleteOptListCmd currentDeleteOptListCmd;
        
        /// <summary>
        /// 赤枠の種類
        /// </summary>
        private OptFiles.Category type;

        /// <summary>
        /// すべての赤枠のリスト
        /// </summary>
        private List<OptFiles> optFilesList;

        /// <summary>
        /// 処理に失敗した数
        /// </summary>
        private int ngCount;

        /// <summary>
        /// Gets or sets the process result.
        /// </summary>
        public bool Result { get; set; }

        /// <summary>
        /// 指定された種類の赤枠削除クラスのインスタンスを初期化します
        /// </summary>
        /// <param name="type">種類</param>
        public DeleteAllOptListCmdProc(OptFiles.Category type)
            : base(1)
        {
            // The list is filled in CmdExecStart and not in the constructor.
            optFilesList = new List<OptFiles>();
            this.type = type;
            CloseAtOnce = true;
        }

        /// <summary>
        /// 処理を準備し、結果を返します.
        /// </summary>
        /// <returns>true:成功, false:失敗.</returns>
        public override bool CmdExecStart()
        {
            // The matching lists are copied into a local list so that the indexes stay stable
            // while deletions run.
            foreach (OptFiles optFiles in ResMgr.OptFilesList.Enum(type))
            {
                optFilesList.Add(optFiles);

            }

            // Returning false when no list of this type exists starts no operation.
            if (optFilesList.Count == 0)
            {
                return false;
            }

            // procCount is set to the list count, giving one operation per list. For example, 3
            // lists give opeCount 0 to 2.
            procCount = optFilesList.Count;

            return true;
        }

        /// <summary>
        /// 赤枠削除
        /// </summary>
        /// <param name="opeCount">動作カウント</param>
        /// <returns>赤枠削除コマンドの列挙子</returns>
        public override IEnumerable<Cmd> GetCmdEnum(int opeCount)
        {
            // opeCount indexes optFilesList and stays below its count because of procCount.
            currentDeleteOptListCmd = new DeleteOptListCmd(optFilesList[opeCount].Identifier, optFilesList[opeCount].Type);
            yield return currentDeleteOptListCmd;
        }

        /// <summary>
        /// 処理後のセットアップ
        /// </summary>
        /// <param name="opeCount">現在の動作カウント</param>
        public override void CmdSetEnd(int opeCount)
        {
            // Failures are counted across operations. CmdExecEnd sets Result only when none
            // failed.
            if (!currentDeleteOptListCmd.Result)
            {
                ngCount++;
            }
        }

        /// <summary>
        /// 全ての処理が終わった後の処理
        /// </summary>
        /// <param name="okCount">処理が成功した回数</param>
        public override void CmdExecEnd(int okCount)
        {
            // Result stays false if any single deletion failed.
            if (ngCount == 0)
            {
                Result = true;
            }
        }      
    }
}
