/*
 * Holds a list of ACFile items together with a sorted list of their IDs, so that membership checks
 * use binary search instead of scanning the items. Add, Remove and Insert keep the items and the
 * ID list in step, then raise ACFileChangedHandler with the affected index. BaseAdd and Restore
 * fill the list without raising events. Once RegistACFileChangeEvent hooks ACFileChanged into an
 * ACFileMgr, notifications from the manager go through Cond: files that match are added or
 * reported as changed, and files that stop matching are removed. Dispose clears IsValid and
 * unhooks the list, after which the guarded methods throw InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace AssistCollector
{
    /// <summary>
    /// AssistCollectorの対象ファイルのリストを表す base class
    /// </summary>
    public class ACFileList : List<ACFile>, IDisposable
    {
        /// <summary>
        /// The manager this list is subscribed to. RegistACFileChangeEvent sets it so that Dispose
        /// can unregister from the same manager, then clear it.
        /// </summary>
        private ACFileMgr acFileMgr;
        
        /// <summary>
        /// リストに含まれるファイルのファイルIDの数値順に並んだファイルＩＤのリスト.
        /// リストに対する ファイル存在チェック（IsExist()）の性能を向上するために使用
        /// </summary>
        protected List<int> seqFileIdList;

        /// <summary>
        /// 表示対象判定用の条件
        /// </summary>
        private IACFileCond cond;


        /// <summary>
        /// 現在表示中ファイルの内容が変わった場合のイベント
        /// </summary>
        private ACFileChangedEvent acFileChangedEventList;

        /// <summary>
        /// Returns a new array each call, in ascending ID order rather than list order. For
        /// example, files with IDs 7, 3 and 5 added in that order give [3, 5, 7].
        /// </summary>
        public int[] FileIdArray
        {
            get
            {
                return seqFileIdList.ToArray();
            }
        }

        /// <summary>
        /// Adding a handler is lock-free. The loop reads the current delegate, builds the combined
        /// one, and stores it only if the field still holds the value it read; otherwise it retries
        /// with the newer value, so two concurrent subscriptions cannot overwrite each other.
        /// </summary>
        public event ACFileChangedEvent ACFileChangedHandler
        {
            add
            {
                ACFileChangedEvent copy = acFileChangedEventList;
                ACFileChangedEvent comparand;
                do
                {
                    comparand = copy;
                    ACFileChangedEvent value2 = (ACFileChangedEvent)Delegate.Combine(comparand, value);
                    copy = System.Threading.Interlocked.CompareExchange<ACFileChangedEvent>(ref acFileChangedEventList, value2, comparand);
                } while ((object)copy != (object)comparand);
            }
            // Removal uses the same compare-and-retry loop as add, with Delegate.Remove in place
            // of Delegate.Combine.
            remove
            {
                ACFileChangedEvent copy = acFileChangedEventList;
                ACFileChangedEvent comparand;
                do
                {
                    comparand = copy;
                    ACFileChangedEvent value2 = (ACFileChangedEvent)Delegate.Remove(comparand, value);
                    copy = System.Threading.Interlocked.CompareExchange<ACFileChangedEvent>(ref acFileChangedEventList, value2, comparand);
                } while ((object)copy != (object)comparand);
            }
        }

        public IACFileCond Cond
        {
            get
            {
                return cond;
            }
        }

        public virtual Icon SymbolIcon
        {
            get
            {
                return ResMgr.PicsIcon16;
            }
        }

        public virtual Bitmap SymbolImage
        {
            get
            {
                return ResMgr.PicsImage24;
            }
        }

        public virtual string DragIconText
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// Starts true and only Dispose sets it to false; every method that checks it throws
        /// InvalidOperationException once it is false.
        /// </summary>
        public bool IsValid = true;

        /// <summary>
        /// With no arguments, the list gets an ACFileFilterCond as its display condition;
        /// subclasses pass their own condition to the protected constructor instead.
        /// </summary>
        public ACFileList()
        {
            seqFileIdList = new List<int>();
            cond = new ACFileFilterCond();
        }
        protected ACFileList(IACFileCond acFileCond)
        {
            cond = acFileCond;
            seqFileIdList = new List<int>();
        }

        /// <summary>
        /// Only notifications handled after this call use the new condition; items already in the
        /// list are not checked again.
        /// </summary>
        public void ChangeCond(IACFileCond cond)
        {
            this.cond = cond;
        }

        /// <summary>
        /// Dispose()用
        /// </summary>
        public void Dispose()
        {
            this.IsValid = false;
            // A new delegate over this instance's ACFileChanged compares equal to the one passed
            // at registration, because delegate equality compares target and method.
            if (this.acFileMgr != null)
            {
                this.acFileMgr.UnRegistACFileChangeEvent(new ACFileChangedEvent(ACFileChanged));
                this.acFileMgr = null;
            }
        }

        /// <summary>
        /// ACFileMgrに、ACFile変更通知イベントを登録する
        /// </summary>
        /// <param name="acFileMgr"></param>
        public void RegistACFileChangeEvent(ACFileMgr acFileMgr)
        {
            if (!IsValid)
            {
                throw new InvalidOperationException();
            }
            // Stored so that Dispose can later unregister from this same manager.
            this.acFileMgr = acFileMgr;
            this.acFileMgr.RegistACFileChangeEvent(new ACFileChangedEvent(ACFileChanged));
        }

        /// <summary>
        /// リスト保持ファイルオブジェクトの存在チェック
        /// </summary>
        /// <param name="acFile">存在チェックを行うファイルオブジェクト</param>
        /// <returns>存在チェック結果（true:存在する、false:存在しない）</returns>
        public bool IsExist(ACFile acFile)
        {
            if (!IsValid)
            {
                throw new InvalidOperationException();
            }
            // BinarySearch returns a non-negative index only when the ID is present; this works
            // only because every path that adds IDs keeps seqFileIdList sorted.
            if (0 <= seqFileIdList.BinarySearch(acFile.Id))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// リスト保持ファイルオブジェクトの存在チェック
        /// ※すべての要素について存在チェックを行う
        /// </summary>
        /// <param name="acFileArray">存在チェックを行うファイルオブジェクト配列</param>
        /// <returns>存在チェック結果（true:すべて存在する、false:存在しないものがある）</returns>
        public bool IsAllExist(ACFile[] acFileArray)
        {
            // An empty array returns true, because there is no element that can fail the check.
            foreach (ACFile acFile in acFileArray)
            {
                if (!IsExist(acFile))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// リスト保持ファイルオブジェクトの存在チェック
        /// ※いづれかの要素について存在チェックを行う
        /// </summary>
        /// <param name="acFileArray">存在チェックを行うファイルオブジェクト配列</param>
        /// <returns>存在チェック結果（true:いづれか存在する、false:存在しない）</returns>
        public bool IsAnyExist(ACFile[] acFileArray)
        {
            // An empty array returns false. The loop stops at the first file that is found.
            foreach (ACFile acFile in acFileArray)
            {
                if (IsExist(acFile))
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Does not check IsValid. It keeps only the items whose Exists() returns true, in list
        /// order.
        /// </summary>
        public List<string> GetExistFilePathList()
        {
            List<string> filePathList = new List<string>();
            foreach (ACFile acFile in this)
            {
                if (acFile.Exists())
                {
                    filePathList.Add(acFile.FullPath);
                }
            }
            return filePathList;
        }

        /// <summary>
        /// リストにファイルを登録　※イベント処理なし
        /// </summary>
        /// <param name="acFile">リストに登録を行うファイルオブジェクト</param>
        public void BaseAdd(ACFile acFile)
        {
            // Appends the item only; seqFileIdList is not updated, so IsExist will not find this
            // file unless the caller also adds its ID, as Restore does.
            base.Add(acFile);
        }

        /// <summary>
        /// リストにファイルを登録
        /// </summary>
        /// <param name="acFile">リストに登録を行うファイルオブジェクト</param>
        public new int Add(ACFile acFile)
        {
            if (!IsValid)
            {
                throw new InvalidOperationException();
            }
            // When the ID is missing, BinarySearch returns the bitwise complement of its insertion
            // point. With IDs [3, 7], adding 5 gives -2, ~(-2) = 1, and the ID list becomes [3, 5,
            // 7].
            int idIndex = seqFileIdList.BinarySearch(acFile.Id);
            if (0 > idIndex)
            {
                // Add要求ファイルは未登録だったので新規にリスト要素を追加する
                int insertIdIndex = ~idIndex;
                seqFileIdList.Insert(insertIdIndex, acFile.Id);

                // The item goes to the end of the list, so the list keeps insertion order while
                // seqFileIdList stays sorted by ID.
                base.Add(acFile);

                // リスト要素が変更されたことをイベントで通知
                if (acFileChangedEventList != null)
                {
                    // The event carries no file, only the Add action and the new item's index,
                    // which is always the last one.
                    ACFileChangeEventArgs ev = new ACFileChangeEventArgs(null, ACAction.Add, (Count - 1));
                    acFileChangedEventList(this, ev);
                }

                return Count - 1;
            }
            // A duplicate ID returns -1 and raises no event.
            return -1;
        }

        /// <summary>
        /// リストへのファイルの復旧
        /// </summary>
        /// <param name="collection">登録するファイルのリスト</param>
        public void Restore(IEnumerable<ACFile> collection)
        {
            // Restore is allowed only into an empty list. It does not check for duplicate IDs.
            if (!IsValid || ( 0 < this.Count))
            {
                throw new InvalidOperationException();
            }
            foreach (ACFile acFile in collection)
            {
                this.BaseAdd(acFile);
                seqFileIdList.Add(acFile.Id);
            }
            // Appending every ID first and sorting once restores the sorted order that
            // BinarySearch depends on.
            seqFileIdList.Sort();
        }


        /// <summary>
        /// リストに複数ファイルを登録
        /// </summary>
        /// <param name="collection">リストに登録を行うファイルリスト</param>
        public void AddRange(IEnumerable<ACFile> collection)
        {
            if (!IsValid)
            {
                throw new InvalidOperationException();
            }
            foreach (ACFile acFile in collection)
            {
                // Each file goes through Add, so duplicates are skipped and each file that is
                // added raises its own Add event.
                Add(acFile);
            }
        }

        /// <summary>
        /// ファイルをリストから削除する
        /// </summary>
        /// <param name="acFile">リストから削除を行うファイルオブジェクト</param>
        public new int Remove(ACFile acFile)
        {
            if (!IsValid)
            {
                throw new InvalidOperationException();
            }
            int idIndex = seqFileIdList.BinarySearch(acFile.Id);
            if (0 <= idIndex)
            {
                // The ID entry is removed before the item is looked up. The Remove event carries
                // the index the item had before it was removed.
                seqFileIdList.RemoveAt(idIndex);
                // 削除要求ファイルは登録済みだったので、リストから削除する
                int removeIndex = IndexOf(acFile);

                if (0 <= removeIndex)
                {
                    RemoveAt(removeIndex);

                    // リスト要素が変更されたことをイベントで通知
                    if (acFileChangedEventList != null)
                    {
                        ACFileChangeEventArgs ev = new ACFileChangeEventArgs(null, ACAction.Remove, removeIndex);
                        acFileChangedEventList(this, ev);
                    }
                    return removeIndex;
                }
            }
            return -1;
        }

        /// <summary>
        /// リスト保持ファイルオブジェクトの削除
        /// ※全てのファイルをリストから削除する
        /// </summary>
        public void AllRemove()
        {
            if (!IsValid)
            {
                throw new InvalidOperationException();
            }
            // Clears both lists together and raises no event.
            seqFileIdList.Clear();
            Clear();
        }

        /// <summary>
        /// ファイルオブジェクトがリストに含まれるかを返す
        /// 
        /// ⇒absoluteにfalseを指定した場合
        /// 　脱出時間短縮のためにリストのカウント数分ループしていない。
        /// 　変更時は注意すること。
        /// </summary>
        /// <param name="acFileArray">存在確認を行うファイルオブジェクトの配列</param>
        /// <param name="absolute">true:すべてのファイルオブジェクトが含まれる場合はtrue
        /// 　　　　　　　　　　false:一部でも含まれる場合はtrue</param>
        /// <returns></returns>
        public bool Contains(ACFile[] acFileArray, bool absolute)
        {
            if (!IsValid)
            {
                throw new InvalidOperationException();
            }
            // Works directly on the ID list. With absolute set to true, an empty array gives true;
            // with false, it gives false.
            if (absolute)
            {
                foreach (ACFile acFile in acFileArray)
                {
                    int idIndex = seqFileIdList.BinarySearch(acFile.Id);
                    if (0 > idIndex)
                    {
                        return false;
                    }
                }
                return true;
            }
            else
            {
                foreach (ACFile acFile in acFileArray)
                {
                    int idIndex = seqFileIdList.BinarySearch(acFile.Id);
                    if (0 <= idIndex)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// リストにファイルを挿入する
        /// </summary>
        /// <param name="acFile">挿入するファイル</param>
        /// <param name="insertIndex">挿入箇所</param>
        /// <param name="orgIndex">挿入前インデックス</param>
        public void Insert(ACFile acFile, ref int insertIndex, out int orgIndex)
        {
            // Assigned before the validity check, so the out value is -1 whenever the file was not
            // already in the list.
            orgIndex = -1;
            if (!IsValid)
            {
                throw new InvalidOperationException();
            }
            // An index outside 0..Count is clamped to Count, which appends the item.
            if ((0 > insertIndex) || (Count < insertIndex))
            {
                insertIndex = Count;
            }

            int idIndex = seqFileIdList.BinarySearch(acFile.Id);

            // A file that is already present is moved: it is removed from its old slot and
            // inserted again, so no ID change is needed.
            if (0 <= idIndex)
            {
                orgIndex = IndexOf(acFile);
                if (0 <= orgIndex)
                {
                    RemoveAt(orgIndex);
                    // Removing the item shifts later slots down. Moving A from [A, B, C, D] to
                    // index 3 becomes index 2 after the removal, giving [B, C, A, D].
                    if (insertIndex > orgIndex)
                    {
                        insertIndex--;
                    }
                    else if (insertIndex < orgIndex)
                    {
                        // Inserting before the old slot shifts that slot up. Moving D from index 3
                        // to index 1 gives [A, D, B, C], and orgIndex becomes 4.
                        orgIndex++;
                    }
                }
            }
            else
            {
                int insertIdIndex = ~idIndex;
                seqFileIdList.Insert(insertIdIndex, acFile.Id);
            }
            // With an int first, this resolves to the inherited List<ACFile>.Insert(int, T); for a
            // new file, the ID list was already updated above.
            Insert(insertIndex, acFile);

            ACFileChangeEventArgs ev;
            // A new file is reported as Add at its final index. A moved file is reported as
            // Invalidate, with no index.
            if (orgIndex == -1)
            {
                ev = new ACFileChangeEventArgs(null, ACAction.Add, insertIndex);
            }
            else
            {
                ev = new ACFileChangeEventArgs(null, ACAction.Invalidate);
            }

            if (acFileChangedEventList != null)
            {
                acFileChangedEventList(this, ev);
            }
        }

        public bool IsMatch(ACFile acFile)
        {
            if (!IsValid)
            {
                throw new InvalidOperationException();
            }
            // A null Cond makes every file fail the match.
            return (null != Cond) && Cond.IsMatching(acFile);
        }

        /// <summary>
        /// Passes the caller's args through unchanged, with this list as the sender.
        /// </summary>
        public void NotifyACFileChanged(ACFileChangeEventArgs args)
        {
            if (acFileChangedEventList != null)
            {
                acFileChangedEventList(this, args);
            }
        }

        public virtual bool CanDisplayWndChangePath()
        {
            return true;
        }

        /// <summary>
        /// By default, dropping ACFile items onto a list is refused and no drag text is shown.
        /// </summary>
        public virtual bool CanDrop(ACFile[] acFileArray, out string dragIconText)
        {
            dragIconText = "";
            return false;
        }

        public virtual RegistBaseCmdProc DropFileOnList(ACFile[] acFileArray, int dropIndex)
        {
            return null;
        }

        public virtual RegistBaseCmdProc DropFileOnList(string[] filePathArray, int dropIndex)
        {
            // By default, dropped file paths become a RegistCmdProc, and dropIndex is ignored.
            return new RegistCmdProc(filePathArray);
        }

        /// <summary>
        /// Called by ACFileMgr for every file change. Suspend and Resume are passed on as new args
        /// sent from this list. Add and Remove write the resulting list index, or -1, back into
        /// e.Index.
        /// </summary>
        protected virtual void ACFileChanged(object sender, ACFileChangeEventArgs e)
        {
            if (!IsValid)
            {
                throw new InvalidOperationException();
            }
            if (e.Action == ACAction.Suspend)
            {
                if (acFileChangedEventList != null)
                {
                    ACFileChangeEventArgs ev = new ACFileChangeEventArgs(null, ACAction.Suspend);
                    acFileChangedEventList(this, ev);
                }
            }
            else if (e.Action == ACAction.Resume)
            {
                if (acFileChangedEventList != null)
                {
                    ACFileChangeEventArgs ev = new ACFileChangeEventArgs(null, ACAction.Resume);
                    acFileChangedEventList(this, ev);
                }
            }
            else if (e.Action == ACAction.Add)
            {
                // A file the manager adds joins this list only when it meets Cond.
                bool isMatchFilter = this.IsMatch(e.ACFile);
                if (isMatchFilter)
                {
                    // Add要求ファイルはリストの表示条件を満たしているので
                    // リストファイルに登録する
                    e.Index = this.Add(e.ACFile);
                }
            }
            else if (e.Action == ACAction.Remove)
            {
                // The presence check lets files that are not in this list skip Remove, leaving
                // e.Index untouched.
                int idIndex = seqFileIdList.BinarySearch(e.ACFile.Id);
                if (0 <= idIndex)
                {
                    // 削除要求ファイルは登録済みだったので、リストから削除する
                    e.Index = this.Remove(e.ACFile);
                }
            }
            else if (e.Action == ACAction.Change)
            {
                bool isMatchFilter = this.IsMatch(e.ACFile);
                if (isMatchFilter)
                {
                    // change要求ファイルはリストの表示条件を満たしているので
                    int idIndex = seqFileIdList.BinarySearch(e.ACFile.Id);
                    // A matching file that is not yet in the list is added, which raises an Add
                    // event instead of a Change event.
                    if (0 > idIndex)
                    {
                        // 未登録ならリストファイルに新規追加
                        this.Add(e.ACFile);
                    }
                    else
                    {
                        // 登録済みの場合は
                        int orgIndex = IndexOf(e.ACFile);

                        if (acFileChangedEventList != null)
                        {
                            // リスト要素変更を通知
                            ACFileChangeEventArgs ev = new ACFileChangeEventArgs(e.ACFile, ACAction.Change, orgIndex);
                            // Unlike the other events, this one passes on the manager's sender
                            // instead of this list.
                            acFileChangedEventList(sender, ev);
                        }
                    }
                }
                else
                {
                    // change要求ファイルはリストの表示条件を満たしていないが
                    int idIndex = seqFileIdList.BinarySearch(e.ACFile.Id);
                    if (0 <= idIndex)
                    {
                        // 登録済み
                        if (null != Cond)
                        {
                            // リスト要素から削除
                            this.Remove(e.ACFile);
                        }
                        else
                        {
                            // リスト要素変更を通知
                            int orgIndex = IndexOf(e.ACFile);
                            if (acFileChangedEventList != null)
                            {
                                // リスト要素変更を通知
                                ACFileChangeEventArgs ev = new ACFileChangeEventArgs(e.ACFile, ACAction.Change, orgIndex);
                                acFileChangedEventList(sender, ev);
                            }
                        }
                    }
                }
            }
        }
    }

}
