/*
 * Two commands that undo each other. Unregistering an ACFile returns a command that re-adds it,
 * and re-adding returns a new unregister command for the same object, so undo and redo can
 * alternate on one file.
 */
namespace AssistCollector
{
    /// <summary>
    /// ファイル登録解除コマンド。ファイルは ACFileMgr の削除ツリーに移り、アンドゥで登録に戻る
    /// </summary>
    public class UnRegFileCmd : Cmd
    {
        private ACFile acFile;
        /// <summary>
        /// Stays false unless _exec succeeded. UnRegCmdProc reads it to count the outcome.
        /// </summary>
        private bool result;

        public bool Result { get { return result; } }

        public UnRegFileCmd(ACFile acFile)
        {
            this.acFile = acFile;
        }

        protected override bool _exec(out Cmd undoCmd)
        {
            undoCmd = null;
            // On failure undoCmd stays null and Result stays false.
            if (!ResMgr.ACFileMgr.Remove(acFile))
            {
                return false;
            }
            undoCmd = new ReAddFileCmd(acFile);
            ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M0001B, acFile.FullPath));
            result = true;
            return true;
        }
    }

    /// <summary>
    /// 登録解除の取り消しコマンド（UnRegFileCmd のアンドゥ）。同じ ACFile を ID・情報ごと登録に戻す
    /// （同じパスがその後また登録されていたら、二重にならないよう失敗する）
    /// </summary>
    public class ReAddFileCmd : Cmd
    {
        private ACFile acFile;

        public ReAddFileCmd(ACFile acFile)
        {
            this.acFile = acFile;
        }

        protected override bool _exec(out Cmd undoCmd)
        {
            undoCmd = null;
            // Fails when the path has been registered again since, so the re-add never makes a
            // second entry for one path. Because of the short-circuit, ReAdd is only tried when
            // that check passes.
            if (0 < ResMgr.ACFileMgr.GetFiles(acFile.FullPath).Count || !ResMgr.ACFileMgr.ReAdd(acFile))
            {
                return false;
            }
            undoCmd = new UnRegFileCmd(acFile);
            ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M0001C, acFile.FullPath));
            return true;
        }
    }
}
