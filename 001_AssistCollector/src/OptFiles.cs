using System;

namespace AssistCollector
{
    /// <summary>
    /// One named file list (favourite, result, observe, DVD, ...) with its ACOptFileList.
    /// </summary>
    public class OptFiles : IOptNodeAccesor
    {
        public enum Category
        {
            None,
            Temp,
            User,
            Result,
            Obsrv,
            Dvd
        }

        private long identifier;
        private string name;
        private string memo;
        private Category type;
        private ACOptFileList list;
        private ObserveInfo observeInfo;

        public long Identifier { get { return identifier; } }
        public string Name { get { return name; } set { name = value; } }
        public string Memo { get { return memo; } set { memo = value; } }
        public Category Type { get { return type; } }
        public ACOptFileList List { get { return list; } set { list = value; } }
        public ObserveInfo ObserveInfo { get { return observeInfo; } set { observeInfo = value; } }

        public int FileCount
        {
            get { throw new NotImplementedException(); }
        }

        public OptFiles(string name, string memo, Category category)
        {
            throw new NotImplementedException();
        }
    }
}
