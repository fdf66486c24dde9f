/*
 * Creates a tag category by name and returns a RemoveTagCategoryCmd as undo, holding the new
 * category's identifier and name. Any exception from creation, logging or the event raise is
 * caught, logged with the requested name, and reported as false.
 */
using System;
namespace AssistCollector
{
    public class AddTagCategoryCmd : Cmd
    {
        private string categoryName;

        public TagCategory NewTagCategory { get; set; }
        public bool Result{get;set;}

        public AddTagCategoryCmd(string categoryName)
        {
            this.categoryName = categoryName;
        }

        protected override bool _exec(out Cmd undoCmd)
        {
            undoCmd = null;
            try
            {
                NewTagCategory = ResMgr.TagCategoryList.CreateNewTagCategory(categoryName);
                // The undo is built from the created category, not from the constructor argument,
                // so it uses the name the list actually stored.
                undoCmd = new RemoveTagCategoryCmd(NewTagCategory.Identifier, NewTagCategory.Name);
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00065, NewTagCategory.Name));
                
                // -1L is passed instead of the new identifier; ChangeTagCategoryCmd does the same
                // after a rename.
                ACFileSys.Getinstance().TagCategoryCangedRaiseEvent(new ACTagCategoryChangedEventArgs(-1L));
                
                Result = true;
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
