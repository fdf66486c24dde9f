/*
 * Runs the first start against a temporary home folder that holds an old version's settings, watch
 * list, binary file list and tag tree. It answers each dialog the start opens and then checks the
 * imported file, tags and tag tree. The constructor points the documents folder at the temporary
 * home, so the start asks for a data folder. Dispose puts the documents path back, clears
 * OldResMgr.DoDataMaigration and deletes the home folder. The order of the dialogs is asserted
 * before the loaded data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ACCom;
using OldAssistCollector;
using Xunit;

namespace AssistCollector.Tests
{
    /// <summary>
    /// The first start that imports an old version's data: WndSetFolder's old-data option picks the
    /// old folder (OldResMgr.SetACFolderPath), then ResMgr.Initialize runs the import in
    /// WndOldDataImport and loads what it wrote.
    /// </summary>
    [Collection("App")]
    public class MigrationTests : IDisposable
    {
        /// <summary>
        /// Saved here so Dispose can restore the static path that every test in the App collection
        /// shares.
        /// </summary>
        private readonly string myDocFolder = ResMgr.MyDocACFolderPath;
        private readonly string home = TestFiles.NewFolder();

        public MigrationTests()
        {
            ResMgr.MyDocACFolderPath = Path.Combine(home, "AssistCollector");
        }

        public void Dispose()
        {
            ResMgr.MyDocACFolderPath = myDocFolder;
            // Cleared so the static flag does not carry over to later tests in the collection.
            OldResMgr.DoDataMaigration = false;
            Directory.Delete(home, true);
        }

        [Fact]
        public void TheOldVersionsFilesTagsAndTagTreeAreImportedAtTheFirstStart()
        {
            // The old version's folder, written with its own classes.
            string old = Path.Combine(home, "old");
            string picture = Path.Combine(home, "files", "a.txt");
            Directory.CreateDirectory(Path.GetDirectoryName(picture));
            Directory.CreateDirectory(old);
            File.WriteAllText(picture, "old file");
            ComFunc.WriteXML(new ACSettings(), Path.Combine(old, "Settings.xml"));
            ComFunc.WriteXML(new WatchInfoList(), Path.Combine(old, "WatchInfo.xml"));
            // The tags are stored as CRLF-separated lines, and the import must return them sorted,
            // blue before red; regDate must come back as the registration date.
            var info = new OldACFileInfo { path = picture, size = 8, createDate = new DateTime(2010, 1, 2), regDate = new DateTime(2011, 3, 4), tags = "red\r\nblue" };
            ComFunc.SaveBinaryFile2(new List<OldACFileInfo> { info }, Path.Combine(old, "AssistCollector2.dat"), typeof(List<OldACFileInfo>));
            var tree = new OldAssistCollector.TagTree("colours");
            tree.topNode.Nodes.Add(new OldAssistCollector.TagNode("red"));
            ComFunc.WriteXML(new OldAssistCollector.TagTreeList { tree }, Path.Combine(old, "TagTree.xml"));

            // Dialogs.Answering runs the action and hands each form it opens to the callback; the
            // returned list records what was asked, by form type name or by message text.
            List<string> asked = Ui.Run(() => Dialogs.Answering(() =>
            {
                Assert.True(ResMgr.Initialize());
            }, form =>
            {
                if (form is WndSetFolder)
                {
                    // Ticking the option labelled with message M01004 is what makes the start go
                    // on to pick an old folder and import it.
                    form.Controls.OfType<CheckBox>().Single(check => check.Text == ResMgr.Msgs.M01004).Checked = true;
                    Dialogs.Enter(form, Path.Combine(home, "data"));
                }
                else if (form is WndOldDataImport)
                {
                    Button[] buttons = form.Controls.OfType<Button>().ToArray();
                    // The first button starts the import, and the third is pressed from its
                    // EnabledChanged handler as soon as it turns enabled, so the test does not
                    // have to poll.
                    buttons[2].EnabledChanged += (s, e) => { if (buttons[2].Enabled) Dialogs.Press(buttons[2]); };
                    Dialogs.Press(buttons[0]);
                }
                else if (form.GetType().Name == "DialogForm")
                {
                    ((FolderBrowserDialog)form.GetType().GetField("owner", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form)).SelectedPath = old;
                    // Accepts the folder browser once its SelectedPath has been set to the old
                    // folder through reflection, so the import reads from there.
                    form.DialogResult = DialogResult.OK;
                }
                else
                {
                    // Any other form, such as the M01005 message, is accepted with OK.
                    form.DialogResult = DialogResult.OK;
                }
            }));
            // The expected order is the folder dialog, the M01005 message, the folder browser,
            // then the import window.
            Assert.Equal(new[] { "WndSetFolder", ResMgr.Msgs.M01005, "DialogForm", "WndOldDataImport" }, asked);

            // Single fails unless exactly one registered entry exists for the old file's path.
            ACFile acFile = ResMgr.ACFileMgr.GetFiles(picture).Single();
            Assert.Equal(new[] { "blue", "red" }, acFile.GetExInfo().TagLines);
            Assert.Equal(new DateTime(2011, 3, 4), acFile.GetComInfo().RegistrationDate);
            Assert.Equal("colours", ResMgr.TagTreeList[0].Name);
            // The red child that was added under the old tree's top node must be found by its
            // path.
            Assert.NotNull(ResMgr.TagTreeList[0].GetNode(new[] { "red" }, false));
            // Closed on the UI thread so the next test in the collection starts from a closed
            // ResMgr.
            Ui.Run(() => ResMgr.Close(false));
        }
    }
}
