/*
 * Removes a tag name from the category with the given identifier and returns an
 * AddTagToCategoryCmd with the same values as its undo, the mirror of AddTagToCategoryCmd. Any
 * exception from RemoveTagName is logged with the category and tag names and reported as false.
 */
using System;


namespace AssistCollector
{
    public class DeleteTagFromCategoryCmd : Cmd
    {
        private long identifier;
        /// <summary>
        /// Used only for log text and the undo; RemoveTagName finds the category by identifier
        /// alone.
        /// </summary>
        private string categoryName;
        private string tagName;

        public bool Result { get; set; }

        public DeleteTagFromCategoryCmd(long identifier, string categoryName, string tagName)
        {
            this.identifier     = identifier;
            this.categoryName   = categoryName;
            this.tagName        = tagName;
        }

        protected override bool _exec(out Cmd undoCmd)
        {
            undoCmd = null;
            try
            {
                ResMgr.TagCategoryList.RemoveTagName(identifier, tagName);
                undoCmd = new AddTagToCategoryCmd(identifier,categoryName, tagName);
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M0006B, this.categoryName, this.tagName));

                // Carries the category's identifier so handlers can refresh that one category.
                ACFileSys.Getinstance().TagCategoryCangedRaiseEvent(new ACTagCategoryChangedEventArgs(identifier));
                
                Result = true;
                return true;
            }
            catch (Exception excep)
            {
                ResMgr.ACLog.WriteException(excep, String.Format(ResMgr.Msgs.M0006C, this.categoryName, this.tagName));
                return false;
            }
        }
    }
}
