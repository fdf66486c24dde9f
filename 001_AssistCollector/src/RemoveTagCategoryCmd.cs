/*
 * Removes a tag category, and the inverse command restores it. Each command creates the other as
 * its undo, so undo and redo alternate on the same identifier and name. Both go through
 * TagCategoryList and raise a category change event with -1L. Both turn any exception into a
 * logged false result.
 */
using System;

namespace AssistCollector
{
    /// <summary>
    /// タグカテゴリを削除するコマンド（AddTagCategoryCmd のアンドゥ）。
    /// TagCategoryList は削除したカテゴリをタグごと保持し、アンドゥで同じカテゴリを戻す
    /// </summary>
    public class RemoveTagCategoryCmd : Cmd
    {
        private long identifier;
        private string categoryName;

        public RemoveTagCategoryCmd(long identifier, string categoryName)
        {
            this.identifier = identifier;
            this.categoryName = categoryName;
        }

        protected override bool _exec(out Cmd undoCmd)
        {
            undoCmd = null;
            try
            {
                // A false return from the list is logged as a failure rather than thrown, and it
                // leaves undoCmd null.
                if (!ResMgr.TagCategoryList.RemoveTagCategory(identifier))
                {
                    ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00068, categoryName));
                    return false;
                }
                // The event is raised last, after removal, undo creation and logging. An exception
                // from it still lands in the catch and returns false.
                undoCmd = new ReAddTagCategoryCmd(identifier, categoryName);
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00067, categoryName));

                ACFileSys.Getinstance().TagCategoryCangedRaiseEvent(new ACTagCategoryChangedEventArgs(-1L));
                return true;
            }
            catch (Exception excep)
            {
                ResMgr.ACLog.WriteException(excep, String.Format(ResMgr.Msgs.M00068, categoryName));
                return false;
            }
        }
    }

    /// <summary>
    /// 削除したタグカテゴリを戻すコマンド（RemoveTagCategoryCmd のアンドゥ）
    /// </summary>
    public class ReAddTagCategoryCmd : Cmd
    {
        private long identifier;
        private string categoryName;

        public ReAddTagCategoryCmd(long identifier, string categoryName)
        {
            this.identifier = identifier;
            this.categoryName = categoryName;
        }

        protected override bool _exec(out Cmd undoCmd)
        {
            undoCmd = null;
            try
            {
                // A failed restore logs the same message used for a failed removal.
                if (!ResMgr.TagCategoryList.ReAddTagCategory(identifier))
                {
                    ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00068, categoryName));
                    return false;
                }
                // Creating the removal command as the undo lets a redo remove the category again.
                undoCmd = new RemoveTagCategoryCmd(identifier, categoryName);
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00065, categoryName));

                ACFileSys.Getinstance().TagCategoryCangedRaiseEvent(new ACTagCategoryChangedEventArgs(-1L));
                return true;
            }
            catch (Exception excep)
            {
                ResMgr.ACLog.WriteException(excep, String.Format(ResMgr.Msgs.M00068, categoryName));
                return false;
            }
        }
    }
}
