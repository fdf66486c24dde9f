/*
 * Parses a tag search string into a tree of expression nodes by recursive splitting. It scans
 * right to left for the last & or | outside quotes and parentheses and splits there, so operators
 * group to the left with no precedence: "a | b & c" becomes (a|b)&c. Only when there is no such
 * operator does it handle a leading !, a parenthesized group, a quoted term or a plain term.
 */
using System;
using System.Text;

namespace AssistCollector {
	public class SearchTagExprAnalyzer {		
		/// <summary>
		/// 文字列式を解析してSearchTagExprを構築する(Factoryのようなもの)
		/// </summary>
		public static ISearchTagExpr Analyze(string expr) {

			StringBuilder item = new StringBuilder();
			bool strMode = false;
			int parenthesesLevel = 0;

			//まずは2項演算子解析
			for (int index = expr.Length - 1; 0 <= index; index--) {
				char ch = expr[index];
				// Scanning backward, ')' opens a level and '(' closes it; everything inside is
				// kept verbatim, operators included.
				if (0 < parenthesesLevel) {
					if (ch == '(') {
						parenthesesLevel--;
					}
					else if (ch == ')') {
						parenthesesLevel++;
					}
					item.Insert(0, ch);
				}
				else if (strMode) {
					if (ch == '"') {
						strMode = false;
					}
					item.Insert(0, ch);
				}
				else {
					// Whitespace outside quotes and parentheses is dropped.
					if (ch == ' ' || ch == '\n' || ch == '\r' || ch == '\t') {
					}
					else if (ch == '"') {
						item.Insert(0, ch);
						strMode = true;
					}
					else if (ch == ')') {
						item.Insert(0, ch);
						parenthesesLevel++;
					}
					else if (ch == '&' || ch == '|') {
						// An operator with nothing to its right, or at the very start, is a syntax
						// error.
						if (item.Length == 0 || index == 0) {
							throw new Exception(string.Format(ResMgr.Msgs.M00094, expr));
						}
						var oper = new string(ch, 1);
						var exprLeft = Analyze(expr.Substring(0, index));
						var exprRight = Analyze(item.ToString());
						return new SearchTagExpr(exprLeft, exprRight, oper, expr);
					}
					else {
						item.Insert(0, ch);
					}
				}
			}

			expr = item.ToString();

			//括弧以後
			if (0 < expr.Length && expr[0] == '!') {
				var oper = "!";
				var exprLeft = Analyze(expr.Substring(1));
				return new SearchTagExpr(exprLeft, oper, expr);
			}
			else if (0 < expr.Length && expr[0] == '(') {
				// A group needs at least one character between the parentheses, so "()" is
				// rejected.
				if (3 > expr.Length || ')' != expr[expr.Length - 1]) {
					throw new Exception(string.Format(ResMgr.Msgs.M00094, expr));
				}
				var oper = "()";
				var exprLeft = Analyze(expr.Substring(1, expr.Length - 2));
				return new SearchTagExpr(exprLeft, oper, expr);
			}
			else if (0 < expr.Length && expr[0] == '"') {
				if (3 > expr.Length || '"' != expr[expr.Length - 1]) {
					throw new Exception(string.Format(ResMgr.Msgs.M00094, expr));
				}
				// The quotes are stripped, and the inner text becomes the term.
				expr = expr.Substring(1, expr.Length - 2);
			}
			else {
				// Unquoted terms may not contain !, ( or ).
				for (int index = 0; index < expr.Length; index++) {
					var ch = expr[index];
					if (ch == '!' || ch == '(' || ch == ')') {
						throw new Exception(string.Format(ResMgr.Msgs.M00094, expr));
					}
				}
			}
			return new SearchTagItem(expr);
		}
	}
}
