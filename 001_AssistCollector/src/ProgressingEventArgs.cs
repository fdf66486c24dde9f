using System;

namespace AssistCollector
{
    /// <summary>
    /// 進捗状態
    /// </summary>
    public enum ProgressStatus
    {
        Completed,
    }

    /// <summary>
    /// 進捗通知イベント
    /// </summary>
    public delegate void ProgressingNotify(object sender, ProgressingEventArgs e);

    /// <summary>
    /// 進捗通知の引数
    /// </summary>
    public class ProgressingEventArgs : EventArgs
    {
        private ProgressStatus status;
        private object sender;
        private string message;
        private int maxValue;
        private int value;

        public ProgressingEventArgs(ProgressStatus status)
        {
            this.status = status;
        }

        public ProgressingEventArgs(object sender, string message)
        {
            this.sender = sender;
            this.message = message;
        }

        public ProgressingEventArgs(int maxValue, int value, string message)
        {
            this.maxValue = maxValue;
            this.value = value;
            this.message = message;
        }
    }
}
