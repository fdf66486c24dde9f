/*
 * Adds a single tag node, given as a nested tag path, and exposes the outcome through Result and
 * NewTagArray. The base count is 1, so one AddTagNodeCmd is yielded. CmdSetEnd copies its result
 * and, only on success, the tag array of the created node. CmdExecEnd then logs the requested path
 * joined with "/" using one of two messages chosen by Result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace AssistCollector
{
    //===========================================================================
    //　指定したタグにタグを追加するプロセッサ
    public class AddTagNodeCmdProc : CmdProc
    {
        //　タグ追加コマンド
        AddTagNodeCmd currentAddTagCmd;
        //　識別子
        long identifier;
        //　ネストしたタグ
        string[] tagArray;

        //　追加したタグ
        public string[] NewTagArray { get; set; }

        //　追加成功か
        public bool Result { get; set; }

        public AddTagNodeCmdProc(long identifier, string[] tagArray)
                : base(1)
        {
            this.identifier = identifier;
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
            currentAddTagCmd = new AddTagNodeCmd(identifier, tagArray);
            yield return currentAddTagCmd;
        }

        public override void CmdSetEnd(int opeCount)
        {
            // Result is stored on the processor so callers can read the outcome after the run; on
            // failure NewTagArray is not assigned and keeps its previous value.
            Result = currentAddTagCmd.Result;
            if (Result == true)
            {
                NewTagArray = currentAddTagCmd.NewTagNode.TagArray;
            }
        }

        public override void CmdExecEnd(int okCount)
        {
            // Logs the requested tagArray rather than NewTagArray, so a path is available even
            // when the add failed.
            string TagLogStr = String.Join("/", tagArray);
            if (Result == true)
            {
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M0004F, TagLogStr));
            }
            else
            {
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00052, TagLogStr));
            }
        }
    }
}
