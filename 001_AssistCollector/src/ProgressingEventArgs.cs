/*
 * Carries progress notifications from command processing to listeners through the
 * ProgressingNotify delegate. A notification is a status-only marker, a message with MaxValue left
 * at 0, or a counted step with a maximum, a current value and a message. Each constructor fills
 * only the fields its kind needs and leaves the rest at their defaults.
 */
using System;

namespace AssistCollector
{
    /// <summary>
    /// 進捗状態
    /// </summary>
    public enum ProgressStatus
    {
        Progressing,
        Completed,
    }

    /// <summary>
    /// 進捗通知イベント
    /// </summary>
    public delegate void ProgressingNotify(object sender, ProgressingEventArgs e);

    /// <summary>
    /// 進捗通知の引数。MaxValue が 0 の通知は進捗率ではなく、結果などのメッセージを伝える
    /// </summary>
    public class ProgressingEventArgs : EventArgs
    {
        private ProgressStatus status;
        private object sender;
        private string message;
        private int maxValue;
        private int value;

        public ProgressStatus Status { get { return status; } }
        public string Message { get { return message; } }
        public int MaxValue { get { return maxValue; } }
        public int Value { get { return value; } }

        public ProgressingEventArgs(ProgressStatus status)
        {
            this.status = status;
        }

        /// <summary>
        /// Status is set to Progressing, so a message notification is not read as completion, and
        /// MaxValue and Value stay 0.
        /// </summary>
        public ProgressingEventArgs(object sender, string message)
        {
            this.status = ProgressStatus.Progressing;
            this.sender = sender;
            this.message = message;
        }

        public ProgressingEventArgs(int maxValue, int value, string message)
        {
            this.status = ProgressStatus.Progressing;
            this.maxValue = maxValue;
            this.value = value;
            this.message = message;
        }
    }
}
