/*
 * Kinds of thumbnail: two image formats and three states for a missing, deleted or unreadable
 * file.
 */
namespace AssistCollector
{
    /// <summary>
    /// サムネイルイメージの種別
    /// </summary>
    public enum ThumbType
    {
        Jpg,
        Gif,
        NotFound,
        Deleted,
        ReadError,
    }
}
