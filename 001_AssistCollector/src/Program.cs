/*
 * Starts the application: it waits for other instances of the same process name to exit,
 * initializes the shared and resource managers, runs the registration-key check, then runs the
 * main window. A main window closing with Retry restarts the whole application after cleanup.
 */
#define SHARE_WARE

using System;
using System.Windows.Forms;
using ACCom;
using System.Diagnostics;
using System.Threading;

namespace AssistCollector
{
	/// <summary>
	/// アプリケーションのメイン エントリ ポイントを表します。
	/// </summary>
	static class Program
	{
		/// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// </summary>
		[STAThread]
		static void Main()
		{
			//多重起動中の場合、終了を待つ
			for( int cnt = 3; ; ) {
				// The list includes this process, so a length of 1 means no other instance; after
				// three checks a second apart with others still running, startup is abandoned.
				Process[] prs = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);
				if( prs.Length == 1 ) {
					break;
				}

				Thread.Sleep(1000);
				if( --cnt <= 0 ) {
					return;
				}
			}


				bool retry = false;

				try {
					Application.EnableVisualStyles();
					Application.SetCompatibleTextRenderingDefault(false);

					// ComFunc.Dispose in the finally block runs even when initialization fails or
					// returns early.
					ComFunc.Initial("AssistCollector");
					if( !ResMgr.Initialize() ) {
						return;
					}
					
					try {
						// The call is compiled only while SHARE_WARE is defined at the top of this
						// file; without it cont stays true.
						checkKey();			//シェア用
						if( !cont ) {
							ResMgr.Close(false);
							return;
						}
						
						WndMain main = new WndMain();
						Application.Run(main);
						// The restart happens in the finally block, after ComFunc has been
						// released.
						if( main.DialogResult == DialogResult.Retry ) {
							retry = true;
						}
					}
					catch( Exception eSys ) {
						ResMgr.ACLog.WriteException(eSys, ResMgr.Msgs.M0006D);

						MessageBox.Show(ResMgr.Msgs.M00026,
										ResMgr.ACAplName,
										MessageBoxButtons.OK,
										MessageBoxIcon.Error);
					}
					ResMgr.Close(true);
				}
				catch( Exception ex ) {
					MessageBox.Show(ResMgr.Msgs.M00026 + "\n" + ex.Message + "\n" + ex.StackTrace, ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				finally {
					ComFunc.Dispose();
					if( retry ) {
						Application.Restart();
					}
				}
		}

		/// <summary>
		/// Only checkKey changes this, before Main reads it.
		/// </summary>
		static bool cont = true;
		[Conditional("SHARE_WARE")]
		static private void checkKey()
		{
			if( !ComFunc.ChkRandamValue(ResMgr.Params.Key) ) {
				using( WndRegist wnd = new WndRegist() ) {
					DialogResult result = wnd.ShowDialog();
					// Cancel is the only result that stops startup; OK with a valid key stores it
					// in ResMgr.Params.Key, while an invalid key or any other result still reaches
					// cont = true.
					if( result == DialogResult.Cancel ) {
						cont = false;
						return;
					}
					
					if( result == DialogResult.OK ) {
						if( ComFunc.ChkRandamValue(wnd.Key) ) {
							ResMgr.Params.Key = wnd.Key;
							MessageBox.Show(ResMgr.Msgs.M03203,
											ResMgr.ACAplName,
											 MessageBoxButtons.OK,
											 MessageBoxIcon.Information);
						}
						else {
							MessageBox.Show(ResMgr.Msgs.M03202,
											ResMgr.ACAplName,
											 MessageBoxButtons.OK,
											 MessageBoxIcon.Error);
						}
					}
				}
			}
			cont = true;
		}
	}
}
