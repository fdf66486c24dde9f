/*
 * Three drag-and-drop handlers, one per kind of destination list, turn dropped items into per-item
 * command sequences for a host that drives each handler through CmdExecStart, then GetCmdEnum and
 * CmdSetEnd once per item index, then CmdExecEnd. Each accepts either already-registered ACFile
 * objects or raw file paths; raw paths are first registered with RegistFileCmd. Follow-up commands
 * are issued only when registration reports Success. GetCmdEnum stores the commands it yields in
 * fields, and CmdSetEnd reads those fields to update counters, so the two must run in that order
 * for each item. CmdExecEnd logs the counters and sends them to the progress display.
 */
using System.Collections.Generic;


namespace AssistCollector{
  /// <summary>
  /// ドラッグアンドドロップファイルリスト登録コマンド（処理要求）　
  /// </summary>
  public class DropOptListCmdProc : RegistBaseCmdProc {
    #region フィールド

    /// <summary>
    /// 現在リストに登録コマンド
    /// </summary>
    OptListAddCmd currentOptListAddCmd;
    /// <summary>
    /// 現在ファイル登録コマンド
    /// </summary>
    RegistFileCmd currentAddCmd;
    /// <summary>
    /// タグ変更予約コマンド
    /// </summary>
    ChangeFileCmd currentChangeFileCmd;

    /// <summary>
    /// 付与タグ配列
    /// </summary>
    string[] tagArray;

    /// <summary>
    /// 登録先リスト
    /// </summary>
    protected ACOptFileList acOptFileList;

    #endregion//フィールド

    #region コンストラクタ

    /// <summary>
    /// ドラッグアンドドロップファイルリスト登録コマンドのインスタンスを初期化します。
    /// </summary>
    /// <param name="acFileArray">ACファイルの配列</param>
    /// <param name="acOptFileList">登録先リスト</param>
    /// <param name="insertIndex">挿入先インデックス</param>
    public DropOptListCmdProc(ACFile[] acFileArray, ACOptFileList acOptFileList, int insertIndex)
      : base(acFileArray, insertIndex) {
      // With this overload tagArray is null, so GetCmdEnum never issues the tag change step;
      // CloseAtOnce and SuspendDisplay are set identically in all three constructors.
      this.tagArray = null;
      this.acOptFileList = acOptFileList;
      this.CloseAtOnce = true;//処理完了後処理すぐ閉じる
      this.SuspendDisplay = true;//表示抑止
    }

    /// <summary>
    /// ドラッグアンドドロップファイルリスト登録コマンドのインスタンスを初期化します。
    /// </summary>
    /// <param name="filePathArray">ファイルパスの配列</param>
    /// <param name="acOptFileList">登録先リスト</param>
    /// <param name="insertIndex">挿入先インデックス</param>
    public DropOptListCmdProc(string[] filePathArray, ACOptFileList acOptFileList, int insertIndex)
      : base(filePathArray, insertIndex) {
      this.tagArray = null;
      this.acOptFileList = acOptFileList;
      this.CloseAtOnce = true;//処理完了後処理すぐ閉じる
      this.SuspendDisplay = true;//表示抑止
    }

    /// <summary>
    /// ドラッグアンドドロップファイルリスト登録コマンドのインスタンスを初期化します。
    /// </summary>
    /// <param name="filePathArray">ファイルパスの配列</param>
    /// <param name="acOptFileList">登録先リスト</param>
    /// <param name="insertIndex">挿入先インデックス</param>
    /// <param name="tagArray">付与タグ配列</param>
    public DropOptListCmdProc(string[] filePathArray, ACOptFileList acOptFileList, int insertIndex, string[] tagArray)
      : base(filePathArray, insertIndex) {
      // Only this overload supplies tags; a null or empty array also skips the tag step in
      // GetCmdEnum.
      this.tagArray = tagArray;
      this.acOptFileList = acOptFileList;
      this.CloseAtOnce = true;//処理完了後処理すぐ閉じる
      this.SuspendDisplay = true;//表示抑止
    }
    #endregion//コンストラクタ

