using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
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

        /// <summary>
        /// Switches Susie on with the stand-in plug-ins, as the settings do for the next start.
        /// </summary>
        public void EnableSusie()
        {
            if (!ResMgr.Params.IsEnabledSPI)
            {
                ResMgr.Params.IsEnabledSPI = true;
                ResMgr.Params.SPIFolderPath = Path.GetDirectoryName(TestFiles.PlugIn("ifppm.spi"));
                Reopen();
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

    /// <summary>
    /// The one UI thread of the test process, whose context is ResMgr.UISyncContext as WndMain's
    /// is. Mono's X11 driver serves one thread's windows, so every test that shows a window or
    /// waits for a command's notices runs here. It lives on after a test, so the workers' notices
    /// that come later still find their thread. A progress dialog that waits for OK after its
    /// summary is closed by pressing its OK button, as the user does.
    /// </summary>
    internal static class Ui
    {
        private static SynchronizationContext context;
        private static TaskScheduler scheduler;

        public static T Run<T>(Func<T> func)
        {
            if (context == null)
            {
                ManualResetEventSlim ready = new ManualResetEventSlim();
                Thread thread = new Thread(() =>
                {
                    context = new WindowsFormsSynchronizationContext();
                    SynchronizationContext.SetSynchronizationContext(context);
                    scheduler = TaskScheduler.FromCurrentSynchronizationContext();
                    ready.Set();
                    Application.Run();
                });
                thread.SetApartmentState(ApartmentState.STA);
                thread.IsBackground = true;
                thread.Start();
                ready.Wait();
            }
            ResMgr.UISyncContext = scheduler;

            T value = default(T);
            Exception error = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            context.Post((state) =>
            {
                System.Windows.Forms.Timer pressOK = new System.Windows.Forms.Timer();
                pressOK.Interval = 100;
                pressOK.Tick += (s, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                    {
                        Button ok = form.AcceptButton as Button;
                        if (form is WndProgress && ok != null && ok.Enabled)
                        {
                            ok.PerformClick();
                        }
                    }
                };
                pressOK.Start();
                try
                {
                    value = func();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                pressOK.Dispose();
                done.Set();
            }, null);
            Assert.True(done.Wait(TimeSpan.FromMinutes(3)), "the UI action did not end");
            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
            return value;
        }

        public static void Run(Action action)
        {
            Run(() =>
            {
                action();
                return 0;
            });
        }

        /// <summary>Pumps the UI thread's messages until done, or a minute has passed.</summary>
        public static void PumpUntil(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done() && watch.Elapsed < TimeSpan.FromSeconds(60))
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }
    }

    /// <summary>
    /// The dialogs a user answers while the program starts or shuts down on the UI thread: each
    /// modal form is handed to answer once, when shown; buttons are pressed through BeginInvoke, so
    /// a dialog they open is answered in turn. Returns what was asked: each form's type name, or
    /// the text of a message box (Mono's MessageBoxForm).
    /// </summary>
    internal static class Dialogs
    {
        public static List<string> Answering(Action action, Action<Form> answer)
        {
            List<string> asked = new List<string>();
            HashSet<Form> seen = new HashSet<Form>();
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer())
            {
                timer.Interval = 200;
                timer.Tick += (s, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && f.Enabled && seen.Add(f)).ToArray())
                    {
                        FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        asked.Add(text != null ? (string)text.GetValue(form) : form.GetType().Name);
                        answer(form);
                    }
                };
                timer.Start();
                action();
            }
            return asked;
        }

        public static void Press(Button button)
        {
            button.BeginInvoke(new Action(button.PerformClick));
        }

        /// <summary>Types text into the dialog's text box and presses its OK.</summary>
        public static void Enter(Form form, string text)
        {
            form.Controls.OfType<TextBox>().First().Text = text;
            Press((Button)form.AcceptButton);
        }
    }

    /// <summary>The program's own private fields and handlers, as its windows reach them.</summary>
    internal static class Private
    {
        /// <summary>A private field of the owner's class or of a class it derives from.</summary>
        public static T Field<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); ; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                if (field != null)
                {
                    return (T)field.GetValue(owner);
                }
            }
        }

        /// <summary>Runs one of the owner's own handlers, as its menu, button or view calls it.</summary>
        public static void Handle(object owner, string handler, object sender, EventArgs e)
        {
            owner.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, new[] { sender, e });
        }
    }

    [CollectionDefinition("App")]
    public class AppCollection
    {
    }
}
