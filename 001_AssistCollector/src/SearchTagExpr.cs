/*
 * Evaluates one operator node of a parsed tag expression in two ways, both by recursing into its
 * operands down to SearchTagItem leaves. IsMatch tests a single file, and GetACFileList builds the
 * list of matching files from the operands' lists. Any operator other than "&", "|" or "!" passes
 * its left operand through unchanged, which is how a "()" node works.
 */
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

        /// <summary>
        /// One-operand form for "!" and "()". exprRight stays null here, and only the "&amp;" and
        /// "|" cases read it.
        /// </summary>
        public SearchTagExpr(ISearchTagExpr exprLeft, string oper, string expr)
        {
            this.exprLeft = exprLeft;
            this.oper = oper;
            this.expr = expr;
        }

        public bool IsMatch(ACFile acFile)
        {
            switch (oper)
            {
                case "&":
                    // && and || short-circuit, so the right operand is not evaluated once the left
                    // one decides the result.
                    return exprLeft.IsMatch(acFile) && exprRight.IsMatch(acFile);
                case "|":
                    return exprLeft.IsMatch(acFile) || exprRight.IsMatch(acFile);
                case "!":
                    return !exprLeft.IsMatch(acFile);
                default:
                    return exprLeft.IsMatch(acFile);
            }
        }

        /// <summary>
        /// "&amp;" keeps the files of both sides, "|" the files of either side, and "!" the
        /// registered files that are not in the operand's list.
        /// </summary>
        public ACFileList GetACFileList()
        {
            ACFileList left = exprLeft.GetACFileList();
            ACFileList result;
            switch (oper)
            {
                case "&":
                    ACFileList right = exprRight.GetACFileList();
                    result = new ACFileList();
                    // The result keeps the left list's order: left A,B,C and right B,D give B.
                    result.AddRange(left.FindAll((acFile) => right.IsExist(acFile)));
                    return result;
                case "|":
                    // The left operand's list itself is extended and returned; no new list is
                    // made.
                    left.AddRange(exprRight.GetACFileList());
                    return left;
                case "!":
                    result = new ACFileList();
                    // The complement is taken over the manager's file id list, and null entries in
                    // that list are skipped.
                    foreach (ACFile acFile in ResMgr.ACFileMgr.FileIdList)
                    {
                        if (acFile != null && !left.IsExist(acFile))
                        {
                            result.Add(acFile);
                        }
                    }
                    return result;
                default:
                    return left;
            }
        }

        public override string ToString()
        {
            return expr;
        }
    }
}
