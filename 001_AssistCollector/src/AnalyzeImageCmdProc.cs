/*
 * Runs an AnalyzeImageCmd for each file in acFileArray and tallies the outcomes into four
 * counters. GetCmdEnum creates one command for the index it gets and keeps it in analyzeImageCmd.
 * CmdSetEnd classifies that last command, so the two must be called in that order for each index.
 * CmdExecEnd writes one summary of the four counts to the log and the progress notification.
 */
using System.Collections.Generic;

namespace AssistCollector
{
    //===========================================================================
    //　選択した登録済み画像ファイル解析プロセッサ
    public class AnalyzeImageCmdProc : CmdProc
    {
        //　対象ファイル
        ACFile[] acFileArray;
        //------------------------------------------------------------
        //　画像解析コマンド表示番号
        AnalyzeImageCmd analyzeImageCmd;
        //　成功数
        int successCount;
        //　ファイル未検出数
        int notFoundCount;
        //　実行時エラー数
        int ngCount;
        //　処理不必要数
        int noProcCount;

        //------------------------------------------------------------
        //　コンストラクタ
        public AnalyzeImageCmdProc(ACFile[] acFileArray)
            : base(acFileArray.Length)
        {
            this.acFileArray = acFileArray;
            this.CloseAtOnce = true;                   //　1件でも終了時処理をする

            SuspendDisplay = false;
            SaveUndoCmd = false;
        }

        //------------------------------------------------------------
        //　プロセッサ実行前条件取得
        //
        //　引き数
        //　戻り値　　：成功か否か
        public override bool CmdExecStart()
        {
            return (true);
        }

        //------------------------------------------------------------
        //　コマンドを列挙
        //
        //　引き数
        //　戻り値　　：なし
        public override IEnumerable<Cmd> GetCmdEnum(int opeCount)
        {
            analyzeImageCmd = new AnalyzeImageCmd(acFileArray[opeCount]);
            yield return analyzeImageCmd;
        }

        public override void CmdSetEnd(int opeCount)
        {
            // The null guard covers a call made before any command has been enumerated.
            if (analyzeImageCmd != null)
            {
                // Order matters: a false Result counts as an error before NotFound or NoProc is
                // checked. Because AnalyzeImageCmd sets Result true for not-found and skipped
                // files, only a null analysis or an exception inside the command reaches ngCount;
                // e.g. 11 files could split into 5 success, 1 error, 2 not found and 3 no-process.
                if (analyzeImageCmd.Result == false)
                {
                    ++ngCount;
                }
                else if (analyzeImageCmd.NotFound == true)
                {
                    ++notFoundCount;
                }
                else if (analyzeImageCmd.NoProc == true)
                {
                    ++noProcCount;
                }
                else
                {
                    ++successCount;
                }
            }
        }

        public override void CmdExecEnd(int okCount)
        {
            // Arguments go in the order success, error, not-found, no-process.
            string localMsg = string.Format(ResMgr.Msgs.M00099, successCount, ngCount, notFoundCount, noProcCount);
            ResMgr.ACLog.WriteLine(localMsg);
            progressingNotify(new ProgressingEventArgs(null, localMsg));
        }
    }
}
