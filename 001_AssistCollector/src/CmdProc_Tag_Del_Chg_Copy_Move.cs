using System.Collections.Generic;

namespace AssistCollector
{
    /// <summary>
    /// B-tree largest public class DelTagNodeCmdProc.
    /// </summary>
    public class DelTagNodeCmdProc : CmdProc
    {
        /// <summary>
        /// current tag delete command
        /// </summary>
        private DelTagNodeCmd currentDelTagCmd;

        /// <summary>
        /// remove target tag file identifier
        /// </summary>
        private long identifier;

        /// <summary>
        /// removal targeting tag path
        /// </summary>
        private string[] tagArray;

        /// <summary>
        /// Gets or sets a path to the parent's tag after deleting.
        /// </summary>
        public string[] ParentTagArray { get; set; }
        /// <summary>
        /// Gets or sets the process result.
        /// </summary>
        public bool Result { get; set; }

        /// <summary>
        /// Initializes a new instance of the DelTagNodeCmdProc class.
        /// </summary>
        /// <param name="identifier">The delete tag large identifier.</param>
        /// <param name="tagArray">The delete Tag array.</param>
        public DelTagNodeCmdProc(long identifier, string[] tagArray)
            : base(1)
        {
            // Only stores the inputs; nothing is touched until the command is enumerated.
            this.identifier = identifier;
            this.tagArray = tagArray;
            // The base count of 1 matches the single delete command that GetCmdEnum yields.
            CloseAtOnce = true;
        }

        /// <summary>
        /// Prepare processing, while handing back result.
        /// </summary>
        /// <returns>True is successful, False means failure.</returns>
        public override bool CmdExecStart()
        {
            return true;
        }

        /// <summary>
        /// Set the tag Delete command once.
        /// </summary>
        /// <param name="opeCount">Number of operations. The value is zero origin.</param>
        /// <returns>Tag Delete command enumerator.</returns>
        public override IEnumerable<Cmd> GetCmdEnum(int opeCount)
        {
            // The field is assigned only when the iterator runs, so CmdSetEnd must not be called
            // before this enumeration has reached the yield.
            currentDelTagCmd = new DelTagNodeCmd(identifier, tagArray);
            yield return currentDelTagCmd;
        }

        /// <summary>
        /// Setup after processing.
        /// </summary>
        /// <param name="opeCount">Current number of operations. The value is zero origin.</param>
        public override void CmdSetEnd(int opeCount)
        {
            // This reads the command's state after it ran, so it depends on GetCmdEnum having been
            // enumerated first.
            this.Result = this.currentDelTagCmd.Result;
            // Exposes the parent's tag path so the caller can reselect the parent after the
            // deletion.
            this.ParentTagArray = this.currentDelTagCmd.ParentTagNode.TagArray;
        }

