/*
 * Restores a deleted tag tree using the identifier of the held TagTree object. It returns a
 * DelTagTreeCmd on that same object as its undo, so repeated undo and redo keep passing one
 * instance back and forth.
 */
namespace AssistCollector
{
    /// <summary>
    /// 削除したタグツリーを再追加するコマンド（DelTagTreeCmd のアンドゥ）。
    /// TagTreeList が削除後も保持している同じツリーを戻す
    /// </summary>
    public class ReAddTagTreeCmd : Cmd
    {
        private TagTree tagTree;

        public ReAddTagTreeCmd(TagTree tagTree)
        {
            this.tagTree = tagTree;
        }

        protected override bool _exec(out Cmd undoCmd)
        {
            undoCmd = null;

            if (!ResMgr.TagTreeList.ReAddTagTree(tagTree.Identifier))
            {
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00056, tagTree.Name));
                return false;
            }

            undoCmd = new DelTagTreeCmd(tagTree);
            // The event passes the tree identifier with an empty tag array, so it lists no
            // individual tags.
            ACFileSys.Getinstance().TagChangedRaiseEvent(new ACTagChangedEventArgs(tagTree.Identifier, new string[0], ACParentAction.Add));

            ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00053, tagTree.Name));
            return true;
        }
    }
}
