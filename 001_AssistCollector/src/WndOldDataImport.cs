using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// 旧バージョンデータ取込ダイアログ
    /// </summary>
    public class WndOldDataImport : Form
    {
        /// <summary>
        /// ダイアログの結果
        /// </summary>
        public DialogResult Result { get; private set; }

        /// <summary>
        /// 保存時に発生した例外（Result が Abort の時）
        /// </summary>
        public ACCom.SaveException SaveException { get; private set; }

        public WndOldDataImport()
        {
        }
    }
}
