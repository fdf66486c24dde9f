/*
 * Keeps two stacks of command processes, and the last one added is taken first. New operations go
 * in through PutUndoCmdProc, which clears the redo stack. The undo produced by a redo, or the
 * remainder of an interrupted undo, goes back through RtnUndoCmdProc, which leaves the redo stack
 * alone. Both then trim the undo stack by its total count of command sets.
 */
using System.Collections.Generic;

namespace AssistCollector
{
    /// <summary>
    /// アンドゥ・リドゥのコマンドプロセスを管理する。
    /// アンドゥ側に積むコマンドセットの合計は LimitCmdSetCount までで、超えた分は古いものから捨てる
    /// </summary>
    public class UndoCmdMgr
    {
        /// <summary>
        /// The end of the list is the top of the stack. Index 0 is the oldest entry and is
        /// discarded first.
        /// </summary>
        private List<UndoCmdProc> undoList = new List<UndoCmdProc>();
        private List<RedoCmdProc> redoList = new List<RedoCmdProc>();

        public int UndoCount
        {
            get { return undoList.Count; }
        }

        public int RedoCount
        {
            get { return redoList.Count; }
        }

        /// <summary>
        /// Counted in command sets, not processes. If left at 0, every added process is discarded
        /// at once.
        /// </summary>
        public int LimitCmdSetCount { get; set; }

        /// <summary>
        /// 新しいコマンドのアンドゥを積む。新しい操作の後ではリドゥはできない
        /// </summary>
        public void PutUndoCmdProc(UndoCmdProc proc)
        {
            // Empty processes are ignored, so an operation that did nothing keeps the redo stack
            // intact.
            if (proc == null || proc.ProcCount == 0)
            {
                return;
            }
            redoList.Clear();
            RtnUndoCmdProc(proc);
        }

        public UndoCmdProc GetUndoCmdProc()
        {
            if (undoList.Count == 0)
            {
                return null;
            }
            UndoCmdProc proc = undoList[undoList.Count - 1];
            undoList.RemoveAt(undoList.Count - 1);
            return proc;
        }

        /// <summary>
        /// リドゥで作られたアンドゥや、中断したアンドゥの残りを戻す。リドゥの残りはそのまま
        /// </summary>
        public void RtnUndoCmdProc(UndoCmdProc proc)
        {
            if (proc == null || proc.ProcCount == 0)
            {
                return;
            }
            undoList.Add(proc);

            int cmdSetCount = 0;
            foreach (UndoCmdProc undoProc in undoList)
            {
                cmdSetCount += undoProc.ProcCount;
            }
            // Example: limit 10 with stored counts 4, 3, 5 (total 12). The oldest 4 is dropped,
            // leaving 8. A single process larger than the limit is dropped as well, which empties
            // the list.
            while (LimitCmdSetCount < cmdSetCount && 0 < undoList.Count)
            {
                cmdSetCount -= undoList[0].ProcCount;
                undoList.RemoveAt(0);
            }
        }

        public void PutRedoCmdProc(RedoCmdProc proc)
        {
            if (proc == null || proc.ProcCount == 0)
            {
                return;
            }
            // No trimming here. The redo stack is emptied only by PutUndoCmdProc.
            redoList.Add(proc);
        }

        public RedoCmdProc GetRedoCmdProc()
        {
            if (redoList.Count == 0)
            {
                return null;
            }
            RedoCmdProc proc = redoList[redoList.Count - 1];
            redoList.RemoveAt(redoList.Count - 1);
            return proc;
        }
    }
}
