using System;

namespace OldAssistCollector
{
    /// <summary>
    /// A tag of a file in the old data format (OldOneFileInfo.tags).
    /// </summary>
    [Serializable]
    public class OldTreeTagInfo
    {
    }
}