    #region メソッド

    /// <summary>
    /// 処理を開始する前の準備処理を実行します。
    /// </summary>
    /// <returns>実行に成功した場合はtrue。それ以外はfalse。</returns>
    public override bool CmdExecStart() {
      // The trial check runs only for raw paths, sized by how many paths were dropped; ACFile
      // drops always pass.
      if (this.filePathArray != null) {
        // TrialLimit is a shared static flag, so it is cleared before TrialChk to keep a value
        // left from an earlier run from aborting this one.
        ACFileSys.TrialLimit = false;
        ACFileSys.TrialChk(this.filePathArray.Length);
        if (ACFileSys.TrialLimit) {
          ResMgr.ACLog.WriteLine(ResMgr.Msgs.M00087);
          return false;
        }
      }
      // Returning false after logging M00087 lets the host stop before any command is issued.
      return true;
    }

    /// <summary>
    /// ドラッグアンドドロップファイルリスト登録コマンドをリストで返します。
    /// </summary>
    /// <param name="opeCount">現在の処理数</param>
    /// <returns>ドラッグアンドドロップファイルリスト登録コマンドのリスト</returns>
    public override IEnumerable<Cmd> GetCmdEnum(int opeCount) {
      // Both fields are cleared before each item so that CmdSetEnd does not count a command left
      // over from the previous item, for example when registration fails and no list add is
      // issued.
      this.currentAddCmd = null;
      this.currentOptListAddCmd = null;

      // The ACFile branch only inserts into the list, so registration counters stay at zero in
      // this mode.
      if (acFileArray != null) {
        //ファイルリスト
        this.currentOptListAddCmd = new OptListAddCmd(acFileArray[opeCount], acOptFileList, base.dropIndex);
        yield return this.currentOptListAddCmd;
      } else {
        //パスリスト
        this.currentAddCmd = new RegistFileCmd(filePathArray[opeCount]);
        // Unlike the other two handlers, this one passes the base CheckSPI setting on to the
        // registration command.
        this.currentAddCmd.CheckSPI = base.CheckSPI;
        yield return this.currentAddCmd;
        // Stat is read after resuming from yield, which relies on the host running each yielded
        // command before asking for the next.
        if (this.currentAddCmd.Stat == Cmd.Status.Success) {
          //ファイル登録後、後続処理コマンドを連続で発行
          this.currentOptListAddCmd = new OptListAddCmd(this.currentAddCmd.ACFile, acOptFileList, base.dropIndex);
          yield return this.currentOptListAddCmd;
          // Tags are applied only when the list add succeeded, registration result lacks bit 8,
          // and at least one tag was supplied; a result of 0x9, for example, skips tagging.
          if ((this.currentOptListAddCmd.Stat == Cmd.Status.Success)
            && ((this.currentAddCmd.Result & 8) != 8)//移動ではなく
            && (this.tagArray != null) && (0 < this.tagArray.Length)) {
              // TagLines is set here, whereas DropTagListCmdProc sets AddTagLines on its
              // descriptor.
              FileChangeDesc desc = new FileChangeDesc();
              desc.TagLines = this.tagArray;
              this.currentChangeFileCmd = new ChangeFileCmd(this.currentAddCmd.ACFile, desc);
              yield return this.currentChangeFileCmd;
          }
        }
      }
    }

