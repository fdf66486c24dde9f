/*
 * Analyzes one registered image file and records its similarity data. _exec returns true on every
 * path, so Stat is Success unless an exception escapes, and the real outcome is reported through
 * Result, NotFound and NoProc. Files that cannot be similarity-checked, or already carry flag 16
 * or flag 16777216, are skipped with NoProc, and a missing original sets NotFound. Otherwise a
 * non-null analysis is registered, written back and marked with 16.
 */
namespace AssistCollector
{
    //===========================================================================
    //　指定した登録済み画像の解析コマンド
    public class AnalyzeImageCmd : Cmd
    {
        ACFile acFile;

        public bool Result { get; set; }

        public bool NotFound { get; set; }

        public bool NoProc { get; set; }

        public AnalyzeImageCmd(ACFile acFile)
        {
            this.acFile = acFile;
        }

        protected override bool _exec(out Cmd undoCmd)
        {
            undoCmd = null;

            //　扱えないファイルか否か
            if (acFile.CanSimilarCheck() == false)
            {
                NoProc = true;
                Result = true;
                return (true);
            }

            //　解析済み
            if (acFile.IsDone(16u) == true)
            {
                NoProc = true;
                Result = true;
                return (true);
            }

            //　解析対象外
            if (acFile.IsDone(16777216u) == true)
            {
                NoProc = true;
                Result = true;
                return (true);
            }

            //　オリジナルがないため実行しない
            if (acFile.Exists() == false)
            {
                // Result is true here too, so callers must check NotFound before treating the file
                // as analyzed.
                NotFound = true;
                Result = true;
                return (true);
            }

            SimilarInfo similarInfo = acFile.AnalyzeImage();
            if (similarInfo != null)
            {
                // Registers the data in the shared list under the file's Id, then persists it to
                // the file and sets the flag checked above.
                ResMgr.SimilarInfoList.Regist(acFile.Id, similarInfo);
                acFile.WriteSimiInfo(similarInfo);
                acFile.SetState(16u);
                Result = true;
            }
            else
            {
                // Result stays false and the file gets flag 16777216, so the third check above
                // skips it with NoProc on a later run.
                acFile.SetState(16777216u);
            }

            return (true);
        }
    }
}
