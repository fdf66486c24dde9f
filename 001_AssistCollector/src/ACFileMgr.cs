/*
 * Keeps the catalogue of collected files: a master tree of registered ACFile objects, a delete
 * tree for removed ones, and four on-disk stores (an id bitmap, fixed-size common records,
 * variable extended records and fixed-size similarity records) that a file's Id and ExIdx point
 * into. Most public members take lockObj, so the trees and stores are changed by one thread at a
 * time. Change notifications are raised after the lock is released and run through notifyEvent on
 * ResMgr.UISyncContext. Two front-first queues feed thumbnail and similarity work to ACThumbMgr
 * one request at a time, and each result reported to ACThumbChanged triggers the next request. The
 * expected order is construction, Load, use, Save, then Dispose, which purges stored records of
 * ids that no longer have a file.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.IO;
using ACCom;
using MappingFile;

namespace AssistCollector
{
    public class ACFileMgr : IDisposable
    {
        #region 定数
        /// <summary>
        /// File and mapping names are fixed. The file names start with a backslash because the
        /// constructor appends them straight onto the folder path, and the ACD3 prefix names a
        /// family of extended-info files that is matched with a wildcard.
        /// </summary>
        static String ACFileName = @"\ACD0000000.dat";
        static String ACIdName = @"\ACD1000000.dat";
        static String ACIdMapName = "AssistCollector_D1";
        static String ACComInfoName = @"\ACD2000000.dat";
        static String ACComMapName = "AssistCollector_D2";
        static String ACExInfoPrefix = "ACD3";
        static String ACExMapPrefix = "AssistCollector_D3";
        static String SimiInfoName = @"\ACDA000000.dat";
        static String SimiMapName = "AssistCollector_D4";
        #endregion

        /// <summary>
        /// Full paths of the tree file and of the three single-file stores, built once in the
        /// constructor.
        /// </summary>
        private string ACFilePath;
        private string idFilePath;
        private string comInfoFilePath;
        private string simiInfoFilePath;
        /// <summary>
        /// idData holds 1 for each id whose records were written by InitACFileInfo, and
        /// deleteGarbage resets it to 0. comInfoData and simiInfoData are addressed by file id,
        /// while exInfoData is addressed by the index kept in the common record.
        /// </summary>
        private BitDataMgr idData;
        private FixedDataMgr comInfoData;
        private VariableDataMgr exInfoData;
        private FixedDataMgr simiInfoData;
        private TagFilesList tagFilesList;

        /// <summary>
        /// Counts files still waiting in the similarity queue, including entries that
        /// RequestNeedCreateSimiDat will later drop without making a request.
        /// </summary>
        public int NeedCreateSimiDatCount
        {
            get { return needCreateSimiDatList.Count; }
        }

        /// <summary>
        /// Raised through notifyEvent. Subscribers are added and removed under lockObj, but the
        /// raising methods read the field without the lock.
        /// </summary>
        event ACFileChangedEvent acFileChangedHandler;

        public int ThumbCacheid
        {
            get;
            set;
        }

        /// <summary>
        /// Work queues processed from the front. Load appends files that lack a thumbnail or
        /// similarity data, and Add inserts new files at the front so they are served first.
        /// </summary>
        List<ACFile> needCreateThumbList = new List<ACFile>();
        List<ACFile> needCreateSimiDatList = new List<ACFile>();

        /// <summary>
        /// FileIdList is indexed by file id and may hold null at ids with no registered file, which
        /// is why callers check both the count and null.
        /// </summary>
        public List<ACFile> FileIdList
        {
            get { return acfileMasterTree.FileIdList; }
        }

        public List<ACFile> FileSizeList
        {
            get { return acfileMasterTree.FileSizeList; }
        }

        public int FileCount
        {
            get { return acfileMasterTree.FileSizeList.Count; }
        }

        /// <summary>
        /// Removed files are moved into acfileDeleteTree rather than dropped, so ReAdd can restore
        /// them and GetRegistFolderList can match them again. Load may replace the master tree with
        /// a loaded one.
        /// </summary>
        ACFileTree acfileMasterTree = new ACFileTree();
        ACFileTree acfileDeleteTree = new ACFileTree();
        /// <summary>
        /// Guards both trees, the four stores and the tag list. C# lock is reentrant, so ReadExInfo
        /// and ReWriteExInfo can call ReadComInfo while already holding it.
        /// </summary>
        object lockObj = new object();
        public ACFileFactory FileFactory = ACFileFactory.GetInstance();
        public ACFileExInfoFactory ExInfoFactory = ACFileExInfoFactory.GetInstance();
        public ACFileComInfoFactory ComInfoFactory = ACFileComInfoFactory.GetInstance();
        public SimiImageInfoFactory SimiInfoFactory = SimiImageInfoFactory.GetInstance();
        /// <summary>
        /// Token passed to every notification task; cancelling it keeps notifications that have not
        /// started yet from running.
        /// </summary>
        public CancellationTokenSource cts = new CancellationTokenSource();
        /// <summary>
        /// folderPath must not end with a separator, since names are appended directly: a folder
        /// "D:\work" gives "D:\work\ACD0000000.dat". With initial true, every data file, including
        /// each ACD3*.dat, is deleted before the stores are opened; File.Delete does not fail when
        /// a file is absent.
        /// </summary>
        public ACFileMgr(string folderPath, int cacheSize, bool initial)
        {
            this.ACFilePath = folderPath + ACFileName;
            this.idFilePath = folderPath + ACIdName;
            this.comInfoFilePath = folderPath + ACComInfoName;
            this.simiInfoFilePath = folderPath + SimiInfoName;
            if (initial)
            {
                File.Delete(this.ACFilePath);
                File.Delete(this.idFilePath);
                File.Delete(this.comInfoFilePath);
                File.Delete(this.simiInfoFilePath);
                foreach (string fullPath in Directory.GetFiles(folderPath, ACExInfoPrefix + @"*.dat"))
                {
                    File.Delete(fullPath);
                }
            }
            idData = new BitDataMgr(idFilePath, ACIdMapName, false);
            comInfoData = new FixedDataMgr(comInfoFilePath, ACComMapName, false, ACFileComInfo.Length, cacheSize);
            exInfoData = new VariableDataMgr(folderPath, ACExInfoPrefix, ACExMapPrefix, false, cacheSize);
            simiInfoData = new FixedDataMgr(simiInfoFilePath, SimiMapName, false, SimilarInfo.Length, cacheSize);
            tagFilesList = new TagFilesList(folderPath, this, initial);
        }

        /// <summary>
        /// deleteGarbage runs first because it reads and clears records in the stores, which must
        /// still be open; the stores and the tag list are disposed only afterwards.
        /// </summary>
        public void Dispose()
        {
            deleteGarbage();
            if (idData != null) idData.Dispose();
            if (comInfoData != null) comInfoData.Dispose();
            if (exInfoData != null) exInfoData.Dispose();
            if (simiInfoData != null) simiInfoData.Dispose();
            if( tagFilesList != null ) tagFilesList.Dispose();
        }

        /// <summary>
        /// Handles results from ACThumbMgr, and sender must be an ACThumbMgr because it is cast to
        /// one to queue the next requests. Create and similarity results take the file from
        /// ACFileArray[0], while read results take it from ThumbBmp. A successful similarity result
        /// is registered in ResMgr.SimilarInfoList before the state is set.
        /// </summary>
        public void ACThumbChanged(object sender ,ACThumbChangeEventArgs e)
        {
            if (e.Action == ACThumbAction.ThumbCreate)
            {
                ACFile acFile = e.ACFileArray[0];
                if (e.IsError)
                {
                    acFile.SetState(ACFileStatus.ThumbErr);
                }
                else
                {
                    acFile.SetState(ACFileStatus.Thumb);
                }
            }
            else if (e.Action == ACThumbAction.ThumbRead)
            {
                ACFile acFile = e.ThumbBmp.ACFile;
                if (e.IsError)
                {
                    acFile.SetState(ACFileStatus.ThumbErr);
                }
                else if (e.ThumbBmp.Type == ThumbType.NotFound)
                {
                    acFile.SetState(ACFileStatus.ThumbNotFound);
                }
            }
            else if (e.Action == ACThumbAction.SimiDatCreate)
            {
                ACFile acFile = e.ACFileArray[0];
                if (e.IsError)
                {
                    acFile.SetState(ACFileStatus.SimilarErr);
                }
                else if( e.SimilarInfo != null )
                {
                    ResMgr.SimilarInfoList.Regist(acFile.Id, e.SimilarInfo);
                    acFile.SetState(ACFileStatus.Similar);
                }
            }
            // Whatever the event, each queue gets a chance to submit its next request, so one
            // finished job drives the next.
            RequestNeedCreateThumb((ACThumbMgr)sender);
            RequestNeedCreateSimiDat((ACThumbMgr)sender);
        }

        /// <summary>
        /// Drops entries at the head that are retired or already have a thumbnail, then submits the
        /// first remaining file. If ReqBGCreateThumb refuses, the file stays at the head for the
        /// next call; if it accepts, the file is removed. At most one request is made per call:
        /// with a queue of [retired, has thumbnail, new], the first two are removed and only the
        /// third is requested.
        /// </summary>
        public void RequestNeedCreateThumb(ACThumbMgr acThumbMgr)
        {
            while (0 < needCreateThumbList.Count)
            {
                if (needCreateThumbList[0].IsDone(ACFileStatus.Retirement))
                {
                    needCreateThumbList.RemoveAt(0);
                }
                else if (acThumbMgr.ExistThumbFile(needCreateThumbList[0], 0))
                {
                    needCreateThumbList.RemoveAt(0);
                }
                else
                {
                    if (!acThumbMgr.ReqBGCreateThumb(needCreateThumbList[0]))
                    {
                        break;
                    }
                    needCreateThumbList.RemoveAt(0);
                    break;
                }
            }
        }

        /// <summary>
        /// Works like RequestNeedCreateThumb. Files that can no longer be similarity-checked or
        /// already reached Similar or SimilarErr are discarded, and at most one ReqCreateSimiDat
        /// request is sent, leaving a refused file at the head.
        /// </summary>
        public void RequestNeedCreateSimiDat(ACThumbMgr acThumbMgr)
        {
            while (0 < needCreateSimiDatList.Count)
            {
                if ((!needCreateSimiDatList[0].CanSimilarCheck()) || needCreateSimiDatList[0].IsDone(ACFileStatus.Similar) || needCreateSimiDatList[0].IsDone(ACFileStatus.SimilarErr))
                {
                    needCreateSimiDatList.RemoveAt(0);
                }
                else
                {
                    if (!acThumbMgr.ReqCreateSimiDat(needCreateSimiDatList[0]))
                    {
                        break;
                    }
                    needCreateSimiDatList.RemoveAt(0);
                    break;
                }
            }
        }

        public void RegistACFileChangeEvent(ACFileChangedEvent acFileChangedHandler)
        {
            lock (lockObj)
            {
                this.acFileChangedHandler += acFileChangedHandler;
            }
        }

        public void UnRegistACFileChangeEvent(ACFileChangedEvent acFileChangedHandler)
        {
            lock (lockObj)
            {
                this.acFileChangedHandler -= acFileChangedHandler;
            }
        }

        /// <summary>
        /// Rebuilds a list from saved ids by indexing FileIdList directly. Ids beyond the list or
        /// at a null slot are skipped, so a list saved before files were removed restores with
        /// fewer entries.
        /// </summary>
        public void RestoreCondList(int[] idList, ACFileList acFileList)
        {
            lock (lockObj)
            {
                List<ACFile> astList = acfileMasterTree.FileIdList;
                List<ACFile> newList = new List<ACFile>();
                foreach (int id in idList)
                {
                    if ((id < astList.Count) && (astList[id] != null))
                    {
                        newList.Add(astList[id]);
                    }
                }
                acFileList.Restore(newList);
            }
        }

        public List<String> SearchEtcTag(String[] tagArray)
        {
            List<String> tagList;

            lock (lockObj)
            {
                tagList = tagFilesList.SearchEtcTags(tagArray);
            }
            return tagList;
        }

        /// <summary>
        /// Picks candidates first. With a tag condition the tag index supplies them (the expression
        /// result for exp, otherwise tagFilesList.GetList); without one, every file in FileIdList
        /// is a candidate. The other conditions are then checked through a copy whose TagsSign is
        /// no, so tags already applied by the candidate search are not tested again. Null entries
        /// are skipped, and the list is sorted only when a comparer is given.
        /// </summary>
        public void FillCondList(ACFileList acFileList, IComparer<ACFile> compare)
        {
            lock (lockObj)
            {
                ACFileFilterCond cond = (ACFileFilterCond)acFileList.Cond;
                ACFile[] svFileArray;
                // A tag condition counts only when its sign is not no and it has at least one tag
                // line.
                if ((null != cond) && (FilterTagSign.no != cond.TagsSign) && (0 < cond.TagLines.Length))
                {
                    if (FilterTagSign.exp == cond.TagsSign)
                    {
                        svFileArray = cond.GetSearchTagExprResult().ToArray();
                    }
                    else
                    {
                        svFileArray = tagFilesList.GetList(cond.TagLines, cond.TagsSign);
                    }
                }
                else
                {
                    svFileArray = acfileMasterTree.FileIdList.ToArray();
                }
                ACFileFilterCond newCond = new ACFileFilterCond(cond);
                newCond.TagsSign = FilterTagSign.no;
                for (int i = 0; i < svFileArray.Length; i++)
                {
                    if ((svFileArray[i] != null) && (newCond.IsMatching(svFileArray[i])))
                    {
                        acFileList.Add(svFileArray[i]);
                    }
                }
                if (compare != null )
                {
                    acFileList.Sort(compare);
                }
            }
        }

        /// <summary>
        /// Looks up the node without creating it, so the result can be null for a folder the tree
        /// does not know.
        /// </summary>
        public IFolderNodeAccesor GetFolderNodeAccesor(String folderPath)
        {
            IFolderNodeAccesor iFolderAccesor;
            lock (lockObj)
            {
                iFolderAccesor = acfileMasterTree.GetNode(folderPath, false);
            }
            return iFolderAccesor;
        }

        public TagFiles GetRawTagList(String tag)
        {
            TagFiles tagFiles;
            lock (lockObj)
            {
                tagFiles = tagFilesList.GetTagFiles(tag);
            }
            return tagFiles;
        }
        /// <summary>
        /// フォルダパスを指定してACFileListを取得する。
        /// フォルダはACFileMgr管理されなくても、MasterTreeが管理する。
        /// </summary>
        /// <param name="folderPath">指定フォルダのフルパス。</param>
        /// <returns>フォルダパスに存在するACFileList。</returns>
        public ACFileList GetFolderList(string folderPath)
        {
            ACFolderNode folderNode;

            lock (lockObj)
            {
                // Passing true creates the node when absent, so it is not null here. The view list
                // is built only on the first call for a folder, and later calls return that same
                // object.
                folderNode = acfileMasterTree.GetNode(folderPath, true);
                if (folderNode.ViewList == null)
                {
                    // デフォルトではファイル名(大文字小文字区別なし)で昇順
                    folderNode.ViewList = new ACFolderFileList(folderNode, new ACFileFolderCond(folderPath));
                    if (folderNode.List != null)
                    {
                        folderNode.ViewList.AddRange(folderNode.List);
                        folderNode.ViewList.Sort((ACFile x, ACFile y) =>
                        {
                            return String.Compare(x.Name, y.Name, true);
                        });
                    }
                    // Registering the list with this manager lets it follow later change events;
                    // this happens only when the list is first created.
                    folderNode.ViewList.RegistACFileChangeEvent(this);
                }
                return folderNode.ViewList;
            }
        }

        /// <summary>
        /// Builds the list of files physically present in a folder, reusing existing ACFile objects
        /// where possible, and returns null when the folder does not exist. Candidates come from
        /// the master node, the delete tree and the previous registration list, which is disposed
        /// and replaced. Each file on disk is matched to the first candidate with the same name,
        /// ignoring case, and the same size. Unmatched files become new ACFileEtc objects passed to
        /// InterimAdd, which gives them an id without putting them in the master tree.
        /// </summary>
        public ACFileList GetRegistFolderList(string folderPath)
        {
            lock (lockObj)
            {
                if (!Directory.Exists(folderPath))
                {
                    return null;
                }
                List<ACFile> svFileList = new List<ACFile>();
                ACFolderNode masterFolderNode = acfileMasterTree.GetNode(folderPath, true);
                if (masterFolderNode.List != null)
                {
                    svFileList.AddRange(masterFolderNode.List);
                }
                ACFolderNode deleteFolderNode = acfileDeleteTree.GetNode(folderPath, true);
                if (deleteFolderNode.List != null)
                {
                    svFileList.AddRange(deleteFolderNode.List);
                }
                if (masterFolderNode.RegistList != null)
                {
                    svFileList.AddRange(masterFolderNode.RegistList);
                    masterFolderNode.RegistList.Dispose();
                    masterFolderNode.RegistList = null;
                }
                masterFolderNode.RegistList = new ACRegistFileList(masterFolderNode, new ACFileFolderCond(folderPath) );

                // On DVD drive paths a match also needs the creation date saved in the common
                // record to equal the one on disk. For example, two 700-byte files both named
                // a.txt match only if those dates are equal.
                bool checkFromFileInfo = ResMgr.DVDDriveMgr.IsDVDDrivePath(folderPath);
                FileInfo[] fileInfoArray = ComFunc.GetFileInfo( folderPath,"*");
                foreach (FileInfo fileInfo in fileInfoArray)
                {
                    ACFile acFile = null;
                    // フォルダ内にある現在登録中のファイルを探す。
                    if (checkFromFileInfo)
                    {
                        for (int i = 0; i < svFileList.Count; i++)
                        {
                            // ファイル名と容量を確認する
                            if ((0 == String.Compare(svFileList[i].Name, fileInfo.Name, true))
                                && (svFileList[i].Size == fileInfo.Length))
                            {
                                // 登録時に記録した作成日時も確認する
                                ACFileComInfo comInfo = svFileList[i].GetComInfo();
                                if (comInfo.CreationDate == fileInfo.CreationTime)
                                {
                                    acFile = svFileList[i];
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < svFileList.Count; i++)
                        {
                            // ファイル名と容量を確認する
                            if ((0 == String.Compare(svFileList[i].Name, fileInfo.Name, true))
                                && (svFileList[i].Size == fileInfo.Length))
                            {
                                acFile = svFileList[i];
                                break;
                            }
                        }
                    }
                    // The interim file is registered through ResMgr.ACFileMgr, the globally held
                    // manager, rather than through this instance.
                    if (acFile == null)
                    {
                        acFile = new ACFileEtc(fileInfo.FullName, fileInfo.Length);
                        ResMgr.ACFileMgr.InterimAdd(acFile);
                    }
                    masterFolderNode.RegistList.Add(acFile);
                }
                // Sorted by name ignoring case, the same order GetFolderList uses.
                masterFolderNode.RegistList.Sort((ACFile x, ACFile y) =>
                {
                    return String.Compare(x.Name, y.Name, true);
                });
                masterFolderNode.RegistList.RegistACFileChangeEvent(this);
                return masterFolderNode.RegistList;
            }
        }

        /// <summary>
        /// Locked wrapper around GetFilesNoExclusionControl.
        /// </summary>
        public List<ACFile> GetFiles(string fullPath)
        {
            lock (lockObj)
            {
                return GetFilesNoExclusionControl(fullPath);
            }
        }

        /// <summary>
        /// Returns every registered file in the folder whose full path equals fullPath, ignoring
        /// case; more than one file may share a path, and an unknown folder gives an empty list. It
        /// takes no lock, so the caller must already hold lockObj or otherwise keep the tree from
        /// changing.
        /// </summary>
        public List<ACFile> GetFilesNoExclusionControl(string fullPath)
        {
            List<ACFile> fileList = new List<ACFile>();

            string folderPath = Path.GetDirectoryName(fullPath);
            ACFolderNode node = acfileMasterTree.GetNode(folderPath, false);
            if ((node != null) && (node.List != null))
            {
                foreach (ACFile acFile in node.List)
                {
                    if (0 == String.Compare(acFile.FullPath, fullPath, true))
                    {
                        fileList.Add(acFile);
                    }
                }
            }
            return fileList;
        }

        /// <summary>
        /// Returns null for an id outside 0..Count-1, and also for a slot with no file, since
        /// FileIdList holds null there.
        /// </summary>
        public ACFile GetFile(int id)
        {
            lock (lockObj)
            {
                if ((0 > id) || (FileIdList.Count <= id))
                {
                    return null;
                }
                return FileIdList[id];
            }
        }

        /// <summary>
        /// Finds a registered file in the folder of the given path. On DVD drive paths, the name
        /// (ignoring case), the size and the stored creation date must all match. Elsewhere only
        /// the name is compared, and size and creationDate are ignored. Returns null when the
        /// folder node or a match is missing.
        /// </summary>
        public ACFile GetFile(string fullPath, long size, DateTime creationDate)
        {
            lock (lockObj)
            {
                string folderPath = Path.GetDirectoryName(fullPath);
                ACFolderNode node = acfileMasterTree.GetNode(folderPath, false);
                if ((node != null) && (node.List != null))
                {
                    string fileName = Path.GetFileName(fullPath);
                    // DVD のファイル名と容量とコメント情報の作成日時にて判定するため
                    if (ResMgr.DVDDriveMgr.IsDVDDrivePath(fullPath))
                    {
                        foreach (ACFile acFile in node.List)
                        {
                            if ((0 == String.Compare(acFile.Name, fileName, true)) && (acFile.Size == size))
                            {
                                ACFileComInfo comInfo = acFile.GetComInfo();
                                if (comInfo.CreationDate == creationDate)
                                {
                                    return acFile;
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (ACFile acFile in node.List)
                        {
                            if (0 == String.Compare(acFile.Name, fileName, true))
                            {
                                return acFile;
                            }
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Both overloads delegate to the master tree's search under the lock.
        /// </summary>
        public ACFile[] GetSameBinaryFiles(string fullPath, long size)
        {
            ACFile[] fileArray;
            lock (lockObj)
            {
                fileArray = acfileMasterTree.GetSameBynaryFiles(fullPath, size);
            }
            return fileArray;
        }

        public ACFile[] GetSameBinaryFiles(ACFile acFile)
        {
            ACFile[] fileArray;
            lock (lockObj)
            {
                fileArray = acfileMasterTree.GetSameBynaryFiles(acFile);
            }
            return fileArray;
        }

        public void Add(ACFile acFile)
        {
            Add(acFile, null);
        }

        /// <summary>
        /// Registers a file in the master tree. A file not yet Init gets a fresh id from idData, is
        /// initialised with arg after insertion, and has its existing thumbnails deleted when
        /// ACThumbMgr exists; a file already Init keeps its id. The file goes to the front of the
        /// thumbnail queue and, if it can be similarity-checked, to the front of the similarity
        /// queue. The Add event is raised only after the lock is released.
        /// </summary>
        public void Add(ACFile acFile, object arg)
        {
            lock (lockObj)
            {
                if (!acFile.IsDone(ACFileStatus.Init))
                {
                    acFile.Id = idData.GetFreeIndex();
                }
                // Files on a DVD drive path are marked CdDvd before they enter the tree.
                if (ResMgr.DVDDriveMgr.IsDVDDrivePath(acFile.FullPath))
                {
                    acFile.SetState(ACFileStatus.CdDvd);
                }
                acFile.acFileMgr = this;
                acfileMasterTree.Add(acFile);
                // Initial 前に設定すると初期化メソッドを呼び出すかどうかで判断されて
                // Initialが呼び出されない。
                acFile.UnsetState(ACFileStatus.Interim);

                needCreateThumbList.Insert(0, acFile);
                if( acFile.CanSimilarCheck() )
                {
                    needCreateSimiDatList.Insert(0, acFile);
                }
                if (!acFile.IsDone(ACFileStatus.Init))
                {
                    acFile.Initial(arg);
                    if (ResMgr.ACThumbMgr != null)
                    {
                        ResMgr.ACThumbMgr.DeleteThumbnailAll(acFile);
                    }
                }
            }
            // ACFileMgr上へ適応完了後にイベントを発生させる
            // HasDataIndicator などロック外でアクセスできる
            // プロバティを操作するものがあるため。
            if (acFileChangedHandler != null)
            {
                notifyEvent(() =>
                {
                    acFileChangedHandler(this, new ACFileChangeEventArgs(acFile, ACAction.Add));
                }, false);
            }
        }

        /// <summary>
        /// Prepares a file the same way as Add (id, CdDvd state, Initial and thumbnail deletion)
        /// but marks it Interim. It does not put the file into the master tree or the work queues,
        /// and raises no event; GetRegistFolderList uses it for files found on disk but not yet
        /// registered.
        /// </summary>
        public void InterimAdd(ACFile acFile)
        {
            lock (lockObj)
            {
                if (!acFile.IsDone(ACFileStatus.Init))
                {
                    acFile.Id = idData.GetFreeIndex();
                }
                if (ResMgr.DVDDriveMgr.IsDVDDrivePath(acFile.FullPath))
                {
                    acFile.SetState(ACFileStatus.CdDvd);
                }
                acFile.acFileMgr = this;
                acFile.SetState(ACFileStatus.Interim);

                if (!acFile.IsDone(ACFileStatus.Init))
                {
                    acFile.Initial(null);
                    if (ResMgr.ACThumbMgr != null)
                    {
                        ResMgr.ACThumbMgr.DeleteThumbnailAll(acFile);
                    }
                }
            }
        }

        /// <summary>
        /// Sends PreRemove and waits for subscribers to finish before touching the tree, so they
        /// still see the file in place. Returns false when the file is not in the master tree,
        /// after PreRemove has already been delivered. Otherwise the file moves to the delete tree,
        /// becomes Retirement so the thumbnail queue drops it, and its cached thumbnails are
        /// cleared; its stored records are left in place here.
        /// </summary>
        public bool Remove(ACFile acFile)
        {
            if (acFileChangedHandler != null)
            {
                notifyEvent(() =>
                {
                    acFileChangedHandler(this, new ACFileChangeEventArgs(acFile, ACAction.PreRemove));
                }, true);
            }

            lock (lockObj)
            {
                if (!acfileMasterTree.Remove(acFile))
                {
                    return false;
                }
                acfileDeleteTree.Add(acFile);
                acFile.SetState(ACFileStatus.Retirement);

                ResMgr.ACThumbMgr.ClearThumbnailCache(acFile);
            }
            // ACFileMgr上へ適応完了後にイベントを発生させたいので、
            // 非同期としている
            // HasData等ロック外でアクセスできるプロバティがあるため。
            if (acFileChangedHandler != null)
            {
                notifyEvent(()=>
                {
                    acFileChangedHandler(this, new ACFileChangeEventArgs(acFile, ACAction.Remove));
                }, false);
            }
            return true;
        }

        /// <summary>
        /// Only drops the file from its folder's registration list and clears its thumbnail cache.
        /// The master tree is not changed, and the result is always true.
        /// </summary>
        public bool InterimRemove(ACFile acFile)
        {
            if (acFileChangedHandler != null)
            {
                notifyEvent(() =>
                {
                    acFileChangedHandler(this, new ACFileChangeEventArgs(acFile, ACAction.PreRemove));
                }, true);
            }

            lock (lockObj)
            {
                String folderPath = Path.GetDirectoryName(acFile.FullPath);
                ACFolderNode folderNode = acfileMasterTree.GetNode(folderPath, true);
                if (folderNode.RegistList != null)
                {
                    folderNode.RegistList.Remove(acFile);
                }
                ResMgr.ACThumbMgr.ClearThumbnailCache(acFile);
            }
            return true;
        }

        /// <summary>
        /// Puts the file back into its folder's registration list. A file that no longer exists on
        /// disk is skipped but still reported as true.
        /// </summary>
        public bool InterimReAdd(ACFile acFile)
        {
            if (!acFile.Exists())
            {
                return true;
            }

            lock (lockObj)
            {
                String folderPath = Path.GetDirectoryName(acFile.FullPath);
                ACFolderNode folderNode = acfileMasterTree.GetNode(folderPath, true);
                if (folderNode.RegistList != null)
                {
                    folderNode.RegistList.Add(acFile);
                }
                ResMgr.ACThumbMgr.ClearThumbnailCache(acFile);
            }
            return true;
        }

        /// <summary>
        /// Reverses Remove. It returns false unless the file is in the delete tree; otherwise it
        /// moves the file back to the master tree, clears Retirement and raises Add. Unlike Add, it
        /// keeps the id and does not requeue thumbnail or similarity work.
        /// </summary>
        public bool ReAdd(ACFile acFile)
        {
            lock (lockObj)
            {
                if (!acfileDeleteTree.Remove(acFile))
                {
                    return false;
                }
                acfileMasterTree.Add(acFile);
                acFile.UnsetState(ACFileStatus.Retirement);

                ResMgr.ACThumbMgr.ClearThumbnailCache(acFile);
            }
            // ACFileMgr上へ適応完了後にイベントを発生させたいので、
            // 非同期としている
            // HasData等ロック外でアクセスできるプロバティがあるため。
            if (acFileChangedHandler != null)
            {
                notifyEvent(() =>
                {
                    acFileChangedHandler(this, new ACFileChangeEventArgs(acFile, ACAction.Add));
                }, false);
            }

            return true;
        }

        /// <summary>
        /// Reading the common record also caches its Idx in acFile.ExIdx, the key into exInfoData.
        /// </summary>
        public ACFileComInfo ReadComInfo(ACFile acFile)
        {
            lock (lockObj)
            {
                ACFileComInfo comInfo = (ACFileComInfo)comInfoData.ReadData(acFile.Id, ComInfoFactory);
                acFile.ExIdx = comInfo.Idx;
                return comInfo;
            }
        }

        public void WriteComInfo(int id, ACFileComInfo comInfo)
        {
            lock (lockObj)
            {
                comInfoData.WriteData(id, comInfo);
            }
        }

        /// <summary>
        /// A negative ExIdx means the index is not cached yet, so it is first loaded from the
        /// common record.
        /// </summary>
        public ACFileExInfo ReadExInfo(ACFile acFile)
        {
            lock (lockObj)
            {
                if (0 > acFile.ExIdx)
                {
                    ACFileComInfo comInfo = ReadComInfo(acFile);
                    acFile.ExIdx = comInfo.Idx;
                }
                return (ACFileExInfo)exInfoData.ReadData(acFile.ExIdx, ExInfoFactory);
            }
        }

        /// <summary>
        /// RewriteData may return a different slot than the current one. When it does, the new
        /// index is written to the common record before the old slot is cleared and the cached
        /// ExIdx is changed, so the stored common record points at the new data first. For example,
        /// ExIdx 4 returning 9 writes Idx 9 to the common record, clears slot 4, then sets ExIdx to
        /// 9.
        /// </summary>
        public void ReWriteExInfo(ACFile acFile, ACFileExInfo exInfo)
        {
            lock (lockObj)
            {
                ACFileComInfo comInfo = null;
                if (0 > acFile.ExIdx)
                {
                    comInfo = ReadComInfo(acFile);
                    acFile.ExIdx = comInfo.Idx;
                }
                int newIndex = exInfoData.RewriteData(acFile.ExIdx, exInfo);
                if (acFile.ExIdx != newIndex )
                {
                    // The common record is read here only if it was not already loaded above.
                    if (comInfo == null)
                    {
                        comInfo = ReadComInfo(acFile);
                    }
                    comInfo.Idx = newIndex;
                    comInfoData.WriteData(acFile.Id, comInfo);
                    exInfoData.ClearData(acFile.ExIdx);
                    acFile.ExIdx = newIndex;
                }
            }
        }

        public SimilarInfo ReadSimiInfo(int id)
        {
            SimilarInfo simiInfo;
            lock (lockObj)
            {
                simiInfo = (SimilarInfo)simiInfoData.ReadData(id, SimiInfoFactory);
            }
            return simiInfo;
        }

        public void WriteSimiInfo(int id, SimilarInfo simiInfo)
        {
            lock (lockObj)
            {
                simiInfoData.WriteData(id, simiInfo);
            }
        }

        /// <summary>
        /// Creates a file's stored records in dependency order. The extended record is written
        /// first to obtain its index, that index goes into the common record written at the file's
        /// id, and the id bit is set to 1 so deleteGarbage can later purge these records once the
        /// id has no file.
        /// </summary>
        public void InitACFileInfo(ACFile acFile, ACFileComInfo comInfo, ACFileExInfo exInf)
        {
            lock (lockObj)
            {
                comInfo.Idx = exInfoData.WriteData(exInf);
                comInfoData.WriteData(acFile.Id, comInfo);
                idData.SetData(acFile.Id, 1);

                acFile.ExIdx = comInfo.Idx;
            }
        }

        /// <summary>
        /// Applies a change description to a file and returns the description that undoes it, built
        /// before anything changes so it holds the old values. Path and folder changes move the
        /// file in the master tree, the size is set directly, and CRC, creation and registration
        /// dates go into the common record, which is written once at the end. A CRC-only change is
        /// stored but raises no event, because it does not set fileInfoChanged.
        /// </summary>
        public FileChangeDesc ACFileChange(ACFile acFile, FileChangeDesc desc)
        {
            FileChangeDesc undoDesc = desc.CreateUndoContens(acFile);
            bool fileInfoChanged = false;
            lock (lockObj)
            {
                // A full path change renames the file and moves it, so "x\old.jpg" changed to
                // "y\new.jpg" sets the name new.jpg and moves the file under y.
                if (desc.IsChanged(FileChangeDesc.Item.FullPath))
                {
                    acFile.Name = Path.GetFileName(desc.FullPath);
                    acfileMasterTree.Move(acFile, Path.GetDirectoryName(desc.FullPath));
                    fileInfoChanged = true;
                }
                if (desc.IsChanged(FileChangeDesc.Item.FolderPath))
                {
                    acfileMasterTree.Move(acFile, desc.FolderPath);
                    fileInfoChanged = true;
                }
                if (desc.IsChanged(FileChangeDesc.Item.Size))
                {
                    acFile.Size = desc.Size;
                    fileInfoChanged = true;
                }
                ACFileComInfo comInfo = null;
                if (desc.IsChanged(FileChangeDesc.Item.Crc32) || desc.IsChanged(FileChangeDesc.Item.CreationDate) || desc.IsChanged(FileChangeDesc.Item.RegistrationDate))
                {
                    comInfo = acFile.GetComInfo();
                    if (desc.IsChanged(FileChangeDesc.Item.Crc32))
                    {
                        comInfo.Crc32 = desc.Crc32;
                    }
                    if (desc.IsChanged(FileChangeDesc.Item.CreationDate))
                    {
                        comInfo.CreationDate = desc.CreationDate;
                        fileInfoChanged = true;
                    }
                    if (desc.IsChanged(FileChangeDesc.Item.RegistrationDate))
                    {
                        comInfo.RegistrationDate = desc.RegistrationDate;
                        fileInfoChanged = true;
                    }
                }
                // Only one kind of tag change is applied, checked in the order Tags, AddTags,
                // DelTags, then ChgTag.
                if (desc.IsChanged(FileChangeDesc.Item.Tags) || desc.IsChanged(FileChangeDesc.Item.AddTags) || desc.IsChanged(FileChangeDesc.Item.DelTags) || desc.IsChanged(FileChangeDesc.Item.ChgTag))
                {
                    ACFileExInfo exInfo = acFile.GetExInfo();
                    fileInfoChanged = true;
                    if (desc.IsChanged(FileChangeDesc.Item.Tags))
                    {
                        // Tag lines pass through TagParameter.Expansion for this file before they
                        // are stored.
                        exInfo.TagLines = TagParameter.Expansion(acFile, desc.TagLines);
                    }
                    else if (desc.IsChanged(FileChangeDesc.Item.AddTags))
                    {
                        String[] newTagLines = TagParameter.Expansion(acFile, desc.AddTagLines);
                        exInfo.AddTagLines(newTagLines);
                    }
                    else if (desc.IsChanged(FileChangeDesc.Item.DelTags))
                    {
                        String[] delTagLines = TagParameter.Expansion(acFile, desc.DelTagLines);
                        exInfo.DelTagLines(delTagLines);
                    }
                    else
                    {
                        // A single tag change is carried out as removal of the old tag followed by
                        // addition of the new one.
                        exInfo.DelTagLines(new String[] { desc.ChangeOldTag });
                        exInfo.AddTagLines(new String[] { desc.ChangeNewTag });
                    }
                    acFile.RewriteExInfo(exInfo);
                }
                if (comInfo != null)
                {
                    acFile.WriteComInfo(comInfo);
                }
            }

            // PreChange is waited for and Change is queued without waiting; both run after the
            // change is stored and carry both the applied and the undo descriptions.
            if (fileInfoChanged && acFileChangedHandler != null)
            {
                notifyEvent(() =>
                {
                    acFileChangedHandler(this, new ACFileChangeEventArgs(acFile, ACAction.PreChange, desc, undoDesc));
                }, true);
                notifyEvent(() =>
                {
                    acFileChangedHandler(this, new ACFileChangeEventArgs(acFile, ACAction.Change, desc, undoDesc));
                }, false);
            }
            return undoDesc;
        }

        /// <summary>
        /// Suspend waits for subscribers while Resume does not; both pass a null file because they
        /// are not tied to one file.
        /// </summary>
        public void SuspendAllListDisplay()
        {
            if (acFileChangedHandler != null)
            {
                notifyEvent(() =>
                {
                    acFileChangedHandler(this, new ACFileChangeEventArgs(null, ACAction.Suspend));
                }, true);
            }
        }
        public void ResumeAllListDisplay()
        {
            if (acFileChangedHandler != null)
            {
                notifyEvent(() =>
                {
                    acFileChangedHandler(this, new ACFileChangeEventArgs(null, ACAction.Resume));
                }, false);
            }
        }
        
        /// <summary>
        /// Sends the PreRemove notice and waits for it, without removing the file from either tree.
        /// </summary>
        public void PreviewStop(ACFile acFile)
        {
            if (acFileChangedHandler != null)
            {
                notifyEvent(() =>
                {
                    acFileChangedHandler(this, new ACFileChangeEventArgs(acFile, ACAction.PreRemove));
                }, true);
            }
        }

        /// <summary>
        /// Replaces the master tree with the one serialized at ACFilePath when that file exists,
        /// then calls SupplementLoad with the id bitmap. If the previous status is anything but
        /// Stop or None, the tag list is repaired from FileIdList and saved before it is loaded.
        /// Both work queues are then filled from FileSizeList: files lacking a thumbnail, and files
        /// that can be similarity-checked but lack similarity data.
        /// </summary>
        public void Load(ACStatMgr.Status prevStatus)
        {
            if (File.Exists(ACFilePath))
            {
                ResMgr.ACLog.WriteLine(String.Format(ResMgr.Msgs.M00010, ACFilePath));
                acfileMasterTree = (ACFileTree)ComFunc.LoadBinaryFile2(ACFilePath, typeof(ACFileTree));
                this.acfileMasterTree.SupplementLoad(this, idData);
                ResMgr.ACLog.WriteLine(String.Format(ResMgr.Msgs.M00011, ACFilePath));
            }
            if ((prevStatus != ACStatMgr.Status.Stop) && (prevStatus != ACStatMgr.Status.None))
            {
                tagFilesList.Repair(acfileMasterTree.FileIdList);
                tagFilesList.Save();
                ResMgr.ACLog.WriteLine(ResMgr.Msgs.M0008E);
            }
            tagFilesList.Load();
            
            foreach (ACFile acFile in FileSizeList)
            {
                if (!acFile.IsDone(ACFileStatus.Thumb))
                {
                    needCreateThumbList.Add(acFile);
                }
            }
            foreach( ACFile acFile in FileSizeList )
            {
                if( acFile.CanSimilarCheck() & !acFile.IsDone(ACFileStatus.Similar) )
                {
                    needCreateSimiDatList.Add(acFile);
                }
            }
        }

        /// <summary>
        /// Serialises the master tree after SupplementSave, then flushes the four stores and saves
        /// the tag list; none of these steps takes lockObj.
        /// </summary>
        public void Save()
        {
            ResMgr.ACLog.WriteLine(String.Format(ResMgr.Msgs.M00012, ACFilePath));
            this.acfileMasterTree.SupplementSave();
            ComFunc.SaveBinaryFile2(this.acfileMasterTree, ACFilePath, typeof(ACFileTree));
            ResMgr.ACLog.WriteLine(String.Format(ResMgr.Msgs.M00013, ACFilePath));

            idData.Flush();
            comInfoData.Flush();
            exInfoData.Flush();
            simiInfoData.Flush();
            tagFilesList.Save();
        }

        /// <summary>
        /// Purges stored records of ids that still have data but no file. For each id from 0 to
        /// UsedMaxIndex that has no entry in FileIdList (past its end or null) and whose bit is 1,
        /// it clears the extended record, the common record, the similarity record (also removed
        /// from ResMgr.SimilarInfoList) and the bit. For example, UsedMaxIndex 5 with a FileIdList
        /// of 3 entries checks ids 3 to 5 plus any null slot below 3.
        /// </summary>
        private void deleteGarbage()
        {
            acfileMasterTree.SupplementSave();
            List<ACFile> fileList = acfileMasterTree.FileIdList;
            int usedMaxIndex = idData.UsedMaxIndex;
            for (int i = 0; i <= usedMaxIndex; i++)
            {
                if ((fileList.Count <= i) || (fileList[i] == null))
                {
                    if( 1 == idData.GetData(i))
                    {
                        // The common record is read before it is cleared because it holds the
                        // index of the extended record.
                        ACFileComInfo comInfo = (ACFileComInfo)comInfoData.ReadData(i, ComInfoFactory);
                        exInfoData.ClearData(comInfo.Idx);
                        comInfoData.ClearData(i);
                        SimilarInfo simiInfo = (SimilarInfo)simiInfoData.ReadData(i, SimiInfoFactory);
                        ResMgr.SimilarInfoList.Delete(i, simiInfo);
                        simiInfoData.ClearData(i);
                        idData.SetData(i, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Runs the action as a task on ResMgr.UISyncContext with the cts token. With wait true,
        /// the caller blocks until the action completes and the task is disposed; with false, it
        /// returns at once and the task's outcome is not observed here.
        /// </summary>
        private void notifyEvent( Action action , bool wait )
        {
            Task task = Task.Factory.StartNew( action, cts.Token, TaskCreationOptions.None, ResMgr.UISyncContext );
            if (wait)
            {
                task.Wait();
                task.Dispose();
            }
        }
    }
}
