using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using ACCom;

namespace AssistCollector
{
    /// <summary>
    /// All tag categories (ResMgr.TagCategoryList), saved in the data folder. The unclassified
    /// category is not saved: it holds the tags of the registered files that no other category
    /// holds, made at Load and made again when files change or a tag or category is taken out.
    /// </summary>
    public class TagCategoryList : IDisposable
    {
        static string fileName = "\\ACD5000000.dat";
        string filePath;

        private List<TagCategory> list;
        /// <summary>
        /// Removed categories are kept while the program runs, so an undo can restore them.
        /// </summary>
        private List<TagCategory> delList;
        private ACFileMgr acFileMgr;

        /// <summary>
        /// The category that holds tags not put in any other category.
        /// </summary>
        public TagCategory unclassifiedTagCategory;

        /// <summary>
        /// The categories in creation order, without the unclassified one (TagCategoryView).
        /// </summary>
        public TagCategory[] TagCategories { get { return list.ToArray(); } }

        public TagCategoryList(string folderPath, ACFileMgr acFileMgr, bool initial)
        {
            filePath = folderPath + fileName;
            // With initial set, any saved file is deleted first, so Load starts with no category.
            if (initial) File.Delete(filePath);
            list = new List<TagCategory>();
            delList = new List<TagCategory>();
            this.acFileMgr = acFileMgr;
            unclassifiedTagCategory = new TagCategory(0, ResMgr.Msgs.M02001);
        }

        public TagCategory CreateNewTagCategory(string categoryName)
        {
            TagCategory tagCategory = new TagCategory(categoryName);
            list.Add(tagCategory);
            return tagCategory;
        }

        /// <summary>
        /// Null for an unknown identifier. The unclassified category has identifier 0.
        /// </summary>
        public TagCategory GetTagCategory(long identifier)
        {
            if (identifier == unclassifiedTagCategory.Identifier)
            {
                return unclassifiedTagCategory;
            }
            return list.Find((tagCategory) => identifier == tagCategory.Identifier);
        }

        /// <summary>
        /// False for an unknown identifier.
        /// </summary>
        public bool ChangeCategoryName(long identifier, string newCategoryName)
        {
            TagCategory tagCategory = GetTagCategory(identifier);
            if (tagCategory == null)
            {
                return false;
            }
            tagCategory.Name = newCategoryName;
            return true;
        }

        /// <summary>
        /// A removed category moves to delList with its tags, so ReAddTagCategory can restore it.
        /// </summary>
        public bool RemoveTagCategory(long identifier)
        {
            TagCategory tagCategory = list.Find((category) => identifier == category.Identifier);
            if (tagCategory == null)
            {
                return false;
            }
            list.Remove(tagCategory);
            delList.Add(tagCategory);
            updateUnclassifiedTagCategory();
            return true;
        }

        public bool ReAddTagCategory(long identifier)
        {
            TagCategory tagCategory = delList.Find((category) => identifier == category.Identifier);
            if (tagCategory == null)
            {
                return false;
            }
            delList.Remove(tagCategory);
            list.Add(tagCategory);
            updateUnclassifiedTagCategory();
            return true;
        }

        /// <summary>
        /// An unknown identifier throws, which the calling command logs.
        /// </summary>
        public void AddTagName(long identifier, string tagName)
        {
            GetTagCategory(identifier).AddTagName(tagName);
        }

        public void RemoveTagName(long identifier, string tagName)
        {
            GetTagCategory(identifier).RemoveTagName(tagName);
            if (identifier != unclassifiedTagCategory.Identifier)
            {
                updateUnclassifiedTagCategory();
            }
        }

        public bool IsExistsTagName(long identifier, string tagName)
        {
            TagCategory tagCategory = GetTagCategory(identifier);
            return tagCategory != null && tagCategory.IsExistsTagName(tagName);
        }

