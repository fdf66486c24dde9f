using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// コマンドライン変数入力ダイアログ
    /// </summary>
    public class WndEntryCmdLine : Form
    {
        /// <summary>コマンドラインの表示名</summary>
        private string displayName;

        /// <summary>入力値を格納する変数情報</summary>
        private VariableInfo[] variableInfo;

        public WndEntryCmdLine(string displayName, VariableInfo[] variableInfo)
        {
            this.displayName = displayName;
            this.variableInfo = variableInfo;
        }
    }
}
