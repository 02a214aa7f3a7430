/*
 * Checks user interface pieces on a device with a single universal input and no alarms, outputs or
 * mapping. It covers the analog input configuration panel, the supervision recording toolbar, the
 * Y extent of a supervision curve and the threshold lines of an alarm band. The input panel test
 * relies on the panel keeping one stored caliber per input type and copying type and caliber into
 * the input only on Validate. UiDevice is internal so the start-up tests can use it as the model
 * their welcome page creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DrareNo.SETLINE2;
using DrareNo.SETLINE2.Chart;
using DrareNo.SETLINE2.Devices;
using Xunit;
using static DrareNo.SETLINE2.Devices.ZENRETIX_Input;

namespace IxlogUlcos.Tests
{
    public class DeviceUiTests
    {
        #region test device: one universal input, a supervision panel with no chart
        class UiIdentity : ZENRETIX_Identification
        {
            public UiIdentity(ZENRETIX_ModbusBasedDevice p) : base(p) { }
            public override string[] AvailableModels => new[] { "T1" };
            public override int DefaultAnalogInputsCount => 1;
            protected override void ProductModelProperty_PropertyWritten(object s, EventArgs a) { }
            protected override void AnalogOutputsCountProperty_PropertyUpdated(object s, EventArgs a) { }
            protected override void DiscreteOutputsCountProperty_PropertyUpdated(object s, EventArgs a) { }
        }
        /// <summary>
        /// Offers two current and two voltage calibers, so the caliber list changes its content
        /// whenever the type changes.
        /// </summary>
        class UiInput : ZENRETIX_UniversalInput
        {
            internal static readonly ZENRETIX_Caliber[] Ma = { new ZENRETIX_Caliber("0..20 mA", 0, 20, 0, 22, null), new ZENRETIX_Caliber("4..20 mA", 4, 20, 3.2m, 22, null) };
            internal static readonly ZENRETIX_Caliber[] V = { new ZENRETIX_Caliber("0..10 V", 0, 10, 0, 11, null), new ZENRETIX_Caliber("0..5 V", 0, 5, 0, 6, null) };
            public UiInput(ZENRETIX_ModbusBasedDevice p) : base(p, 1) { }
            public override Types[] AvailableTypes => new[] { Types.CURRENT, Types.VOLTAGE };
            public override Functions[] AvailableFunctions => new[] { Functions.LINEAR };
            public override Units[] AvailableDisplayUnits => null;
            public override UnitGroup[] AvailableUnitGroups => null;
            public override ZENRETIX_Caliber[] AvailableCurrentCalibers => Ma;
            public override ZENRETIX_Caliber[] AvailableVoltageCalibers => V;
            public override ZENRETIX_Caliber[] AvailableResistanceCalibers => null;
            public override ZENRETIX_Caliber[] AvailablePotentiometerCalibers => null;
            public override ZENRETIX_Caliber[] AvailableRtdSensors => null;
            public override ZENRETIX_Caliber[] AvailableThermocouples => null;
            public override Units[] AvailableTemperatureUnits => new[] { Units.C, Units.F };
        }
        class UiPanel : ZENRETIX_SupervisionPanel
        {
            public UiPanel(ZENRETIX_ModbusBasedDevice d) : base(d) { }
            /// <summary>
            /// An empty list of chart views keeps the supervision page free of charts.
            /// </summary>
            protected override List<ChartView> GetChartViews() => new List<ChartView>();
        }
        /// <summary>
        /// MaxAlarms and MaxAnalogOutputs are 0, matching the creators that return null, and there
        /// is no mapping.
        /// </summary>
        internal class UiDevice : ZENRETIX_ModbusBasedDevice
        {
            public override string Manufacturer => "Test";
            public override string ProductDesignation => "T";
            public override int MaxAlarms => 0;
            public override int MaxAnalogInputs => 1;
            public override int MaxAnalogOutputs => 0;
            protected override ZENRETIX_Identification CreateIdentity() => new UiIdentity(this);
            protected override ZENRETIX_Input CreateAnalogInput(int id) => new UiInput(this);
            protected override ZENRETIX_AlarmRelay CreateAlarm(int id) => null;
            protected override ZENRETIX_AnalogOutput CreateAnalogOutput(int id) => null;
            protected override ZENRETIX_Mapping CreateMapping() => null;
            public override ZENRETIX_SupervisionPanel CreateSupervisionPanel() => new UiPanel(this);
        }
        #endregion

        [Fact]
        public void InputPanelKeepsOneCaliberPerTypeAndWritesTypeAndCaliberOnValidate()
        {
            using (var dev = new UiDevice())
            {
                var ai = (UiInput)dev.AnalogInputs[1];
                // Stores 0..5 V as the voltage caliber while the type stays current, so switching
                // type in the panel must pick it up.
                ai.VoltageCaliberProperty.Update(1);
                var panel = (ZENRETIX_AnalogInputPanel)ai.GetConfigurationPanels().Single(p => p is ZENRETIX_AnalogInputPanel);
                panel.Populate(dev);
                // The first combo box is the type list; the second lists the calibers of the type
                // currently selected.
                var lists = panel.Controls[0].Controls.OfType<ComboBox>().ToArray();
                Assert.Equal(new object[] { "0..20 mA", "4..20 mA" }, lists[1].Items.Cast<object>());
                // Selects the voltage type.
                lists[0].SelectedIndex = 1;
                // The voltage calibers come with the one stored for that type.
                Assert.Equal(new object[] { "0..10 V", "0..5 V" }, lists[1].Items.Cast<object>());
                Assert.Equal(1, lists[1].SelectedIndex);
                // Panel edits stay in the panel: the input still reports CURRENT until Validate
                // copies type and caliber into it.
                lists[1].SelectedIndex = 0;
                Assert.Equal(Types.CURRENT, ai.Type);
                panel.Validate(dev);
                Assert.Equal(Types.VOLTAGE, ai.Type);
                // The very same instance, because the caliber is taken from the V array itself.
                Assert.Same(UiInput.V[0], ai.Caliber);
            }
        }

        [Fact]
        public void SupervisionRecordingIsReportedAndKeepsDataUnexportedUntilCleared()
        {
            using (var dev = new UiDevice())
            using (var ui = (ZENRETIX_SupervisionUI)new ZENRETIX_Supervision(dev).ActivityUI)
            {
                int changes = 0;
                ui.RecordingChanged += (s, e) => changes++;
                // The record button is the first item of the page's only tool strip, and each
                // click toggles recording.
                var record = ((ToolStrip)ui.Controls.OfType<ToolStrip>().Single()).Items[0];
                Assert.False(ui.HasUnexportedData);
                record.PerformClick();
                Assert.True(ui.IsRecording && ui.HasUnexportedData);
                record.PerformClick();
                Assert.False(ui.IsRecording);
                // Stopping keeps the recorded data flagged as unexported.
                Assert.True(ui.HasUnexportedData);
                // RecordingChanged fired once for the start and once for the stop.
                Assert.Equal(2, changes);
            }
        }

        /// <summary>
        /// The extent 5..1 is inverted and ignored: with no points this gives 0..1, and with points
        /// 2 and 3 it gives their span 2..3. A valid extent 0..10 wins over points that lie inside
        /// it, and -4..4 with no points stays as given.
        /// </summary>
        [Theory]
        [InlineData(new double[0], 5, 1, 0, 1)]
        [InlineData(new[] { 2.0, 3.0 }, 5, 1, 2, 3)]
        [InlineData(new[] { 2.0, 3.0 }, 0, 10, 0, 10)]
        [InlineData(new double[0], -4, 4, -4, 4)]
        public void SupervisionCurveEmbracesItsExtentUnlessTheExtentIsInverted(double[] ys, double min, double max, double low, double high)
        {
            var data = new SupervChartData { YMin = (decimal)min, YMax = (decimal)max };
            for (int i = 0; i < ys.Length; i++)
                data.AddPoint(i, (decimal)ys[i]);
            Assert.Equal(((decimal)low, (decimal)high), (data.TransformedYMin, data.TransformedYMax));
        }

        [Theory]
        [InlineData(ChartBand.FillMethods.ABOVE_SLIDER1, false)]            // above threshold
        [InlineData(ChartBand.FillMethods.BELOW_SLIDER1, false)]            // below threshold
        [InlineData(ChartBand.FillMethods.BETWEEN_SLIDERS, true)]           // within band
        [InlineData(ChartBand.FillMethods.ABOVE_AND_BELOW_SLIDERS, true)]   // outside band
        public void AlarmBandTakesTheFillOfEachTriggerModeAndShowsTheSecondThresholdOnlyForBands(ChartBand.FillMethods fill, bool secondLine)
        {
            // Thresholds at 0 and 10 with no owner; only the fill method changes from case to
            // case.
            var band = new AlarmBand(new AlarmThresholdSlider(null, 0), new AlarmThresholdSlider(null, 10));
            band.FillMethod = fill;
            // Only the band fills, between the two sliders or outside them, show the second
            // threshold line.
            Assert.Equal(secondLine, band.Threshold2.LineVisible);
        }
    }
}
