/*
 * Models one catalogued file: its id, name, size, type code and a status word of bit flags, with
 * its location either stored as an absolute path or built from a parent folder node. Its metadata
 * lives behind the attached ACFileMgr, which `Initial` and the Get/Write wrappers call, so that
 * manager must be set first. Derived types override the protected hooks (`gleanExInfo`,
 * `analyzeImage`, `setArcExInfo`) and the virtual capability members, while the public wrappers
 * catch and log exceptions and set status bits. ACFileExInfo keeps tags as one CRLF-joined string
 * of quoted entries and caches the split list, and setting either form resets the other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using System.Drawing;
using System.Runtime.Serialization;

namespace AssistCollector
{
    /// <summary>
    /// Only the DataMember fields are serialized, so a deserialized file has no path, folder or
    /// manager until `ConnectFolderNode` or `Move` and a manager assignment. DataContractSerializer
    /// does not run constructors, so `ExIdx` starts at 0 rather than -1.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ACFileDVD))]
    [KnownType(typeof(ACFileGif))]
    [KnownType(typeof(ACFileImg))]
    [KnownType(typeof(ACFileSArc))]
    [KnownType(typeof(ACFileSusie))]
    [KnownType(typeof(ACFileSwf))]
    [KnownType(typeof(ACFileVideo))]
    [KnownType(typeof(ACFileZip))]
    [KnownType(typeof(ACFileEtc))]
    [KnownType(typeof(ACFileComp))]
    public class ACFile : IComparable<ACFile>
    {
        [DataMember]
        private int id;
        [DataMember]
        private string name;
        [DataMember]
        private long size;
        private String fullPath;
        [DataMember]
        private byte type;
        /// <summary>
        /// Status bit flags. This class sets 0x01 after `Initial`, 0x02 once CRC32 is stored, 0x08
        /// after extended info is rewritten, and 0x02000000 when gleaning throws.
        /// </summary>
        [DataMember]
        private uint stat;
        private ACFolderNode parentFolder;

        public int Id
        {
            get { return this.id; }
            set
            {
                // Negative values are rejected here, so the -1 the constructors assign cannot be
                // restored through this setter.
                if (0 > value)
                    throw new ArgumentOutOfRangeException();
                this.id = value;
            }
        }
        public String Name { get { return this.name; } set { this.name = value; } }
        public long Size { get { return this.size; } set { this.size = value; } }
        public String FullPath
        {
            get
            {
                // One static lock is shared by every ACFile and guards path, folder and status
                // changes.
                lock (ACFile.lockObj)
                {
                    // A stored path wins. While connected to a folder it is null and the path is
                    // rebuilt on each call from the folder's path plus a separator and the name.
                    // With neither set, a plain Exception is thrown.
                    if (this.fullPath != null)
                        return this.fullPath;
                    else if (this.ParentFolder != null)
                    {
                        StringBuilder path = new StringBuilder();
                        this.ParentFolder.ConcatFullPath(path);
                        path.Append(Path.DirectorySeparatorChar + this.name);
                        return path.ToString();
                    }
                    else
                        throw new Exception();
                }
            }
        }
        public byte Type { get { return this.type; } }
        public ACFolderNode ParentFolder { get { return this.parentFolder; } }
        public ACFileMgr acFileMgr { get; set; }
        public int ExIdx { get; set; }
        private static Object lockObj = new Object();

        /// <summary>
        /// Sentinels: -1 for id, size and ExIdx, and 0xFF for type.
        /// </summary>
        public ACFile()
        {
            this.id = -1;
            this.name = null;
            this.size = -1;
            this.fullPath = null;
            this.type = 0xFF;
            this.stat = 0;
            this.parentFolder = null;
            this.acFileMgr = null;
            this.ExIdx = -1;
        }
        public ACFile(String fullPath, long size, byte type)
        {
            this.id = -1;
            this.name = Path.GetFileName(fullPath);
            this.size = size;
            this.fullPath = fullPath;
            this.type = type;
            this.stat = 0;
            this.parentFolder = null;
            this.acFileMgr = null;
            this.ExIdx = -1;
        }

        /// <summary>
        /// Orders by id through subtraction, so ids 3 and 7 give -4.
        /// </summary>
        public int CompareTo(ACFile other)
        {
            return this.id - other.id;
        }
        /// <summary>
        /// True only when every bit of chkProc is set in stat. With stat 0x03, a check of 0x02
        /// gives true and 0x0A gives false; 0 always gives true.
        /// </summary>
        public bool IsDone(uint chkProc) { return (chkProc == (chkProc & this.stat)); }
        public void InitialState()
        {
            this.ExIdx = -1;
            // Keeps the low 16 status bits and clears the rest, so 0x02000001 becomes 0x00000001.
            this.stat &= 0xFFFFu;
        }
        public void SetState(uint state)
        {
            lock (ACFile.lockObj)
            {
                this.stat |= state;
            }
        }
        public void UnsetState(uint state)
        {
            lock (ACFile.lockObj)
            {
                this.stat &= ~state;
            }
        }
        /// <summary>
        /// Builds common and extended info from one of three sources, hands both to the manager,
        /// then marks bit 0x01. With a null arg the file must exist on disk. Any other argument
        /// type raises ArgumentException.
        /// </summary>
        public void Initial(object arg)
        {
            if (this.acFileMgr == null)
                throw new InvalidOperationException();

            var exInfo = this.acFileMgr.ExInfoFactory.Create(this);
            var comInfo = this.acFileMgr.ComInfoFactory.Create(this);
            if (arg == null)
            {
                var fInfo = new FileInfo(this.FullPath);
                if (!fInfo.Exists)
                    throw new FileNotFoundException(this.FullPath);
                // On this path the CRC32 is left as the factory created it.
                comInfo.CreationDate = fInfo.CreationTime;
                comInfo.RegistrationDate = DateTime.Now;
            }
            else if (arg is OldAssistCollector.OldACFileInfo)
            {
                var info = (OldAssistCollector.OldACFileInfo)arg;
                comInfo.Crc32 = info.crc32;
                comInfo.CreationDate = info.createDate;
                comInfo.RegistrationDate = info.regDate;
                if (info.tags != null)
                {
                    exInfo.Tags = info.tags;
                    // Reading TagLines splits the tags just assigned, and writing it back sorts
                    // and re-quotes them into normalized form.
                    exInfo.TagLines = exInfo.TagLines;
                }
            }
            else if (arg is ACFileInfo)
            {
                var info = (ACFileInfo)arg;
                comInfo.Crc32 = info.Crc32;
                comInfo.CreationDate = info.CreateDate;
                comInfo.RegistrationDate = info.RegDate;
                if (info.TagLines != null)
                {
                    exInfo.TagLines = info.TagLines;
                }
            }
            else
                throw new ArgumentException();

            this.acFileMgr.InitACFileInfo(this, comInfo, exInfo);
            this.SetState(0x01u);
        }
        public void ConnectFolderNode(ACFolderNode folderNode)
        {
            lock (ACFile.lockObj)
            {
                // Clearing the stored path makes FullPath derive from the folder from now on.
                this.parentFolder = folderNode;
                this.fullPath = null;
            }
        }
        public void DisconnectFolderNode()
        {
            lock (ACFile.lockObj)
            {
                // Snapshots the derived path before dropping the folder, because in the other
                // order FullPath would throw. The getter takes the same lock again, which Monitor
                // allows on the same thread.
                this.fullPath = this.FullPath;
                this.parentFolder = null;
            }
        }
        public void Move(String folderPath)
        {
            // Only files not attached to a folder can move.
            if (this.ParentFolder != null)
                throw new InvalidOperationException();
            lock (ACFile.lockObj)
            {
                // Joins with a literal backslash, so "D:\x" and "a.zip" give "D:\x\a.zip".
                this.fullPath = folderPath + @"\" + this.name;
            }
        }
        public ACFileComInfo GetComInfo()
        {
            if (this.acFileMgr == null)
                throw new InvalidOperationException();
            return this.acFileMgr.ReadComInfo(this);
        }
        public void WriteComInfo(ACFileComInfo comInfo)
        {
            if (this.acFileMgr == null)
                throw new InvalidOperationException();
            this.acFileMgr.WriteComInfo(this.id, comInfo);
        }
        public ACFileExInfo GetExInfo()
        {
            if (this.acFileMgr == null)
                throw new InvalidOperationException();
            return this.acFileMgr.ReadExInfo(this);
        }
        public void RewriteExInfo(ACFileExInfo exInfo)
        {
            if (this.acFileMgr == null)
                throw new InvalidOperationException();
            this.acFileMgr.ReWriteExInfo(this, exInfo);
        }
        public SimilarInfo GetSimiInfo()
        {
            if (this.acFileMgr == null)
                throw new InvalidOperationException();
            var simiInfo = this.acFileMgr.ReadSimiInfo(this.id);
            return simiInfo;
        }
        public void WriteSimiInfo(SimilarInfo simiInfo)
        {
            if (this.acFileMgr == null)
                throw new InvalidOperationException();
            this.acFileMgr.WriteSimiInfo(this.id, simiInfo);
        }
        public bool Exists()
        {
            var fi = new FileInfo(this.FullPath);
            if (fi.Exists)
            {
                // On a DVD-drive path, a file counts as present only when its length and creation
                // time match the stored size and common info. A different disc holding the same
                // path therefore fails the check.
                if (ResMgr.DVDDriveMgr.IsDVDDrivePath(fi.FullName))
                {
                    if (fi.Length == this.Size)
                    {
                        var info = this.GetComInfo();
                        if (fi.CreationTime == info.CreationDate)
                            return true;
                    }
                }
                else
                {
                    return true;
                }
            }
            return false;
        }
        public long GetCrc32()
        {
            // long.MaxValue means no CRC32 is available, and it is returned when the file is
            // missing or the archiver yields that value.
            long crc32 = long.MaxValue;
            if (this.IsDone(0x02u))
            {
                // Bit 0x02 means a CRC32 was already stored, so it is read back instead of
                // recomputed.
                var comInfo = this.GetComInfo();
                crc32 = comInfo.Crc32;
            }
            else
            {
                if (this.Exists())
                {
                    crc32 = SharpZipWrapper.Archiver.GetCrc32(this.FullPath);
                    if (crc32 != long.MaxValue)
                    {
                        var change = new FileChangeDesc();
                        change.Crc32 = crc32;
                        // Records the new CRC32 through the manager and sets 0x02 so later calls
                        // take the stored path. This line uses acFileMgr without the null check
                        // the wrappers make.
                        this.acFileMgr.ACFileChange(this, change);
                        this.SetState(0x02u);
                    }
                }
            }
            return crc32;
        }
        public virtual IPreview CreatePreview(IPreview oldPreview)
        {
            // Returning null signals that the existing icon preview can be kept.
            if (oldPreview is IconPanel)
                return null;
            return new IconPanel();
        }
        public virtual bool IsArchived
        {
            get { return false; }
        }
        public virtual bool CanTileDisplay
        {
            get { return false; }
        }

        public bool GleanExInfo()
        {
            if (!this.Exists())
                return false;
            try
            {
                var exInfo = this.GetExInfo();
                if (this.GleanExInfo(exInfo))
                {
                    this.RewriteExInfo(exInfo);
                    this.SetState(0x08u);
                    return true;
                }
            }
            catch (Exception ex)
            {
                // 本ファイルをオープンすることができない
                this.SetState(0x02000000u);
                ResMgr.ACLog.WriteException(ex, String.Format(ResMgr.Msgs.M0006F, this.FullPath));
            }
            return false;
        }
        /// <summary>
        /// Runs the hook on a caller-held object without writing it back or changing state, and
        /// returns false on a missing file or on error.
        /// </summary>
        public bool GleanExInfo(ACFileExInfo exInfo)
        {
            if (!this.Exists())
                return false;
            try
            {
                return this.gleanExInfo(exInfo);
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, String.Format(ResMgr.Msgs.M0006F, this.FullPath));
                return false;
            }
        }
        /// <summary>
        /// The base returns false, so a file type without an override never rewrites its extended
        /// info.
        /// </summary>
        protected virtual bool gleanExInfo(ACFileExInfo exInfo)
        {
            return false;
        }

        /// <summary>
        /// Returns null when analysis fails or, through the base hook, when the type does not
        /// analyze images.
        /// </summary>
        public SimilarInfo AnalyzeImage()
        {
            try
            {
                var simiInfo = this.analyzeImage();
                return simiInfo;
            }
            catch (Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, String.Format(ResMgr.Msgs.M00098, this.FullPath));
                return null;
            }
        }
        protected virtual SimilarInfo analyzeImage()
        {
            return null;
        }

        public virtual bool CanSimilarCheck()
        {
            return false;
        }

        public void SetArcExInfo(int fileCount)
        {
            // The base IsArchived is false, so this throws unless a derived type reports itself as
            // archived.
            if (!this.IsArchived)
                throw new InvalidOperationException();
            var exInfo = this.GetExInfo();
            this.setArcExInfo(exInfo, fileCount);
            this.RewriteExInfo(exInfo);
            this.SetState(0x08u);
        }
        protected virtual void setArcExInfo(ACFileExInfo exInfo, int fileCount)
        {
        }

        /// <summary>
        /// The base exposes no items: it returns false with empty strings.
        /// </summary>
        public virtual bool GetExInfoItem(ACFileExInfo exInfo, int index, out string itemName, out string itemValue)
        {
            itemName = "";
            itemValue = "";
            return false;
        }

        public virtual bool CanBulkFetchingOfImage()
        {
            return false;
        }
        public virtual BulkFetchingCmdProc GetBulkFetchingCmdProc(DateTime fromTime, DateTime toTime, int getInterval, int width, int height, Color color)
        {
            // Null matches the base CanBulkFetchingOfImage returning false.
            return null;
        }

        public override string ToString()
        {
            return "Id=" + this.id + ", Name=" + this.name;
        }
    }

    [DataContract]
    class ACFileEtc : ACFile
    {
        /// <summary>
        /// Fallback file kind with type code 0x00.
        /// </summary>
        public ACFileEtc(String fullPath, long size) : base(fullPath, size, 0x00)
        {
        }
    }

    /// <summary>
    /// Base extended info. Its format-specific properties return "-----" or int.MinValue and ignore
    /// assignment, and its byte form is empty, so only the tags carry data at this level.
    /// </summary>
    public class ACFileExInfo : MappingFile.IByteConvertible
    {
        public byte Type { get; set; }
        public byte Version { get; set; }
        private String tags;
        public String Tags
        {
            get
            {
                return this.tags;
            }
            set
            {
                this.tags = value;
                // Invalidates the cached split so TagLines re-parses the new string.
                this.tagLines = null;
            }
        }
        private List<String> tagLines;

        public virtual bool CanAnimate
        {
            get { return false; }
            set { }
        }
        public virtual String PixelCount
        {
            get { return "-----"; }
            set { }
        }
        public virtual String FileCount
        {
            get { return "-----"; }
            set { }
        }
        public virtual String Duration
        {
            get { return "-----"; }
            set { }
        }
        public virtual String Bitrate
        {
            get { return "-----"; }
            set { }
        }
        public virtual String AudioInfo
        {
            get { return "-----"; }
            set { }
        }
        public virtual String VideoInfo
        {
            get { return "-----"; }
            set { }
        }
        public virtual String FormatName
        {
            get { return "-----"; }
            set { }
        }
        public virtual String Password
        {
            get { return "-----"; }
            set { }
        }
        public virtual int Volume
        {
            get { return int.MinValue; }
            set { }
        }

        public ACFileExInfo()
        {
            this.Type = 0x00;
            this.Version = 0x00;
            this.Tags = "";
        }

        public virtual byte[] GetByteData()
        {
            return new byte[] { };
        }

        public virtual void LoadByteData(byte[] buffer)
        {
        }

        /// <summary>
        /// Joins the unquoted tag lines, so tags "a" and "b" with ", " give "a, b".
        /// </summary>
        public String GetTagString(String delimiter)
        {
            return String.Join(delimiter, this.TagLines);
        }
        public String[] TagLines
        {
            get
            {
                if (this.tagLines == null)
                {
                    this.tagLines = new List<string>();
                    if (this.tags != null && "" != this.tags)
                    {
                        // Splits on a CRLF only when an even number of quotes follows it to the
                        // end, so CRLFs inside a quoted tag stay in that tag. For example, "a"
                        // CRLF "b" (each quoted) gives two entries.
                        var regexp = new System.Text.RegularExpressions.Regex("\\r\\n(?=(([^\"]*\"){2})*[^\"]*$)", System.Text.RegularExpressions.RegexOptions.ExplicitCapture);
                        this.tagLines.AddRange(regexp.Split(this.tags));
                        for (int i = 0; i < this.tagLines.Count; i++)
                        {
                            // Removes every leading and trailing quote character.
                            this.tagLines[i] = this.tagLines[i].Trim(new char[] { '"' });
                        }
                    }
                }
                // Returns a copy so callers cannot alter the cache.
                return this.tagLines.ToArray();
            }
            set
            {
                if (value == null)
                {
                    this.tags = "";
                    this.tagLines = new List<string>();
                    return;
                }
                // Sorts the caller's array in place. Empty tags are skipped, and tags not starting
                // with a quote get wrapped, so ["b","a"] becomes "a" CRLF "b", each quoted.
                Array.Sort(value);
                var str = new StringBuilder();
                String delimiter = "";
                foreach (var tag in value)
                {
                    if (0 < tag.Length)
                    {
                        if ('"' != tag[0])
                            str.Append(delimiter + "\"" + tag + "\"");
                        else
                            str.Append(delimiter + tag);
                        delimiter = "\r\n";
                    }
                }
                this.tags = str.ToString();
                // Resetting the cache makes the next read re-split the string and strip quotes.
                this.tagLines = null;
            }
        }

        public void AddTagLines(String[] tagLines)
        {
            // A tag equal to an existing one ignoring case replaces it, taking the new casing;
            // otherwise it is appended. Existing ["Cat"] plus ["cat","dog"] gives ["cat","dog"],
            // and a repeated input tag matches its earlier copy and adds nothing.
            var tags = new List<String>(this.TagLines);
            foreach (var tag in tagLines)
            {
                var rewrite = false;
                for (int i = 0; i < tags.Count; i++)
                {
                    if (String.Compare(tags[i], tag, true) == 0)
                    {
                        rewrite = true;
                        tags[i] = tag;
                        break;
                    }
                }
                if (!rewrite)
                    tags.Add(tag);
            }
            this.TagLines = tags.ToArray();
        }

        public void DelTagLines(String[] tagLines)
        {
            // Removes only the first case-insensitive match for each given tag and ignores tags
            // that are absent. The setter then sorts and re-quotes what remains.
            var tags = new List<String>(this.TagLines);
            foreach (var tag in tagLines)
            {
                for (int i = 0; i < tags.Count; i++)
                {
                    if (String.Compare(tags[i], tag, true) == 0)
                    {
                        tags.RemoveAt(i);
                        break;
                    }
                }
            }
            this.TagLines = tags.ToArray();
        }
    }
}