        public void Load()
        {
            if (File.Exists(filePath))
            {
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00010, filePath));
                list = (List<TagCategory>)ComFunc.LoadBinaryFile2(filePath, typeof(List<TagCategory>));
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00011, filePath));
            }
            unclassifiedTagCategory = createUnclassifiedTagCategory();
            acFileMgr.RegistACFileChangeEvent(acFileMgr_ACFileChanged);
        }

        private TagCategory createUnclassifiedTagCategory()
        {
            TagCategory unclassified = new TagCategory(0, ResMgr.Msgs.M02001);
            foreach (string tagName in acFileMgr.SearchEtcTag(new string[0]))
            {
                if (!list.Exists((tagCategory) => tagCategory.IsExistsTagName(tagName)))
                {
                    unclassified.AddTagName(tagName);
                }
            }
            return unclassified;
        }

        /// <summary>
        /// Makes the unclassified category again, as the next start loads it, and tells the
        /// category views when it changed.
        /// </summary>
        private void updateUnclassifiedTagCategory()
        {
            TagCategory unclassified = createUnclassifiedTagCategory();
            if (!unclassified.TagNames.SequenceEqual(unclassifiedTagCategory.TagNames))
            {
                unclassifiedTagCategory = unclassified;
                ResMgr.ACFileSys.TagCategoryCangedRaiseEvent(new ACTagCategoryChangedEventArgs(unclassified.Identifier));
            }
        }

        // ファイルの追加・変更・削除でタグが変わる
        private void acFileMgr_ACFileChanged(object sender, ACFileChangeEventArgs e)
        {
            if (e.Action == ACAction.Add || e.Action == ACAction.Change || e.Action == ACAction.Remove)
            {
                updateUnclassifiedTagCategory();
            }
        }

        public void Save()
        {
            ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00012, filePath));
            ComFunc.SaveBinaryFile2(list, filePath, typeof(List<TagCategory>));
            ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00013, filePath));
        }

        public void Dispose()
        {
            acFileMgr.UnRegistACFileChangeEvent(acFileMgr_ACFileChanged);
        }
    }

    /// <summary>
    /// One tag category of TagCategoryList: a name and the tag names put in it, kept sorted and
    /// compared ignoring case. Declared here because TagCategory.cs holds the category command
    /// procedures.
    /// </summary>
    [DataContract]
    public class TagCategory
    {
        [DataMember]
        private long identifier;
        [DataMember]
        private string name;
        [DataMember]
        private List<string> tagNames;

        private static long lastIdentifier = 0;
        private static object lockIdentifier = new object();

        public long Identifier { get { return identifier; } }
        public string Name { get { return name; } set { name = value; } }

        /// <summary>
        /// The tag names in their sorted order (TagCategoryView).
        /// </summary>
        public string[] TagNames { get { return tagNames.ToArray(); } }

        /// <summary>
        /// The creation time identifies the category; categories made within the same tick get
        /// the following values.
        /// </summary>
        public TagCategory(string name)
        {
            lock (lockIdentifier)
            {
                identifier = Math.Max(DateTime.Now.Ticks, lastIdentifier + 1);
                lastIdentifier = identifier;
            }
            this.name = name;
            tagNames = new List<string>();
        }

        public TagCategory(long identifier, string name)
        {
            this.identifier = identifier;
            this.name = name;
            tagNames = new List<string>();
        }

        public bool IsExistsTagName(string tagName)
        {
            return 0 <= tagNames.BinarySearch(tagName, StringComparer.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// A name already held, in any case, is not added again.
        /// </summary>
        public void AddTagName(string tagName)
        {
            int index = tagNames.BinarySearch(tagName, StringComparer.CurrentCultureIgnoreCase);
            if (0 > index)
            {
                tagNames.Insert(~index, tagName);
            }
        }

        public void RemoveTagName(string tagName)
        {
            int index = tagNames.BinarySearch(tagName, StringComparer.CurrentCultureIgnoreCase);
            if (0 <= index)
            {
                tagNames.RemoveAt(index);
            }
        }
    }
}
