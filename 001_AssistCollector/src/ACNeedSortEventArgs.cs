using System;

namespace AssistCollector
{
    /// <summary>
    /// 項目ソート要求の引数
    /// </summary>
    public class ACNeedSortEventArgs : EventArgs
    {
    }
}
