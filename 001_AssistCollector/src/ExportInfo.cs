/*
 * Holds CSV export and import settings (column switches, output paths, character encoding name)
 * and converts between a file record and one CSV line. ACFileToCSVData always writes the path
 * first, then each enabled column in a fixed order: size, creation date, registration date, CRC32,
 * thumbnail, and tags last. Each value is wrapped in double quotes, and thumbnails are copied into
 * ThumbFolderPath under names built from the line number. CSVDataToACFile walks the columns in the
 * same order, guided by the same switches, so a line only reads back correctly with the switches
 * that wrote it. Blank values fall back to file-system data or defaults.
 */
using System;
using System.Text;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Globalization;
using ACCom;
using static AssistCollector.ResMgr;
using ACThumbCom;

namespace AssistCollector
{
    [Serializable]
    public class ExportInfo
    {
        /// <summary>
        /// Encoding names offered for CVSCharCode; the constructor selects utf-8.
        /// </summary>
        public const string CharCode_Utf8 = "utf-8";
        public const string CharCode_SifhtJis = "shift_jis";
        public const string CharCode_EucJp = "euc-jp";

        public bool IsExportMode { get; set; }
        public bool ChkFormatPath { get; set; }
        public bool ChkFormatSize { get; set; }
        public bool ChkFormatCreate { get; set; }
        public bool ChkFormatReg { get; set; }
        public bool ChkFormatCRC32 { get; set; }
        public bool ChkFormatThumb { get; set; }
        public bool ChkFormatTags { get; set; }
        public string CSVFilePath { get; set; }
        public string CSVThumbFolderPath { get; set; }
        public string CVSCharCode { get; set; }

        /// <summary>
        /// Example: CSVThumbFolderPath "out" gives "out\Thumbnail"; this getter does not create the
        /// folder.
        /// </summary>
        public string ThumbFolderPath
        {
            get
            {
                return Path.Combine(this.CSVThumbFolderPath, "Thumbnail");
            }
        }

        public ExportInfo()
        {
            // Every column is enabled by default, the paths start empty and the encoding is utf-8.
            this.IsExportMode = true;
            this.ChkFormatPath = true;
            this.ChkFormatSize = true;
            this.ChkFormatCreate = true;
            this.ChkFormatReg = true;
            this.ChkFormatCRC32 = true;
            this.ChkFormatThumb = true;
            this.ChkFormatTags = true;
            this.CSVFilePath = "";
            this.CSVThumbFolderPath = "";
            this.CVSCharCode = ExportInfo.CharCode_Utf8;
        }

