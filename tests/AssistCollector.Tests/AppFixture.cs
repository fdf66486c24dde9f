using System;
using System.IO;
using System.Reflection;
using ACCom;
using Xunit;

namespace AssistCollector.Tests
{
    /// <summary>
    /// ResMgr's managers set up on a new temporary data folder, as ResMgr.Initialize does after
    /// the folder is chosen (first start), and closed again with ResMgr.Close. ResMgr is static,
    /// so every class that uses it belongs to the "App" collection and runs alone.
    /// </summary>
    public class AppFixture : IDisposable
    {
        public readonly string Folder = TestFiles.NewFolder();

        public AppFixture()
        {
            ResMgr.Msgs = new MSGs();
            ResMgr.InitializeImage();
            ResMgr.ACFolderPath = Folder;
            typeof(ResMgr).GetMethod("SetDefaultVariableSetting", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { Folder });
            ResMgr.ACLog = LogMgr.CreateLogFile(Path.Combine(Folder, "ACLog", "AssistCollector.log"));
            ResMgr.Initial = true;
            if (!ResMgr.appInitialize())
            {
                throw new InvalidOperationException("appInitialize failed: see " + Folder);
            }
        }

        /// <summary>Saves every list and closes the managers, as at shutdown.</summary>
        public void Close()
        {
            ResMgr.Close(false);
        }

        /// <summary>Loads the same data folder again, as the next start does.</summary>
        public void Reopen()
        {
            Close();
            ResMgr.ACLog = LogMgr.CreateLogFile(Path.Combine(Folder, "ACLog", "AssistCollector.log"));
            ResMgr.Initial = false;
            if (!ResMgr.appInitialize())
            {
                throw new InvalidOperationException("appInitialize failed: see " + Folder);
            }
        }

        public void Dispose()
        {
            Close();
            try
            {
                Directory.Delete(Folder, true);
            }
            catch (IOException)
            {
            }
        }
    }

    [CollectionDefinition("App")]
    public class AppCollection
    {
    }
}
