/*
 * Carries one thumbnail-change notification as event data whose values are fixed at construction
 * and exposed through read-only properties. Every constructor takes the action kind and error
 * flag, then one payload: a thumbnail bitmap, a file array, or a file array with either extended
 * file information or similarity information. Fields that the chosen constructor does not take
 * keep their default null, so a handler should check Action before reading a payload property.
 */
using System;

namespace AssistCollector
{
    /// <summary>サムネイル変更通知用引数</summary>
    public class ACThumbChangeEventArgs : System.EventArgs
    {
        /// <summary>
        /// Assigned only in the constructors and never changed afterwards, so an instance can be
        /// passed to several handlers without its contents shifting.
        /// </summary>
        private ACThumbAction action;
        private bool isError;
        private IThumbBmp thumbBmp;
        private ACFile[] acFileArray;
        private ACFileExInfo exInfo;
        private SimilarInfo similarInfo;

        /// <summary>種別</summary>
        public ACThumbAction Action { get { return action; } }
        /// <summary>エラー状態</summary>
        public bool IsError { get { return isError; } }
        /// <summary>サムネイルビットマップ</summary>
        public IThumbBmp ThumbBmp { get { return thumbBmp; } }
        /// <summary>ファイルリスト</summary>
        public ACFile[] ACFileArray { get { return acFileArray; } }
        /// <summary>ファイル拡張情報</summary>
        public ACFileExInfo ExInfo { get { return exInfo; } }
        /// <summary>類似情報</summary>
        public SimilarInfo SimilarInfo { get { return similarInfo; } }

        /// <summary>
        /// ACFileArray, ExInfo and SimilarInfo remain null for notifications built here.
        /// </summary>
        public ACThumbChangeEventArgs(ACThumbAction action, bool isError, IThumbBmp thumbBmp)
        {
            this.action = action;
            this.isError = isError;
            this.thumbBmp = thumbBmp;
        }
        /// <summary>
        /// ThumbBmp, ExInfo and SimilarInfo remain null for notifications built here.
        /// </summary>
        public ACThumbChangeEventArgs(ACThumbAction action, bool isError, ACFile[] acFileArray)
        {
            this.action = action;
            this.isError = isError;
            this.acFileArray = acFileArray;
        }
        /// <summary>ファイル拡張情報を取得時用</summary>
        /// <param name="action">種別</param>
        /// <param name="acFileArray">ファイルアレイ</param>
        /// <param name="exInfo">ファイル拡張情報</param>
        public ACThumbChangeEventArgs(ACThumbAction action, bool isError,
                                        ACFile[] acFileArray, ACFileExInfo exInfo)
        {
            this.action = action;
            this.isError = isError;
            this.acFileArray = acFileArray;
            // ThumbBmp and SimilarInfo remain null.
            this.exInfo = exInfo;
        }
        /// <summary>類似情報通知用</summary>
        /// <param name="action">種別</param>
        /// <param name="similarInfo">類似情報</param>
        public ACThumbChangeEventArgs(ACThumbAction action, bool isError,
                                        ACFile[] acFileArray, SimilarInfo similarInfo)
        {
            this.action = action;
            this.isError = isError;
            this.acFileArray = acFileArray;
            // ThumbBmp and ExInfo remain null.
            this.similarInfo = similarInfo;
        }
    }
}
