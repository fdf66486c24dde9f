namespace AssistCollector
{
    /// <summary>
    /// The files on disk in a folder, for registration (ACFolderNode.RegistList).
    /// </summary>
    public class ACRegistFileList : ACFolderFileList
    {
        public ACRegistFileList(ACFolderNode parent, ACFileFolderCond acFileFolderCond)
            : base(parent, acFileFolderCond)
        {
        }
    }
}
