namespace SharpZipWrapper
{
    /// <summary>The current entry of a ZipFile.</summary>
    public interface IZipEntryFile
    {
        bool IsCrypted { get; }
    }
}
