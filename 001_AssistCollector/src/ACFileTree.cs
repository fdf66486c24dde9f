/*
 * Indexes ACFile objects in three linked views: a tree of ACFolderNode folders keyed by path
 * segment, a list where slot i holds the file whose Id is i, and a list ordered by ACSizeComparer.
 * Add, Remove and Move update all three views together, and the folder part goes through
 * connectACFile and disconnectACFile. Only the folder tree is a data member, so after
 * deserialization SupplementLoad must run to rebuild both lists and the parent links.
 * SupplementSave prunes empty folders. GetSameBynaryFiles narrows candidates to files of equal
 * size, then compares CRC-32 values, or names when either CRC equals long.MaxValue.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using System.IO;
using MappingFile;
using System;

namespace AssistCollector
{
    [DataContract]
    public class ACFileTree
    {
        /// <summary>
        /// Root of the folder tree; its null name makes ConcatFullPath skip it, so paths start at
        /// its children.
        /// </summary>
        [DataMember]
        private ACFolderNode topNode = new ACFolderNode(null);

        /// <summary>
        /// Slot i is the file with Id i, or null when no file has that Id; it is not serialized, so
        /// a deserialized tree gets it only from SupplementLoad.
        /// </summary>
        private List<ACFile> acFileIdList;
        /// <summary>
        /// Kept sorted by size, so equal-size files are adjacent; lookups binary-search and then
        /// step back to the first entry of that size.
        /// </summary>
        private List<ACFile> acFileSizeList;

        public List<ACFile> FileIdList
        {
            get { return acFileIdList; }
        }

        public List<ACFile> FileSizeList
        {
            get { return acFileSizeList; }
        }

        private static ACSizeComparer compareSize = new ACSizeComparer();

        public ACFileTree()
        {
            acFileIdList = new List<ACFile>();
            acFileSizeList = new List<ACFile>();
        }

        public void SupplementSave()
        {
            topNode.SupplementSave();
        }

        /// <summary>
        /// Preallocates UsedMaxIndex + 1 null slots so files restored from the tree can be stored
        /// by Id. For example, UsedMaxIndex 4 gives slots 0 to 4. Each restored file is reset with
        /// InitialState and the size list is sorted once. Then every file whose Id reads 0 in
        /// idData is dropped through Remove, which also detaches it from its folder and from the
        /// size list.
        /// </summary>
        public void SupplementLoad(ACFileMgr acfileMgr, BitDataMgr idData)
        {
            acFileIdList = new List<ACFile>();
            acFileIdList.AddRange(new ACFile[idData.UsedMaxIndex + 1]);
            acFileSizeList = new List<ACFile>();

            // Fills the Id slots and restores Parent and folder back-links, which the loops below
            // and Remove depend on.
            topNode.SupplementLoad(acFileIdList, acfileMgr);

            for (int i = 0; i < acFileIdList.Count; i++)
            {
                if (acFileIdList[i] != null)
                {
                    acFileIdList[i].InitialState();
                    acFileSizeList.Add(acFileIdList[i]);
                }
            }

            acFileSizeList.Sort(compareSize);

            // Candidates are gathered first and removed afterwards, so the scan over Id slots is
            // separate from the changes Remove makes.
            List<ACFile> removeList = new List<ACFile>();
            for (int i = 0; i < acFileIdList.Count; ++i)
            {
                if (acFileIdList[i] != null && idData.GetData(acFileIdList[i].Id) == 0)
                {
                    removeList.Add(acFileIdList[i]);
                }
            }
            for (int i = 0; i < removeList.Count; ++i)
            {
                Remove(removeList[i]);
            }
        }

        /// <summary>
        /// Throws if the Id is already taken. Grows the Id list with null slots up to the Id: with
        /// Count 3 and Id 5, three nulls are added, giving Count 6, and slot 5 is set. The file
        /// goes in at the binary-search position, which keeps the size order even when sizes tie,
        /// and is then attached to the folder for its directory, creating folders as needed.
        /// </summary>
        public void Add(ACFile acFile)
        {
            if (acFile.Id < acFileIdList.Count && acFileIdList[acFile.Id] != null)
            {
                throw new ArgumentException("id=" + acFile.Id);
            }
            if (acFile.Id >= acFileIdList.Count)
            {
                acFileIdList.AddRange(new ACFile[acFile.Id - acFileIdList.Count + 1]);
            }
            acFileIdList[acFile.Id] = acFile;

            int index = acFileSizeList.BinarySearch(acFile, compareSize);
            if (0 > index)
            {
                index = ~index;
            }
            acFileSizeList.Insert(index, acFile);

            connectACFile(acFile);
        }

        /// <summary>
        /// Returns false when the Id is not registered. BinarySearch may land on any file of the
        /// same size, so the method steps back to the first entry of that size and scans forward
        /// until the Id matches.
        /// </summary>
        public bool Remove(ACFile acFile)
        {
            if (acFile.Id >= acFileIdList.Count || acFileIdList[acFile.Id] == null)
            {
                return false;
            }
            acFileIdList[acFile.Id] = null;

            int index = acFileSizeList.BinarySearch(acFile, compareSize);
            if (0 > index)
            {
                throw new ArgumentException("id=" + acFile.Id);
            }
            // For sizes [10,20,20,20,30], a search for 20 may return 2 or 3; this loop moves it
            // back to 1.
            while (0 < index)
            {
                if (acFileSizeList[index].Size == acFileSizeList[index - 1].Size)
                {
                    --index;
                    continue;
                }
                break;
            }
            for (int i = index; i < acFileSizeList.Count; ++i)
            {
                if (acFile.Id == acFileSizeList[i].Id)
                {
                    acFileSizeList.RemoveAt(i);
                    break;
                }
            }

            disconnectACFile(acFile);

            return true;
        }

        /// <summary>
        /// Throws when the file is not registered. The file is only re-linked when its directory
        /// string differs from folderPath, by plain string equality: it is detached from the old
        /// folder, moved, and attached under the new path.
        /// </summary>
        public void Move(ACFile acFile, string folderPath)
        {
            if (acFile.Id >= acFileIdList.Count || acFileIdList[acFile.Id] == null)
            {
                throw new ArgumentException("id=" + acFile.Id);
            }
            if (Path.GetDirectoryName(acFile.FullPath) != folderPath)
            {
                disconnectACFile(acFile);
                acFile.Move(folderPath);
                connectACFile(acFile);
            }
        }

        /// <summary>
        /// Splits on both separators and skips empty segments, so "/a//b" and "a\b" reach the same
        /// node, and an empty path returns topNode. Segments match children case-insensitively
        /// through CompareTo. When sure is true, missing folders are created; when false, null is
        /// returned at the first missing segment.
        /// </summary>
        public ACFolderNode GetNode(string folderPath, bool sure)
        {
            ACFolderNode node = topNode;

            string[] folderNames = folderPath.Split('\\', '/');
            foreach (string folderName in folderNames)
            {
                if ("" == folderName)
                {
                    continue;
                }

                // Serves as the search key, and when the folder is missing and sure is true, this
                // same object becomes the new child.
                ACFolderNode acfNode = new ACFolderNode(folderName);
                int index = node.SearchSubFolder(acfNode);
                if (0 > index)
                {
                    if (sure)
                    {
                        node.AddNode(acfNode);
                        node = acfNode;
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    node = node.Nodes[index];
                }
            }

            return node;
        }

        /// <summary>
        /// Returns an empty array when no stored file has this size. The CRC of fullPath is
        /// computed once, and only if at least one same-size candidate exists. When either CRC
        /// equals long.MaxValue, names are compared instead.
        /// </summary>
        public ACFile[] GetSameBynaryFiles(string fullPath, long size)
        {
            ACFile key = new ACFile(fullPath, size, 0);
            int index = acFileSizeList.BinarySearch(key, compareSize);
            if (0 > index)
            {
                return new ACFile[] { };
            }
            while (0 < index)
            {
                if (acFileSizeList[index].Size == acFileSizeList[index - 1].Size)
                {
                    --index;
                    continue;
                }
                break;
            }

            bool crcInitialized = false;
            long crc = long.MaxValue;
            List<ACFile> same = new List<ACFile>();
            for (; index < acFileSizeList.Count; ++index)
            {
                ACFile acFile = acFileSizeList[index];
                if (key.Size != acFile.Size)
                {
                    break;
                }
                if (false == crcInitialized)
                {
                    crc = SharpZipWrapper.Archiver.GetCrc32(fullPath);
                    crcInitialized = true;
                }
                long acFileCrc = acFile.GetCrc32();
                if (long.MaxValue == crc || long.MaxValue == acFileCrc)
                {
                    if (key.Name == acFile.Name)
                    {
                        same.Add(acFile);
                    }
                    continue;
                }
                if (crc == acFileCrc)
                {
                    same.Add(acFile);
                    continue;
                }
            }
            return same.ToArray();
        }

        /// <summary>
        /// Unlike the path overload, returns null when the size is absent. It skips the file itself
        /// by Id and compares the others by CRC, or by name when either CRC equals long.MaxValue.
        /// </summary>
        public ACFile[] GetSameBynaryFiles(ACFile acFile)
        {
            int index = acFileSizeList.BinarySearch(acFile, compareSize);
            if (0 > index)
            {
                return null;
            }
            while (0 < index)
            {
                if (acFileSizeList[index].Size == acFileSizeList[index - 1].Size)
                {
                    --index;
                    continue;
                }
                break;
            }

            List<ACFile> same = new List<ACFile>();
            for (; index < acFileSizeList.Count; ++index)
            {
                ACFile tarFile = acFileSizeList[index];
                if (acFile.Size != tarFile.Size)
                {
                    break;
                }
                if (acFile.Id != tarFile.Id)
                {
                    long crc = acFile.GetCrc32();
                    long tarCrc = tarFile.GetCrc32();
                    if (long.MaxValue == crc || long.MaxValue == tarCrc)
                    {
                        if (acFile.Name == tarFile.Name)
                        {
                            same.Add(tarFile);
                        }
                        continue;
                    }
                    if (crc == tarCrc)
                    {
                        same.Add(tarFile);
                        continue;
                    }
                }
            }
            return same.ToArray();
        }

        /// <summary>
        /// Finds or creates the folder for the file's directory, inserts the file in that folder's
        /// name-sorted list, and sets the file's back-reference.
        /// </summary>
        private void connectACFile(ACFile acFile)
        {
            ACFolderNode node = GetNode(Path.GetDirectoryName(acFile.FullPath), true);
            node.AddACFile(acFile);

            acFile.ConnectFolderNode(node);
        }

        /// <summary>
        /// Requires the file to have a ParentFolder, otherwise throws. The folder may be left empty
        /// here; empty folders are pruned only by SupplementSave.
        /// </summary>
        private void disconnectACFile(ACFile acFile)
        {
            ACFolderNode node = acFile.ParentFolder;
            if (node == null)
            {
                throw new ArgumentException();
            }
            node.RemoveACFile(acFile);

            acFile.DisconnectFolderNode();
        }
    }

    /// <summary>
    /// name, nodes and list are serialized, Parent is not. nodes and list stay null while empty:
    /// they are created on first add and set back to null when the last entry is removed.
    /// </summary>
    [DataContract]
    public class ACFolderNode : IComparable<ACFolderNode>, IFolderNodeAccesor
    {
        /// <summary>
        /// Not serialized, and a deserialized instance does not run field initializers, so
        /// AddACFile re-creates it when it is null.
        /// </summary>
        private ACNameComparer compare = new ACNameComparer();

        [DataMember]
        private string name;
        [DataMember]
        private List<ACFolderNode> nodes;
        [DataMember]
        private List<ACFile> list;

        public ACFolderFileList ViewList { get; set; }
        public ACRegistFileList RegistList { get; set; }

        public string Name
        {
            get { return name; }
        }
        public List<ACFolderNode> Nodes
        {
            get { return nodes; }
        }
        public List<ACFile> List
        {
            get { return list; }
        }

        /// <summary>
        /// Returns an empty array rather than null, so callers can enumerate a leaf directly.
        /// </summary>
        public IEnumerable<IFolderNodeAccesor> GetSubNodeAccesors()
        {
            if (Nodes != null)
            {
                return Nodes;
            }
            return new ACFolderNode[] { };
        }

        public int FileCount
        {
            get
            {
                if (list != null)
                {
                    return list.Count;
                }
                return 0;
            }
        }
        public int TotalFileCount
        {
            get
            {
                return GetTotalFileCount();
            }
        }

        public ACFolderNode Parent
        {
            get;
            set;
        }
        /// <summary>
        /// Throws for the root. On a '/' system, root→"usr"→"lib" gives "/usr/lib"; on Windows the
        /// same nodes give "usr\lib", because a leading separator is added only when the separator
        /// is '/'.
        /// </summary>
        public string FolderPath
        {
            get
            {
                if (Parent == null)
                {
                    throw new Exception();
                }
                StringBuilder sb = new StringBuilder();
                Parent.ConcatFullPath(sb);
                if (0 < sb.Length || '/' == Path.DirectorySeparatorChar)
                {
                    sb.Append(Path.DirectorySeparatorChar);
                }
                sb.Append(name);

                return sb.ToString();
            }

        }

        public ACFolderNode(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Case-insensitive, so "Docs" and "docs" are the same child; this order backs the binary
        /// searches on nodes.
        /// </summary>
        public int CompareTo(ACFolderNode other)
        {
            return string.Compare(Name, other.Name, true);
        }

        public bool IsExist(ACFolderNode subFolder)
        {
            if (nodes == null)
            {
                return false;
            }
            int index = SearchSubFolder(subFolder);
            if (0 <= index)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Throws if a child with the same name (ignoring case) exists. Otherwise it inserts at the
        /// sorted position from ~index, sets Parent, and returns that position.
        /// </summary>
        public int AddNode(ACFolderNode subFolder)
        {
            if (nodes == null)
            {
                nodes = new List<ACFolderNode>();
            }
            int index = SearchSubFolder(subFolder);
            if (0 <= index)
            {
                throw new System.ArgumentException(subFolder.Name);
            }
            nodes.Insert(~index, subFolder);
            subFolder.Parent = this;
            return ~index;
        }

        /// <summary>
        /// Throws when no matching child exists, including when there are no children at all.
        /// </summary>
        public ACFolderNode GetSubFolder(ACFolderNode subFolder)
        {
            int index = SearchSubFolder(subFolder);
            if (0 > index)
            {
                throw new System.ArgumentException();
            }

            return nodes[index];
        }

        /// <summary>
        /// Returns -1 when there are no children, which AddNode turns into insert position 0 via
        /// ~index.
        /// </summary>
        public int SearchSubFolder(ACFolderNode subFolder)
        {
            if (nodes == null)
            {
                return -1;
            }
            return nodes.BinarySearch(subFolder);
        }

        /// <summary>
        /// Only removes a child that has no files and no subfolders; otherwise it throws.
        /// </summary>
        public void RemoveNode(ACFolderNode subFolder)
        {
            if (subFolder.list != null)
            {
                throw new System.InvalidOperationException();
            }
            if (subFolder.nodes != null)
            {
                throw new System.InvalidOperationException();
            }
            int index = SearchSubFolder(subFolder);
            if (0 > index)
            {
                throw new System.ArgumentException(subFolder.Name);
            }
            nodes.RemoveAt(index);
            subFolder.Parent = null;

            if (nodes.Count == 0)
            {
                nodes = null;
            }
        }

        /// <summary>
        /// Keeps files sorted by ACNameComparer; equal names are allowed and inserted at the found
        /// position.
        /// </summary>
        public void AddACFile(ACFile acFile)
        {
            if (list == null)
            {
                list = new List<ACFile>();
            }
            if (compare == null)
            {
                compare = new ACNameComparer();
            }
            int index = list.BinarySearch(acFile, compare);
            if (0 > index)
            {
                index = ~index;
            }
            list.Insert(index, acFile);
        }

        /// <summary>
        /// Counts this folder's files plus those of every descendant, recursively.
        /// </summary>
        public int GetTotalFileCount()
        {
            int num = 0;
            if (list != null)
            {
                num = list.Count;
            }
            if (nodes != null)
            {
                for (int i = 0; i < nodes.Count; ++i)
                {
                    num += nodes[i].GetTotalFileCount();
                }
            }
            return num;
        }

        /// <summary>
        /// Throws if there are no files or the file is not in the list; list goes back to null once
        /// it is empty.
        /// </summary>
        public void RemoveACFile(ACFile acFile)
        {
            if (list == null)
            {
                throw new ArgumentException();
            }
            if (false == list.Remove(acFile))
            {
                throw new ArgumentException("Name=" + acFile.FullPath);
            }
            if (list.Count == 0)
            {
                list = null;
            }
        }

        /// <summary>
        /// Recurses to the root first, so names are appended from top to bottom, separated by the
        /// platform separator.
        /// </summary>
        public void ConcatFullPath(StringBuilder sb)
        {
            if (Parent != null)
            {
                Parent.ConcatFullPath(sb);
            }
            if (Name != null)
            {
                if (0 < sb.Length || '/' == Path.DirectorySeparatorChar)
                {
                    sb.Append(Path.DirectorySeparatorChar);
                }
                sb.Append(Name);
            }
        }

        /// <summary>
        /// Works post-order: children are pruned first, so a folder whose only contents were empty
        /// subfolders is itself empty and gets removed by its parent. Removal happens after the
        /// loop because changing nodes during foreach would break the enumeration.
        /// </summary>
        public void SupplementSave()
        {
            if (nodes != null)
            {
                List<ACFolderNode> remove = new List<ACFolderNode>();
                foreach (ACFolderNode sub in nodes)
                {
                    sub.SupplementSave();
                    if (null == sub.List && null == sub.Nodes)
                    {
                        remove.Add(sub);
                    }
                }
                foreach (ACFolderNode sub in remove)
                {
                    nodes.Remove(sub);
                    sub.Parent = null;
                }

                if (nodes.Count == 0)
                {
                    nodes = null;
                }
            }
        }
        /// <summary>
        /// Restores what serialization drops: each child's Parent, each file's Id slot, its
        /// acFileMgr, and its folder back-link.
        /// </summary>
        public void SupplementLoad(List<ACFile> acFileIdList, ACFileMgr acfileMgr)
        {
            if (list != null)
            {
                foreach (ACFile acFile in list)
                {
                    acFileIdList[acFile.Id] = acFile;
                    acFile.acFileMgr = acfileMgr;
                    acFile.ConnectFolderNode(this);
                }
            }
            if (nodes != null)
            {
                foreach (ACFolderNode acFolderNode in nodes)
                {
                    acFolderNode.Parent = this;
                    acFolderNode.SupplementLoad(acFileIdList, acfileMgr);
                }
            }
        }

        /// <summary>
        /// Returns null for the root.
        /// </summary>
        public override string ToString()
        {
            return name;
        }
    }
}
