using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

namespace AssistCollector
{
    /// <summary>
    /// Search condition on file name, extension, size, dates and tags. Every part whose sign is
    /// FilterSign.no (FilterTagSign.no), or whose text is empty, is left out; the file matches
    /// when it meets all the other parts. FilterSign.gt means "at least" and lt "at most"; dates
    /// compare by day. The file name matches when it contains the text, and the extension when it
    /// is one of the ';'-separated extensions, both ignoring case. The tags are lines separated by
    /// "\r\n": with FilterTagSign.or the file must hold one of them, with and all of them, and
    /// with exp the text is a tag expression for SearchTagExprAnalyzer.
    /// </summary>
    [DataContract]
    public class ACFileFilterCond : IACFileCond
    {
        [DataMember]
        private string file;
        [DataMember]
        private string ext;
        [DataMember]
        private long size;
        [DataMember]
        private FilterSign sizeSign;
        [DataMember]
        private DateTime createDate;
        [DataMember]
        private FilterSign createDateSign;
        [DataMember]
        private DateTime regDate;
        [DataMember]
        private FilterSign regDateSign;
        [DataMember]
        private string tags;
        [DataMember]
        private FilterTagSign tagsSign;

        public string[] TagLines
        {
            get
            {
                if (tags == null) return new string[0];
                return tags.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        public FilterTagSign TagsSign
        {
            get { return tagsSign; }
            set { tagsSign = value; }
        }

        public string File { get { return file; } }
        public string Ext { get { return ext; } }
        public long Size { get { return size; } }
        public FilterSign SizeSign { get { return sizeSign; } }
        public DateTime CreateDate { get { return createDate; } }
        public FilterSign CreateDateSign { get { return createDateSign; } }
        public DateTime RegDate { get { return regDate; } }
        public FilterSign RegDateSign { get { return regDateSign; } }

        public ACFileFilterCond()
        {
        }

        public ACFileFilterCond(ACFileFilterCond org)
        {
            this.file = org.file;
            this.ext = org.ext;
            this.size = org.size;
            this.sizeSign = org.sizeSign;
            this.createDate = org.createDate;
            this.createDateSign = org.createDateSign;
            this.regDate = org.regDate;
            this.regDateSign = org.regDateSign;
            this.tags = org.tags;
            this.tagsSign = org.tagsSign;
        }

        public ACFileFilterCond(string file, string ext, long size, FilterSign sizeSign,
                                DateTime createDate, FilterSign createDateSign,
                                DateTime regDate, FilterSign regDateSign,
                                string tags, FilterTagSign tagsSign)
        {
            this.file = file;
            this.ext = ext;
            this.size = size;
            this.sizeSign = sizeSign;
            this.createDate = createDate;
            this.createDateSign = createDateSign;
            this.regDate = regDate;
            this.regDateSign = regDateSign;
            this.tags = tags;
            this.tagsSign = tagsSign;
        }

        /// <summary>
        /// Files that match the tag expression (used when TagsSign is FilterTagSign.exp). A
        /// wrong expression throws the exception of SearchTagExprAnalyzer.
        /// </summary>
        public List<ACFile> GetSearchTagExprResult()
        {
            return new List<ACFile>(SearchTagExprAnalyzer.Analyze(tags).GetACFileList());
        }

        public bool IsMatching(ACFile acFile)
        {
            if (!string.IsNullOrEmpty(file)
                && 0 > acFile.Name.IndexOf(file, StringComparison.CurrentCultureIgnoreCase))
            {
                return false;
            }
            if (!string.IsNullOrEmpty(ext) && !isMatchingExt(Path.GetExtension(acFile.Name)))
            {
                return false;
            }
            if (!isMatching(acFile.Size.CompareTo(size), sizeSign))
            {
                return false;
            }
            if (FilterSign.no != createDateSign || FilterSign.no != regDateSign)
            {
                ACFileComInfo comInfo = acFile.GetComInfo();
                if (!isMatching(comInfo.CreationDate.Date.CompareTo(createDate.Date), createDateSign)
                    || !isMatching(comInfo.RegistrationDate.Date.CompareTo(regDate.Date), regDateSign))
                {
                    return false;
                }
            }
            string[] tagLines = TagLines;
            if (FilterTagSign.no == tagsSign || 0 == tagLines.Length)
            {
                return true;
            }
            if (FilterTagSign.exp == tagsSign)
            {
                return SearchTagExprAnalyzer.Analyze(tags).IsMatch(acFile);
            }
            string[] fileTags = acFile.GetExInfo().TagLines;
            Predicate<string> isHeld = (tag) => Array.Exists(fileTags, (fileTag) => 0 == string.Compare(fileTag, tag, true));
            if (FilterTagSign.or == tagsSign)
            {
                return Array.Exists(tagLines, isHeld);
            }
            return Array.TrueForAll(tagLines, isHeld);
        }

        /// <summary>
        /// compare is the sign of the file's value compared with the condition's value.
        /// </summary>
        private static bool isMatching(int compare, FilterSign sign)
        {
            switch (sign)
            {
                case FilterSign.eq:
                    return 0 == compare;
                case FilterSign.gt:
                    return 0 <= compare;
                case FilterSign.lt:
                    return 0 >= compare;
                default:
                    return true;
            }
        }

        /// <summary>
        /// The extensions may be written with or without their dot.
        /// </summary>
        private bool isMatchingExt(string fileExt)
        {
            foreach (string condExt in ext.Split(';'))
            {
                if (0 == string.Compare(condExt.Trim().TrimStart('.'), fileExt.TrimStart('.'), true))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
