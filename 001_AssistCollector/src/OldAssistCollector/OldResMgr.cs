/*
 * Migrates a previous installation's data folder into the current application's settings, file
 * list, tag trees, search filters and registered lists. SetACFolderPath must run first because it
 * fills the static paths that every other member reads. SettingImport then sets ACThumbnailPath,
 * which GetOldDataSize2 and the thumbnail step of DataImport depend on. DataImport runs four
 * stages in a fixed order over one ACFileMgr: file list with thumbnails, tag trees, search
 * filters, then registered lists. Progress is reported through ProgressingNotify on a scale of
 * 1000.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ACCom;

namespace OldAssistCollector
{
	public class OldResMgr
	{
		/// <summary>
		/// Each name starts with a backslash because it is appended directly to ACFolderPath with
		/// no separator added.
		/// </summary>
		public  const string ACFolderName = "\\AssistCollector";										//!< ACフォルダ名
		public  const string ACDat1FileName = "\\AssistCollector.dat";									//!< ACデータ1ファイル名
		public  const string ACDat2FileName = "\\AssistCollector2.dat";								//!< ACデータ2ファイル名
		public  const string ACDat3FileName = "\\AssistCollector3.dat";								//!< ACデータ3ファイル名
		public  const string TagTreeName = "\\TagTree.xml";												//!< 旧ACのTagTreeファイル名
		public const string WatchInfoName = "\\WatchInfo.xml";											//!< 旧ACのWatchInfoファイル名
		private const string SettingFileName = "\\Settings.xml";										//!< 旧ACのSettingファイル名
		/// <summary>
		/// Passed to ACFile.SetState only after a thumbnail has been moved without error.
		/// </summary>
		private const uint StateIconCacheRead = 4;														//!< サムネイル読込済み状態

		/// <summary>
		/// Set to true only by SetACFolderPath, and only once data file 2 or 3 exists; nothing in
		/// this class resets it.
		/// </summary>
		public static bool DoDataMaigration = false;													//!< マイグレーションフラグ
		public static string ACFolderPath;																//!< 旧ACデータ1フォルダパス
		public static string ACDat1FilePath;															//!< 旧ACデータ1ファイルパス
		public static string ACDat2FilePath;															//!< 旧ACデータ2ファイルパス
		public static string ACDat3FilePath;															//!< 旧ACデータ3ファイルパス
		public static string ACThumbnailPath;															//!< 旧ACのサムネイル格納フォルダ

		/// <summary>
		/// Stores the folder path, derives the three data-file paths from it, and returns true only
		/// when data file 2 or 3 is present. For folder C:\Data the paths become
		/// C:\Data\AssistCollector.dat, C:\Data\AssistCollector2.dat and
		/// C:\Data\AssistCollector3.dat. The static fields are assigned before the existence check,
		/// so they hold the new folder even when false is returned.
		/// </summary>
		static public bool SetACFolderPath(string acFolderPath)
		{
			OldResMgr.ACFolderPath = acFolderPath;
			OldResMgr.ACDat1FilePath = OldResMgr.ACFolderPath + OldResMgr.ACDat1FileName;
			OldResMgr.ACDat2FilePath = OldResMgr.ACFolderPath + OldResMgr.ACDat2FileName;
			OldResMgr.ACDat3FilePath = OldResMgr.ACFolderPath + OldResMgr.ACDat3FileName;

			if ((!File.Exists(OldResMgr.ACDat2FilePath)) && (!File.Exists(OldResMgr.ACDat3FilePath)))
			{	// ACデータファイルがなければ処理終了
				// When only data file 1 exists, the user sees message M01006 instead of the
				// missing-file message; in both cases the caller gets false.
				if (File.Exists(OldResMgr.ACDat1FilePath))
				{
					MessageBox.Show(AssistCollector.ResMgr.Msgs.M01006, AssistCollector.ResMgr.ACAplName,
									MessageBoxButtons.OK, MessageBoxIcon.Information);
					return false;
				}
				else
				{
					MessageBox.Show(string.Format(AssistCollector.ResMgr.Msgs.M0000C, OldResMgr.ACDat2FilePath + " or\n" + OldResMgr.ACDat3FilePath),
									AssistCollector.ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Information);
					return false;
				}
			}
			OldResMgr.DoDataMaigration = true;

			return true;
		}

		/// <summary>
		/// Reads Settings.xml and WatchInfo.xml from the old folder, converts them with
		/// ACParams.CopyFrom, and writes the result as SetParams.xml in the new XML folder. It also
		/// sets ACThumbnailPath, so it must run before GetOldDataSize2 and DataImport. A read or
		/// write failure propagates to the caller.
		/// </summary>
		static public void SettingImport()
		{
			var file = OldResMgr.ACFolderPath + OldResMgr.SettingFileName;
			var watchInfoFile = OldResMgr.ACFolderPath + OldResMgr.WatchInfoName;

			AssistCollector.ResMgr.ACLog.WriteLine(string.Format(AssistCollector.ResMgr.Msgs.M00010, file));
			var settings = ACSettings.Read(file);
			var watchInfoList = WatchInfoList.Read(watchInfoFile);
			AssistCollector.ResMgr.ACLog.WriteLine(string.Format(AssistCollector.ResMgr.Msgs.M00011, file));

			OldResMgr.ACThumbnailPath = settings.ThumbnailFolder;

			var param = AssistCollector.ACParams.CopyFrom(settings, watchInfoList);   // 新バージョンに変換する

			file = AssistCollector.ResMgr.ACXmlFolderPath + "\\SetParams.xml";
			AssistCollector.ResMgr.ACLog.WriteLine(string.Format(AssistCollector.ResMgr.Msgs.M00012, file));
			AssistCollector.ACParams.Write(param, file);
			AssistCollector.ResMgr.ACLog.WriteLine(string.Format(AssistCollector.ResMgr.Msgs.M00013, file));
		}

		/// <summary>
		/// 旧ACのデータサイズを取得する
		/// </summary>
		/// <returns></returns>
		static public long GetOldDataSize1()
		{
			// Data file 3 takes precedence over file 2, the same order listImport1 uses to pick
			// what it reads, so the size matches the file that will be imported. When neither file
			// exists, an exception carries the missing-file message.
			long ret = 0;

			if (File.Exists(OldResMgr.ACDat3FilePath))
			{
				// AssistCollector3.datのサイズ
				ret += new FileInfo(OldResMgr.ACDat3FilePath).Length;
			}
			else if (File.Exists(OldResMgr.ACDat2FilePath))
			{
				// AssistCollector2.datのサイズ
				ret += new FileInfo(OldResMgr.ACDat2FilePath).Length;
			}
			else
			{
				throw new Exception(string.Format(AssistCollector.ResMgr.Msgs.M0000C, OldResMgr.ACDat2FilePath + " or\n" + OldResMgr.ACDat3FilePath));
			}

			return ret;
		}

		/// <summary>
		/// 旧ACのデータサイズを取得する。
		/// </summary>
		static public long GetOldDataSize2(CancellationToken token)
		{
			// Sums every file under the thumbnail folder through ComFunc.GetDirecotySize,
			// honouring the token. Returns 0 when the folder is missing, including when
			// SettingImport has not yet set ACThumbnailPath.
			long ret = 0;

			if (Directory.Exists(OldResMgr.ACThumbnailPath))
			{
				// 旧ACのサムネイルフォルダの全ファイルサイズ(>サイズ取得には時間かかる)
				ret += ACCom.ComFunc.GetDirecotySize(OldResMgr.ACThumbnailPath, new string[0], token);
			}

			return ret;
		}

		/// <summary>
		/// This event may be raised on thread-pool threads, because listImport1 and listImport2
		/// raise it inside Parallel.For bodies under a lock. Handlers must not assume they run on
		/// the calling thread.
		/// </summary>
		public event AssistCollector.ProgressingNotify ProgressingNotify;

		public void DataImport(CancellationToken token, bool useMultiCPU)
		{
			// SPI.xml and CmdLine.xml are copied only when present, and each overwrites any file
			// of the same name in the new XML folder.
			var file1 = OldResMgr.ACFolderPath + "\\SPI.xml";
			if (File.Exists(file1))
			{
				var file2 = AssistCollector.ResMgr.ACXmlFolderPath + "\\SPI.xml";
				File.Copy(file1, file2, true);
			}

			var file3 = OldResMgr.ACFolderPath + "\\CmdLine.xml";
			if (File.Exists(file3))
			{
				var file4 = AssistCollector.ResMgr.ACXmlFolderPath + "\\CmdLine.xml";
				File.Copy(file3, file4, true);
			}

			// The SPI thumbnail process is created and waited on for initialization before any
			// stage runs; the outer finally stops and disposes it whatever the outcome.
			AssistCollector.ResMgr.SpiThumbCreatorProc = new AssistCollector.SPIThumbCreatorProc(AssistCollector.ResMgr.Params.SPITimeoutMS,
																	AssistCollector.ResMgr.Params.IsEnabledSPI);
			AssistCollector.ResMgr.SpiThumbCreatorProc.WaitProcInit();
			try
			{
				// One ACFileMgr serves all four stages. listImport1 fills it and the later stages
				// look files up in it, so the file-list stage must come first.
				using (var acFileMgr = new AssistCollector.ACFileMgr(AssistCollector.ResMgr.ACDataFolderPath, AssistCollector.ResMgr.Params.DataCacheNum, true))
				{
					// Unlike the later stages, a failure here is logged, reported and rethrown, so
					// the whole import stops and nothing further is built.
					try
					{
						using (var upperTree = new AssistCollector.TagCategoryList(AssistCollector.ResMgr.ACDataFolderPath, acFileMgr, true))
						{
							AssistCollector.ResMgr.ACLog.WriteLine(string.Format(AssistCollector.ResMgr.Msgs.M00014, AssistCollector.ResMgr.Msgs.M00502 + "," + AssistCollector.ResMgr.Msgs.M00508));
							this.listImport1(acFileMgr, token, useMultiCPU);
							// Checked again after listImport1 because its thumbnail loops stop on
							// cancellation without throwing; this check keeps a cancelled import
							// from being saved.
							token.ThrowIfCancellationRequested();
							acFileMgr.Save();
							upperTree.Save();
							if (this.ProgressingNotify != null)
							{
								this.ProgressingNotify(this, new AssistCollector.ProgressingEventArgs(null, string.Format(AssistCollector.ResMgr.Msgs.M01206, acFileMgr.FileCount)));
							}
							AssistCollector.ResMgr.ACLog.WriteLine(string.Format(AssistCollector.ResMgr.Msgs.M00016, AssistCollector.ResMgr.Msgs.M00502 + "," + AssistCollector.ResMgr.Msgs.M00508));
						}
					}
					catch 
					{
						AssistCollector.ResMgr.ACLog.WriteLine(string.Format(AssistCollector.ResMgr.Msgs.M00015, AssistCollector.ResMgr.Msgs.M00502 + "," + AssistCollector.ResMgr.Msgs.M00508));
						if (this.ProgressingNotify != null)
						{
							this.ProgressingNotify(this, new AssistCollector.ProgressingEventArgs(null, string.Format(AssistCollector.ResMgr.Msgs.M00015, AssistCollector.ResMgr.Msgs.M00502)));
						}
						throw;
					}

					GC.Collect();	// タグリストとブラウザリストを作った後は、ファイルリストが保持している情報を破棄する
					// These checks sit outside the stage try blocks, so a cancellation between
					// stages leaves DataImport with OperationCanceledException. A cancellation
					// raised inside a stage's try is caught and logged as a failure of that stage.
					token.ThrowIfCancellationRequested();
					try
					{
						AssistCollector.ResMgr.ACLog.WriteLine(string.Format(AssistCollector.ResMgr.Msgs.M00014, AssistCollector.ResMgr.Msgs.M00503));
						using (var tagTreeList = new AssistCollector.TagTreeList(AssistCollector.ResMgr.ACDataFolderPath, acFileMgr, true))
						{
							// If listImport4 fails, ClearFile runs on the new tag-tree data before
							// the error reaches the outer catch. That catch only logs and reports
							// the error, so the import goes on to the next stage.
							try
							{
								this.listImport4(tagTreeList);
							}
							catch
							{
								tagTreeList.ClearFile();
								throw;
							}
							tagTreeList.Save();
							if (this.ProgressingNotify != null)
							{
								this.ProgressingNotify(this, new AssistCollector.ProgressingEventArgs(null, string.Format(AssistCollector.ResMgr.Msgs.M01207, tagTreeList.Count)));
							}
						}
						AssistCollector.ResMgr.ACLog.WriteLine(string.Format(AssistCollector.ResMgr.Msgs.M00016, AssistCollector.ResMgr.Msgs.M00503));
					}
					catch (Exception ex)
					{
						AssistCollector.ResMgr.ACLog.WriteException(ex, string.Format(AssistCollector.ResMgr.Msgs.M00015, AssistCollector.ResMgr.Msgs.M00503));
						if (this.ProgressingNotify != null)
						{
							this.ProgressingNotify(this, new AssistCollector.ProgressingEventArgs(null, string.Format(AssistCollector.ResMgr.Msgs.M00015, AssistCollector.ResMgr.Msgs.M00503)));
						}
					}

					GC.Collect();	// タグリストとブラウザリストを作った後は、ファイルリストが保持している情報を破棄する
					token.ThrowIfCancellationRequested();
					try
					{
						AssistCollector.ResMgr.ACLog.WriteLine(string.Format(AssistCollector.ResMgr.Msgs.M00014, AssistCollector.ResMgr.Msgs.M00504));
						// Unlike the other lists, SearchFilesList is constructed with null in
						// place of acFileMgr, and listImport3 receives the manager directly
						// instead.
						using (var searchFilesList = new AssistCollector.SearchFilesList(AssistCollector.ResMgr.ACDataFolderPath, null, true))
						{
							try
							{
								this.listImport3(acFileMgr, searchFilesList);
							}
							catch
							{
								searchFilesList.ClearFile();
								throw;
							}
							searchFilesList.Save();
							if (this.ProgressingNotify != null)
							{
								this.ProgressingNotify(this, new AssistCollector.ProgressingEventArgs(null, string.Format(AssistCollector.ResMgr.Msgs.M01209, searchFilesList.Count)));
							}
						}
						AssistCollector.ResMgr.ACLog.WriteLine(string.Format(AssistCollector.ResMgr.Msgs.M00016, AssistCollector.ResMgr.Msgs.M00504));
					}
					catch (Exception ex)
					{
						AssistCollector.ResMgr.ACLog.WriteException(ex, string.Format(AssistCollector.ResMgr.Msgs.M00015, AssistCollector.ResMgr.Msgs.M00504));
						if (this.ProgressingNotify != null)
						{
							this.ProgressingNotify(this, new AssistCollector.ProgressingEventArgs(null, string.Format(AssistCollector.ResMgr.Msgs.M00015, AssistCollector.ResMgr.Msgs.M00504)));
						}
					}

					GC.Collect();	// タグリストとブラウザリストを作った後は、ファイルリストが保持している情報を破棄する
					token.ThrowIfCancellationRequested();
					try
					{
						AssistCollector.ResMgr.ACLog.WriteLine(string.Format(AssistCollector.ResMgr.Msgs.M00014, AssistCollector.ResMgr.Msgs.M00505));
						// Registered lists come last because listImport2 matches each stored path
						// against the files that acFileMgr already holds.
						using (var optFilesList = new AssistCollector.OptFilesList(AssistCollector.ResMgr.ACDataFolderPath, acFileMgr, true))
						{
							try
							{
								this.listImport2(acFileMgr, optFilesList, token);
							}
							catch
							{
								optFilesList.ClearFile();
								throw;
							}
							// A cancellation thrown here or inside listImport2 is caught by the
							// catch below like any other failure, so it is logged and DataImport
							// then returns normally.
							token.ThrowIfCancellationRequested();
							optFilesList.Save();
							if (this.ProgressingNotify != null)
							{
								this.ProgressingNotify(this, new AssistCollector.ProgressingEventArgs(null, string.Format(AssistCollector.ResMgr.Msgs.M01208, optFilesList.Count)));
							}
						}
						AssistCollector.ResMgr.ACLog.WriteLine(string.Format(AssistCollector.ResMgr.Msgs.M00016, AssistCollector.ResMgr.Msgs.M00505));
					}
					catch (Exception ex)
					{
						AssistCollector.ResMgr.ACLog.WriteException(ex, string.Format(AssistCollector.ResMgr.Msgs.M00015, AssistCollector.ResMgr.Msgs.M00505));
						if (this.ProgressingNotify != null)
						{
							this.ProgressingNotify(this, new AssistCollector.ProgressingEventArgs(null, string.Format(AssistCollector.ResMgr.Msgs.M00015, AssistCollector.ResMgr.Msgs.M00505)));
						}
					}
				}
			}
			finally
			{
				AssistCollector.ResMgr.SpiThumbCreatorProc.Stop();
				AssistCollector.ResMgr.SpiThumbCreatorProc.Dispose();
			}
			GC.Collect();
		}

		/// <summary>
		/// ファイルリスト生成とサムネイル画像の登録
		/// </summary>
		private void listImport1(AssistCollector.ACFileMgr acFileMgr, CancellationToken token, bool useMultiCPU)
		{
			// Builds an ACFile for every entry in the old data file, adds each one to acFileMgr,
			// then moves each entry's thumbnail into the new store. Progress is reported at 1
			// first, at 50 after creation, from 50 to 200 while adding, and from 200 to 900 while
			// thumbnails move.
			if (this.ProgressingNotify != null)
			{
				this.ProgressingNotify(this, new AssistCollector.ProgressingEventArgs(1000, 1,
							string.Format(AssistCollector.ResMgr.Msgs.M01106, AssistCollector.ResMgr.Msgs.M00502)));
			}

			// Data file 3 wins over file 2. Its entries are read as OldACFileInfo2 and stored in
			// this OldACFileInfo list, while a file-2 load replaces the list outright.
			var oldACFileInfoList = new List<OldACFileInfo>();
			// データファイル読み込み
			if (File.Exists(OldResMgr.ACDat3FilePath))
			{
				try
				{
					AssistCollector.ResMgr.ACLog.WriteLine(string.Format(AssistCollector.ResMgr.Msgs.M00010, OldResMgr.ACDat3FilePath));
					var tmp = (List<OldACFileInfo2>)ACCom.ComFunc.LoadBinaryFile2(OldResMgr.ACDat3FilePath, typeof(List<OldACFileInfo2>));
					oldACFileInfoList.AddRange(tmp);
					AssistCollector.ResMgr.ACLog.WriteLine(string.Format(AssistCollector.ResMgr.Msgs.M00011, OldResMgr.ACDat3FilePath));
				}
				catch (Exception ex)
				{
					AssistCollector.ResMgr.ACLog.WriteLine(string.Format(AssistCollector.ResMgr.Msgs.M00000, OldResMgr.ACDat3FilePath));
					// A load failure is logged and rethrown wrapped with the file name, which
					// aborts DataImport.
					throw new Exception(string.Format(AssistCollector.ResMgr.Msgs.M00000, OldResMgr.ACDat3FilePath), ex);
				}
			}
			else if (File.Exists(OldResMgr.ACDat2FilePath))
			{
				try
				{
					AssistCollector.ResMgr.ACLog.WriteLine(string.Format(AssistCollector.ResMgr.Msgs.M00010, OldResMgr.ACDat2FilePath));
					oldACFileInfoList = (List<OldACFileInfo>)ACCom.ComFunc.LoadBinaryFile2(OldResMgr.ACDat2FilePath, typeof(List<OldACFileInfo>));
					AssistCollector.ResMgr.ACLog.WriteLine(string.Format(AssistCollector.ResMgr.Msgs.M00011, OldResMgr.ACDat2FilePath));
				}
				catch (Exception ex)
				{
					AssistCollector.ResMgr.ACLog.WriteLine(string.Format(AssistCollector.ResMgr.Msgs.M00000, OldResMgr.ACDat2FilePath));
					throw new Exception(string.Format(AssistCollector.ResMgr.Msgs.M00000, OldResMgr.ACDat2FilePath), ex);
				}
			}
			else
			{
				// When neither file exists, the same two messages that SetACFolderPath shows are
				// thrown as exceptions instead.
				if (File.Exists(OldResMgr.ACDat1FilePath))
				{
					throw new Exception(AssistCollector.ResMgr.Msgs.M01006);
				}
				else
				{
					throw new Exception(string.Format(AssistCollector.ResMgr.Msgs.M0000C, OldResMgr.ACDat2FilePath + " or\n" + OldResMgr.ACDat3FilePath));
				}
			}
			var acFileArray = new AssistCollector.ACFile[oldACFileInfoList.Count];
			int prevValue;

			// Creation can run in parallel because each iteration writes only its own slot of
			// acFileArray. loopState.Stop does not end the current iteration, so the token check
			// after the loop is what ends the method on cancellation.
			Parallel.For(0, oldACFileInfoList.Count, (i, loopState) =>
			       {
			           if (token.IsCancellationRequested) loopState.Stop();
			           acFileArray[i] = acFileMgr.FileFactory.Create(oldACFileInfoList[i].path, oldACFileInfoList[i].size, true);
			       });
			token.ThrowIfCancellationRequested();

			if (ProgressingNotify != null)
				this.ProgressingNotify(this, new AssistCollector.ProgressingEventArgs(1000, 50, string.Format(AssistCollector.ResMgr.Msgs.M01106, AssistCollector.ResMgr.Msgs.M00502)));
			prevValue = 50;
			// Adding runs sequentially in the original order, pairing each new ACFile with its old
			// record at the same index.
			for (int i = 0; i < acFileArray.Length; i++)
			{
				token.ThrowIfCancellationRequested();
				acFileMgr.Add(acFileArray[i], oldACFileInfoList[i]);

				if (ProgressingNotify != null)
				{
					// Maps position to the 50–200 range: with 1000 files, i = 499 gives
					// 500*150/1000 + 50 = 125. prevValue suppresses events until the value grows,
					// and an empty list skips the loop, so no division by zero occurs.
					int val = ((i + 1) * 150 / acFileArray.Length) + 50;
					if (prevValue < val)
					{
						this.ProgressingNotify(this, new AssistCollector.ProgressingEventArgs(1000, val, string.Format(AssistCollector.ResMgr.Msgs.M01106, AssistCollector.ResMgr.Msgs.M00502)));
						prevValue = val;
					}
				}
			}

			// サムネイル処理
			using (var acThumbMgr = new AssistCollector.ACThumbMgr())
			{
				// With useMultiCPU set, thumbnails are moved in parallel; otherwise they are moved
				// one at a time. Both paths check the same name and file and swallow a failed
				// move, so one bad thumbnail does not stop the rest. Both set the state only after
				// a move succeeds.
				if (useMultiCPU)
				{
					object lockObj = new object();
					int compCount = 0;

					Parallel.For(0, acFileArray.Length, (i, loopState) =>
					             {
					             	if (token.IsCancellationRequested)
					             		loopState.Stop();

					             	if (oldACFileInfoList[i].thumbnailName != null && 0 < oldACFileInfoList[i].thumbnailName.Length)
					             	{
					             		string path = OldResMgr.ACThumbnailPath + "\\" + oldACFileInfoList[i].thumbnailName;
					             		if (File.Exists(path))
					             		{
					             			try
					             			{
					             				acThumbMgr.MoveThumbnail(acFileArray[i], path, false);
					             				acFileArray[i].SetState(OldResMgr.StateIconCacheRead);
					             			}
					             			catch
					             			{
					             			}
					             		}
					             	}
					             	// compCount and the shared prevValue are changed only under
					             	// lockObj, so reported values keep rising across threads.
					             	lock (lockObj)
					             	{
					             		compCount++;
					             		if (this.ProgressingNotify != null)
					             		{
					             			// Maps completions to the 200–900 range: with 1000
					             			// files, 500 done gives 500*700/1000 + 200 = 550.
					             			int val = ((compCount) * 700 / acFileArray.Length) + 200;
					             			if (prevValue < val)
					             			{
					             				this.ProgressingNotify(this, new AssistCollector.ProgressingEventArgs(1000, val, string.Format(AssistCollector.ResMgr.Msgs.M01106, AssistCollector.ResMgr.Msgs.M00508)));
					             				prevValue = val;
					             			}
					             		}
					             	}
					             });
				}
				else
				{
					int cnt = 0;
					for (int i = 0; i < acFileArray.Length; i++)
					{
						// Cancellation breaks out of the loop without throwing; the check in
						// DataImport after this method turns it into an exception.
						if (token.IsCancellationRequested) break;

						if (oldACFileInfoList[i].thumbnailName != null && 0 < oldACFileInfoList[i].thumbnailName.Length)
						{
							string path = OldResMgr.ACThumbnailPath + "\\" + oldACFileInfoList[i].thumbnailName;
							if (File.Exists(path))
							{
								try
								{
									acThumbMgr.MoveThumbnail(acFileArray[i], path, false);
									acFileArray[i].SetState(OldResMgr.StateIconCacheRead);
								}
								catch
								{
								}
							}
						}
						cnt++;
						if (this.ProgressingNotify != null)
						{
							int val = ((cnt) * 700 / acFileArray.Length) + 200;
							if (prevValue < val)
							{
								this.ProgressingNotify(this, new AssistCollector.ProgressingEventArgs(1000, val, string.Format(AssistCollector.ResMgr.Msgs.M01106, AssistCollector.ResMgr.Msgs.M00508)));
								prevValue = val;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// 登録リスト生成
		/// </summary>
		private void listImport2(AssistCollector.ACFileMgr acFileMgr, AssistCollector.OptFilesList optFilesList, CancellationToken token)
		{
			// リストファイルからリストモードの生成
			var listPaths = Directory.GetFiles(OldResMgr.ACFolderPath + "\\List", "*.list");
			// Reads every *.list file under the old List folder in parallel. A file that fails to
			// load is logged and its slot stays null, so it is skipped below rather than aborting
			// the stage. A missing List folder makes GetFiles throw, and DataImport logs that as a
			// failure of this stage.
			var oldOptFileListArray = new OldOptFileList[listPaths.Length];
			Parallel.For(0, listPaths.Length, (i, loopState) =>
			        {
			            if (token.IsCancellationRequested) loopState.Stop();
						
			            try
			            {
							AssistCollector.ResMgr.ACLog.WriteLine(string.Format(AssistCollector.ResMgr.Msgs.M00010, listPaths[i]));
			                oldOptFileListArray[i] = new OldOptFileList(listPaths[i]);
							AssistCollector.ResMgr.ACLog.WriteLine(string.Format(AssistCollector.ResMgr.Msgs.M00011, listPaths[i]));
			            }
			            catch (Exception e)
			            {
							AssistCollector.ResMgr.ACLog.WriteException(e, string.Format(AssistCollector.ResMgr.Msgs.M00000, listPaths[i]));
			            }
			        });
			token.ThrowIfCancellationRequested();

			var oldOptFileListList = new List<OldOptFileList>();
			for (int i = 0; i < oldOptFileListArray.Length; i++)
			{
				// Keeps only loaded lists that have neither the TempAttr nor the SystemType flag.
				// Each is inserted at the position BinarySearch reports, so the result stays
				// sorted by OldOptFileList's own ordering.
				if ((oldOptFileListArray[i] != null) && ((oldOptFileListArray[i].Type & OldOptFileList.AttrType.TempAttr) == 0) &&
					((oldOptFileListArray[i].Type & OldOptFileList.AttrType.SystemType) == 0))
				{
					// NOTE : sort
					int insertPos = oldOptFileListList.BinarySearch(oldOptFileListArray[i]);
					if (insertPos < 0)
					{
						// A negative result is the complement of the insertion point, so -3 means
						// index 2. When an equal item is found, its own index comes back and the
						// new item goes before it.
						insertPos = ~insertPos;
					}
					oldOptFileListList.Insert(insertPos, oldOptFileListArray[i]);
				}
			}
			token.ThrowIfCancellationRequested();

			if (ProgressingNotify != null)
				this.ProgressingNotify(this, new AssistCollector.ProgressingEventArgs(1000, 920, string.Format(AssistCollector.ResMgr.Msgs.M01106, AssistCollector.ResMgr.Msgs.M00505)));
			int prevValue = 920;

			// 各ソートリストを作る
			int procNum = 0;
			object lockObj = new object();
			AssistCollector.OptFiles[] optFilesArray = new AssistCollector.OptFiles[oldOptFileListList.Count];

			// Each kept list becomes an OptFiles whose ACOptFileList is registered for ACFile
			// change events on acFileMgr. The lists are filled in parallel, one array slot per
			// list.
			Parallel.For(0, oldOptFileListList.Count, (i, loopState) =>
			             {
							if (token.IsCancellationRequested) loopState.Stop();

							optFilesArray[i] = oldOptFileListList[i].CreateOptFiles();
							optFilesArray[i].List = new AssistCollector.ACOptFileList(optFilesArray[i]);
							optFilesArray[i].List.RegistACFileChangeEvent(acFileMgr);
							foreach (OldACFileInfo oneFileInfo in oldOptFileListList[i].List)
							{
								if (loopState.IsStopped) break;

								// GetFilesNoExclusionControl can return several ACFiles for one
								// path. When it does and the stored size is not negative, only
								// files whose size and creation date both equal the stored values
								// are kept, which may leave none. A single match is added without
								// checks.
								var fileList = acFileMgr.GetFilesNoExclusionControl(oneFileInfo.path);
								if (1 < fileList.Count && 0 <= oneFileInfo.size)
								{	// サイズとファイル更新時間が一致しているファイルが正しいとして登録する
									var acFiles = new List<AssistCollector.ACFile>();
									foreach (AssistCollector.ACFile tmp in fileList)
									{
										if (loopState.IsStopped) break;
										
										if (oneFileInfo.size == tmp.Size)
										{
											var info = tmp.GetComInfo();
											if (oneFileInfo.createDate == info.CreationDate)
											{
												acFiles.Add(tmp);
											}
										}
									}
									fileList = acFiles;
								}
								optFilesArray[i].List.AddRange(fileList);
							}

							if (!loopState.IsStopped)
							{
								if (this.ProgressingNotify != null)
								{
									lock (lockObj)
									{
										procNum++;
										// Maps finished lists to the 920–1000 range: with 10
										// lists, the fifth gives 5*80/10 + 920 = 960.
										int val = (procNum * 80 / oldOptFileListList.Count) + 920;
										if (prevValue < val)
										{
											this.ProgressingNotify(this, new AssistCollector.ProgressingEventArgs(1000, val, string.Format(AssistCollector.ResMgr.Msgs.M01106, AssistCollector.ResMgr.Msgs.M00505)));
											prevValue = val;
										}
									}
								}
							}
			             });
			// The throw comes before AddRange, so a cancelled run, which may leave null slots in
			// optFilesArray, never adds them.
			token.ThrowIfCancellationRequested();
			optFilesList.AddRange(optFilesArray);
		}

		/// <summary>
		/// フィルターリスト生成
		/// </summary>
		private void listImport3(AssistCollector.ACFileMgr acFileMgr, AssistCollector.SearchFilesList searchFilesList)
		{
			// Reads Data\Filter.dat through OldFilterListDeserializationBinder, so only
			// filter-list types can be created. Every stored filter becomes a SearchFiles whose
			// condition list is filled through acFileMgr.FillCondList. Progress is reported once,
			// at 900.
			if (ProgressingNotify != null)
				this.ProgressingNotify(this, new AssistCollector.ProgressingEventArgs(1000, 900, string.Format(AssistCollector.ResMgr.Msgs.M01106, AssistCollector.ResMgr.Msgs.M00504)));

			string filterFile = OldResMgr.ACFolderPath + "\\Data\\Filter.dat";
			OldFilterList filterList;
			try
			{
				AssistCollector.ResMgr.ACLog.WriteLine(string.Format(AssistCollector.ResMgr.Msgs.M00010, filterFile));
				filterList = (OldFilterList)ACCom.ComFunc.LoadBinaryFile(filterFile,
															new OldFilterListDeserializationBinder());
				AssistCollector.ResMgr.ACLog.WriteLine(string.Format(AssistCollector.ResMgr.Msgs.M00011, filterFile));
			}
			catch
			{
				AssistCollector.ResMgr.ACLog.WriteLine(string.Format(AssistCollector.ResMgr.Msgs.M00000, filterFile));
				throw;
			}
			// Each filter's name is used for both name arguments of SearchFiles, and its value and
			// sign fields go to ACFileFilterCond in matching pairs. A null entry would throw at
			// tmp.file and end the stage.
			for (int i = 0; i < filterList.Count; i++)
			{
				var tmp = filterList[i];
				var cond = new AssistCollector.ACFileFilterCond(tmp.file, tmp.ext, tmp.size, tmp.sizeSign,
															tmp.createDate, tmp.createDateSign,
															tmp.regDate, tmp.regDateSign,
															tmp.tags, tmp.tagsSign);
				var filter = new AssistCollector.SearchFiles(tmp.name, tmp.name, cond);
				filter.List = new AssistCollector.ACSearchFilesList(filter, cond);
				acFileMgr.FillCondList(filter.List, null);
				searchFilesList.Add(filter);
			}
		}

		/// <summary>
		/// タグツリーリスト生成
		/// </summary>
		private void listImport4(AssistCollector.TagTreeList tagTreeList)
		{
			// Reads the old TagTree.xml and recreates each tree by name in tagTreeList, passing
			// every non-empty element to GetTagList with true and skipping empty ones. A read
			// failure is logged and rethrown, so DataImport clears the new tag-tree file.
			if (ProgressingNotify != null)
				this.ProgressingNotify(this, new AssistCollector.ProgressingEventArgs(1000, 900, string.Format(AssistCollector.ResMgr.Msgs.M01106, AssistCollector.ResMgr.Msgs.M00503)));

			string tagtreeFile = OldResMgr.ACFolderPath + TagTreeName;
			TagTreeList oldTagTreeList;
			try
			{
				AssistCollector.ResMgr.ACLog.WriteLine(string.Format(AssistCollector.ResMgr.Msgs.M00010, tagtreeFile));
				oldTagTreeList = TagTreeList.ReadList(tagtreeFile);
				AssistCollector.ResMgr.ACLog.WriteLine(string.Format(AssistCollector.ResMgr.Msgs.M00011, tagtreeFile));
			}
			catch
			{
				AssistCollector.ResMgr.ACLog.WriteLine(string.Format(AssistCollector.ResMgr.Msgs.M00000, tagtreeFile));
				throw;
			}
			foreach (TagTree oldTree in oldTagTreeList)
			{
				var newTree = tagTreeList.CreateNewTree(oldTree.Name);
				foreach (var oldTags in oldTree.EnumElement())
				{
					if (0 < oldTags.Length) newTree.GetTagList(oldTags, true);
				}
			}
		}
	}
}
