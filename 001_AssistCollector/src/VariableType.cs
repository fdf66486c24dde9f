namespace AssistCollector
{
    /// <summary>
    /// Kind of a %variable% in a command line argument.
    /// </summary>
    public enum VariableType
    {
        filePath,
        folderPath,
        word,
        selection
    }
}
