/*
 * Represents a still-image file (JPEG, PNG, BMP, TIFF) as an ACFile of type BasicImage.
 * IsSupported decides by extension. gleanExInfo decodes the file as a Bitmap and stores its size
 * in an ImgExInfo, and GetExInfoItem exposes that value as item 0. analyzeImage builds a
 * SimilarInfo from the decoded bitmap. CreatePreview lets an existing plain ImagePanel be reused.
 */
#region Using Directives

using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.Serialization;
using System.Windows.Forms;

#endregion

namespace AssistCollector
{
	/// <summary>
	/// 画像ファイルを扱うクラスです。
	/// </summary>
	/// <remarks>
	/// 画像の詳細情報は ImgExInfo に保持します。
	/// </remarks>
	[DataContract]
	public class ACFileImg : ACFile
	{
		#region 静的メソッド

		/// <summary>
		/// 指定された拡張子のファイルのサポート可否を判定して返します。
		/// </summary>
		/// <param name="lowerExtension">拡張子（小文字）</param>
		/// <returns>サポートされていれば true。されていなければ false。</returns>
		public static bool IsSupported(string fullPath, string lowerExtension)
		{
			// The comparison is exact, so the extension must be lowercase and include its leading
			// dot; ".JPG" or "jpg" returns false.
			if (".jpeg" == lowerExtension || ".jpg" == lowerExtension)
			{
				return true;
			}
			else if (".png" == lowerExtension)
			{
				return true;
			}
			else if (".bmp" == lowerExtension)
			{
				return true;
			}
			else if (".tiff" == lowerExtension || ".tif" == lowerExtension)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		#endregion

		#region コンストラクタ

		public ACFileImg(string fullPath, long size)
			: base(fullPath, size, ACFileTypes.BasicImage)
		{
		}

		#endregion

		#region 基本操作メソッド

		/// <summary>
		/// Returns null when the old preview is already an ImagePanel (not a derived SusiePanel),
		/// so it can be reused; otherwise a new ImagePanel.
		/// </summary>
		public override IPreview CreatePreview(IPreview oldPreview)
		{
			if (oldPreview != null && oldPreview.GetType() == typeof(ImagePanel))
			{
				return null;
			}
			return new ImagePanel();
		}

        public override bool CanTileDisplay
        {
            get { return true; }
        }

		protected override bool gleanExInfo(ACFileExInfo exInfo)
		{
			// The cast throws InvalidCastException for any other ACFileExInfo subtype, so callers
			// must pass an ImgExInfo.
			ImgExInfo imgExInfo = (ImgExInfo)exInfo;
			using (Bitmap bmp = new Bitmap(FullPath))
			{
                // Stored as text, so a 640 by 480 image gives "640x480".
                imgExInfo.PixelCount = bmp.Width + "x" + bmp.Height;
			}

			return true;
		}

        protected override SimilarInfo analyzeImage()
        {
			SimilarInfo si = new SimilarInfo();

			using (Bitmap bmp = new Bitmap(FullPath))
			{
				si.ImgData.Analyze(bmp);
			}
			return si;
        }

        public override bool CanSimilarCheck()
        {
            return true;
        }

        /// <summary>
        /// Only index 0 has an item; any other index returns false with both outputs left empty.
        /// </summary>
        public override bool GetExInfoItem(ACFileExInfo exInfo, int index, out string itemName, out string itemValue)
        {
            itemName = "";
            itemValue = "";
            ImgExInfo imgExInfo = (ImgExInfo)exInfo;
            if (index == 0)
            {
                itemName = ResMgr.Msgs.M00532;
                itemValue = imgExInfo.PixelCount;
                return true;
            }
            return false;
        }
        #endregion
    }
}