    /// <summary>
    /// 個々にコマンドが終了したあとの事後処理をします。
    /// </summary>
    /// <param name="opeCount">現在の処理数</param>
    public override void CmdSetEnd(int opeCount) {
      if (this.currentAddCmd != null) {//パスが渡された場合
        // The else-if order gives the failure bit priority and counts each item at most once:
        // 0x10000009 counts only as a failure, 0x18 only as a move, 0x7 as a registration plus
        // same and similar, and 0 is not counted at all.
        if ((this.currentAddCmd.Result & 0x10000000) == 0x10000000) {
          failCount++;
        } else if ((this.currentAddCmd.Result & 8) == 8) {
          moveCount++;
        } else if ((this.currentAddCmd.Result & 16) == 16) {
          skipCount++;
        } else if ((this.currentAddCmd.Result & 1) == 1) {
          regCount++;
          if ((this.currentAddCmd.Result & 2) == 2) {
            sameCount++;
          }
          if ((this.currentAddCmd.Result & 4) == 4) {
            simiCount++;
          }
        }
      }
      // When a list add was issued, addCount rises only if OrgIndex is -1, and the dropIndex
      // written below feeds the next item's OptListAddCmd; if the first add reports InsertIndex 4,
      // the second file's command is built with 4.
      if (this.currentOptListAddCmd != null) {//リストに登録するコマンドが発行されていた場合
        if (this.currentOptListAddCmd.OrgIndex == -1) {
          addCount++;
        }
        //次回処理は後方から行う
        base.dropIndex = this.currentOptListAddCmd.InsertIndex;
      }
    }

    /// <summary>
    /// ドラッグアンドドロップファイルリスト登録コマンドを全て処理したあとの事後処理をします。
    /// </summary>
    /// <param name="okCount">ドラッグアンドドロップファイルリスト登録コマンドの処理済み数</param>
    public override void CmdExecEnd(int okCount) {
      //パスが渡された場合
      if (this.acFileArray == null) {
        // The registration summary is built only for path drops, because the registration counters
        // change only when a RegistFileCmd was issued.
        string resultMsg = string.Format(ResMgr.Msgs.M0002E,
          this.ProcCount.ToString() // 処理総数
          , this.regCount.ToString() // 登録総数
          , this.moveCount.ToString() // 移動総数
          , this.skipCount.ToString() // スキップ総数
          , this.failCount.ToString() // 失敗総数
          );
        ResMgr.ACLog.WriteLine(resultMsg);
        this.progressingNotify(new ProgressingEventArgs(null, resultMsg));

        // Any same or similar hits clear CloseAtOnce, so the progress display stays open until
        // these notices have been seen.
        if (0 < sameCount) {
          string msg = string.Format(ResMgr.Msgs.M00031, sameCount.ToString());
          ResMgr.ACLog.WriteLine(msg);
          this.CloseAtOnce = false;
          this.progressingNotify(new ProgressingEventArgs(null, msg));
        }
        if (0 < simiCount) {
          string msg = string.Format(ResMgr.Msgs.M0009B, simiCount.ToString());
          ResMgr.ACLog.WriteLine(msg);
          this.CloseAtOnce = false;
          this.progressingNotify(new ProgressingEventArgs(null, msg));
        }
      }

      // The list summary is skipped when nothing was added and nothing failed, so a drop made up
      // only of items with OrgIndex other than -1 produces no final message.
      if ((0 < this.addCount)
        || (0 < this.failCount)) {
          string resultMsg = string.Format(ResMgr.Msgs.M00040,
          this.addCount.ToString(), this.failCount.ToString());
          ResMgr.ACLog.WriteLine(resultMsg);
          this.progressingNotify(new ProgressingEventArgs(null, resultMsg));
      }
    }
    #endregion//メソッド
  }

  /// <summary>
  /// ドラッグアンドドロップファイルタグ変更コマンド（処理要求）　
  /// </summary>
  public class DropTagListCmdProc : RegistBaseCmdProc {
    #region フィールド

    /// <summary>
    /// 対象タグ付与コマンド
    /// </summary>
    ChangeFileCmd currentChangeFileCmd;
    /// <summary>
    /// 現在ファイル登録コマンド
    /// </summary>
    RegistFileCmd currentAddCmd;

    /// <summary>
    /// タグ名配列
    /// </summary>
    string[] tagArray;