        /// <summary>
        /// lineNum only names the copied thumbnail, so distinct lines get distinct image files.
        /// </summary>
        public string ACFileToCSVData(ACFile acFile, int lineNum)
        {
            ACFileComInfo comInfo = acFile.GetComInfo();
            ACFileExInfo exInfo = acFile.GetExInfo();

            StringBuilder sb = new StringBuilder("\"" + acFile.FullPath + "\"");
            if (this.ChkFormatSize)
            {
                sb.Append(",\"" + acFile.Size.ToString() + "\"");
            }
            if (this.ChkFormatCreate)
            {
                // A 14-digit local timestamp, the same format CSVDataToACFile parses back.
                sb.Append(",\"" + comInfo.CreationDate.ToString("yyyyMMddHHmmss") + "\"");
            }
            if (this.ChkFormatReg)
            {
                sb.Append(",\"" + comInfo.RegistrationDate.ToString("yyyyMMddHHmmss") + "\"");
            }
            if (this.ChkFormatCRC32)
            {
                sb.Append(",\"" + comInfo.Crc32.ToString() + "\"");
            }
            if (this.ChkFormatThumb)
            {
                // Stays empty when there is no thumbnail, so the column is still written and the
                // tag columns keep their position.
                string thumbPath = "";
                if (ResMgr.ACThumbMgr.ExistThumbFile(acFile, 0))
                {
                    string thumbtFilePath = ResMgr.ACThumbMgr.GetThumbFilePath(acFile, 0);
                    if (File.Exists(thumbtFilePath))
                    {
                        // サムネイルのファイルを別フォルダへコピー
                        try
                        {
                            // The using block releases the source image file once the copy is
                            // saved.
                            using (Bitmap bmp = new Bitmap(thumbtFilePath))
                            {
                                ImageFormat imgFmt;
                                string fileName = lineNum.ToString("00000000");
                                if (Equals(bmp.RawFormat, System.Drawing.Imaging.ImageFormat.Gif))
                                {
                                    imgFmt = ImageFormat.Gif;
                                    fileName += ".gif";
                                }
                                else
                                {
                                    imgFmt = ImageFormat.Jpeg;
                                    fileName += ".jpeg";
                                }
                                thumbPath = Path.Combine(this.ThumbFolderPath, fileName);
                                bmp.Save(thumbPath, imgFmt);
                            }
                        }
                        catch (Exception exc)
                        {
                            // A failed copy is logged and gives an empty thumbnail column instead
                            // of aborting the line.
                            ACLog.WriteException(exc, Msgs.M00026);
                            thumbPath = "";
                        }
                    }
                }
                sb.Append(",\"" + thumbPath + "\"");
            }
            if (this.ChkFormatTags)
            {
                // Each tag line becomes its own column, so the column count varies and tags must
                // come last.
                for (int tgLoop = 0; tgLoop < exInfo.TagLines.Length; tgLoop++)
                {
                    sb.Append(",\"" + exInfo.TagLines[tgLoop] + "\"");
                }
            }

            return sb.ToString();

        }

