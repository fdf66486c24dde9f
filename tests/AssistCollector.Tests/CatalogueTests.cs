/*
 * Exercises ResMgr's catalogue lists against the live application that AppFixture shares between
 * tests. Each test registers small text files under the fixture folder with Regist. It edits the
 * lists either directly or through Cmd and CmdProc objects, then compares file ids. The
 * constructor swaps ResMgr.UISyncContext for an inline scheduler, so list updates are visible as
 * soon as a call returns. Restart and app.Reopen shut the application down and initialize it again
 * on the same folder, so assertions made after them read back what was written to disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace AssistCollector.Tests
{
    /// <summary>
    /// The catalogue's lists (tags, categories, searches, favourites, similar images) as ResMgr
    /// loads and saves them, edited through their commands. The manager's change notices run at
    /// once on the calling thread, as they do on the UI thread for a command the UI runs.
    /// </summary>
    [Collection("App")]
    public class CatalogueTests : IClassFixture<AppFixture>
    {
        /// <summary>
        /// Scheduler with no queue: every task runs synchronously on the thread that schedules it.
        /// </summary>
        private class InlineScheduler : TaskScheduler
        {
            /// <summary>
            /// Queuing runs the task at once instead of holding it, so a scheduled notice has
            /// finished before the scheduling call returns.
            /// </summary>
            protected override void QueueTask(Task task) { TryExecuteTask(task); }
            /// <summary>
            /// Inlining is allowed in every case, including for a task that was already queued.
            /// </summary>
            protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued) { return TryExecuteTask(task); }
            /// <summary>
            /// Tasks never wait in this scheduler, so there is never anything pending to report.
            /// </summary>
            protected override IEnumerable<Task> GetScheduledTasks() { return new Task[0]; }
        }

        private readonly AppFixture app;

        public CatalogueTests(AppFixture app)
        {
            this.app = app;
            // xUnit builds a new instance of the class for each test, so this assignment is made
            // again before every test, including after a Restart.
            ResMgr.UISyncContext = new InlineScheduler();
        }

        private ACFile Regist(string relativePath, params string[] tags)
        {
            // Files go under the fixture folder's "files" subfolder; relativePath may contain
            // subfolders, which the next line creates.
            string path = Path.Combine(app.Folder, "files", relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // The content is the relative path itself, so a file's size is the length of its name;
            // for example, "find_s.txt" is 10 bytes and "find_large.dat" is 14.
            File.WriteAllText(path, relativePath);
            // The last argument is passed as false in every call in this document.
            ACFile acFile = ResMgr.ACFileMgr.FileFactory.Create(path, new FileInfo(path).Length, false);
            ResMgr.ACFileMgr.Add(acFile);
            // ACFileChange is called only when tags are given; with TagLines set, the file's tag
            // list becomes exactly these lines.
            if (0 < tags.Length)
            {
                FileChangeDesc desc = new FileChangeDesc();
                desc.TagLines = tags;
                ResMgr.ACFileMgr.ACFileChange(acFile, desc);
            }
            return acFile;
        }

        private static int[] Ids(IEnumerable<ACFile> files)
        {
            return files.Select((acFile) => acFile.Id).ToArray();
        }

        private static ACFileFilterCond Cond(string file, string ext, long size, FilterSign sizeSign, string tags, FilterTagSign tagsSign)
        {
            // Both date conditions are switched off with DateTime.MinValue and FilterSign.no, so
            // only the name, extension, size and tag parts filter.
            return new ACFileFilterCond(file, ext, size, sizeSign, DateTime.MinValue, FilterSign.no, DateTime.MinValue, FilterSign.no, tags, tagsSign);
        }

        private static SimilarInfo Similar(int first)
        {
            SimilarInfo info = new SimilarInfo();
            // The first slot gets first and every other slot gets (10000 - first) / 7 with integer
            // division; for example, first = 3000 gives 1000 in each other slot, and first = 9000
            // gives 142.
            for (int i = 0; i < info.ImgData.Total.Length; i++)
            {
                info.ImgData.Total[i].Value = (0 == i) ? first : (10000 - first) / 7;
            }
            return info;
        }

        /// <summary>Shuts down and starts again on the same folder, running between in the pause.</summary>
        private void Restart(Action between)
        {
            // Close comes first, so between runs while the application is shut down and can change
            // its files on disk.
            app.Close();
            between();
            // The log file is created again because shutdown leaves ResMgr.ACLog unusable for the
            // next start.
            ResMgr.ACLog = ACCom.LogMgr.CreateLogFile(Path.Combine(app.Folder, "ACLog", "AssistCollector.log"));
            // Clearing Initial makes appInitialize perform the full start-up again instead of
            // returning at once.
            ResMgr.Initial = false;
            Assert.True(ResMgr.appInitialize());
        }

        [Fact]
        public void EveryListIsSavedAtShutdownAndReadBackOnTheNextStart()
        {
            ACFile video = Regist("keep.avi", "keepTag");
            ACFile swf = Regist("keep.swf", "keepTag", "keepOther");
            ACFile gone = Regist("keep_gone.txt");
            TagTree tree = ResMgr.TagTreeList.CreateNewTree("keepTree");
            // Passing true creates the node path keepTag → keepOther; after the restart, this
            // node's list must hold only swf, the one file with both tags.
            tree.GetNode(new[] { "keepTag", "keepOther" }, true);
            TagCategory category = ResMgr.TagCategoryList.CreateNewTagCategory("keepCategory");
            ResMgr.TagCategoryList.AddTagName(category.Identifier, "keepTag");
            SearchFiles search = ResMgr.SearchFilesList.CreateNewSearchFiles("keepSearch", "", Cond(null, "swf", 0, FilterSign.no, "keepTag", FilterTagSign.and));
            // The search list is filled now, so the saved list already contains swf when the
            // application closes.
            ResMgr.ACFileMgr.FillCondList(search.List, null);
            OptFiles favourite = ResMgr.OptFilesList.CreateNewOptFiles("keepFavourite", "memo", OptFiles.Category.User);
            favourite.List.Add(swf);
            favourite.List.Add(video);
            ResMgr.OptFilesList.NewList.List.Add(video);
            // Removing a registered file puts it on the dust list, which the next line checks
            // before the restart.
            ResMgr.ACFileMgr.Remove(gone);
            Assert.Equal(new[] { gone.Id }, Ids(ResMgr.OptFilesList.DustList.List));
            ResMgr.SimilarInfoList.Regist(video.Id, Similar(3000));

            // Everything below reads the state that the shutdown saved and the new start loaded.
            app.Reopen();

            ACFile video2 = ResMgr.ACFileMgr.GetFile(video.Id);
            // The type is recovered from the .avi extension on load, not just the base ACFile.
            Assert.IsType<ACFileVideo>(video2);
            Assert.Equal(new[] { "keepTag" }, video2.GetExInfo().TagLines);
            Assert.IsType<ACFileSwf>(ResMgr.ACFileMgr.GetFile(swf.Id));
            // Tags come back sorted ("keepOther" before "keepTag"), although they were set in the
            // opposite order.
            Assert.Equal(new[] { "keepOther", "keepTag" }, ResMgr.ACFileMgr.GetFile(swf.Id).GetExInfo().TagLines);
            // The tag is looked up in upper case, so this lookup ignores case; ids are listed in
            // registration order.
            Assert.Equal(new[] { video.Id, swf.Id }, ResMgr.ACFileMgr.GetRawTagList("KEEPTAG").FileIdArray);
            Assert.Equal("keepTree", ResMgr.TagTreeList.GetTagTree(tree.Identifier).Name);
            Assert.Equal(new[] { swf.Id }, Ids(ResMgr.TagTreeList.GetTagTree(tree.Identifier).GetTagList(new[] { "keepTag", "keepOther" }, false)));
            Assert.Equal("keepCategory", ResMgr.TagCategoryList.GetTagCategory(category.Identifier).Name);
            Assert.True(ResMgr.TagCategoryList.IsExistsTagName(category.Identifier, "keepTag"));
            // A tag put in no category is listed under the unclassified category, and a
            // categorized tag is not.
            Assert.True(ResMgr.TagCategoryList.IsExistsTagName(ResMgr.TagCategoryList.unclassifiedTagCategory.Identifier, "keepOther"));
            Assert.False(ResMgr.TagCategoryList.IsExistsTagName(ResMgr.TagCategoryList.unclassifiedTagCategory.Identifier, "keepTag"));
            Assert.Equal(new[] { swf.Id }, Ids(ResMgr.SearchFilesList.Get(search.Identifier).List));
            Assert.Equal("keepFavourite", ResMgr.OptFilesList.Get(favourite.Identifier).Name);
            Assert.Equal(new[] { swf.Id, video.Id }, Ids(ResMgr.OptFilesList.Get(favourite.Identifier).List));
            Assert.Contains(video.Id, Ids(ResMgr.OptFilesList.NewList.List));
            // The dust list does not survive a restart, although it held gone before one.
            Assert.Empty(ResMgr.OptFilesList.DustList.List);
            // The stored 3000 profile matches an identical profile at a threshold of 100, but not
            // the 9000 profile at a threshold of 80.
            Assert.Contains(video.Id, ResMgr.SimilarInfoList.GetSimilarData(Similar(3000).ImgData, 100));
            Assert.DoesNotContain(video.Id, ResMgr.SimilarInfoList.GetSimilarData(Similar(9000).ImgData, 80));
            ACFile first = Regist("0keep.txt");
            // A new file whose name sorts before "keep..." takes index 0 of its folder's list, so
            // the loaded folder list still keeps sort order on insertion.
            Assert.Same(first, first.ParentFolder.List[0]);
        }

        [Fact]
        public void TagIndexIsRepairedFromTheFilesAfterAnUncleanExit()
        {
            ACFile acFile = Regist("repair.txt", "repairTag");

            Restart(() =>
            {
                // The stored status is set back to Start while the application is closed, so the
                // next start sees a run that never finished.
                new ACStatMgr(ResMgr.ACFolderPath, false).SetStatas(ACStatMgr.Status.Start);
                // The tag index file is deleted, so the repair must rebuild repairTag from the
                // file records alone.
                File.Delete(Path.Combine(ResMgr.ACDataFolderPath, "ACD4000000.dat"));
            });

            Assert.Equal(new[] { acFile.Id }, ResMgr.ACFileMgr.GetRawTagList("repairTag").FileIdArray);
        }

        [Fact]
        public void TagTreeIsEditedByTheTagCommandsAndItsNodesFollowTheFilesTags()
        {
            ACFile x = Regist("tree_x.txt", "treeA", "treeB");
            ACFile y = Regist("tree_y.txt", "treeA");
            long id = ResMgr.TagTreeList.CreateNewTree("cmdTree").Identifier;
            TagTree tree = ResMgr.TagTreeList.GetTagTree(id);
            Cmd undo, redo;

            // AddTagNodeCmd creates the treeA → treeB path, and the node lists are filled from the
            // files' current tags.
            Assert.Equal(Cmd.Status.Success, new AddTagNodeCmd(id, new[] { "treeA", "treeB" }).Exec(out undo));
            Assert.Equal(new[] { x.Id, y.Id }, Ids(tree.GetTagList(new[] { "treeA" }, false)));
            ACFileList treeAB = tree.GetTagList(new[] { "treeA", "treeB" }, false);
            Assert.Equal(new[] { x.Id }, Ids(treeAB));
            // SearchEtcTag lists the other tags on files that carry treeA; only x adds one, treeB.
            Assert.Equal(new List<string> { "treeB" }, ResMgr.ACFileMgr.SearchEtcTag(new[] { "treeA" }));
            FileChangeDesc desc = new FileChangeDesc();
            desc.AddTagLines = new[] { "treeB" };
            Assert.Equal(Cmd.Status.Success, new ChangeFileCmd(y, desc).Exec(out undo));
            // treeAB is the list object fetched before the change; it now includes y, so node
            // lists are updated in place when a file's tags change.
            Assert.Equal(new[] { x.Id, y.Id }, Ids(treeAB));

            // Renaming the first level to treeC carries the child node along, as the next two
            // lines check.
            Assert.Equal(Cmd.Status.Success, new ChgTagNodeCmd(id, new[] { "treeA" }, "treeC").Exec(out undo));
            Assert.NotNull(tree.GetNode(new[] { "treeC", "treeB" }, false));
            Assert.Null(tree.GetNode(new[] { "treeA" }, false));
            Assert.Equal(Cmd.Status.Success, undo.Exec(out redo));
            // The undo restores the original node with its original list object, not a rebuilt
            // copy.
            Assert.Same(treeAB, tree.GetTagList(new[] { "treeA", "treeB" }, false));
            Assert.Null(tree.GetNode(new[] { "treeC" }, false));

            Assert.Equal(Cmd.Status.Success, new DelTagNodeCmd(id, new[] { "treeA" }).Exec(out undo));
            Assert.Null(tree.GetNode(new[] { "treeA", "treeB" }, false));
            // Deleting the same path again finds no node and reports Fails.
            Assert.Equal(Cmd.Status.Fails, new DelTagNodeCmd(id, new[] { "treeA" }).Exec(out redo));
            Assert.Equal(Cmd.Status.Success, undo.Exec(out redo));
            Assert.NotNull(tree.GetNode(new[] { "treeA", "treeB" }, false));

            // An empty destination path means the tree's root, so the copy creates treeB at the
            // top level with the same files and leaves the source in place.
            Assert.Equal(Cmd.Status.Success, new CopyTagNodeCmd(id, new[] { "treeA", "treeB" }, id, new string[0]).Exec(out undo));
            Assert.Equal(new[] { x.Id, y.Id }, Ids(tree.GetTagList(new[] { "treeB" }, false)));
            Assert.NotNull(tree.GetNode(new[] { "treeA", "treeB" }, false));
            // The move places treeA → treeB under the root-level treeB and removes the source
            // path.
            Assert.Equal(Cmd.Status.Success, new MoveTagNodeCmd(id, new[] { "treeA", "treeB" }, id, new[] { "treeB" }).Exec(out undo));
            Assert.NotNull(tree.GetNode(new[] { "treeB", "treeB" }, false));
            Assert.Null(tree.GetNode(new[] { "treeA", "treeB" }, false));
        }

        [Fact]
        public void SearchListIsFilledForItsConditionOrTagExpressionAndFollowsChanges()
        {
            ACFile small = Regist("find_s.txt", "findRed");
            ACFile large = Regist("find_large.dat", "findRed", "findBlue");
            ACFile other = Regist("find_oth.txt", "findBlue");
            Cmd undo;
            AddSearchListCmd add = new AddSearchListCmd("find", "");
            Assert.Equal(Cmd.Status.Success, add.Exec(out undo));
            long id = add.NewSearchFiles.Identifier;
            ACSearchFilesList list = ResMgr.SearchFilesList.Get(id).List;
            // Each search replaces the list's condition through ChangeSearchListCmd, which refills
            // the list; ids are sorted because the list order is not the registration order.
            Func<ACFileFilterCond, int[]> search = (cond) =>
            {
                Assert.Equal(Cmd.Status.Success, new ChangeSearchListCmd(id, "find", "", cond).Exec(out undo));
                return Ids(list.OrderBy((acFile) => acFile.Id));
            };

            // The name part is given in upper case and still matches, and the extension ".txt"
            // excludes large.
            Assert.Equal(new[] { small.Id, other.Id }, search(Cond("FIND_", ".txt", 0, FilterSign.no, null, FilterTagSign.no)));
            Assert.Equal(new[] { large.Id }, search(Cond("find_", null, large.Size, FilterSign.gt, null, FilterTagSign.no)));
            Assert.Equal(new[] { small.Id, other.Id }, search(Cond("find_", null, other.Size, FilterSign.lt, null, FilterTagSign.no)));
            // Several tags are separated by CRLF; "or" keeps files with either tag and "and" keeps
            // only large, which has both.
            Assert.Equal(new[] { small.Id, large.Id, other.Id }, search(Cond(null, null, 0, FilterSign.no, "findRed\r\nfindBlue", FilterTagSign.or)));
            Assert.Equal(new[] { large.Id }, search(Cond(null, null, 0, FilterSign.no, "findRed\r\nfindBlue", FilterTagSign.and)));
            // With today as equal-to and tomorrow as less-than for the two dates, all three files
            // made today match.
            Assert.Equal(new[] { small.Id, large.Id, other.Id }, search(new ACFileFilterCond("find_", null, 0, FilterSign.no,
                DateTime.Now.Date, FilterSign.eq, DateTime.Now.Date.AddDays(1), FilterSign.lt, null, FilterTagSign.no)));
            // No file's date can be later than tomorrow, so the list is empty.
            Assert.Empty(search(new ACFileFilterCond("find_", null, 0, FilterSign.no,
                DateTime.MinValue, FilterSign.no, DateTime.Now.Date.AddDays(1), FilterSign.gt, null, FilterTagSign.no)));
            // Expression mode: small has findRed without findBlue; the quoted name lets a tag
            // containing & be referenced.
            Assert.Equal(new[] { small.Id }, search(Cond(null, null, 0, FilterSign.no, "findRed & !(findBlue | \"find&Green\")", FilterTagSign.exp)));

            FileChangeDesc desc = new FileChangeDesc();
            desc.TagLines = new[] { "findRed" };
            ResMgr.ACFileMgr.ACFileChange(other, desc);
            // After other is retagged to findRed only, the expression condition still in force
            // adds it to the list without another search command.
            Assert.Equal(new[] { small.Id, other.Id }, Ids(list.OrderBy((acFile) => acFile.Id)));
            // An expression ending in an operator cannot be parsed, so the command reports Fails.
            Assert.Equal(Cmd.Status.Fails, new ChangeSearchListCmd(id, "find", "", Cond(null, null, 0, FilterSign.no, "findRed &", FilterTagSign.exp)).Exec(out undo));
        }

        [Fact]
        public void TagParametersAreExpandedForTheFileTheyAreSetOn()
        {
            ACFile acFile = Regist(Path.Combine("param", "up1", "up2", "p.txt"));
            FileChangeDesc desc = new FileChangeDesc();
            // %FolderName% expands to the file's own folder; %UpperFolderNames%<base> expands to
            // each folder between base and the file, so for the base "param" it gives up1 and up2,
            // and a base that is not above the file gives nothing.
            desc.TagLines = new[] { "f-%FolderName%", "%UpperFolderNames%<" + Path.Combine(app.Folder, "files", "param") + ">", "%UpperFolderNames%<" + Path.Combine(app.Folder, "elsewhere") + ">" };

            ResMgr.ACFileMgr.ACFileChange(acFile, desc);

            // "f-up2" is the first line with its parameter replaced; the "elsewhere" line produced
            // no tag.
            Assert.Equal(new[] { "f-up2", "up1", "up2" }, acFile.GetExInfo().TagLines);
        }

        [Fact]
        public void FavouritesListIsCreatedRenamedAndDeletedByItsCommandProcedures()
        {
            AddOptListCmdProc add = new AddOptListCmdProc(OptFiles.Category.User, "fav", "memo");
            // The procedure is run directly with Proc, without the progress dialog or the undo
            // stack.
            add.Proc(new CancellationTokenSource());
            Assert.True(add.Result);
            long id = add.NewOptFiles.Identifier;
            Assert.Contains(ResMgr.OptFilesList.Get(id), ResMgr.OptFilesList.Enum(OptFiles.Category.User));

            ChangeOptListCmdProc change = new ChangeOptListCmdProc(id, OptFiles.Category.User, "fav2", "memo2");
            change.Proc(new CancellationTokenSource());
            Assert.True(change.Result);
            Assert.Equal("fav2", ResMgr.OptFilesList.Get(id).Name);
            Assert.Equal("memo2", ResMgr.OptFilesList.Get(id).Memo);

            DeleteOptListCmdProc delete = new DeleteOptListCmdProc(id, OptFiles.Category.User, "fav2");
            delete.Proc(new CancellationTokenSource());
            Assert.True(delete.Result);
            Assert.Null(ResMgr.OptFilesList.Get(id));

            // Running the delete's undo procedure brings back the list under the same identifier
            // and name.
            delete.UndoProc.Proc(new CancellationTokenSource());
            Assert.Equal("fav2", ResMgr.OptFilesList.Get(id).Name);
        }
    }
}
