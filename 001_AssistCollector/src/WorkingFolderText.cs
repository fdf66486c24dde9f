using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace AssistCollector
{
    /// <summary>
    /// Keeps the working-folder path in a one-line marker file named ACInitialized, which sits
    /// either in the documents location or in the program's current folder, and asks the user for a
    /// folder when no usable marker exists.
    /// </summary>
    public class WorkingFolderText
    {
        /// <summary>
        /// When the chosen folder equals ResMgr.CurrentACFolderPath, the marker stores this
        /// relative token instead of the absolute path, and the token is turned back into
        /// ResMgr.CurrentACFolderPath when read.
        /// </summary>
        static string CurrentACFolderString = ".\\AssistCollector";
        /// <summary>
        /// Starts with a backslash because it is appended straight onto folder paths by string
        /// concatenation, not Path.Combine.
        /// </summary>
        static string FileName = "\\ACInitialized";

        /// <summary>
        /// Returns the folder named on the marker's first line and creates that folder if it is
        /// missing; every failure shows a message box and returns null, which GetACFolderPath
        /// treats as having no marker.
        /// </summary>
        static string ReadACFolderPath(string filePath)
        {
            string acFolderPath = null;
            try
            {
                using (FileStream fStream = File.Open(filePath, FileMode.Open))
                {
                    using (StreamReader sRead = new StreamReader(fStream))
                    {
                        acFolderPath = sRead.ReadLine();
                        // The third argument makes the match case-insensitive, so
                        // ".\assistcollector" is also accepted as the token.
                        if (String.Compare(acFolderPath, CurrentACFolderString, true) == 0)
                        {
                            acFolderPath = ResMgr.CurrentACFolderPath;
                        }
                        // Returning null here sends GetACFolderPath on to the folder dialog, so a
                        // stored Program Files location is never used.
                        if (ACCom.ComFunc.IsProgramFilesFolder(acFolderPath))     // Program Filesフォルダ内だったら
                        {
                            MessageBox.Show(
                                String.Format(ResMgr.Msgs.M00009, ACCom.ComFunc.PrgramFilesPath),
                                ResMgr.ACAplName,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error
                            );
                            return null;
                        }
                        if (!Directory.Exists(acFolderPath))    // フォルダが無かったら作成する
                        {
                            // Has its own try so that a failure to create the folder reports
                            // M00002 with that folder, not the outer M00000 message about the
                            // marker file.
                            try
                            {
                                Directory.CreateDirectory(acFolderPath);
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(
                                    String.Format(ResMgr.Msgs.M00002, acFolderPath) + "\n\n" + ex.Message,
                                    ex.Source,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error
                                );
                                return null;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    String.Format(ResMgr.Msgs.M00000, filePath) + "\n\n" + ex.Message,
                    ex.Source,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error
                );
                return null;
            }
            return acFolderPath;
        }

        /// <summary>
        /// Deletes both markers first so that only the one written here remains, creates the
        /// marker's parent folder, then writes either the token or the absolute path; IO exceptions
        /// are not caught and reach the caller.
        /// </summary>
        static bool WriteACFolderPath(string filePath, string acPath)
        {
            Delete();
            string folderPath = Path.GetDirectoryName(filePath);
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }
            using (FileStream fStream = File.Open(filePath, FileMode.Create))
            {
                using (StreamWriter sWriter = new StreamWriter(fStream))
                {
                    // Case-insensitive, so the token is written for any casing of the program's
                    // own folder path.
                    if (String.Compare(acPath, ResMgr.CurrentACFolderPath, true) == 0)
                    {
                        sWriter.WriteLine(CurrentACFolderString);
                    }
                    else
                    {
                        sWriter.WriteLine(acPath);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Chooses the documents marker over the program-folder marker, reads it, and if that
        /// yields nothing closes the startup window, sets ResMgr.Initial and shows WndSetFolder;
        /// returns null when the user does not confirm, otherwise a folder that exists.
        /// </summary>
        public static string GetACFolderPath(WndStartup wndStartup)
        {
            string acFolderPath = null;
            string textFilePath = null;

            // The documents location wins whenever its marker exists, even if a marker also sits
            // in the program folder.
            if (File.Exists(ResMgr.MyDocACFolderPath + FileName))
            {
                textFilePath = ResMgr.MyDocACFolderPath + FileName;
            }
            else
            {
                textFilePath = ResMgr.CurrentACFolderPath + FileName;
            }
            // When neither marker exists, acFolderPath stays null and the dialog below runs.
            if (File.Exists(textFilePath))
            {
                acFolderPath = ReadACFolderPath(textFilePath);
            }
            if (acFolderPath == null)
            {
                // The startup window is closed before the modal folder dialog is shown.
                wndStartup.Close();
                ResMgr.Initial = true;
                WndSetFolder wndSetFolder = new WndSetFolder();
                try
                {
                    wndSetFolder.FolderPath = ResMgr.MyDocACFolderPath;
                    // Choosing a folder below the program folder is allowed only when the program
                    // is not running from a Program Files folder.
                    wndSetFolder.EnableBelowFolder = !ACCom.ComFunc.IsProgramFilesFolder(ACCom.ComFunc.CurrentFolderPath);
                    wndSetFolder.ShowDialog();
                    if (wndSetFolder.Result == DialogResult.OK)
                    {
                        acFolderPath = wndSetFolder.FolderPath;
                        // The marker goes next to the program only when the user picks the
                        // program's own folder. For example, picking ResMgr.CurrentACFolderPath
                        // writes ".\AssistCollector" into CurrentACFolderPath\ACInitialized; any
                        // other choice writes the absolute path into the documents marker.
                        if (String.Compare(acFolderPath, ResMgr.CurrentACFolderPath) == 0)
                        {
                            textFilePath = ResMgr.CurrentACFolderPath + FileName;
                        }
                        else
                        {
                            textFilePath = ResMgr.MyDocACFolderPath + FileName;
                        }
                        if (!WriteACFolderPath(textFilePath, acFolderPath))
                        {
                            throw new IOException(
                                String.Format(ResMgr.Msgs.M00001, textFilePath)
                            );
                        }
                    }
                    else
                    {
                        // A cancel returns before any marker is written, so the dialog appears
                        // again on the next call.
                        return null;
                    }
                }
                finally 
                {
                    // Runs on the cancel return and on a thrown IOException as well, so the dialog
                    // is always disposed.
                    wndSetFolder.Dispose();
                }
            }
            // Unlike in ReadACFolderPath, a failure to create the folder here is not caught.
            if (!Directory.Exists(acFolderPath))
            {
                Directory.CreateDirectory(acFolderPath);
            }
            return acFolderPath;
        }

        /// <summary>
        /// Deletes the documents marker first and stops at the first failure, so the program-folder
        /// marker is left in place if the documents one cannot be removed; markers that are absent
        /// count as success.
        /// </summary>
        public static bool Delete()
        {
            if (!deleteFile(ResMgr.MyDocACFolderPath + FileName))
            {
                return false;
            }
            if (!deleteFile(ResMgr.CurrentACFolderPath + FileName))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true when the file is absent or was deleted, and false after showing M00005 when
        /// deletion throws.
        /// </summary>
        static bool deleteFile(string filePath)
        {
            if (File.Exists(filePath))
            {
                try
                {
                    File.Delete(filePath);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(
                        String.Format(ResMgr.Msgs.M00005, filePath) + "\n\n" + ex.Message,
                        ex.Source,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error
                    );
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// Represents a file whose images are read through the Susie plug-in handler held in
    /// ResMgr.SpiThumbCreatorProc.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ACFileSusie : ACFile
    {
        /// <summary>
        /// lowerExtension is ignored; support is decided only by asking the plug-in handler about
        /// the full path.
        /// </summary>
        public static bool IsSupported(string fullPath, string lowerExtension)       // ある拡張子だけ対象にしたかったらここに書く
        {
            return ResMgr.SpiThumbCreatorProc.IsSupportedSPI(fullPath);
        }

        public ACFileSusie(string fullPath, long size)
            : base(fullPath, size, ACFileTypes.Susie)      // Susie型
        {
        }

        // プレビューウィンドウを新規作成して返す。不要なときはNullを返す。
        public override IPreview CreatePreview(IPreview oldPreview)
        {
            if (oldPreview is SusiePanel)
            {
                return null; // 新規は不要 ⇒ 旧が再利用される
            }
            return new SusiePanel();
        }

        // プレビューファイルを一覧画面にタイル表示させることが出来るならTrueを返す。
        public override bool CanTileDisplay {
            get { return true; }
        }

        /// <summary>
        /// Has the plug-in handler render the file to a temporary bitmap, reads that bitmap's size
        /// into PixelCount as width "x" height (for example "640x480"), and then deletes the
        /// bitmap; the handler's out exception is not examined, and a null or missing bitmap path
        /// throws with M00073.
        /// </summary>
        protected override bool gleanExInfo(ACFileExInfo exInfo)
        {
            SusieExInfo susieExInfo = (SusieExInfo)exInfo;
            ACCom.SaveException ex;
            string BmpFilePath = ResMgr.SpiThumbCreatorProc.GetBitmapFile(this, out ex);
            if (BmpFilePath == null || !File.Exists(BmpFilePath))
            {
                throw new Exception(string.Format(ResMgr.Msgs.M00073, FullPath));
            }
            try
            {
                // The using block disposes the Bitmap, which releases its hold on the file before
                // the finally block deletes it.
                using (Bitmap bmp = new Bitmap(BmpFilePath))
                {
                    susieExInfo.PixelCount = bmp.Width + "x" + bmp.Height;
                }
                return true;
            }
            finally 
            {
                // Deletion errors are swallowed so that they cannot replace the method's result or
                // an exception from reading the bitmap.
                try
                {
                    File.Delete(BmpFilePath);
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Only index 0 gives an item, the pixel-size label M00532 with PixelCount; any other index
        /// returns false with both outputs left empty.
        /// </summary>
        public override bool GetExInfoItem(ACFileExInfo exInfo, int index, out string itemName, out string itemValue)
        {
            itemName = "";
            itemValue = "";

            SusieExInfo susieExInfo = (SusieExInfo)exInfo;
            switch (index)
            {
                case 0:
                    itemName = ResMgr.Msgs.M00532;
                    itemValue = susieExInfo.PixelCount;
                    return true;
            }
            return false;
        }
    }
}
