namespace AssistCollector
{
    /// <summary>
    /// The files of one tag in TagFilesList (ACFileMgr.GetRawTagList).
    /// </summary>
    public class TagFiles
    {
    }
}
