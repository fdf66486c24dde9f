namespace MappingFile
{
    /// <summary>Builds an object from a byte record.</summary>
    public interface IByteConverter
    {
        object ConvertFrom(byte[] buffer);
    }
}
