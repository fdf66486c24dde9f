/*
 * Manages thumbnails for files in three places: a shared cache of bitmaps with a size limit,
 * thumbnail files on disk under the thumbnail folder, and three background workers that read
 * thumbnails, create them, and gather extended information. A caller posts work through a Req
 * method. That method fills a single pending slot under lockObj and wakes the matching worker. The
 * worker takes the slot, does the work, clears the slot under the lock, then raises ACThumbChanged
 * on the UI scheduler through notifyEvent. Viewers register with OpenThumbCache to receive those
 * events and to add their wanted cache size, and the cache capacity is recomputed from all
 * registrations.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ACCom;
using ACThumbCom;

namespace AssistCollector
{
	public class ACThumbMgr
		: IDisposable
	{
		/// <summary>
		/// Cache of loaded thumbnails, looked up by file and page number; entries are handed out
		/// opened or locked and must be closed or unlocked again.
		/// </summary>
		ACCom.ExclusiveCacheList<ThumbBmp> thumbList;
		/// <summary>
		/// Registered viewer id mapped to the cache size that viewer asked for; the values are
		/// summed into the cache capacity.
		/// </summary>
		CacheIdList userIdList;
		/// <summary>
		/// Next id handed out by OpenThumbCache; it only grows, so ids are not reused after
		/// CloseThumbCache.
		/// </summary>
		int maxUserId;
		/// <summary>
		/// Number of consecutive idle passes of the read worker, used to raise
		/// NumOfCacheNotifyRequest on every fifth idle pass.
		/// </summary>
		int waitCount;
		/// <summary>
		/// Exclamation placeholder at the current thumbnail size; each use takes a copy, so this
		/// instance stays owned here and is replaced whenever size or colour changes.
		/// </summary>
		Bitmap notFoundThumbnail;
		ACFileFactory acFileFactory = ACFileFactory.GetInstance();
		/// <summary>
		/// Guards the pending request slots and the viewer registrations, which are touched from
		/// both callers and workers.
		/// </summary>
		object lockObj = new object();

		/// <summary>
		/// Each worker is started with its own proc and woken by Request; the create worker serves
		/// both create slots, and the glean worker serves both the glean slot and the similar-data
		/// slot.
		/// </summary>
		ThumbProc thumbReader;
		ThumbProc thumbCreator;
		ThumbProc exInfoGleaner;
		/// <summary>
		/// Pending request slots, each holding at most one item; a non-null slot makes the matching
		/// Req method return false until the worker clears it.
		/// </summary>
		ACFile thumbCreateRequest;
		ACFile thumbBGCreateRequest;
		ACFile exInfoGleanRequest;
		ACFile simiDatCreatRequest;
		ThumbBmp thumbReadRequest;

		private event ACThumbChanged ACThumbChanged;

		public event EventHandler NumOfCacheNotifyRequest;

		public ACThumbMgr()
		{

		}

		/// <summary>
		/// Sets up the cache, starts the workers, builds the placeholder, and subscribes to
		/// parameter changes; the parameterless constructor leaves all of this null.
		/// </summary>
		public ACThumbMgr(int cacheSize)
		{
			// コレクションのサイズを決める.

			thumbList = new ACCom.ExclusiveCacheList<ThumbBmp>(cacheSize);
			// The value 256 is only the initial size of the registration list and is unrelated to
			// the thumbnail cache capacity.
			userIdList = new CacheIdList(256);
			maxUserId = 0;

			thumbReader = new ThumbProc();
			thumbCreator = new ThumbProc();
			exInfoGleaner = new ThumbProc();
			thumbReader.Start(thumbReadProc);
			thumbCreator.Start(thumbCreateProc);
			exInfoGleaner.Start(exInfoGleanProc);

			setACParams();
			ResMgr.Params.ACParamChanged += new ChangeParamEvent(Params_ACParamChanged);
		}

		/// <summary>
		/// Only a change of thumbnail size or background colour rebuilds the placeholder;
		/// parameters are identified by the hash code of their current value.
		/// </summary>
		void Params_ACParamChanged(object sender, ChangeParamEventArgs e)
		{
			if (e.ParamHashCode == ResMgr.Params.ThumbSize.GetHashCode()
				|| e.ParamHashCode == ResMgr.Params.ThumbBGColor.GetHashCode())
			{
				setACParams();
			}
		}

		void setACParams()
		{
			// The previous placeholder is disposed before it is replaced, so readers of it must
			// already hold their own copy.
			if (notFoundThumbnail != null) notFoundThumbnail.Dispose();
			notFoundThumbnail = ComFunc.IconToBitmap(SystemIcons.Exclamation
				, ResMgr.Params.ThumbSize.Width, ResMgr.Params.ThumbSize.Height, ResMgr.ThumbBGColor);
		}

		#region IDisposable メンバ

		/// <summary>
		/// Null checks let this run after the parameterless constructor as well; workers are closed
		/// before the cache and placeholder they use are disposed.
		/// </summary>
		public void Dispose()
		{
			// A new delegate for the same method and target compares equal to the one added, so
			// this removes the subscription made in the constructor.
			ResMgr.Params.ACParamChanged -= new ChangeParamEvent(Params_ACParamChanged);

			if (thumbReader != null) thumbReader.Close();
			if (thumbCreator != null) thumbCreator.Close();
			if (exInfoGleaner != null) exInfoGleaner.Close();
			if (thumbList != null) thumbList.Dispose();
			if (notFoundThumbnail != null) notFoundThumbnail.Dispose();
		}

		#endregion

		public void ClearCache()
		{
			thumbList.Clear();
		}

		/// <summary>
		/// Registers a viewer: records its wanted cache size under the next id, resizes the cache,
		/// and subscribes its handler; the first caller gets id 0.
		/// </summary>
		public int OpenThumbCache(int cacheSize, ACThumbChanged proc)
		{
			lock (lockObj)
			{
				userIdList.Save(maxUserId, cacheSize);

				updateCacheSize();
				this.ACThumbChanged += proc;

				return maxUserId++;
			}
		}

		/// <summary>
		/// Replaces the stored size for an existing id by deleting and re-saving it, then resizes
		/// the cache.
		/// </summary>
		public void UpdateThumbCacheNum(int id, int cacheSize)
		{
			lock (lockObj)
			{
				userIdList.Delete(id);
				userIdList.Save(id, cacheSize);

				updateCacheSize();
			}
		}

		/// <summary>
		/// Undoes OpenThumbCache for the id and handler; the cache is resized without that viewer's
		/// share.
		/// </summary>
		public void CloseThumbCache(int id, ACThumbChanged proc)
		{
			lock (lockObj)
			{
				this.ACThumbChanged -= proc;

				userIdList.Delete(id);
				updateCacheSize();
			}
		}

		/// <summary>
		/// Capacity is the sum of all registered sizes, but never below ThumbCacheNum; for example
		/// registrations of 100 and 50 with ThumbCacheNum 200 give 200, while 150 and 100 give 250.
		/// </summary>
		void updateCacheSize()
		{
			int cnt = 0;
			foreach (int val in userIdList.EnumElement())
			{
				cnt += val;
			}

			if (cnt < ResMgr.Params.ThumbCacheNum)
			{
				cnt = ResMgr.Params.ThumbCacheNum;
			}

			thumbList.UpdateCacheSize(cnt);
		}

		/// <summary>
		/// Returns the cached entry already opened, or null on a miss; no read is started, so
		/// callers use ReqReadThumb for misses and close the entry they get.
		/// </summary>
		public IThumbBmp OpenThumbBmp(ACFile acFile, int seqNo)
		{
			ThumbBmp srcBmp = new ThumbBmp(acFile, seqNo);
			ThumbBmp bmp = thumbList.OpenGet(srcBmp);

			if (bmp != null) return bmp;

			return null;
		}

		/// <summary>
		/// サムネイルイメージのキャッシュ取得要求を発行する（同時に複数の発行は不可）.
		/// </summary>
		/// <param name="acFile"></param>
		/// <param name="seqNo">ファイル上のページ番号（0～）</param>
		/// <returns></returns>
		public bool ReqReadThumb(ACFile acFile, int seqNo)
		{
			// Only one read can be pending; false means the previous read has not finished yet and
			// the caller has to ask again later.
			lock (lockObj)
			{
				if (thumbReadRequest == null)
				{
					// The slot holds a key-only ThumbBmp (file and page) that the read worker
					// fills in or replaces.
					thumbReadRequest = new ThumbBmp(acFile, seqNo);
					thumbReader.Request();
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// キャッシュにサムネイルが存在しているかどうかを返す.
		/// </summary>
		/// <param name="acFile"></param>
		/// <param name="seqNo"></param>
		/// <returns></returns>
		public bool ExistThumbCache(ACFile acFile, int seqNo)
		{
			ThumbBmp bmp = new ThumbBmp(acFile, seqNo);
			return thumbList.Exist(bmp);
		}

		/// <summary>
		/// ファイルにサムネイルが存在しているかどうかを返す.
		/// </summary>
		/// <param name="acFile"></param>
		/// <param name="seqNo"></param>
		/// <returns></returns>
		public bool ExistThumbFile(ACFile acFile, int seqNo)
		{
			// Page 0 is judged by the file's status flags instead of a disk check, so it counts as
			// present once the thumbnail is recorded or is known to be impossible.
			if (seqNo == 0)
			{
				if (acFile.IsDone(ACFileStatus.Thumb)
					|| acFile.IsDone(ACFileStatus.NotThumbOriginal))
				{
					// サムネイル要求中か、サムネイルイメージを作ることができない場合.
					return true;
				}
			}
			else
			{
				// Pages after the first are judged only by the thumbnail file on disk.
				string path = makeFilePath(acFile.Id, seqNo);
				if (File.Exists(path))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// サムネイルイメージの作成要求を発行する（同時に複数の発行が可能）.
		/// </summary>
		/// <param name="acFile"></param>
		/// <returns></returns>
		public bool ReqCreateThumb(ACFile acFile)
		{
			// Stores the file in the foreground create slot and wakes the create worker; false
			// while an earlier create request is still running.
			lock (lockObj)
			{
				if (thumbCreateRequest == null)
				{
					thumbCreateRequest = acFile;
					thumbCreator.Request();
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// サムネイルイメージの作成要求を発行する（背景透明のイメージで作成する、同時に複数の発行が可能）.
		/// </summary>
		/// <param name="acFile"></param>
		/// <returns></returns>
		public bool ReqBGCreateThumb(ACFile acFile)
		{
			// Uses its own slot but the same worker, which serves the foreground slot first.
			lock (lockObj)
			{
				if (thumbBGCreateRequest == null)
				{
					thumbBGCreateRequest = acFile;
					thumbCreator.Request();
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// 拡張情報の取得要求を発行する（同時に複数の発行が可能）.
		/// </summary>
		/// <param name="acFile"></param>
		/// <returns></returns>
		public bool ReqGleanExInfo(ACFile acFile)
		{
			// A pending glean request is served before a pending similar-data request on the
			// shared worker.
			lock (lockObj)
			{
				if (exInfoGleanRequest == null)
				{
					exInfoGleanRequest = acFile;
					exInfoGleaner.Request();
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// 似ているコンテンツのデータ作成要求を発行する（同時に複数の発行が可能）.
		/// </summary>
		/// <param name="acFile"></param>
		/// <returns></returns>
		public bool ReqCreateSimiDat(ACFile acFile)
		{
			lock (lockObj)
			{
				if (simiDatCreatRequest == null)
				{
					simiDatCreatRequest = acFile;
					exInfoGleaner.Request();
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// サムネール情報を変更する（ビューに表示されているものも変更する.
		/// 表示されていない場合は、ビューの更新/ビュー上の表示位置へ移動で表示が更新される）.
		/// </summary>
		/// <param name="acFile"></param>
		/// <param name="seqNo"></param>
		/// <param name="orgPath"></param>
		public void ChangeThumbnail(ACFile acFile, int seqNo, string orgPath)
		{
			// Removes the cached bitmap and file for seqNo, then installs orgPath as the page 0
			// thumbnail file and deletes orgPath.
			DeleteThumbnail(acFile, seqNo);
			MoveThumbnail(acFile, orgPath, true);
		}

		/// <summary>
		/// サムネールをファイルに書き出す.
		/// </summary>
		/// <param name="acFile"></param>
		/// <param name="seqNo"></param>
		/// <param name="type"></param>
		/// <param name="bmp"></param>
		/// <returns></returns>
		public void WriteThumbnail(ACFile acFile, int seqNo, ThumbType type, Bitmap bmp)
		{
			// Clears the old cached entry and file first, so the cache gets the new bitmap rather
			// than a stale one under the same key.
			DeleteThumbnail(acFile, seqNo);
			writeThumbnail(acFile, seqNo, bmp);

			ThumbBmp thumbBmp = new ThumbBmp(acFile, seqNo, type, bmp);
			thumbList.Save(thumbBmp);
		}

		void writeThumbnail(ACFile acFile, int seqNo, Bitmap bmp)
		{
			// ファイルに書き込む.
			string path = makeFilePath(acFile.Id, seqNo);
			// The folder is created first because each id range gets its own subfolder, as built
			// by makeFilePath.
			ComFunc.MakeFolder(Path.GetDirectoryName(path));

			ImageFormat img = ImageFormat.Jpeg;
			// The output keeps GIF when the bitmap was loaded from a GIF and otherwise uses JPEG;
			// the .thumb extension is the same either way.
			if (bmp.RawFormat.Equals(ImageFormat.Gif))
			{
				// 表示イメージが GIF の場合は、サムネイルファイルも GIF にして書き出す.
				img = ImageFormat.Gif;
			}
			bmp.Save(path, img);
		}

		/// <summary>
		/// サムネール情報を削除する.
		/// </summary>
		/// <param name="acFile"></param>
		public void ClearThumbnailCache(ACFile acFile)
		{
			// Removes the cache entry under page number -1, the same key DeleteThumbnailAll uses,
			// and leaves the files on disk alone.
			ThumbBmp thumbBmp = new ThumbBmp(acFile, -1);
			thumbList.Delete(thumbBmp);
		}

		/// <summary>
		/// サムネール情報を削除する.
		/// </summary>
		/// <param name="acFile"></param>
		/// <param name="seqNo"></param>
		/// <returns></returns>
		public void DeleteThumbnail(ACFile acFile, int seqNo)
		{
			ThumbBmp thumbBmp = new ThumbBmp(acFile, seqNo);
			thumbList.Delete(thumbBmp);

			string path = makeFilePath(acFile.Id, seqNo);
			// A failed delete is logged and not thrown, so the cache entry is gone even if the
			// file remains.
			if (File.Exists(path))
			{
				try
				{
					File.Delete(path);
				}
				catch (Exception ex)
				{
					ResMgr.ACLog.WriteException(ex, string.Format(ResMgr.Msgs.M00005, path));
				}
			}
		}

		/// <summary>
		/// サムネール情報を削除する（複数ページ全て）.
		/// </summary>
		/// <param name="acFile"></param>
		public void DeleteThumbnailAll(ACFile acFile)
		{
			// After the cache removal, page files are deleted from page 0 upward until the first
			// page number with no file; for example with files for pages 00, 01 and 02, three are
			// deleted and the loop stops at page 3.
			ThumbBmp thumbBmp = new ThumbBmp(acFile, -1);
			thumbList.Delete(thumbBmp);

			bool exist = true;
			int seqNo = 0;

			while (exist)
			{
				string path = makeFilePath(acFile.Id, seqNo);
				if (File.Exists(path))
				{
					try
					{
						File.Delete(path);
					}
					catch (Exception ex)
					{
						ResMgr.ACLog.WriteException(ex, string.Format(ResMgr.Msgs.M00005, path));
					}
				}
				else
				{
					exist = false;
				}
				// The counter also advances after a failed delete, so one locked file does not end
				// the loop.
				seqNo++;
			}
		}

		/// <summary>
		/// サムネールを指定パスにコピーする.
		/// </summary>
		/// <param name="acFile"></param>
		/// <param name="destPath"></param>
		/// <returns></returns>
		public bool CopyThumbnail(ACFile acFile, string destPath)
		{
			// Only the page 0 thumbnail is copied, overwriting destPath; false when there is no
			// thumbnail file yet.
			string srcFilePath = makeFilePath(acFile.Id, 0);
			FileInfo thumbInfo = new FileInfo(srcFilePath);
			if (!thumbInfo.Exists)
			{
				return false;
			}

			// ファイルコピー.
			thumbInfo.CopyTo(destPath, true);

			return true;
		}

		/// <summary>
		/// 画像ファイルからサムネールを作成し、サムネールファイルとして保存する.
		/// </summary>
		/// <param name="acFile">対象となるＡＣファイル情報</param>
		/// <param name="imagePath">画像ファイルパス</param>
		/// <returns></returns>
		public bool ImageToThumbnail(ACFile acFile, string imagePath, int width, int height, Color bgColor)
		{
			try
			{
				// The image is written to a temporary file first and then moved into the page 0
				// slot, which deletes the temporary file.
				string tmpPath = ComFunc.GetTempFileName();

				using (Bitmap srcImage = new Bitmap(imagePath))
				{
					// A GIF is copied only when it already has the exact target size. Otherwise it
					// is drawn as a thumbnail like any other image.
					if (srcImage.RawFormat.Equals(ImageFormat.Gif)
						&& width == srcImage.Width && height == srcImage.Height)
					{
						srcImage.Save(tmpPath, ImageFormat.Gif);
					}
					else
					{
						// A non-GIF image already at the target size is saved as JPEG without
						// redrawing.
						if (width == srcImage.Width && height == srcImage.Height)
						{
							srcImage.Save(tmpPath, ImageFormat.Jpeg);
						}
						else
						{
							// Otherwise the image is scaled into a width by height bitmap on
							// bgColor, and the overlays are drawn onto that bitmap before it is
							// saved.
							using (Bitmap bmp = ComFunc.DrawThumbnail(srcImage, width, height, bgColor))
							{
								if (acFile.Type == (int)ACFileTypes.Compress
										|| acFile.Type == (int)ACFileTypes.SusieArc
										|| acFile.Type == (int)ACFileTypes.Pdf)
								{
									// 書庫等には、フォルダのアイコンを合成する.
									ComFunc.DrawIconImage(bmp, ResMgr.FolderImage24, ComFunc.IconPosition.RightDown);
								}

								if (ResMgr.DVDDriveMgr.IsDVDDrivePath(acFile.FullPath))
								{
									// ＤＶＤドライブには、ＤＶＤのアイコンを合成する.
									ComFunc.DrawIconImage(bmp, ResMgr.DvdImage24, ComFunc.IconPosition.RightUp);
								}

								// 画像イメージを保存する.
								bmp.Save(tmpPath, ImageFormat.Jpeg);
							}
						}
					}
				}

				MoveThumbnail(acFile, tmpPath, true);

				return true;
			}
			catch (Exception ex)
			{
				// Any failure while loading, drawing or moving is logged and reported as false;
				// the temporary file may then be left behind.
				ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);
				return false;
			}
		}

		/// <summary>
		/// サムネールファイルを作成する.
		/// </summary>
		/// <param name="acFile">対象となるＡＣファイル情報</param>
		/// <param name="orgPath">サムネール画像ファイル</param>
		/// <param name="delete">true=コピー元ファイルを削除する</param>
		/// <returns></returns>
		public void MoveThumbnail(ACFile acFile, string orgPath, bool delete = false)
		{
			// The existing page 0 file is deleted even when orgPath does not exist, which leaves
			// the file with no thumbnail file.
			string destPath = makeFilePath(acFile.Id, 0);
			if (File.Exists(destPath))
			{
				File.Delete(destPath);
			}

			if (File.Exists(orgPath))
			{
				ComFunc.MakeFolder(Path.GetDirectoryName(destPath));
				File.Copy(orgPath, destPath);
			}

			// Removing the source is optional and best effort; a failure to delete it is ignored.
			if (delete)
			{
				try
				{
					File.Delete(orgPath);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// サムネールファイルのパスを返す.
		/// </summary>
		/// <param name="acFile"></param>
		/// <param name="seqNo"></param>
		/// <returns></returns>
		public string GetThumbFilePath(ACFile acFile, int seqNo = 0)
		{
			return makeFilePath(acFile.Id, seqNo);
		}

		/// <summary>
		/// Builds folder\IIIII\IIIIIIIISS.thumb from the zero-padded id and page number; for
		/// example id 123 and page 3 give "00000123" and "03", so the file is
		/// 00000\0000012303.thumb.
		/// </summary>
		string makeFilePath(int id, int seqNo)
		{
			string seqText = seqNo.ToString("00");
			string idText = id.ToString("00000000");

			// Backslashes are swapped for the platform separator, so the same path text also works
			// where the separator differs.
			return (ResMgr.ACThumbnailFolderPath + @"\" + idText.Substring(0, 5) + @"\" + idText + seqText + ".thumb").Replace('\\', Path.DirectorySeparatorChar);
		}

		/// <summary>
		/// Runs action on the UI task scheduler and blocks this worker until it finishes or ctoken
		/// is cancelled; nothing is sent when cancellation is already requested or no UI scheduler
		/// is set.
		/// </summary>
		void notifyEvent(Action action, CancellationToken ctoken)
		{
			if (!ctoken.IsCancellationRequested && ResMgr.UISyncContext != null)
			{
				Task notifyTask = null;

				try
				{
					notifyTask = Task.Factory.StartNew(action, ctoken, TaskCreationOptions.None, ResMgr.UISyncContext);
					// Waiting here keeps a worker from starting its next request before the UI has
					// handled the current event; cancellation ends the wait with
					// OperationCanceledException.
					Task.WaitAny(new Task[] { notifyTask }, ctoken);
					notifyTask.Dispose();
				}
				catch (OperationCanceledException )
				{
					ResMgr.ACLog.DebugWriteLine("OperationCanceledException");
				}
				catch (Exception ex)
				{
					// Other exceptions from the wait are written to the debug log and not passed
					// to the worker.
					ResMgr.ACLog.DebugWriteException(ex, string.Format(ResMgr.Msgs.M0000E, "notifyEvent()"));
				}
			}
		}

		#region タスク処理

		/// <summary>
		/// サムネールを作成処理（Task 処理）.
		/// </summary>
		/// <param name="ctoken"></param>
		public void thumbCreateProc(CancellationToken ctoken)
		{
			// Both creator back ends must finish initializing before any thumbnail is built.
			ResMgr.ThumbCreatorProc.WaitProcInit();
			ResMgr.SpiThumbCreatorProc.WaitProcInit();

			// One request is served per call: the foreground slot first, and the background slot
			// only when the foreground one is empty.
			if (thumbCreateRequest != null)
			{
				ACFile acFile = thumbCreateRequest;
				bool ret = createThumbBmp(acFile, ResMgr.Params.ThumbSize.Width, ResMgr.Params.ThumbSize.Height, ctoken);

				// The slot is cleared before the event is raised, so a handler can post the next
				// create request right away.
				lock (lockObj)
				{
					thumbCreateRequest = null;
				}

				if (this.ACThumbChanged != null)
				{
					notifyEvent(
						delegate
						{
							ACThumbChanged a = new ACThumbChanged(this.ACThumbChanged);
							// The error flag is the inverse of createThumbBmp's result, and the
							// event carries the single file that was processed.
							a(this, new ACThumbChangeEventArgs(ACThumbAction.ThumbCreate, !ret, new ACFile[] { acFile }));
						}, ctoken
					);
				}
				return;
			}

			if (thumbBGCreateRequest != null)
			{
				ACFile acFile = thumbBGCreateRequest;
				bool ret = createThumbBmp(acFile, ResMgr.Params.ThumbSize.Width, ResMgr.Params.ThumbSize.Height, ctoken);

				lock (lockObj)
				{
					thumbBGCreateRequest = null;
				}

				if (this.ACThumbChanged != null)
				{
					notifyEvent(
						delegate
						{
							ACThumbChanged a = new ACThumbChanged(this.ACThumbChanged);
							a(this, new ACThumbChangeEventArgs(ACThumbAction.ThumbCreate, !ret, new ACFile[] { acFile }));
						}, ctoken
					);
				}
				return;
			}

			// Reached only when neither slot holds a request.
			ResMgr.ThumbCreatorProc.IsAlive();
		}

		/// <summary>
		/// サムネール情報を読み込む処理（Task 処理）.
		/// </summary>
		/// <param name="ctoken"></param>
		public void thumbReadProc(CancellationToken ctoken)
		{
			// A pending read is served; only passes without a read animate GIFs and count toward
			// the cache-size notice.
			if (thumbReadRequest != null)
			{
				readThumbBmp(thumbReadRequest, ResMgr.Params.ThumbSize.Width, ResMgr.Params.ThumbSize.Height, ctoken);
			}
			else
			{
				// 指定時間内に再読み込みがなかった場合、GIF アニメーション更新する.
				gifThumbUpdate(ctoken);

				// The count is kept on idle passes only; for example after five idle passes in a
				// row it goes from 4 to 5, passes the check, and is reset to 0.
				waitCount++;
				if (waitCount > 4)
				{
					// カウント０に戻す.
					waitCount = 0;

					// ThumbCacheList の最大要素数より大きい場合.
					if (thumbList.Count > ResMgr.Params.ThumbCacheNum)
					{
						// ThumbCacheList の最大要素数を再設定する.
						if (this.NumOfCacheNotifyRequest != null)
						{
							notifyEvent(
								delegate { this.NumOfCacheNotifyRequest(this, new EventArgs()); }, ctoken
							);
						}
					}
				}
			}
		}

		/// <summary>
		/// 拡張情報取得処理（Task 処理）.
		/// </summary>
		/// <param name="ctoken"></param>
		public void exInfoGleanProc(CancellationToken ctoken)
		{
			// A glean request takes priority over a similar-data request, and only one of them is
			// handled per call.
			if (exInfoGleanRequest != null)
			{
				bool ret = false;
				ACFile acFile = exInfoGleanRequest;
				ACFileExInfo exInfo = acFile.GetExInfo();
				// The result of GleanExInfo is sent as the error flag (inverted) together with the
				// gathered information.
				ret = acFile.GleanExInfo(exInfo);

				lock (lockObj)
				{
					exInfoGleanRequest = null;
				}

				if (this.ACThumbChanged != null)
				{
					notifyEvent(
						delegate
						{
							ACThumbChanged a = new ACThumbChanged(this.ACThumbChanged);
							a(this, new ACThumbChangeEventArgs(ACThumbAction.GleanExInfo, !ret, new ACFile[] { acFile }, exInfo));
						}, ctoken
					);
				}
			}
			else if (simiDatCreatRequest != null)
			{
				SimilarInfo similarInfo = null;
				// A missing file is not treated as an error here: ret stays true and similarInfo
				// stays null.
				bool ret = true;
				ACFile acFile = simiDatCreatRequest;
				if (acFile.Exists())
				{
					// 類似イメージデータを解析する.
					similarInfo = acFile.AnalyzeImage();
					// A null analysis result counts as a failure, and nothing is written in that
					// case.
					if (similarInfo == null)
					{
						ret = false;
					}
					else
					{
						acFile.WriteSimiInfo(similarInfo);
					}
				}

				lock (lockObj)
				{
					simiDatCreatRequest = null;
				}

				if (this.ACThumbChanged != null)
				{
					notifyEvent(
						delegate
						{
							ACThumbChanged a = new ACThumbChanged(this.ACThumbChanged);
							a(this, new ACThumbChangeEventArgs(ACThumbAction.SimiDatCreate, !ret, new ACFile[] { acFile }, similarInfo));
						}, ctoken
					);
				}
			}
		}

		// GIF アニメーション等の表示を更新する.
		void gifThumbUpdate(CancellationToken ctoken)
		{
			// Advances the frame of every animated GIF in the cache and collects the files whose
			// frame changed, so one event covers all of them.
			List<ACFile> acFileList = new List<ACFile>();

			ThumbBmp[] bmpArray = thumbList.OpenGetAll(null);
			foreach (ThumbBmp bmp in bmpArray)
			{
				ThumbType type = bmp.Type;
				// Every entry from OpenGetAll is closed right after its type is read; GIF entries
				// are then taken again with LockGet for the frame update.
				bmp.Close();

				if (type == ThumbType.Gif)
				{
					ThumbBmp gifBmp = thumbList.LockGet(bmp);
					if (gifBmp != null)
					{
						try
						{
							GifThumbBmp thmb = gifBmp as GifThumbBmp;

							// Entries typed Gif that are not GifThumbBmp objects are skipped, and
							// the lock is always released in the finally block.
							if (thmb != null && thmb.UpdateFrame())
							{
								acFileList.Add(thmb.ACFile);
							}
						}
						finally
						{
							gifBmp.Unlock();
						}
					}
				}
			}

			// No event is raised when no frame changed.
			if (0 < acFileList.Count && this.ACThumbChanged != null)
			{
				notifyEvent(
					delegate
					{
						ACThumbChanged a = new ACThumbChanged(this.ACThumbChanged);
						a(this, new ACThumbChangeEventArgs(ACThumbAction.GifThumbUpdate, false, acFileList.ToArray()));
					}, ctoken
				);
			}
		}

		#endregion

		/// <summary>
		/// サムネールの新規作成（データベースに保存済み）を行う.
		/// </summary>
		/// <param name="createACFile"></param>
		/// <param name="width"></param>
		/// <param name="height"></param>
		/// <param name="ctoken"></param>
		/// <returns></returns>
		bool createThumbBmp(ACFile createACFile, int width, int height, CancellationToken ctoken)
		{
			// An existing recorded thumbnail counts as success and a file marked as unable to have
			// one counts as failure, both without doing any work; a missing file also fails.
			if (createACFile.IsDone(ACFileStatus.IsThumbOriginal))
			{
				return true;
			}
			if (createACFile.IsDone(ACFileStatus.NotThumbOriginal))
			{
				return false;
			}

			if (!createACFile.Exists())
			{
				return false;
			}

			ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M0003C, createACFile.FullPath));
			SaveException saveEx = null;

			// サムネール作成を行う.
			string srcPath = createThumbBmpProc(createACFile, width, height, ResMgr.ThumbBGColor, out saveEx);
			// When no thumbnail could be built, the failure is logged and an icon thumbnail is
			// made instead, so this still returns true.
			if (srcPath == null)
			{
				if (saveEx != null)
				{
					ResMgr.ACLog.WriteSaveException(saveEx, string.Format(ResMgr.Msgs.M00038, createACFile.FullPath));
				}
				else
				{
					ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00038, createACFile.FullPath));
				}

				// アイコン画像を作る.
				srcPath = ResMgr.ThumbCreatorProc.CreateIconThumb(createACFile, width, height, ResMgr.ThumbBGColor, false, false, out saveEx);
			}
			else
			{
				ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00035, createACFile.FullPath));
			}

			if (!createACFile.IsDone(ACFileStatus.IsThumbOriginal))
			{
				// 新規作成しようとしている（要求している）中に、キャッシュ上のサムネールが作成され、
				// データベースに登録されている場合は、更新を行わない.
				MoveThumbnail(createACFile, srcPath, true);
			}

			return true;
		}

		/// <summary>
		/// サムネールの新規作成を行う（データベースへの登録は行わず、サムネールのイメージファイルを作成する）.
		/// </summary>
		/// <param name="acFile"></param>
		/// <param name="width"></param>
		/// <param name="height"></param>
		/// <param name="bgColor"></param>
		/// <param name="saveEx"></param>
		/// <returns></returns>
		string createThumbBmpProc(ACFile acFile, int width, int height, Color bgColor
			, out SaveException saveEx)
		{
			// 元のファイル（フォルダ・書庫・静止画像等）のサムネール情報を作成する
			// または、既にデータベースに保存されているサムネール情報を取得する.
			saveEx = null;
			// Archive and PDF files are expanded into a new temporary folder, and the first
			// extracted file that yields a thumbnail is used.
			string ret = null;

			if (acFile.Type == (int)ACFileTypes.Compress 
				|| acFile.Type == (int)ACFileTypes.SusieArc
				|| acFile.Type == (int)ACFileTypes.Pdf)
			{
				string[] outFileList;
				string tempDir = ComFunc.CreateTempFolder();
				if (acFile.Type == (int)ACFileTypes.SusieArc)
				{
					outFileList = ResMgr.SpiThumbCreatorProc.DecompresSPIArcFile(acFile
						, tempDir, out saveEx);
				}
				else
				{
					outFileList = ResMgr.ThumbCreatorProc.DecompresArcFile(acFile
						, tempDir, out saveEx);
				}
				if (outFileList != null && 0 < outFileList.Length)
				{
					foreach (string filePath in outFileList)
					{
						FileInfo tmpInfo = new FileInfo(filePath);
						ACFile acFile2 = acFileFactory.Create(tmpInfo.FullName, tmpInfo.Length, true);
						// Each extracted file is wrapped as a new ACFile from its path and length;
						// the archive's disc flag is passed on for each one.
						ret = createThumbBmpProc2(acFile2, width, height, bgColor, true, acFile.IsDone(ACFileStatus.IsDisk), out saveEx);
						if (ret != null) break;
					}
					if (ret == null)
					{
						// サムネール作成できなかった場合の処理.
						Bitmap thumbImage = ComFunc.GetIconBitmap(acFile.FullPath
							, width, height, ResMgr.ThumbBGColor);

						if (acFile.IsDone(ACFileStatus.IsDisk))
						{
							// ＤＶＤドライブには、ＤＶＤのアイコンを合成する.
							ComFunc.DrawIconImage(thumbImage, ResMgr.DvdImage24, ComFunc.IconPosition.RightUp);
						}
					}
					// When the page count is not set yet, it is taken as the number of extracted
					// files, for example 12 extracted files give 12 pages.
					if (!acFile.IsDone(ACFileStatus.IsPageCountSet))
					{
						// ページ数を合わせて取得する.
						acFile.SetArcExInfo(outFileList.Length);
					}
				}
			}
			else
			{
				// Other files are handled directly, and their page count is gathered afterward
				// when it is not set.
				ret = createThumbBmpProc2(acFile, width, height, bgColor, false, acFile.IsDone(ACFileStatus.IsDisk), out saveEx);
				if (!acFile.IsDone(ACFileStatus.IsPageCountSet))
				{
					// ページ数を取得する.
					acFile.GleanExInfo();
				}
			}

			return ret;
		}

		/// <summary>
		/// Picks the creator by file type: Susie files go to the SPI creator and all others to the
		/// general creator; the result is a path to the created image, or null.
		/// </summary>
		string createThumbBmpProc2(ACFile acFile, int width, int height, Color bgColor
			, bool inArcFile, bool inDisc
			, out SaveException saveEx)
		{
			saveEx = null;
			string ret = null;

			if (acFile.Type == (int)ACFileTypes.Susie)
			{
				// SPI ファイルであった場合.
				ret = ResMgr.SpiThumbCreatorProc.CreateSPIThumb(acFile, width, height
						, bgColor, inArcFile, inDisc, out saveEx);
			}
			else
			{
				// その他ファイル（テキスト、ＺＩＰ書庫等を含む）であった場合.
				ret = ResMgr.ThumbCreatorProc.CreateThumb(acFile, width, height
						, bgColor, inArcFile, inDisc, out saveEx);
			}

			return ret;
		}

		/// <summary>
		/// サムネール情報を取得する.
		/// </summary>
		/// <param name="readBmp"></param>
		/// <param name="width"></param>
		/// <param name="height"></param>
		/// <param name="ctoken"></param>
		void readThumbBmp(ThumbBmp readBmp, int width, int height, CancellationToken ctoken)
		{
			// A cache hit skips loading and goes straight to the notification with the opened
			// entry.
			ThumbBmp thumbBmp = thumbList.OpenGet(readBmp);
			if (thumbBmp == null)
			{
				// Page 0 has several fallbacks driven by the file's status flags; later pages only
				// try the thumbnail file.
				if (readBmp.SeqNo == 0)
				{
					// 第1ページ（又はオリジナル表示）用のサムネール要求.

					ThumbType ttype = ThumbType.Jpg;
					// ポータブルデバイスのファイルは、ＡＣＦileオブジェクトの存在チェック
					// 自体ができないので、データベースに保存されているかのチェックして
					// データベースに保存されていない場合には、"属性不明"アイコンのサムネールを作る.
					if (!readBmp.ACFile.Exists()
						  && !readBmp.ACFile.IsDone(ACFileStatus.IsDisk)
						  && !readBmp.ACFile.IsDone(ACFileStatus.IsPortableDevice))
					{
						// ファイルを開こうとして失敗した（対象のフォルダにあるファイルを一つ一つ開こうとした場合も対応する）場合.
						ttype = ThumbType.NotFound;
						// Each NotFound entry gets its own copy of the placeholder, because the
						// shared one can be disposed when parameters change.
						thumbBmp = new ThumbBmp(readBmp.ACFile, readBmp.SeqNo
							, ttype, new Bitmap(notFoundThumbnail));
					}
					else
					{
						// Portable-device files cannot be checked for existence, so they are typed
						// Deleted, and any image found for them is not treated as an animation.
						if (readBmp.ACFile.IsDone(ACFileStatus.IsPortableDevice))
						{
							ttype = ThumbType.Deleted;
						}

						// When the file is marked as unable to have a thumbnail, no file is read,
						// and the icon fallback below is used with type Jpg.
						if (!readBmp.ACFile.IsDone(ACFileStatus.NotThumbOriginal))
						{
							// サムネール情報がデータベースに保存されているかどうか.
							Bitmap bmp = readThumbFile(readBmp.ACFile, readBmp.SeqNo);
							if (bmp != null)
							{
								// 保存されていた.
								if (ttype == ThumbType.Jpg
									&& bmp.RawFormat.Equals(ImageFormat.Gif) && ImageAnimator.CanAnimate(bmp))
								{
									// GIF で、アニメーションもサポートしている場合.
									try
									{
										thumbBmp = new GifThumbBmp(readBmp.ACFile, readBmp.SeqNo, bmp);
									}
									catch (Exception ex)
									{
										ResMgr.ACLog.WriteException(ex, string.Format(ResMgr.Msgs.M00036, readBmp.ACFile.FullPath, readBmp.SeqNo));
									}
								}
								if (thumbBmp == null)
								{
									thumbBmp = new ThumbBmp(readBmp.ACFile, readBmp.SeqNo, ttype, bmp);
								}
							}
							else
							{
								// サムネール情報がない.
								ttype = ThumbType.ReadError;

								ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00034, readBmp.ACFile.FullPath, readBmp.SeqNo));
							}
						}
					}

					// Fallback for every case above that produced no entry: a placeholder when the
					// file is missing, otherwise the file's icon at thumbnail size.
					if (thumbBmp == null)
					{
						// データベースにサムネール情報が登録されていない場合.
						try
						{
							if (!readBmp.ACFile.Exists())
							{
								ttype = ThumbType.NotFound;
								thumbBmp = new ThumbBmp(readBmp.ACFile, readBmp.SeqNo
									, ttype, new Bitmap(notFoundThumbnail));
							}
							else
							{
								// サムネール情報の画像を作る.
								Bitmap thumbImage = ComFunc.GetIconBitmap(readBmp.ACFile.FullPath
									, width, height, ResMgr.ThumbBGColor);
								if (readBmp.ACFile.IsDone(ACFileStatus.IsDisk))
								{
									// ＤＶＤドライブには、ＤＶＤのアイコンを合成する.
									ComFunc.DrawIconImage(thumbImage, ResMgr.DvdImage24, ComFunc.IconPosition.RightUp);
								}

								thumbBmp = new ThumbBmp(readBmp.ACFile, readBmp.SeqNo, ttype, thumbImage);
							}
						}
						catch (Exception ex)
						{
							// On an exception the entry is typed ReadError and has no bitmap, so
							// it is reported but not cached.
							thumbBmp = new ThumbBmp(readBmp.ACFile, readBmp.SeqNo, ThumbType.ReadError, null);
							ResMgr.ACLog.WriteException(ex, string.Format(ResMgr.Msgs.M0000E, "IconToBitmap()"));
						}
					}
				}
				else
				{
					// ２ページ以降用のサムネール要求.

					Bitmap bmp = readThumbFile(readBmp.ACFile, readBmp.SeqNo);
					if (bmp != null)
					{
						if (bmp.RawFormat.Equals(ImageFormat.Gif) && ImageAnimator.CanAnimate(bmp))
						{
							// GIF で、アニメーションもサポートしている場合.
							try
							{
								thumbBmp = new GifThumbBmp(readBmp.ACFile, readBmp.SeqNo, bmp);
							}
							catch (Exception ex)
							{
								ResMgr.ACLog.WriteException(ex, string.Format(ResMgr.Msgs.M00036, readBmp.ACFile.FullPath, readBmp.SeqNo));
							}
						}
						if (thumbBmp == null)
						{
							thumbBmp = new ThumbBmp(readBmp.ACFile, readBmp.SeqNo, ThumbType.Jpg, bmp);
						}
					}
					else
					{
						// サムネール情報がない.
						thumbBmp = new ThumbBmp(readBmp.ACFile, readBmp.SeqNo, ThumbType.ReadError, null);
						ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00034, readBmp.ACFile.FullPath, readBmp.SeqNo));
					}
				}

				// 読み込んだサムネール情報をセットする.
				thumbBmp.Open();

				// Entries without a bitmap are never stored, so a later request for them tries the
				// read again.
				if (thumbBmp.Bmp != null)
				{
					// 読み込んだ画像を保存する.
					thumbList.Save(thumbBmp);
				}
			}

			// ThumbMgr にサムネール情報の準備ができた旨を通知する.
			lock (lockObj)
			{
				// The slot is cleared before notifying, so a handler can post the next read
				// immediately.
				thumbReadRequest = null;
			}

			if (this.ACThumbChanged != null)
			{
				notifyEvent(
					delegate
					{
						ACThumbChanged a = new ACThumbChanged(this.ACThumbChanged);
						// The error flag is set only for ReadError; NotFound, Deleted and icon
						// entries are reported as success.
						a(this, new ACThumbChangeEventArgs(ACThumbAction.ThumbRead
							, thumbBmp.Type == ThumbType.ReadError, thumbBmp));
						// When handlers exist, the entry is closed on the UI scheduler after they
						// run; if notifyEvent skips the action, it is not closed there.
						thumbBmp.Close();
					}, ctoken
				);

				return;
			}
			thumbBmp.Close();
		}

		/// <summary>
		/// サムネール画像をファイルから読み込む.
		/// </summary>
		Bitmap readThumbFile(ACFile acFile, int seqNo)
		{
			// Returns null both when the file is missing and when it cannot be loaded as an image;
			// load failures are logged.
			string path = makeFilePath(acFile.Id, seqNo);
			Bitmap bmp = null;
			if (File.Exists(path))
			{
				try
				{
					bmp = new Bitmap(path);
				}
				catch (Exception ex)
				{
					ResMgr.ACLog.WriteException(ex, string.Format(ResMgr.Msgs.M00000, path));
				}
			}
			return bmp;
		}
	}
}
