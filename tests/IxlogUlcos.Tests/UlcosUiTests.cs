/*
 * Drives WinForms device screens from code and asserts on the device state or report rows they
 * produce. Each test builds a device and sets its product model. It then hosts a dialog or
 * supervision panel in a form and pumps the message loop so the UI reacts. Finally it checks
 * values on the device or in a generated report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DrareNo.SETLINE2;
using DrareNo.SETLINE2.Devices;
using Xunit;

namespace IxlogUlcos.Tests
{
    /// <summary>
    /// xUnit runs tests that share a collection one after another, so these UI tests never run in
    /// parallel with each other.
    /// </summary>
    [Collection("WinForms")]
    public class UlcosUiTests
    {
        /// <summary>
        /// Walks the tree depth-first, yielding each matching control before its descendants, so
        /// First() and Single() depend on the order of each Controls collection.
        /// </summary>
        static IEnumerable<T> All<T>(Control root) where T : Control =>
            root.Controls.Cast<Control>().SelectMany(c => (c is T t ? new[] { t } : new T[0]).Concat(All<T>(c)));

        /// <summary>
        /// Runs ms/10 rounds of DoEvents plus a 10 ms sleep: the default 100 gives 10 rounds, 1100
        /// gives 110, and anything under 10 pumps nothing.
        /// </summary>
        static void Pump(int ms = 100)
        {
            for (int i = 0; i < ms / 10; i++) { Application.DoEvents(); Thread.Sleep(10); }
        }

        [Fact]
        public void OptionsDialogAppliesTheEditedMiscAndHmiSettingsOnOk()
        {
            using (var d = new ZENRETIX_ULCOS_800())
            {
                d.Identity.ProductModel = "800F2";
                // The link settings kept read-only (as the Upload prompt's "No" does) are shown, not written.
                d.ModbusAddressProperty.IsSupported = true;
                d.ModbusAddressProperty.IsReadOnly = true;
                // The panels UlcosWelcome.GetMiscPanels fetches by title.
                var panels = new List<ConfigurationPanel> { d.GetConfigurationPanel(ZENRETIX_MiscPanel.TITLE), d.GetConfigurationPanel(UlcosHmiPanel.TITLE) };
                using (var dialog = new ConfigureDeviceDialog(d, panels, "OPTIONS"))
                {
                    // Find with searchAllChildren true searches nested containers, and [0] throws
                    // if no control has that name.
                    var tabs = (TabControl)dialog.Controls.Find("configurationTabs", true)[0];
                    Assert.Equal(new[] { ZENRETIX_MiscPanel.TITLE, UlcosHmiPanel.TITLE }, tabs.TabPages.Cast<TabPage>().Select(p => p.Name));
                    TabPage misc = tabs.TabPages[0], hmi = tabs.TabPages[1];
                    All<ComboBox>(misc).Single().SelectedIndex = 2;
                    All<CheckBox>(misc).First().Checked = true;
                    All<NumericUpDown>(misc).First().Value = 7;
                    // The HMI tab is never opened.
                    All<NumericUpDown>(hmi).First().Value = 27;
                    All<CheckBox>(hmi).First().Checked = true;
                    // Shown fires only once ShowDialog's modal loop is running, so subscribing
                    // first lets the OK click close the dialog without user input.
                    dialog.Shown += (s, e) => ((Button)dialog.Controls.Find("okButton", true)[0]).PerformClick();
                    dialog.ShowDialog();
                }
                // The tuples compare element by element, and ModbusAddress is expected to stay 255
                // rather than take the 7 typed into the misc tab.
                Assert.Equal((2, true, 255, 27, true),
                    (d.ConfigurationAccessLevelProperty.Index, d.AutoAbortSimulation, (int)d.ModbusAddress, d.Hmi.DisplayContrast, d.Hmi.AutoQuitMenus));
            }
        }

        [Fact]
        public void SupervisionRecordingReportsTheSampledValues()
        {
            using (var d = new ZENRETIX_ULCOS_800())
            using (var form = new Form())
            {
                d.Identity.ProductModel = "800F1";
                // The panel is added to a shown form before Start so that it has a live window to
                // update.
                var panel = d.CreateSupervisionPanel();
                form.Controls.Add(panel);
                form.Show();
                panel.Start(1, 60);
                foreach (var v in new[] { (12.5f, 1.25f), (7.25f, 0.75f) })
                {
                    d.AnalogInput.FormattedValueProperty.RawUpdate(v.Item1);
                    d.AnalogInput.MeasuredValueProperty.RawUpdate(v.Item2);
                    d.Poll();
                    // The samples are spaced 1100 ms apart, and the report is expected to give
                    // them relative times 0 and 1.
                    Pump(1100);
                }
                panel.Stop();
                var report = new NullFileReport();
                panel.GenerateReport(report, DateTime.Now);
                // Only the first two rows are checked, so any later rows are ignored.
                var rows = report.GetTable("charts").Rows.Take(2);
                Assert.Equal(new[] { "0|1.25|12.5", "1|0.75|7.25" },
                    rows.Select(r => r.GetValue("rel_time") + "|" + r.GetValue("measured_value") + "|" + r.GetValue("formatted_value")));
            }
        }

        [Theory]
        [InlineData("800")]
        [InlineData("600V")]
        [InlineData("600I")]
        public void AClosedSupervisionPanelNoLongerFollowsTheDeviceEvenAfterAModelChange(string family)
        {
            // "800" and "600V" pick their own types, and any other string falls through to the
            // 600I device.
            ZENRETIX_ModbusBasedDevice d = family == "800" ? (ZENRETIX_ModbusBasedDevice)new ZENRETIX_ULCOS_800()
                : family == "600V" ? new ZENRETIX_ULCOS_600V() : new ZENRETIX_ULCOS_600I();
            using (d)
            {
                d.Identity.ProductModel = d.Identity.AvailableModels.Last();
                var form = new Form();
                form.Controls.Add(d.CreateSupervisionPanel());
                form.Show();
                Pump();
                d.Identity.ProductModel = d.Identity.AvailableModels[1];
                Pump();
                Assert.Equal(1, d.AnalogOutputsCount);
                // Disposing the form also disposes the panel it holds, and the caliber updates
                // that follow run with the panel gone.
                form.Dispose();
                foreach (int output in new[] { 1, 2 })
                {
                    d.AnalogOutputs[output].OutputCaliberProperty.Update(1);
                    d.AnalogOutputs[output].OutputCaliberProperty.Update(2);
                }
                // No assertion follows, so the test passes as long as the updates and the pumped
                // events raise no exception.
                Pump();
            }
        }
    }
}
