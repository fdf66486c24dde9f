using System;
using System.Collections.Generic;

namespace AssistCollector
{
    /// <summary>
    /// Search condition on file name, extension, size, dates and tags.
    /// </summary>
    public class ACFileFilterCond : IACFileCond
    {
        private string file;
        private string ext;
        private long size;
        private FilterSign sizeSign;
        private DateTime createDate;
        private FilterSign createDateSign;
        private DateTime regDate;
        private FilterSign regDateSign;
        private string tags;
        private FilterTagSign tagsSign;

        public string[] TagLines
        {
            get { throw new NotImplementedException(); }
        }

        public FilterTagSign TagsSign
        {
            get { return tagsSign; }
            set { tagsSign = value; }
        }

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
        /// Files that match the tag expression (used when TagsSign is FilterTagSign.exp).
        /// </summary>
        public List<ACFile> GetSearchTagExprResult()
        {
            throw new NotImplementedException();
        }

        public bool IsMatching(ACFile acFile)
        {
            throw new NotImplementedException();
        }
    }
}
