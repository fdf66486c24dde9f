/*
 * Extracts a zip file into a new temporary folder and returns the extracted files, asking for a
 * password when it reaches an encrypted entry. The folder path stays in tempFolder between Extract
 * and DeleteFiles, and DeleteFiles removes the folder afterwards.
 */
using System;
using System.Collections.Generic;
using SharpZipWrapper;
using System.Windows.Forms;
using ACCom;
using System.IO;
using System.Threading.Tasks;
using Microsoft.VisualBasic;

namespace AssistCollector
{
    class ZipArchiver : IArchiver
    {
        private string tempFolder;

        public string FolderName
        {
            get { return tempFolder; }
        }

        /// <summary>Zip解凍</summary>
        public IEnumerable<FileInfo> Extract(ACFile acFile)
        {
            try
            {
                // Zip解凍 -> tempFolderへ
                tempFolder = ComFunc.CreateTempFolder();

                using (var zip = new ZipFile(acFile.FullPath))
                {
                    IZipEntryFile entry = null;
                    while ((entry = zip.GetZipEntry()) != null)
                    {
                        // The prompt appears at most once per archive because the answer stays on
                        // the zip object for later entries. Cancelling the input box gives an
                        // empty string, which is not null, so no second prompt follows.
                        if (entry.IsCrypted && zip.PassWord == null)
                        {
                            System.Media.SystemSounds.Question.Play();
                            zip.PassWord = Microsoft.VisualBasic.Interaction.InputBox(string.Format(ResMgr.Msgs.M00070, acFile.FullPath), ResMgr.ACAplName, "", -1, -1);
                        }
                        zip.unZipCurrentEntry(tempFolder);
                    }
                }
                return ComFunc.GetFileInfo(tempFolder, "*", true);

            }
            catch (Exception ex)
            {
                // Any failure is logged and shown to the user, the partly filled folder is removed
                // at once, and an empty array is returned, so the caller sees zero files instead
                // of an exception.
                ResMgr.ACLog.WriteException(ex, acFile.FullPath);
                MessageBox.Show(string.Format(ResMgr.Msgs.M00071, acFile.FullPath), ResMgr.ACAplName, MessageBoxButtons.OK, MessageBoxIcon.Error);

                if (tempFolder != null && Directory.Exists(tempFolder)) ComFunc.ForcedDeleteFolder(tempFolder);
                tempFolder = null;

                return new FileInfo[0];
            }
        }

        // 非同期削除
        public void DeleteFiles()
        {
            deleteFiles();
        }

        private void deleteFiles()
        {
            // The field is cleared before deletion starts, so a repeated call or a later Extract
            // never touches this folder. The deletion runs on a background task, and the caller
            // does not wait for it.
            string deleteFolder = this.tempFolder;
            this.tempFolder = null;
            if (deleteFolder != null && Directory.Exists(deleteFolder))
            {
                Task.Factory.StartNew(() =>
                {
                    ComFunc.ForcedDeleteFolder(deleteFolder);
                });
            }
        }
    }
}
