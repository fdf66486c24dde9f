/*
 * Wraps a DirectShow movie panel so that failures of the play, ready, pause and stop commands are
 * logged and shown in a message box instead of thrown, with timeouts getting their own message.
 * The panel is also exposed through IPlayer by forwarding each member to the base panel. These
 * commands hide rather than override the base methods, so the handling applies only to calls made
 * through an ACMoviePanel reference.
 */
using System;
using System.Windows.Forms;
using static AssistCollector.ResMgr;
using DirectShowDotNetWrapper;

namespace AssistCollector
{
	public class ACMoviePanel : DirectShowDotNetWrapper.MoviePanel, IPlayer
	{
		/// <summary>
		/// 動画再生開始
		/// </summary>
		public new void Play()
		{
			// TimeoutException is caught first so a timeout shows its own message. Any other
			// exception falls to the general clause. In both cases the call returns normally to
			// the caller.
			try
			{
				base.Play();
			}
			catch (TimeoutException ex)
			{
				ACLog.WriteException(ex, Msgs.M00083);
				MessageBox.Show(Msgs.M00083, ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			catch (Exception ex)
			{
				ACLog.WriteException(ex, Msgs.M00082);
				MessageBox.Show(Msgs.M00082, ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		/// <summary>
		/// 動画再生準備（停止状態）
		/// </summary>
		public new void Ready()
		{
			try
			{
				base.Ready();
			}
			catch (TimeoutException ex)
			{
				ACLog.WriteException(ex, Msgs.M00083);
				MessageBox.Show(Msgs.M00083, ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			catch (Exception ex)
			{
				ACLog.WriteException(ex, Msgs.M00082);
				MessageBox.Show(Msgs.M00082, ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		public new void Pause()
		{
			try
			{
				base.Pause();
			}
			catch (TimeoutException ex)
			{
				ACLog.WriteException(ex, Msgs.M00083);
				MessageBox.Show(Msgs.M00083, ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			catch (Exception ex)
			{
				ACLog.WriteException(ex, Msgs.M00082);
				MessageBox.Show(Msgs.M00082, ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		public new void Stop()
		{
			try
			{
				base.Stop();
			}
			catch (TimeoutException ex)
			{
				ACLog.WriteException(ex, Msgs.M00083);
				MessageBox.Show(Msgs.M00083, ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			catch (Exception ex)
			{
				ACLog.WriteException(ex, Msgs.M00082);
				MessageBox.Show(Msgs.M00082, ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}
		#region IPlayer メンバ

		/// <summary>
		/// These members are reachable only through an IPlayer reference, and each one passes
		/// straight through to the base panel.
		/// </summary>
		bool IPlayer.Visible { get { return base.Visible; } set { base.Visible = value; } }
		int IPlayer.StretchToFit { get { return base.StretchToFit; } set { base.StretchToFit = value; } }
		bool IPlayer.Mute { get { return base.Mute; } set { base.Mute = value; } }
		int IPlayer.Volume { get { return base.Volume; } set { base.Volume = value; } }
		bool IPlayer.CanGetMovieLength { get { return base.CanGetMovieLength; } }
		bool IPlayer.CanSeek { get { return base.CanSeek; } }
		void IPlayer.LoadFile(string fileName)
		{
			base.LoadFile(fileName);
		}

		void IPlayer.Play(int pos)
		{
			// Calls the base directly rather than the wrapped Play(), so an exception here reaches
			// the caller without logging or a message.
			base.Play(pos);
		}

		#endregion
	}
}
