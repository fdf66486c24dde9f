namespace AssistCollector
{
    /// <summary>
    /// One %variable% of a command line argument and the value the user entered for it.
    /// </summary>
    public class VariableInfo
    {
        public readonly VariableType type;
        public readonly string name;
        public readonly string displayName;
        public string value;

        public VariableInfo(VariableType type, string name, string displayName)
        {
            this.type = type;
            this.name = name;
            this.displayName = displayName;
        }
    }
}