        /// <summary>
        /// All the process is finished.
        /// </summary>
        /// <param name="okCount">Number of normal processing.</param>
        public override void CmdExecEnd(int okCount)
        {
            // The path is joined for the log, for example {"a","b","c"} gives "a/b/c".
            string tag = string.Join("/", this.tagArray);
            if (Result)
            {
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00050, tag));
            }
            else
            {
                // M00052 is the failure message shared by delete, change, copy and move.
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00052, tag));
            }
        }
    }

    /// <summary>
    /// B-tree largest public class ChgTagCmdProc.
    /// </summary>
    public class ChgTagNodeCmdProc : CmdProc
    {
        /// <summary>
        /// tag Modifies the current command.
        /// </summary>
        private ChgTagNodeCmd currentChgTagCmd;

        /// <summary>
        /// identifier of modified target tag file
        /// </summary>
        private long identifier;

        /// <summary>
        /// Modify the tag target
        /// </summary>
        private string[] tagArray;

        /// <summary>
        /// modified tag
        /// </summary>
        private string newTagName;

        /// <summary>
        /// Gets or sets the tag path after modification.
        /// </summary>
        public string[] NewTagArray { get; set; }

        /// <summary>
        /// Gets or sets the process result.
        /// </summary>
        public bool Result { get; set; }

        /// <summary>
        /// Initializes a new instance of the ChgTagCmdProc class.
        /// </summary>
        /// <param name="identifier">Modified tag identifier.</param>
        /// <param name="tagArray">Modifies Tag array.</param>
        /// <param name="newTagName">The tag was fixed.</param>
        public ChgTagNodeCmdProc(long identifier, string[] tagArray, string newTagName)
            : base(1)
        {
            // Only stores the inputs; the rename happens inside ChgTagNodeCmd.
            this.identifier = identifier;
            this.tagArray = tagArray;
            this.newTagName = newTagName;
            // The base count of 1 matches the single change command that GetCmdEnum yields.
            CloseAtOnce = true;
        }

        /// <summary>
        /// Prepare processing, while handing back result.
        /// </summary>
        /// <returns>True is successful, False means failure.</returns>
        public override bool CmdExecStart()
        {
            return true;
        }

        /// <summary>
        /// Set the tag change command once.
        /// </summary>
        /// <param name="opeCount">Number of operations. The value is zero origin.</param>
        /// <returns>Tag change command enumerator.</returns>
        public override IEnumerable<Cmd> GetCmdEnum(int opeCount)
        {
            // The field is assigned only when the iterator runs, so CmdSetEnd relies on this
            // enumeration having happened.
            currentChgTagCmd = new ChgTagNodeCmd(identifier, tagArray, newTagName);
            yield return currentChgTagCmd;
        }

        /// <summary>
        /// Setup after processing.
        /// </summary>
        /// <param name="opeCount">Current number of operations. The value is zero origin.</param>
        public override void CmdSetEnd(int opeCount)
        {
            this.Result = this.currentChgTagCmd.Result;
            // NewTagNode is read only after a success, so NewTagArray stays null when the rename
            // fails.
            if (Result)
            {
                this.NewTagArray = this.currentChgTagCmd.NewTagNode.TagArray;
            }
        }

        /// <summary>
        /// All the process is finished.
        /// </summary>
        /// <param name="okCount">Number of normal processing.</param>
        public override void CmdExecEnd(int okCount)
        {
            // The log uses the path from before the rename, joined with "/".
            string tag = string.Join("/", this.tagArray);
            if (Result)
            {
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00051, tag));
            }
            else
            {
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00052, tag));
            }
        }
    }

    /// <summary>
    /// B-tree largest public class CopyTagCmdProc.
    /// </summary>
    public class CopyTagNodeCmdProc : CmdProc
    {
        /// <summary>
        /// current tag copy command
        /// </summary>
        private CopyTagNodeCmd currentCopyTagCmd;

        /// <summary>
        /// source identifier
        /// </summary>
        private long identifier;

        /// <summary>
        /// copy destination identifier
        /// </summary>
        private long destIdentifier;

        /// <summary>
        /// Tag path of the copy source
        /// </summary>
        private string[] tagArray;

        /// <summary>
        /// tag path of the copy destination
        /// </summary>
        private string[] destTagArray;

        /// <summary>
        /// Gets or sets the process result.
        /// </summary>
        public bool Result { get; set; }

        /// <summary>
        /// Initializes a new instance of the CopyTagCmdProc class.
        /// </summary>
        /// <param name="identifier">Origin tag identifier.</param>
        /// <param name="tagArray">Tag in the copy of the origin array.</param>
        /// <param name="destIdentifier">Destination tag identifier.</param>
        /// <param name="destTagArray">The tag array of the destination.</param>
        public CopyTagNodeCmdProc(long identifier, string[] tagArray, long destIdentifier, string[] destTagArray)
            : base(1)
        {
            // Both source and destination are stored and handed unchanged to CopyTagNodeCmd.
            this.identifier = identifier;
            this.destIdentifier = destIdentifier;
            this.tagArray = tagArray;
            this.destTagArray = destTagArray;
            CloseAtOnce = true;
        }

        /// <summary>
        /// Prepare processing, while handing back result.
        /// </summary>
        /// <returns>True is successful, False means failure.</returns>
        public override bool CmdExecStart()
        {
            return true;
        }

        /// <summary>
        /// Set the tag copy command once.
        /// </summary>
        /// <param name="opeCount">Number of operations. The value is zero origin.</param>
        /// <returns>Tag copy command enumerator.</returns>
        public override IEnumerable<Cmd> GetCmdEnum(int opeCount)
        {
            // The field is assigned only when the iterator runs; CmdSetEnd reads it afterwards.
            currentCopyTagCmd = new CopyTagNodeCmd(identifier, tagArray, destIdentifier, destTagArray);
            yield return currentCopyTagCmd;
        }

        /// <summary>
        /// Setup after processing.
        /// </summary>
        /// <param name="opeCount">Current number of operations. The value is zero origin.</param>
        public override void CmdSetEnd(int opeCount)
        {
            this.Result = this.currentCopyTagCmd.Result;
        }

        /// <summary>
        /// All the process is finished.
        /// </summary>
        /// <param name="okCount">Number of normal processing.</param>
        public override void CmdExecEnd(int okCount)
        {
            // The log names the source path, not the destination.
            string tag = string.Join("/", this.tagArray);
            if (Result)
            {
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00059, tag));
            }
            else
            {
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00052, tag));
            }
        }
    }

    /// <summary>
    /// B-tree largest public class MoveTagCmdProc.
    /// </summary>
    public class MoveTagNodeCmdProc : CmdProc
    {
        /// <summary>
        /// Current tag move command
        /// </summary>
        private MoveTagNodeCmd currentMoveTagCmd;

        /// <summary>
        /// source identifier
        /// </summary>
        private long identifier;

        /// <summary>
        /// Move destination identifier
        /// </summary>
        private long destIdentifier;

        /// <summary>
        /// Tag path of the moving source
        /// </summary>
        private string[] tagArray;

        /// <summary>
        /// movement destination tag path
        /// </summary>
        private string[] destTagArray;

        /// <summary>
        /// Gets or sets the process result.
        /// </summary>
        public bool Result { get; set; }

        /// <summary>
        /// Initializes a new instance of the MoveTagCmdProc class.
        /// </summary>
        /// <param name="identifier">Origin tag identifier.</param>
        /// <param name="tagArray">Origin of the tag to be moved array.</param>
        /// <param name="destIdentifier">Destination tag identifier.</param>
        /// <param name="destTagArray">The tag array of the destination.</param>
        public MoveTagNodeCmdProc(long identifier, string[] tagArray, long destIdentifier, string[] destTagArray)
            : base(1)
        {
            // Both source and destination are stored and handed unchanged to MoveTagNodeCmd.
            this.identifier = identifier;
            this.destIdentifier = destIdentifier;
            this.tagArray = tagArray;
            this.destTagArray = destTagArray;
            CloseAtOnce = true;
        }

        /// <summary>
        /// Prepare processing, while handing back result.
        /// </summary>
        /// <returns>True is successful, False means failure.</returns>
        public override bool CmdExecStart()
        {
            return true;
        }

        /// <summary>
        /// 与えられたタグ移動Cmdを1つ登録する
        /// </summary>
        /// <param name="opeCount">Number of operations. The value is zero origin.</param>
        /// <returns>Tag move command enumerator.</returns>
        public override IEnumerable<Cmd> GetCmdEnum(int opeCount)
        {
            // The field is assigned only when the iterator runs; CmdSetEnd reads it afterwards.
            currentMoveTagCmd = new MoveTagNodeCmd(identifier, tagArray, destIdentifier, destTagArray);
            yield return currentMoveTagCmd;
        }

        /// <summary>
        /// Setup after processing.
        /// </summary>
        /// <param name="opeCount">Current number of operations. The value is zero origin.</param>
        public override void CmdSetEnd(int opeCount)
        {
            this.Result = this.currentMoveTagCmd.Result;
        }

        /// <summary>
        /// All the process is finished.
        /// </summary>
        /// <param name="okCount">Number of normal processing.</param>
        public override void CmdExecEnd(int okCount)
        {
            // The log names the source path from before the move.
            string tag = string.Join("/", this.tagArray);
            if (Result)
            {
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00058, tag));
            }
            else
            {
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00052, tag));
            }
        }
    }
}
