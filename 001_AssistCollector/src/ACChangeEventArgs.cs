/*
 * Defines the event payloads that the commands below pass to the ACFileSys raise methods after
 * they change tag categories, folders, search lists or option lists. Each class copies its
 * constructor arguments into private fields and exposes them only through getters, so subscribers
 * can read a payload but not alter it. Most payloads pair an identifier or path with an
 * ACParentAction that tells handlers whether the item was added, changed or removed. The
 * tag-category payload has no action; instead its identifier is -1L after a category is added or
 * renamed, and the category's own identifier after one of its tags is added or removed.
 */
using System;
namespace AssistCollector
{
    /// <summary>
    /// タグリストが変更された際に発生するイベントの引数
    /// </summary>
    public class ACTagCategoryChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Read-only and fixed at construction; AddTagCategoryCmd and ChangeTagCategoryCmd pass -1L
        /// here, while the tag add and delete commands pass the category's identifier.
        /// </summary>
        public long Identifier { get { return identifier; } }
        
        private long identifier;
        /// <summary>
        /// ACTagCategoryChangedEventArgs
        /// </summary>
        /// <param name="identifier">タグカテゴリのIdentifier（変更がない場合は、-1）</param>
        public ACTagCategoryChangedEventArgs(long identifier)
        {
            this.identifier = identifier;
        }
    }
    
    /// <summary>
    /// タグが変更された際に発生するイベントの引数
    /// </summary>
    public class ACTagChangedEventArgs : EventArgs
    {
        /// <summary>
        /// タグのアイデンティファイア
        /// </summary>
        public long Identifier { get { return identifier; } }
        /// <summary>
        /// 親が変更されたアクション
        /// </summary>
        public ACParentAction Action { get { return action; } }
        /// <summary>
        /// 付帯タグの新リスト
        /// </summary>
        public String[] TagArray { get { return tagArray; } }

        private long identifier;
        private ACParentAction action;
        /// <summary>
        /// Stored as the reference the caller passed, so TagArray returns that same array object.
        /// </summary>
        private string[] tagArray;
        /// <summary>
        /// ACTagChangedEventArgs
        /// </summary>
        /// <param name="identifier">タグのIdentifier</param>
        /// <param name="tagArray">付帯タグの新リスト</param>
        /// <param name="action">親が変更されたアクション</param>
        public ACTagChangedEventArgs(long identifier, String[] tagArray,ACParentAction action)
        {
            this.identifier = identifier;
            this.action = action;
            this.tagArray = tagArray;
        }
    }


    /// <summary>
    /// フォルダが変更された際に発生するイベントの引数
    /// </summary>
    public class ACFolderChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The folder commands in this document raise this payload with ACParentAction.Change for
        /// create, delete and move alike, so handlers cannot tell the operation apart by Action.
        /// </summary>
        public ACParentAction Action { get { return action; } }
        public string FolderPath { get { return folderPath; } }

        private ACParentAction action;
        private string folderPath;
        /// <summary>
        /// ACFolderChangedEventArgs
        /// </summary>
        /// <param name="folderPath">フォルダのパス</param>
        public ACFolderChangedEventArgs(string folderPath,ACParentAction action)
        {
            this.action = action;
            this.folderPath = folderPath;
        }
    }
    /// <summary>
    /// SearchList Fileに保存されている条件が変更された際に発生するイベントの引数
    /// </summary>
    public class ACSearchFilesChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Identifier names the search list; the commands set Action to Add, Change or Remove to
        /// match what they did to it.
        /// </summary>
        public ACParentAction Action { get { return action; } }
        public long Identifier { get { return identifier; } }

        private ACParentAction action;
        private long identifier;
        /// <summary>
        /// ACSearchFilesChangedEventArgs
        /// </summary>
        public ACSearchFilesChangedEventArgs(long identifier,ACParentAction action)
        {
            this.action = action;
            this.identifier = identifier;
        }
    }

    /// <summary>
    /// OptList(Openreセット、観察ファイル) Fileに保存されている条件が変更された際に発生するイベントの引数
    /// </summary>
    public class ACOptFilesChangedEventArgs : EventArgs
    {
        public ACParentAction Action { get { return action; } }
        public long Identifier { get { return identifier; } }
        /// <summary>
        /// Type travels with Identifier so handlers know which category of option list the
        /// identifier refers to; DeleteObsrvListCmd always passes Category.Obsrv.
        /// </summary>
        public OptFiles.Category Type { get { return type; } }

        private ACParentAction action;
        private long identifier;
        private OptFiles.Category type;
        /// <summary>
        /// ACOptFilesChangedEventArgs
        /// </summary>
        public ACOptFilesChangedEventArgs(long identifier,OptFiles.Category type, ACParentAction action)
        {
            this.action = action;
            this.identifier = identifier;
            this.type = type;
        }
    }
}
