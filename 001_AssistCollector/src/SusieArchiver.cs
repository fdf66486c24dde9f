using System;
using System.Collections.Generic;
using System.IO;

namespace AssistCollector
{
    /// <summary>
    /// Susieプラグインで書庫を展開する
    /// </summary>
    public class SusieArchiver : IArchiver
    {
        private string tempFolder;

        public string FolderName
        {
            get { return tempFolder; }
        }

        public IEnumerable<FileInfo> Extract(ACFile acFile)
        {
            throw new NotImplementedException();
        }

        public void DeleteFiles()
        {
            throw new NotImplementedException();
        }
    }
}
