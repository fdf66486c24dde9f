/*
 * Drives WndExplorer and WndFileProperty on the UI thread against one shared AppFixture data
 * folder, registering generated PNG files in a temporary folder per test. Most tests swap
 * ResMgr.WndMgr for a WindowMgr over a detached DockPanel through inWindows and show explorers on
 * the folder. They reach private handlers and fields through Private and reflection to click menu
 * items, answer dialogs and replay drags and drops. Each test then checks the explorer's
 * ImageListView together with ACFileMgr's records or the files on disk. The temporary folder is
 * removed when xUnit disposes the test class instance.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace AssistCollector.Tests
{
    /// <summary>
    /// Sharing the "App" collection keeps these tests from running in parallel with the other
    /// classes that use ResMgr's static state.
    /// </summary>
    [Collection("App")]
    public class ExplorerTests : IClassFixture<AppFixture>, IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own folder, and
        /// Dispose deletes it with everything the test put there.
        /// </summary>
        private readonly string dir = TestFiles.NewFolder();

        /// <summary>
        /// Taking AppFixture makes xUnit open the data folder once for the class. The tests then
        /// reach it through ResMgr's static members.
        /// </summary>
        public ExplorerTests(AppFixture app)
        {
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Writes a solid-colour 80x60 PNG and registers it directly through ACFileMgr's factory
        /// and Add, rather than through a command run by ACFileSys.
        /// </summary>
        private ACFile regist(string name, Color colour)
        {
            string path = Path.Combine(dir, name);
            using (Bitmap bmp = new Bitmap(80, 60))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(colour);
                }
                bmp.Save(path, ImageFormat.Png);
            }
            // The size passed is the PNG's actual length on disk.
            ACFile acFile = ResMgr.ACFileMgr.FileFactory.Create(path, new FileInfo(path).Length, false);
            ResMgr.ACFileMgr.Add(acFile);
            return acFile;
        }

        [Fact]
        public void ExplorerShowsAFolderAndHasItsThumbnailsMadeAndRead()
        {
            Ui.Run(explorerShowsAFolder);
        }

        /// <summary>
        /// Replaces the main window's manager with one over a detached DockPanel for this test, and
        /// puts it back in finally even if the wait fails.
        /// </summary>
        private void explorerShowsAFolder()
        {
            ACFile red = regist("red.png", Color.Red);
            ACFile blue = regist("blue.png", Color.Blue);
            WindowMgr saveWndMgr = ResMgr.WndMgr;
            ResMgr.WndMgr = new WindowMgr(new DockPanel(), false);
            ACFileListInfo info = new ACFileListInfo();
            info.SetFolderListInfo(dir, "dir", dir);

            WndExplorer wnd = ResMgr.WndMgr.CreateWndExplorer(info);
            try
            {
                // The window title comes from the name given to the folder list, "dir".
                Assert.Equal("dir", wnd.Text);
                ((Form)wnd).Show();
                // Only the explorer's drawing asks for reading, so a cached thumbnail shows it drew both.
                Ui.PumpUntil(() => ResMgr.ACThumbMgr.ExistThumbCache(red, 0) && ResMgr.ACThumbMgr.ExistThumbCache(blue, 0));
            }
            finally
            {
                // Closing a shown window disposes it.
                wnd.Close();
                ResMgr.WndMgr = saveWndMgr;
            }

            // Reading left the red thumbnail both in the cache and as a file on disk.
            Assert.True(ResMgr.ACThumbMgr.ExistThumbCache(red, 0));
            Assert.True(File.Exists(ResMgr.ACThumbMgr.GetThumbFilePath(red)));
            IThumbBmp thumb = ResMgr.ACThumbMgr.OpenThumbBmp(blue, 0);
            try
            {
                // The centre pixel must still be mostly blue, which shows that the thumbnail read
                // for the blue file holds that file's image.
                Color centre = thumb.Bmp.GetPixel(thumb.Bmp.Width / 2, thumb.Bmp.Height / 2);
                Assert.True(centre.B > 200 && centre.R < 50, centre.ToString());
            }
            finally
            {
                // Closed in finally, so the thumbnail's bitmap is released even when the colour
                // check fails.
                thumb.Close();
            }
        }

        /// <summary>An explorer showing the list, shown beside the others as WindowMgr makes it.</summary>
        private static WndExplorer show(ACFileListInfo info)
        {
            WndExplorer wnd = ResMgr.WndMgr.CreateWndExplorer(info);
            ((Form)wnd).Show();
            // Pumps pending messages once, so the shown window handles its startup messages before
            // the caller goes on.
            Application.DoEvents();
            return wnd;
        }

        private static WndExplorer showFolder(string folder)
        {
            ACFileListInfo info = new ACFileListInfo();
            // The folder's last path segment is passed as the list's name.
            info.SetFolderListInfo(folder, Path.GetFileName(folder), folder);
            return show(info);
        }

        /// <summary>Runs the handler and answers its dialogs (a confirmation, an input) with OK after fill has made its entries.</summary>
        private static void answer(Action<Form> fill, WndExplorer wnd, string handler)
        {
            // Private.Handle calls the named private handler, and Dialogs.Answering receives each
            // form it opens. Progress windows are left to run; every other form gets fill's
            // entries and then OK.
            Dialogs.Answering(() => Private.Handle(wnd, handler, null, EventArgs.Empty), (f) =>
            {
                if (!(f is WndProgress))
                {
                    fill(f);
                    f.DialogResult = DialogResult.OK;
                }
            });
        }

        /// <summary>Every explorer of the test closed and the main window's manager put back.</summary>
        private static void inWindows(Action action)
        {
            WindowMgr saveWndMgr = ResMgr.WndMgr;
            ResMgr.WndMgr = new WindowMgr(new DockPanel(), false);
            try
            {
                action();
            }
            finally
            {
                // Copied with ToArray because closing a form removes it from OpenForms, which must
                // not change while it is being enumerated.
                foreach (WndExplorer wnd in Application.OpenForms.OfType<WndExplorer>().ToArray())
                {
                    wnd.Close();
                }
                ResMgr.WndMgr = saveWndMgr;
            }
        }

        [Fact]
        public void UnregisteringTheShownFilesFromTheMenuEndsAndTheViewFollows()
        {
            Ui.Run(() => inWindows(unregisterTheShownFiles));
        }

        private void unregisterTheShownFiles()
        {
            // Twelve registered files in the folder, all of which the view must show before the
            // command runs.
            ACFile[] files = Enumerable.Range(0, 12).Select((i) => regist("u" + i + ".png", Color.Red)).ToArray();
            WndExplorer wnd = showFolder(dir);
            // ilvFile is a private field of the explorer, so Private.Field reads it.
            ImageListView view = Private.Field<ImageListView>(wnd, "ilvFile");
            Assert.Equal(12, view.Count);

            // The command shrinks the list while the view is suspended; the view paints meanwhile.
            Exception paintError = null;
            // An exception in a timer-driven paint would be raised through
            // Application.ThreadException rather than in the test, so it is stored here and
            // asserted null afterwards.
            ThreadExceptionEventHandler onError = (s, e) => paintError = e.Exception;
            Application.ThreadException += onError;
            // A WinForms timer ticks on this thread whenever messages are pumped, including while
            // the command's dialogs are up. Refresh therefore runs in the middle of the
            // unregistration.
            System.Windows.Forms.Timer paint = new System.Windows.Forms.Timer();
            paint.Interval = 10;
            paint.Tick += (s, e) => view.Refresh();
            paint.Start();
            Private.Handle(wnd, "tsmiSelectAll_Click", null, EventArgs.Empty);
            answer((f) => { }, wnd, "tsmiUnReg_Click");
            // The timer is stopped and the handler unhooked before the assertions, so no later
            // test gets stray repaints.
            paint.Dispose();
            Application.ThreadException -= onError;

            Assert.Null(paintError);
            Assert.Equal(0, view.Count);
            // Unregistering drops every record while leaving every file on disk.
            Assert.All(files, (acFile) => Assert.Empty(ResMgr.ACFileMgr.GetFiles(acFile.FullPath)));
            Assert.All(files, (acFile) => Assert.True(File.Exists(acFile.FullPath)));
        }

        [Fact]
        public void UnregisteringFromTheMenuLeavesNoFileSelectedThatWasNotChosen()
        {
            Ui.Run(() => inWindows(unregisterPartOfTheSelections));
        }

        /// <summary>
        /// Two explorers on one folder: one unregisters its two chosen files; neither explorer
        /// then selects a file that moved into a chosen position, and the other keeps its
        /// remaining chosen file.
        /// </summary>
        private void unregisterPartOfTheSelections()
        {
            // Five files, p0 to p4, at view indexes 0 to 4 in both explorers.
            ACFile[] files = Enumerable.Range(0, 5).Select((i) => regist("p" + i + ".png", Color.Red)).ToArray();
            WndExplorer keeping = showFolder(dir);
            WndExplorer wnd = showFolder(dir);
            // getSelectedFiles is private on WndExplorer, so it is called through reflection.
            Func<WndExplorer, ACFile[]> selected = (explorer) => (ACFile[])typeof(WndExplorer).GetMethod("getSelectedFiles", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(explorer, null);
            Action<WndExplorer, int[]> select = (explorer, indexArray) =>
            {
                ImageListView view = Private.Field<ImageListView>(explorer, "ilvFile");
                // The explorer's selection handler is called directly after the indexes and the
                // current item are set, so the explorer takes the new selection at once.
                view.SelectedIndex = indexArray;
                view.CurrentIndex = indexArray.Last();
                Private.Handle(explorer, "view_SelectionChanged", view, EventArgs.Empty);
            };
            select(keeping, new[] { 1, 3, 4 });
            select(wnd, new[] { 1, 3 });
            Assert.Equal(new[] { files[1], files[3] }, selected(wnd));

            // After p1 and p3 are removed, the list is p0, p2, p4 at indexes 0 to 2. The old index
            // 1 now holds p2, and index 3 no longer exists. The acting explorer must select
            // nothing, and the keeping explorer's choice {1, 3, 4} must shrink to p4 alone.
            answer((f) => { }, wnd, "tsmiUnReg_Click");
            Assert.Empty(selected(wnd));
            Assert.Equal(new[] { files[4] }, selected(keeping));
        }

        [Fact]
        public void ExplorerMenuAnalysesAndDeletesTheSelectedFiles()
        {
            Ui.Run(() => inWindows(analyseAndDelete));
        }

        private void analyseAndDelete()
        {
            ACFile red = regist("ared.png", Color.Red);
            ACFile blue = regist("ablue.png", Color.Blue);
            WndExplorer wnd = showFolder(dir);
            Private.Handle(wnd, "tsmiSelectAll_Click", null, EventArgs.Empty);

            Private.Handle(wnd, "tsmiAnalyze_Click", null, EventArgs.Empty);
            // Both files already carry the checked status when the handler returns, so the
            // analysis completes before the handler does.
            Assert.True(red.IsDone(16u) && blue.IsDone(16u));

            // ACFileSys keeps the recycle folder of the first data folder of the test process.
            string recycled = ACFileSys.GetDeleteFilePath(red);
            // The recycle path's folder is cut at the last backslash and created up front, because
            // the deleted red file is expected to appear at that path.
            Directory.CreateDirectory(recycled.Substring(0, recycled.LastIndexOf('\\')));
            answer((f) => { }, wnd, "tsmiDeleteFile_Click");
            // Both files leave their folder, the red one reaches the recycle path, and its record
            // is gone from ACFileMgr.
            Assert.False(File.Exists(red.FullPath) || File.Exists(blue.FullPath));
            Assert.True(File.Exists(recycled));
            Assert.Empty(ResMgr.ACFileMgr.GetFiles(red.FullPath));
        }

        [Fact]
        public void FilesDraggedFromOneExplorerAreMovedByADropOnAnotherShowingAFolder()
        {
            Ui.Run(() => inWindows(dragToAFolder));
        }

        private void dragToAFolder()
        {
            ACFile red = regist("dred.png", Color.Red);
            string target = Directory.CreateDirectory(Path.Combine(dir, "target")).FullName;
            WndExplorer from = showFolder(dir);
            WndExplorer to = showFolder(target);
            ImageListView view = Private.Field<ImageListView>(from, "ilvFile");

            // A press and move on the selected item starts the drag; the drop takes its data.
            ACViewDragAndDropEventArgs drag = null;
            // The handler keeps a copy of the index array, data and effect, then sets Effect to
            // None on the view's own event. The drop on the other explorer is replayed from that
            // copy.
            view.DragStart += (s, e) =>
            {
                drag = new ACViewDragAndDropEventArgs(e.IndexArray) { DragData = e.DragData, Effect = e.Effect };
                e.Effect = DragDropEffects.None;
            };
            // The screen point of the pressed spot, reused as the drop point on the second
            // explorer.
            Point item = view.PointToScreen(new Point(20, 20));
            // OnMouseDown and OnMouseMove are protected on Control, so reflection calls them. A
            // left-button press at (20, 20) followed by a move to (60, 60) starts the drag on the
            // first item, index 0.
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 20, 20, 0) });
            typeof(Control).GetMethod("OnMouseMove", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { new MouseEventArgs(MouseButtons.Left, 0, 60, 60, 0) });
            Assert.Equal(new[] { 0 }, drag.IndexArray);

            ImageListView onto = Private.Field<ImageListView>(to, "ilvFile");
            // The drop carries the copied data and effect; a key state of 0 means no modifier key
            // or mouse button is held.
            DragEventArgs drop = new DragEventArgs(drag.DragData, 0, item.X, item.Y, drag.Effect, DragDropEffects.None);
            Private.Handle(to, "view_DragOver", onto, drop);
            // DragOver answers Copy for files dragged onto a folder explorer, even though the drop
            // then moves the file.
            Assert.Equal(DragDropEffects.Copy, drop.Effect);
            Private.Handle(to, "view_DragDrop", onto, drop);

            Assert.True(File.Exists(Path.Combine(target, "dred.png")));
            // The same ACFile object follows the move, and the target explorer now shows one item.
            Assert.Equal(Path.Combine(target, "dred.png"), red.FullPath);
            Assert.Equal(1, onto.Count);
        }

        [Fact]
        public void FilesDroppedOnAShownFileListAreAddedAndReorderedAtTheDropPoint()
        {
            Ui.Run(() => inWindows(dropOnAFileList));
        }

        private void dropOnAFileList()
        {
            ACFile[] files = { regist("l0.png", Color.Red), regist("l1.png", Color.Green), regist("l2.png", Color.Blue) };
            // A user list named dropFav, which the explorer shows through SetOptListInfo rather
            // than as a folder.
            OptFiles fav = ResMgr.OptFilesList.CreateNewOptFiles("dropFav", "", OptFiles.Category.User);
            ACFileListInfo info = new ACFileListInfo();
            info.SetOptListInfo(fav.Identifier, fav.Name, fav.Name);
            WndExplorer wnd = show(info);
            ImageListView view = Private.Field<ImageListView>(wnd, "ilvFile");
            Action<ACFile[], int> drop = (acFiles, index) =>
            {
                // The pointer is over the item at index (the first item sits at the top left).
                Point pt = view.PointToScreen(new Point(10 + index * (view.ImageSize.Width + 8), 10));
                // The files are set under the ACFile[] type, the data format the drop handler
                // receives from this test.
                DataObject data = new DataObject();
                data.SetData(typeof(ACFile[]), acFiles);
                Private.Handle(wnd, "view_DragDrop", view, new DragEventArgs(data, 0, pt.X, pt.Y, DragDropEffects.Copy, DragDropEffects.Copy));
            };

            // Dropping all three at index 0 of an empty list adds them in order 0, 1, 2.
            drop(files, 0);
            Assert.Equal(files.Select((f) => f.Id), fav.List.Select((f) => f.Id));
            // Dropping files[2] again at index 0 moves it to the front, so {0, 1, 2} becomes {2,
            // 0, 1}. The count stays 3 because no duplicate is added.
            drop(new[] { files[2] }, 0);
            Assert.Equal(new[] { files[2].Id, files[0].Id, files[1].Id }, fav.List.Select((f) => f.Id));
            Assert.Equal(3, view.Count);
        }

        [Fact]
        public void ExplorerMenuRenamesDatesBatchRenamesRunsACommandAndMoves()
        {
            Ui.Run(() => inWindows(fileOperations));
        }

        private void fileOperations()
        {
            ACFile acFile = regist("op.png", Color.Red);
            string moved = Directory.CreateDirectory(Path.Combine(dir, "moved")).FullName;
            WndExplorer wnd = showFolder(dir);
            // Every action selects all first, so it applies to the one registered file.
            Action<Action<Form>, string> click = (fill, handler) =>
            {
                Private.Handle(wnd, "tsmiSelectAll_Click", null, EventArgs.Empty);
                answer(fill, wnd, handler);
            };

            // The rename dialog has exactly one TextBox; the name typed there moves the file to
            // renamed.png in the same folder.
            click((f) => f.Controls.OfType<TextBox>().Single().Text = "renamed.png", "tsmiRename_Click");
            Assert.Equal(Path.Combine(dir, "renamed.png"), acFile.FullPath);

            DateTime date = new DateTime(2001, 2, 3, 4, 5, 6);
            // The DateTimeDialog's SelectedDateTime is set directly before OK.
            click((f) => ((DateTimeDialog)f).SelectedDateTime = date, "tsmiCreationDate_Click");
            click((f) => ((DateTimeDialog)f).SelectedDateTime = date, "tsmiRegistrationDate_Click");
            Assert.Equal(date, acFile.GetComInfo().CreationDate);
            Assert.Equal(date, acFile.GetComInfo().RegistrationDate);

            // The batch rename dialog starts from the saved way: a head and a two-digit number.
            ResMgr.Params.SlimerInfo.AddSeqNum = ResMgr.Params.SlimerInfo.ConvHead = true;
            // With a head of "pic" and a two-digit number, the one selected file becomes
            // pic01.png.
            ResMgr.Params.SlimerInfo.ConvHeadString = "pic";
            ResMgr.Params.SlimerInfo.SeqNumLen = 2;
            click((f) => { }, "tsmiSlimer_Click");
            Assert.Equal(Path.Combine(dir, "pic01.png"), acFile.FullPath);

            // The %Target-FilePath% and %Target-FolderPath% placeholders are filled from the
            // selected file, so the command writes Copy.png into the file's folder.
            CmdLine copy = new CmdLine("copy", 1, 2, "*", "/bin/cp", "%Target-FilePath% %Target-FolderPath%/Copy.png", true, true);
            ResMgr.CmdLineList.Add(copy);
            // The Opening handler is expected to build a menu item for each command line; the item
            // tagged with this CmdLine is then clicked.
            Private.Handle(wnd, "cmsFile_Opening", null, new CancelEventArgs());
            Private.Field<ContextMenuStrip>(wnd, "cmsFile").Items.OfType<ToolStripMenuItem>().Single((item) => item.Tag == copy).PerformClick();
            // Removed again, so the shared command list does not carry this command into other
            // tests.
            ResMgr.CmdLineList.Remove(copy);
            Assert.Contains(Path.Combine(dir, "Copy.png"), Directory.GetFiles(dir));

            // The form passed to fill keeps a FolderBrowserDialog in its private owner field.
            // Setting that dialog's SelectedPath picks the destination folder.
            click((f) => ((FolderBrowserDialog)f.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f)).SelectedPath = moved, "tsmiChangeFolder_Click");
            Assert.Equal(Path.Combine(moved, "pic01.png"), acFile.FullPath);
            Assert.True(File.Exists(acFile.FullPath));
        }

        [Fact]
        public void PropertyWindowShowsTheFileDetailsAndFollowsTagChanges()
        {
            Ui.Run(propertyWindowShowsTheFile);
        }

        private void propertyWindowShowsTheFile()
        {
            ACFile acFile = regist("prop.png", Color.Green);
            WndFileProperty wnd = new WndFileProperty();
            try
            {
                ((Form)wnd).Show();
                wnd.SetACFile(acFile);
                ListView list = wnd.Controls.OfType<ListView>().Single();
                // Collects the values of one property: the row whose text is name plus the
                // following rows with empty text. Column 1 of each of those rows holds a value.
                Func<string, string[]> values = (name) => list.Items.Cast<ListViewItem>()
                    .SkipWhile((item) => item.Text != name).TakeWhile((item, i) => i == 0 || item.Text == "")
                    .Select((item) => item.SubItems[1].Text).ToArray();

                Assert.Equal(new[] { "prop.png" }, values(ResMgr.Msgs.M00526));
                // The pixel count is gleaned in the background when first shown.
                Ui.PumpUntil(() => values(ResMgr.Msgs.M00532).SequenceEqual(new[] { "80x60" }));
                Assert.Equal(new[] { "80x60" }, values(ResMgr.Msgs.M00532));

                FileChangeDesc desc = new FileChangeDesc();
                desc.TagLines = new[] { "green", "leaf" };
                // Changes come from a command's worker and wait for this thread to take the notice.
                Task change = Task.Run(() => ResMgr.ACFileMgr.ACFileChange(acFile, desc));
                // Waits both for the worker to finish and for the new tags to reach the list,
                // since they appear only after this thread handles the notice.
                Ui.PumpUntil(() => change.IsCompleted && 0 < values(ResMgr.Msgs.M0052B).Length);
                Assert.Equal(new[] { "green", "leaf" }, values(ResMgr.Msgs.M0052B));
            }
            finally
            {
                // Closed in finally, so the window does not outlive a failed assertion.
                wnd.Close();
            }
        }
    }
}
