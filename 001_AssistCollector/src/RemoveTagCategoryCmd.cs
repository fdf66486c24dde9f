using System;

namespace AssistCollector
{
    /// <summary>
    /// タグカテゴリを削除するコマンド（AddTagCategoryCmd のアンドゥ）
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
            throw new NotImplementedException();
        }
    }
}
