using System.Collections.Generic;

namespace AssistCollector
{
    //===========================================================================
    //　ファイル登録プロセッサ
    public class RegistCmdProc : RegistBaseCmdProc
    {
        RegistFileCmd currentAddCmd;
        ChangeFileCmd currentChangeFileCmd;

        string[] tagArray;

        public RegistCmdProc(string[] filePathArray)
            : base(filePathArray, -1)
        {
            tagArray = null;

            CloseAtOnce = false;
            SuspendDisplay = true;
        }

        public RegistCmdProc(string[] filePathArray, string[] tagArray)
            : base(filePathArray, -1)
        {
            this.tagArray = tagArray;

            CloseAtOnce = false;
            SuspendDisplay = true;
        }

        //------------------------------------------------------------
        //　プロセッサ実行前条件取得
        //
        //　引き数
        //　戻り値　　：成功か否か
        public override bool CmdExecStart()
        {
//------------------------------------------------------------
#if SHARE_WARE
//----------  ここから
            //　全体の試用制限チェック
            ACFileSys.TrialLimit = false;
            ACFileSys.TrialChk(filePathArray.Length);

            if (ACFileSys.TrialLimit == true)
            {
                ResMgr.ACLog.WriteLine(ResMgr.Msgs.M00087);
                return (false);
            }
//-------------- ここまで
#endif
//------------------------------------------------------------
            return(true);
        }

        //------------------------------------------------------------
        //　コマンド列挙
        public override IEnumerable<Cmd> GetCmdEnum(int opeCount)
        {
            currentAddCmd = null;
            currentChangeFileCmd = null;

            currentAddCmd = new RegistFileCmd(filePathArray[opeCount]);
            yield return currentAddCmd;


            if( currentAddCmd.Stat == Cmd.Status.Success)
            {
                if ((currentAddCmd.Result & 8u) != 8u)
                {
                    if (tagArray != null)
                    {
                        if (0 < tagArray.Length)
                        {
                            FileChangeDesc desc = new FileChangeDesc();
                            desc.TagLines = tagArray;

                            currentChangeFileCmd = new ChangeFileCmd(currentAddCmd.ACFile, desc);
                            yield return currentChangeFileCmd;
                        }
                    }
                }
            }
        }

        public override void CmdSetEnd(int opeCount)
        {
            if (currentAddCmd != null)
            {
                if ((currentAddCmd.Result & 0x10000000u) == 0x10000000u)
                {
                    failCount++;
                }
                else if ((currentAddCmd.Result & 8u) == 8u)
                {
                    moveCount++;
                }
                else if ((currentAddCmd.Result & 16u) == 16u)
                {
                    skipCount++;
                }
                else if ((currentAddCmd.Result & 1u) == 1u)
                {
                    regCount++;
                    if ((currentAddCmd.Result & 2u) == 2u)
                    {
                        sameCount++;
                    }
                    if ((currentAddCmd.Result & 4u) == 4u)
                    {
                        simiCount++;
                    }
                }
            }
        }

        public override void CmdExecEnd(int okCount)
        {
            if (acFileArray == null)
            {
                string workStr = string.Format(ResMgr.Msgs.M0002E, this.ProcCount, regCount, moveCount, skipCount, failCount);
                ResMgr.ACLog.WriteLine(workStr);
                progressingNotify(new ProgressingEventArgs(null, workStr));

                if (0 < sameCount)
                {
                    workStr = string.Format(ResMgr.Msgs.M00031, sameCount);
                    ResMgr.ACLog.WriteLine(workStr);
                    this.CloseAtOnce = false;
                    progressingNotify(new ProgressingEventArgs(null, workStr));
                }

                if (0 < simiCount)
                {
                    workStr = string.Format(ResMgr.Msgs.M0009B, simiCount);
                    ResMgr.ACLog.WriteLine(workStr);
                    this.CloseAtOnce = false;
                    progressingNotify(new ProgressingEventArgs(null, workStr));
                }
            }

            if ((0 < this.addCount) || (0 < this.failCount))
            {
                string workStr = string.Format(ResMgr.Msgs.M00040, this.addCount, this.failCount);
                ResMgr.ACLog.WriteLine(workStr);
                progressingNotify(new ProgressingEventArgs(null, workStr));
                return;
            }
       }
    }
}
