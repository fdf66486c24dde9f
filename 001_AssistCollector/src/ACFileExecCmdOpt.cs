/*
 * Two undoable commands on the collection's option file lists: DeleteOptListCmd removes a list by
 * its identifier, and AddObsrvListCmd creates an observe list with a folder watcher attached. Each
 * one logs its outcome and, only on success, raises an OptFilesChanged event with the list's
 * identifier and category and returns the opposite command as undo.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Xml.Schema;

namespace AssistCollector
{
    /// <summary>
    /// Delete OptFilesList Command
    /// </summary>
    public class DeleteOptListCmd : Cmd
    {
        private long listIdentifer;

        /// <summary>
        /// Category passed by the caller; this is what the remove event and the undo carry, not the
        /// category of the list that was found.
        /// </summary>
        private OptFiles.Category type = OptFiles.Category.None;

        /// <summary>
        /// Result
        /// </summary>
        public bool Result { get; set; }

        /// <summary>
        /// Establish Delete OptFilesList Command
        /// </summary>
        /// <param name="listIdentifer">List Identifer</param>
        /// <param name="type">List Type</param>
        public DeleteOptListCmd(long listIdentifer, OptFiles.Category type)
        {
            this.listIdentifer = listIdentifer;
            this.type = type;
        }

        /// <summary>
        /// Execute Delete OptFilesList Command
        /// </summary>
        /// <param name="undoCmd">Undo Command Cmd</param>
        protected override bool _exec(out Cmd undoCmd)
        {
            undoCmd = null;

            // A missing identifier fails before anything is removed, and the log shows the
            // identifier because there is no list name to show.
            OptFiles targetList = ResMgr.OptFilesList.Get(listIdentifer);
            if (targetList == null)
            {
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M0005B, listIdentifer));
                return false;
            }

            if (!ResMgr.OptFilesList.Remove(listIdentifer))
            {
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M0005B, targetList.Name));
                return false;
            }

            // The undo is created only after the removal succeeded, so a failed delete leaves it
            // null.
            undoCmd = new ReAddOptListCmd(listIdentifer, type); // <- Undo
            ACFileSys.Getinstance().OptFilesChangedRaiseEvent(new ACOptFilesChangedEventArgs(listIdentifer, type, ACParentAction.Remove));

            Result = true;
            ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M0005C, targetList.Name));
            return true;
        }
    }

    /// <summary>
    /// Create Observe OptFilesList Command
    /// </summary>
    public class AddObsrvListCmd : Cmd
    {
        private string name;

        private string memo;

        /// <summary>
        /// Created new observe OptFilesList
        /// </summary>
        public OptFiles NewOptFiles { get; set; }

        /// <summary>
        /// Result
        /// </summary>
        public bool Result { get; set; }

        /// <summary>
        /// Establish Create new OptFilesList Command
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="memo">Remarks</param>
        public AddObsrvListCmd(string name, string memo)
        {
            this.name = name;
            this.memo = memo;
        }

        /// <summary>
        /// Execute Create new OptFilesList Command
        /// </summary>
        /// <param name="undoCmd">Undo Command Cmd</param>
        protected override bool _exec(out Cmd undoCmd)
        {
            undoCmd = null;

            // A null list from the factory ends the command with no watcher, no event and no undo.
            NewOptFiles = ResMgr.OptFilesList.CreateNewOptFiles(name, memo, OptFiles.Category.Obsrv);
            if (NewOptFiles == null)
            {
                ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M0007A, name));
                return false;
            }

            // Default watcher settings: the user's Personal folder as the watched folder and a
            // WatchFileInfo of "---", "*", 0, tied to the new list's identifier.
            NewOptFiles.ObserveInfo = new ObserveInfo(name, memo, 
                Environment.GetFolderPath(Environment.SpecialFolder.Personal), 
                new WatchFileInfo("---", "*", 0), false, 
                NewOptFiles.Identifier, 
                ObserveInfo.FileActionMethod.NONE,
                ObserveInfo.ObserveType.Folder, true, false, 10);

            // The back-link and the registration in the params list are set before StartObserver,
            // so the observer starts with its list already attached.
            NewOptFiles.ObserveInfo.OptFiles = NewOptFiles;
            ResMgr.Params.ObserveInfoList.Add(NewOptFiles.ObserveInfo);
            NewOptFiles.ObserveInfo.StartObserver();

            // Undo deletes this observe list by its identifier.
            undoCmd = new DeleteObsrvListCmd(NewOptFiles.Identifier); // <- Undo
            ACFileSys.Getinstance().OptFilesChangedRaiseEvent(new ACOptFilesChangedEventArgs(NewOptFiles.Identifier, OptFiles.Category.Obsrv, ACParentAction.Add));

            Result = true;
            ResMgr.ACLog.WriteLine(string.Format(ResMgr.Msgs.M0007C, name));
            return true;
        }
    }
}
