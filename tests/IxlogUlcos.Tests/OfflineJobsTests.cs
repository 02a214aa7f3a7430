/*
 * Drives the offline side of the window that UlcosWindowManager builds, through its real controls.
 * It covers choosing a model stand-alone, editing limits, switching editors with pending changes,
 * saving and loading files, printing, options, comparing two files, desktop links and returning to
 * the welcome page. Non-public members of Welcome, Ribbon and Previewer are reached by reflection.
 * Dialogs are answered from a WinForms timer set up by Answer, because their modal loops would
 * otherwise block the test. Each test gets a fresh window and a fresh temporary directory, and
 * Dispose removes both.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using DrareNo;
using DrareNo.IXLOG;
using DrareNo.IXLOG.ULCOS;
using DrareNo.SETLINE2;
using DrareNo.SETLINE2.Devices;
using Xunit;
using Welcome = DrareNo.IXLOG.Welcome;

namespace IxlogUlcos.Tests
{
    /// <summary>The offline jobs of IXLOG for ULCOS, on the window its window manager builds.</summary>
    [Collection("WinForms")]
    public class OfflineJobsTests : IDisposable
    {
        /// <summary>
        /// Replaced when a test closes and reopens the window, so CloseWindow and Dispose always
        /// act on the current one.
        /// </summary>
        MainWindow window;
        /// <summary>
        /// A unique directory per test instance, so saved files never collide between tests.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "ulc-" + Guid.NewGuid().ToString("N"));

        public OfflineJobsTests()
        {
            // Created before the window opens, since tests save and load files here.
            Directory.CreateDirectory(dir);
            Open(null);
            // The STAND-ALONE button being visible marks the ribbon as built and the welcome page
            // as ready.
            WaitFor(() => Button("STAND-ALONE").Visible);
        }

        /// <summary>Starts the window as the program does, with the file given on the command line.</summary>
        void Open(string file)
        {
            // With null, no file is loaded and no device exists, which the tests assume at start.
            window = new UlcosWindowManager().CreateWindow(file);
            window.Show();
        }

        void CloseWindow()
        {
            // Closing may ask about unsaved work; answering No lets it close without writing, and
            // the timer stops when the using block ends.
            using (Answer(f => Click(f, "No")))
                window.Close();
            window.Dispose();
        }

        public void Dispose()
        {
            CloseWindow();
            // Recursive, because tests leave saved configurations and reports inside.
            Directory.Delete(dir, true);
        }

        static void WaitFor(Func<bool> done)
        {
            // Pumps messages for up to 200 rounds of 25 ms, about five seconds, because the window
            // only advances while events are processed on this thread; the final assert fails the
            // test on timeout.
            for (int i = 0; i < 200 && !done(); i++) { Application.DoEvents(); Thread.Sleep(25); }
            Assert.True(done());
        }

        /// <summary>Acts on each dialog (a visible form other than the window) as it shows.</summary>
        IDisposable Answer(Action<Form> act)
        {
            // A WinForms timer ticks from this thread's message loop, and that loop keeps running
            // inside a modal dialog, so act runs while ShowDialog blocks the test.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // A form of another thread (the print preview, a box of the wait box's work) is
                // answered on its thread once its handle exists there, without waiting: that thread
                // may end, its form closed, before it runs the call. The list may change under that
                // thread: the next tick retries.
                try
                {
                    // A form stays visible over several ticks and can be acted on again, so each
                    // act must tolerate repeats; forms still without a handle are picked up by a
                    // later tick.
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.IsHandleCreated && f != window).ToList())
                        f.BeginInvoke((MethodInvoker)(() => { if (f.Visible) act(f); }));
                }
                catch (InvalidOperationException) { }
            };
            timer.Start();
            // Callers scope the returned timer with using; disposing it stops the answering.
            return timer;
        }

        /// <summary>
        /// Does nothing when no button has that text, so one act can click a caption that only some
        /// forms carry.
        /// </summary>
        static void Click(Form f, string text) => FindAll<Button>(f).FirstOrDefault(b => b.Text == text)?.PerformClick();

        /// <summary>
        /// Depth-first over every nested control, the root itself excluded.
        /// </summary>
        static IEnumerable<T> FindAll<T>(Control c) => c.Controls.Cast<Control>().SelectMany(x => (x is T t ? new[] { t } : new T[0]).Concat(FindAll<T>(x)));

        // A message box's text (Mono paints it: its form keeps it in a field).
        static string Message(Form f) => f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(f) as string;

        Welcome Welcome => window.FindActivities().OfType<Welcome>().Single();
        /// <summary>
        /// Device is a non-public property of Welcome, and it is null until a model is chosen or a
        /// file is loaded.
        /// </summary>
        ZENRETIX_ModbusBasedDevice Device => (ZENRETIX_ModbusBasedDevice)typeof(Welcome)
            .GetProperty("Device", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Welcome);
        /// <summary>
        /// Ribbon buttons are found through this non-public list and told apart by their tooltip
        /// text.
        /// </summary>
        List<Control> Buttons => (List<Control>)typeof(Ribbon)
            .GetField("sortedControls", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window.Controls.OfType<Ribbon>().Single());
        string Tip(Control c) => ((ToolTip)typeof(Welcome)
            .GetField("ribbonToolTip", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Welcome)).GetToolTip(c);
        /// <summary>
        /// Returns the n-th ribbon control whose tooltip matches; ElementAt throws if there are
        /// fewer.
        /// </summary>
        ButtonBase Button(string tip, int n = 0) => (ButtonBase)Buttons.Where(b => Tip(b) == tip).ElementAt(n);
        void Press(string tip, int n = 0)
        {
            // Radio buttons have their own PerformClick, and any other control must be a Button.
            if (Button(tip, n) is RadioButton r) r.PerformClick(); else ((Button)Button(tip, n)).PerformClick();
        }
        /// <summary>
        /// Calls a non-public event handler of Welcome with arg as its sender; the load and save
        /// handlers take the file path there, so no file dialog opens.
        /// </summary>
        void Run(string method, object arg) => typeof(Welcome)
            .GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Welcome, new[] { arg, EventArgs.Empty });
        /// <summary>
        /// Single throws unless exactly one control of that name exists in the selected editor.
        /// </summary>
        Control Shown(string name) => window.SelectedActivity.ActivityUI.Controls.Find(name, true).Single();

        void StandAlone(string model)
        {
            Press("STAND-ALONE");
            // The chooser is open once Press returns.
            var chooser = Application.OpenForms.OfType<UlcosModelChooser>().Single();
            var button = (Button)chooser.Controls.Find("ulc" + model, true).Single();
            var tabs = FindAll<TabControl>(chooser).Single();
            // The model's tab is selected before its button is clicked.
            tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().Single(p => p.Contains(button));
            button.PerformClick();
            // More than eight visible ribbon buttons means the model's editors have been added.
            WaitFor(() => Device != null && Buttons.Count(b => b.Visible) > 8);
        }

        void Apply() => ((Button)Shown("applyButton")).PerformClick();
        decimal High => ((TolerantUpDown)Shown("higherBoundUpDown")).Value;

        void SetLimits(decimal low, decimal high)
        {
            ((TolerantUpDown)Shown("lowerBoundUpDown")).Value = low;
            ((TolerantUpDown)Shown("higherBoundUpDown")).Value = high;
        }

        [Theory]
        [InlineData("900D1", "Output")]
        [InlineData("800F2", "Alarm 2")]
        [InlineData("600I2", "Output 2")]
        public void StandAloneBuildsTheChosenModelWithItsEditorsAndNoneWhenTheChooserIsClosed(string model, string editor)
        {
            // Closing the chooser without choosing must leave no device, and the 900 tab is the
            // one preselected.
            Press("STAND-ALONE");
            var chooser = Application.OpenForms.OfType<UlcosModelChooser>().Single();
            Assert.Equal("900", FindAll<TabControl>(chooser).Single().SelectedTab.Text);
            chooser.Close();
            Assert.Null(Device);
            StandAlone(model);
            Assert.Equal(model, Device.Identity.ProductModel);
            Assert.Contains(editor, Buttons.Where(b => b.Visible).Select(Tip));
        }

        [Theory]
        [InlineData("Yes", 70, true)]
        [InlineData("No", 100, true)]
        [InlineData("Cancel", 100, false)]
        public void SwitchingEditorsAppliesOrDropsThePendingChangeOrStays(string answer, decimal held, bool switched)
        {
            StandAlone("900D1");
            var input = window.SelectedActivity;
            // Changed but not applied, so leaving the editor has to ask about it.
            SetLimits(0, 70);
            string asked = null;
            // asked keeps only the first message, since later ticks may run act again on the same
            // box.
            using (Answer(f => { asked = asked ?? Message(f); Click(f, answer); }))
                Press("Output");
            Assert.NotNull(asked);
            // Yes stores 70; No and Cancel leave the stored 100.
            Assert.Equal(held, Device.AnalogInputs[1].HigherLimit);
            // Cancel keeps the input editor selected.
            Assert.Equal(switched, window.SelectedActivity != input);
            if (switched)
            {
                Press("Input");
                // Coming back shows the stored value, not the edit that was dropped.
                Assert.Equal(held, High);
            }
        }

        [Fact]
        public void ATypedLimitOutOfRangeIsBroughtBackToTheRangeEnd()
        {
            StandAlone("900D1");
            var up = (TolerantUpDown)Shown("higherBoundUpDown");
            // Typed text is not yet Value; ValidateEditText, which NumericUpDown runs when it
            // leaves the field, brings 20000 back to the range end of 9999.
            up.Text = "20000";
            typeof(NumericUpDown).GetMethod("ValidateEditText", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(up, null);
            Apply();
            Assert.Equal(9999, Device.AnalogInputs[1].HigherLimit);
        }

        [Fact]
        public void BothTypedLimitsAreStoredOnApply()
        {
            StandAlone("920D2");
            // Typed as a user does: each field has the focus while typed into and loses it to the next.
            foreach (var (name, text) in new[] { ("higherBoundUpDown", "250"), ("lowerBoundUpDown", "7"), ("applyButton", null) })
            {
                // Moving the focus validates the field that loses it, so the apply button is
                // selected last to get the lower bound validated too.
                Shown(name).Select();
                if (text != null) Shown(name).Text = text;
            }
            Apply();
            Assert.Equal((7m, 250m), (Device.AnalogInputs[1].LowerLimit, Device.AnalogInputs[1].HigherLimit));
        }

        [Fact]
        public void SavedConfigurationLoadsBackAndOpensFromTheCommandLine()
        {
            StandAlone("800F2");
            SetLimits(0, 70);
            Apply();
            // The name comes from the device's family and model, as the next assert shows.
            string file = Path.Combine(dir, Welcome.MakeSaveFilename(Device));
            Assert.Equal("ULCOS 800-800F2.ulc", Path.GetFileName(file));
            // Called with the path as sender, so the save goes straight to that file.
            Run("saveRB_Click", file);
            Assert.Equal(file, window.FileStatus);
            // Saved files are UTF-16, so they are read with Encoding.Unicode.
            Assert.Contains("<format low=\"0\" high=\"70\"", File.ReadAllText(file, Encoding.Unicode));
            var saved = Device;
            Run("loadRB_Click", file);
            // Loading builds a new device object; waiting for a different reference confirms a
            // real reload.
            WaitFor(() => Device != saved && Device != null && High == 70);
            Assert.Equal(file, window.FileStatus);
            CloseWindow();
            // Reopens the window as the program does when the file is given on its command line.
            Open(file);
            WaitFor(() => Device != null && window.FileStatus == file);
            Assert.Equal(("800F2", 70m), (Device.Identity.ProductModel, Device.AnalogInputs[1].HigherLimit));
        }

        [Fact]
        public void PrintShowsTheReportHoldingTheConfiguredValues()
        {
            StandAlone("800F2");
            SetLimits(0, 70);
            Apply();
            string html = null;
            using (Answer(f =>
            {
                // Only the preview is answered; its htmlFile field holds the path of the generated
                // report.
                if (f is Previewer)
                {
                    html = File.ReadAllText((string)typeof(Previewer).GetField("htmlFile", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                    Click(f, "Close");
                }
            }))
            {
                Press("PRINT");
                // WaitFor pumps the messages the timer needs to reach the preview.
                WaitFor(() => html != null);
            }
            // The limit appears as a cell's text, possibly padded with whitespace.
            Assert.Matches(">\\s*70\\s*<", html);
            Assert.Contains("Alarm 2", html);
        }

        [Fact]
        public void OptionsApplyTheMiscAndHmiSettingsOfANewConfiguration()
        {
            StandAlone("800F2");
            string error = null;
            bool set = false;
            using (Answer(f =>
            {
                if (f is ConfigureDeviceDialog)
                {
                    // The dialog stays visible over several ticks; set makes the edits and the OK
                    // happen only once.
                    if (set) return;
                    set = true;
                    var tabs = (TabControl)f.Controls.Find("configurationTabs", true)[0];
                    // The first check box of the first tab and the first number of the second,
                    // which the last assert reads as the simulation auto-abort and the display
                    // contrast.
                    FindAll<CheckBox>(tabs.TabPages[0]).First().Checked = true;
                    FindAll<NumericUpDown>(tabs.TabPages[1]).First().Value = 27;
                    ((Button)f.Controls.Find("okButton", true)[0]).PerformClick();
                }
                else { error = error ?? Message(f); Click(f, "OK"); }
            }))
            {
                Press("OPTIONS");
                // Waits for the dialog to close, since the settings are read only after OK.
                WaitFor(() => !Application.OpenForms.OfType<ConfigureDeviceDialog>().Any());
            }
            // No message box appeared along the way.
            Assert.Null(error);
            Assert.Equal((true, 27), (Device.AutoAbortSimulation, Device.Hmi.DisplayContrast));
        }

        [Theory]
        [InlineData("<?xml version=\"1.0\"?><device type=\"ZENRETIX|ULCOS 900\"><analog_input id=\"9\"/></device>", "Cannot read configuration file")]
        [InlineData("Shopping list\r\nmilk", "Unsupported device exception")]
        public void AFileThatIsNotAConfigurationIsReported(string content, string message)
        {
            string file = Path.Combine(dir, "bad.ulc");
            // Written in UTF-16 like real saves: one is XML of the right device type with bad
            // content, the other is not XML at all.
            File.WriteAllText(file, content, Encoding.Unicode);
            string shown = null;
            using (Answer(f => { shown = shown ?? Message(f); Click(f, "OK"); }))
            {
                Run("loadRB_Click", file);
                WaitFor(() => shown != null);
            }
            Assert.Contains(message, shown);
            // A failed load leaves no file attached to the window.
            Assert.Null(window.FileStatus);
        }

        [Fact]
        public void ComparisonMarksTheValuesThatDifferAndOnlyThose()
        {
            string f1 = Path.Combine(dir, "1.ulc"), f2 = Path.Combine(dir, "2.ulc");
            using (var d = new ZENRETIX_ULCOS_800())
            {
                // Reset first so the export starts from defaults; the second file then differs
                // only in the input upper limit and the display contrast.
                d.Reset(); d.Identity.ProductModel = "800F2";
                d.Export(f1);
                d.AnalogInputs[1].HigherLimit = 50; d.Hmi.DisplayContrast = 30;
                d.Export(f2);
            }
            // CreateFromFile picks the device class from the file, and Import then reads its
            // values.
            var devices = new[] { f1, f2 }.Select(f => { var d = (ZENRETIX_ModbusBasedDevice)typeof(Welcome).GetMethod("CreateFromFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Welcome, new object[] { f }); d.Import(f); return d; }).ToList();
            using (var r1 = new NullFileReport())
            using (var r2 = new NullFileReport())
            using (var report = new HtmlReport())
            {
                devices[0].PrintConfiguration(r1);
                devices[1].PrintConfiguration(r2);
                // Puts both printed configurations side by side in one HTML report.
                ZENRETIX_ModbusBasedDevice.MergeConfigurations(report, r1, r2);
                report.ExportToFile(dir, "compare.html");
            }
            devices.ForEach(d => d.Dispose());
            // The preview shows the report's marks on the differing values.
            using (var previewer = new Previewer(Path.Combine(dir, "compare.html")))
            {
                // Values between asterisks are the marked ones: 100 and 50 for the upper limit, 18
                // and 30 for the contrast.
                var marked = Regex.Matches(FindAll<TextBox>(previewer).Single().Text, @"\*(.*?)\*").Cast<Match>().Select(m => m.Groups[1].Value);
                Assert.Equal(new[] { "100", "50", "18", "30" }, marked);
            }
        }

        [Fact]
        public void WebsiteHelpSupportMailAndTheReportsOpenGoToTheDesktop()
        {
            // A logging xdg-open first on PATH stands for the desktop.
            string script = Path.Combine(dir, "xdg-open"), log = Path.Combine(dir, "xdg.log"), path = Environment.GetEnvironmentVariable("PATH");
            // The script appends its arguments as one line to the log.
            File.WriteAllText(script, "#!/bin/sh\necho \"$@\" >> \"" + log + "\"\n");
            System.Diagnostics.Process.Start("chmod", "+x \"" + script + "\"").WaitForExit();
            // Putting dir first makes this script the xdg-open that is found.
            Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
            var opened = new List<string>();
            // Runs an action, then waits for one log line more than already collected, so opened
            // keeps the calls in order.
            Action<Action> open = act =>
            {
                act();
                WaitFor(() => File.Exists(log) && File.ReadAllLines(log).Length > opened.Count);
                opened.Add(File.ReadAllLines(log).Last());
            };
            try
            {
                open(() => Press("WEBSITE"));
                open(() => Press("HELP"));
                var link = (LinkLabel)Welcome.ActivityUI.Controls.Find("linkLabel1", true).Single();
                // OnLinkClicked is protected, so the link is clicked through reflection with its
                // first link.
                open(() => typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) }));
                StandAlone("800F2");
                // The preview's Open button hands the report file to the desktop; Close then
                // dismisses the preview.
                using (Answer(f => { if (f is Previewer) { Click(f, "Open"); Click(f, "Close"); } }))
                    open(() => Press("PRINT"));
            }
            finally
            {
                // Restored even when a wait inside fails.
                Environment.SetEnvironmentVariable("PATH", path);
            }
            Assert.Equal(BrandManager.GetString("GLOBAL_WEBSITE_URL"), opened[0]);
            Assert.EndsWith(Path.Combine("Documentation", "IXLOG-FAQ-fr.pdf"), opened[1]);
            // The subject is the window title, escaped.
            Assert.Equal("mailto:" + BrandManager.GetString("SUPPORT_EMAIL_ADDRESS") + "?subject=" + Uri.EscapeDataString(window.Text), opened[2]);
            // The fourth call opened the report file, which holds the model's editors.
            Assert.Contains("Alarm 2", File.ReadAllText(opened[3]));
        }

        [Fact]
        public void StartOffersToSaveUnsavedEditsThenReturnsToTheWelcomePage()
        {
            StandAlone("900D1");
            SetLimits(0, 70);
            ((Button)Shown("applyButton")).PerformClick();
            string asked = null;
            using (Answer(f => { asked = asked ?? Message(f); Click(f, "No"); }))
                Press("START");
            // Start asks about the applied but unsaved edits.
            Assert.Equal("Work since last save will be lost.", asked);
            // After No, the device is dropped, the welcome page is selected and no file is
            // attached.
            Assert.Null(Device);
            Assert.Same(Welcome, window.SelectedActivity);
            Assert.Null(window.FileStatus);
        }
    }
}
