using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace AssistCollector
{
    //===========================================================================
    //　csvファイルからデータインポートするプロセッサ
    public class ImportCmdProc : RegistBaseCmdProc
    {
        //------------------------------------------------------------
        //　ファイル登録中処理表示番号
        ImportFileCmd currentImportFileCmd;
        //　インポートヘッダー
        ExportInfo exportInfo;

        string resultFilePath;
        StreamWriter writer;
        StreamReader reader;

        //------------------------------------------------------------
        //　コンストラクタ
        public ImportCmdProc(ExportInfo exportInfo)
        {
            CloseAtOnce = false;
            SuspendDisplay = true;
            this.exportInfo = exportInfo;
        }

        //------------------------------------------------------------
        //　プロセッサ実行前条件取得
        //
        //　引き数
        //　戻り値　　：成功か否か
        public override bool CmdExecStart()
        {
            try
            {
                int totalLine = 0;

                using (StreamReader rd = new StreamReader(exportInfo.CSVFilePath))
                {
                    while (rd.ReadLine() != null)
                    {
                        ++totalLine;
                    }
                }

//------------------------------------------------------------
#if SHARE_WARE
//----------  ここから
                //　全体の試用制限チェック
                ACFileSys.TrialLimit = false;
                ACFileSys.TrialChk(totalLine);

                if (ACFileSys.TrialLimit == true)
                {
                    ResMgr.ACLog.WriteLine(ResMgr.Msgs.M00087);
                    return (false);
                }
//-------------- ここまで
#endif
//------------------------------------------------------------

                //　結果ファイル場所取得
                resultFilePath = Path.GetDirectoryName(exportInfo.CSVFilePath) + @"\Import_Result.txt";

                writer = new StreamWriter(resultFilePath, false, System.Text.Encoding.GetEncoding(exportInfo.CVSCharCode));
                reader = new StreamReader(exportInfo.CSVFilePath, System.Text.Encoding.GetEncoding(exportInfo.CVSCharCode));
                procCount = totalLine;
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);

                if (writer != null)
                {
                    writer.Close();
                    writer.Dispose();
                }

                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }

                return (false);
            }

            return (true);
        }

        //------------------------------------------------------------
        //　コマンド列挙
        public override IEnumerable<Cmd> GetCmdEnum(int opeCount)
        {
            currentImportFileCmd = null;
            string line = reader.ReadLine();
            ACFileInfo acFileInfo;
            string importLog;
            bool result = exportInfo.CSVDataToACFile(line, out acFileInfo, out importLog);
            try
            {
                writer.WriteLine((opeCount + 1).ToString("000000") + " : " + importLog);
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);
            }
            if (result == true)
            {
                currentImportFileCmd = new ImportFileCmd(acFileInfo);
                yield return currentImportFileCmd;
            }
        }

        public override void CmdSetEnd(int opeCount)
        {
            if (currentImportFileCmd != null)
            {
                if ((currentImportFileCmd.Result & 0x10000000u) == 0x10000000u)
                {
                    failCount++;
                }
                else if ((currentImportFileCmd.Result & 8u) == 8u)
                {
                    moveCount++;
                }
                else if ((currentImportFileCmd.Result & 16u) == 16u)
                {
                    skipCount++;
                }
                else if ((currentImportFileCmd.Result & 1u) == 1u)
                {
                    regCount++;

                    if ((currentImportFileCmd.Result & 2u) == 2u)
                    {
                        sameCount++;
                    }

                    if ((currentImportFileCmd.Result & 4u) == 4u)
                    {
                        simiCount++;
                    }
                }
            }
            else
            {
                failCount++;
            }
        }

        public override void CmdExecEnd(int okCount)
        {
            string workStr = string.Format(ResMgr.Msgs.M0301E, this.ProcCount, regCount, moveCount, skipCount, failCount);
            ResMgr.ACLog.WriteLine(workStr);
            if (writer != null)
            {
                writer.WriteLine(workStr);
            }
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

            if ((0 < this.addCount) || (0 < this.failCount))
            {
                workStr = string.Format(ResMgr.Msgs.M00040, this.addCount, this.failCount);
                ResMgr.ACLog.WriteLine(workStr);
                progressingNotify(new ProgressingEventArgs(null, workStr));
            }

            try
            {
                if (writer != null)
                {
                    writer.Close();
                    writer.Dispose();
                }

               if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);
            }
        }
    }
}