        public bool CSVDataToACFile(string CSVdata, out ACFileInfo acFileInfo, out string msg)
        {
            acFileInfo = new ACFileInfo();

            try
            {
                // Splits only on commas followed by an even number of quote characters up to the
                // end, i.e. commas outside quoted values, e.g. "a,b","1" splits into two fields.
                Regex r = new Regex(",(?=(([^\"]*\"){2})*[^\"]*$)", RegexOptions.ExplicitCapture);
                string[] splitData = r.Split(CSVdata);
                int index = 0;
                FileInfo fi = null;

                // 出力値はDQUのみで囲む（Excelや本アプリにて値にダブルクォーテーションを含む場合の影響回避のため）
                for (int loop = 0; loop < splitData.Length; loop++)
                {
                    // Removes one enclosing pair of quotes, and only when the field both starts
                    // and ends with one.
                    if (1 < splitData[loop].Length && '"' == splitData[loop][0] && '"' == splitData[loop][splitData[loop].Length - 1])
                    {
                        splitData[loop] = splitData[loop].Substring(1, (splitData[loop].Length - 2));
                    }
                }

                // ファイルパス
                if (0 == splitData.Length || (0 < splitData.Length && 0 == splitData[0].Length))
                {
                    msg = string.Format(Msgs.M0301B, Msgs.M03013);
                    return false;
                }
                acFileInfo.FullPath = splitData[index];
                index++;

                // サイズ
                long length = -1;
                // length stays -1 when the column is disabled or blank, which triggers the
                // fallback to the real file's size.
                if (this.ChkFormatSize)
                {
                    if (index < splitData.Length && 0 < splitData[index].Length && !long.TryParse(splitData[index], out length))
                    {
                        msg = string.Format(Msgs.M0301B, Msgs.M03014);
                        return false;
                    }
                    index++;
                }
                if (-1 == length)
                {
                    // fi is created at most once and reused for the creation-date fallback; a
                    // fallback fails if the file does not exist.
                    if (null == fi)
                    {
                        fi = new FileInfo(acFileInfo.FullPath);
                        if (!fi.Exists)
                        {
                            msg = string.Format(Msgs.M0301B, string.Format(Msgs.M0301C, acFileInfo.FullPath));
                            return false;
                        }
                    }
                    length = fi.Length;
                }
                acFileInfo.Size = length;

                // 作成日時
                DateTime crtDate = DateTime.MinValue;
                if (this.ChkFormatCreate)
                {
                    if (index < splitData.Length && 0 < splitData[index].Length && !DateTime.TryParseExact(splitData[index], "yyyyMMddHHmmss", null, System.Globalization.DateTimeStyles.NoCurrentDateDefault, out crtDate))
                    {
                        msg = string.Format(Msgs.M0301B, Msgs.M03015);
                        return false;
                    }
                    index++;
                }
                if (DateTime.MinValue == crtDate)
                {
                    if (null == fi)
                    {
                        fi = new FileInfo(acFileInfo.FullPath);
                        if (!fi.Exists)
                        {
                            msg = string.Format(Msgs.M0301B, string.Format(Msgs.M0301C, acFileInfo.FullPath));
                            return false;
                        }
                    }
                    crtDate = fi.CreationTime;
                }
                acFileInfo.CreateDate = crtDate;

                // 登録日時
                DateTime regDate = DateTime.MinValue;
                if (this.ChkFormatReg)
                {
                    if (index < splitData.Length && 0 < splitData[index].Length && !DateTime.TryParseExact(splitData[index], "yyyyMMddHHmmss", null, System.Globalization.DateTimeStyles.NoCurrentDateDefault, out regDate))
                    {
                        msg = string.Format(Msgs.M0301B, Msgs.M03016);
                        return false;
                    }
                    index++;
                }
                // Unlike size and creation date, a missing registration date needs no file; the
                // current time is used.
                if (DateTime.MinValue == regDate)
                {
                    regDate = DateTime.Now;
                }
                acFileInfo.RegDate = regDate;

                // CRC32チェックサム
                long crc32 = long.MaxValue;
                if (this.ChkFormatCRC32)
                {
                    if (index < splitData.Length && 0 < splitData[index].Length && !long.TryParse(splitData[index], out crc32))
                    {
                        msg = string.Format(Msgs.M0301B, Msgs.M03017);
                        return false;
                    }
                    index++;
                }
                acFileInfo.Crc32 = crc32;

                // サムネイル
                acFileInfo.ThumbnailName = "";
                if (this.ChkFormatThumb)
                {
                    // A non-empty thumbnail path must point to an existing file; a blank one
                    // leaves ThumbnailName empty.
                    if (index < splitData.Length && 0 < splitData[index].Length)
                    {
                        if (!File.Exists(splitData[index]))
                        {
                            msg = string.Format(Msgs.M0301B, string.Format(Msgs.M0301D, splitData[index]));
                            return false;
                        }
                        acFileInfo.ThumbnailName = splitData[index];
                    }
                    // The index advances even for a blank column, so the tag columns are still
                    // found.
                    index++;
                }

                // タグ
                acFileInfo.TagLines = new string[0];
                if (this.ChkFormatTags)
                {
                    List<string> tgList = new List<string>();
                    // All remaining columns are tags; blank ones are skipped, and with none left
                    // TagLines stays an empty array.
                    while (index < splitData.Length)
                    {
                        if (0 < splitData[index].Length)
                        {
                            tgList.Add(splitData[index]);
                        }
                        index++;
                    }
                    if (0 < tgList.Count)
                    {
                        acFileInfo.TagLines = tgList.ToArray();
                    }
                }

                msg = Msgs.M0301A;
                return true;
            }
            catch (Exception exc)
            {
                // Any other exception, e.g. from an invalid path given to FileInfo, is logged and
                // returned as the failure message.
                ACLog.WriteException(exc, Msgs.M00026);
                msg = string.Format(Msgs.M0301B, exc.Message);
                return false;
            }
        }

    }
}
