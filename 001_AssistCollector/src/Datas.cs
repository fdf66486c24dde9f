/*
 * Holds the plain state records for windows and file lists. ACWndInfo names a window kind by the
 * full name of a System.Type and carries whichever path, list state, identifier or data array that
 * kind needs. ACFileListInfo records which list class a file list uses, plus its position and view
 * state. Each of its Set methods switches it to one list kind by writing that class's type name
 * into Type and filling only the fields that kind uses, leaving the rest as they were. Clone gives
 * a copy whose tag array can be changed without touching the source.
 */
namespace AssistCollector
{
    public class ACWndInfo
    {
        /// <summary>
        /// Set from Type.ToString(), which gives the namespace-qualified name, so comparing against
        /// another Type's ToString() matches only the same class.
        /// </summary>
        public string WndType { get; set; }
        public ACFileListInfo ListInfo { get; set; }
        public string Path { get; set; }
        public string[] DataList { get; set; }
        public long Identifier { get; set; }

        /// <summary>
        /// Leaves every property null or zero; each other constructor sets WndType plus one or two
        /// of the rest.
        /// </summary>
        public ACWndInfo()
        { }
        public ACWndInfo(System.Type type)
        {
            this.WndType = type.ToString();
        }
        public ACWndInfo(System.Type type, string path)
        {
            this.WndType = type.ToString();
            this.Path = path;
        }
        public ACWndInfo(System.Type type, ACFileListInfo listInfo)
        {
            this.WndType = type.ToString();
            this.ListInfo = listInfo;
        }
        public ACWndInfo(System.Type type, long identifier)
        {
            this.WndType = type.ToString();
            this.Identifier = identifier;
        }
        public ACWndInfo(System.Type type, long identifier, string[] dataArray)
        {
            this.WndType = type.ToString();
            this.Identifier = identifier;
            this.DataList = dataArray;
        }
    }

    public class ACFileListInfo : System.ICloneable
    {
        public string Type { get; set; }
        public long Indentifier { get; set; }
        public string FolderPath { get; set; }
        public string[] TagArray { get; set; }
        public int CurrentIndex { get; set; }
        public int FirstDisplayIndex { get; set; }
        public int ViewType { get; set; }
        public string Text { get; set; }
        public string ToolTipText { get; set; }

        /// <summary>
        /// Starts with an empty Type, which matches no list class name, and uses the same message
        /// for both the label and the tooltip.
        /// </summary>
        public ACFileListInfo()
        {
            this.Type = "";
            this.Text = ResMgr.Msgs.M00522;
            this.ToolTipText = ResMgr.Msgs.M00522;
        }

        public object Clone()
        {
            var info = new ACFileListInfo();
            info.Type = this.Type;
            info.Indentifier = this.Indentifier;
            info.FolderPath = this.FolderPath;
            // The array is copied so edits to the clone's elements do not reach the source; a null
            // TagArray stays null in the clone.
            if (null != this.TagArray) info.TagArray = this.TagArray.Clone() as string[];
            info.CurrentIndex = this.CurrentIndex;
            info.FirstDisplayIndex = this.FirstDisplayIndex;
            info.ViewType = this.ViewType;
            info.Text = this.Text;
            info.ToolTipText = this.ToolTipText;
            return info; 
        }

        public void SetListInfo(long identifier)
        {
            this.Type = typeof(ACFileList).ToString();
            this.Indentifier = identifier;
            // A plain list uses no tags, so any earlier tag array is replaced with an empty one
            // rather than kept.
            this.TagArray = new string[0];
            this.Text = ResMgr.Msgs.M00515;
            this.ToolTipText = ResMgr.Msgs.M00515;
        }

        public void SetSearchListInfo(long identifier, string text, string toolTipText)
        {
            this.Type = typeof(ACSearchFilesList).ToString();
            this.Indentifier = identifier;
            this.Text = text;
            this.ToolTipText = toolTipText;
        }

        public void SetOptListInfo(long identifier, string text, string toolTipText)
        {
            this.Type = typeof(ACOptFileList).ToString();
            this.Indentifier = identifier;
            this.Text = text;
            this.ToolTipText = toolTipText;
        }

        /// <summary>
        /// Indentifier is not changed here, so it keeps whatever value an earlier Set call left.
        /// </summary>
        public void SetDustListInfo(string text, string toolTipText)
        {
            this.Type = typeof(ACDustFileList).ToString();
            this.Text = text;
            this.ToolTipText = toolTipText;
        }

        public void SetTagListInfo(long identifier, string[] tagArray, string text, string toolTipText)
        {
            this.Type = typeof(ACTagFileList).ToString();
            this.Indentifier = identifier;
            this.TagArray = tagArray;
            this.Text = text;
            this.ToolTipText = toolTipText;
        }

        public void SetFolderListInfo(string folderPath, string text, string toolTipText)
        {
            this.Type = typeof(ACFolderFileList).ToString();
            this.FolderPath = folderPath;
            this.Text = text;
            this.ToolTipText = toolTipText;
        }
    }
}
