/*
 * Represents one configured external command and runs it on selected files. Exec first expands the
 * %Target-...% placeholders from the files' paths. If the template contains %Input-...%
 * placeholders, it shows a dialog listing them and substitutes their values into each argument. It
 * then starts one process per argument string. MultiSelValue 1 gives a single process for all
 * files; any other value gives one per file. An empty ProgramPath falls back to the interpreter
 * named by COMSPEC. Placeholders match regardless of case through the lowercase copies at the end
 * of the class.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using static AssistCollector.ResMgr;
using ACCom;
using System.Diagnostics;

namespace AssistCollector
{
	/// <summary>
	/// コマンドライン化器で作成したコマンドラインです。
	/// </summary>
	public class CmdLine
	{
		#region コンストラクタ
		public CmdLine()
		{
			//何もしない
		}
		/// <summary>
		/// Copies every setting except IsDisplayTopMenu, which a copy always starts as false.
		/// </summary>
		public CmdLine(CmdLine org)
		{
			this.DisplayName = org.displayName;
			this.SingleSelValue = org.singleSelValue;
			this.MultiSelValue = org.MultiSelValue;
			this.Extension = org.Extension;
			this.ProgramPath = org.ProgramPath;
			this.Argument = org.Argument;
			this.isWaitedForExit = org.isWaitedForExit;
			this.isDisplayTopMenu = false;
		}
		public CmdLine(string name, int sValue, int mValue, string ext, string pgm, string arg, bool wait, bool disp)
		{
			this.DisplayName = name;
			this.SingleSelValue = sValue;
			this.MultiSelValue = mValue;
			this.Extension = ext;
			this.ProgramPath = pgm;
			this.Argument = arg;
			this.isWaitedForExit = wait;
			this.isDisplayTopMenu = disp;
		}
		#endregion

		#region 属性
		#region DisplayName
		private string displayName;
		public string DisplayName
		{
			get { return displayName; }
			set { this.displayName = value; }
		}
		#endregion
		#region Extension
		private string extension;
		public string Extension
		{
			get { return extension; }
			set { this.extension = value; }
		}
		#endregion

		#region SingleSelValue
		private int singleSelValue;
		public int SingleSelValue
		{
			get { return singleSelValue; }
			set { this.singleSelValue = value; }
		}
		#endregion
		#region MultiSelValue
		private int multiSelValue;
		public int MultiSelValue
		{
			get { return multiSelValue; }
			set { this.multiSelValue = value; }
		}
		#endregion

		#region ProgramPath
		private string programPath;
		public string ProgramPath
		{
			get { return programPath; }
			set { this.programPath = value; }
		}
		#endregion
		#region Argument
		private string argument;
		public string Argument
		{
			get { return this.argument; }
			set { this.argument = value; }
		}
		#endregion
		#region IsWaitExit
		private bool isWaitedForExit;
		public bool IsWaitedForExit
		{
			get { return this.isWaitedForExit; }
			set { this.isWaitedForExit = value; }
		}
		#endregion
		#region IsDisplayTopMenu
		private bool isDisplayTopMenu;
		public bool IsDisplayTopMenu
		{
			get { return this.isDisplayTopMenu; }
			set { this.isDisplayTopMenu = value; }
		}
		#endregion
		#endregion

		#region メソッド
		/// <summary>
		/// 選択したファイル情報をコマンドラインの引数に置き換えます。
		/// </summary>
		/// <param name="file">ACFileを格納した配列</param>
		/// <returns></returns>
		private string[] getArgument(ACFile[] acFileArray)
		{
			// With MultiSelValue 1 the whole array feeds one argument string; an empty template
			// then passes only the first file's quoted path. acFileArray must hold at least one
			// file here.
			string[] retList;
			if(this.MultiSelValue == 1)
			{
				retList = new string[1];
				if((this.argument == null) || (0 == this.argument.Length))
				{
					retList[0] = "\"" + acFileArray[0].FullPath + "\"";
				}
				else
				{
					retList[0] = replaceArgument(this.argument, acFileArray);
				}
			}
			else
			{
				// One argument string per file; an empty template gives just that file's quoted
				// path.
				retList = new string[acFileArray.Length];
				for(int i=0; i<retList.Length; i++)
				{
					if((argument == null) || (0 == this.argument.Length))
					{
						retList[i] = "\"" + acFileArray[i].FullPath + "\"";
					}
					else
					{
						retList[i] = replaceArgument(argument, acFileArray[i]);
					}
				}
			}
			return retList;
		}

		/// <summary>
		/// 口変数から_変数に置き換えた文字列を返します。
		/// SingleSelValueが1のとき使用されます。
		/// </summary>
		/// <param name="orgArg">オリジナルの引数</param>
		/// <param name="acFile">ACFileインスタンス</param>
		/// <returns>スペース区切りで引数情報を持った文字列</returns>
		private string replaceArgument(string orgArg, ACFile acFile)
		{
			// Only the file path is wrapped in quotes. Folder, name, stem and extension are
			// inserted bare, so a template must quote them itself if they can contain spaces.
			string targetArg = orgArg;
			targetArg = replaceIgnoreCase(targetArg, targetFilePath, "\"" + acFile.FullPath + "\"");
			targetArg = replaceIgnoreCase(targetArg, targetFolderPath, System.IO.Path.GetDirectoryName(acFile.FullPath));
			targetArg = replaceIgnoreCase(targetArg, targetFileName, System.IO.Path.GetFileName(acFile.FullPath));
			targetArg = replaceIgnoreCase(targetArg, targetFileNameWithoutExtension, System.IO.Path.GetFileNameWithoutExtension(acFile.FullPath));
			targetArg = replaceIgnoreCase(targetArg, targetExtension, System.IO.Path.GetExtension(acFile.FullPath));

			return targetArg;
		}
		/// <summary>
		/// 口変数からパラメタに置き換えた文字列を返します。
		/// SingleSelValueが2のとき使用されます。
		/// </summary>
		/// <param name="orgArg">オリジナルの引数</param>
		/// <param name="acFileArray">ACFileインスタンスの配列</param>
		/// <returns>スペース区切りで引数情報を持った文字列</returns>
		private string replaceArgument(string orgArg, ACFile[] acFileArray)
		{
			// Each target placeholder present becomes a space-separated list over all files. For
			// C:\a\x.mp4 and C:\b\y.mp4, %Target-FilePath% gives "C:\a\x.mp4" "C:\b\y.mp4" and
			// %Target-FileName% gives x.mp4 y.mp4. Presence is tested on the lowercased original
			// template.
			int pos = 0;

			string lowArg = orgArg.ToLower();
			string targetArg = orgArg;
			pos = lowArg.IndexOf(targetFilePath);
			if(0 <= pos)
			{
				StringBuilder listArg = new StringBuilder();
				string space = "\"";
				for(int i=0; i<acFileArray.Length; i++)
				{
					listArg.Append(space + acFileArray[i].FullPath + "\"");
					space = " \"";
				}
				targetArg = replaceIgnoreCase(targetArg, targetFilePath, listArg.ToString());
			}
			pos = lowArg.IndexOf(targetFolderPath);
			if(0 <= pos)
			{
				StringBuilder listArg = new StringBuilder();
				string space = "";
				for(int i=0; i<acFileArray.Length; i++)
				{
					listArg.Append(space + System.IO.Path.GetDirectoryName(acFileArray[i].FullPath));
					space = " ";
				}
				targetArg = replaceIgnoreCase(targetArg, targetFolderPath, listArg.ToString());
			}
			pos = lowArg.IndexOf(targetFileName);
			if(0 <= pos)
			{
				StringBuilder listArg = new StringBuilder();
				string space = "";
				for(int i=0; i<acFileArray.Length; i++)
				{
					listArg.Append(space + System.IO.Path.GetFileName(acFileArray[i].FullPath));
					space = " ";
				}
				targetArg = replaceIgnoreCase(targetArg, targetFileName, listArg.ToString());
			}
			pos = lowArg.IndexOf(targetFileNameWithoutExtension);
			if(0 <= pos)
			{
				StringBuilder listArg = new StringBuilder();
				string space = "";
				for(int i=0; i<acFileArray.Length; i++)
				{
					listArg.Append(space + System.IO.Path.GetFileNameWithoutExtension(acFileArray[i].FullPath));
					space = " ";
				}
				targetArg = replaceIgnoreCase(targetArg, targetFileNameWithoutExtension, listArg.ToString());
			}
			pos = lowArg.IndexOf(targetExtension);
			if(0 <= pos)
			{
				StringBuilder listArg = new StringBuilder();
				string space = "";
				for(int i=0; i<acFileArray.Length; i++)
				{
					listArg.Append(space + System.IO.Path.GetExtension(acFileArray[i].FullPath));
					space = " ";
				}
				targetArg = replaceIgnoreCase(targetArg, targetExtension, listArg.ToString());
			}
			
			return targetArg;
		}

		/// <summary>
		/// 大文字小文字を区別せずに文字列を置き換えます。
		/// </summary>
		private static string replaceIgnoreCase(string src, string oldValue, string newValue)
		{
			// Copies the text between matches plus the replacement for each match, resuming after
			// the match so replacement text is never rescanned; e.g. src a%X%b%x%, oldValue %x%,
			// newValue 1 gives a1b1. oldValue must not be empty, since an empty match would never
			// advance start.
			StringBuilder sb = new StringBuilder();
			int start = 0;
			int pos;
			while(0 <= (pos = src.IndexOf(oldValue, start, StringComparison.OrdinalIgnoreCase)))
			{
				sb.Append(src, start, pos - start);
				sb.Append(newValue);
				start = pos + oldValue.Length;
			}
			sb.Append(src, start, src.Length - start);
			return sb.ToString();
		}

		/// <summary>
		/// 引数の２変数に<>(不等号)で括られた文字列があるとき、<,>部分を取得します。
		/// </summary>
		/// <returns></returns>
		private VariableInfo[] getVariableInfo()
		{
			// Finds each %Input-...% placeholder in Argument, in order, with an optional
			// <name:display> suffix. For %Input-Word%<Rate:128k>, name becomes Rate and display
			// 128k. With <Rate:> or no colon, the display stays the default placeholder text. The
			// suffix is cut from the original-case Argument at the positions found in the
			// lowercase copy.
			int pos = 0;
			string key = (Argument == null) ? "" : Argument.ToLower();//スイッチに'%'があるとき、大文字で渡ると困る
			List<VariableInfo> info = new List<VariableInfo>();

			do
			{
				pos = key.IndexOf('%', pos);
				if(0 <= pos)
				{
					if(inputFilePath.Length <= key.Length - pos 
						&& inputFilePath == key.Substring(pos, inputFilePath.Length))
					{
						//name属性値候補
						string name = "";
						//表示名候補
						string disp = DispInputFilePath;

						pos += inputFilePath.Length;
						// Only a '<' directly after the placeholder opens a suffix; without a
						// closing '>' the suffix is ignored and name stays empty.
						if(pos < key.Length && '<' == key[pos])
						{
							//属性値あり
							int len = key.IndexOf('>', pos);
							if(0 <= len)
							{
								name = this.Argument.Substring(pos + 1, len - pos - 1);
								// pos is left on the '>' so the next '%' search starts after the
								// suffix.
								pos = len;

								//表示名候補はあるか？
								int sepPos = name.IndexOf(':');
								if(0 <= sepPos)
								{
									//表示名候補の文字列が１個以上あれば
									if(1 < name.Substring(sepPos).Length)
									{
										disp = name.Substring(sepPos + 1);
									}
									name = name.Substring(0, sepPos);
								}
							}
						}
						info.Add(new VariableInfo(VariableType.filePath, name, disp));
					}
					else if(inputFolderPath.Length <= key.Length - pos 
						&& inputFolderPath == key.Substring(pos, inputFolderPath.Length))
					{
						//属性値候補
						string name = "";
						//表示名候補
						string disp = DispInputFolderPath;

						pos += inputFolderPath.Length;
						if(pos < key.Length && '<' == key[pos])
						{
							//属性値あり
							int len = key.IndexOf('>', pos);
							if(0 <= len)
							{
								name = this.Argument.Substring(pos + 1, len - pos - 1);
								pos = len;

								//表示名候補はあるか？
								int sepPos = name.IndexOf(':');
								if(0 <= sepPos)
								{
									//表示名候補の文字列が１個以上あれば
									if(1 < name.Substring(sepPos).Length)
									{
										disp = name.Substring(sepPos + 1);
									}
									name = name.Substring(0, sepPos);
								}
							}
						}
						info.Add(new VariableInfo(VariableType.folderPath, name, disp));
					}
					else if(inputWord.Length <= key.Length - pos 
						&& inputWord == key.Substring(pos, inputWord.Length))
					{
						//属性値候補
						string name = "";
						//表示名候補
						string disp = DispInputWord;

						pos += inputWord.Length;
						if(pos < key.Length && '<' == key[pos])
						{
							//属性値あり
							int len = key.IndexOf('>', pos);
							if(0 <= len)
							{
								name = this.Argument.Substring(pos + 1, len - pos - 1);
								pos = len;

								//表示名候補はあるか？
								int sepPos = name.IndexOf(':');
								if(0 <= sepPos)
								{
									//表示名候補の文字列が１個以上あれば
									if(1 < name.Substring(sepPos).Length)
									{
										disp = name.Substring(sepPos + 1);
									}
									name = name.Substring(0, sepPos);
								}
							}
						}
						info.Add(new VariableInfo(VariableType.word, name, disp));
					}
					else if(inputSelection.Length <= key.Length - pos
						&& inputSelection == key.Substring(pos, inputSelection.Length))
					{
						//属性値候補
						string name = "";

						pos += inputSelection.Length;
						if(pos < key.Length && '<' == key[pos])
						{
							//属性値あり
							int len = key.IndexOf('>', pos);
							if(0 <= len)
							{
								// For a selection the whole bracket text is the name, with no
								// colon split and no display text.
								name = this.Argument.Substring(pos + 1, len - pos - 1);
								pos = len;
							}
						}
						info.Add(new VariableInfo(VariableType.selection, name, ""));
					}
					else
					{
						// A '%' that starts no known placeholder is skipped by one character; the
						// loop ends once no further '%' is found.
						pos += 1;
					}
				}
			}while(0 <= pos);

			return info.ToArray();
		}

		/// <summary>
		/// displayNameに対応したVariableInfo配列を元に引数情報を作成します。
		/// </summary>
		/// <param name="modingArg">引数情報</param>
		/// <param name="variableInfo">値が格納されているVariableInfo配列</param>
		/// <returns>スペース区切りで引数情報を持った文字列</returns>
		string setVariableInfo(string modingArg, VariableInfo[] variableInfo)
		{
			// Walks modingArg the same way as getVariableInfo. Each %Input-...% placeholder, with
			// its <...> suffix, is replaced by the value of the next VariableInfo entry, so
			// entries must be in the order getVariableInfo found them. Text between placeholders
			// is copied from modingArg in its original case.
			int pos = 0;
			int basePos;
			int id = -1;

			string key = modingArg.ToLower();//スイッチに'%'があるとき、大文字で渡ると困る
			StringBuilder outArg = new StringBuilder();

			do
			{
				basePos = key.IndexOf('%', pos);
				if(0 <= basePos)
				{
					outArg.Append(modingArg.Substring(pos, basePos - pos));
					pos = basePos;

					if(inputFilePath.Length <= key.Length - pos
					&& inputFilePath == key.Substring(pos, inputFilePath.Length))
					{
						// id counts matches from -1, so the first match reads entry 0.
						id += 1;
						// Only a file path value is quoted; folder, word and selection values go
						// in as entered.
						outArg.Append("\"" + variableInfo[id].value + "\"");
						pos += inputFilePath.Length;

						if(pos < key.Length && '<' == key[pos])
						{
							//属性値あり
							int len = key.IndexOf('>', pos);
							if(0 <= len)
							{
								// Moves past the '>' so the suffix text is dropped from the
								// output.
								pos = len + 1;
							}
						}
					}
					else if(inputFolderPath.Length <= key.Length - pos
					&& inputFolderPath == key.Substring(pos, inputFolderPath.Length))
					{
						id += 1;
						outArg.Append(variableInfo[id].value);
						pos += inputFolderPath.Length;

						if(pos < key.Length && '<' == key[pos])
						{
							//属性値あり
							int len = key.IndexOf('>', pos);
							if(0 <= len)
							{
								pos = len + 1;
							}
						}

					}
					else if(inputWord.Length <= key.Length - pos
					&& inputWord == key.Substring(pos, inputWord.Length))
					{
						id += 1;
						outArg.Append(variableInfo[id].value);
						pos += inputWord.Length;

						if(pos < key.Length && '<' == key[pos])
						{
							//属性値あり
							int len = key.IndexOf('>', pos);
							if(0 <= len)
							{
								pos = len + 1;
							}
						}

					}
					else if(inputSelection.Length <= key.Length - pos
						&& inputSelection == key.Substring(pos, inputSelection.Length))
					{
						id += 1;
						outArg.Append(variableInfo[id].value);
						pos += inputSelection.Length;

						if(pos < key.Length && '<' == key[pos])
						{
							int len = key.IndexOf('>', pos);
							if(0 <= len)
							{
								pos = len + 1;
							}
						}
					}
					else
					{
						// An unknown '%' is copied as is, and scanning resumes one character
						// later.
						outArg.Append("%");
						pos += 1;
					}
				}
			}while(0 <= basePos);
			// Appends the text after the last placeholder.
			outArg.Append(modingArg.Substring(pos, key.Length - pos));

			return outArg.ToString();
		}
		
		/// <summary>
		/// 保持しているコマンドラインを実行します。
		/// </summary>
		/// <param name="file">ACFile</param>
		public void Exec(ACFile[] acFileArray)
		{
			// Any exception is logged with a message and not rethrown.
			try
			{
				string[] argument = this.getArgument(acFileArray);

				// Scans this.Argument, the unexpanded template, so one set of entered values
				// serves every per-file argument.
				VariableInfo[] vInfoArray = this.getVariableInfo();
				if(0 < vInfoArray.Length)
				{
					using(WndEntryCmdLine inputWord = new WndEntryCmdLine(this.DisplayName, vInfoArray))
					{
						if(DialogResult.Cancel == inputWord.ShowDialog())
						{
							// Cancelling the dialog starts no process.
							return;
						}
					}
				}

				// Each argument string starts its own process in turn; with IsWaitedForExit, each
				// finishes before the next starts.
				for(int i=0; i<argument.Length; i++)
				{
					string pgm = programPath;
					if(pgm == null || pgm.Length == 0)
					{
						pgm = System.Environment.GetEnvironmentVariable("COMSPEC");
						// With the default CmdLine.dos_command this turns, e.g., copy a b into
						// COMSPEC /c copy a b, so the interpreter runs the command and exits.
						argument[i] = "/c " + argument[i];
					}
					if(0 < vInfoArray.Length)
					{
						// Runs after the /c prefix, which contains no '%', so the placeholder
						// positions are unaffected.
						argument[i] = setVariableInfo(argument[i], vInfoArray);
					}
					ACLog.WriteLine("\"" + pgm + "\" " + argument[i]);
					using(Process proc = new Process())
					{
						proc.StartInfo.FileName = pgm;
						proc.StartInfo.Arguments = argument[i];
						//上の3つは必ず指定する
						proc.StartInfo.UseShellExecute = false;

						//コンソール画面を表示させたくない時は下のを指定する
						proc.StartInfo.CreateNoWindow = true;

						if(isWaitedForExit)
						{
							//プロセル終了まで待ち、終了値を取得してログ出力に便利な方法
							//エラーと出力が同時に出来る？
							proc.OutputDataReceived += new DataReceivedEventHandler(proc_OutputDataReceived);
							// Both streams go to the same handler and so to the log. Redirection
							// must be set before Start, and the asynchronous reads begun after it.
							proc.ErrorDataReceived += new DataReceivedEventHandler(proc_OutputDataReceived);
							proc.StartInfo.RedirectStandardOutput = true;
							proc.StartInfo.RedirectStandardError = true;
							ACLog.WriteLine(Msgs.M0008B);
							proc.Start();
							proc.BeginOutputReadLine();
							proc.BeginErrorReadLine();
							proc.WaitForExit();
							proc.Close();
							ACLog.WriteLine(Msgs.M0008C);
						}
						else
						{
							// Not waited for; leaving the using block only releases this Process
							// object.
							proc.Start();
						}
					}
				}
			}
			catch(Exception ex)
			{
				ResMgr.ACLog.WriteException(ex, Msgs.M00033);
			}
		}

		private void proc_OutputDataReceived(object sender, DataReceivedEventArgs e)
		{
			// Data is null when the redirected stream closes, so that call writes nothing.
			if(e.Data != null)
			{ 
				ResMgr.ACLog.WriteLine(e.Data);
			}
		} 
		#endregion

		#region コマンドライン表現子
		/// <summary>
		/// An empty program path, so Exec runs the argument through COMSPEC with /c.
		/// </summary>
		static public string dos_command = "";
		static public string DispTargetFilePath = "%Target-FilePath%";
		static public string DispTargetFolderPath = "%Target-FolderPath%";
		static public string DispTargetFileName = "%Target-FileName%";
		static public string DispTargetFileNameWithoutExtension = "%Target-FileWithoutExt%";
		static public string DispTargetExtension = "%Target-Extension%";

		static public string DispInputFilePath = "%Input-FilePath%";
		static public string DispInputFolderPath = "%Input-FolderPath%";
		static public string DispInputWord = "%Input-Word%";
		static public string DispInputSelection = "%Input-Selection%";

		/// <summary>
		/// Lowercase forms of the placeholders, matched against lowercased or case-insensitive
		/// text; the Disp forms above are what users write and see.
		/// </summary>
		static public string targetFilePath = DispTargetFilePath.ToLower();
		static public string targetFolderPath = DispTargetFolderPath.ToLower();
		static public string targetFileName = DispTargetFileName.ToLower();
		static public string targetFileNameWithoutExtension = DispTargetFileNameWithoutExtension.ToLower();
		static public string targetExtension = DispTargetExtension.ToLower();

		static public string inputFilePath = DispInputFilePath.ToLower();
		static public string inputFolderPath = DispInputFolderPath.ToLower();
		static public string inputWord = DispInputWord.ToLower();
		static public string inputSelection = DispInputSelection.ToLower();
		#endregion
	}
}
