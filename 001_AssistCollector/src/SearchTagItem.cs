using System;

namespace AssistCollector
{
    /// <summary>
    /// A single tag of a tag search expression, built by SearchTagExprAnalyzer.
    /// </summary>
    public class SearchTagItem : ISearchTagExpr
    {
        private string expr;

        public SearchTagItem(string expr)
        {
            this.expr = expr;
        }

        /// <summary>
        /// True when the file holds the tag; tags compare ignoring case.
        /// </summary>
        public bool IsMatch(ACFile acFile)
        {
            return Array.Exists(acFile.GetExInfo().TagLines, (tag) => 0 == string.Compare(tag, expr, true));
        }

        /// <summary>
        /// The registered files that hold the tag, from the tag index of ResMgr.ACFileMgr.
        /// </summary>
        public ACFileList GetACFileList()
        {
            ACFileList acFileList = new ACFileList();
            TagFiles tagFiles = ResMgr.ACFileMgr.GetRawTagList(expr);
            if (tagFiles != null)
            {
                foreach (int id in tagFiles.FileIdArray)
                {
                    ACFile acFile = ResMgr.ACFileMgr.GetFile(id);
                    if (acFile != null)
                    {
                        acFileList.Add(acFile);
                    }
                }
            }
            return acFileList;
        }

        public override string ToString()
        {
            return expr;
        }
    }
}
