using System;

namespace ACCom
{
    /// <summary>Error reported by the thumbnail creators through an out parameter.</summary>
    public class SaveException : Exception
    {
        public SaveException()
        {
        }

        public SaveException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
