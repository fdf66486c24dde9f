/// <summary>
/// ステータスファイル(ACStat)制御
/// </summary>
using System;
using System.IO;

namespace AssistCollector
{
    /// <summary>
    /// Keeps a status file named ACStat inside a folder. Its first line is an enum name, written by
    /// SetStatas and parsed back by GetStatus.
    /// </summary>
    public class ACStatMgr
    {
        /// <summary>
        /// ステータスファイル 
        /// </summary>
        static string fileName = "\\ACStat";

        /// <summary>
        /// ACフォルダのフルパス  
        /// </summary>
        private string filePath;

        /// <summary>
        /// ステータスファイル開始処理
        /// </summary>
        /// <param name="folderPath">格納先のフォルダパス</param>
        /// <param name="initial">true:開始時</param>
        public ACStatMgr(String folderPath,bool initial)
        {
            // Plain concatenation, with no separator check: a folder of C:\data gives
            // C:\data\ACStat.
            filePath = folderPath + fileName;
            // File.Delete does not throw when the file does not exist, so starting with no status
            // file is fine.
            if (initial)
            {
                //開始時は、一旦削除する。
                System.IO.File.Delete(filePath);
            }
        }

        /// <summary>
        /// ステータス
        /// </summary>
        public enum Status {
            Start,   //　初期化状態
            Stop,   //　終了
            None,
            Error,  //　履歴取得エラー（文字列不正）
        };

        /// <summary>
        /// 前回ステータスの取得
        /// </summary>
        /// <returns></returns>
        public ACStatMgr.Status GetStatus()
        {
            //　ファイル読み込み
            Status ret = Status.None;
            // A missing file gives None.
            if (System.IO.File.Exists(filePath))
            {
                using (StreamReader sR = new StreamReader(filePath))
                {
                    string sLine = sR.ReadLine();
                    // TryParse compares names case-sensitively by default. An empty file makes
                    // ReadLine return null, which also fails to parse and gives Error.
                    if (!Enum.TryParse(sLine,out ret))
                    {
                        ret = Status.Error;
                    }
                }
            }          
            return ret;
        }

        /// <summary>
        /// ステータスファイルにステータスをセット
        /// </summary>
        /// <param name="status"></param>
        public void SetStatas(Status status)
        {
            using (StreamWriter sW = new StreamWriter(filePath))
            {
                // StreamWriter(path) replaces any existing content. The enum is written as its
                // name, for example Stop, which GetStatus can parse.
                sW.WriteLine(status);
            }
        }

    }
}
