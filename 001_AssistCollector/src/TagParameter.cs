using System;

namespace AssistCollector
{
    /// <summary>
    /// Expands the parameters written in tags for a given file.
    /// </summary>
    public static class TagParameter
    {
        public static string[] Expansion(ACFile acFile, string[] tagLines)
        {
            throw new NotImplementedException();
        }
    }
}
