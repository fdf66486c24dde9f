/*
 * Keeps one shared instance that runs file commands through an undo/redo manager, shows a modal
 * progress window while each command runs on a worker task, and passes change events to the UI
 * through ResMgr.UIInvoke. Exec, Undo and Redo each take a non-blocking gate, hand the command to
 * doCommand, store the inverse command it returns on the undo or redo side, and raise
 * ExecutedCommand. doCommand starts the command's Proc as a Task whose state is a cancellation
 * source that the window's stop button cancels, and blocks in ShowDialog until a continuation
 * reports completion. The InputAndChange methods read a new name, folder or date from a dialog and
 * wrap it in a ChangeCmdProc for Exec.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

using Microsoft.VisualBasic;
using System.Threading.Tasks;
using System.Threading;
using ACCom;
using ACThumbCom;
using System.Collections.Generic;


namespace AssistCollector
{
    public class ACFileSys
    {
        /// <summary>
        /// Only TrialChk writes this flag here, and it only ever sets it to true.
        /// </summary>
        public static bool TrialLimit = false;

        /// <summary>
        /// Names the file's recycle-bin copy by its Id padded to eight digits, e.g. Id 42 gives
        /// "&lt;folder&gt;\00000042.tmp", which is the "*.tmp" pattern that ClearRecycleBin
        /// deletes; the folder field is set in the private constructor, so Getinstance must have
        /// run first.
        /// </summary>
        public static string GetDeleteFilePath(ACFile acFile)
        {
            return recycleBinFolderPath + @"\" + acFile.Id.ToString("00000000") + ".tmp";
        }

        #region singleton

        private static ACFileSys acFileSys = null; //インスタンス保持用

        //ディスクリプタ以外からのインスタンス生成を防ぐためにデフォルトコンストラクタをprivate
        private ACFileSys()
        {
            // The folder path is copied once here, so later changes in ResMgr do not reach
            // GetDeleteFilePath or ClearRecycleBin.
            recycleBinFolderPath = ResMgr.ACRecycleBinFolderPath;

            undoCmdMgr = new UndoCmdMgr();
            // Starts signalled, so the first WaitOne(0) in Exec, Undo or Redo succeeds; being
            // auto-reset, each successful wait closes the gate until the finally block sets it
            // again.
            mutex = new AutoResetEvent(true);

            // Applies the undo limit now, and the subscription below applies it again whenever
            // parameters change.
            setACParams();
            ResMgr.Params.ACParamChanged += new ChangeParamEvent(Params_ACParamChanged);
        }

        /// <summary>
        /// Builds the instance on the first call and returns that same object on every later call.
        /// </summary>
        public static ACFileSys Getinstance()
        {
            //インスタンスがまだ生成されていない場合
            if (acFileSys == null)
            {
                //インスタンスを生成
                acFileSys = new ACFileSys();
            }

            //唯一のインスタンスを戻す
            return acFileSys;
        }
        #endregion

        /// <summary>
        /// アンドゥ可能かを取得する。
        /// </summary>
        public bool CanUndo
        {
            get
            {
                return 0 < undoCmdMgr.UndoCount;
            }
        }
        /// <summary>
        /// リドゥ可能かを取得する。
        /// </summary>
        public bool CanRedo
        {
            get
            {
                return 0 < undoCmdMgr.RedoCount;
            }
        }

        /// <summary>
        /// Raised on the calling thread after Exec, Undo and Redo, unlike the events below, which
        /// are handed to ResMgr.UIInvoke.
        /// </summary>
        public event EventHandler ExecutedCommand;

        public event ACFolderChangedEvent FolderChanged;
        public event ACTagChangedEvent TagChanged;
        public event ACOptFilesChangedEvent OptFilesChanged;
        public event ACSearchFilesChangedEvent SearchFilesChanged;
        public event ACTagCategoryChangedEvent TagCategoryCanged;

        private static string recycleBinFolderPath;
        private UndoCmdMgr undoCmdMgr;
        private AutoResetEvent mutex;
        private CancellationTokenSource saveCts;
        private WndProgress wndProgress;

        private void setACParams()
        {
            undoCmdMgr.LimitCmdSetCount = ResMgr.Params.UndoUpperLimit;
        }

        private void Params_ACParamChanged(object sender, ChangeParamEventArgs e)
        {
            setACParams();
        }

        public void TagChangedRaiseEvent(ACTagChangedEventArgs args)
        {
            if (TagChanged != null)
            {
                ResMgr.UIInvoke(() =>
                {
                    TagChanged(this, args);
                });
            }
        }
        public void FolderChangedRaiseEvent(ACFolderChangedEventArgs args)
        {
            if (FolderChanged != null)
            {
                ResMgr.UIInvoke(() =>
                {
                    FolderChanged(this, args);
                });
            }
        }
        public void OptFilesChangedRaiseEvent(ACOptFilesChangedEventArgs args)
        {
            if (OptFilesChanged != null)
            {
                ResMgr.UIInvoke(() =>
                {
                    OptFilesChanged(this, args);
                });
            }
        }
        public void SearchFilesChangedRaiseEvent(ACSearchFilesChangedEventArgs args)
        {
            if (SearchFilesChanged != null)
            {
                ResMgr.UIInvoke(() =>
                {
                    SearchFilesChanged(this, args);
                });
            }
        }
        public void TagCategoryCangedRaiseEvent(ACTagCategoryChangedEventArgs args)
        {
            if (TagCategoryCanged != null)
            {
                ResMgr.UIInvoke(() =>
                {
                    TagCategoryCanged(this, args);
                });

            }
        }

        /// <summary>
        /// コマンドの実行。
        /// </summary>
        /// <param name="cmdProc">コマンド</param>
        /// <returns>成功(true)／失敗(false)を返す</returns>
        public bool Exec(CmdProc cmdProc)
        {
            // Does not block: if another Exec, Undo or Redo still holds the gate, for example a
            // call made while the progress window is open, it logs and returns false; this early
            // return happens before the try, so the gate it never took is not set.
            if (mutex.WaitOne(0) == false)
            {
                ResMgr.ACLog.WriteLine(ResMgr.Msgs.M00024);
                return false;
            }


            try
            {
                //Undoのコマンドセット数を超えるときは、警告
                if (cmdProc.SaveUndoCmd == true && undoCmdMgr.LimitCmdSetCount < cmdProc.ProcCount)
                {
                    if (MessageBox.Show(ResMgr.Msgs.M00027, ResMgr.ACAplName, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel)
                    {
                        return false;
                    }
                    cmdProc.SaveUndoCmd = false;
                }

                //コマンドプロセスを実行する
                CmdProc undoProc = doCommand(cmdProc);

                //エクゼキュトのイベントはUIのアップデートのみで更新系の処理は行わないこと
                //undo系のコマンドは、ファイル系のメソッドで、イベントを発生させるのでここで起こさない。
                undoCmdMgr.PutUndoCmdProc(undoProc as UndoCmdProc);

                // Only UI refresh belongs in ExecutedCommand handlers; undo data has already been
                // stored at this point.
                if (this.ExecutedCommand != null)
                {
                    this.ExecutedCommand(this, new EventArgs());
                }

                // True means the command ran, not that every operation succeeded or that it was
                // not cancelled.
                return true;
            }
            finally
            {
                mutex.Set();
            }
        }

        /// <summary>
        /// アンドゥを行う
        /// </summary>
        /// <returns>成功(true)／失敗(false)を返す</returns>
        public bool Undo()
        {
            if (mutex.WaitOne(0) == false)
            {
                ResMgr.ACLog.WriteLine(ResMgr.Msgs.M00024);
                return false;
            }

            try
            {
                // Null when nothing is left to undo; the event is still raised and true returned.
                UndoCmdProc undoCmdProc = undoCmdMgr.GetUndoCmdProc();
                if (undoCmdProc != null)
                {
                    // Running an UndoCmdProc yields a RedoCmdProc, because the CmdProc loop wraps
                    // the inverse of an UndoCmdProc as a redo.
                    CmdProc redoCmdProc = doCommand(undoCmdProc); //undoコマンドを実行する
                    // Sets a stop left unreached stay on the undo side for the next Undo.
                    undoCmdMgr.RtnUndoCmdProc(undoCmdProc.GetRestCmdProc());
                    // The inverse of what was just undone becomes the next Redo.
                    undoCmdMgr.PutRedoCmdProc(redoCmdProc as RedoCmdProc);
                }

                //UndoStackからポップしたコマンドセットが無しことがあるのでEvent発行を行う。
                if (this.ExecutedCommand != null)
                {
                    this.ExecutedCommand(this, new EventArgs());
                }

                return true;
            }
            finally
            {
                mutex.Set();
            }
        }

        /// <summary>
        /// リドゥを行う
        /// </summary>
        /// <returns>成功(true)／失敗(false)を返す</returns>
        public bool Redo()
        {
            if (mutex.WaitOne(0) == false)
            {
                ResMgr.ACLog.WriteLine(ResMgr.Msgs.M00024);
                return false;
            }

            try
            {
                RedoCmdProc redoCmdProc = undoCmdMgr.GetRedoCmdProc();
                if (redoCmdProc != null)
                {
                    // Running a RedoCmdProc yields an UndoCmdProc, so the inverse goes back to the
                    // undo side below.
                    CmdProc undoCmdProc = doCommand(redoCmdProc); //redoコマンドを実行する
                    // Sets a stop left unreached stay on the redo side for the next Redo.
                    undoCmdMgr.PutRedoCmdProc(redoCmdProc.GetRestCmdProc());
                    undoCmdMgr.RtnUndoCmdProc(undoCmdProc as UndoCmdProc);
                }

                //RedoStackからポップしたコマンドセットが無しことがあるのでEvent発行を行う。
                if (this.ExecutedCommand != null)
                {
                    this.ExecutedCommand(this, new EventArgs());
                }

                return true;
            }
            finally
            {
                mutex.Set();
            }

        }

        public void InputAndChangeFileName(ACFile acFile)
        {
            // Interaction.InputBox returns an empty string on Cancel, so the length check makes
            // Cancel and an empty entry do nothing.
            string fileName = Microsoft.VisualBasic.Interaction.InputBox(ResMgr.Msgs.M00063, ResMgr.ACAplName, acFile.Name);
            if (fileName != null && fileName.Length > 0)
            {
                // The new name stays in the file's current folder; any existing file or folder
                // with that path stops the rename with a message.
                string fullPath = System.IO.Path.GetDirectoryName(acFile.FullPath) + @"\" + fileName;
                if (System.IO.File.Exists(fullPath) || System.IO.Directory.Exists(fullPath))
                {
                    System.Windows.Forms.MessageBox.Show(string.Format(ResMgr.Msgs.M0004A, fullPath), ResMgr.ACAplName);
                    return;
                }

                FileChangeDesc fileChangeDesc = new FileChangeDesc();
                fileChangeDesc.FullPath = fullPath;

                // Only FullPath is set in the description, and the result of Exec is not checked.
                ChangeCmdProc cmdProc = new ChangeCmdProc(new ACFile[] { acFile }, fileChangeDesc);
                Exec(cmdProc);
            }
        }

        public void InputAndChangeFolderName(ACFile[] acFileArray)
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                dlg.Description = ResMgr.Msgs.M00064;
                dlg.ShowNewFolderButton = true;

                // Preselects the first parent folder that still exists; comparing with the last
                // path checked skips files in the same folder, and if none exists the dialog keeps
                // its default folder.
                string currFolderPath = "";
                foreach (ACFile acFile in acFileArray)
                {
                    string folderPath = System.IO.Path.GetDirectoryName(acFile.FullPath);
                    if (currFolderPath != folderPath)
                    {
                        currFolderPath = folderPath;
                        if (!Directory.Exists(currFolderPath))
                        {
                            continue;
                        }
                        dlg.SelectedPath = currFolderPath;
                        break;
                    }
                }

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    FileChangeDesc fileChangeDesc = new FileChangeDesc();
                    fileChangeDesc.FolderPath = dlg.SelectedPath;

                    ChangeCmdProc cmdProc = new ChangeCmdProc(acFileArray, fileChangeDesc);
                    Exec(cmdProc);
                }
            }
        }

        public void InputAndChangeCreationDate(ACFile[] acFileArray)
        {
            using (DateTimeDialog dlg = new DateTimeDialog())
            {
                dlg.Text = ResMgr.Msgs.M00529;
                // A single file starts the dialog at its current creation date; any other count
                // starts at the present time.
                if (1 == acFileArray.Length)
                {
                    ACFileComInfo acFileComInf = acFileArray[0].GetComInfo();
                    dlg.SelectedDateTime = acFileComInf.CreationDate;
                }
                else
                {
                    dlg.SelectedDateTime = DateTime.Now;
                }
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    FileChangeDesc fileChangeDesc = new FileChangeDesc();
                    fileChangeDesc.CreationDate = dlg.SelectedDateTime;

                    ChangeCmdProc cmdProc = new ChangeCmdProc(acFileArray, fileChangeDesc);
                    Exec(cmdProc);
                }
            }
        }


        public void InputAndChangeRegistrationDate(ACFile[] acFileArray)
        {
            using (DateTimeDialog dlg = new DateTimeDialog())
            {
                dlg.Text = ResMgr.Msgs.M0052A;
                // Same selection rule as the creation date dialog, using the registration date.
                if (1 == acFileArray.Length)
                {
                    ACFileComInfo acFileComInf = acFileArray[0].GetComInfo();
                    dlg.SelectedDateTime = acFileComInf.RegistrationDate;
                }
                else
                {
                    dlg.SelectedDateTime = DateTime.Now;
                }
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    FileChangeDesc fileChangeDesc = new FileChangeDesc();
                    fileChangeDesc.RegistrationDate = dlg.SelectedDateTime;

                    ChangeCmdProc cmdProc = new ChangeCmdProc(acFileArray, fileChangeDesc);
                    Exec(cmdProc);
                }
            }
        }

        /// <summary>
        /// 類似画像チェックを行う
        /// </summary>
        /// <param name="acFile">基準ファイル</param>
        /// <param name="thSimilarCheck">類似判定のしきい値</param>
        public static List<ACFile> SimilarImageCheck(ACFile acFile, int thSimilarCheck)
        {
            // Three outcomes: an empty list when the file cannot be checked, null when it carries
            // state 0x01000000u, is missing or cannot be analysed, otherwise the matching files.
            List<ACFile> resultACFileList = new List<ACFile>();
            if (acFile.CanSimilarCheck() == false)
            {
                return resultACFileList;
            }
            if (acFile.IsDone(0x01000000u))
            {
                return null;
            }

            SimilarInfo simiInfo;
            SimilarInfo simiInfoCmp;
            // Analysis runs only once per file: the result is registered in ResMgr.SimilarInfoList
            // and written to the file, and state 0x10u makes later calls reuse it through
            // GetSimiInfo, while a failed analysis sets 0x01000000u so later calls return null at
            // once.
            if (acFile.IsDone(0x10u) == false)
            {
                if (false == acFile.Exists())
                {
                    return null;
                }
                simiInfo = acFile.AnalyzeImage();
                if (simiInfo == null)
                {
                    acFile.SetState(0x01000000u);
                    return null;
                }

                ResMgr.SimilarInfoList.Regist(acFile.Id, simiInfo);
                acFile.WriteSimiInfo(simiInfo);

                acFile.SetState(0x10u);
            }
            List<int> refAreaList = new List<int>();
            simiInfo = acFile.GetSimiInfo();
            // Candidate ids come from the shared list by threshold and are then confirmed one by
            // one with IsAreaMatch.
            List<int> similarFids = ResMgr.SimilarInfoList.GetSimilarData(simiInfo.ImgData, thSimilarCheck);

            if (0 < similarFids.Count)
            {
                // FileIdList is indexed directly by file id; the file itself, empty slots and
                // files with state 0x10000000u are skipped.
                List<ACFile> acFileidList = ResMgr.ACFileMgr.FileIdList;
                foreach (int fileId in similarFids)
                {
                    if (fileId != acFile.Id && acFileidList[fileId] != null && false == acFileidList[fileId].IsDone(0x10000000u))
                    {
                        simiInfoCmp = acFileidList[fileId].GetSimiInfo();
                        int ret = ACThumbCom.ImageData.IsAreaMatch(simiInfo.ImgData, simiInfoCmp.ImgData, thSimilarCheck);
                        // A negative result means no match; a non-negative value is used as the
                        // sort key.
                        if (0 <= ret)    //エリアマッチ
                        {
                            // refAreaList and the result list are filled at the same index, so
                            // results stay in ascending key order; e.g. keys 5, 2, 5 insert at 0
                            // (~-1), 0 (~-1), then at the found index 1, giving [2,5,5] with the
                            // later file ahead of the earlier 5.
                            int idx = refAreaList.BinarySearch(ret);
                            if (0 > idx)
                            {
                                idx = ~idx; //見つからないとき、見つかる場所が返ってくるのでビット反転

                            }
                            refAreaList.Insert(idx, ret);
                            resultACFileList.Insert(idx, acFileidList[fileId]);
                        }
                    }
                }
            }
            return resultACFileList;

        }

        /// <summary>
        /// コマンドプロセスを実行する。
        /// </summary>
        /// <param name="cmdProc">コマンドプロセス</param>
        /// <returns>undo用コマンドプロセス</returns>
        private CmdProc doCommand(CmdProc cmdProc)
        {
            // A fresh source per run is kept in saveCts so the stop button handler can reach it;
            // wndProgress is likewise kept for cmd_ProgressingNotify.
            using (CancellationTokenSource cts = new CancellationTokenSource())
            {
                saveCts = cts;
                using (wndProgress = new WndProgress())
                {
                    wndProgress.ClickStopButton += new EventHandler(wndProgress_ClickChancelButton);
                    wndProgress.CloseAtOnce = cmdProc.CloseAtOnce;

                    try
                    {
                        cmdProc.ProgressingNotify += new ProgressingNotify(cmd_ProgressingNotify);

                        // This picks the Task(Action<object>, object) overload, so the source
                        // travels as the state argument that Proc casts back, not as a token that
                        // Task itself observes.
                        var Task = new System.Threading.Tasks.Task(cmdProc.Proc, cts);
                        // Runs however the task ends, reads CloseAtOnce again because the command
                        // may change it while running, and sends a Completed status to the window.
                        var continueTask = Task.ContinueWith((prevTask) =>
                        {
                            wndProgress.CloseAtOnce = cmdProc.CloseAtOnce;
                            cmd_ProgressingNotify(this, new ProgressingEventArgs(ProgressStatus.Completed));
                        });

                        Task.Start();
                        // Blocks this thread in a modal loop while the worker runs; progress
                        // updates queued to ResMgr.UISyncContext are processed during it.
                        wndProgress.ShowDialog();
                        // Waits for the completion notice to finish before the window is disposed
                        // at the end of the using block.
                        continueTask.Wait();
                    }
                    finally
                    {
                        cmdProc.ProgressingNotify -= new ProgressingNotify(cmd_ProgressingNotify);
                    }

                    cmdProc.IsCancel = wndProgress.IsCancel;
                }
                wndProgress = null;
                saveCts = null;
            }

            // Null when SaveUndoCmd was off or CmdExecStart returned false.
            return cmdProc.UndoProc;
        }

        /// <summary>
        /// Queues UpdateProgress on ResMgr.UISyncContext and blocks the worker until it has run, so
        /// updates are applied one at a time and in order.
        /// </summary>
        private void cmd_ProgressingNotify(object sender, ProgressingEventArgs e)
        {
            using (CancellationTokenSource cts = new CancellationTokenSource())
            using (var showProgressTask = System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                wndProgress.UpdateProgress(e);
            }
            , cts.Token, TaskCreationOptions.None, ResMgr.UISyncContext))
            {
                showProgressTask.Wait();
            }
        }

        void wndProgress_ClickChancelButton(object sender, EventArgs e)
        {
            // Only requests cancellation; Proc checks the flag before each operation, so the
            // operation in progress still finishes.
            saveCts.Cancel();
        }

        /// <summary>
        /// Deletes every "*.tmp" file in the recycle-bin folder; failures are logged and not
        /// thrown.
        /// </summary>
        public void ClearRecycleBin()
        {
            try
            {
                ComFunc.ClearFiles(recycleBinFolderPath, "*.tmp");
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, string.Format(ResMgr.Msgs.M00005, (recycleBinFolderPath + @"\" + "*.tmp")));
            }
        }

        /// <summary>
        /// With ConditionalAttribute, calls to this method are left out unless the calling code
        /// defines SHARE_WARE.
        /// </summary>
        [Conditional("SHARE_WARE")]
        public static void TrialChk(int addCount)
        {
            if (false == ComFunc.ChkRandamValue(ResMgr.Params.Key))
            {
                // Compares the count after adding; e.g. 98 files plus 3 gives 101 and sets
                // TrialLimit, while 97 plus 3 gives 100 and does not.
                if (ResMgr.ACFileMgr.FileCount + addCount > 100)
                {
                    TrialLimit = true;
                }
            }
        }
    }
}
