/*
 * Plain data holder for per-file metadata; it has no logic, and every property stays at its
 * default (null for references) until set.
 */
using System;

namespace AssistCollector
{
    public class ACFileInfo
    {
        public ACFileInfo() { }

        public string FullPath { get; set; }

        public long Size { get; set; }

        /// <summary>
        /// A 64-bit type holds any unsigned 32-bit checksum value without going negative.
        /// </summary>
        public Int64 Crc32 { get; set; }

        public DateTime CreateDate { get; set; }

        public DateTime RegDate { get; set; }

        public string[] TagLines { get; set; }
        
        public string ThumbnailName { get; set; }
    }
}
