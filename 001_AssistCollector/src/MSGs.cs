/*
 * Holds the program's user-facing texts, both messages and labels, in one object whose string
 * properties the constructor fills with Japanese defaults and which a file on disk can override.
 * Read is the entry point. If the file at the given path does not exist, it first has Write save a
 * default-filled instance there. It then loads the file through ComFunc.ReadXML and falls back to
 * a fresh default instance if that yields null. Many values are composite-format templates with
 * {0}, {1} slots that callers fill in, so the number and order of slots in each value is part of
 * the contract with those callers.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using ACCom;

namespace AssistCollector
{
    /// <summary>
    /// Serializable only marks the type for the runtime serializers. XmlSerializer does not use it.
    /// XmlSerializer relies on the public parameterless constructor and the public get/set
    /// properties below, so removing either would stop it from handling this class, while removing
    /// this attribute would not.
    /// </summary>
    [Serializable()]
    public class MSGs
    {
        #region 「メッセージ」

        /// <summary>
        /// Returns the message set stored at filePath, creating that file with the defaults on
        /// first use. When the call returns normally the result is never null, because a null from
        /// the reader is replaced by a default instance. On first run with no file, the defaults
        /// are written, read straight back and returned, so callers see the same texts as new
        /// MSGs() would give.
        /// </summary>
        public static MSGs Read(string filePath)
        {
            // File.Exists also returns false for a null or empty path and for a file the process
            // cannot see. In those cases Write is attempted too, and with a null path Write's
            // CreateDirectory call throws ArgumentNullException before anything is read.
            if (!File.Exists(filePath))
            {
                // The default instance is saved before reading so that the read below always has a
                // file to open. This also leaves a file listing every text key with its default
                // value, which can then be edited without changing the code.
                MSGs emptyMsg = new MSGs();
                Write(emptyMsg, filePath);
            }

            // Once a file exists its contents decide the result, so changing a default string in
            // the constructor has no effect where a file was already written. Only a new file, or
            // a key absent from an existing file, picks up the new default.
            MSGs msgs = ComFunc.ReadXML<MSGs>(filePath);

            // A null result from the reader is replaced by the constructor defaults rather than
            // passed on. Callers can therefore dereference the returned object and its texts
            // without a null check on the object itself.
            if (msgs == null)
            {
                msgs = new MSGs();
            }

            return msgs;
        }

        /// <summary>
        /// Saves the object's current property values to filePath, creating the containing folder
        /// chain first. Read calls this with a default instance, and other callers can pass an
        /// instance whose texts were loaded from a file or changed at run time.
        /// </summary>
        public static void Write(MSGs msgs, string filePath)
        {
            // Takes the folder part of the path, so "data\msgs.xml" gives "data". That folder, not
            // the file path itself, is what has to exist before the file can be created inside it.
            string dir = Path.GetDirectoryName(filePath);
            // Directory.CreateDirectory builds every missing level in one call, so a path several
            // folders deep that does not exist yet is created completely. The Exists check only
            // skips the call when the folder is already there.
            if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
            // The object is handed over exactly as it is now. Every property value it holds at
            // this moment, whether a default, a value read from a file or one set later, is what
            // ends up in the file.
            ComFunc.WriteXML(msgs, filePath);
        }

        /// <summary>
        /// Assigns a default to each text property. When deserialization builds the object through
        /// this constructor, as XmlSerializer does, any property whose element is absent from the
        /// file keeps the value set here. An older file that lacks newer keys therefore still
        /// yields usable text. A new text needs both a property and an assignment here, or it stays
        /// null until a file supplies it.
        /// </summary>
        public MSGs()
        {
            // Failure messages for reading a file, writing a file, creating and deleting a folder,
            // and creating and deleting a file. Each has one slot, {0}, on the second line after a
            // line break, meant for the path concerned. For example, string.Format(M00000,
            // "a.xml") gives the read-failure sentence, a newline, then "a.xml".
            this.M00000 = "ファイルの読込みが失敗しました。\n{0}";
            this.M00001 = "ファイルの書き込みが失敗しました。\n{0}";
            this.M00002 = "フォルダの作成が失敗しました。\n{0}";
            this.M00003 = "フォルダの削除が失敗しました。\n{0}";
            this.M00004 = "ファイルの作成が失敗しました。\n{0}";
            this.M00005 = "ファイルの削除が失敗しました。\n{0}";
            // M00006 and M00007 report a file move that succeeded or failed, with two slots on
            // labelled lines: {0} follows the source label and {1} follows the destination label.
            // Arguments passed in the reverse order would print each path under the other label,
            // because the labels are fixed in the text.
            this.M00006 = "ファイルを移動しました。\n移動元：{0}\n移動先：{1}";
            this.M00007 = "ファイルの移動が失敗しました。\n移動元：{0}\n移動先：{1}";
            // M00008 asks for confirmation before creating the folder given in {0}. M00009 puts
            // its single slot at the very start of the sentence, naming the place where files and
            // folders cannot be created, so the argument is read as the subject of the message.
            this.M00008 = "フォルダを作成します。よろしいですか。\n{0}";
            this.M00009 = "{0}にファイル・フォルダは作成できません。";
            // M0000A is a quit confirmation with no slot. M0000B and M0000C say that a folder or a
            // file does not exist and show the path from {0} on the second line.
            this.M0000A = "終了します。よろしいですか。";
            this.M0000B = "フォルダが存在しません。\n{0}";
            this.M0000C = "ファイルが存在しません。\n{0}";
            // Generic started, failed and completed messages. {0} takes the name of the operation
            // and comes first, so string.Format(M0000F, "X") reads as X followed by "has
            // completed". The same three-step pattern is repeated below for import, initialization
            // and shutdown.
            this.M0000D = "{0}を開始しました。";
            this.M0000E = "{0}が失敗しました。";
            this.M0000F = "{0}が完了しました。";

            // Start and completion messages for reading and writing a file. The path from {0} sits
            // on its own second line, matching the layout of the failure messages M00000 and
            // M00001, so a log shows start, end or failure of the same file in the same shape.
            this.M00010 = "ファイルの読込みを開始しました。\n{0}";
            this.M00011 = "ファイルの読込みが完了しました。\n{0}";
            this.M00012 = "ファイルの書き込みを開始しました。\n{0}";
            this.M00013 = "ファイルの書き込みが完了しました。\n{0}";

            // Start, failure and completion of an import. {0} is the name of the thing being
            // imported and precedes the fixed wording, in the same way as in M0000D to M0000F.
            this.M00014 = "{0}のインポートを開始しました。";
            this.M00015 = "{0}のインポートが失敗しました。";
            this.M00016 = "{0}のインポートが完了しました。";

            // Start, failure and completion of initialization for the item named in {0}. The
            // shutdown messages M00020 to M00022 below follow the same pattern.
            this.M00017 = "{0}の初期化処理を開始しました。";
            this.M00018 = "{0}の初期化処理が失敗しました。";
            this.M00019 = "{0}の初期化処理が完了しました。";

            // M0001A to M0001C report a file registered, a registration removed and a removal
            // undone, each with the path in {0}. M0001D reports changed file information and
            // prints its two arguments as "{0},{1}" with no space after the comma.
            this.M0001A = "ファイルを登録しました。\n{0}";
            this.M0001B = "ファイル登録を解除しました。\n{0}";
            this.M0001C = "登録の削除を取り消しました。\n{0}";
            this.M0001D = "ファイル情報を変更しました。\n{0},{1}";
            // Summary counts for bulk file-info changes and bulk folder moves. {0} is the success
            // count and {1} the failure count. For example, string.Format(M0001E, 8, 2) ends in
            // "（OK=8, NG=2）". Unlike M00062 further down, these templates carry no total.
            this.M0001E = "ファイル情報の変更が完了しました。（OK={0}, NG={1}）";
            this.M0001F = "ファイルのフォルダ移動が完了しました。（OK={0}, NG={1}）";

            // M00020 to M00022 cover shutdown of the item named in {0}. M00023 says the user
            // interrupted the processing and takes no argument.
            this.M00020 = "{0}の終了処理を開始しました。";
            this.M00021 = "{0}の終了処理が失敗しました。";
            this.M00022 = "{0}の終了処理が完了しました。";
            this.M00023 = "ユーザーにより処理が中断されました。";

            // Fixed texts with no slot: another operation is already running, the file ID exceeded
            // its maximum, an internal error occurred, and a confirmation that the operation
            // cannot be undone because of its size. Passing arguments to these through
            // string.Format is harmless, because arguments without a matching slot are ignored.
            this.M00024 = "他の処理を実行中です。";
            this.M00025 = "ファイルIDが最大値を超過しました。";
            this.M00026 = "内部エラーが発生しました。";
            this.M00027 = "処理量が多い為、この操作はUNDOできません。よろしいですか。";
            // Per-file notices with the path in {0}: skipped because already registered, and
            // same-content file found and written to the result list. M0002A announces a detected
            // drive change. M0002B and M0002C explain list contents and take no argument.
            this.M00028 = "登録済みの為、処理をSKIPしました。\n{0}";
            this.M00029 = "同一内容のファイルが見つかった為、処理結果リストに出力しました。\n{0}";
            this.M0002A = "ドライブの変更を検知しました。\n{0}";
            this.M0002B = "登録してから一定期間以内のファイルを表示します。";
            this.M0002C = "このリストに存在するファイルは終了時に削除します。";
            // M0002D has two slots joined by " -> ". {0} is meant to be the old location and {1}
            // the new one of a registered file that was handled as a folder move.
            this.M0002D = "登録済みファイルのフォルダ移動として処理しました。対象ファイルを処理結果リストに出力しました。\n{0} -> {1}";
            // Registration summary with five slots in a fixed order: total, REG, MOVE, SKIP and
            // NG. For example, string.Format(M0002E, 10, 6, 2, 1, 1) prints 10 as the total and
            // then the four counts. Passing only four arguments makes string.Format throw a
            // FormatException, because {4} has no value.
            this.M0002E = "{0}件のファイル登録を処理しました（REG={1}, MOVE={2}, SKIP={3}, NG={4})";
            this.M0002F = "{0}件のUNDO処理が完了しました（OK={0}, NG={1})";
            // M00030 shows the path of a file with identical content. M00031 reports how many
            // same-content lists were added to the result list. M00033 says an external program
            // failed to run.
            this.M00030 = "同一内容ファイルが存在します。\n{0}";
            this.M00031 = "処理結果リストに同一内容リストを{0}件追加しました。";
            this.M00032 = "{0}件のREDO処理が完了しました（OK={0}, NG={1})";
            this.M00033 = "外部プログラムの実行に失敗しました。";

            // Thumbnail texts. M00034 and M00036 print {0} on the second line and {1} in
            // parentheses after it, so both arguments are required. M00035, M00038 and M00039 take
            // only the path. M00037 shows the selection limit in MAX={0} and points to the
            // file-list settings screen where that limit is set.
            this.M00034 = "サムネイルの読込みが失敗しました。\n{0} ({1})";
            this.M00035 = "サムネイルの作成が成功しました。\n{0}";
            this.M00036 = "GIFサムネイルのフレーム更新に失敗しました。\n{0} ({1})";
            this.M00037 = "ファイル選択の上限数を超えました。この値は「ファイル一覧設定」で変更できます。(MAX={0})";
            this.M00038 = "サムネイルの作成に失敗しました。\n{0}";
            this.M00039 = "サムネイルの作成がTIMEOUTしました。\n{0}";
            this.M0003A = "AssistColloector_Thumb.exeを再起動します。";
            // M0003B reports an error in inter-process communication and takes no argument. M0003C
            // shows the path of the file whose thumbnail creation started.
            this.M0003B = "プロセス間通信に異常が発生しました。";

            this.M0003C = "サムネイルの作成を開始しました。\n{0}";

            // List membership messages. M0003D and M0003E print two values separated by ", ".
            // M0003F carries one path for an add or remove that failed because the list does not
            // exist. M00040 and M00041 are OK/NG summaries in the same {0}/{1} order as M0001E.
            this.M0003D = "リストにファイルを追加しました。\n{0}, {1}";
            this.M0003E = "リストからファイルを削除しました。\n{0}, {1}";
            this.M0003F = "リストが存在しない為、ファイルの追加または削除が失敗しました。\n{0}";
            this.M00040 = "リストへのファイル追加が完了しました。（OK={0}, NG={1}）";
            this.M00041 = "リストからのファイル削除が完了しました。（OK={0}, NG={1}）";
            // M00042 reports a failed command with no slot. M00043 and M00044 report a
            // creation-date change that succeeded or failed, with the path in {0}. M00045 and
            // M00046 are short labels rather than sentences.
            this.M00042 = "コマンドの実行に失敗しました。";
            this.M00043 = "ファイルの作成日時を変更しました。\n{0}";
            this.M00044 = "ファイルの作成日時の変更に失敗しました。\n{0}";
            this.M00045 = "対象ファイルの指定";
            this.M00046 = "サブフォルダを含める";
            // Deletion summary with four slots: {0} the total, then UNREG_FILE, DEL_FILE and NG
            // counts in that order.
            this.M00047 = "{0}件のファイル登録を処理しました（UNREG_FILE={1}, DEL_FILE={2}, NG={3})";

            // Folder move success and failure with the source in {0} and the destination in {1} on
            // labelled lines, the same layout as the file-move pair M00006 and M00007.
            this.M00048 = "フォルダを移動しました。\n移動元：{0}\n移動先：{1}";
            this.M00049 = "フォルダの移動が失敗しました。\n移動元：{0}\n移動先：{1}";
            // M0004A warns that a file or folder with the same path already exists. M0004B and
            // M0004C confirm creating and deleting a folder. M0004D refuses a folder deletion
            // because files remain and tells the user to delete unregistered files by hand. Each
            // shows the path in {0}.
            this.M0004A = "同一のパスのファイルまたはフォルダが既に存在しています。\n{0}";
            this.M0004B = "フォルダを作成しました。\n{0}";
            this.M0004C = "フォルダを削除しました。\n{0}";
            this.M0004D = "ファイルが存在する為、フォルダを削除できません（登録されていないファイルはエクスプローラから手動で削除して下さい）\n{0}";
            // Folder deletion summary with four slots: {0} the total, then DEL_FOLDER, UNREG_FILE
            // and DEL_FILE counts. It has no NG count.
            this.M0004E = "{0}件のフォルダ削除を処理しました。（DEL_FOLDER={1}, UNREG_FILE={2}, DEL_FILE={3})";

            // Tag-tree events, each with one slot for the tag or tree concerned: add, delete,
            // change, change failure, tree add, tree delete, rename and tree-change failure.
            // M00057 says a path is duplicated and takes no argument. M00058 and M00059 report a
            // moved and a copied tag.
            this.M0004F = "タグツリーにタグを追加しました。\n{0}";
            this.M00050 = "タグツリーのタグを削除しました。\n{0}";
            this.M00051 = "タグツリーのタグを変更しました。\n{0}";
            this.M00052 = "タグツリーのタグ変更に失敗しました。\n{0}";
            this.M00053 = "タグツリーを追加しました。\n{0}";
            this.M00054 = "タグツリーを削除しました。\n{0}";
            this.M00055 = "タグツリー名を変更しました。\n{0}";
            this.M00056 = "タグツリーの変更に失敗しました。\n{0}";
            this.M00057 = "パスが重複しています。";
            this.M00058 = "タグツリーのタグを移動しました。\n{0}";
            this.M00059 = "タグツリーのタグをCOPYしました。\n{0}";

            // Messages for changing, failing, deleting and adding a list, each with its name in
            // {0}.
            this.M0005A = "リストを変更しました。\n{0}";
            this.M0005B = "リストの処理に失敗しました。\n{0}";
            this.M0005C = "リストを削除しました。\n{0}";
            this.M0005D = "リストを追加しました。\n{0}";

            // Messages for adding, changing and deleting a search condition, plus a failure
            // message, each with one slot.
            this.M0005E = "検索条件を追加しました。\n{0}";
            this.M0005F = "検索条件を変更しました。\n{0}";
            this.M00060 = "検索条件を削除しました。\n{0}";
            this.M00061 = "検索条件の処理に失敗しました。\n{0}";

            // File-change summary with three slots: total in {0}, OK in {1} and NG in {2}. Its
            // indexes are shifted by one compared with M0001E, where OK is {0}, so code that
            // builds arguments for one of them cannot be reused for the other.
            this.M00062 = "{0}件のファイル変更を処理しました（OK={1}, NG={2})";
            // Input prompts with no slot: enter a file name, and specify the destination folder.
            this.M00063 = "ファイル名を入力して下さい。";
            this.M00064 = "移動先のフォルダを指定して下さい。";

            // Tag-list category events (add, change, delete and failure), each with one slot for
            // the category.
            this.M00065 = "タグリストにカテゴリを追加しました。\n{0}";
            this.M00066 = "タグリストのカテゴリを変更しました。\n{0}";
            this.M00067 = "タグリストのカテゴリを削除しました。\n{0}";
            this.M00068 = "タグリストのカテゴリの処理に失敗しました。\n{0}";

            // Tag-list tag events that print two values separated by ", " on the second line. They
            // take two arguments, unlike the one-argument category texts just above.
            this.M00069 = "タグリストにタグを追加しました。\n{0}, {1}";
            this.M0006A = "タグリストのタグを変更しました。\n{0}, {1}";
            this.M0006B = "タグリストのタグを削除しました。\n{0}, {1}";
            this.M0006C = "タグリストのタグの処理に失敗しました。\n{0}, {1}";

            // Tells the user that an internal error occurred and that the data will be saved and
            // the application closed. It takes no argument.
            this.M0006D = "内部エラーが発生しました。データを保存してアプリケーションを終了します。";

            // M0006E is a fixed file-not-found text. M0006F reports a failure to get extended file
            // information and shows the path in {0}.
            this.M0006E = "ファイルが存在しません。";
            this.M0006F = "ファイルの拡張情報の取得に失敗しました。\n{0}";

            // Archive texts with the path in {0}: a ZIP password request, a ZIP extraction failure
            // and an archive extraction failure. M00073 reports a plug-in processing failure for
            // the path in {0}.
            this.M00070 = "ZIPファイルにパスワードが設定されています。パスワードを入力して下さい。\n{0}";
            this.M00071 = "ZIPファイルの解凍に失敗しました。\n{0}";
            this.M00072 = "圧縮ファイルの解凍に失敗しました。\n{0}";
            this.M00073 = "Susieプラグインの処理に失敗しました。\n{0}";

            // Short texts with no slot: a request to enter a number, followed by three action
            // labels for unregister, delete file and remove from list.
            this.M00074 = "数値を入力して下さい。";
            this.M00075 = "登録解除";
            this.M00076 = "ファイル削除";
            this.M00077 = "リストから削除";

            // M00078 is a re-registration summary with total, OK and NG in {0} to {2}. M00079 says
            // input is required. M0007A to M0007C report a folder-watch failure, deletion and
            // addition, with one slot each.
            this.M00078 = "{0}件の再登録を処理しました（OK={1}, NG={2})";
            this.M00079 = "入力必須です。";
            this.M0007A = "フォルダ監視の処理に失敗しました。\n{0}";
            this.M0007B = "フォルダ監視を削除しました。\n{0}";
            this.M0007C = "フォルダ監視を追加しました。\n{0}";
            this.M0007D = "入力された値が不正です。";
            // M0007E takes the file count in {0} and the new drive name in {1}. For example,
            // string.Format(M0007E, 3, "E:") says 3 files had their drive name changed to E:.
            // M0007F reports list updates as ADD={0}, DEL={1}.
            this.M0007E = "{0}件のファイルのドライブ名を{1}に変更しました。";
            this.M0007F = "リストの更新が完了しました。（ADD={0}, DEL={1}）";
            // M00080 shows the path of an extraction program that was not found. M00081 to M00085
            // are fixed texts for an irreversible-operation confirmation, video playback error,
            // video playback timeout and window restore failure, except M00084, which asks before
            // overwriting the file in {0}.
            this.M00080 = "解凍プログラムが見つかりませんでした。\n{0}";
            this.M00081 = "この操作はUNDOできません。よろしいですか。";
            this.M00082 = "動画再生でエラーが発生しました。";
            this.M00083 = "動画再生でタイムアウトが発生しました。ファイルが壊れている可能性があります。";
            this.M00084 = "ファイルを上書きします。よろしいですか。\n{0}";
            this.M00085 = "ウィンドウの復元に失敗しました。";
            this.M00086 = "ファイルが存在しません。";
            // M00087 and M03201 contain the limit of 100 files as plain text. Nothing links that
            // number to a value in code, so changing the limit means editing these strings
            // separately. M00088 to M0008A likewise state fixed window and tree counts in words.
            this.M00087 = "試用中はファイルを100件以上登録できません。";
            this.M00088 = "3つ以上のファイル一覧ウィンドウを開くことはできません。\n※AssistCollectorPlusでは制限が解除されます。";
            this.M00089 = "2つ以上のプレビューウィンドウを開くことはできません。\n※AssistCollectorPlusでは制限が解除されます。";
            this.M0008A = "2つ以上のタグツリーを作成することはできません。\n※AssistCollectorPlusでは制限が解除されます。";
            // External-program start and end notices, followed by a notice that data consistency
            // was checked after an abnormal end. None of them takes an argument.
            this.M0008B = "外部プログラムの実行を開始しました。";
            this.M0008C = "外部プログラムの実行を終了しました。";
            this.M0008E = "前回、正常に終了しなかった為、データの整合性をチェックしました。";
            // M00090, M00096 and M00097 append {0} directly after the sentence with no line break,
            // unlike most messages above that put the path on a second line. Callers that want a
            // separator must include it in the argument.
            this.M00090 = "ファイルを出力しました。{0}";
            // M00091 to M00095 cover an invalid character in a file name, a duplicate name (with
            // the path in {0}), a backup failure, an invalid expression (with the expression in
            // {0}) and a backup confirmation.
            this.M00091 = "ファイル名として使用できない文字が含まれています。";
            this.M00092 = "同一名のファイルが既に存在しています。\n{0}";
            this.M00093 = "バックアップの取得に失敗しました。";
            this.M00094 = "式が不正です。\n{0}";
            this.M00095 = "バックアップを取得します。よろしいですか。";
            this.M00096 = "アクセスが拒否されました。{0}";
            this.M00097 = "デバイスの準備ができていません。{0}";

            // Similar-image texts. M00098 appends its argument directly. M00099 takes four counts
            // in order: OK, NG, FILE_NOT_FOUND and DONE. M0009A, M0009C and M0009D show a path,
            // and M0009B and M0009E take a list count.
            this.M00098 = "類似画像チェック用データの取得に失敗しました。{0}";
            this.M00099 = "類似画像のチェック用データを作成しました。（OK={0}, NG={1}, FILE_NOT_FOUND={2}, DONE={3}）";
            this.M0009A = "類似画像ファイルが存在します。\n{0}";
            this.M0009B = "処理結果リストに類似画像リストを{0}件追加しました。";
            this.M0009C = "同一内容ファイルはありません。\n{0}";
            this.M0009D = "類似画像ファイルはありません。\n{0}";
            this.M0009E = "処理結果リストに{0}件の結果リストを出力しました。";
            // The 100-to-50 threshold range and the rule that a higher value means a closer match
            // exist only in this text. This class checks no value, so the prompt and whatever
            // enforces the range have to be kept in step by hand.
            this.M0009F = "類似画像検索の閾値を入力して下さい（100～50）\n※値が大きいほど一致率が高いもののみ検索します。";

            // Reports how many frames were captured, with the count in {0}.
            this.M000A0 = "{0}コマの画像を取り込みました。";

            // ラベル、ボタン、メニュー

            this.M00500 = "OK";
            // From here on the values are mostly labels for buttons, columns, menus and dialog
            // titles rather than sentences, and most have no slot. M00500 and M00501 are OK and
            // Cancel, and the run that follows names data kinds, list kinds, media types and
            // column headings.
            this.M00501 = "キャンセル";

            this.M00502 = "ファイルデータ";
            this.M00503 = "タグツリーデータ";
            this.M00504 = "検索データ";
            this.M00505 = "リストデータ";
            this.M00506 = "旧Ver.のデータ";
            this.M00507 = "完了";
            this.M00508 = "サムネイルデータ";
            this.M00509 = "検索中";
            this.M0050A = "処理中";
            this.M0050B = "中断";
            this.M0050C = "新規登録リスト";
            this.M0050D = "ユーザリスト";
            this.M0050E = "作業リスト";
            this.M0050F = "CD/DVD/USBリスト";
            this.M00510 = "同一内容リスト";
            this.M00511 = "名前";
            this.M00512 = "詳細";
            this.M00513 = "適用";
            this.M00514 = "このフォルダに移動";
            this.M00515 = "全てのファイル";
            this.M00516 = "タグツリー";
            this.M00517 = "動画";
            this.M00518 = "画像";
            this.M00519 = "音楽";
            this.M0051A = "圧縮ファイル";
            this.M0051B = "タグ検索例";
            this.M0051C = "新規登録";
            this.M0051D = "このリストに追加";
            this.M0051E = "このタグを付加";
            this.M0051F = "新しい検索条件";
            this.M00520 = "拡張子";
            this.M00521 = "新しいフォルダ";
            this.M00522 = "空のウィンドウ";
            this.M00523 = "新しいタグ";
            this.M00524 = "新しいタグツリー";
            this.M00525 = "新しいリスト";
            this.M00526 = "ファイル名";
            this.M00527 = "フォルダ名";
            this.M00528 = "サイズ";
            this.M00529 = "作成日時";
            this.M0052A = "登録日時";
            this.M0052B = "タグ";
            this.M0052C = "タグ追加";
            this.M0052D = "タグ削除";
            this.M0052E = "ファイル情報";
            this.M0052F = "タグ変更";
            this.M00530 = "ごみ箱";
            this.M00531 = "順番の変更";
            this.M00532 = "解像度";
            this.M00533 = "ファイル数";
            this.M00534 = "再生時間";
            this.M00535 = "ビットレート";
            this.M00536 = "Audio情報";
            this.M00537 = "Video情報";
            this.M00538 = "GIFアニメ";
            this.M00539 = "あり";
            this.M0053A = "なし";
            this.M0053B = "変更";
            this.M0053C = "上書き";
            this.M0053D = "追加";
            this.M0053E = "削除";
            this.M0053F = "サムネイル";
            this.M00540 = "パス名";
            this.M00541 = "形式";
            this.M00542 = "状態";
            this.M00543 = "登録";
            this.M00544 = "開始";
            this.M00545 = "停止";
            this.M00546 = "選択";
            this.M00547 = "プログラム";
            this.M00548 = "パラメータ";
            this.M00549 = "保存フォルダ";
            this.M0054A = "除外フォルダ（ワイルドカード使用可）";
            this.M0054B = "閉じる";
            this.M0054C = "処理結果リスト";
            this.M0054D = "有効";
            this.M0054E = "秒";
            this.M0054F = "タイムアウト時間";
            this.M00550 = "設定";
            this.M00551 = "優先度";
            this.M00552 = "再起動";
            this.M00553 = "終了";
            this.M00554 = "無効";
            this.M00555 = "試用中";
            this.M00556 = "出力先";
            this.M00557 = "プレビューの表示";
            this.M00558 = "類似画像リスト";
            this.M00559 = "保存先";
            this.M0055A = "除外ファイル（ワイルドカード使用可）";
            this.M0055B = "登録時にタグを付加する";
            this.M0055C = "タグ設定";

            // Texts for the first-run data-folder selection: a title, a prompt, a label, an option
            // to put the data folder beside the executable, and an import option with its
            // confirmation. M01011 to M01013 are file-type filter labels for all files, video
            // files and image files.
            this.M01000 = "データフォルダの指定";
            this.M01001 = "データフォルダを指定して下さい。";
            this.M01002 = "データフォルダ";
            this.M01003 = "実行ファイルの直下にデータフォルダを作成する。";
            this.M01004 = "旧Ver.のAssistCollectorから登録データをインポートする。";
            this.M01005 = "旧Ver.のAssistCollectorから登録データをインポートします。データ量に応じて処理に時間がかかる可能性があります。よろしいですか。";
            this.M01006 = "このVer.のデータ形式には対応していません。以下のVer.のAssistCollectorをダウンロードして、起動／終了によりデータを変換して下さい。\nAssistCollector:1.2.3.1\nAssistCollectorPlus:1.3.3.1";
            this.M01011 = "全てのファイル";
            this.M01012 = "動画ファイル";
            this.M01013 = "画像ファイル";

            // Texts for the import dialog. They include the required disk space broken into
            // thumbnails, everything else and a total, and a progress title where {0} precedes the
            // word for importing. M01108 is a checkbox label for using every CPU core.
            this.M01100 = "インポート";
            this.M01101 = "旧Ver.のAssistCollectorから登録データをインポートします。\n元のデータは削除されない為、旧Ver.のAssistCollectorと共存可能です。";
            this.M01102 = "必要なディスク容量：";
            this.M01103 = "サムネイル以外";
            this.M01104 = "サムネイル";
            this.M01105 = "合計";
            this.M01106 = "{0} インポート中";
            this.M01107 = "データ格納先：";
            this.M01108 = "マルチCPUをフルに使用する";

            // Notification dialog texts: an interrupt confirmation, the interrupting and
            // interrupted states, and completed and failed. M01206 to M01209 each take a count in
            // {0} for imported file, tag-tree, list and search data.
            this.M01200 = "通知";
            this.M01201 = "処理を中断します。よろしいですか。";
            this.M01202 = "処理を中断しています。";
            this.M01203 = "処理を中断しました。";
            this.M01204 = "処理が完了しました。";
            this.M01205 = "処理が失敗しました。";
            this.M01206 = "{0}件のファイルデータをインポートしました。";
            this.M01207 = "{0}件のタグツリーデータをインポートしました。";
            this.M01208 = "{0}件のリストデータをインポートしました。";
            this.M01209 = "{0}件の検索データをインポートしました。";

            // Log window labels: copy to clipboard, clear, open the log file and open the tag
            // list.
            this.M01300 = "ログ";
            this.M01301 = "クリップボードにコピー";
            this.M01302 = "消去";
            this.M01303 = "ログファイルを開く";
            this.M01304 = "タグリストを開く";

            // Main window menu entries: settings, close all windows, close all windows except the
            // current one, and open a new window.
            this.M01400 = "AssistCollector";
            this.M01401 = "やり直し";
            this.M01402 = "やり直しのやり直し";
            this.M01403 = "設定";
            this.M01404 = "すべてのウィンドウを閉じる";
            this.M01405 = "カレント以外のウィンドウを閉じる";
            this.M01406 = "新しいウィンドウを開く";
            this.M01407 = "";
            this.M01408 = "";
            this.M01409 = "";

            // Folder-tree menu entries and confirmations. M0150D and M0150E take the number of
            // files in {0}. M0150F takes the file count in {0} and the folder path in {1} on the
            // second line, so its arguments go count first and path second.
            this.M01500 = "フォルダツリー";
            this.M01501 = "最新の状態に更新";
            this.M01502 = "エクスプローラで開く";
            this.M01503 = "ファイル登録";
            this.M01504 = "DVD-Video登録";
            this.M01505 = "登録解除";
            this.M01506 = "ファイル削除";
            this.M01507 = "名前の変更";
            this.M01508 = "切り取り";
            this.M01509 = "削除";
            this.M0150A = "新規作成";
            this.M0150B = "貼り付け";
            this.M0150C = "新しいウィンドウで開く";
            this.M0150D = "{0}件の登録を解除します。よろしいですか。";
            this.M0150E = "{0}件のファイルを削除します。よろしいですか。";
            this.M0150F = "フォルダと{0}件のファイルを削除します。よろしいですか。\n{1}";

            // Tag-tree labels and prompts. M01605 says a tag with the same name already exists.
            // M0160F asks before deleting the tree named in {0}. M01611 asks before adding every
            // tag to the tree.
            this.M01600 = "タグツリー";
            this.M01601 = "最新の状態に更新";
            this.M01602 = "新規作成";
            this.M01603 = "名前の変更";
            this.M01604 = "削除";
            this.M01605 = "同名のタグが既に存在します。";
            this.M01606 = "新しいウィンドウで開く";
            this.M01607 = "タグツリーの新規作成";
            this.M01608 = "タグツリー名の変更";
            this.M01609 = "タグツリーの削除";
            this.M0160A = "タグツリー名を入力して下さい。";
            this.M0160B = "切り取り";
            this.M0160C = "貼り付け";
            this.M0160D = "タグツリーのCOPY";
            this.M0160E = "コピー";
            this.M0160F = "タグツリーを削除します。よろしいですか。\n{0}";
            this.M01610 = "その他のタグを検索";
            this.M01611 = "全てのタグをツリーに追加します。よろしいですか。";

            // File-list labels, covering move up and down, change, create and delete. M01710 asks
            // before deleting the list named in {0}, and M01711 asks before deleting everything in
            // {0}. M0171E asks before deleting the folder watch named in {0}.
            this.M01700 = "ファイルリスト";
            this.M01701 = "";
            this.M01702 = "";
            this.M01703 = "";
            this.M01704 = "";
            this.M01705 = "";
            this.M01706 = "最新の状態に更新";
            this.M01707 = "上に移動";
            this.M01708 = "下に移動";
            this.M01709 = "変更";
            this.M0170A = "新規作成";
            this.M0170B = "削除";
            this.M0170C = "リストの変更";
            this.M0170D = "リストの新規作成";
            this.M0170E = "全て削除";
            this.M0170F = "新しいウィンドウで開く";
            this.M01710 = "リストを削除します。よろしいですか。\n{0}";
            this.M01711 = "{0}を全て削除します。よろしいですか。";
            this.M01712 = "その他リスト";
            this.M01713 = "自動登録フォルダ";
            this.M01714 = "IE Cacheフォルダ";
            this.M01715 = "「IE Cacheフォルダ」を表示";
            this.M01716 = "カレントリストに設定";
            this.M01717 = "カレントリストを検索";
            this.M01718 = "更新（同期を取る）";
            this.M01719 = "ファイル名一括変換";
            this.M0171A = "連結／ヘッダ付加";
            this.M0171B = "ZIP圧縮";
            this.M0171C = "フォルダ監視の新規作成";
            this.M0171D = "新しいフォルダ監視";
            this.M0171E = "フォルダ監視を削除します。よろしいですか。\n{0}";
            this.M0171F = "";

            // Search labels, including the operator names OR and AND and the comparisons equal, or
            // more and or less. M01816 asks before deleting the search condition named in {0}.
            this.M01800 = "検索";
            this.M01801 = "変更";
            this.M01802 = "検索の詳細";
            this.M01803 = "";
            this.M01804 = "";
            this.M01805 = "";
            this.M01806 = "";
            this.M01807 = "";
            this.M01808 = "式";
            this.M01809 = "無効";
            this.M0180A = "OR";
            this.M0180B = "AND";
            this.M0180C = "等しい";
            this.M0180D = "以上";
            this.M0180E = "以下";
            this.M0180F = "検索の名前";
            this.M01810 = "上に移動";
            this.M01811 = "下に移動";
            this.M01812 = "削除";
            this.M01813 = "新規作成";
            this.M01814 = "新しいウィンドウで開く";
            this.M01815 = "検索条件の新規作成";
            this.M01816 = "検索条件を削除します。よろしいですか。\n{0}";

            this.M01900 = "ファイル一覧";
            this.M01901 = "";
            this.M01902 = "";
            this.M01903 = "";
            this.M01904 = "";
            this.M01905 = "";
            this.M01906 = "";
            this.M01907 = "";
            this.M01908 = "";
            this.M01909 = "";

            // Tag-list labels. M0200A takes the file count in {0} and the old tag in {1}, and
            // shows {1} after a blank line. M0200B reports that no file with the tag was found.
            // The last entries describe inserting folder names into tags from a base folder.
            this.M02000 = "タグリスト";
            this.M02001 = "カテゴリ未分類";
            this.M02002 = "最新の状態に更新";
            this.M02003 = "名前の変更";
            this.M02004 = "新しいタグの追加";
            this.M02005 = "削除";
            this.M02006 = "新しいカテゴリの追加";
            this.M02007 = "新しいカテゴリ";
            this.M02008 = "新しいタグ";
            this.M02009 = "タグの一括変更";
            this.M0200A = "変更前タグのついたファイルが{0}件見つかりました。\n変更後のタグを入力して下さい。\n\n変更前タグ：{1}";
            this.M0200B = "該当のタグが付加されたファイルが見つかりませんでした。";
            this.M0200C = "全て展開";
            this.M0200D = "全て折りたたむ";
            this.M0200E = "タグの変更方法";
            this.M0200F = "フォルダ名をタグに挿入";
            this.M02010 = "基準フォルダまでの全ての上位フォルダ名をタグに挿入";
            this.M02011 = "基準フォルダの指定";
            this.M02012 = "※右クリックメニューからパラメータを挿入できます";

            // Preview labels, covering scaling modes, navigation, rotation, two-page view,
            // playback controls and volume. M02113 shows a zoom percentage, so
            // string.Format(M02113, 150) gives "倍率:150%". M02105 announces saving and closing
            // after a preview timeout.
            this.M02100 = "プレビュー";
            this.M02101 = "プレビュー設定";
            this.M02102 = "下部の操作パネルを自動的に隠す";
            this.M02103 = "上部の操作パネルを自動的に隠す";
            this.M02104 = "動画を自動的に再生する";
            this.M02105 = "プレビューの処理がTIMEOUTしました。データを保存してアプリケーションを終了します。";
            this.M02106 = "プレビューの固定";
            this.M02107 = "拡大／縮小";
            this.M02108 = "別ウィンドウで開く";
            this.M02109 = "スケーリング";
            this.M0210A = "ウィンドウの大きさに合わせて表示する";
            this.M0210B = "ウィンドウの幅に合わせて表示する";
            this.M0210C = "ウィンドウの高さに合わせて表示する";
            this.M0210D = "オリジナルの大きさで表示する";
            this.M0210E = "前のファイル";
            this.M0210F = "次のファイル";
            this.M02110 = "マウスボタンによるファイル移動";
            this.M02111 = "最後へ";
            this.M02112 = "スライドショー";
            this.M02113 = "倍率:{0}%";
            this.M02114 = "左に90度回転";
            this.M02115 = "右に90度回転";
            this.M02116 = "見開き表示";
            this.M02117 = "見開き表示のページ入れ替え";
            this.M02118 = "再生／一時停止";
            this.M02119 = "停止";
            this.M0211A = "巻き戻し";
            this.M0211B = "リピート";
            this.M0211C = "ボリューム";
            this.M0211D = "プレビューの表示に失敗しました。";
            this.M0211E = "マスターボリューム";
            this.M0211F = "プレビューの処理に失敗しました。";
            this.M02120 = "表示中ファイルをファイル一覧で表示";
            this.M02121 = "プレビュー設定を保存しました。";
            this.M02122 = "ボリュームをファイル毎に記憶する";
            this.M02123 = "";
            this.M02124 = "";
            this.M02125 = "";

            // Slideshow settings labels: image display time in seconds, video play count, random
            // order and looping.
            this.M02200 = "スライドショー";
            this.M02201 = "画像プレビュー";
            this.M02202 = "表示時間（秒）";
            this.M02203 = "動画プレビュー";
            this.M02204 = "再生回数（回）";
            this.M02205 = "ランダム再生";
            this.M02206 = "スライドショーのループ";
            this.M02207 = "";
            this.M02208 = "";
            this.M02209 = "";

            // Context-menu entries, covering opening in various windows, copy and paste, undoing a
            // deletion, switching views, thumbnail actions, searching for same-content and
            // similar-image files, and creating a GIF animation.
            this.M02300 = "右クリックメニュー";
            this.M02301 = "外部プログラムで開く";
            this.M02302 = "エクスプローラで開く";
            this.M02303 = "新しいウィンドウで開く";
            this.M02304 = "ウィンドウを複製する";
            this.M02305 = "新しいプレビューで開く";
            this.M02306 = "フォルダツリーを開く";
            this.M02307 = "タグツリーを開く";
            this.M02308 = "ファイルリストを開く";
            this.M02309 = "検索を開く";
            this.M0230A = "作業リストを作成";
            this.M0230B = "コピー";
            this.M0230C = "貼り付け";
            this.M0230D = "前の一覧に戻す";
            this.M0230E = "タグツリーに追加";
            this.M0230F = "リストに追加";
            this.M02310 = "削除を取消す";
            this.M02311 = "ビューを切替える";
            this.M02312 = "このウィンドウ以外を閉じる";
            this.M02313 = "サムネイル表示";
            this.M02314 = "詳細表示";
            this.M02315 = "登録状況表示";
            this.M02316 = "サムネイル変更";
            this.M02317 = "リセット";
            this.M02318 = "手動作成";
            this.M02319 = "ファイルから読込む";
            this.M0231A = "その他のコマンド";
            this.M0231B = "全て選択";
            this.M0231C = "同一内容ファイルの検索";
            this.M0231D = "類似画像ファイルの検索";
            this.M0231E = "GIFアニメの作成";
            this.M0231F = "選択した登録済み画像ファイル解析";

            // Folder-watch texts. M0240B to M0240D take three arguments for a copy, move or
            // register of a watched file. M0240E and M0240F take two for watch start and end.
            // M02415 and M02416 take the number of existing files to copy or move.
            this.M02400 = "監視設定";
            this.M02401 = "対象ファイル";
            this.M02402 = "下限サイズ";
            this.M02403 = "ウィルスチェックを行う";
            this.M02404 = "対象ファイルが選択されていません。";
            this.M02405 = "監視フォルダ";
            this.M02406 = "フォルダ監視";
            this.M02407 = "ファイルの登録方法";
            this.M02408 = "保存フォルダに移動して登録する";
            this.M02409 = "保存フォルダにコピーして登録する";
            this.M0240A = "元の位置で登録する";
            this.M0240B = "監視フォルダのファイルをコピーします。{0}, {1}, {2}";
            this.M0240C = "監視フォルダのファイルを移動します。{0}, {1}, {2}";
            this.M0240D = "監視フォルダのファイルを登録します。{0}, {1}, {2}";
            this.M0240E = "フォルダ監視を開始しました。{0}, {1}";
            this.M0240F = "フォルダ監視を終了しました。{0}, {1}";
            this.M02410 = "ウィルスチェックの実行を開始しました。";
            this.M02411 = "ウィルスチェックの実行を終了しました。";
            this.M02412 = "ウィルスチェックの実行に失敗しました。";
            this.M02413 = "ウィルスチェックの実行を無効にしました。";
            this.M02414 = "既存ファイルを処理する";
            this.M02415 = "{0}件の既存ファイルを保存フォルダにコピーします。よろしいですか。";
            this.M02416 = "{0}件の既存ファイルを保存フォルダに移動します。よろしいですか。";
            this.M02417 = "既存ファイルの検索";
            this.M02418 = "登録処理までの遅延時間";
            this.M02419 = "ファイルを保存しました。\n{0}";
            this.M0241A = "起動時に前回の監視状態を継続する";

            // Thumbnail-change dialog texts, including before and after labels, GIF frame controls
            // and clipboard or image-file sources. M0250E shows the path of an image that failed
            // to load.
            this.M02500 = "サムネイル変更";
            this.M02501 = "サムネイルを変更します。";
            this.M02502 = "変更前：";
            this.M02503 = "変更後：";
            this.M02504 = "GIFアニメ";
            this.M02505 = "描画間隔";
            this.M02506 = "現在コマ/指定済コマ数";
            this.M02507 = "GIFアニメの再生に失敗しました。";
            this.M02508 = "サムネイルの読み込みに失敗しました。";
            this.M02509 = "サムネイルの取得に失敗しました。";
            this.M0250A = "作成";
            this.M0250B = "クリップボード";
            this.M0250C = "画像ファイル";
            this.M0250D = "クリップボードにイメージがありません。";
            this.M0250E = "画像ファイルの読み込みに失敗しました。\n{0}";
            this.M0250F = "";

            // Removable-device settings labels: drive name, switching the current list
            // automatically when a device changes, adding to it on registration, and a saved
            // notice.
            this.M02600 = "着脱可能デバイス設定";
            this.M02601 = "ドライブ名";
            this.M02602 = "起動時、デバイス取替え時にカレントリストを自動的に切り替える。";
            this.M02603 = "ファイル登録時にカレントリストに自動的に追加する。";
            this.M02604 = "着脱可能デバイス設定を保存しました。";
            this.M02605 = "";

            // File-format settings labels for media formats, thumbnail presence, non-ZIP archive
            // formats, extraction parameters and timeout, and plug-in kinds, plus a saved notice.
            this.M02700 = "ファイル形式設定";
            this.M02701 = "動画・音楽フォーマット";
            this.M02702 = "サムネイル有無";
            this.M02703 = "ZIP以外の圧縮フォーマット";
            this.M02704 = "解凍パラメータ";
            this.M02705 = "圧縮ファイルの解凍タイムアウト時間";
            this.M02706 = "Susieプラグイン";
            this.M02707 = "プラグイン";
            this.M02708 = "アーカイブ系";
            this.M02709 = "画像系";
            this.M0270A = "ファイル形式設定を保存しました。";

            // File-list settings labels for thumbnail size and colour, how video thumbnails are
            // made (skipping the opening seconds, skipping black or white frames), GIF frame count
            // and intervals, fonts, click behaviour and cache sizes. M02810 warns that changing
            // the value resets every thumbnail.
            this.M02800 = "ファイル一覧設定";
            this.M02801 = "ファイル一覧設定を保存しました。";
            this.M02802 = "サムネイルを表示する。";
            this.M02803 = "外観";
            this.M02804 = "幅";
            this.M02805 = "高さ";
            this.M02806 = "背景色";
            this.M02807 = "全ファイルのサムネイルをリセットします。よろしいですか。";
            this.M02808 = "動画の作成方法を指定する";
            this.M02809 = "最初の一定時間を無視する";
            this.M0280A = "黒画面・白画面を無視する";
            this.M0280B = "閾値";
            this.M0280C = "GIFアニメを作成する";
            this.M0280D = "作成コマ数";
            this.M0280E = "コマ取得間隔（秒）";
            this.M0280F = "描画更新間隔（秒）";
            this.M02810 = "（※この値を変更すると全サムネイルをリセットします）";
            this.M02811 = "サムネイル表示のフォント";
            this.M02812 = "詳細表示のフォント";
            this.M02813 = "サムネイルクリック時の動作";
            this.M02814 = "シングルクリック";
            this.M02815 = "ダブルクリック";
            this.M02816 = "ファイル選択の上限数";
            this.M02817 = "データキャッシュ数";
            this.M02818 = "サムネイルキャッシュ数";
            this.M02819 = "";

            // Other-settings labels. These cover the new-registration list period in days, version
            // checks, undo capacity counted in files, the converter path, backup generations and
            // interval, hidden folders and similar-image checks. Two version-check texts contain a
            // fixed host name, so changing the host also means editing those strings. M0290A shows
            // the newer version in {0}.
            this.M02900 = "その他";
            this.M02901 = "その他の設定を保存しました。";
            this.M02902 = "新規登録リストの有効期間";
            this.M02903 = "日";
            this.M02904 = "バージョン";
            this.M02905 = "最新バージョンのチェック";
            this.M02906 = "バージョンチェックを開始しました。";
            this.M02907 = "http://tool-homepage.example へのアクセスに失敗しました。";
            this.M02908 = "http://tool-homepage.example との接続が切断しました。";
            this.M02909 = "現在のバージョンは最新です。";
            this.M0290A = "新しいバージョンが存在します。\nバージョン：{0}";
            this.M0290B = "バージョンチェックを終了しました。";
            this.M0290C = "バージョンチェックに失敗しました。";
            this.M0290D = "受信データが不正です。";
            this.M0290E = "ファイルが存在しない時にパス変更のウィンドウを表示する";
            this.M0290F = "UNDO可能数";
            this.M02910 = "ファイル（※操作数ではなく、操作対象のファイルの数が単位）";
            this.M02911 = "ffmpegのPATH名";
            this.M02912 = "バックアップ保存世代数";
            this.M02913 = "バックアップ保存間隔";
            this.M02914 = "フォルダツリーに隠しフォルダを表示する";
            this.M02915 = "登録時に類似画像のチェックを行う";
            this.M02916 = "画像ファイルをスキャンして類似チェック用データを作成します。初回実行時に時間がかかる可能性があります。よろしいですか。\n\n※このメッセージは初回のみ表示されます。";
            this.M02917 = "閾値（100-50）";
            this.M02918 = "タグツリーのノード展開時、「その他のタグを検索」を自動的に実行する";

            // Import and export texts for CSV. The labels number the columns in file order: path
            // (1), size (2), creation time (3), registration time (4), CRC32 (5), thumbnail (6)
            // and tags from 7 on. Three text encodings are offered. M0301E takes five arguments in
            // the same order as M0002E. M0301F takes the count in {0} and the output path on the
            // second line in {1}.
            this.M03000 = "インポート・エクスポート";
            this.M03001 = "エクスポート";
            this.M03002 = "インポート";
            this.M03003 = "インポート・エクスポートを選択して下さい。";
            this.M03004 = "項目選択";
            this.M03005 = "CSV形式、括弧内の数字の順番にデータを入力／出力します\n（※日時は'yyyyMMddHHmmss）";
            this.M03006 = "パス名(1)";
            this.M03007 = "サイズ(2)";
            this.M03008 = "作成日時※(3)";
            this.M03009 = "登録日時※(4)";
            this.M0300A = "CRC32値(5)";
            this.M0300B = "サムネイル(6)";
            this.M0300C = "タグ（7～）";
            this.M0300D = "文字コード";
            this.M0300E = "UTF-8";
            this.M0300F = "Shift-JIS";
            this.M03010 = "EUC-JP";
            this.M03011 = "CSVファイル名";
            this.M03012 = "サムネイル格納フォルダ名";
            this.M03013 = "パス名の取得失敗";
            this.M03014 = "サイズの取得失敗";
            this.M03015 = "作成日時の取得失敗";
            this.M03016 = "登録日時の取得失敗";
            this.M03017 = "CRC32の取得失敗";
            this.M03018 = "サムネイルの取得失敗";
            this.M03019 = "タグの取得失敗";
            this.M0301A = "成功";
            this.M0301B = "失敗（{0}）";
            this.M0301C = "ファイルが存在しない：{0}";
            this.M0301D = "サムネイルが存在しない：{0}";
            this.M0301E = "{0}件のデータをインポートしました（REG={1}, MOVE={2}, SKIP={3}, NG={4})";
            this.M0301F = "{0}件のデータをエクスポートしました。\n{1}";

            // Path-change dialog texts: before and after labels, an option to change other files
            // in the same folder, an invalid-path prompt and an option to stop showing the window.
            this.M03100 = "パスの変更";
            this.M03101 = "変更前";
            this.M03102 = "変更後";
            this.M03103 = "同じフォルダのファイルも変更する";
            this.M03104 = "ファイルが存在しません。正しいパスを指定して下さい。";
            this.M03105 = "このウィンドウを表示しない";

            // License-key prompts and results, and the label for trial mode. M03201 repeats the
            // 100-file trial limit in plain text.
            this.M03200 = "ライセンスキーを入力して下さい。";
            this.M03201 = "試用中、ファイルの登録上限は100件迄です。";
            this.M03202 = "ライセンスキーが違います";
            this.M03203 = "ライセンスキーを確認しました。制限を解除します。";
            this.M03204 = "ライセンスキーが入力されていません。";
            this.M03205 = "試用";

            // Command-settings labels and parameter-insertion menu entries. These cover the full
            // path, folder, name, name without extension and extension of the target file, plus
            // arbitrary paths, strings and choices. M0330B shows the invalid parameter in {0}.
            this.M03300 = "コマンド設定";
            this.M03301 = "メニュー順序";
            this.M03302 = "パラメータ編集欄";
            this.M03303 = "一括指定";
            this.M03304 = "繰り返し";
            this.M03305 = "メニュー名";
            this.M03306 = "単一選択";
            this.M03307 = "複数選択";
            this.M03308 = "完了待機";
            this.M03309 = "TOPメニュー表示";
            this.M0330A = "コマンド設定を保存しました。";
            this.M0330B = "パラメータが不正です。\n{0}";

            this.M0330C = "対象ファイルのフルパス名の挿入";
            this.M0330D = "対象ファイルのフォルダパス名の挿入";
            this.M0330E = "対象ファイルのファイル名の挿入";
            this.M0330F = "対象ファイルのファイル名（拡張子除く）の挿入";
            this.M03310 = "対象ファイルの拡張子の挿入";
            this.M03311 = "任意のファイルフルパス名の挿入";
            this.M03312 = "任意のフォルダパス名の挿入";
            this.M03313 = "任意の文字列の挿入";
            this.M03314 = "任意の選択項目の挿入";
            this.M03315 = "";

            // Batch-rename options: case conversion, appending a sequence number and its digit
            // count, and replacing everything except the number with a fixed string that may be
            // left blank.
            this.M03400 = "ファイル名一括変換";
            this.M03401 = "大文字・小文字変換";
            this.M03402 = "変換しない";
            this.M03403 = "大文字に変換する";
            this.M03404 = "小文字に変換する";
            this.M03405 = "連番付加";
            this.M03406 = "付加しない";
            this.M03407 = "末尾に連番を付加する";
            this.M03408 = "連番桁数";
            this.M03409 = "連番以外を固定文字列に変換する（未入力可）";

            // File-concatenation texts. M03503 takes four arguments: {0} the item whose format is
            // invalid, {1} shown in parentheses, {2} on the next line, and {3} after "位置=" as the
            // position.
            this.M03500 = "ファイル連結";
            this.M03501 = "ヘッダを付加する";
            this.M03502 = "FLVのMETAタグを取り除く";
            this.M03503 = "{0}のフォーマットが不正です。({1})\n{2}\n位置={3}";

            // GIF-creation dialog texts. The minimums in M03607 and M0360B (10 ms and 30 ms) exist
            // only as text. M0360D takes a frame limit in {0}. M03610 and M03613 warn about an
            // inverted time range and possible heavy memory use.
            this.M03600 = "GIFアニメ作成";
            this.M03601 = "作成";
            this.M03602 = "保存";
            this.M03603 = "再編集";
            this.M03604 = "幅";
            this.M03605 = "高さ";
            this.M03606 = "描画間隔";
            this.M03607 = "(ms:10～)";
            this.M03608 = "背景色";
            this.M03609 = "一括取込";
            this.M0360A = "取得時間";
            this.M0360B = "取得間隔(ms:30～)";
            this.M0360C = "手動取込";
            this.M0360D = "{0}コマ以上のGIFアニメを作成することはできません。\n※AssistCollectorPlusでは制限が解除されます。";
            this.M0360E = "大きさ";
            this.M0360F = "作成したGIFファイルが保存されていません。よろしいですか。";
            this.M03610 = "取得時間のFrom～Toの大小関係が不正です。\nFromにToより小さい時間を設定して下さい。";
            this.M03611 = "取込方法";
            this.M03612 = "GIFアニメの作成が終了しました。";
            this.M03613 = "「取込方法」の「サイズ」、または「一括取込」の「取得時間」に大きな値が設定されています。大量のメモリを使用する可能性があります。\nよろしいですか。";
        }

        #endregion

        /// <summary>
        /// Every text is a public auto-property with both get and set, so a loaded file or running
        /// code can replace any value. When XmlSerializer is used, each property name is also the
        /// element name in the file. Renaming a property would leave an existing file's value for
        /// it unread, and the constructor default would show instead.
        /// </summary>
        public string M00000 { get; set; }
        public string M00001 { get; set; }
        public string M00002 { get; set; }
        public string M00003 { get; set; }
        public string M00004 { get; set; }
        public string M00005 { get; set; }
        public string M00006 { get; set; }
        public string M00007 { get; set; }
        public string M00008 { get; set; }
        public string M00009 { get; set; }
        public string M0000A { get; set; }
        public string M0000B { get; set; }
        public string M0000C { get; set; }
        public string M0000D { get; set; }
        public string M0000E { get; set; }
        public string M0000F { get; set; }
        public string M00010 { get; set; }
        public string M00011 { get; set; }
        public string M00012 { get; set; }
        public string M00013 { get; set; }
        public string M00014 { get; set; }
        public string M00015 { get; set; }
        public string M00016 { get; set; }
        public string M00017 { get; set; }
        public string M00018 { get; set; }
        public string M00019 { get; set; }
        public string M0001A { get; set; }
        public string M0001B { get; set; }
        public string M0001C { get; set; }
        public string M0001D { get; set; }
        public string M0001E { get; set; }
        public string M0001F { get; set; }
        public string M00020 { get; set; }
        public string M00021 { get; set; }
        public string M00022 { get; set; }
        public string M00023 { get; set; }
        public string M00024 { get; set; }
        public string M00025 { get; set; }
        public string M00026 { get; set; }
        public string M00027 { get; set; }
        public string M00028 { get; set; }
        public string M00029 { get; set; }
        public string M0002A { get; set; }
        public string M0002B { get; set; }
        public string M0002C { get; set; }
        public string M0002D { get; set; }
        public string M0002E { get; set; }
        public string M0002F { get; set; }
        public string M00030 { get; set; }
        public string M00031 { get; set; }
        public string M00032 { get; set; }
        public string M00033 { get; set; }
        public string M00034 { get; set; }
        public string M00035 { get; set; }
        public string M00036 { get; set; }
        public string M00037 { get; set; }
        public string M00038 { get; set; }
        public string M00039 { get; set; }
        public string M0003A { get; set; }
        public string M0003B { get; set; }
        public string M0003C { get; set; }
        public string M0003D { get; set; }
        public string M0003E { get; set; }
        public string M0003F { get; set; }
        public string M00040 { get; set; }
        public string M00041 { get; set; }
        public string M00042 { get; set; }
        public string M00043 { get; set; }
        public string M00044 { get; set; }
        public string M00045 { get; set; }
        public string M00046 { get; set; }
        public string M00047 { get; set; }
        public string M00048 { get; set; }
        public string M00049 { get; set; }
        public string M0004A { get; set; }
        public string M0004B { get; set; }
        public string M0004C { get; set; }
        public string M0004D { get; set; }
        public string M0004E { get; set; }
        public string M0004F { get; set; }
        public string M00050 { get; set; }
        public string M00051 { get; set; }
        public string M00052 { get; set; }
        public string M00053 { get; set; }
        public string M00054 { get; set; }
        public string M00055 { get; set; }
        public string M00056 { get; set; }
        public string M00057 { get; set; }
        public string M00058 { get; set; }
        public string M00059 { get; set; }
        public string M0005A { get; set; }
        public string M0005B { get; set; }
        public string M0005C { get; set; }
        public string M0005D { get; set; }
        public string M0005E { get; set; }
        public string M0005F { get; set; }
        public string M00060 { get; set; }
        public string M00061 { get; set; }
        public string M00062 { get; set; }
        public string M00063 { get; set; }
        public string M00064 { get; set; }
        public string M00065 { get; set; }
        public string M00066 { get; set; }
        public string M00067 { get; set; }
        public string M00068 { get; set; }
        public string M00069 { get; set; }
        public string M0006A { get; set; }
        public string M0006B { get; set; }
        public string M0006C { get; set; }
        public string M0006D { get; set; }
        public string M0006E { get; set; }
        public string M0006F { get; set; }
        public string M00070 { get; set; }
        public string M00071 { get; set; }
        public string M00072 { get; set; }
        public string M00073 { get; set; }
        public string M00074 { get; set; }
        public string M00075 { get; set; }
        public string M00076 { get; set; }
        public string M00077 { get; set; }
        public string M00078 { get; set; }
        public string M00079 { get; set; }
        public string M0007A { get; set; }
        public string M0007B { get; set; }
        public string M0007C { get; set; }
        public string M0007D { get; set; }
        public string M0007E { get; set; }
        public string M0007F { get; set; }
        public string M00080 { get; set; }
        public string M00081 { get; set; }
        public string M00082 { get; set; }
        public string M00083 { get; set; }
        public string M00084 { get; set; }
        public string M00085 { get; set; }
        public string M00086 { get; set; }
        public string M00087 { get; set; }
        public string M00088 { get; set; }
        public string M00089 { get; set; }
        public string M0008A { get; set; }
        public string M0008B { get; set; }
        public string M0008C { get; set; }
        public string M0008E { get; set; }
        public string M00090 { get; set; }
        public string M00091 { get; set; }
        public string M00092 { get; set; }
        public string M00093 { get; set; }
        public string M00094 { get; set; }
        public string M00095 { get; set; }
        public string M00096 { get; set; }
        public string M00097 { get; set; }
        public string M00098 { get; set; }
        public string M00099 { get; set; }
        public string M0009A { get; set; }
        public string M0009B { get; set; }
        public string M0009C { get; set; }
        public string M0009D { get; set; }
        public string M0009E { get; set; }
        public string M0009F { get; set; }

        /// <summary>
        /// M000A0 is the captured-frame count message, with the count in {0}.
        /// </summary>
        public string M000A0 { get; set; }

        /// <summary>
        /// The label properties begin here. A label used as plain text needs no argument. If a
        /// label is ever passed through string.Format, a literal brace added to its value in the
        /// file would have to be doubled, or formatting throws.
        /// </summary>
        public string M00500 { get; set; }
        public string M00501 { get; set; }
        public string M00502 { get; set; }
        public string M00503 { get; set; }
        public string M00504 { get; set; }
        public string M00505 { get; set; }
        public string M00506 { get; set; }
        public string M00507 { get; set; }
        public string M00508 { get; set; }
        public string M00509 { get; set; }
        public string M0050A { get; set; }
        public string M0050B { get; set; }
        public string M0050C { get; set; }
        public string M0050D { get; set; }
        public string M0050E { get; set; }
        public string M0050F { get; set; }
        public string M00510 { get; set; }
        public string M00511 { get; set; }
        public string M00512 { get; set; }
        public string M00513 { get; set; }
        public string M00514 { get; set; }
        public string M00515 { get; set; }
        public string M00516 { get; set; }
        public string M00517 { get; set; }
        public string M00518 { get; set; }
        public string M00519 { get; set; }
        public string M0051A { get; set; }
        public string M0051B { get; set; }
        public string M0051C { get; set; }
        public string M0051D { get; set; }
        public string M0051E { get; set; }
        public string M0051F { get; set; }
        public string M00520 { get; set; }
        public string M00521 { get; set; }
        public string M00522 { get; set; }
        public string M00523 { get; set; }
        public string M00524 { get; set; }
        public string M00525 { get; set; }
        public string M00526 { get; set; }
        public string M00527 { get; set; }
        public string M00528 { get; set; }
        public string M00529 { get; set; }
        public string M0052A { get; set; }
        public string M0052B { get; set; }
        public string M0052C { get; set; }
        public string M0052D { get; set; }
        public string M0052E { get; set; }
        public string M0052F { get; set; }
        public string M00530 { get; set; }
        public string M00531 { get; set; }
        public string M00532 { get; set; }
        public string M00533 { get; set; }
        public string M00534 { get; set; }
        public string M00535 { get; set; }
        public string M00536 { get; set; }
        public string M00537 { get; set; }
        public string M00538 { get; set; }
        public string M00539 { get; set; }
        public string M0053A { get; set; }
        public string M0053B { get; set; }
        public string M0053C { get; set; }
        public string M0053D { get; set; }
        public string M0053E { get; set; }
        public string M0053F { get; set; }
        public string M00540 { get; set; }
        public string M00541 { get; set; }
        public string M00542 { get; set; }
        public string M00543 { get; set; }
        public string M00544 { get; set; }
        public string M00545 { get; set; }
        public string M00546 { get; set; }
        public string M00547 { get; set; }
        public string M00548 { get; set; }
        public string M00549 { get; set; }
        public string M0054A { get; set; }
        public string M0054B { get; set; }
        public string M0054C { get; set; }
        public string M0054D { get; set; }
        public string M0054E { get; set; }
        public string M0054F { get; set; }
        public string M00550 { get; set; }
        public string M00551 { get; set; }
        public string M00552 { get; set; }
        public string M00553 { get; set; }
        public string M00554 { get; set; }
        public string M00555 { get; set; }
        public string M00556 { get; set; }
        public string M00557 { get; set; }
        public string M00558 { get; set; }
        public string M00559 { get; set; }
        public string M0055A { get; set; }
        public string M0055B { get; set; }
        public string M0055C { get; set; }
        /// <summary>
        /// Data-folder setup and import-dialog texts. Values such as M01106 keep their {0} slot
        /// even when edited in the file, because callers still pass an argument for it.
        /// </summary>
        public string M01000 { get; set; }
        public string M01001 { get; set; }
        public string M01002 { get; set; }
        public string M01003 { get; set; }
        public string M01004 { get; set; }
        public string M01005 { get; set; }
        public string M01006 { get; set; }
        public string M01011 { get; set; }
        public string M01012 { get; set; }
        public string M01013 { get; set; }
        public string M01100 { get; set; }
        public string M01101 { get; set; }
        public string M01102 { get; set; }
        public string M01103 { get; set; }
        public string M01104 { get; set; }
        public string M01105 { get; set; }
        public string M01106 { get; set; }
        public string M01107 { get; set; }
        public string M01108 { get; set; }
        public string M01200 { get; set; }
        public string M01201 { get; set; }
        public string M01202 { get; set; }
        public string M01203 { get; set; }
        public string M01204 { get; set; }
        public string M01205 { get; set; }
        public string M01206 { get; set; }
        public string M01207 { get; set; }
        public string M01208 { get; set; }
        public string M01209 { get; set; }
        public string M01300 { get; set; }
        public string M01301 { get; set; }
        public string M01302 { get; set; }
        public string M01303 { get; set; }
        public string M01304 { get; set; }
        public string M01400 { get; set; }
        public string M01401 { get; set; }
        public string M01402 { get; set; }
        public string M01403 { get; set; }
        public string M01404 { get; set; }
        public string M01405 { get; set; }
        public string M01406 { get; set; }
        public string M01407 { get; set; }
        public string M01408 { get; set; }
        public string M01409 { get; set; }
        public string M01500 { get; set; }
        public string M01501 { get; set; }
        public string M01502 { get; set; }
        public string M01503 { get; set; }
        public string M01504 { get; set; }
        public string M01505 { get; set; }
        public string M01506 { get; set; }
        public string M01507 { get; set; }
        public string M01508 { get; set; }
        public string M01509 { get; set; }
        public string M0150A { get; set; }
        public string M0150B { get; set; }
        public string M0150C { get; set; }
        public string M0150D { get; set; }
        public string M0150E { get; set; }
        public string M0150F { get; set; }
        public string M01600 { get; set; }
        public string M01601 { get; set; }
        public string M01602 { get; set; }
        public string M01603 { get; set; }
        public string M01604 { get; set; }
        public string M01605 { get; set; }
        public string M01606 { get; set; }
        public string M01607 { get; set; }
        public string M01608 { get; set; }
        public string M01609 { get; set; }
        public string M0160A { get; set; }
        public string M0160B { get; set; }
        public string M0160C { get; set; }
        public string M0160D { get; set; }
        public string M0160E { get; set; }
        public string M0160F { get; set; }
        public string M01610 { get; set; }
        public string M01611 { get; set; }
        public string M01700 { get; set; }
        public string M01701 { get; set; }
        public string M01702 { get; set; }
        public string M01703 { get; set; }
        public string M01704 { get; set; }
        public string M01705 { get; set; }
        public string M01706 { get; set; }
        public string M01707 { get; set; }
        public string M01708 { get; set; }
        public string M01709 { get; set; }
        public string M0170A { get; set; }
        public string M0170B { get; set; }
        public string M0170C { get; set; }
        public string M0170D { get; set; }
        public string M0170E { get; set; }
        public string M0170F { get; set; }
        public string M01710 { get; set; }
        public string M01711 { get; set; }
        public string M01712 { get; set; }
        public string M01713 { get; set; }
        public string M01714 { get; set; }
        public string M01715 { get; set; }
        public string M01716 { get; set; }
        public string M01717 { get; set; }
        public string M01718 { get; set; }
        public string M01719 { get; set; }
        public string M0171A { get; set; }
        public string M0171B { get; set; }
        public string M0171C { get; set; }
        public string M0171D { get; set; }
        public string M0171E { get; set; }
        public string M0171F { get; set; }
        public string M01800 { get; set; }
        public string M01801 { get; set; }
        public string M01802 { get; set; }
        public string M01803 { get; set; }
        public string M01804 { get; set; }
        public string M01805 { get; set; }
        public string M01806 { get; set; }
        public string M01807 { get; set; }
        public string M01808 { get; set; }
        public string M01809 { get; set; }
        public string M0180A { get; set; }
        public string M0180B { get; set; }
        public string M0180C { get; set; }
        public string M0180D { get; set; }
        public string M0180E { get; set; }
        public string M0180F { get; set; }
        public string M01810 { get; set; }
        public string M01811 { get; set; }
        public string M01812 { get; set; }
        public string M01813 { get; set; }
        public string M01814 { get; set; }
        public string M01815 { get; set; }
        public string M01816 { get; set; }
        public string M01900 { get; set; }
        public string M01901 { get; set; }
        public string M01902 { get; set; }
        public string M01903 { get; set; }
        public string M01904 { get; set; }
        public string M01905 { get; set; }
        public string M01906 { get; set; }
        public string M01907 { get; set; }
        public string M01908 { get; set; }
        public string M01909 { get; set; }
        /// <summary>
        /// Tag-list texts. M0200A expects exactly two arguments, and an edited value that adds {2}
        /// would throw a FormatException at the callers that pass two.
        /// </summary>
        public string M02000 { get; set; }
        public string M02001 { get; set; }
        public string M02002 { get; set; }
        public string M02003 { get; set; }
        public string M02004 { get; set; }
        public string M02005 { get; set; }
        public string M02006 { get; set; }
        public string M02007 { get; set; }
        public string M02008 { get; set; }
        public string M02009 { get; set; }
        public string M0200A { get; set; }
        public string M0200B { get; set; }
        public string M0200C { get; set; }
        public string M0200D { get; set; }
        public string M0200E { get; set; }
        public string M0200F { get; set; }
        public string M02010 { get; set; }
        public string M02011 { get; set; }
        public string M02012 { get; set; }
        public string M02100 { get; set; }
        public string M02101 { get; set; }
        public string M02102 { get; set; }
        public string M02103 { get; set; }
        public string M02104 { get; set; }
        public string M02105 { get; set; }
        public string M02106 { get; set; }
        public string M02107 { get; set; }
        public string M02108 { get; set; }
        public string M02109 { get; set; }
        public string M0210A { get; set; }
        public string M0210B { get; set; }
        public string M0210C { get; set; }
        public string M0210D { get; set; }
        public string M0210E { get; set; }
        public string M0210F { get; set; }
        public string M02110 { get; set; }
        public string M02111 { get; set; }
        public string M02112 { get; set; }
        public string M02113 { get; set; }
        public string M02114 { get; set; }
        public string M02115 { get; set; }
        public string M02116 { get; set; }
        public string M02117 { get; set; }
        public string M02118 { get; set; }
        public string M02119 { get; set; }
        public string M0211A { get; set; }
        public string M0211B { get; set; }
        public string M0211C { get; set; }
        public string M0211D { get; set; }
        public string M0211E { get; set; }
        public string M0211F { get; set; }
        public string M02120 { get; set; }
        public string M02121 { get; set; }
        public string M02122 { get; set; }
        public string M02123 { get; set; }
        public string M02124 { get; set; }
        public string M02125 { get; set; }
        public string M02200 { get; set; }
        public string M02201 { get; set; }
        public string M02202 { get; set; }
        public string M02203 { get; set; }
        public string M02204 { get; set; }
        public string M02205 { get; set; }
        public string M02206 { get; set; }
        public string M02207 { get; set; }
        public string M02208 { get; set; }
        public string M02209 { get; set; }
        public string M02300 { get; set; }
        public string M02301 { get; set; }
        public string M02302 { get; set; }
        public string M02303 { get; set; }
        public string M02304 { get; set; }
        public string M02305 { get; set; }
        public string M02306 { get; set; }
        public string M02307 { get; set; }
        public string M02308 { get; set; }
        public string M02309 { get; set; }
        public string M0230A { get; set; }
        public string M0230B { get; set; }
        public string M0230C { get; set; }
        public string M0230D { get; set; }
        public string M0230E { get; set; }
        public string M0230F { get; set; }
        public string M02310 { get; set; }
        public string M02311 { get; set; }
        public string M02312 { get; set; }
        public string M02313 { get; set; }
        public string M02314 { get; set; }
        public string M02315 { get; set; }
        public string M02316 { get; set; }
        public string M02317 { get; set; }
        public string M02318 { get; set; }
        public string M02319 { get; set; }
        public string M0231A { get; set; }
        public string M0231B { get; set; }
        public string M0231C { get; set; }
        public string M0231D { get; set; }
        public string M0231E { get; set; }
        public string M0231F { get; set; }
        public string M02400 { get; set; }
        public string M02401 { get; set; }
        public string M02402 { get; set; }
        public string M02403 { get; set; }
        public string M02404 { get; set; }
        public string M02405 { get; set; }
        public string M02406 { get; set; }
        public string M02407 { get; set; }
        public string M02408 { get; set; }
        public string M02409 { get; set; }
        public string M0240A { get; set; }
        public string M0240B { get; set; }
        public string M0240C { get; set; }
        public string M0240D { get; set; }
        public string M0240E { get; set; }
        public string M0240F { get; set; }
        public string M02410 { get; set; }
        public string M02411 { get; set; }
        public string M02412 { get; set; }
        public string M02413 { get; set; }
        public string M02414 { get; set; }
        public string M02415 { get; set; }
        public string M02416 { get; set; }
        public string M02417 { get; set; }
        public string M02418 { get; set; }
        public string M02419 { get; set; }
        public string M0241A { get; set; }
        public string M02500 { get; set; }
        public string M02501 { get; set; }
        public string M02502 { get; set; }
        public string M02503 { get; set; }
        public string M02504 { get; set; }
        public string M02505 { get; set; }
        public string M02506 { get; set; }
        public string M02507 { get; set; }
        public string M02508 { get; set; }
        public string M02509 { get; set; }
        public string M0250A { get; set; }
        public string M0250B { get; set; }
        public string M0250C { get; set; }
        public string M0250D { get; set; }
        public string M0250E { get; set; }
        public string M0250F { get; set; }
        public string M02600 { get; set; }
        public string M02601 { get; set; }
        public string M02602 { get; set; }
        public string M02603 { get; set; }
        public string M02604 { get; set; }
        public string M02605 { get; set; }
        public string M02700 { get; set; }
        public string M02701 { get; set; }
        public string M02702 { get; set; }
        public string M02703 { get; set; }
        public string M02704 { get; set; }
        public string M02705 { get; set; }
        public string M02706 { get; set; }
        public string M02707 { get; set; }
        public string M02708 { get; set; }
        public string M02709 { get; set; }
        public string M0270A { get; set; }
        public string M02800 { get; set; }
        public string M02801 { get; set; }
        public string M02802 { get; set; }
        public string M02803 { get; set; }
        public string M02804 { get; set; }
        public string M02805 { get; set; }
        public string M02806 { get; set; }
        public string M02807 { get; set; }
        public string M02808 { get; set; }
        public string M02809 { get; set; }
        public string M0280A { get; set; }
        public string M0280B { get; set; }
        public string M0280C { get; set; }
        public string M0280D { get; set; }
        public string M0280E { get; set; }
        public string M0280F { get; set; }
        public string M02810 { get; set; }
        public string M02811 { get; set; }
        public string M02812 { get; set; }
        public string M02813 { get; set; }
        public string M02814 { get; set; }
        public string M02815 { get; set; }
        public string M02816 { get; set; }
        public string M02817 { get; set; }
        public string M02818 { get; set; }
        public string M02819 { get; set; }
        public string M02900 { get; set; }
        public string M02901 { get; set; }
        public string M02902 { get; set; }
        public string M02903 { get; set; }
        public string M02904 { get; set; }
        public string M02905 { get; set; }
        public string M02906 { get; set; }
        public string M02907 { get; set; }
        public string M02908 { get; set; }
        public string M02909 { get; set; }
        public string M0290A { get; set; }
        public string M0290B { get; set; }
        public string M0290C { get; set; }
        public string M0290D { get; set; }
        public string M0290E { get; set; }
        public string M0290F { get; set; }
        public string M02910 { get; set; }
        public string M02911 { get; set; }
        public string M02912 { get; set; }
        public string M02913 { get; set; }
        public string M02914 { get; set; }
        public string M02915 { get; set; }
        public string M02916 { get; set; }
        public string M02917 { get; set; }
        public string M02918 { get; set; }
        /// <summary>
        /// Import and export texts. The column numbers written inside these labels describe the CSV
        /// layout only as text, so a change to the layout also needs these labels updated.
        /// </summary>
        public string M03000 { get; set; }
        public string M03001 { get; set; }
        public string M03002 { get; set; }
        public string M03003 { get; set; }
        public string M03004 { get; set; }
        public string M03005 { get; set; }
        public string M03006 { get; set; }
        public string M03007 { get; set; }
        public string M03008 { get; set; }
        public string M03009 { get; set; }
        public string M0300A { get; set; }
        public string M0300B { get; set; }
        public string M0300C { get; set; }
        public string M0300D { get; set; }
        public string M0300E { get; set; }
        public string M0300F { get; set; }
        public string M03010 { get; set; }
        public string M03011 { get; set; }
        public string M03012 { get; set; }
        public string M03013 { get; set; }
        public string M03014 { get; set; }
        public string M03015 { get; set; }
        public string M03016 { get; set; }
        public string M03017 { get; set; }
        public string M03018 { get; set; }
        public string M03019 { get; set; }
        public string M0301A { get; set; }
        public string M0301B { get; set; }
        public string M0301C { get; set; }
        public string M0301D { get; set; }
        public string M0301E { get; set; }
        public string M0301F { get; set; }
        public string M03100 { get; set; }
        public string M03101 { get; set; }
        public string M03102 { get; set; }
        public string M03103 { get; set; }
        public string M03104 { get; set; }
        public string M03105 { get; set; }
        public string M03200 { get; set; }
        public string M03201 { get; set; }
        public string M03202 { get; set; }
        public string M03203 { get; set; }
        public string M03204 { get; set; }
        public string M03205 { get; set; }
        public string M03300 { get; set; }
        public string M03301 { get; set; }
        public string M03302 { get; set; }
        public string M03303 { get; set; }
        public string M03304 { get; set; }
        public string M03305 { get; set; }
        public string M03306 { get; set; }
        public string M03307 { get; set; }
        public string M03308 { get; set; }
        public string M03309 { get; set; }
        public string M0330A { get; set; }
        public string M0330B { get; set; }
        public string M0330C { get; set; }
        public string M0330D { get; set; }
        public string M0330E { get; set; }
        public string M0330F { get; set; }
        public string M03310 { get; set; }
        public string M03311 { get; set; }
        public string M03312 { get; set; }
        public string M03313 { get; set; }
        public string M03314 { get; set; }
        public string M03315 { get; set; }
        public string M03400 { get; set; }
        public string M03401 { get; set; }
        public string M03402 { get; set; }
        public string M03403 { get; set; }
        public string M03404 { get; set; }
        public string M03405 { get; set; }
        public string M03406 { get; set; }
        public string M03407 { get; set; }
        public string M03408 { get; set; }
        public string M03409 { get; set; }
        public string M03500 { get; set; }
        public string M03501 { get; set; }
        public string M03502 { get; set; }
        /// <summary>
        /// Format-error template with four slots. Its argument order is fixed by the indexes in
        /// M03503's text, not by the order of the labels.
        /// </summary>
        public string M03503 { get; set; }
        public string M03600 { get; set; }
        public string M03601 { get; set; }
        public string M03602 { get; set; }
        public string M03603 { get; set; }
        public string M03604 { get; set; }
        public string M03605 { get; set; }
        public string M03606 { get; set; }
        public string M03607 { get; set; }
        public string M03608 { get; set; }
        public string M03609 { get; set; }
        public string M0360A { get; set; }
        public string M0360B { get; set; }
        public string M0360C { get; set; }
        /// <summary>
        /// Frame-limit message. Its {0} should carry the same limit that is actually enforced,
        /// since the text contains no number of its own.
        /// </summary>
        public string M0360D { get; set; }
        public string M0360E { get; set; }
        public string M0360F { get; set; }
        public string M03610 { get; set; }
        public string M03611 { get; set; }
        public string M03612 { get; set; }
        public string M03613 { get; set; }
    }
}
