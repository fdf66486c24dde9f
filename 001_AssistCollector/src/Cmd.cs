/*
 * Base class for commands: Exec wraps the subclass's _exec and turns its outcome into a Status.
 * The state starts as Unexecuted, is set to Fails before the call and becomes Success only when
 * _exec returns true. A false return or an exception therefore both leave Fails, and exceptions
 * are logged, not rethrown.
 */
using System;

namespace AssistCollector
{
    //===========================================================================
    //　各コマンドの親クラス
    public abstract class Cmd
    {
//------------------------------------------------------------
//　コマンドの動作状況
        public enum Status
        {
            Unexecuted      = 0,
            Success         = 1,
            Fails           = 2,
        }
        Status stat = Status.Unexecuted;

        //　コマンドごとの実行
        protected abstract bool _exec(out Cmd undoCmd);

        public Status Stat
        {
            get { return stat; }
        }

        public Status Exec(out Cmd undoCmd)
        {
            // Cleared first so callers see null if _exec throws before assigning it.
            undoCmd = null;
            // Setting Fails before the try is what leaves that state when an exception is caught.
            stat = Status.Fails;
            try
            {
                if (_exec(out undoCmd))
                {
                    stat = Status.Success;
                }
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00042);
            }

            return (stat);
        }
    }
}
