/*
 * Command that blocks for up to waitMSec while a task runs, then reports success whatever state
 * the task is in.
 */
using System.Threading.Tasks;

namespace AssistCollector
{
    /// <summary>
    /// タスクの終了を指定時間待つコマンド。終わっていなくても待った時点で成功とし、アンドゥはない
    /// </summary>
    public class WaitTaskCmd : Cmd
    {
        private Task task;
        private int waitMSec;

        public WaitTaskCmd(Task task, int waitMSec)
        {
            this.task = task;
            this.waitMSec = waitMSec;
        }

        protected override bool _exec(out Cmd undoCmd)
        {
            undoCmd = null;
            // The bool returned on timeout is ignored. A faulted task makes Wait throw instead of
            // returning.
            task.Wait(waitMSec);
            return true;
        }
    }
}
