namespace MappingFile
{
    /// <summary>An object stored as a byte record.</summary>
    public interface IByteConvertible
    {
        byte[] GetByteData();
        void LoadByteData(byte[] buffer);
    }
}
