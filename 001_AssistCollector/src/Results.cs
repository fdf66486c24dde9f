namespace AssistCollector
{
    /// <summary>
    /// ファイル登録コマンドの結果フラグ。R00000001 登録、R00000002 同一内容ファイルあり、
    /// R00000004 類似画像あり、R00000008 移動として処理、R00000010 登録済みでスキップ、R10000000 失敗
    /// </summary>
    public static class Results
    {
        public const uint R00000001 = 0x00000001;
        public const uint R00000002 = 0x00000002;
        public const uint R00000004 = 0x00000004;
        public const uint R00000008 = 0x00000008;
        public const uint R00000010 = 0x00000010;
        public const uint R10000000 = 0x10000000;
    }
}
