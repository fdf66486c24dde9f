/*
 * Adds a tag name to the category with the given identifier. Its undo is a
 * DeleteTagFromCategoryCmd holding the same three values, whose own undo is again this command, so
 * undo and redo alternate between the two classes.
 */
using System;
namespace AssistCollector
{
    public class AddTagToCategoryCmd : Cmd
    {
        private long identifier;
        /// <summary>
        /// The category is located only by identifier; categoryName is used for log messages and is
        /// handed on to the undo command.
        /// </summary>
        private string categoryName;
        private string tagName;

        public bool Result { get; set; }

        public AddTagToCategoryCmd(long identifier,string categoryName,string tagName)
        {
            this.identifier = identifier;
            this.categoryName = categoryName;
            this.tagName = tagName;
        }

        protected override bool _exec(out Cmd undoCmd)
        {
            undoCmd = null;
            try
            {
                ResMgr.TagCategoryList.AddTagName(identifier, tagName);
                
                undoCmd = new DeleteTagFromCategoryCmd(identifier,categoryName,tagName);

                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00069, this.categoryName, this.tagName));
                
                // Passes the category's identifier, so handlers can refresh just that category;
                // category add and rename pass -1L instead.
                ACFileSys.Getinstance().TagCategoryCangedRaiseEvent(new ACTagCategoryChangedEventArgs(identifier));
                
                Result = true;
                return true;
            }
            catch (Exception excep)
            {
                // An exception from AddTagName ends the command here with false, before any undo
                // is built or event raised.
                ResMgr.ACLog.WriteException(excep, String.Format(ResMgr.Msgs.M0006C, this.categoryName, this.tagName));
                return false;
            }
        }
    }
}
