using System;

namespace AssistCollector
{
    /// <summary>
    /// An operator node of a tag search expression ("&amp;", "|", "!" or "()"), built by
    /// SearchTagExprAnalyzer.
    /// </summary>
    public class SearchTagExpr : ISearchTagExpr
    {
        private ISearchTagExpr exprLeft;
        private ISearchTagExpr exprRight;
        private string oper;
        private string expr;

        public SearchTagExpr(ISearchTagExpr exprLeft, ISearchTagExpr exprRight, string oper, string expr)
        {
            this.exprLeft = exprLeft;
            this.exprRight = exprRight;
            this.oper = oper;
            this.expr = expr;
        }

        public SearchTagExpr(ISearchTagExpr exprLeft, string oper, string expr)
        {
            this.exprLeft = exprLeft;
            this.oper = oper;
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
