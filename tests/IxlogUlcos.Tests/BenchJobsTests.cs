/*
 * Drives the SETLINE2 bench window end to end with xUnit: each test instance gets a fresh
 * MainWindow, its own temporary folder and a registry base key set before the window is created.
 * Devices are created by tag and added to the workspace, activities are opened from the window,
 * and their UI is worked by invoking the controls' protected On* handlers through reflection.
 * Assertions then poll with WaitFor, which pumps the message loop. Hardware is replaced by peers
 * attached to D2xx and by loopback TCP listeners, and attached peers are always detached in a
 * finally. Dispose closes the window, unregisters the devices registered during the test and
 * deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DrareNo;
using DrareNo.SETLINE2;
using DrareNo.SETLINE2.Devices;
using FTD2XX_NET;
using UlcosDevice;
using Xunit;
using TcpClient = DrareNo.SETLINE2.Devices.TcpClient;

namespace IxlogUlcos.Tests
{
    /// <summary>The SETLINE2 bench's activities and devices, opened from the bench's window.</summary>
    [Collection("WinForms")]
    public class BenchJobsTests : IDisposable
    {
        /// <summary>
        /// A GUID in "N" format (no hyphens) makes the folder unique per test instance; Dispose
        /// deletes it recursively with everything the test wrote.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "jobs-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Field initializers run before the constructor body, so this snapshot holds the devices
        /// registered before the window exists; Dispose unregisters only devices not in it.
        /// </summary>
        readonly List<InteractiveObject> before = DeviceRegistry.FindAllDevices();
        readonly MainWindow window;

        public BenchJobsTests()
        {
            Directory.CreateDirectory(dir);
            // Set before Setline2.Create, with a key path built from the branded company name
            // string.
            RegistryToolkit.BaseKey = string.Format(@"Software\{0}\SETLINE2 jobs", BrandManager.GetString("COMPANY_NAME"));
            window = Setline2.Create("SETLINE2 jobs", new CommandLineArguments());
            window.Show();
            // Processes the messages queued by Show before any test touches the window.
            Application.DoEvents();
        }

        public void Dispose()
        {
            window.Close();
            window.Dispose();
            // Except compares against the snapshot, so devices from earlier setups stay registered
            // and every device added by this test, including detected cables, is removed.
            foreach (InteractiveObject io in DeviceRegistry.FindAllDevices().Except(before)) DeviceRegistry.Unregister(io);
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// The cast throws InvalidCastException if the tag yields another type; adding to the
        /// workspace is what lets an activity's connection list offer the device.
        /// </summary>
        T Device<T>(string tag) where T : InteractiveObject
        {
            var io = (T)DeviceProvider.Create(tag);
            window.Workspace.Add(io);
            return io;
        }

        /// <summary>A TCP/IP client of the workspace pointed at the listener's port.</summary>
        TcpClient ClientOf(TcpListener listener)
        {
            // The listener was started on port 0, so LocalEndpoint holds the port the OS actually
            // assigned.
            var client = Device<TcpClient>("Generic|TCP/IP client");
            client.HostProperty.Update("127.0.0.1");
            client.PortProperty.Update(((IPEndPoint)listener.LocalEndpoint).Port);
            return client;
        }

        /// <summary>
        /// Depth-first preorder: each child comes before its own descendants, and c itself is not
        /// included, so "first" and "last" below refer to this order.
        /// </summary>
        static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(k => new[] { k }.Concat(All(k)));
        /// <summary>
        /// GetField with NonPublic|Instance searches the runtime type only; a private field
        /// declared on a base class is not found and the call then fails with
        /// NullReferenceException.
        /// </summary>
        static T Field<T>(object o, string name) =>
            (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        /// <summary>
        /// Calling OnClick, OnDropDown and the like raises the control's event as user input would,
        /// even when the control is not focused or visible.
        /// </summary>
        static void Raise(Control c, string method, EventArgs e) =>
            c.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { e });
        /// <summary>
        /// Picks the first button in preorder whose text matches exactly; First throws if there is
        /// none.
        /// </summary>
        static void Press(Control ui, string text) => Raise(All(ui).OfType<Button>().First(b => b.Text == text), "OnClick", EventArgs.Empty);
        /// <summary>Clicks start/stop and waits for the button to show the new state, as a user does.</summary>
        static void Toggle(Control ui)
        {
            // Single requires the UI to hold exactly one CheckBox.
            CheckBox startStop = All(ui).OfType<CheckBox>().Single();
            bool was = startStop.Checked;
            Raise(startStop, "OnClick", EventArgs.Empty);
            WaitFor(() => startStop.Checked != was);
        }
        static string ConsoleText(Control ui) => All(ui).OfType<RichTextBox>().Last(r => r.ReadOnly).Text;

        static void WaitFor(Func<bool> done, int seconds = 10)
        {
            // Polls every 25 ms, at most seconds*40 times (400 for the default 10 s); DoEvents
            // lets handlers queued to the UI thread run meanwhile. The final Assert re-evaluates,
            // so a condition met on the last pass still succeeds.
            for (int i = 0; i < seconds * 40 && !done(); i++) { Application.DoEvents(); Thread.Sleep(25); }
            Assert.True(done());
        }

        /// <summary>Chooses a stream in a tool's connection list as the user does.</summary>
        static void Choose(Control ui, InteractiveStream s)
        {
            // Matched by runtime type name, because the chooser is a ComboBox subclass.
            ComboBox chooser = All(ui).OfType<ComboBox>().First(c => c.GetType().Name == "StreamChooser");
            // Opens, selects, then commits, in a user's order; setting SelectedItem alone does not
            // raise SelectionChangeCommitted, which WinForms raises only for user changes.
            Raise(chooser, "OnDropDown", EventArgs.Empty);
            chooser.SelectedItem = s;
            Raise(chooser, "OnSelectionChangeCommitted", EventArgs.Empty);
        }

        /// <summary>The simulated ULCOS behind its cable, with the frames it got and sent.</summary>
        class Tap : SimulatedUlcos, ID2xxPeer
        {
            /// <summary>
            /// "&gt;" marks bytes the host wrote to the device, "&lt;" bytes the device returned,
            /// both as hex; the lock guards against detection or polling threads logging while Seen
            /// reads.
            /// </summary>
            public readonly List<string> Frames = new List<string>();
            public Tap() : base("800F2") { }
            /// <summary>
            /// Logs, then forwards to the simulator's own Write.
            /// </summary>
            void ID2xxPeer.Write(byte[] data) { lock (Frames) Frames.Add(">" + Toolkit.ToHexaString(data)); Write(data); }
            /// <summary>
            /// A null read means no data and is not logged.
            /// </summary>
            byte[] ID2xxPeer.Read() { byte[] r = Read(); if (r != null) lock (Frames) Frames.Add("<" + Toolkit.ToHexaString(r)); return r; }
            public bool Seen(string start) { lock (Frames) return Frames.Any(f => f.StartsWith(start)); }
        }

        void WithCable(Action<Tap, InteractiveStream> test)
        {
            var tap = new Tap();
            // Must be attached before DetectAll so detection finds exactly one cable; the finally
            // detaches it even when the test fails.
            D2xx.Attach(tap);
            try
            {
                var cable = (InteractiveStream)ZENRETIX_ULCOS_100.DetectAll().Single();
                window.Workspace.Add(cable);
                test(tap, cable);
            }
            finally { D2xx.Detach(tap); }
        }

        /// <summary>
        /// A format string whose {0} becomes the body of Run. Initialize takes the "Console" and
        /// "TCP/IP server" devices from the IOList, and CleanUp writes "cleanup " plus its flag,
        /// which the tests read as "cleanup False" after an abort.
        /// </summary>
        const string Vb = "Imports DrareNo.SETLINE2\nImports DrareNo.SETLINE2.Devices\nPublic Class S\nImplements ScriptInterface\n"
            + "Dim C As ScriptConsole\nDim D As TcpServer\nPublic Function Version() As String Implements ScriptInterface.Version\nReturn \"1\"\nEnd Function\n"
            + "Public Sub Initialize(l As IOList, t As String, f As String) Implements ScriptInterface.Initialize\nC = l.get(\"Console\")\n"
            + "D = l.get(\"TCP/IP server\")\nEnd Sub\nPublic Sub Run(l As IOList) Implements ScriptInterface.Run\n{0}\nEnd Sub\n"
            + "Public Sub CleanUp(l As IOList, ok As Boolean) Implements ScriptInterface.CleanUp\nC.SetComment(\"cleanup \" & ok)\nEnd Sub\nEnd Class\n";

        [Fact]
        public void ScriptEditorShowsAnErrorAtItsLineRunsTheScriptOnItsDevicesAndAbortsIt()
        {
            var server = Device<TcpServer>("Generic|TCP/IP server");
            string vbs = Path.Combine(dir, "job.vbs");
            File.WriteAllText(vbs, string.Format(Vb, "C.SetComment(\"run\" &)"), Encoding.Default);
            ScriptEditor editor = window.CreateScriptEditor(vbs);
            editor.Add(server);
            Control ui = editor.ActivityUI;
            // With no script thread yet, the run commands do nothing.
            foreach (string b in new[] { "Abort", "Suspend", "Resume" }) Press(ui, b);

            Press(ui, "Compile");
            // Compilation can be slow, so this wait allows 60 s.
            WaitFor(() => ConsoleText(ui).Contains("A compilation error occured"), 60);
            Assert.Contains("script.vb(15,", ConsoleText(ui));
            RichTextBox script = All(ui).OfType<RichTextBox>().First(r => !r.ReadOnly);
            script.Select(script.GetFirstCharIndexFromLine(14), 3);
            Assert.Equal(Color.Tomato.ToArgb(), script.SelectionColor.ToArgb());

            // The 30 s sleep keeps the script running long enough to be aborted; "run 0" in the
            // console shows D.Port reads 0 for this server.
            script.Text = string.Format(Vb, "C.SetComment(\"run \" & D.Port)\nSystem.Threading.Thread.Sleep(30000)");
            Press(ui, "Start");
            WaitFor(() => ConsoleText(ui).Contains("run 0"), 60);
            Press(ui, "Abort");
            // The abort must reach CleanUp with ok False, and only after that is the editor safe
            // to close.
            WaitFor(() => ConsoleText(ui).Contains("cleanup False") && editor.IsActivitySafeToClose);
        }

        [Fact]
        public void ScriptDashboardFollowsTheScriptEditorsOpenedAndRemoved()
        {
            ScriptEditor a = window.CreateScriptEditor();
            ScriptDashboard dashboard = window.CreateScriptDashboard();
            // Each ScriptView's tile title is its first label in preorder.
            Func<string[]> tiles = () => All(dashboard.ActivityUI).OfType<ScriptView>().Select(v => All(v).OfType<Label>().First().Text).ToArray();
            ScriptEditor b = window.CreateScriptEditor();
            // Editor b, opened after the dashboard, still gets a tile, after a's.
            Assert.Equal(new[] { a.InstanceTitle, b.InstanceTitle }, tiles());
            window.RemoveActivity(a);
            WaitFor(() => tiles().Length == 1);
            // Asking again returns the existing dashboard rather than a second one.
            Assert.Same(dashboard, window.CreateScriptDashboard());
        }

        [Fact]
        public void FacadeSavedFromTheEditorAndTheDeviceFacadeShowAndChangeLiveValues()
        {
            var server = Device<TcpServer>("Generic|TCP/IP server");
            FacadeEditor editor = window.CreateFacadeEditor();
            // A widget bound to the server's Object.Online property, style 1, placed at 20,40
            // sized 60x20.
            FacadeControl sw = FacadeControl.Create(server.GetProperty("Object.Online"));
            sw.Style = 1;
            sw.Bounds = new Rectangle(20, 40, 60, 20);
            editor.Renderer.Controls.Add(sw);
            string fac = Path.Combine(dir, "server.fac");
            editor.Renderer.Export(fac);

            // Reading the exported file must give back exactly one widget with the same bounds.
            FacadeControl shown = window.CreateFacadeViewer(fac).Renderer.FacadeControls.Single();
            Assert.Equal(sw.Bounds, shown.Bounds);
            var e = new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0);
            // Point 5,5 lies inside the 60x20 widget; down then click toggles the bound property
            // to true.
            Raise(shown, "OnMouseDown", e);
            Raise(shown, "OnClick", e);
            Assert.True(server.Online);
            server.Online = false;
            // Bound again, the widget still follows each change once.
            shown.FinalizeXML();
            // A private count of value-change notifications the widget handled; one Update must
            // add exactly one.
            PropertyInfo counter = typeof(FacadeControl).GetProperty("PropertyValueChangedCounter", BindingFlags.NonPublic | BindingFlags.Instance);
            ulong seen = (ulong)counter.GetValue(shown);
            server.OnlineProperty.Update(true);
            Assert.Equal(seen + 1, (ulong)counter.GetValue(shown));

            // With no facade file, the device's own facade shows display name, online state and
            // pictures, in that order.
            FacadeViewer own = window.CreateFacadeViewer(server, null);
            Assert.Equal(new InteractiveProperty[] { server.DisplayNameProperty, server.OnlineProperty, server.PicturesProperty },
                own.Renderer.FacadeControls.Select(c => c.Property));
        }

        [Fact]
        public void LcdStreamAsksTheUlcosForItsScreenUntilStopped()
        {
            WithCable((tap, cable) =>
            {
                LcdStream lcd = window.CreateLcdStream();
                // The LCD activity has no context until a connection is chosen.
                Assert.Null(lcd.ActivityContext);
                Choose(lcd.ActivityUI, cable);
                Toggle(lcd.ActivityUI);
                // The device's screen: backlight on, its identity and its moving live values.
                LcdDisplay screen = All(lcd.ActivityUI).OfType<LcdDisplay>().Single();
                // Reads the display's private row buffers and decodes row r as ASCII.
                Func<int, string> row = r => Encoding.ASCII.GetString(Field<byte[][]>(screen, "rows")[r]);
                // The simulated device's first row carries its identity; the backlight flag must
                // be on.
                WaitFor(() => row(0).StartsWith("ULCOS 800F2") && Field<bool>(screen, "backlight"));
                string input = row(1);
                // Row 1 changing over time shows the activity keeps asking for the screen.
                WaitFor(() => row(1) != input);
                // A key reaches the device, which shows it; the keys come back enabled.
                Press(lcd.ActivityUI, "OK");
                // Row 4 reports the key count and last key; buttons are re-enabled once the key is
                // handled.
                WaitFor(() => row(4).Contains("Keys 1, last OK") && All(lcd.ActivityUI).OfType<Button>().All(b => b.Enabled));
                // Once running, the context is the cable's display name.
                Assert.Equal(cable.DisplayName, lcd.ActivityContext);
                Toggle(lcd.ActivityUI);
                // Stopping must take the cable offline.
                WaitFor(() => !cable.Online);
            });
        }

        [Fact]
        public void ModbusMasterSendsRequestsReadsWritesFloatsPollsAndCalibrationStepsAreSent()
        {
            WithCable((tap, cable) =>
            {
                Control ui = window.CreateModbusMaster().ActivityUI;
                Choose(ui, cable);
                // Send writes the request text and shows the device's reply, checked here only by
                // its prefix.
                Field<TextBox>(ui, "requestTextBox").Text = "03 00 11 00 05";
                Press(ui, "Send");
                Assert.StartsWith("030A", Field<TextBox>(ui, "replyTextBox").Text);
                Field<NumericUpDown>(ui, "register").Value = 44;
                TextBox values = Field<TextBox>(ui, "valuesTextBox");
                values.Text = "2.5";
                // Writes 2.5 at register 44, clears the box and reads it back, a round trip
                // through the simulated device.
                Press(ui, "Write floats");
                values.Text = "";
                Press(ui, "Read floats");
                Assert.Equal("2.5", values.Text);

                // Private field name used as it stands.
                CheckBox poll = Field<CheckBox>(ui, "startStopCeckBoxh");
                Raise(poll, "OnClick", EventArgs.Empty);
                // Two or more console lines pairing the request with its reply prove polling
                // repeats.
                WaitFor(() => ConsoleText(ui).Split('\n').Count(l => l.StartsWith("03 00 11 00 05 : 030A")) >= 2);
                Raise(poll, "OnClick", EventArgs.Empty);
                WaitFor(() => !poll.Checked && !cable.Online);

                CalibrationUtility cu = window.CreateCalibrationUtility();
                Choose(cu.ActivityUI, cable);
                DataGridView grid = All(cu.ActivityUI).OfType<DataGridView>().Single();
                // Rows: name, a float, a byte, a ushort and a register, where -1 means none; the
                // expected results are 2, 500 and 100.
                grid.Rows.Add("zero", 7001f, (byte)3, (ushort)2, -1);
                grid.Rows.Add("offset", 9511f, (byte)0, (ushort)500, -1);
                // Register 40: the input's higher limit, 100.
                grid.Rows.Add("limit", 9511f, (byte)1, (ushort)7, 40);
                Press(cu.ActivityUI, "Execute all");
                // At least one frame the host wrote must begin with this prefix.
                Assert.True(tap.Seen(">FF1E45DAC800030002"));
                // The grid's trailing new-row placeholder is excluded, leaving the three steps'
                // results in order.
                Assert.Equal(new object[] { 2f, 500f, 100f }, grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => r.Cells["result"].Value));

                // The cable removed from the workspace while polling, as the workspace does it: polling
                // stops, the program lives on, and the cable is no longer offered for a new start.
                ModbusMaster master = window.FindActivities().OfType<ModbusMaster>().Single();
                Raise(poll, "OnClick", EventArgs.Empty);
                // Polling must be running before the cable is removed.
                WaitFor(() => cable.Online);
                // Removing from the activity and then unregistering is the order the workspace
                // follows.
                master.RemoveFromActivity(new object[] { cable }, false);
                DeviceRegistry.Unregister(cable);
                // Polling stops by itself and the cable goes offline.
                WaitFor(() => !poll.Checked && !cable.Online);
                Raise(poll, "OnClick", EventArgs.Empty);
                // With the cable gone, a restart finds no connection and only reports it.
                WaitFor(() => ConsoleText(ui).Contains("Choose a connection first."));
                // A calibration step that fails is reported.
                var closed = new TcpListener(IPAddress.Loopback, 0);
                closed.Start();
                TcpClient nobody = ClientOf(closed);
                closed.Stop();
                Choose(ui, nobody);
                Press(ui, "WK6000 input");
                // The failing step's error text reaches the console.
                WaitFor(() => ConsoleText(ui).Contains("refused"));
            });
        }

        [Fact]
        public void StreamSinkLogsWhatATcpStreamReceivesInHexAndStops()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            TcpClient client = ClientOf(listener);
            StreamSink sink = window.CreateStreamSink();
            Choose(sink.ActivityUI, client);
            Toggle(sink.ActivityUI);
            // The client connects when the sink starts; the listener's backlog holds it until
            // accepted here.
            using (Socket peer = listener.AcceptSocket())
            {
                peer.Send(new byte[] { 0xA5, 0x01, 0xFF });
                // The three bytes appear as one hex run with a 0x prefix.
                WaitFor(() => ConsoleText(sink.ActivityUI).Contains("0xA501FF"));
                // Stop interrupts a socket read, which cannot be interrupted: the sink still ends.
                Toggle(sink.ActivityUI);
                // The sink must still end and take the client offline.
                WaitFor(() => !client.Online);
            }
            listener.Stop();
        }

        [Fact]
        public void EveryActivityIsSavedInTheWorkspaceAndRestoredFromIt()
        {
            var server = Device<TcpServer>("Generic|TCP/IP server");
            // Files in a folder named with an ampersand, which the workspace names beside it.
            string files = Directory.CreateDirectory(Path.Combine(dir, "a & b")).FullName;
            string vbs = Path.Combine(files, "saved.vbs"), fac = Path.Combine(files, "saved.fac"), ws = Path.Combine(dir, "ws.xml");
            // An empty script file and an empty facade file are enough to reopen.
            File.WriteAllText(vbs, "");
            new FacadeRenderer().Export(fac);
            window.CreateScriptEditor();
            window.CreateScriptEditor(vbs).Add(server);
            window.CreateScriptDashboard();
            window.CreateFacadeEditor();
            window.CreateFacadeViewer(fac);
            window.CreateFacadeViewer(server, null);
            window.CreateModbusMaster();
            window.CreateCalibrationUtility();
            window.CreateStreamSink();
            window.CreateLcdStream();
            window.CreateDummy();
            window.CreateBrowser(Path.Combine(files, "manual.pdf"));
            // Opened again, the single browser of that document comes to front.
            window.CreateBrowser(Path.Combine(files, "manual.pdf"));
            // Type name plus context, sorted, so the comparison ignores activity order.
            Func<string[]> kinds = () => window.Workspace.FindActivities().Select(a => a.GetType().Name + a.ActivityContext).OrderBy(n => n).ToArray();
            string[] saved = kinds();
            window.SaveWorkspaceTo(ws);
            // Loading must leave exactly the saved set; activities added on top of the open ones
            // would break the equality.
            window.LoadWorkspaceFrom(ws);
            Assert.Equal(saved, kinds());
        }

        [Fact]
        public void TcpServerOnItsPortTelnetClientAndCanDispatcherWorkFromTheBench()
        {
            // Obtains a free loopback port for the server to listen on.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            var server = Device<TcpServer>("Generic|TCP/IP server");
            server.ServerPortProperty.Update(port);
            var telnet = Device<TelnetClient>("Generic|TELNET client");
            telnet.HostProperty.Update("127.0.0.1");
            telnet.PortProperty.Update(port);
            // Twice: the port is free again once the server went offline.
            for (int round = 0; round < 2; round++)
            {
                server.Online = true;
                telnet.Online = true;
                TcpClient peer = server.Accept();
                byte[] text = Encoding.ASCII.GetBytes("hello\r\nnoise\r\nREADY 7\r\n");
                // Telnet negotiation bytes come before the text; the client must consume them, so
                // ReadLine returns plain "hello" and both option properties read true afterwards.
                peer.SendBytes(new byte[] { 255, 251, 1, 255, 251, 3 }, 0, 6);
                peer.SendBytes(text, 0, text.Length);
                Assert.Equal("hello", telnet.ReadLine());
                // "noise" matches neither pattern and is skipped; group 1 of the READY pattern
                // yields "7".
                Assert.Equal("7", telnet.WaitForAnyLineAmong("FAIL", @"READY (\d+)").Groups[1].Value);
                Assert.Equal((true, true), (telnet.EchoEnabledProperty.Value, telnet.GoAheadEnabledProperty.Value));
                telnet.Online = false;
                // Both go offline before the next round, which must be able to listen on the same
                // port again.
                server.Online = false;
            }

            var can = Device<CanDispatcher>("Generic|CAN dispatcher");
            // Send records a row in TxData; its first two columns hold the identifier and data as
            // hex text, "123" and "0102".
            can.Send(0x123, new byte[] { 1, 2 });
            Activity page = can.GetActivities().OfType<CanDispatcherActivity>().Single();
            window.AddActivity(page);
            // The page's grid shows the dispatcher's own table, not a copy.
            Assert.Same(can.TxData, Field<DataGridView>(page.ActivityUI, "txDataGridView").DataSource);
            Assert.Equal(new object[] { "123", "0102" }, can.TxData.Rows[0].ItemArray.Take(2));
        }

        class LoopbackCan : CanDispatcher
        {
            /// <summary>
            /// Exposes the protected Push to the test; the payload is the identifier's low byte.
            /// </summary>
            public bool Receive(uint id) => Push(id, new byte[] { (byte)id });
        }

        [Fact]
        public void CanMailboxesTakeOnlyTheIdentifiersTheirMaskLetThrough()
        {
            var can = new LoopbackCan();
            // With mask 0x7F0, 0x123 masks to 0x120; 0x12A and 0x120 also give 0x120, while 0x130
            // gives 0x130, so only the first id is refused.
            CanDispatcher.Mailbox box = can.CreateMailbox(0x7F0, 0x123);
            foreach (uint id in new uint[] { 0x130, 0x12A, 0x120 }) can.Receive(id);
            // Messages come out in arrival order, and once the mailbox is empty Pull returns null.
            Assert.Equal(new uint[] { 0x12A, 0x120 }, new[] { box.Pull(0).Identifier, box.Pull(0).Identifier });
            Assert.Null(box.Pull(0));
        }

        [Fact]
        public void AutoDetectGoesOnPastAStreamThatCannotGoOnlineAndFindsTheUlcos()
        {
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            // The client points at a port that is closed before detection starts.
            TcpClient client = ClientOf(free);
            free.Stop();
            var ulcos = new SimulatedUlcos("800F2");
            D2xx.Attach(ulcos);
            TextWriter console = Console.Out;
            var written = new StringWriter();
            // Synchronized because detection may write from another thread; the original writer is
            // restored in the finally.
            Console.SetOut(TextWriter.Synchronized(written));
            try
            {
                ToolStripItem autoDetect = Field<ToolStripItem>(window, "autoDetectButton");
                autoDetect.PerformClick();
                // The button is re-enabled when detection has finished.
                WaitFor(() => autoDetect.Enabled);
            }
            finally { Console.SetOut(console); D2xx.Detach(ulcos); }
            // The refused client is logged, but detection continues and the client stays in the
            // workspace.
            Assert.Contains("AutoDetect: Connection refused", written.ToString());
            Assert.True(window.Workspace.Exists(client));
            // Exactly one registered ULCOS 800 device must be in the workspace.
            Assert.Single(DeviceRegistry.FindDevicesOfType(typeof(ZENRETIX_ULCOS_800)), window.Workspace.Exists);
        }

        class Board : ID2xxPeer
        {
            /// <summary>
            /// Collects every byte written to the board; reads never return data, and the baud rate
            /// and DTR setters ignore their values.
            /// </summary>
            public readonly List<byte> Got = new List<byte>();
            public string Description => "Bench board";
            public string SerialNumber => "BB0001";
            public uint BaudRate { set { } }
            public bool Dtr { set { } }
            public void Write(byte[] data) { Got.AddRange(data); }
            public byte[] Read() => null;
        }

        [Fact]
        public void MassiveProgrammerSendsTheS1RecordsOfTheFileToTheCheckedFtdiDevices()
        {
            string s19 = Path.Combine(dir, "fw.s19");
            // Two S1 records, three bytes at 0x1000 and one at 0x1003, after an S0 header record.
            string[] s1 = { S19Toolkit.S19Record(1, 0x1000, new byte[] { 1, 2, 3 }), S19Toolkit.S19Record(1, 0x1003, new byte[] { 4 }) };
            File.WriteAllLines(s19, new[] { S19Toolkit.S19Record(0, 0, new byte[] { 0x46 }) }.Concat(s1));
            var board = new Board();
            D2xx.Attach(board);
            string status = null;
            try
            {
                // The tick drives the programmer form once it is visible; the checks after the
                // menu click rely on the tick having run and closed the form by then.
                var timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    var f = Application.OpenForms.OfType<FTD2XX_MassiveProgrammer>().FirstOrDefault(x => x.Visible);
                    if (f == null) return;
                    // Disposed first so its work runs on a single tick.
                    timer.Dispose();
                    // The list row for the board's serial number; sub-item 2 holds its status.
                    ListViewItem item = All(f).OfType<ListView>().Single().Items.Cast<ListViewItem>().Single(i => i.Text == "BB0001");
                    // Setting the private file field skips choosing a file.
                    f.GetType().GetField("file", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(f, s19);
                    Press(f, "Program");
                    status = item.SubItems[2].Text;
                    // A file that is not S19 fails the device's write; the programmer stays open.
                    File.WriteAllText(s19, "plain text\n\n");
                    Press(f, "Program");
                    status += " " + item.SubItems[2].Text;
                    f.Close();
                };
                timer.Start();
                Field<ToolStripItem>(window, "massiveProgrammerToolStripMenuItem").PerformClick();
            }
            finally { D2xx.Detach(board); }
            // First program sends, second fails on the plain text.
            Assert.Equal("Sent Failed", status);
            // Only the S1 lines reach the board, each ended by CR LF; the S0 header is not sent.
            Assert.Equal(string.Concat(s1.Select(l => l + "\r\n")), Encoding.ASCII.GetString(board.Got.ToArray()));
        }

        [Fact]
        public void StreamSinkWhoseStreamIsRemovedWhileRunningTakesItOffline()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            TcpClient client = ClientOf(listener);
            StreamSink sink = window.CreateStreamSink();
            Choose(sink.ActivityUI, client);
            Toggle(sink.ActivityUI);
            using (Socket peer = listener.AcceptSocket())
            {
                WaitFor(() => client.Online);
                // Removal takes the client offline at once; the assertion does not wait.
                sink.RemoveFromActivity(new object[] { client }, false);
                Assert.False(client.Online);
            }
            listener.Stop();
        }

        [Fact]
        public void LcdStreamWhoseCableIsRemovedWhileRunningTakesItOffline()
        {
            WithCable((tap, cable) =>
            {
                LcdStream lcd = window.CreateLcdStream();
                Choose(lcd.ActivityUI, cable);
                Toggle(lcd.ActivityUI);
                WaitFor(() => cable.Online);
                lcd.RemoveFromActivity(new object[] { cable }, false);
                // As with the sink, removing the running cable takes it offline immediately.
                Assert.False(cable.Online);
            });
        }

        [Fact]
        public void TelnetLinesEndedByABareCrOrByCrLfInOneChunkKeepTheirText()
        {
            var telnet = new TelnetClient();
            var buffer = Field<ByteBuffer>(telnet, "receiveBuffer");
            // Fed one byte at a time: a bare CR ends "one", and CR LF ends "two" without yielding
            // an extra empty line.
            foreach (byte b in Encoding.ASCII.GetBytes("one\rtwo\r\n")) buffer.Push(new[] { b });
            Assert.Equal("one", telnet.ReadLine());
            Assert.Equal("two", telnet.ReadLine());
            // The same two endings within a single chunk must split the same way.
            buffer.Push(Encoding.ASCII.GetBytes("ok\r\nnext\r\n"));
            Assert.Equal("ok", telnet.ReadLine());
            Assert.Equal("next", telnet.ReadLine());
        }
    }
}
