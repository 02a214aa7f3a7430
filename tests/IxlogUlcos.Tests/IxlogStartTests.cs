/*
 * Builds the real IXLOG main window through a test window manager whose welcome page offers only
 * the USB cable and the UiDevice model, then drives that window through its ribbon. Each test gets
 * a fresh window: the constructor clears the registry settings and waits for the ribbon buttons to
 * appear. Dispose closes the window, answering any confirmation dialog, and then removes the
 * default configuration folder. Ribbon buttons and tool tips are read through reflection on
 * private fields. Dialogs are handled by a timer that acts on open forms while messages are being
 * pumped.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DrareNo;
using DrareNo.IXLOG;
using DrareNo.SETLINE2;
using DrareNo.SETLINE2.Devices;
using Microsoft.Win32;
using Xunit;
using Welcome = DrareNo.IXLOG.Welcome;

// Mono's Windows Forms is not safe for controls made on several threads at once: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IxlogUlcos.Tests
{
    /// <summary>The IXLOG window as a window manager builds it, with a welcome configured like ULCOS's.</summary>
    [Collection("WinForms")]
    public class IxlogStartTests : IDisposable
    {
        const string Title = "IXLOG tests";
        /// <summary>
        /// Folder in the user's documents named after the title; the welcome page writes the
        /// default configuration files there, and Dispose deletes it.
        /// </summary>
        readonly string defaults = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Title);
        MainWindow window;

        class Manager : AbstractWindowManager
        {
            public override string WindowTitle => Title;
            public override string RegistryKey => "IXLOGtestsconfig";
            public override Icon WindowIcon => SystemIcons.Information;
            public override string PathToFileIcon => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "file.ico");
            public override Image ApplicationBanner => new Bitmap(8, 8);
            public override Image WindowBackground => new Bitmap(8, 8);
            /// <summary>
            /// Supplies the test welcome page in place of the application's own.
            /// </summary>
            public override Welcome CreateWelcomeActivity(Ribbon ribbon, object initializer) => new TestWelcome(MainWindow, ribbon, initializer);
        }

        class Chooser : ModelChooser
        {
            /// <summary>
            /// Choosing a model always yields a new UiDevice.
            /// </summary>
            public override ZENRETIX_ModbusBasedDevice SelectedModel => new DeviceUiTests.UiDevice();
        }

        // Only the USB cable, like ULCOS: no connection-choice arrow.
        class TestWelcome : Welcome
        {
            public TestWelcome(MainWindow w, Ribbon r, object init) : base(w, r, new Bitmap(8, 8), init) { }
            /// <summary>
            /// Offers the FTDI connection type alone.
            /// </summary>
            protected override Type[] SupportedConnectionTypes => new[] { typeof(FTDI_FTD2XX) };
            protected override Type[] SupportedDeviceTypes => new[] { typeof(DeviceUiTests.UiDevice) };
            protected override AutoDetectHelper[] AutoDetectHelpers => new AutoDetectHelper[0];
            protected override string DeviceName => "TEST";
            protected override string CableName => "TEST 100";
            protected override ModelChooser CreateModelChooser() => new Chooser();
            protected override void OpenFAQ() { }
            public override Color MainRibbonOfflineColor => AbstractWindowManager.MainRibbonOfflineColor;
            public override Color SubRibbonOfflineColor => AbstractWindowManager.SubRibbonOfflineColor;
            public override Color MainRibbonOnlineColor => Color.Orange;
            public override Color SubRibbonOnlineColor => Color.Yellow;
            protected override List<ConfigurationPanel> GetMiscPanels() => new List<ConfigurationPanel>();
            public override string LoadSaveFileExtension => "ulc";
            /// <summary>
            /// A minimal RTF document whose text the welcome page shows in its about box.
            /// </summary>
            public override byte[] APropos => Encoding.ASCII.GetBytes(@"{\rtf1 About the test program}");
        }

        public IxlogStartTests()
        {
            // The registry base key is set and its subtree removed before the window is created,
            // so every test starts without stored settings; passing false keeps the delete from
            // throwing when the key is missing.
            RegistryToolkit.BaseKey = string.Format(@"Software\{0}\{1}", BrandManager.GetString("COMPANY_NAME"), Title);
            Registry.CurrentUser.DeleteSubKeyTree(RegistryToolkit.BaseKey, false);
            window = new Manager().CreateWindow(null);
            window.Show();
            // The ribbon buttons become visible only once the window has handled its start-up
            // messages, so the constructor waits for them.
            WaitFor(() => Buttons.Any(b => b.Visible));
        }

        public void Dispose()
        {
            // Editors left with pending changes make the window ask before closing.
            using (Answer(f => f.Controls.OfType<Button>().FirstOrDefault(b => b.Text == "Yes")?.PerformClick()))
                window.Close();
            window.Dispose();
            if (Directory.Exists(defaults)) Directory.Delete(defaults, true);
        }

        /// <summary>Acts on each dialog (a visible form other than the window) as it shows.</summary>
        IDisposable Answer(Action<Form> act)
        {
            // A Windows Forms timer ticks on the UI thread, so act runs every 50 ms only while
            // messages are pumped, either by WaitFor or by a dialog's own message loop.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // The forms are copied into a list first because act may close them, which would
                // change OpenForms during the loop.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f != window).ToList()) act(f);
            };
            timer.Start();
            // Disposing the returned timer stops the answering.
            return timer;
        }

        static void WaitFor(Func<bool> done)
        {
            // Pumps messages for at most 200 × 25 ms, about 5 seconds, then fails if the condition
            // still does not hold.
            for (int i = 0; i < 200 && !done(); i++) { Application.DoEvents(); Thread.Sleep(25); }
            Assert.True(done());
        }

        Ribbon Ribbon => window.Controls.OfType<Ribbon>().Single();
        /// <summary>
        /// The ribbon's buttons in display order, read from its private sortedControls field;
        /// renaming that field breaks these tests.
        /// </summary>
        List<Control> Buttons => Field<List<Control>, Ribbon>(Ribbon, "sortedControls");
        Welcome Welcome => window.FindActivities().OfType<Welcome>().Single();
        /// <summary>
        /// A button's tool tip, read from the welcome page's private ribbonToolTip; the assertions
        /// identify buttons by these tips.
        /// </summary>
        string Tip(Control c) => Field<ToolTip, Welcome>(Welcome, "ribbonToolTip").GetToolTip(c);
        static T Field<T, TOwner>(TOwner o, string name) =>
            (T)typeof(TOwner).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        [Fact]
        public void WindowStartsOnTheWelcomePageWithTheIxlogRibbonInPlaceOfTheShellMenus()
        {
            // Lists every ribbon button in order; the compare arrow has an empty tip.
            Assert.Equal(new[] { "START", "LOAD..", "USB INPUT", "STAND-ALONE", "SAVE..", "PRINT", "", "UPLOAD..", "WEBSITE", "HELP" },
                Buttons.Select(Tip));
            // Save, print (with its compare arrow) and upload wait for a device.
            Assert.Equal(new[] { "START", "LOAD..", "USB INPUT", "STAND-ALONE", "WEBSITE", "HELP" },
                Buttons.Where(b => b.Visible).Select(Tip));
            // Index 6 is the compare arrow attached to the print button.
            Assert.Equal("compare_configuration_button", Buttons[6].Name);
            Assert.False(window.SystemMenuVisible);
            Assert.False(window.OnlineStatusVisible);
            Assert.Same(SystemIcons.Information, window.Icon);
            Assert.Equal(AbstractWindowManager.MainRibbonOfflineColor, Ribbon.BackColor);
            var page = Welcome.ActivityUI;
            Assert.True(page.Visible);
            Assert.Equal("About the test program", page.Controls.Find("richTextBox1", true).Single().Text.Trim());
            // The link shows the support address configured for the brand.
            Assert.Equal(BrandManager.GetString("SUPPORT_EMAIL_ADDRESS"), page.Controls.Find("linkLabel1", true).Single().Text);
            // The default configuration of each model is written once per program version.
            Assert.True(File.Exists(Path.Combine(defaults, "T-T1.ulc")));
        }

        [Fact]
        public void StandAloneModelGetsItsEditorButtonsBeforeSave()
        {
            ((Button)Buttons[3]).PerformClick();
            // The chooser is already open when the click returns; closing it with OK makes the
            // welcome page create the UiDevice the chooser selects.
            var chooser = Application.OpenForms.OfType<Chooser>().Single();
            chooser.DialogResult = DialogResult.OK;
            chooser.Close();
            // More than the six start buttons means the model's editor buttons have appeared.
            WaitFor(() => Buttons.Count(b => b.Visible) > 6);
            Assert.Equal(new[] { "START", "LOAD..", "Input", "OPTIONS", "SAVE.." }, Buttons.Where(b => b.Visible).Take(5).Select(Tip));
        }

        [Fact]
        public void ExceptionInAUiEventReachesTheCrashReport()
        {
            string shown = null;
            bool thrown = false;
            // Throws only on the first paint, so the repaints that follow once the crash report
            // shows do not fail again.
            Ribbon.Paint += (s, e) => { if (!thrown) { thrown = true; throw new InvalidOperationException("painting failed"); } };
            using (Answer(f => { if (f is CrashReport) { shown = f.Controls.OfType<TextBox>().Single().Text; f.Close(); } }))
            {
                // Invalidating queues a paint that WaitFor's message pumping delivers, so the
                // exception is raised inside a UI event handler.
                Ribbon.Invalidate();
                WaitFor(() => shown != null);
            }
            Assert.Contains("System.InvalidOperationException: painting failed", shown);
        }
    }
}
