/*
 * Writes every non-null file held by the file manager to a CSV file, one line per file, and
 * creates the thumbnail folder. CmdExecStart collects the files, sets procCount to their number,
 * opens the writer (overwriting any existing file) and makes the folder; on failure it closes the
 * writer and returns false. GetCmdEnum writes the line for its index itself, yields no command and
 * counts successful writes in writeCounter. CmdExecEnd reports that count with the CSV path, then
 * closes the writer.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace AssistCollector
{
    //===========================================================================
    //　全データのエクスポートプロセッサ
    public class ExportCmdProc : CmdProc
    {
        ExportInfo exportInfo;
        //　対象ファイル
        ACFile[] acFileArray;
        //　対象ファイル
        List<ACFile> acFileList;
        //　ファイル書き込み
        StreamWriter writer;
        //　書き込み完了数
        int writeCounter;

        /// <summary>
        /// Constructed with a count of 0; the real count is set in CmdExecStart once the file list
        /// is known.
        /// </summary>
        public ExportCmdProc(ExportInfo exportInfo, ACFile[] acFileArray)
            : base(0)
        {
            CloseAtOnce = false;
            SuspendDisplay = true;

            this.acFileArray = acFileArray;
            this.exportInfo = exportInfo;
            acFileList = new List<ACFile>();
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
                foreach (ACFile file in ResMgr.ACFileMgr.FileIdList)
                {
                    // Null entries are dropped, so acFileList can be shorter than FileIdList, and
                    // the index passed to ACFileToCSVData is the position in this compacted list.
                    if (file != null)
                    {
                        acFileList.Add(file);
                    }
                }

                procCount = acFileList.Count;
                // An encoding value that GetEncoding does not recognize throws into the catch
                // below, before the folder is created.
                writer = new StreamWriter(exportInfo.CSVFilePath, false, System.Text.Encoding.GetEncoding(exportInfo.CVSCharCode));
                ACCom.ComFunc.MakeFolder(exportInfo.ThumbFolderPath);
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);
                // writer is null if opening it failed; it is non-null only when MakeFolder failed
                // afterwards.
                if (writer != null)
                {
                    writer.Close();
                    writer.Dispose();
                }
                return (false);
            }

            return (true);
        }

        //------------------------------------------------------------
        //　コマンドを列挙
        //
        //　引き数
        //　戻り値　　：なし
        public override IEnumerable<Cmd> GetCmdEnum(int opeCount)
        {
            // A failed line is logged and skipped without stopping the export, so writeCounter can
            // end below procCount.
            try
            {
                string wLine = exportInfo.ACFileToCSVData(acFileList[opeCount], opeCount);
                writer.WriteLine(wLine);
                ++writeCounter;
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);
            }
            // Nothing is yielded: the write happens during the enumeration itself, so no command
            // or undo entry results.
            yield break;
        }

        public override void CmdSetEnd(int opeCount)
        {
        }

        public override void CmdExecEnd(int okCount)
        {
            // Logs the number of written lines with the CSV path, then closes the writer, which
            // flushes any buffered lines.
            string workStr = string.Format(ResMgr.Msgs.M0301F, writeCounter, exportInfo.CSVFilePath);
            ResMgr.ACLog.WriteLine(workStr);
            progressingNotify(new ProgressingEventArgs(null, workStr));

            try
            {
                if (writer != null)
                {
                    writer.Close();
                    writer.Dispose();
                }
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);
            }

            return;
        }
    }
}
