using System.Collections.Generic;

namespace AssistCollector
{
    /// <summary>
    /// フォルダ作成クラス
    /// </summary>
    public class CreateFolderCmdProc : CmdProc
    {
        /// <summary>
        /// 現在のフォルダ作成コマンド
        /// </summary>
        private CreateFolderCmd currentCreateFolderCmd;

        /// <summary>
        /// 作成するフォルダのパス
        /// </summary>
        private string folderPath;


        /// <summary>
        /// Gets or sets the process result.
        /// </summary>
        public bool Result { get; set; }

        /// <summary>
        /// フォルダ作成クラスのインスタンスを初期化します.
        /// </summary>
        /// <param name="folderPath">作成するフォルダのパス</param>
        public CreateFolderCmdProc(string folderPath)
            : base(1)
        {           
            // Only stores the path; CreateFolderCmd creates the folder.
            this.folderPath = folderPath;
            CloseAtOnce = true;
        }

        /// <summary>
        /// 処理を準備し、結果を返します.
        /// </summary>
        /// <returns>true:成功, false:失敗</returns>
        public override bool CmdExecStart()
        {
            return true;
        }

        /// <summary>
        /// 指定されたフォルダ作成
        /// </summary>
        /// <param name="opeCount">動作カウント</param>
        /// <returns>フォルダ作成コマンドの列挙子</returns>
        public override IEnumerable<Cmd> GetCmdEnum(int opeCount)
        {           
            currentCreateFolderCmd = new CreateFolderCmd(folderPath);
            yield return currentCreateFolderCmd;
        }

        /// <summary>
        /// 処理後のセットアップ
        /// </summary>
        /// <param name="opeCount">現在の動作カウント</param>
        public override void CmdSetEnd(int opeCount)
        {
        }

        /// <summary>
        /// 全ての処理が終わった後の処理
        /// </summary>
        /// <param name="okCount">処理が成功した回数</param>
        public override void CmdExecEnd(int okCount)
        {
            // okCount above zero means the single create command succeeded.
            if (0 < okCount)
            {
                this.Result = true;
            }
            else
            {
                // On failure the message is both logged and sent to the progress listener.
                string errMessage = string.Format(ResMgr.Msgs.M00002, folderPath);
                ResMgr.ACLog.WriteLine(errMessage);
                progressingNotify(new ProgressingEventArgs(null, errMessage));
            }
        }
    }
}
