using System;

namespace ACCom
{
    /// <summary>Error reported by the thumbnail creators through an out parameter.</summary>
    public class SaveException : Exception
    {
    }
}
