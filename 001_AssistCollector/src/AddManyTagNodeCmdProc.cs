/*
 * Adds several child tags under one shared parent tag path, one AddTagNodeCmd per entry of
 * tagArray. The base count is tagArray.Length, and GetCmdEnum must get an index below it because
 * it indexes tagArray. For each index it appends tagArray[opeCount] to a copy of baseTagArray and
 * yields one command, keeping it in currentAddTagCmd. CmdSetEnd reads that field, so it must
 * follow the same index's enumeration, and it writes one success or failure log line per tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace AssistCollector
{
    //===========================================================================
    //　指定したタグにタグを追加するプロセッサ
    public class AddManyTagNodeCmdProc : CmdProc
    {
        //　タグ追加コマンド
        AddTagNodeCmd currentAddTagCmd;
        //　識別子
        long identifier;
        //　親タグ
        string[] baseTagArray;
        //　追加するタグ
        string[] tagArray;

        /// <summary>
        /// tagArray must be non-null, since its Length is read for the base call before the body
        /// runs.
        /// </summary>
        public AddManyTagNodeCmdProc(long identifier, string[] baseTagArray, string[] tagArray) 
                : base(tagArray.Length)
        {
            this.identifier = identifier;
            this.baseTagArray = baseTagArray;
            this.tagArray = tagArray;
            CloseAtOnce = true;
        }

        //------------------------------------------------------------
        //　プロセッサ実行前条件取得
        //
        //　引き数
        //　戻り値　　：成功か否か
        public override bool CmdExecStart()
        {
            return (true);
        }

        //------------------------------------------------------------
        //　コマンドを列挙
        //
        //　引き数
        //　戻り値　　：なし
        public override IEnumerable<Cmd> GetCmdEnum(int opeCount)
        {
            // Copies baseTagArray so the shared parent array is never modified; e.g. base
            // {"a","b"} with tagArray[1]="d" gives {"a","b","d"}.
            List<string> tagList = new List<string>(baseTagArray);
            tagList.Add(tagArray[opeCount]);

            currentAddTagCmd = new AddTagNodeCmd(identifier, tagList.ToArray());
            yield return currentAddTagCmd;
        }

        public override void CmdSetEnd(int opeCount)
        {
            // Joins the command's tag path with "/" for the log line; CmdSetEnd logs with M0004F
            // when the command reported success and M00052 otherwise.
            string TagLogStr = String.Join("/", currentAddTagCmd.TagArray);
            if (currentAddTagCmd.Result)
            {
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M0004F, TagLogStr));
            }
            else
            {
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00052, TagLogStr));
            }
        }

        public override void CmdExecEnd(int okCount)
        {
        }
    }
}
