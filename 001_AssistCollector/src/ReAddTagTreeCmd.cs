using System;

namespace AssistCollector
{
    /// <summary>
    /// 削除したタグツリーを再追加するコマンド（DelTagTreeCmd のアンドゥ）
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
            throw new NotImplementedException();
        }
    }
}
