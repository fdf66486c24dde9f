/*
 * Renames the tag category with the given identifier and returns a ChangeTagCategoryCmd that
 * renames it back as its undo. A missing category or a false result from ChangeCategoryName is
 * logged and reported as false without an undo. Exceptions are caught and logged with the same
 * message. On success, listeners get a category event with -1L.
 */
using System;


namespace AssistCollector
{
    public class ChangeTagCategoryCmd : Cmd
    {
        private long identifier;
        private string newCategoryName;

        public bool Result { get; set; }

        public ChangeTagCategoryCmd(long identifier,string newCategoryName)
        {
            this.identifier = identifier;
            this.newCategoryName = newCategoryName;
        }

        protected override bool _exec(out Cmd undoCmd)
        {
            undoCmd = null;
            try
            {
                TagCategory tg = ResMgr.TagCategoryList.GetTagCategory(identifier);
                if ( tg == null )
                {
                    ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00068, newCategoryName));
                    return false;
                }
                // The current name must be read before ChangeCategoryName replaces it, because the
                // undo needs it.
                string oldName = tg.Name;
                // A false result here ends the command before the undo is built, so a rejected
                // rename can never be undone into some other name.
                if ( !ResMgr.TagCategoryList.ChangeCategoryName(identifier, newCategoryName) )
                {
                    ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00068, newCategoryName));
                    return false;
                }
                undoCmd = new ChangeTagCategoryCmd(identifier, oldName);
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00066, newCategoryName));

                // -1L rather than the category's identifier, matching AddTagCategoryCmd.
                ACFileSys.Getinstance().TagCategoryCangedRaiseEvent(new ACTagCategoryChangedEventArgs(-1L));
                
                Result = true;
                return true;
            }
            catch (Exception excep)
            {
                ResMgr.ACLog.WriteException(excep, String.Format(ResMgr.Msgs.M00068, newCategoryName));
                return false;
            }
        }
    }
}
