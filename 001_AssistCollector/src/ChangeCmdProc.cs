/*
 * Applies one FileChangeDesc to each file in acFileArray and counts how many ChangeFileCmd runs
 * report success. For each index GetCmdEnum first yields the ChangeFileCmd, then every command the
 * description gives for that file's full path. It keeps the ChangeFileCmd so CmdSetEnd can check
 * its Result. CmdExecEnd logs the total, the successes and their difference as failures.
 */
using System.Collections.Generic;

namespace AssistCollector
{
    //===========================================================================
    //　変更を実行するプロセッサ
    public class ChangeCmdProc : CmdProc
    {
        ACFile[] acFileArray;
        FileChangeDesc desc;
        //　変更表示番号
        ChangeFileCmd currentChangeFileCmd;
        //　変更成功数
        int successCount;

        //------------------------------------------------------------
        //　コンストラクタ
        public ChangeCmdProc(ACFile[] acFileArray, FileChangeDesc desc)
            : base(acFileArray.Length)
        {
            this.acFileArray = acFileArray;
            this.desc = desc;
            CloseAtOnce = true;                 //　1件でも終了時処理をする
            SuspendDisplay = true;              //　再表示しない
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
            // The path is captured before the change command is yielded and run, so the later
            // commands get this value even if the change alters the file's path.
            string filePath = acFileArray[opeCount].FullPath;

            currentChangeFileCmd = new ChangeFileCmd(acFileArray[opeCount], desc);
            yield return currentChangeFileCmd;

            foreach(Cmd cmd in desc.GetActualFileCmd(filePath))
            {
                yield return cmd;
            }
        }

        public override void CmdSetEnd(int opeCount)
        {
            // Only the first command of each index is kept here, so the results of the extra
            // commands do not affect successCount.
            if (currentChangeFileCmd != null)
            {
                if (currentChangeFileCmd.Result == true)
                {
                    ++successCount;
                }
            }
        }

        public override void CmdExecEnd(int okCount)
        {
            // Failures are derived rather than counted; e.g. procCount 10 with 7 successes reports
            // 3.
            string localMsg = string.Format(ResMgr.Msgs.M00062, procCount, successCount, (procCount - successCount));
            ResMgr.ACLog.WriteLine(localMsg);
            progressingNotify(new ProgressingEventArgs(null, localMsg));
        }
    }
}
