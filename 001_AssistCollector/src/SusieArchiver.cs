/*
 * Extracts an archive through a Susie plug-in into a new temporary folder and returns the files
 * found there. DeleteFiles removes that folder once the caller is done with the files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using ACCom;

namespace AssistCollector
{
    /// <summary>
    /// Susieプラグインで書庫を展開する. Holds one temporary folder at a time, as CompressArchiver
    /// does.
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
            try
            {
                tempFolder = ComFunc.CreateTempFolder();
                SaveException excep;

                ResMgr.SpiThumbCreatorProc.DecompresSPIArcFile(acFile, tempFolder, out excep);
                // The plug-in reports failure through the out parameter, so the exception is
                // rethrown here to reach the shared catch below.
                if (excep != null) throw excep;

                return ComFunc.GetFileInfo(tempFolder, "*", true);
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, acFile.FullPath);
                MessageBox.Show(string.Format(ResMgr.Msgs.M00073,
                    acFile.FullPath), ResMgr.ACAplName, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                if (tempFolder != null && Directory.Exists(tempFolder))
                    ComFunc.ForcedDeleteFolder(tempFolder);

                // On failure the error is logged and shown to the user, the partly filled folder
                // is removed, and an empty array is returned instead of throwing.
                return new FileInfo[0];
            }
        }

        public void DeleteFiles()
        {
            if (tempFolder != null && Directory.Exists(tempFolder))
                ComFunc.ForcedDeleteFolder(tempFolder);

            tempFolder = null;
        }
    }
}