    /// <summary>
    /// 対象タグ付与カウント
    /// </summary>
    int chgCount;

    /// <summary>
    /// 登録先リスト
    /// </summary>
    protected ACTagFileList acTagFileList;

    #endregion//フィールド

    #region コンストラクタ

    /// <summary>
    /// ドラッグアンドドロップファイル変更コマンドのインスタンスを初期化します。
    /// </summary>
    /// <param name="acFileArray">ACファイルの配列</param>
    /// <param name="acTagFileList">登録先リスト</param>
    public DropTagListCmdProc(ACFile[] acFileArray, ACTagFileList acTagFileList)
      : base(acFileArray, -1) {
        // The tags come from the destination list's FilterCond, so each dropped file receives that
        // list's filter tags; -1 is passed to the base as the insert index because nothing is
        // inserted at a position.
        this.acTagFileList = acTagFileList;
        this.tagArray = acTagFileList.FilterCond.TagLines;
        this.CloseAtOnce = true;//処理完了後処理すぐ閉じる
        this.SuspendDisplay = true;//表示抑止
    }

    /// <summary>
    /// ドラッグアンドドロップファイル変更コマンドのインスタンスを初期化します。
    /// </summary>
    /// <param name="filePathArray">ファイルパスの配列</param>
    /// <param name="acTagFileList">登録先リスト</param>
    public DropTagListCmdProc(string[] filePathArray, ACTagFileList acTagFileList)
      : base(filePathArray, -1) {
        this.acTagFileList = acTagFileList;
        this.tagArray = acTagFileList.FilterCond.TagLines;
        this.CloseAtOnce = true;//処理完了後処理すぐ閉じる
        this.SuspendDisplay = true;//表示抑止
    }
    #endregion//コンストラクタ

    #region メソッド

