/*
 * Holds DVD metadata (tags, pixel count, duration, bitrate, audio and video info, and a volume
 * number) and converts it to and from a byte array. GetByteData writes a type byte and a version
 * byte, then seven length-prefixed UTF-16 fields in a fixed order. LoadByteData reads them back in
 * the same order. It accepts version 1, the current layout, and version 0, which lacks the volume
 * field and is raised to the current version in memory. Any other type or version raises
 * InvalidDataException.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace AssistCollector
{
	/// <summary>
	/// DVDに関する情報を保持し処理するクラスです。
	/// </summary>
	public class DVDExInfo : ACFileExInfo
	{
		#region 定数
		/// <summary>
		/// Raising this needs a matching branch in LoadByteData, which recognizes only 1 and 0.
		/// </summary>
		public const byte CurrentVersion = 1;
		#endregion

		#region プロパティ

		public override string PixelCount { get; set; }
		public override string Duration { get; set; }
		public override string Bitrate { get; set; }
		public override string AudioInfo { get; set; }
		public override string VideoInfo { get; set; }
		public override int Volume { get; set; }

		#endregion

		#region コンストラクタ

		public DVDExInfo()
			: base()
		{
			Type = ACFileTypes.DVDVideo;
			Version = CurrentVersion;

			Tags = "";
			PixelCount = "";
			Duration = "";
			Bitrate = "";
			AudioInfo = "";
			VideoInfo = "";
			// Int32.MinValue marks an unset volume, and a version 0 record loads with the same
			// value.
			Volume = Int32.MinValue;
		}
		#endregion

		public override byte[] GetByteData()
		{
			byte[] tagAreaBufferDat = Encoding.Unicode.GetBytes(Tags);
			// Each prefix is a 4-byte Int32 in machine byte order that counts bytes, not
			// characters: "ab" in UTF-16 is 4 bytes, so its prefix is 4.
			byte[] tagAreaBufferLen = BitConverter.GetBytes(tagAreaBufferDat.Length);

            byte[] pixelCountAreaBufferDat = Encoding.Unicode.GetBytes(PixelCount);
            byte[] pixelCountAreaBufferLen = BitConverter.GetBytes(pixelCountAreaBufferDat.Length);

            byte[] durationAreaBufferDat = Encoding.Unicode.GetBytes(Duration);
            byte[] durationAreaBufferLen = BitConverter.GetBytes(durationAreaBufferDat.Length);

            byte[] bitrateAreaBufferDat = Encoding.Unicode.GetBytes(Bitrate);
            byte[] bitrateAreaBufferLen = BitConverter.GetBytes(bitrateAreaBufferDat.Length);

            byte[] audioInfoAreaBufferDat = Encoding.Unicode.GetBytes(AudioInfo);
            byte[] audioInfoAreaBufferLen = BitConverter.GetBytes(audioInfoAreaBufferDat.Length);

            byte[] videInfoAreaBufferDat = Encoding.Unicode.GetBytes(VideoInfo);
            byte[] videInfoAreaBufferLen = BitConverter.GetBytes(videInfoAreaBufferDat.Length);

            // Volume is stored as decimal text, not raw Int32 bytes. The default Int32.MinValue
            // becomes "-2147483648", which is 11 characters and therefore 22 bytes.
            byte[] volumeAreaBufferDat = Encoding.Unicode.GetBytes(Volume.ToString());
            byte[] volumeAreaBufferLen = BitConverter.GetBytes(volumeAreaBufferDat.Length);

			// The size is 2 header bytes plus, for each of the seven fields, 4 prefix bytes and
			// its data. With all strings empty and the default volume this is 2 + 6*4 + 4 + 22 =
			// 52.
			byte[] buffer = new byte[2
									+ tagAreaBufferLen.Length + tagAreaBufferDat.Length
                                    + pixelCountAreaBufferLen.Length + pixelCountAreaBufferDat.Length
									+ durationAreaBufferLen.Length + durationAreaBufferDat.Length
									+ bitrateAreaBufferLen.Length + bitrateAreaBufferDat.Length
									+ audioInfoAreaBufferLen.Length + audioInfoAreaBufferDat.Length
									+ videInfoAreaBufferLen.Length + videInfoAreaBufferDat.Length
                                    + volumeAreaBufferLen.Length + volumeAreaBufferDat.Length];
			// These two header bytes let LoadByteData reject a record of another file type or an
			// unknown layout before it reads any fields.
			buffer[0] = Type;
			buffer[1] = Version;

            int offs = 2;
			tagAreaBufferLen.CopyTo(buffer, offs);
			offs += tagAreaBufferLen.Length;
			tagAreaBufferDat.CopyTo(buffer, offs);
			offs += tagAreaBufferDat.Length;

            pixelCountAreaBufferLen.CopyTo(buffer, offs);
            offs += pixelCountAreaBufferLen.Length;
            pixelCountAreaBufferDat.CopyTo(buffer, offs);
            offs += pixelCountAreaBufferDat.Length;

            durationAreaBufferLen.CopyTo(buffer, offs);
            offs += durationAreaBufferLen.Length;
            durationAreaBufferDat.CopyTo(buffer, offs);
            offs += durationAreaBufferDat.Length;

            bitrateAreaBufferLen.CopyTo(buffer, offs);
            offs += bitrateAreaBufferLen.Length;
            bitrateAreaBufferDat.CopyTo(buffer, offs);
            offs += bitrateAreaBufferDat.Length;

            audioInfoAreaBufferLen.CopyTo(buffer, offs);
            offs += audioInfoAreaBufferLen.Length;
            audioInfoAreaBufferDat.CopyTo(buffer, offs);
            offs += audioInfoAreaBufferDat.Length;

            videInfoAreaBufferLen.CopyTo(buffer, offs);
            offs += videInfoAreaBufferLen.Length;
            videInfoAreaBufferDat.CopyTo(buffer, offs);
            offs += videInfoAreaBufferDat.Length;

            volumeAreaBufferLen.CopyTo(buffer, offs);
            offs += volumeAreaBufferLen.Length;
            // Nothing reads offs after the last field, so it is not advanced here.
            volumeAreaBufferDat.CopyTo(buffer, offs);

			return buffer;
        }

		public override void LoadByteData(byte[] buffer)
		{
			Type = buffer[0];
			Version = buffer[1];
			// Both header bytes are stored into the properties before this check, so a rejected
			// buffer still overwrites Type and Version.
			if (Type != ACFileTypes.DVDVideo)
			{
				throw new InvalidDataException("Type=0x" + Type.ToString("x"));
			}
			if (Version == 1)
			{
				int offs = 2;
				// Each length is used as read. If the buffer is truncated or a length runs past
				// its end, ToInt32 or GetString throws instead of returning partial data.
				int len = BitConverter.ToInt32(buffer, offs);
				offs += sizeof(Int32);
				Tags = Encoding.Unicode.GetString(buffer, offs, len);
				offs += len;

				int len2 = BitConverter.ToInt32(buffer, offs);
				offs += sizeof(Int32);
                PixelCount = Encoding.Unicode.GetString(buffer, offs, len2);
                offs += len2;

                int len3 = BitConverter.ToInt32(buffer, offs);
                offs += sizeof(Int32);
                Duration = Encoding.Unicode.GetString(buffer, offs, len3);
                offs += len3;

                int len4 = BitConverter.ToInt32(buffer, offs);
                offs += sizeof(Int32);
                Bitrate = Encoding.Unicode.GetString(buffer, offs, len4);
                offs += len4;

                int len5 = BitConverter.ToInt32(buffer, offs);
                offs += sizeof(Int32);
				AudioInfo = Encoding.Unicode.GetString(buffer, offs, len5);
                offs += len5;

                int len6 = BitConverter.ToInt32(buffer, offs);
                offs += sizeof(Int32);
                VideoInfo = Encoding.Unicode.GetString(buffer, offs, len6);
                offs += len6;

                int len7 = BitConverter.ToInt32(buffer, offs);
                offs += sizeof(Int32);
                // The decimal text written by GetByteData is parsed back here, and text that is
                // not a valid Int32 raises FormatException.
                Volume = Convert.ToInt32(Encoding.Unicode.GetString(buffer, offs, len7));
                offs += len7;
			}
			else if (Version == 0)
			{
				int offs = 2;
				int len = BitConverter.ToInt32(buffer, offs);
				offs += sizeof(Int32);
				Tags = Encoding.Unicode.GetString(buffer, offs, len);
				offs += len;

				int len2 = BitConverter.ToInt32(buffer, offs);
				offs += sizeof(Int32);
                PixelCount = Encoding.Unicode.GetString(buffer, offs, len2);
                offs += len2;

                int len3 = BitConverter.ToInt32(buffer, offs);
                offs += sizeof(Int32);
                Duration = Encoding.Unicode.GetString(buffer, offs, len3);
                offs += len3;

                int len4 = BitConverter.ToInt32(buffer, offs);
                offs += sizeof(Int32);
                Bitrate = Encoding.Unicode.GetString(buffer, offs, len4);
                offs += len4;

                int len5 = BitConverter.ToInt32(buffer, offs);
                offs += sizeof(Int32);
				AudioInfo = Encoding.Unicode.GetString(buffer, offs, len5);
                offs += len5;

                int len6 = BitConverter.ToInt32(buffer, offs);
                offs += sizeof(Int32);
                VideoInfo = Encoding.Unicode.GetString(buffer, offs, len6);
                offs += len6;

				// Version 0 records carry no volume field, so the volume gets the unset marker.
				Volume = int.MinValue;
				// After this upgrade, a later GetByteData call writes the version 1 layout, which
				// includes the volume field.
				Version = CurrentVersion;
			}
			else
			{
				throw new InvalidDataException("Version=0x" + Version.ToString("x"));
			}
		}
    }
}
