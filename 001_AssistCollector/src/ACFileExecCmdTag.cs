/*
 * Undoable commands that edit tag trees: adding, deleting, renaming, copying and moving nodes, and
 * adding, deleting and renaming whole trees. Nodes are addressed by a tree identifier and a tag
 * array, the path of names from the root, and are fetched with GetNode, whose second argument asks
 * it to create missing nodes. Node deletion removes nothing from the tree; it sets IsDeleted on a
 * node and its live descendants, and rollback clears those flags again. Each successful command
 * returns its inverse as undo and raises TagChanged. The batch commands run single-node commands
 * and gather their undos, so a node delete is undone by re-adding every path it flagged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;
using System.Security.Cryptography;

namespace AssistCollector
{
    /// <summary>
    /// Delete Many Tag Nodes Command
    /// </summary>
    public class DelManyTagNodesCmd : Cmd
    {
        /// <summary>
        /// Tree that every queued deletion and the combined undo refer to.
        /// </summary>
        private long identifier;

        /// <summary>
        /// Deletions run in the order they were added.
        /// </summary>
        private List<DelTagNodeCmd> cmdList = null;

        /// <summary>
        /// Result
        /// </summary>
        public bool Result { get; set; }

        /// <summary>
        /// Delete Many Tag Nodes
        /// </summary>
        /// <param name="identifier">Target Tag Tree Identifier</param>
        public DelManyTagNodesCmd(long identifier)
        {
            this.identifier = identifier;
            this.cmdList = new List<DelTagNodeCmd>();
        }

        /// <summary>
        /// Add Cmd
        /// </summary>
        /// <param name="tagArray">Node Tag Array</param>
        public void Add(string[] tagArray)
        {
            // Queues a deletion of the node at tagArray in this command's tree.
            cmdList.Add(new DelTagNodeCmd(identifier, tagArray));
        }


        /// <summary>
        /// Add Cmd
        /// </summary>
        /// <param name="cmd">Delete Tag Node Cmd</param>
        public void Add(DelTagNodeCmd cmd)
        {
            // Queues an already built deletion; AddManyTagNodesCmd uses this to hand over the
            // undos it gathers.
            cmdList.Add(cmd);
        }

        /// <summary>
        /// Execute Node Delete Command
        /// </summary>
        /// <param name="undoCmd">Undo Command Cmd</param>
        protected override bool _exec(out Cmd undoCmd)
        {
            // Collects the paths flagged by every deletion, so a single AddManyTagNodesCmd re-adds
            // them all.
            AddManyTagNodesCmd retCmd = new AddManyTagNodesCmd(identifier);

            Cmd undoResultCmd;
            foreach (DelTagNodeCmd cmd in cmdList)
            {
                // A failed deletion, or one without an undo, is skipped. The cast holds because
                // DelTagNodeCmd's undo is always an AddManyTagNodesCmd, and its CmdList is merged
                // here rather than nested.
                if (Cmd.Status.Success == cmd.Exec(out undoResultCmd) && undoResultCmd != null)
                {
                    retCmd.CmdList.AddRange(((AddManyTagNodesCmd)undoResultCmd).CmdList);
                }
            }

            // Success is reported even if every queued deletion failed, in which case the undo is
            // empty.
            undoCmd = retCmd;
            Result = true;

            return true;
        }
    }

    /// <summary>
    /// Add Many Tag NodesCommand
    /// </summary>
    public class AddManyTagNodesCmd : Cmd
    {
        private long identifier;

        /// <summary>
        /// Exposed so DelManyTagNodesCmd can merge the lists of several undos into one.
        /// </summary>
        private List<AddTagNodeCmd> cmdList = null;

        /// <summary>
        /// Command List
        /// </summary>
        public List<AddTagNodeCmd> CmdList { get { return cmdList; } }
       
        /// <summary>
        /// Result
        /// </summary>
        public bool Result { get; set; }

        /// <summary>
        /// Add Many Tag Nodes
        /// </summary>
        /// <param name="identifier">Target Tag Tree Identifier</param>
        public AddManyTagNodesCmd(long identifier)
        {
            this.identifier = identifier;
            this.cmdList = new List<AddTagNodeCmd>();
        }

        /// <summary>
        /// Add Cmd
        /// </summary>
        /// <param name="tagArray">Node Tag Array</param>
        public void Add(string[] tagArray)
        {
            cmdList.Add(new AddTagNodeCmd(identifier, tagArray));
        }

        /// <summary>
        /// Execute Node Add Command
        /// </summary>
        /// <param name="undoCmd">Undo Command Cmd</param>
        protected override bool _exec(out Cmd undoCmd)
        {
            // Each AddTagNodeCmd's undo is a DelTagNodeCmd for the same path, so the combined undo
            // deletes the paths in the order they were added.
            DelManyTagNodesCmd retCmd = new DelManyTagNodesCmd(identifier);

            Cmd undoResultCmd;
            foreach (AddTagNodeCmd cmd in cmdList)
            {
                // Only successful adds contribute, because a path that could not be created has
                // nothing to delete on undo.
                if (Cmd.Status.Success == cmd.Exec(out undoResultCmd) && undoResultCmd != null)
                {
                    retCmd.Add((DelTagNodeCmd)undoResultCmd);
                } 
            }

            // As in the delete batch, success is reported whatever the single adds returned.
            undoCmd = retCmd;
            Result = true;

            return true;
        }
    }

    /// <summary>
    /// Tag Node create Command
    /// </summary>
    public class AddTagNodeCmd : Cmd
    {
        private long identifier;

        /// <summary>
        /// Root-to-node path of names, e.g. {"A", "B"} for node B under A.
        /// </summary>
        private string[] tagArray;

        /// <summary>
        /// New Node Tag Array
        /// </summary>
        public string[] TagArray { get { return tagArray; } }

        /// <summary>
        /// New TagNode
        /// </summary>
        public TagNode NewTagNode { get; set; }
        
        /// <summary>
        /// Result
        /// </summary>
        public bool Result { get; set; }

        /// <summary>
        /// Tag Node create Command
        /// </summary>
        /// <param name="identifier">Target Tag Tree Identifier</param>
        /// <param name="tagArray">New Node Tag Array</param>
        public AddTagNodeCmd(long identifier, string[] tagArray)
        {
            this.identifier = identifier;
            this.tagArray = tagArray;
        }

        /// <summary>
        /// Execute Tag Node create Command
        /// </summary>
        /// <param name="undoCmd">Undo Command Cmd</param>
        protected override bool _exec(out Cmd undoCmd)
        {
            undoCmd = null;

            // An unknown tree identifier fails with no undo.
            TagTree tagTree = ResMgr.TagTreeList.GetTagTree(identifier);

            if (tagTree == null)
            {
                return false;
            }

            // With the create flag true, GetNode builds any missing part of the path, and a null
            // from it is taken as failure.
            NewTagNode = tagTree.GetNode(tagArray, true);
            if (NewTagNode == null)
            {
                return false;
            }

            // The undo flags the node at the same path as deleted, along with its live
            // descendants.
            undoCmd = new DelTagNodeCmd(identifier, tagArray);

            ACFileSys.Getinstance().TagChangedRaiseEvent(new ACTagChangedEventArgs(identifier, tagArray, ACParentAction.Change));

            Result = true;

            return true;
        }
    }

    /// <summary>
    /// Tag Node delete Command
    /// </summary>
    public class DelTagNodeCmd : Cmd
    {
        private long identifier;

        private string[] tagArray;

        /// <summary>
        /// Parent Node
        /// </summary>
        public TagNode ParentTagNode { get; set; }

        /// <summary>
        /// Result
        /// </summary>
        public bool Result { get; set; }

        /// <summary>
        /// Tag Node delete Command
        /// </summary>
        /// <param name="identifier">Target Tag Tree Identifier</param>
        /// <param name="tagArray">Node Tag Array</param>
        public DelTagNodeCmd(long identifier, string[] tagArray)
        {
            this.identifier = identifier;
            this.tagArray = tagArray;
        }

        /// <summary>
        /// Execute Tag Node delete Command
        /// </summary>
        /// <param name="undoCmd">Undo Command Cmd</param>
        protected override bool _exec(out Cmd undoCmd)
        {
            // The undo is built while nodes are flagged, so it names exactly the paths this
            // command changed.
            AddManyTagNodesCmd retUndo = new AddManyTagNodesCmd(identifier);

            undoCmd = null;

            TagTree tagTree = ResMgr.TagTreeList.GetTagTree(identifier);
            if (tagTree == null)
            {
                return false;
            }

            // With the create flag false, a path that is not in the tree fails without changing
            // anything.
            TagNode tNode = tagTree.GetNode(tagArray, false);
            if (tNode == null)
            {
                return false;
            }

            // The node's own path is the first entry in the undo.
            tNode.IsDeleted = true;
            retUndo.Add(tagArray);
            // Descendants that were already flagged stay out of the undo, so undoing does not
            // bring back nodes that were deleted before this command.
            foreach (TagNode node in tNode.EnumSubFolders())
            {
                if (!node.IsDeleted)
                {
                    node.IsDeleted = true; // del sub nodes
                    retUndo.Add(node.TagArray);
                }
            }

            undoCmd = retUndo;
            ACFileSys.Getinstance().TagChangedRaiseEvent(new ACTagChangedEventArgs(identifier, tagArray, ACParentAction.Change));

            // Parent of the deleted node, set only on success.
            ParentTagNode = tNode.Parent;
            Result = true;

            return true;
        }
    }

    /// <summary>
    /// Tag Node change Command
    /// </summary>
    public class ChgTagNodeCmd : Cmd
    {
        private long identifier = 0;

        private string[] tagArray = new string[0];

        private string newTagName = "";

        /// <summary>
        /// New TagNode
        /// </summary>
        public TagNode NewTagNode { get; set; }

        /// <summary>
        /// Result
        /// </summary>
        public bool Result { get; set; }

        /// <summary>
        /// Tag Node change Command
        /// </summary>
        public ChgTagNodeCmd(long identifier, string[] tagArray, string newTagName)
        {
            this.identifier = identifier;
            this.tagArray = tagArray;
            this.newTagName = newTagName;
        }

        /// <summary>
        /// Execute Tag Node change Command
        /// </summary>
        /// <param name="undoCmd">Undo Command Cmd</param>
        protected override bool _exec(out Cmd undoCmd)
        {
            undoCmd = null;

            TagTree tagTree = ResMgr.TagTreeList.GetTagTree(identifier);
            if (tagTree == null)
            {
                return false;
            }

            // The node to rename must already exist.
            TagNode tnode = tagTree.GetNode(tagArray, false);
            if (tnode == null)
            {
                return false;
            }

            string oldTagName = tnode.TagName;

            // Only the last name changes: tagArray {"A", "B"} with newTagName "C" gives
            // destTagArray {"A", "C"}; tagArray needs at least one element for this index.
            int len = tagArray.Length - 1;
            List<string> destTagArray = new List<string>(tagArray);
            destTagArray[len] = newTagName;

            // Another node already at the destination path makes the rename fail with nothing
            // changed; getting the same node back, e.g. when the name is unchanged, is allowed.
            TagNode destTnode = tagTree.GetNode(destTagArray.ToArray(), false);
            if (destTnode != null && !destTnode.Equals(tnode))
            {
                return false;
            }

            // Creates the destination node, or returns the source node itself when the names
            // match.
            TagNode newTnode = tagTree.GetNode(destTagArray.ToArray(), true);
            if (newTnode == null)
            {
                return false;
            }
            else if (newTnode.Equals(tnode))
            {
                // Same node, so nothing is moved, but the undo and the event are still produced
                // below.
                Result = true;
            }
            else
            {
                // The rename is done by re-creation: the old node and its live descendants are
                // flagged deleted and their paths recreated under the new name.
                tnode.IsDeleted = true; // del nodes
                List<string[]> movingToArrayTags = new List<string[]>();
                List<TagNode> movingFromTag = new List<TagNode>();
                foreach (TagNode node in tnode.EnumSubFolders())
                {
                    if (!node.IsDeleted)
                    {
                        node.IsDeleted = true;
                        movingFromTag.Add(node);
                        movingToArrayTags.Add(node.TagArray);
                        // Rewrites the name at index len in the descendant's path, e.g. {"A", "B",
                        // "D"} becomes {"A", "C", "D"}.
                        movingToArrayTags[movingToArrayTags.Count - 1][len] = newTagName;
                    }
                }

                Result = true;
                // Creates each renamed path in turn; the first null from GetNode stops the loop
                // and leads to the rollback below.
                for (int i = 0; i < movingToArrayTags.Count; i++)
                {// is crash test
                    if (tagTree.GetNode(movingToArrayTags[i], true) == null)
                    {
                        Result = false;
                        break;
                    }
                }

                // Rollback flags the new node and everything under it as deleted, then clears the
                // flag on exactly the nodes flagged above.
                if (!Result)
                {
                    foreach (TagNode node in newTnode.EnumSubFolders())
                    {
                        node.IsDeleted = true;
                    }
                    newTnode.IsDeleted = true;

                    foreach (TagNode node in movingFromTag)
                    {
                        node.IsDeleted = false;
                    }
                    tnode.IsDeleted = false;

                    return false;
                }
            }

            // Undo renames the node at its new path back to oldTagName, which runs this same logic
            // in reverse.
            undoCmd = new ChgTagNodeCmd(identifier, newTnode.TagArray, oldTagName); // Undo
            // The event carries the path from before the rename.
            ACFileSys.Getinstance().TagChangedRaiseEvent(new ACTagChangedEventArgs(identifier, tagArray, ACParentAction.Change));

            NewTagNode = newTnode;

            return true;
        }
    }

    /// <summary>
    /// Tag Node copy Command
    /// </summary>
    public class CopyTagNodeCmd : Cmd
    {
        /// <summary>
        /// Source tree; the destination can be the same tree or another one.
        /// </summary>
        private long identifier;

        private long destIdentifier;

        private string[] tagArray;

        private string[] destTagArray;

        /// <summary>
        /// Result
        /// </summary>
        public bool Result { get; set; }

        /// <summary>
        /// Tag Node copy Command
        /// </summary>
        /// <param name="identifier">Target Tag Tree Identifier</param>
        /// <param name="tagArray">Node Tag Array</param>
        /// <param name="destIdentifier">Destination Tag Tree Identifier</param>
        /// <param name="destTagArray">Destination Node Tag Array</param>
        public CopyTagNodeCmd(long identifier, string[] tagArray, long destIdentifier, string[] destTagArray)
        {
            this.identifier = identifier;
            this.destIdentifier = destIdentifier;
            this.tagArray = tagArray;
            this.destTagArray = destTagArray;
        }

        /// <summary>
        /// Execute Tag Node copy Command
        /// </summary>
        /// <param name="undoCmd">Undo Command Cmd</param>
        protected override bool _exec(out Cmd undoCmd)
        {
            undoCmd = null;

            TagTree srcTagTree = ResMgr.TagTreeList.GetTagTree(identifier);
            if (srcTagTree == null)
            {
                return false;
            }

            TagNode srcNode = srcTagTree.GetNode(tagArray, false);
            if (srcNode == null)
            {
                return false;
            }

            TagTree destTagTree = ResMgr.TagTreeList.GetTagTree(destIdentifier);
            if (destTagTree == null)
            {
                return false;
            }

            // The destination parent must already exist, because it is looked up without the
            // create flag.
            TagNode destNode = destTagTree.GetNode(destTagArray, false);
            if (destNode == null)
            {
                return false;
            }

            // The copy takes the source node's last name and goes under destTagArray, e.g. source
            // {"A", "B"} copied into {"X"} gives {"X", "B"}.
            int len = tagArray.Length - 1;
            List<string> nodeArray = new List<string>(destTagArray);
            nodeArray.Add(tagArray[len]);

            // An existing node at that path makes the copy fail before anything is created.
            if (destTagTree.GetNode(nodeArray.ToArray(), false) != null)
            {
                return false;
            }

            TagNode destNewNode = destTagTree.GetNode(nodeArray.ToArray(), true);
            if (destNewNode == null)
            {
                return false;
            }

            //copy subnodes
            List<string[]> subNodes = new List<string[]>();
            // The source is left untouched, and only its live descendants are copied.
            foreach (TagNode node in srcNode.EnumSubFolders())
            {
                if (!node.IsDeleted)
                {
                    List<string> subnode = new List<string>();
                    subnode.AddRange(destTagArray);
                    // Keeps the descendant's path from index len onward, e.g. {"A", "B", "C"} with
                    // len 1 becomes {"X", "B", "C"}.
                    for (int i = len; i < node.TagArray.Length; i++)
                    {
                        subnode.Add(node.TagArray[i]);
                    }
                    subNodes.Add(subnode.ToArray());
                }
            }

            Result = true;
            // Creates the paths in enumeration order; the first failure stops the loop, and the
            // partial copy is flagged deleted below.
            for (int i = 0; i < subNodes.Count; i++)
            {// is crash test
                if (destTagTree.GetNode(subNodes[i], true) == null)
                {
                    Result = false;
                    break;
                }
            }

            if (!Result)
            {
                foreach (TagNode node in destNewNode.EnumSubFolders())
                {
                    node.IsDeleted = true;
                }
                destNewNode.IsDeleted = true;
                return false;
            }

            // Undo deletes the copied node and its descendants in the destination tree.
            undoCmd = new DelTagNodeCmd(destIdentifier, destNewNode.TagArray); // Undo
            ACFileSys.Getinstance().TagChangedRaiseEvent(new ACTagChangedEventArgs(destIdentifier, destNewNode.TagArray, ACParentAction.Change));

            return true;
        }
    }

    /// <summary>
    /// Tag Node move Command
    /// </summary>
    public class MoveTagNodeCmd : Cmd
    {
        private long identifier;

        private long destIdentifier;

        private string[] tagArray;

        private string[] destTagArray;

        /// <summary>
        /// Result
        /// </summary>
        public bool Result { get; set; }

        /// <summary>
        /// Tag Node move Command
        /// </summary>
        /// <param name="identifier">Target Tag Tree Identifier</param>
        /// <param name="tagArray">Path Name</param>
        /// <param name="destIdentifier">Destination Tag Tree Identifier</param>
        /// <param name="destTagArray">Destination Path Name</param>
        public MoveTagNodeCmd(long identifier, string[] tagArray, long destIdentifier, string[] destTagArray)
        {
            this.identifier = identifier;
            this.destIdentifier = destIdentifier;
            this.tagArray = tagArray;
            this.destTagArray = destTagArray;
        }

        /// <summary>
        /// Execute Tag Node move Command
        /// </summary>
        /// <param name="undoCmd">Undo Command Cmd</param>
        protected override bool _exec(out Cmd undoCmd)
        {
            undoCmd = null;

            TagTree srcTagTree = ResMgr.TagTreeList.GetTagTree(identifier);
            if (srcTagTree == null)
            {
                return false;
            }

            TagNode srcNode = srcTagTree.GetNode(tagArray, false);
            if (srcNode == null)
            {
                return false;
            }

            // Source and destination trees and nodes are each looked up first, and any missing one
            // fails with no change.
            TagTree destTagTree = ResMgr.TagTreeList.GetTagTree(destIdentifier);
            if (destTagTree == null)
            {
                return false;
            }

            TagNode destNode = destTagTree.GetNode(destTagArray, false);
            if (destNode == null)
            {
                return false;
            }

            // Destination path is built as in CopyTagNodeCmd, by appending the source's last name
            // to destTagArray.
            int len = tagArray.Length - 1;
            List<string> nodeArray = new List<string>(destTagArray);
            nodeArray.Add(tagArray[len]);

            // Moving onto a name that already exists fails before any change.
            if (destTagTree.GetNode(nodeArray.ToArray(), false) != null)
            {
                return false;
            }

            TagNode destNewNode = destTagTree.GetNode(nodeArray.ToArray(), true);
            if (destNewNode == null)
            {
                return false;
            }

            //move subnodes
            srcNode.IsDeleted = true;
            // Unlike a copy, the source node and its live descendants are flagged deleted, and the
            // flagged descendants are kept in nodes for rollback.
            List<string[]> subNodes = new List<string[]>();
            List<TagNode> nodes = new List<TagNode>();
            foreach (TagNode node in srcNode.EnumSubFolders())
            {
                if (!node.IsDeleted)
                {
                    node.IsDeleted = true;
                    nodes.Add(node);
                    List<string> subnode = new List<string>();
                    subnode.AddRange(destTagArray);
                    for (int i = len; i < node.TagArray.Length; i++)
                    {
                        subnode.Add(node.TagArray[i]);
                    }
                    subNodes.Add(subnode.ToArray());
                }
            }

            // Each moved path is created under the destination; the first null ends the loop with
            // Result false.
            Result = true;
            for (int i = 0; i < subNodes.Count; i++)
            {// is crash test
                if (destTagTree.GetNode(subNodes[i], true) == null)
                {
                    Result = false;
                    break;
                }
            }

            // Rollback flags everything built under the new node and clears the flag on the source
            // node and on the descendants this command flagged.
            if (!Result)
            {
                foreach (TagNode node in destNewNode.EnumSubFolders())
                {
                    node.IsDeleted = true;
                }
                destNewNode.IsDeleted = true;
                foreach (TagNode node in nodes)
                {
                    node.IsDeleted = false;
                }
                srcNode.IsDeleted = false;

                return false;
            }

            // Undo moves the node from its new path back under the original parent's path in the
            // source tree, which needs the source node to have a parent.
            undoCmd = new MoveTagNodeCmd(destIdentifier, destNewNode.TagArray, identifier, srcNode.Parent.TagArray); // Undo
            // Both trees get an event, one for the old path and one for the new path.
            ACFileSys.Getinstance().TagChangedRaiseEvent(new ACTagChangedEventArgs(identifier, srcNode.TagArray, ACParentAction.Change));
            ACFileSys.Getinstance().TagChangedRaiseEvent(new ACTagChangedEventArgs(destIdentifier, destNewNode.TagArray, ACParentAction.Change));
            return true;
        }
    }

    /// <summary>
    /// Create New Tag Tree Command
    /// </summary>
    public class AddTagTreeCmd : Cmd
    {
        /// <summary>
        /// Tree whose live nodes are copied into the new tree; null gives an empty tree.
        /// </summary>
        private TagTree orgTree;

        /// <summary>
        /// Newly created Tag Tree
        /// </summary>
        public TagTree NewTagTree { get; set; }

        /// <summary>
        /// Result
        /// </summary>
        public bool Result { get; set; }

        /// <summary>
        /// Create New Tag Tree Command
        /// </summary>
        /// <param name="orgTree">Original Tag Tree</param>
        public AddTagTreeCmd(TagTree orgTree)
        {
            this.orgTree = orgTree;
        }

        /// <summary>
        /// Execute NewTag Tree Command
        /// </summary>
        /// <param name="undoCmd">Undo Command Cmd</param>
        protected override bool _exec(out Cmd undoCmd)
        {
            undoCmd = null;

            // The new tree gets a fixed name taken from the message table.
            NewTagTree = ResMgr.TagTreeList.CreateNewTree(ResMgr.Msgs.M00524);
            if (NewTagTree == null)
            {
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00056, ResMgr.Msgs.M00524));
                return false;
            }

            if (orgTree != null)
            {// copy org tag
                // The empty tag array addresses the root; its live descendants are recreated by
                // path in the new tree, so nodes flagged deleted are not copied.
                TagNode node = orgTree.GetNode(new string[0], false);
                if (node != null)
                {
                    foreach (TagNode descNode in node.EnumSubFolders())
                    {
                        if (!descNode.IsDeleted)
                        {
                            NewTagTree.GetNode(descNode.TagArray, true);
                        }
                    }
                }
            }

            // Undo removes the new tree.
            undoCmd = new DelTagTreeCmd(NewTagTree); // Undo
            // An empty tag array in the event refers to the whole tree.
            ACFileSys.Getinstance().TagChangedRaiseEvent(new ACTagChangedEventArgs(NewTagTree.Identifier, new string[0], ACParentAction.Add));

            Result = true;
            ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00053, ResMgr.Msgs.M00524));
            return true;
        }
    }

    /// <summary>
    /// Delete Tag Tree Command
    /// </summary>
    public class DelTagTreeCmd : Cmd
    {
        /// <summary>
        /// The same tree object is handed to the undo, so the undo can add it back.
        /// </summary>
        private TagTree tagTree;

        /// <summary>
        /// Result
        /// </summary>
        public bool Result { get; set; }

        /// <summary>
        /// Delete Tag Tree Command
        /// </summary>
        /// <param name="tagTree">Delete Tag Tree</param>
        public DelTagTreeCmd(TagTree tagTree)
        {
            this.tagTree = tagTree;
        }

        /// <summary>
        /// Execute Delete Tag Tree Command
        /// </summary>
        /// <param name="undoCmd">Undo Command Cmd</param>
        protected override bool _exec(out Cmd undoCmd)
        {
            undoCmd = null;

            // Removal is by identifier; a failure logs the tree's name and leaves no undo.
            if (!ResMgr.TagTreeList.RemoveTagTree(tagTree.Identifier))
            {
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00056, tagTree.Name));
                return false;
            }

            undoCmd = new ReAddTagTreeCmd(tagTree); // Undo
            ACFileSys.Getinstance().TagChangedRaiseEvent(new ACTagChangedEventArgs(tagTree.Identifier, new string[0], ACParentAction.Remove));

            Result = true;
            ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00054, tagTree.Name));
            return true;
        }
    }

    /// <summary>
    /// Change Tag Tree Command
    /// </summary>
    public class ChgTagTreeCmd : Cmd
    {
        private TagTree tagTree;

        private string newName;

        /// <summary>
        /// Result
        /// </summary>
        public bool Result { get; set; }

        /// <summary>
        /// Change Tag Tree Command
        /// </summary>
        /// <param name="tagTree">Rename Tag Tree</param>
        /// <param name="newName">New Name</param>
        public ChgTagTreeCmd(TagTree tagTree, string newName)
        {
            this.tagTree = tagTree;
            this.newName = newName;
        }

        /// <summary>
        /// Execute Change Tag Tree Command
        /// </summary>
        /// <param name="undoCmd">Undo Command Cmd</param>
        protected override bool _exec(out Cmd undoCmd)
        {
            undoCmd = null;

            // The old name is saved before it is overwritten, and the undo is this same command
            // built with it.
            string oldName = tagTree.Name; // Undo
            tagTree.Name = newName;

            undoCmd = new ChgTagTreeCmd(tagTree, oldName);  // Undo
            ACFileSys.Getinstance().TagChangedRaiseEvent(new ACTagChangedEventArgs(tagTree.Identifier, new string[0], ACParentAction.Change));

            // The rename has no failure path, so success is always reported and the log shows the
            // new name.
            Result = true;
            ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M00055, tagTree.Name));
            return true;
        }
    }
}
