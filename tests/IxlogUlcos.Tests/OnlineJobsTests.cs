/*
 * Runs the window's online jobs against a SimulatedUlcos that the constructor attaches to D2xx, so
 * the program's device calls reach the simulation. A timer started before the window answers every
 * visible form once: Cancel for the connection wizards, No for the unsaved-work box, and OK or Yes
 * otherwise. It records each form's caption and message in shown, and tests check there which
 * boxes appeared and in what order. Tests read the simulation's memory image, as bytes and floats
 * at fixed offsets, to confirm what the program wrote to or read from the device.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DrareNo;
using DrareNo.IXLOG;
using DrareNo.IXLOG.ULCOS;
using DrareNo.SETLINE2;
using DrareNo.SETLINE2.Devices;
using FTD2XX_NET;
using UlcosDevice;
using Xunit;
using Welcome = DrareNo.IXLOG.Welcome;

namespace IxlogUlcos.Tests
{
    /// <summary>
    /// The online jobs in the IXLOG for ULCOS window (its own welcome, cable and detection), with a
    /// simulated ULCOS 800F2 behind a "ULCOS 100" cable. Every box the program opens is answered
    /// as a user would (OK/Yes; No to saving; Cancel to the connection wizards) and noted.
    /// </summary>
    [Collection("WinForms")]
    public class OnlineJobsTests : IDisposable
    {
        /// <summary>
        /// One simulated 800F2 per test instance.
        /// </summary>
        readonly SimulatedUlcos sim = new SimulatedUlcos("800F2");
        readonly List<string> shown = new List<string>();
        /// <summary>
        /// Keeps a form from being clicked twice across ticks.
        /// </summary>
        readonly HashSet<Form> answered = new HashSet<Form>();
        readonly System.Windows.Forms.Timer answering = new System.Windows.Forms.Timer { Interval = 50 };
        readonly MainWindow window;

        public OnlineJobsTests()
        {
            // Attached before the window exists, so the first detection can find it.
            D2xx.Attach(sim);
            answering.Tick += (s, e) => Answer();
            answering.Start();
            window = new UlcosWindowManager().CreateWindow(null);
            window.Show();
            // The online button being visible marks the welcome page as ready.
            WaitFor(() => Get("start_online_configuration_button").Visible);
        }

        public void Dispose()
        {
            // Offline first, so the polling thread ends while the window it updates still exists.
            ZENRETIX_ULCOS_800 device = Device;
            // Waits until Online reads false before the window goes.
            if (device != null && device.Online) { device.Online = false; WaitFor(() => !device.Online); }
            window.Close();
            window.Dispose();
            answering.Dispose();
            D2xx.Detach(sim);
        }

        void Answer()
        {
            // HashSet.Add is false for forms already handled, so each form is taken once.
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList().Where(f => f.Visible && answered.Add(f)))
            {
                string reply = f is StartTcpConfig || f is StartSerialConfig ? "Cancel"
                    : f.Text == TRANSLATIONS.Trad.GetString("IXL_WORK_NOT_SAVED_CAPTION") ? "No" : "OK Yes";
                // reply lists the acceptable button texts, and the first button showing one of
                // them is clicked.
                Button b = f.Controls.OfType<Button>().FirstOrDefault(c => reply.Split(' ').Contains(c.Text));
                // Forgotten again when no such button exists yet, so a later tick retries.
                if (b == null) { answered.Remove(f); continue; }
                // Only message boxes have the field; other forms give their caption followed by a
                // bare bar.
                shown.Add(f.Text + "|" + f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(f));
                // A box opened by a wait dialog's work belongs to that thread.
                f.BeginInvoke((MethodInvoker)b.PerformClick);
            }
        }

        static void WaitFor(Func<bool> done, int seconds = 20)
        {
            // Pumps messages until done or the deadline, 20 seconds by default.
            for (DateTime end = DateTime.Now.AddSeconds(seconds); !done() && DateTime.Now < end; Thread.Sleep(20)) Application.DoEvents();
            Assert.True(done());
        }

        Ribbon Ribbon => window.Controls.OfType<Ribbon>().Single();
        /// <summary>
        /// Null when no ribbon control has that name, which the wizard test relies on.
        /// </summary>
        Control Get(string name) => Ribbon.GetControls().Cast<Control>().SingleOrDefault(c => c.Name == name);
        /// <summary>
        /// A ribbon control's Tag holds its Activity.
        /// </summary>
        Control ActivityUI(string button) => (Control)((Activity)Get(button).Tag).ActivityUI;
        static Control Find(Control root, string name) => root.Controls.Find(name, true).Single();
        Welcome Welcome => window.FindActivities().OfType<Welcome>().Single();
        /// <summary>
        /// myDevice is a non-public field of Welcome and is null while no session is open.
        /// </summary>
        ZENRETIX_ULCOS_800 Device => (ZENRETIX_ULCOS_800)typeof(Welcome).GetField("myDevice", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Welcome);

        void UsbInput()
        {
            ((Button)Get("start_online_configuration_button")).PerformClick();
            // Online, with the ribbon in the device colour, marks the end of detection.
            WaitFor(() => Device != null && Device.Online && Ribbon.BackColor == ZENRETIX_ULCOS_Const.PrimaryColor);
        }

        void Click(string button) => ((RadioButton)Get(button)).PerformClick();

        static AbstractFileReport Print(ZENRETIX_ModbusBasedDevice d)
        {
            // Prints into a NullFileReport so two devices' reports can later be merged.
            var r = new NullFileReport();
            d.PrintConfiguration(r);
            return r;
        }

        [Fact]
        public void UsbInputFindsTheUlcosBehindItsCableAndReadsItsConfigurationIntoTheEditors()
        {
            UsbInput();
            // The warning, then the notice to plug the micro USB wire.
            Assert.Equal(new[] { "USB INPUT|MAIN MENU..", "USB INPUT|TO SWITCH TO ONLINE, DO THIS:" }, shown.Select(s => s.Split('\n')[0]));
            ZENRETIX_ULCOS_800 d = Device;
            // Identity is read from the cable and from the device.
            Assert.Equal(("ULCOS 100", "UL100001", "800F2", "AB0042"),
                (d.Connection.ProductDesignation, d.Connection.DeviceIdentifier, d.Identity.ProductModel, d.SerialNumber));
            Assert.True(Get("open_simu_dialog_button").Visible && Get("open_supervision_button").Visible);
            Assert.Same(Get("open_supervision_button").Tag, window.SelectedActivity);
            // What the editors hold is the device's image: input limits, alarm 2's block, output 2's.
            var ai = d.AnalogInput; var a2 = d.Alarms[2]; var o2 = d.AnalogOutputs[2];
            // Each simulated float at these offsets must equal the raw value of the property in
            // the same position.
            Assert.Equal(new[] { 76, 80, 290, 294, 298, 230, 234, 250, 254 }.Select(b => (decimal)sim.GetFloat(b)),
                new ScalableValue[] { ai.FormattedValueLowerLimitProperty, ai.FormattedValueHigherLimitProperty, a2.AlarmThreshold1Property, a2.AlarmThreshold2Property,
                    a2.HysteresisAmplitudeProperty, o2.OutputLowerCaliberProperty, o2.OutputHigherCaliberProperty, o2.LowerOutputLimitProperty,
                    o2.HigherOutputLimitProperty }.Select(p => p.RawValue));
            // The same check for byte-sized settings: flags as 0 or 1, enums and indexes as ints.
            Assert.Equal(new[] { 258, 280, 284, 285, 228, 51 }.Select(b => (int)sim.Image[b]),
                new[] { d.Alarms[1].AlarmMemorizing ? 1 : 0, a2.AlarmMemorizing ? 1 : 0, (int)a2.TriggerModeProperty.Value,
                    (int)a2.HysteresisTypeProperty.Value, o2.CaliberIndex, d.Hmi.DisplayContrast });
            Click("configure_analog_input_1_button");
            Assert.Equal((decimal)sim.GetFloat(80), ((NumericUpDown)Find(ActivityUI("configure_analog_input_1_button"), "higherBoundUpDown")).Value);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void UsbInputWithoutCableOrDeviceSaysNoReplyAndStaysOnTheWelcomePage(bool cable)
        {
            // true keeps the cable but silences the device; false removes the cable. Both must end
            // in the same no-reply box, the third one shown.
            if (cable) sim.Silent = true; else D2xx.Detach(sim);
            ((Button)Get("start_online_configuration_button")).PerformClick();
            // The first two boxes are the warning and the plug notice.
            WaitFor(() => shown.Count == 3);
            Assert.StartsWith("No reply from ULCOS|No reply from ULCOS.", shown[2]);
            Assert.Null(Device);
            Assert.True(Get("start_online_configuration_button").Visible);
            Assert.Equal(AbstractWindowManager.MainRibbonOfflineColor, Ribbon.BackColor);
        }

        [Fact]
        public void AValueEditedOnlineIsWrittenToTheDeviceAndReadBackNextSession()
        {
            UsbInput();
            Click("configure_analog_input_1_button");
            Control ui = ActivityUI("configure_analog_input_1_button");
            ((NumericUpDown)Find(ui, "higherBoundUpDown")).Value = 90;
            ((Button)Find(ui, "applyButton")).PerformClick();
            // 80 is the float paired with the input's upper limit in the first test.
            WaitFor(() => sim.GetFloat(80) == 90f);
            Click("welcome_button");
            // Going back to the welcome page ends the session and drops the device.
            WaitFor(() => Device == null);
            UsbInput();
            // The new session reads the written value back from the device.
            Assert.Equal(90m, Device.AnalogInput.HigherLimit);
        }

        [Fact]
        public void SupervisionShowsPolledValuesRecordsThemAndSendsAcknowledgeAndMinMaxReset()
        {
            UsbInput();
            var ui = (ZENRETIX_SupervisionUI)ActivityUI("open_supervision_button");
            Control display = Find(ui, "valeurAffichageTextBox"), min = Find(ui, "minAffichageTextBox"), link = Find(ui, "alarme1LinkLabel");
            var seen = new HashSet<string>();
            // Four distinct display texts show that polling keeps updating it.
            WaitFor(() => { seen.Add(display.Text); return seen.Count > 3; });
            ((ToolStripButton)((ToolStrip)Find(ui, "toolStrip")).Items["recordButton"]).PerformClick();
            // Held at 95 (alarm 1 trips above 80 and memorizes), through the device as the simulation does.
            Device.AnalogInput.SimulatedValue = 95;
            Device.AnalogInput.SimulationEnabled = true;
            // A visible, enabled link marks the memorized alarm waiting to be acknowledged.
            WaitFor(() => display.Text == "95.0000" && link.Visible && link.Enabled);
            typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(((LinkLabel)link).Links[0]) });
            // The acknowledgement clears the low bit of byte 171 in the image and disables the
            // link.
            WaitFor(() => (sim.Image[171] & 1) == 0 && !link.Enabled);
            ((Button)Find(ui, "resetMinMaxButton")).PerformClick();
            // After the reset, the minimum shows the held value both on screen and in the float at
            // 4.
            WaitFor(() => min.Text == "95.0000" && sim.GetFloat(4) == 95f);
            Assert.True(ui.IsRecording);
            // The recording started earlier has charted more than two points.
            WaitFor(() => ui.GetChartView("Current display").ChartControl.charts.Any(c => c.PointsCount > 2));
        }

        [Fact]
        public void SimulationDialogSetsTheValueSupervisionShowsAndClosingItEndsSimulation()
        {
            UsbInput();
            // The dialog opens once the first poll has brought the device's simulated value: the
            // refresh that poll queues for the dialog would overwrite the value typed below.
            WaitFor(() => Device.AnalogInput.SimulatedValue == (decimal)sim.GetFloat(194));
            ((CheckBox)Get("open_simu_dialog_button")).Checked = true;
            // Checking the ribbon box opened the dialog.
            SimulationValueDialog dialog = Application.OpenForms.OfType<SimulationValueDialog>().Single();
            ((Button)Find(dialog, "btSimuStartStop")).PerformClick();
            ((NumericUpDown)Find(dialog, "numUDMeasuredValue")).Value = 33;
            // Starting sets byte 52 to 1, and the typed value arrives as the float at 194.
            WaitFor(() => sim.Image[52] == 1 && sim.GetFloat(194) == 33f);
            WaitFor(() => Find(ActivityUI("open_supervision_button"), "valeurAffichageTextBox").Text == "33.0000");
            dialog.Close();
            // Closing the dialog clears byte 52 again.
            WaitFor(() => sim.Image[52] == 0);
            Assert.False(Device.AnalogInput.SimulationEnabled);
            Assert.False(((CheckBox)Get("open_simu_dialog_button")).Checked);
        }

        [Theory]
        [InlineData("800F2")]
        [InlineData("800F1")]
        public void UploadChecksTheModelThenWritesTheWholeStandAloneConfiguration(string model)
        {
            ((Button)Get("start_offline_configuration_button")).PerformClick();
            var button = (Button)Application.OpenForms.OfType<UlcosModelChooser>().Single().Controls.Find("ulc" + model, true).Single();
            // The button sits one container below its TabPage, and that page is selected before
            // the click.
            var tab = (TabPage)button.Parent.Parent;
            ((TabControl)tab.Parent).SelectedTab = tab;
            button.PerformClick();
            WaitFor(() => Get("upload_configuration_button").Visible);
            ZENRETIX_ULCOS_800 local = Device;
            // Changed locally, so the upload can be seen in the image's float at 80.
            local.AnalogInput.HigherLimit = 75;
            Click("upload_configuration_button");
            // An 800F1 stand-alone against the simulated 800F2: the model check refuses, the box
            // is noted, nothing goes online and the image keeps 100.
            if (model != "800F2")
            {
                WaitFor(() => shown.Count == 2);
                Assert.Equal("800F2 is different from 800F1|DEVICE MODEL", shown[1]);
                Assert.False(local.Online);
                Assert.Equal(100f, sim.GetFloat(80));
                return;
            }
            // A successful upload takes the local device itself online.
            WaitFor(() => local.Online && Ribbon.BackColor == ZENRETIX_ULCOS_Const.PrimaryColor);
            Assert.Same(Get("open_supervision_button").Tag, window.SelectedActivity);
            Assert.Equal(75f, sim.GetFloat(80));
            // Kept so it can be compared after a fresh read.
            AbstractFileReport uploaded = Print(local);
            // A new session reads every value back from the device.
            Click("welcome_button");
            WaitFor(() => Device == null);
            UsbInput();
            using (var merged = new NullFileReport())
            {
                // A difference would give a value a back colour, so every row must keep an empty
                // one.
                ZENRETIX_ModbusBasedDevice.MergeConfigurations(merged, uploaded, Print(Device));
                var rows = merged.ReportTables.Single(t => t.Nickname == "config").Rows;
                // More than 30 rows ensures the comparison covers many values.
                Assert.True(rows.Count > 30);
                Assert.All(rows, r => Assert.Equal(Color.Empty, r.FindValueByNickname("value#1").BackColor));
            }
        }

        [Fact]
        public void LosingTheDeviceWhileOnlineGoesOfflineWithNoReply()
        {
            UsbInput();
            // The simulation stops answering mid-session, and polling must notice within the
            // longer timeout.
            sim.Silent = true;
            WaitFor(() => shown.Count == 3, 30);
            Assert.StartsWith("No reply from ULCOS|", shown[2]);
            WaitFor(() => !Device.Online && Ribbon.BackColor == AbstractWindowManager.MainRibbonOfflineColor);
            Assert.False(Get("open_supervision_button").Visible || Get("open_simu_dialog_button").Visible);
            // Offline, the upload job is offered again.
            Assert.True(Get("upload_configuration_button").Visible);
        }

        [Theory]
        [InlineData("tcpIpWizardMenuItem", "TCP/IP")]
        [InlineData("serialWizardMenuItem", "Serial")]
        public void ConnectionWizardsStayJoinedThoughTheUlcosRibbonOffersNoWayToThem(string item, string wizard)
        {
            // The ribbon has no button for other connections, yet the welcome page's menu items
            // still open the wizards.
            Assert.Null(Get("alternative_connection_button"));
            Control page = Welcome.ActivityUI;
            ((ToolStripItem)page.GetType().GetField(item, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page)).PerformClick();
            // The wizard was cancelled by the timer, and its entry has no message text.
            Assert.Equal(new[] { wizard + "|" }, shown);
            Assert.Null(Device);
        }

        [Fact]
        public void PleaseWaitDialogStartsItsWorkOnceShownAndDisabledAndStillCloses()
        {
            // Shown, so the boxes the work opens come above it; disabled, so that their ShowDialog
            // on the work's thread leaves it alone.
            bool waitShown = false;
            // The work checks that the wait dialog is visible and disabled while it runs; the
            // assert reads the flag only after Execute returns.
            new PleaseWaitDialog(o => waitShown = Application.OpenForms.OfType<PleaseWaitDialog>().Any(f => f.Visible && !f.Enabled), "wait", window).Execute();
            Assert.True(waitShown);
        }
    }
}
