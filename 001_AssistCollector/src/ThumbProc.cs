using System;
using System.Threading;

namespace AssistCollector
{
    /// <summary>
    /// 要求を受けて処理を繰り返すバックグラウンド処理
    /// </summary>
    public class ThumbProc
    {
        public void Start(Action<CancellationToken> proc)
        {
            throw new NotImplementedException();
        }

        public void Request()
        {
            throw new NotImplementedException();
        }

        public void Close()
        {
            throw new NotImplementedException();
        }
    }
}
