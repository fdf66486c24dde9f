/*
 * Loads an image by asking a converter for a bitmap file on disk, remembering that file's path and
 * returning an in-memory copy; disposing the image later deletes each remembered file.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using WeifenLuo.WinFormsUI.Docking;
using System.IO;
using AssistCollector.Properties;

namespace AssistCollector
{
    public class SusiePanel : ImagePanel
    {
        protected override Bitmap innerLoad(ACFile acFile)
        {
            ACCom.SaveException e;
            string bmpfile = ResMgr.SpiThumbCreatorProc.GetBitmapFile(acFile, out e);
            if (bmpfile == null || !File.Exists(bmpfile))
            {
                // 指定したファイルを開けませんでした。
                throw new Exception(string.Format(ResMgr.Msgs.M00073, acFile.FullPath));
            }
            // Recorded only after the existence check, so a failed load leaves nothing for
            // imageDispose to delete.
            tempPathList.Add(bmpfile);
            // A 32-bit copy, as in ImagePanel.innerLoad.
            using (Bitmap bmp = new Bitmap(bmpfile))
            {
                // Copying inside the using block lets the source bitmap release its file lock, so
                // the file can be deleted later.
                return new Bitmap(bmp);
            }
        }

        protected override void imageDispose()
        {
            while (tempPathList.Count > 0)
            {
                if (File.Exists(tempPathList[0]))
                {
                    File.Delete(tempPathList[0]);
                }
                tempPathList.RemoveAt(0);
            }
        }

        private List<String> tempPathList = new List<string>();
    }
}
