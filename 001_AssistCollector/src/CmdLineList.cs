/*
 * Keeps the list of configured commands and moves it to and from an XML file through
 * ComFunc.ReadXML and WriteXML. Read returns the stored list or, when nothing could be loaded, a
 * fresh list of five example commands. Load and save errors are logged and shown in a message box
 * rather than thrown. The copy constructor gives a separate list with new CmdLine objects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using static AssistCollector.ResMgr;

namespace AssistCollector
{
    /// <summary>
    /// コマンドライン化器の設定ファイル情報です。
    /// </summary>
	public class CmdLineList : List<CmdLine>
	{
		#region コンストラクタ
		/// <summary>
		/// 無名のインスタンスを生成して終わります
		/// </summary>
		public CmdLineList()
		{
			//なにもしない
		}
		/// <summary>
		/// インスタンスをコピーして終わります
		/// </summary>
		public CmdLineList(CmdLineList orgList)
		{
			foreach(CmdLine cmdline in orgList)
			{
				// Copies go through CmdLine's copy constructor, so each has IsDisplayTopMenu
				// false.
				this.Add(new CmdLine(cmdline));
			}
		}
		#endregion

		#region メソッド
		/// <summary>
		/// ファイルからオブジェクトを読み込みます
		/// </summary>
		/// <param name="filePath">ファイルパス文字列</param>
		/// <param name="initial">初期化指定</param>
		/// <returns>読み込んだオブジェクト</returns>
		static public CmdLineList Read(string filePath, bool initial)
		{
			CmdLineList cmdLineList = null;
			if(initial && File.Exists(filePath))
			{
				// With initial set, the stored file is deleted first, so the example defaults
				// below replace any saved commands.
				File.Delete(filePath);
			}
			try
			{
				if(File.Exists(filePath))
				{
					cmdLineList = ACCom.ComFunc.ReadXML<CmdLineList>(filePath);
				}
			}
			catch(Exception ex)
			{
				ResMgr.ACLog.WriteException(ex, string.Format(Msgs.M00000, filePath));
				MessageBox.Show(string.Format(Msgs.M00000, filePath) + "\n\n" + ex.Message,
					ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			// Reached when the file is absent, reading threw, or no list came back.
			if(cmdLineList == null)
			{
				//キー読み込みデフォルト
				cmdLineList = new CmdLineList();
				cmdLineList.Add(new CmdLine("WMPで再生（例）", 1, 1,
					@"mpeg;mpg;avi;divx;mp4;mp3;wmv;wma;wm;asf;asx;flv;ram;rm;rmvb;mov;3gp;3g2;m4v;m2v;mid;midi;wav;wave;fll;h264;264;ts;m2t;m2ts",
					@"C:\Program Files\Windows Media Player\wmplayer.exe",
					@"/prefetch:1 %Target-FilePath%",
					false, true));
				// Uses the empty dos_command as program, so Exec runs copy through COMSPEC; the
				// folder input carries a label and the desktop path as its default value.
				cmdLineList.Add(new CmdLine("指定フォルダにコピー（例）", 1, 2, "*",
					CmdLine.dos_command, @"copy %Target-FilePath% ""%Input-FolderPath%<コピー先:" + System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop) + @">\%Target-FileName%""",
					true, true));
				// Waits for exit so the program's output reaches the log through the redirected
				// streams.
				cmdLineList.Add(new CmdLine("動画情報表示（例）", 1, 2,
					@"mpeg;mpg;avi;divx;mp4;mp3;wmv;wma;wm;asf;asx;flv;ram;rm;rmvb;mov;3gp;3g2;m4v;m2v;wav;wave;fll;h264;264",
					@"ffmpeg\ffmpeg.exe", @"-i %Target-FilePath%",
					true, false));
				cmdLineList.Add(new CmdLine("->MP3変換、設定なし（例）", 1, 2,
					@"mpeg;mpg;avi;divx;mp4;mp3;wmv;wma;wm;asf;asx;flv;ram;rm;rmvb;mov;3gp;3g2;m4v;m2v;wav;wave;fll;h264;264;ts;m2t;m2ts",
					@"ffmpeg\ffmpeg.exe", @"-i %Target-FilePath% -vn -f mp3 -y """
						+ @"%Input-FolderPath%<出力先フォルダ:" + System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop) + @">\%Target-FileWithoutExt%.mp3""",
					true, false));
				// Two %Input-Word% entries with default values precede the folder input, so the
				// dialog lists three entries in that order.
				cmdLineList.Add(new CmdLine("->MP3変換、設定あり（例）", 1, 2,
					@"mpeg;mpg;avi;divx;mp4;mp3;wmv;wma;wm;asf;asx;flv;ram;rm;rmvb;mov;3gp;3g2;m4v;m2v;wav;wave;fll;h264;264;ts;m2t;m2ts",
					@"ffmpeg\ffmpeg.exe", @"-i %Target-FilePath% -vn -acodec libmp3lame -ar %Input-Word%<音声サンプリング周波数:44100>"
						+ @" -ab %Input-Word%<音声ビットレート:128k> -y """
						+ @"%Input-FolderPath%<出力先フォルダ:" + System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop) + @">\%Target-FileWithoutExt%.mp3""",
					true, false));
			}
			return cmdLineList;
		}
		/// <summary>
		/// ファイルへオブジェクトを書き出しします
		/// </summary>
		/// <param name="filePath">ファイルパス文字列</param>
		/// <param name="obj">対象のオブジェクト</param>
		/// <returns>成否</returns>
		static public bool Write(CmdLineList obj, string filePath)
		{
			string dirPath = Path.GetDirectoryName(filePath);
			// Creates the folder first so writing to a new settings location does not fail on a
			// missing directory.
			if(! Directory.Exists(dirPath))
			{
				Directory.CreateDirectory(dirPath);
			}
			try
			{
				ACCom.ComFunc.WriteXML<CmdLineList>(obj, filePath);
			}
			catch(Exception ex)
			{
				ResMgr.ACLog.WriteException(ex, string.Format(Msgs.M00001, filePath));
				MessageBox.Show(string.Format(Msgs.M00001, filePath) + "\n\n" + ex.Message,
					ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Error);
				// false tells the caller the list was not saved; the error has already been logged
				// and shown.
				return false;
			}
			return true;
		}

		#endregion
	}
}
