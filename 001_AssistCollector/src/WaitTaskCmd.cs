using System;
using System.Threading.Tasks;

namespace AssistCollector
{
    /// <summary>
    /// タスクの終了を指定時間待つコマンド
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
            throw new NotImplementedException();
        }
    }
}
