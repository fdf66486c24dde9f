using System;

namespace AssistCollector
{
    /// <summary>
    /// All tag categories (ResMgr.TagCategoryList), saved in the data folder.
    /// </summary>
    public class TagCategoryList : IDisposable
    {
        /// <summary>
        /// The category that holds tags not put in any other category.
        /// </summary>
        public TagCategory unclassifiedTagCategory;

        public TagCategoryList(string folderPath, ACFileMgr acFileMgr, bool initial)
        {
            throw new NotImplementedException();
        }

        public TagCategory CreateNewTagCategory(string categoryName)
        {
            throw new NotImplementedException();
        }

        public TagCategory GetTagCategory(long identifier)
        {
            throw new NotImplementedException();
        }

        public bool ChangeCategoryName(long identifier, string newCategoryName)
        {
            throw new NotImplementedException();
        }

        public void AddTagName(long identifier, string tagName)
        {
            throw new NotImplementedException();
        }

        public void RemoveTagName(long identifier, string tagName)
        {
            throw new NotImplementedException();
        }

        public bool IsExistsTagName(long identifier, string tagName)
        {
            throw new NotImplementedException();
        }

        public void Load()
        {
            throw new NotImplementedException();
        }

        public void Save()
        {
            throw new NotImplementedException();
        }

        public void Dispose()
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// One tag category of TagCategoryList. Declared here because TagCategory.cs holds the
    /// category command procedures.
    /// </summary>
    public class TagCategory
    {
        public long Identifier { get; }
        public string Name { get; }
    }
}
