/*
 * Turns a tag string into an extended-information record and reads it back. The record is a type
 * byte, a version byte, a 4-byte length, and then the tags in UTF-16. GetByteData writes this
 * layout, and LoadByteData reads it, rejecting any type other than 0 and any unknown version.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace AssistCollector
{
    public class EtcExInfo : ACFileExInfo
    {
        public const byte CurrentVersion = 0;
        /// <summary>
        /// 各種拡張情報格納用構造体
        /// </summary>
        public EtcExInfo()
            : base()
        {
            Type = 0;
            Version = CurrentVersion;// 現在のバージョン
            Tags = "";
        }

        public override byte[] GetByteData()
        {
            // タグはUNICODEで保存
            byte[] tags = System.Text.Encoding.Unicode.GetBytes(Tags);
            // The length counts bytes, not characters. For example, Tags "ab" gives 4 bytes, so
            // the record is 1+1+4+4 = 10 bytes.
            byte[] leng = BitConverter.GetBytes(tags.Length);
            // [タイプ][バージョン][長さ][データ]
            byte[] r = new byte[1 + 1 + leng.Length + tags.Length];
            r[0] = Type;// タイプ
            r[1] = Version;// バージョン
            int cur = 2;
            leng.CopyTo(r, cur); cur += leng.Length;// 長さ
            tags.CopyTo(r, cur); cur += tags.Length;// データ

            return r;
        }

        /// <summary>
        /// バイト列から拡張情報を読み出す
        /// </summary>
        /// <param name="buffer">拡張情報部の先頭から取り出したバイト列</param>
        /// <exception cref="System.IO.InvalidDataException" />
        public override void LoadByteData(byte[] buffer)
        {
            // Type and Version are set before they are checked, so a rejected buffer still leaves
            // both fields changed.
            Type = buffer[0];
            Version = buffer[1];
            // タイプチェック
            if (Type != 0)
            {
                // タイプが違うと例外エラー
                throw new System.IO.InvalidDataException("Type=0x" + Type.ToString("x"));
            }

            int cur;
            int size;
            // バージョンによってパラメータ解析
            switch (Version)
            {
                case CurrentVersion:
                    cur = 2;
                    // Offset 2 skips the type and version bytes. Exactly size bytes are then
                    // decoded, so any bytes after the tags are ignored, and a buffer shorter than
                    // 6+size throws.
                    size = BitConverter.ToInt32(buffer, cur); cur += 4;
                    Tags = System.Text.Encoding.Unicode.GetString(buffer, cur, size);// UNICODEで取り出す
                    break;
                default:
                    // versionが未知の場合
                    throw new System.IO.InvalidDataException("Version=0x" + Version.ToString("x"));
            }
        }
    }
}
