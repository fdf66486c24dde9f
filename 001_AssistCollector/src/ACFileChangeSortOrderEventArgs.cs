/*
 * Wraps sort-request arguments in a change notification that has no file and the SortOrder action,
 * so it can be passed wherever ACFileChangeEventArgs is expected.
 */
namespace AssistCollector {
    /// <summary>
    /// 項目ソート通知の引数
    /// </summary>
    public class ACFileChangeSortOrderEventArgs : ACFileChangeEventArgs {

        ACNeedSortEventArgs sortArgs;
        public ACNeedSortEventArgs SortArgs { get { return sortArgs; } }


        public ACFileChangeSortOrderEventArgs(ACNeedSortEventArgs sortArgs) : base(null, ACAction.SortOrder) {
            this.sortArgs = sortArgs;
        }
    }
}
