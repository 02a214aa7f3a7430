/*
 * Drives the bench's main window through its menus, tree, tabs and dialogs, as a user would, and
 * checks what ends up in the tree, the registry and saved files. Each test gets its own temporary
 * folder and an emptied per-user registry key built from the brand's company name and Title.
 * Dispose closes the window, restores the UI culture and deletes the folder. Private fields and
 * menu items are reached by reflection. A dialog is answered by a timer armed with Answer before
 * the call that opens it, because a modal dialog blocks that call until it closes. WaitFor pumps
 * messages until a condition holds.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DrareNo;
using DrareNo.SETLINE2;
using DrareNo.SETLINE2.Devices;
using Microsoft.Win32;
using Xunit;

namespace IxlogUlcos.Tests
{
    /// <summary>The SETLINE2 bench shell, driven through its menus as the user does.</summary>
    [Collection("WinForms")]
    public class BenchTests : IDisposable
    {
        const string Title = "SETLINE2 tests";
        /// <summary>
        /// The Guid in "N" format is 32 hex digits without hyphens, so concurrent test instances
        /// never share a folder.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "bench-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Saved because a test changes CurrentUICulture, and Dispose puts this value back for the
        /// tests that follow on the same thread.
        /// </summary>
        readonly CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
        MainWindow window;

        public BenchTests()
        {
            Directory.CreateDirectory(dir);
            // The first test writes a file into this folder; CreateDirectory does nothing when the
            // folder already exists.
            Directory.CreateDirectory(Path.Combine(Application.StartupPath, "Resources"));
            RegistryToolkit.BaseKey = string.Format(@"Software\{0}\{1}", BrandManager.GetString("COMPANY_NAME"), Title);
            // With false, DeleteSubKeyTree does not throw when the key is absent, so every test
            // starts with no stored settings.
            Registry.CurrentUser.DeleteSubKeyTree(RegistryToolkit.BaseKey, false);
        }

        public void Dispose()
        {
            Close();
            Thread.CurrentThread.CurrentUICulture = culture;
            Directory.Delete(dir, true);
        }

        void Open()
        {
            // An empty argument list; DoEvents then handles the messages queued by Show before the
            // test inspects the window.
            window = Setline2.Create(Title, new CommandLineArguments());
            window.Show();
            Application.DoEvents();
        }

        void Close()
        {
            // A no-op when no window is open, so Dispose can follow a test that closed it;
            // clearing the field lets Open run again.
            if (window != null) { window.Close(); window.Dispose(); window = null; }
        }

        /// <summary>
        /// GetField returns null for an unknown name, so a misspelt field fails here with a
        /// NullReferenceException.
        /// </summary>
        static T Field<T>(object o, string name) =>
            (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        void Click(object owner, string item) => Field<ToolStripItem>(owner, item).PerformClick();
        TreeView Tree => Field<TreeView>(window.Workspace, "treeView1");
        /// <summary>
        /// Root nodes: 0 is FILES, 1 is DEVICES and 2 is ACTIVITIES, as the first test asserts.
        /// </summary>
        TreeNode Devices => Tree.Nodes[1];
        /// <summary>The files found in the scan folders, under FILES.</summary>
        IEnumerable<TreeNode> Files => Tree.Nodes[0].Nodes.Cast<TreeNode>().SelectMany(f => f.Nodes.Cast<TreeNode>());

        static void WaitFor(Func<bool> done)
        {
            // At most 200 rounds of 25 ms, about five seconds plus pumping time, then the final
            // Assert fails instead of the test hanging.
            for (int i = 0; i < 200 && !done(); i++) { Application.DoEvents(); Thread.Sleep(25); }
            Assert.True(done());
        }

        /// <summary>Acts on the next visible form of type T (a modal or modeless dialog) once it shows;
        /// disposing the result stops waiting for it.</summary>
        static IDisposable Answer<T>(Action<T> act, Func<T, bool> match = null) where T : Form
        {
            // A WinForms timer ticks through whichever message loop is running, including a modal
            // dialog's own, so it can act on that dialog while ShowDialog still blocks the caller.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                T f = Application.OpenForms.OfType<T>().FirstOrDefault(x => x.Visible && (match == null || match(x)));
                // Disposing before act makes the timer fire at most once, even if act opens
                // another form of the same type.
                if (f != null) { timer.Dispose(); act(f); }
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// Setting Input and clicking the accept button closes the dialog, which ends the blocking
        /// call that showed it.
        /// </summary>
        static void Type(TextInputDialog d, string text) { d.Input = text; d.AcceptButton.PerformClick(); }

        [Fact]
        public void BenchStartsWithTreeOfScannedFilesAndWelcomeListingRecentWorkspaces()
        {
            // Named after this test's folder: suites run at once share the Resources folder.
            string pdf = Path.Combine(Application.StartupPath, "Resources", Path.GetFileName(dir) + ".pdf");
            // Empty files are enough, because only their names are checked in the tree.
            File.WriteAllText(pdf, "");
            File.WriteAllText(Path.Combine(dir, "run.vbs"), "");
            // Scan folder slot 1 and recent workspace slot 1 are seeded before Open, so the bench
            // finds them at start.
            RegistryToolkit.WriteValue(RegistryToolkit.KeyForScanDir(1), dir);
            RegistryToolkit.WriteValue(RegistryToolkit.KeyForMostRecentlyUsedWorkspace(1), "/x/recent.xml");
            try
            {
                Open();
                window.AddActivity(new Welcome());
                Assert.Equal(new[] { "Workspace", "Options", "Tools" },
                    Field<MenuStrip>(window, "menuStrip1").Items.Cast<ToolStripItem>().Select(i => i.Text));
                Func<IEnumerable<string>> files = () => Files.Select(n => n.Text);
                // A wait is needed because the files appear only after the scan has run, which is
                // not yet done when Open returns.
                WaitFor(() => files().Contains(Path.GetFileName(pdf)) && files().Contains("run.vbs"));
                Assert.Equal(new[] { "DEVICES", "ACTIVITIES" }, new[] { Tree.Nodes[1].Text, Tree.Nodes[2].Text });
                Assert.IsType<Welcome>(window.SelectedActivity);
                // The Welcome view's first child holds one LinkLabel per recent workspace,
                // labelled with its path.
                Assert.Contains(window.SelectedActivity.ActivityUI.Controls[0].Controls.Cast<Control>(), c => c is LinkLabel && c.Text == "/x/recent.xml");
            }
            finally { File.Delete(pdf); }
        }

        [Fact]
        public void HelpFileDoubleClickedUnderFilesGoesToTheDesktop()
        {
            // A logging xdg-open first on PATH stands for the desktop.
            string script = Path.Combine(dir, "xdg-open"), log = Path.Combine(dir, "xdg.log"), path = Environment.GetEnvironmentVariable("PATH");
            // The script appends its arguments to the log; chmod makes it executable, and putting
            // dir first on PATH makes it the xdg-open that gets found.
            File.WriteAllText(script, "#!/bin/sh\necho \"$@\" >> \"" + log + "\"\n");
            System.Diagnostics.Process.Start("chmod", "+x \"" + script + "\"").WaitForExit();
            File.WriteAllText(Path.Combine(dir, "help.chm"), "");
            RegistryToolkit.WriteValue(RegistryToolkit.KeyForScanDir(1), dir);
            Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
            try
            {
                Open();
                WaitFor(() => Files.Any(n => n.Text == "help.chm"));
                Tree.SelectedNode = Files.Single(n => n.Text == "help.chm");
                // Before the mend, shell execution failed and this box showed.
                using (Answer<Form>(f => f.Close(), f => f.Text == "Cannot open document"))
                    typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Tree, new object[] { EventArgs.Empty });
                // The log exists only once the script has run; the assertion below requires the
                // full path of the file as its single argument.
                WaitFor(() => File.Exists(log));
            }
            finally { Environment.SetEnvironmentVariable("PATH", path); }
            Assert.Equal(Path.Combine(dir, "help.chm"), File.ReadAllText(log).Trim());
        }

        [Fact]
        public void NewDeviceFolderAddDeviceThroughTheDialogAndRemoveTheFolder()
        {
            Open();
            Tree.SelectedNode = Devices;
            // Armed before the click, because the menu item opens this dialog modally and the
            // click returns only after Type has closed it.
            Answer<TextInputDialog>(d => Type(d, "Bench"));
            Click(window.Workspace, "newTestBenchMenuItem");
            TreeNode folder = Devices.Nodes.Cast<TreeNode>().Single();
            Assert.Equal("Bench", folder.Text);

            Tree.SelectedNode = folder;
            Answer<AddDeviceDialog>(d =>
            {
                ListBox types = d.Controls.OfType<ListBox>().Single();
                // The list item uses the same "group|name" form that DeviceProvider.Create takes
                // below.
                types.SelectedItem = "Generic|TCP/IP client";
                ((Button)d.AcceptButton).PerformClick();
            });
            Click(window.Workspace, "newTestDeviceMenuItem");
            // The device node is added after the dialog closes, so the test waits for it.
            WaitFor(() => folder.Nodes.OfType<DeviceNode>().Any());
            InteractiveObject device = folder.Nodes.OfType<DeviceNode>().Single().Device;
            Assert.IsType<TcpClient>(device);
            Assert.True(DeviceRegistry.IsRegistered(device));

            Tree.SelectedNode = folder;
            Click(window.Workspace, "removeToolStripMenuItem");
            Assert.Empty(Devices.Nodes);
            // Removing the folder removes its devices from the tree and from DeviceRegistry.
            Assert.False(DeviceRegistry.IsRegistered(device));
        }

        [Fact]
        public void RenameAndCloseActivityTabs()
        {
            Open();
            // With two dummies, closing one leaves exactly one open tab.
            DummyActivity dummy = window.CreateDummy();
            window.CreateDummy();
            window.BringActivityToFront(dummy);
            Answer<TextInputDialog>(d => Type(d, "Mine"));
            Click(window, "renameThisActivityToolStripMenuItem");
            Assert.Equal("Mine", window.FindActivityTab(dummy).Text);
            Assert.Contains(Tree.Nodes[2].Nodes.Cast<TreeNode>(), n => n.Text == "Mine");

            window.BringActivityToFront(dummy);
            Click(window, "closeThisActivityToolStripMenuItem");
            WaitFor(() => window.FindActivityTab(dummy) == null);
            Assert.Single(window.FindActivities());
            // Closing a tab hides the activity but leaves it in the workspace.
            Assert.Contains(dummy, window.Workspace.FindActivities());
        }

        [Fact]
        public void SaveAsSaveAndOpenXmlAndJmwWorkspaces()
        {
            Open();
            string xml = Path.Combine(dir, "ws.xml"), jmw = Path.Combine(dir, "ws.jmw");
            window.AddActivity(new Welcome());
            DummyActivity kept = window.CreateDummy();
            kept.InstanceTitle = "Kept";
            window.CreateStreamSink();
            window.BringActivityToFront(kept);
            // SaveWorkspaceTo records the path in FileStatus, so the Save menu item below writes
            // to the same file, which then holds the TCP client's host.
            window.SaveWorkspaceTo(xml);
            Assert.Equal(xml, window.FileStatus);
            var tcp = (TcpClient)DeviceProvider.Create("Generic|TCP/IP client");
            tcp.HostProperty.Update("bench.example");
            tcp.PortProperty.Update(1502);
            window.Workspace.Add(tcp);
            Click(window, "saveWorkspaceToolStripMenuItem");
            Assert.Contains("bench.example", File.ReadAllText(xml));
            // The .jmw is a zip archive holding ws.xml at its root.
            using (var zip = new Ionic.Zip.ZipFile()) { zip.AddFile(xml, ""); zip.Save(jmw); }

            foreach (string file in new[] { xml, jmw })
            {
                window.LoadWorkspaceFrom(file);
                // The archive's extracted copy is deleted at exit: Save must not write there.
                Assert.Equal(file == jmw ? null : file, window.FileStatus);
                var client = (TcpClient)Devices.Nodes.OfType<DeviceNode>().Single().Device;
                Assert.Equal(new object[] { "bench.example", 1502 }, new object[] { client.Host, client.Port });
                Assert.Equal("Kept", window.Workspace.FindActivities().OfType<DummyActivity>().Single().InstanceTitle);
                // The tab selected when saving; the Welcome tab open then is not saved.
                Assert.Equal("Kept", window.SelectedActivity.InstanceTitle);
                // Each loaded file goes to the front of the recent workspace list.
                Assert.Equal(file, MainWindow.ReadMostRecentlyUsedWorkspaces()[0]);
            }
        }

        /// <summary>Not safe to close while it runs, as a polling tool is.</summary>
        class Running : DummyActivity
        {
            /// <summary>
            /// While Busy stays true the close check fails and a prompt shows; the test's finally
            /// clears it so Dispose can close the window.
            /// </summary>
            public bool Busy = true;
            public override bool IsActivitySafeToClose => !Busy;
        }

        [Fact]
        public void ActivityKeptAtTheClosePromptStaysOpenInTheWorkspace()
        {
            Open();
            string other = Path.Combine(dir, "other.xml");
            window.SaveWorkspaceTo(other);
            var running = new Running();
            window.AddActivity(running);
            // Each call arms a fresh answer, which clicks No on the next visible form that has a
            // No button.
            Func<IDisposable> answerNo = () => Answer<Form>(f => f.Controls.OfType<Button>().Single(b => b.Text == "No").PerformClick(),
                f => f.Controls.OfType<Button>().Any(b => b.Text == "No"));
            try
            {
                using (answerNo())
                    window.RemoveActivity(running);
                // Refusing at the prompt keeps the activity in the workspace.
                Assert.Contains(running, window.Workspace.FindActivities());
                using (answerNo())
                    window.LoadWorkspaceFrom(other);
                Application.DoEvents();
                // A workspace load refused at the prompt keeps the same activity selected.
                Assert.Same(running, window.SelectedActivity);
                Assert.Contains(running, window.Workspace.FindActivities());
            }
            finally { running.Busy = false; }
        }

        [Fact]
        public void UnknownDeviceTypeLoadsAsNullDeviceAndIsSavedBackUnchanged()
        {
            Open();
            string xml = Path.Combine(dir, "unknown.xml");
            // Written as UTF-16; the first device has a type no provider knows, with an extra
            // attribute and a child element.
            File.WriteAllText(xml, "<?xml version=\"1.0\"?><setline2><workspace><devices>"
                + "<device type=\"Nobody|Thing\" name=\"Ghost\" alias=\"g\" extra=\"1\"><foo bar=\"2\" /></device>"
                + "<device type=\"Generic|TCP/IP server\" name=\"Srv\" alias=\"s\"><server port=\"1503\" /></device>"
                + "</devices></workspace></setline2>", System.Text.Encoding.Unicode);
            window.LoadWorkspaceFrom(xml);
            DeviceNode[] nodes = Devices.Nodes.OfType<DeviceNode>().ToArray();
            Assert.IsType<NullDevice>(nodes[0].Device);
            // An unknown type loads as a NullDevice in the ERROR state, while the known device
            // after it still loads with its port.
            Assert.Equal(IOStateLevels.ERROR, nodes[0].Device.State);
            Assert.Equal(1503, ((TcpServer)nodes[1].Device).Port);
            window.SaveWorkspaceTo(xml);
            string saved = File.ReadAllText(xml);
            // Saving writes the unknown device's attributes and child element back exactly as
            // read.
            foreach (string part in new[] { "type=\"Nobody|Thing\" name=\"Ghost\" alias=\"g\" extra=\"1\"", "<foo bar=\"2\" />", "port=\"1503\"" })
                Assert.Contains(part, saved);
        }

        [Fact]
        public void WorkspaceSettingsStoreTheScanFoldersWithoutGaps()
        {
            // Folders that exist: a missing one makes the scanner thread show a message box.
            foreach (int i in new[] { 1, 2, 3 })
                RegistryToolkit.WriteValue(RegistryToolkit.KeyForScanDir(i), Directory.CreateDirectory(Path.Combine(dir, "old" + i)).FullName);
            Open();
            Answer<WorkspaceSettingsDialog>(d =>
            {
                ListBox folders = d.Controls.OfType<ListBox>().Single();
                // Removing index 0 twice drops old1 and old2, so with dir added the list reads
                // old3 and then dir.
                folders.Items.RemoveAt(0);
                folders.Items.RemoveAt(0);
                folders.Items.Add(dir);
                ((Button)d.AcceptButton).PerformClick();
            });
            Click(window, "settingsToolStripMenuItem");
            // The list is stored from slot 1 onward with no gap, and the third slot is left empty.
            Assert.Equal(new object[] { Path.Combine(dir, "old3"), dir, null },
                Enumerable.Range(1, 3).Select(i => RegistryToolkit.ReadValue(RegistryToolkit.KeyForScanDir(i))));
        }

        [Fact]
        public void LanguageChoiceIsStoredAndAppliedAtTheNextStart()
        {
            Open();
            // Closes the prompt that asks for a restart when the language is changed.
            Answer<Form>(f => f.Close(), f => f.Text == "Restart required");
            Click(window, "françaisToolStripMenuItem");
            Assert.Equal("fr", RegistryToolkit.ReadValue("language"));
            // The choice is stored as "fr" but not applied at once: the culture stays at the
            // process's starting en-US until the window is reopened.
            Assert.Equal("en-US", Thread.CurrentThread.CurrentUICulture.Name);
            Close();
            Open();
            Assert.Equal("fr-FR", Thread.CurrentThread.CurrentUICulture.Name);
        }

        [Fact]
        public void AltF12OpensTheConsoleWhichShowsTheConsoleOutput()
        {
            Open();
            // OnKeyDown is protected, so it is called by reflection to feed Alt+F12 to the window.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(window, new object[] { new KeyEventArgs(Keys.Alt | Keys.F12) });
            ConsoleForm console = ConsoleForm.GetInstance();
            Assert.True(console.Visible);
            Console.WriteLine("bench console line");
            // Console output reaches the text of the console's first control once the loop has
            // pumped.
            WaitFor(() => console.Controls[0].Text.Contains("bench console line"));
            console.Hide();
        }

        [Fact]
        public void BenchStartShowsItsCrashReportForAnExceptionInAnEventHandler()
        {
            Type program = Assembly.Load("SETLINE2").GetType("DrareNo.SETLINE2.Program");
            // Delegates for the same static method compare equal, so -= with a freshly built one
            // removes the handler that was added.
            Func<Type, ThreadExceptionEventHandler> handlerOf = t => (ThreadExceptionEventHandler)Delegate.CreateDelegate(
                typeof(ThreadExceptionEventHandler), t.GetMethod("Application_ThreadException", BindingFlags.NonPublic | BindingFlags.Static));
            // The handler IXLOG's window manager adds in this process (not in the bench's) is taken off.
            Application.ThreadException -= handlerOf(typeof(DrareNo.IXLOG.AbstractWindowManager));
            string title = null;
            // Waits for the window Main shows, makes its next paint throw once, then records the
            // title of the first other form and closes it. Once no CrashReport is open, the closer
            // timer closes the window, which ends Main's loop.
            Answer<MainWindow>(w =>
            {
                bool thrown = false;
                w.Paint += (s, e) => { if (!thrown) { thrown = true; throw new InvalidOperationException("painting failed"); } };
                Answer<Form>(f => { title = f.Text; f.Close(); }, f => !(f is MainWindow));
                // The bench is closed from its own loop once the dialog's loop has ended.
                var closer = new System.Windows.Forms.Timer { Interval = 50 };
                closer.Tick += (s, e) => { if (title != null && !Application.OpenForms.OfType<CrashReport>().Any()) { closer.Dispose(); w.Close(); } };
                closer.Start();
                w.Invalidate();
            });
            // Main is private and runs its own message loop until the window closes, so the timers
            // above do all the acting.
            try { program.GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new string[0] }); }
            finally
            {
                Application.ThreadException -= handlerOf(program);
                // Removes the handler Main added and clears the static title so later tests see
                // neither.
                CrashReport.Title = null;
            }
            Assert.Equal("SETLINE2 Crash report", title);
        }

        class FoundOnce : IAutoDetect
        {
            public readonly InteractiveObject Device = new TcpServer();
            /// <summary>
            /// Reports the same device on every detection run, so a second run must not add it
            /// again.
            /// </summary>
            public void AutoDetect1Helper(List<InteractiveObject> newObjects, List<Exception> exceptions) { newObjects.Add(Device); }
            public void AutoDetect2Helper(Type typeOfStream, List<InteractiveObject> list, object options) { }
            public InteractiveObject AutoDetect2Helper(InteractiveStream stream) => null;
        }

        [Fact]
        public void AutoDetectAddsWhatTheHelpersFindOnce()
        {
            Open();
            var helper = new FoundOnce();
            // Detectors is a shared static list, so the finally block removes the helper again.
            DeviceProvider.Detectors.Add(helper);
            try
            {
                Click(window, "autoDetectButton");
                // The button is disabled while detection runs and enabled again when it has
                // finished.
                WaitFor(() => Field<ToolStripItem>(window, "autoDetectButton").Enabled);
                Click(window, "autoDetectButton");
                WaitFor(() => Field<ToolStripItem>(window, "autoDetectButton").Enabled);
                // After two runs the tree holds exactly one node, for the helper's device.
                Assert.Same(helper.Device, Devices.Nodes.OfType<DeviceNode>().Single().Device);
            }
            finally { DeviceProvider.Detectors.Remove(helper); }
        }
    }
}
