/*
 * Drives command procedures the way the application does: Exec, Undo and Redo on ResMgr.ACFileSys
 * run on the UI thread through Ui.Run, and progress messages are captured for asserting the
 * reported counts. Each test works in a fresh folder under the fixture folder, named with a GUID,
 * so its files do not collide with those of earlier tests in the shared catalogue. Search and
 * SearchRegistered call the file-search window's static helpers with the exclusion rules from
 * ResMgr.Params. Later tests replace whole procedures or commands with StepProc and StepCmd, and
 * drive UndoCmdMgr directly to check rollback order and how the undo stack is trimmed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace AssistCollector.Tests
{
    /// <summary>
    /// Commands run as the program runs them: on the UI thread (Ui), through
    /// ResMgr.ACFileSys.Exec/Undo/Redo with the modal WndProgress.
    /// </summary>
    [Collection("App")]
    public class CommandTests : IClassFixture<AppFixture>
    {
        private readonly AppFixture app;

        public CommandTests(AppFixture app)
        {
            this.app = app;
        }

        /// <summary>Runs the command through Exec and returns the messages it posted to the dialog.</summary>
        private static List<string> Exec(CmdProc proc)
        {
            List<string> messages = new List<string>();
            // The handler locks the list, so notices raised from another thread are added one at a
            // time.
            proc.ProgressingNotify += (s, e) => { lock (messages) { messages.Add(e.Message); } };
            // Exec returns true here even when files are skipped or refused, as the trial test
            // relies on.
            Assert.True(Ui.Run(() => ResMgr.ACFileSys.Exec(proc)));
            return messages;
        }

        private static List<FileInfo> Search(string folder, string exts, bool sub)
        {
            return Ui.Run(() => WndSearchingFile.GetAcceptableFilePath(folder, exts, ResMgr.Params.ExceptionFolderRegexArray, ResMgr.Params.ExceptionFileRegexArray, sub, null));
        }

        private static List<ACFile> SearchRegistered(string folder)
        {
            return Ui.Run(() => WndSearchingFile.GetAcceptableACFile(folder, "*", ResMgr.Params.ExceptionFolderRegexArray, ResMgr.Params.ExceptionFileRegexArray, true, null));
        }

        private static ACFile Registered(string path)
        {
            return ResMgr.ACFileMgr.GetFiles(path).SingleOrDefault();
        }

        private string NewFolder(params string[] files)
        {
            string folder = Path.Combine(app.Folder, Guid.NewGuid().ToString("N"));
            foreach (string file in files)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(folder, file)));
                // Each file holds its own full path, so files with the same name in different
                // folders still have different content.
                File.WriteAllText(Path.Combine(folder, file), Path.Combine(folder, file));
            }
            return folder;
        }

        [Fact]
        public void RegistersTheSearchedFilesOfAFolderAndSkipsThemTheSecondTime()
        {
            string folder = NewFolder("a.txt", "b.log", "sub/c.txt", "sub/skip.txt");
            using (Bitmap bmp = new Bitmap(4, 4))
            {
                bmp.Save(Path.Combine(folder, "pic.txt"), ImageFormat.Png);
            }
            // ExceptionFiles is set only around this search and cleared again before the
            // catalogue's later searches.
            ResMgr.Params.ExceptionFiles = "skip.*";
            List<FileInfo> found = Search(folder, "txt", true);
            ResMgr.Params.ExceptionFiles = "";
            // The search for "txt" skips b.log by extension and skip.txt by the exclusion; the top
            // folder's files come before those of sub.
            Assert.Equal(new[] { "a.txt", "pic.txt", "c.txt" }, found.Select(fi => fi.Name));
            // A non-recursive search for every extension finds a.txt, b.log and pic.txt.
            Assert.Equal(3, Search(folder, "*", false).Count);

            string[] paths = found.Select(fi => fi.FullName).ToArray();
            int count = ResMgr.ACFileMgr.FileCount;
            List<string> messages = Exec(new RegistCmdProc(paths, new string[0]));

            // On the first run all three files are counted as new in the second count.
            Assert.Contains(string.Format(ResMgr.Msgs.M0002E, 3, 3, 0, 0, 0), messages);
            Assert.Equal(count + 3, ResMgr.ACFileMgr.FileCount);
            Assert.Equal(ACFileTypes.Unknown, Registered(paths[0]).Type);
            // The PNG content is found although the extension says text.
            Assert.Equal(ACFileTypes.BasicImage, Registered(paths[1]).Type);
            // The third file, c.txt, is found on the New list, so registration adds new files to
            // that list.
            Assert.True(ResMgr.OptFilesList.NewList.List.IsExist(Registered(paths[2])));
            Assert.Equal(3, SearchRegistered(folder).Count);

            messages = Exec(new RegistCmdProc(paths, new string[0]));
            // On the second run, all three files fall into the fourth count instead, and the file
            // count does not change.
            Assert.Contains(string.Format(ResMgr.Msgs.M0002E, 3, 0, 0, 3, 0), messages);
            Assert.Equal(count + 3, ResMgr.ACFileMgr.FileCount);
        }

        [Fact]
        public void ASecondCopyGoesToAResultListAndACopyOfALostFileCountsAsAMove()
        {
            string name = Guid.NewGuid().ToString("N") + ".txt";
            string folder = NewFolder("1/" + name);
            string first = Path.Combine(folder, "1", name), second = Path.Combine(folder, "2", name);
            Directory.CreateDirectory(Path.GetDirectoryName(second));
            File.Copy(first, second);

            List<string> messages = Exec(new RegistCmdProc(new[] { first, second }));
            // Two files with identical content and name are reported as one duplicate.
            Assert.Contains(string.Format(ResMgr.Msgs.M00031, 1), messages);
            // The result list is named from the message text, a colon and the file name, so only
            // this test's list matches.
            OptFiles result = ResMgr.OptFilesList.Enum(OptFiles.Category.Result).Single(o => o.Name == ResMgr.Msgs.M00510 + ":" + name);
            Assert.True(result.List.Contains(new[] { Registered(first), Registered(second) }, true));

            int id = Registered(second).Id;
            // Without a stored CRC, a lost file is matched by size and name.
            string moved = Path.Combine(folder, "3", name);
            Directory.CreateDirectory(Path.GetDirectoryName(moved));
            File.Move(second, moved);
            // Only the moved path is registered; its record is the lost second copy.
            messages = Exec(new RegistCmdProc(new[] { moved }));
            // The file is counted in the third count, not as new, and keeps its id.
            Assert.Contains(string.Format(ResMgr.Msgs.M0002E, 1, 0, 1, 0, 0), messages);
            Assert.Equal(id, Registered(moved).Id);
            Assert.Null(Registered(second));
        }

        [Fact]
        public void UnregisteringIsUndoneWithTheListsAndRedone()
        {
            string folder = NewFolder("a.txt", "b.txt");
            Exec(new RegistCmdProc(Search(folder, "*", false).Select(fi => fi.FullName).ToArray()));
            List<ACFile> files = SearchRegistered(folder);
            Assert.Equal(2, files.Count);
            int count = ResMgr.ACFileMgr.FileCount;
            ACOptFileList newList = ResMgr.OptFilesList.NewList.List;
            int index = newList.IndexOf(files[0]);

            // The false argument leaves the files on disk, as checked three lines below.
            List<string> messages = Exec(new UnRegCmdProc(files.ToArray(), false));
            Assert.Contains(string.Format(ResMgr.Msgs.M00047, 2, 2, 0, 0), messages);
            Assert.Equal(count - 2, ResMgr.ACFileMgr.FileCount);
            Assert.Null(Registered(files[0].FullPath));
            Assert.False(newList.IsExist(files[0]));
            Assert.True(File.Exists(files[0].FullPath));

            Assert.True(Ui.Run(() => ResMgr.ACFileSys.Undo()));
            Assert.Equal(count, ResMgr.ACFileMgr.FileCount);
            Assert.Same(files[0], Registered(files[0].FullPath));
            // Undo puts the same objects back at the same position in the New list.
            Assert.Equal(index, newList.IndexOf(files[0]));
            Assert.True(ResMgr.ACFileSys.CanRedo);

            Assert.True(Ui.Run(() => ResMgr.ACFileSys.Redo()));
            Assert.Equal(count - 2, ResMgr.ACFileMgr.FileCount);
            Assert.Null(Registered(files[1].FullPath));
        }

        /// <summary>
        /// A registration over an older unregistration of the same files: its undo stopped after two
        /// sets leaves the rest for the next Undo, which ends where the registration began; then,
        /// with the files registered again by a command kept off the undo stack, undoing the
        /// unregistration puts back no second record of a path.
        /// </summary>
        [Fact]
        public void AStoppedUndoLeavesTheRestForTheNextAndUndoNeverRegistersAPathTwice()
        {
            string[] names = Enumerable.Range(0, 6).Select(i => "s" + i + ".txt").ToArray();
            string folder = NewFolder(names);
            string[] paths = names.Select(n => Path.Combine(folder, n)).ToArray();
            int count = ResMgr.ACFileMgr.FileCount;
            // Runs register, unregister, register, so the undo stack ends with a registration
            // above an unregistration of the same six paths.
            Exec(new RegistCmdProc(paths));
            Exec(new UnRegCmdProc(SearchRegistered(folder).ToArray(), false));
            Exec(new RegistCmdProc(paths));
            Action<int> registered = (added) =>
            {
                Assert.Equal(count + added, ResMgr.ACFileMgr.FileCount);
                // Every path must have exactly Math.Sign(added) records, that is 0 when nothing is
                // registered and 1 otherwise, never 2.
                Assert.All(paths, path => Assert.Equal(Math.Sign(added), ResMgr.ACFileMgr.GetFiles(path).Count));
            };

            // The stop button is pressed while the second set's progress is shown.
            UndoCmdProc undo = Private.Field<List<UndoCmdProc>>(Private.Field<UndoCmdMgr>(ResMgr.ACFileSys, "undoCmdMgr"), "undoList").Last();
            int shown = 0;
            undo.ProgressingNotify += (s, e) =>
            {
                // The cancel handler is invoked the way the dialog's button would invoke it, on
                // the second progress notice.
                if (++shown == 2) Private.Handle(ResMgr.ACFileSys, "wndProgress_ClickChancelButton", null, EventArgs.Empty);
            };
            Assert.True(Ui.Run(() => ResMgr.ACFileSys.Undo()));
            // Two of the six files were unregistered before the stop, so four remain and the rest
            // of the undo stays on the stack.
            Assert.Equal(count + 4, ResMgr.ACFileMgr.FileCount);
            Assert.True(ResMgr.ACFileSys.CanUndo);
            Assert.True(Ui.Run(() => ResMgr.ACFileSys.Undo()));
            registered(0);

            RegistCmdProc again = new RegistCmdProc(paths);
            // With SaveUndoCmd false, this registration adds nothing to the stack, so the next
            // Undo reaches the unregistration.
            again.SaveUndoCmd = false;
            Exec(again);
            Assert.True(Ui.Run(() => ResMgr.ACFileSys.Undo()));
            // The undo of the unregistration finds the paths already registered and adds no second
            // record.
            registered(6);
        }

        [Fact]
        public void RenamingAFolderMovesItsRegisteredFilesAndIsUndone()
        {
            string folder = NewFolder("old/a.txt", "old/sub/b.txt");
            string oldPath = Path.Combine(folder, "old"), newPath = Path.Combine(folder, "new");
            Exec(new RegistCmdProc(Search(oldPath, "*", true).Select(fi => fi.FullName).ToArray()));
            ACFile a = Registered(Path.Combine(oldPath, "a.txt"));

            // The registered files under the old folder travel with the rename, and the same
            // objects are checked at the new paths.
            MoveFolderCmdProc proc = new MoveFolderCmdProc(SearchRegistered(oldPath).ToArray(), oldPath, newPath);
            Exec(proc);
            Assert.True(proc.Result);
            Assert.False(Directory.Exists(oldPath));
            Assert.Same(a, Registered(Path.Combine(newPath, "a.txt")));
            Assert.NotNull(Registered(Path.Combine(newPath, "sub", "b.txt")));
            Assert.True(File.Exists(Path.Combine(newPath, "sub", "b.txt")));

            Assert.True(Ui.Run(() => ResMgr.ACFileSys.Undo()));
            Assert.False(Directory.Exists(newPath));
            Assert.Same(a, Registered(Path.Combine(oldPath, "a.txt")));
            Assert.NotNull(Registered(Path.Combine(oldPath, "sub", "b.txt")));
        }

        [Fact]
        public void TheTrialRefusesTheHundredAndFirstFile()
        {
            // free is how many more files fit before the catalogue holds 100; for example, 37
            // files already registered gives 63 free and 64 names.
            int free = 100 - ResMgr.ACFileMgr.FileCount;
            string[] names = Enumerable.Range(0, free + 1).Select(i => "f" + i + ".txt").ToArray();
            string folder = NewFolder(names);
            string[] paths = names.Select(n => Path.Combine(folder, n)).ToArray();

            Exec(new RegistCmdProc(paths.Take(free).ToArray()));
            Assert.Equal(100, ResMgr.ACFileMgr.FileCount);
            // Reaching exactly 100 files does not set the flag.
            Assert.False(ACFileSys.TrialLimit);

            Exec(new RegistCmdProc(paths.Skip(free).ToArray()));
            // The 101st file is refused and sets the static TrialLimit flag, and the count stays
            // at 100.
            Assert.True(ACFileSys.TrialLimit);
            Assert.Equal(100, ResMgr.ACFileMgr.FileCount);
            Assert.Null(Registered(paths[free]));

            // Frees the catalogue for the other tests.
            Exec(new UnRegCmdProc(SearchRegistered(folder).ToArray(), false));
            Assert.Equal(100 - free, ResMgr.ACFileMgr.FileCount);
        }

        private class StepCmd : Cmd
        {
            private readonly string name;
            private readonly List<string> log;
            private readonly bool ok;

            public StepCmd(string name, List<string> log, bool ok)
            {
                this.name = name;
                this.log = log;
                this.ok = ok;
            }

            protected override bool _exec(out Cmd undoCmd)
            {
                log.Add(name);
                // A successful step hands back an undo step that logs "undo " plus its name; a
                // failed step hands back none.
                undoCmd = ok ? new StepCmd("undo " + name, log, true) : null;
                return ok;
            }
        }

        private class StepProc : CmdProc
        {
            private readonly List<string> log;
            private readonly bool lastOk;

            public StepProc(List<string> log, bool lastOk) : base(1)
            {
                this.log = log;
                this.lastOk = lastOk;
            }

            public override bool CmdExecStart() { return true; }
            public override void CmdSetEnd(int opeCount) { }
            public override void CmdExecEnd(int okCount) { }

            public override IEnumerable<Cmd> GetCmdEnum(int opeCount)
            {
                yield return new StepCmd("a", log, true);
                yield return new StepCmd("b", log, true);
                // Only the last step can fail, so a failure happens after two steps have already
                // succeeded.
                yield return new StepCmd("c", log, lastOk);
            }
        }

        [Fact]
        public void AFailedOperationIsRolledBackNewestFirstAndASucceededOneUndoneNewestFirst()
        {
            List<string> log = new List<string>();
            StepProc failing = new StepProc(log, false);
            failing.Proc(new CancellationTokenSource());
            // After c fails, the finished steps are undone newest first, and no undo is left to
            // keep.
            Assert.Equal(new[] { "a", "b", "c", "undo b", "undo a" }, log);
            Assert.Equal(0, failing.UndoProc.ProcCount);

            log.Clear();
            StepProc proc = new StepProc(log, true);
            proc.Proc(new CancellationTokenSource());
            CmdProc undo = proc.UndoProc;
            Assert.IsType<UndoCmdProc>(undo);
            undo.Proc(new CancellationTokenSource());
            // Undoing the successful procedure runs the steps' undo commands newest first, c
            // before b before a.
            Assert.Equal(new[] { "a", "b", "c", "undo c", "undo b", "undo a" }, log);
            Assert.IsType<RedoCmdProc>(undo.UndoProc);
        }

        [Fact]
        public void TheUndoStackKeepsAtMostTheLimitOfCommandSetsAndANewCommandDropsTheRedo()
        {
            UndoCmdMgr mgr = new UndoCmdMgr();
            // The limit counts command sets, not procedures; the first procedure holds two sets
            // and each later one holds one.
            mgr.LimitCmdSetCount = 3;
            CmdSet set = new CmdSet(new Cmd[0]);
            UndoCmdProc first = new UndoCmdProc(new[] { set, set }, true, false);
            UndoCmdProc second = new UndoCmdProc(new[] { set }, true, false);
            mgr.PutUndoCmdProc(first);
            mgr.PutUndoCmdProc(second);
            mgr.PutRedoCmdProc(new RedoCmdProc(new[] { set }, true, false));
            // Adding a redo procedure leaves the undo count at the two procedures already there.
            Assert.Equal(2, mgr.UndoCount);

            mgr.PutUndoCmdProc(new UndoCmdProc(new[] { set }, true, false));
            Assert.Equal(0, mgr.RedoCount);
            // The new procedure drops the redo, and with 2 + 1 + 1 = 4 sets over the limit of 3,
            // the oldest procedure is dropped, leaving two procedures with two sets.
            Assert.Equal(2, mgr.UndoCount);
            mgr.GetUndoCmdProc();
            // Procedures come back newest first: the one just added, then second, then nothing.
            Assert.Same(second, mgr.GetUndoCmdProc());
            Assert.Null(mgr.GetUndoCmdProc());
        }
    }
}
