using System;

namespace AssistCollector
{
	/// <summary>
	/// ユーザカスタマイズパラメータ変更通知イベント引数クラス
	/// </summary>
	public class ChangeParamEventArgs : EventArgs
	{
		/// <summary>
		/// Identifies which parameter changed by its hash code; receivers compare it with the hash
		/// of the parameter they depend on.
		/// </summary>
		private int paramHashCode;
		/// <summary>
		/// 変更されたパラメータのハッシュコードを取得する
		/// </summary>
		public int ParamHashCode { get { return paramHashCode; } }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="paramHashCode">変更されたパラメータのハッシュコード</param>
		public ChangeParamEventArgs(int paramHashCode)
		{
			this.paramHashCode = paramHashCode;
		}
	}
}
