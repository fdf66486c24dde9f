/*
 * Holds an image's tags and pixel-count string and converts them to and from a byte array. The
 * array holds a type byte and a version byte, then the two fields, each as a 4-byte length
 * followed by its UTF-16 bytes. LoadByteData reads only version 0 of the BasicImage type and
 * throws InvalidDataException for anything else.
 */
#region Using Directives

using System;
using System.IO;

#endregion

namespace AssistCollector
{
	/// <summary>
	/// 画像に関する情報を保持し処理するクラスです。
	/// </summary>
	public class ImgExInfo : ACFileExInfo
	{
		#region 定数
		public const byte CurrentVersion = 0;
		#endregion

		#region プロパティ

		public override string PixelCount { get; set; }
		#endregion

		#region コンストラクタ

		public ImgExInfo()
			: base()
		{
			Type = ACFileTypes.BasicImage;
			Version = CurrentVersion;

			Tags = "";
			PixelCount = "";
		}
		#endregion

		public override byte[] GetByteData()
		{
			byte[] tagAreaBufferDat = System.Text.Encoding.Unicode.GetBytes(Tags);
			byte[] tagAreaBufferLen = BitConverter.GetBytes(tagAreaBufferDat.Length);
			byte[] pixelCountAreaBufferDat = System.Text.Encoding.Unicode.GetBytes(PixelCount);
			byte[] pixelCountAreaBufferLen = BitConverter.GetBytes(pixelCountAreaBufferDat.Length);

			// With empty tags and "640x480" (7 characters, 14 bytes), the buffer is 2 + 4 + 0 + 4
			// + 14 = 24 bytes.
			byte[] buffer = new byte[2
									+ tagAreaBufferLen.Length + tagAreaBufferDat.Length
									+ pixelCountAreaBufferLen.Length + pixelCountAreaBufferDat.Length];
			buffer[0] = Type;
			buffer[1] = Version;

			int dataIndex = 2;
			tagAreaBufferLen.CopyTo(buffer, dataIndex);
			dataIndex += tagAreaBufferLen.Length;
			tagAreaBufferDat.CopyTo(buffer, dataIndex);
			dataIndex += tagAreaBufferDat.Length;
			pixelCountAreaBufferLen.CopyTo(buffer, dataIndex);
			dataIndex += pixelCountAreaBufferLen.Length;
			pixelCountAreaBufferDat.CopyTo(buffer, dataIndex);
			dataIndex += pixelCountAreaBufferDat.Length;

			return buffer;
		}

		public override void LoadByteData(byte[] buffer)
		{
			Type = buffer[0];
			Version = buffer[1];
			// Type and Version are stored before either check, so a rejected buffer still
			// overwrites them.
			if (Type != ACFileTypes.BasicImage)
			{
				throw new InvalidDataException("Type=0x" + Type.ToString("x"));
			}
			if (Version == 0)
			{
				int dataIndex = 2;
				// Prefixes count bytes, not characters, so dataIndex advances by the length
				// exactly as read.
				int tagAreaLen = BitConverter.ToInt32(buffer, dataIndex);
				dataIndex += sizeof(Int32);
				Tags = System.Text.Encoding.Unicode.GetString(buffer, dataIndex, tagAreaLen);
				dataIndex += tagAreaLen;
				int pixelCountAreaLen = BitConverter.ToInt32(buffer, dataIndex);
				dataIndex += sizeof(Int32);
				PixelCount = System.Text.Encoding.Unicode.GetString(buffer, dataIndex, pixelCountAreaLen);
				dataIndex += pixelCountAreaLen;
			}
			else
			{
				throw new InvalidDataException("Version=0x" + Version.ToString("x"));
			}
		}
	}
}
