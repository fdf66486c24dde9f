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

        public bool IsMatch(ACFile acFile)
        {
            throw new NotImplementedException();
        }

        public ACFileList GetACFileList()
        {
            throw new NotImplementedException();
        }

        public override string ToString()
        {
            return expr;
        }
    }
}
