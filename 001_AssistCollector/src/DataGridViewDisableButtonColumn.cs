#region Using Directives

using System.Windows.Forms;

#endregion

namespace AssistCollector
{
	/// <summary>
	/// Useful class for disabling buttons in a <see cref="DataGridView"/>.
	/// </summary>
	public class DataGridViewDisableButtonColumn : DataGridViewButtonColumn
	{
		#region コンストラクタ

		/// <summary>
		/// The cell template makes every cell in this column a DataGridViewDisableButtonCell.
		/// </summary>
		public DataGridViewDisableButtonColumn()
		{
			this.CellTemplate = new DataGridViewDisableButtonCell();
		}
		#endregion
	}
}
