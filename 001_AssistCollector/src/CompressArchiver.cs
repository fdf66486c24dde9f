/*
 * Unpacks an archive into a new temporary folder and returns the files found there, keeping that
 * folder's path in a field all members share. Extract must run before DeleteFiles, which removes
 * the folder and clears the path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ACCom;
using System.Windows.Forms;

namespace AssistCollector
{
    class CompressArchiver : IArchiver
    {
        private string tempFolder = null;

        public string FolderName
        {
            get { return tempFolder; }
        }


        #region IArchiver メンバ

        public IEnumerable<FileInfo> Extract(ACFile acFile)
        {
            try
            {
                // Set before decompressing so the catch block can find and remove a partly filled
                // folder.
                tempFolder = ComFunc.CreateTempFolder();
                SaveException excep;

                ResMgr.ThumbCreatorProc.DecompresArcFile(acFile, tempFolder,
                    out excep);

                return ComFunc.GetFileInfo(tempFolder, "*", true);
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, acFile.FullPath);
                MessageBox.Show(string.Format(ResMgr.Msgs.M00072, 
                    acFile.FullPath), ResMgr.ACAplName, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                if (tempFolder != null && Directory.Exists(tempFolder))
                    ComFunc.ForcedDeleteFolder(tempFolder);

                // An empty array rather than null lets callers loop over the result unchanged.
                return new FileInfo[0];
            }
        }

        public void DeleteFiles()
        {
            if (tempFolder != null && Directory.Exists(tempFolder))
                ComFunc.ForcedDeleteFolder(tempFolder);

            // Cleared so FolderName returns null and a repeated call does nothing.
            tempFolder = null;
        }

        #endregion
    }
}
