using System;

namespace AssistCollector
{
    /// <summary>
    /// リストの指定位置にファイルを追加するコマンド
    /// </summary>
    public class OptListAddCmd : Cmd
    {
        private ACFile acFile;
        private ACOptFileList acOptFileList;
        private int orgIndex;
        private int insertIndex;

        public int OrgIndex { get { return orgIndex; } }
        public int InsertIndex { get { return insertIndex; } }

        public OptListAddCmd(ACFile acFile, ACOptFileList acOptFileList, int insertIndex)
        {
            this.acFile = acFile;
            this.acOptFileList = acOptFileList;
            this.insertIndex = insertIndex;
        }

        protected override bool _exec(out Cmd undoCmd)
        {
            throw new NotImplementedException();
        }
    }
}