    /// <summary>
    /// 処理を開始する前の準備処理を実行します。
    /// </summary>
    /// <returns>実行に成功した場合はtrue。それ以外はfalse。</returns>
    public override bool CmdExecStart() {
      // The trial check is the same as in DropOptListCmdProc: it applies only to raw paths and
      // resets the static flag first.
      if (this.filePathArray != null) {
        ACFileSys.TrialLimit = false;
        ACFileSys.TrialChk(this.filePathArray.Length);
        if (ACFileSys.TrialLimit) {
          ResMgr.ACLog.WriteLine(ResMgr.Msgs.M00087);
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// ドラッグアンドドロップファイル変更コマンドをリストで返します。
    /// </summary>
    /// <param name="opeCount">現在の処理数</param>
    /// <returns>ドラッグアンドドロップファイル変更コマンドのリスト</returns>
    public override IEnumerable<Cmd> GetCmdEnum(int opeCount) {
      // These fields are reset so that an item whose registration failed leaves
      // currentChangeFileCmd null and is not counted in chgCount.
      this.currentAddCmd = null;
      this.currentChangeFileCmd = null;

      // Files already registered go straight to the tag change step, using AddTagLines with the
      // list's filter tags.
      if (acFileArray != null) {
        //ファイルリスト
        FileChangeDesc desc = new FileChangeDesc();
        desc.AddTagLines = this.tagArray;
        this.currentChangeFileCmd = new ChangeFileCmd(acFileArray[opeCount],desc);
        yield return this.currentChangeFileCmd;
      } else {
        //パスリスト
        this.currentAddCmd = new RegistFileCmd(filePathArray[opeCount]);
        yield return this.currentAddCmd;
        // This depends on the host having executed the RegistFileCmd before resuming, as in the
        // other handlers.
        if (this.currentAddCmd.Stat == Cmd.Status.Success) {
          //ファイル登録後、タグ変更コマンド発行
          FileChangeDesc desc = new FileChangeDesc();
          desc.AddTagLines = this.tagArray;
          this.currentChangeFileCmd = new ChangeFileCmd(this.currentAddCmd.ACFile, desc);
          yield return this.currentChangeFileCmd;
        }
      }
    }

    /// <summary>
    /// 個々にコマンドが終了したあとの事後処理をします。
    /// </summary>
    /// <param name="opeCount">現在の処理数</param>
    public override void CmdSetEnd(int opeCount) {
      // The classification matches DropOptListCmdProc: failure bit first, then move, skip and
      // registration, with same and similar counted only for registrations.
      if (this.currentAddCmd != null) {//パスが渡された場合
        if ((this.currentAddCmd.Result & 0x10000000) == 0x10000000) {
          failCount++;
        } else if ((this.currentAddCmd.Result & 8) == 8) {
          moveCount++;
        } else if ((this.currentAddCmd.Result & 16) == 16) {
          skipCount++;
        } else if ((this.currentAddCmd.Result & 1) == 1) {
          regCount++;
          if ((this.currentAddCmd.Result & 2) == 2) {
            sameCount++;
          }
          if ((this.currentAddCmd.Result & 4) == 4) {
            simiCount++;
          }
        }
      }
      // chgCount rises whenever a tag change command was created for the item, which in path mode
      // means registration succeeded.
      if (this.currentChangeFileCmd != null) {//タグ変更コマンドが発行されていた場合
        chgCount++;
      }
    }

    /// <summary>
    /// ドラッグアンドドロップファイル変更コマンドを全て処理したあとの事後処理をします。
    /// </summary>
    /// <param name="okCount">ドラッグアンドドロップファイル変更コマンドの処理済み数</param>
    public override void CmdExecEnd(int okCount) {
      //パスが渡された場合
      if (this.acFileArray == null) {
        // This summary is identical to DropOptListCmdProc's, including clearing CloseAtOnce for
        // same or similar hits.
        string resultMsg = string.Format(ResMgr.Msgs.M0002E,
          this.ProcCount.ToString() // 処理総数
          , this.regCount.ToString() // 登録総数
          , this.moveCount.ToString() // 移動総数
          , this.skipCount.ToString() // スキップ総数
          , this.failCount.ToString() // 失敗総数
          );
        ResMgr.ACLog.WriteLine(resultMsg);
        this.progressingNotify(new ProgressingEventArgs(null, resultMsg));

        if (0 < sameCount) {
          string msg = string.Format(ResMgr.Msgs.M00031, sameCount.ToString());
          ResMgr.ACLog.WriteLine(msg);
          this.CloseAtOnce = false;
          this.progressingNotify(new ProgressingEventArgs(null, msg));
        }
        if (0 < simiCount) {
          string msg = string.Format(ResMgr.Msgs.M0009B, simiCount.ToString());
          ResMgr.ACLog.WriteLine(msg);
          this.CloseAtOnce = false;
          this.progressingNotify(new ProgressingEventArgs(null, msg));
        }
      }
      // M0001E reports tag changes and failures, and it is logged only when at least one of them
      // is nonzero.
      if ((0 < chgCount)
        || (0 < failCount)) {
          string resultMsg = string.Format(ResMgr.Msgs.M0001E,
          chgCount.ToString(), this.failCount.ToString());
          ResMgr.ACLog.WriteLine(resultMsg);
          this.progressingNotify(new ProgressingEventArgs(null, resultMsg));
      }
    }
    #endregion//メソッド
  }

  /// <summary>
  /// ドラッグアンドドロップファイルフォルダ変更コマンド（処理要求）　
  /// </summary>
  public class DropFolderListCmdProc : RegistBaseCmdProc {
    #region フィールド

    /// <summary>
    /// ファイル情報変更コマンド
    /// </summary>
    ChangeFileCmd currentChangeFileCmd;
    /// <summary>
    /// 対象フォルダに移動コマンド
    /// </summary>
    MoveFileCmd currentMoveFileCmd;
    /// <summary>
    /// 現在ファイル登録コマンド
    /// </summary>
    RegistFileCmd currentAddCmd;

    /// <summary>
    /// フォルダパス
    /// </summary>
    string folderPath;

    /// <summary>
    /// 対象フォルダに移動カウント
    /// </summary>
    int folderMoveCount;

    /// <summary>
    /// 登録先リスト
    /// </summary>
    protected ACFolderFileList acFolderFileList;

    #endregion//フィールド

    #region コンストラクタ

    /// <summary>
    /// ドラッグアンドドファイルフォルダ変更コマンドのインスタンスを初期化します。
    /// </summary>
    /// <param name="acFileArray">ACファイルの配列</param>
    /// <param name="acFolderFileList">登録先リスト</param>
    public DropFolderListCmdProc(ACFile[] acFileArray, ACFolderFileList acFolderFileList)
      : base(acFileArray, -1) {
        // The destination folder is read once from the list's FolderCond, so later changes to that
        // condition do not affect this drop.
        this.acFolderFileList = acFolderFileList;
        this.folderPath = acFolderFileList.FolderCond.FolderCond;
        this.CloseAtOnce = true;//処理完了後処理すぐ閉じる
        this.SuspendDisplay = true;//表示抑止
    }

    /// <summary>
    /// ドラッグアンドドファイルフォルダ変更コマンドのインスタンスを初期化します。
    /// </summary>
    /// <param name="filePathArray">ファイルパスの配列</param>
    /// <param name="acFolderFileList">登録先リスト</param>
    public DropFolderListCmdProc(string[] filePathArray, ACFolderFileList acFolderFileList)
      : base(filePathArray, -1) {
        this.acFolderFileList = acFolderFileList;
        this.folderPath = acFolderFileList.FolderCond.FolderCond;
        this.CloseAtOnce = true;//処理完了後処理すぐ閉じる
        this.SuspendDisplay = true;//表示抑止
    }
    #endregion//コンストラクタ

    #region メソッド

    /// <summary>
    /// 処理を開始する前の準備処理を実行します。
    /// </summary>
    /// <returns>実行に成功した場合はtrue。それ以外はfalse。</returns>
    public override bool CmdExecStart() {
      // The same trial gate as the other handlers applies, and only for raw paths.
      if (this.filePathArray != null) {
        ACFileSys.TrialLimit = false;
        ACFileSys.TrialChk(this.filePathArray.Length);
        if (ACFileSys.TrialLimit) {
          ResMgr.ACLog.WriteLine(ResMgr.Msgs.M00087);
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// ドラッグアンドドロップファイルフォルダ変更コマンドをリストで返します。
    /// </summary>
    /// <param name="opeCount">現在の処理数</param>
    /// <returns>ドラッグアンドドロップファイルフォルダ変更コマンドのリスト</returns>
    public override IEnumerable<Cmd> GetCmdEnum(int opeCount) {
      // All three command fields are cleared so that CmdSetEnd sees only the commands issued for
      // the current item.
      this.currentAddCmd = null;
      this.currentChangeFileCmd = null;
      this.currentMoveFileCmd = null;

      if (acFileArray != null) {
        //ファイルリスト
        FileChangeDesc desc = new FileChangeDesc();
        // The target path joins the folder and the file name with a backslash; a folder of D:\Pics
        // and a file named a.jpg give D:\Pics\a.jpg.
        desc.FullPath = this.folderPath + "\\" + this.acFileArray[opeCount].Name;
        this.currentMoveFileCmd = new MoveFileCmd(this.acFileArray[opeCount].FullPath, desc.FullPath);
        // The move is yielded before the ChangeFileCmd, and both use the same descriptor, so the
        // file's recorded FullPath becomes the move destination.
        yield return this.currentMoveFileCmd;
        this.currentChangeFileCmd = new ChangeFileCmd(acFileArray[opeCount], desc);
        yield return this.currentChangeFileCmd;
      } else {
        //パスリスト
        this.currentAddCmd = new RegistFileCmd(filePathArray[opeCount]);
        yield return this.currentAddCmd;
        // The move and change run only after a successful registration, using the path and name of
        // the ACFile that registration produced.
        if (this.currentAddCmd.Stat == Cmd.Status.Success) {
          //ファイル登録後、フォルダ移動コマンド発行
          FileChangeDesc desc = new FileChangeDesc();
          desc.FullPath = this.folderPath + "\\" + this.currentAddCmd.ACFile.Name;
          this.currentMoveFileCmd = new MoveFileCmd(this.currentAddCmd.ACFile.FullPath, desc.FullPath);
          yield return this.currentMoveFileCmd;
          this.currentChangeFileCmd = new ChangeFileCmd(this.currentAddCmd.ACFile, desc);
          yield return this.currentChangeFileCmd;
        }
      }
    }

    /// <summary>
    /// 個々にコマンドが終了したあとの事後処理をします。
    /// </summary>
    /// <param name="opeCount">現在の処理数</param>
    public override void CmdSetEnd(int opeCount) {
      // Registration results are classified exactly as in the other two handlers.
      if (this.currentAddCmd != null) {//パスが渡された場合
        if ((this.currentAddCmd.Result & 0x10000000) == 0x10000000) {
          failCount++;
        } else if ((this.currentAddCmd.Result & 8) == 8) {
          moveCount++;
        } else if ((this.currentAddCmd.Result & 16) == 16) {
          skipCount++;
        } else if ((this.currentAddCmd.Result & 1) == 1) {
          regCount++;
          if ((this.currentAddCmd.Result & 2) == 2) {
            sameCount++;
          }
          if ((this.currentAddCmd.Result & 4) == 4) {
            simiCount++;
          }
        }
      }
      // folderMoveCount counts items for which a ChangeFileCmd was created, which happens once the
      // move has been issued.
      if (this.currentChangeFileCmd != null) {//フォルダ変更コマンドが発行されていた場合
        folderMoveCount++;
      }
    }

    /// <summary>
    /// ドラッグアンドドロップファイルフォルダ変更コマンドを全て処理したあとの事後処理をします。
    /// </summary>
    /// <param name="okCount">ドラッグアンドドロップファイルフォルダ変更コマンドの処理済み数</param>
    public override void CmdExecEnd(int okCount) {
      //パスが渡された場合
      if (this.acFileArray == null) {
        // The path-mode summary and the same/similar notices match the other handlers.
        string resultMsg = string.Format(ResMgr.Msgs.M0002E,
          this.ProcCount.ToString() // 処理総数
          , this.regCount.ToString() // 登録総数
          , this.moveCount.ToString() // 移動総数
          , this.skipCount.ToString() // スキップ総数
          , this.failCount.ToString() // 失敗総数
          );
        ResMgr.ACLog.WriteLine(resultMsg);
        this.progressingNotify(new ProgressingEventArgs(null, resultMsg));

        if (0 < sameCount) {
          string msg = string.Format(ResMgr.Msgs.M00031, sameCount.ToString());
          ResMgr.ACLog.WriteLine(msg);
          this.CloseAtOnce = false;
          this.progressingNotify(new ProgressingEventArgs(null, msg));
        }
        if (0 < simiCount) {
          string msg = string.Format(ResMgr.Msgs.M0009B, simiCount.ToString());
          ResMgr.ACLog.WriteLine(msg);
          this.CloseAtOnce = false;
          this.progressingNotify(new ProgressingEventArgs(null, msg));
        }
      }
      // M0001F reports folder moves and failures, and it is skipped when both are zero.
      if ((0 < folderMoveCount)
        || (0 < failCount)) {
          string resultMsg = string.Format(ResMgr.Msgs.M0001F,
          folderMoveCount.ToString(), this.failCount.ToString());
          ResMgr.ACLog.WriteLine(resultMsg);
          this.progressingNotify(new ProgressingEventArgs(null, resultMsg));
      }
    }
    #endregion//メソッド
  }

}
