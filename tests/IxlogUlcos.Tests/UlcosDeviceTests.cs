using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DrareNo.IXLOG.ULCOS;
using DrareNo.SETLINE2;
using DrareNo.SETLINE2.Devices;
using FTD2XX_NET;
using UlcosDevice;
using Xunit;
using static DrareNo.SETLINE2.Devices.ZENRETIX_Input;

namespace IxlogUlcos.Tests
{
    // With the bench tests: their auto-detection must not meet the simulated ULCOS attached here.
    [Collection("WinForms")]
    public class UlcosDeviceTests
    {
        // Reaches the 800 mapping's write path, as its property handlers do.
        class ProbeMapping : ZENRETIX_ULCOS_800_Mapping
        {
            public ProbeMapping(ZENRETIX_ULCOS_800 d) : base(d) { }
            public void WriteByte(int byteAddress) => WriteEightBits(0, byteAddress * 8);
        }

        static void WithSimulator(string model, Action<SimulatedUlcos> test)
        {
            var peer = new SimulatedUlcos(model);
            D2xx.Attach(peer);
            try { test(peer); }
            finally { D2xx.Detach(peer); }
        }

        [Theory]
        [InlineData("920D0", typeof(ZENRETIX_ULCOS_900), 920, 1, 2, 0)]
        [InlineData("600I1", typeof(ZENRETIX_ULCOS_600I), 600, 2, 2, 1)]
        [InlineData("600V2", typeof(ZENRETIX_ULCOS_600V), 600, 2, 2, 2)]
        [InlineData("800F1", typeof(ZENRETIX_ULCOS_800), 800, 1, 2, 1)]
        [InlineData(null, null, 0, 0, 0, 0)]
        public void ModelChooserBuildsTheChosenModelWithItsDefaultCounts(string model, Type type, int family, int inputs, int alarms, int outputs)
        {
            using (var chooser = new UlcosModelChooser())
            {
                chooser.Show();
                if (model == null)
                {
                    Assert.Throws<UnsupportedDeviceException>(() => chooser.SelectedModel);
                    return;
                }
                // The user opens the family's tab, then clicks the model.
                var button = (Button)chooser.Controls.Find("ulc" + model, true).Single();
                var tab = (TabPage)button.Parent.Parent;
                ((TabControl)tab.Parent).SelectedTab = tab;
                button.PerformClick();
                Assert.Equal(DialogResult.OK, chooser.DialogResult);
                using (ZENRETIX_ModbusBasedDevice d = chooser.SelectedModel)
                {
                    // The welcome resets the chosen device to its defaults.
                    d.Reset();
                    Assert.IsType(type, d);
                    Assert.Equal((model, family, inputs, alarms, outputs),
                        (d.Identity.ProductModel, d.Identity.ProductFamily, d.AnalogInputsCount, d.AlarmsCount, d.AnalogOutputsCount));
                }
            }
        }

        static object[] Snapshot(ZENRETIX_ModbusBasedDevice d)
        {
            var ai = d.AnalogInputs[1]; var ar = d.Alarms[2]; var ao = d.AnalogOutputs[1];
            return new object[] { d.Identity.ProductModel, d.AlarmsCount, d.AnalogOutputsCount, ai.Type, ai.CaliberIndex, ai.Function,
                ai.LowerLimit, ai.HigherLimit, ai.Offset, ar.TriggerMode, ar.Threshold1, ar.HysteresisType, ao.OutputCaliberProperty.Value,
                ao.HigherLimit, ao.OutputLimitation, d.Hmi.DisplayContrast, d.ConfigurationAccessLevelProperty.Index, d.AutoAbortSimulation };
        }

        [Theory]
        [InlineData(typeof(ZENRETIX_ULCOS_900))]
        [InlineData(typeof(ZENRETIX_ULCOS_600I))]
        [InlineData(typeof(ZENRETIX_ULCOS_600V))]
        [InlineData(typeof(ZENRETIX_ULCOS_800))]
        public void ConfigurationOfEachFamilyRoundTripsThroughUlcFile(Type type)
        {
            string file = Path.GetTempFileName();
            using (var d1 = (ZENRETIX_ModbusBasedDevice)Activator.CreateInstance(type))
            using (var d2 = (ZENRETIX_ModbusBasedDevice)Activator.CreateInstance(type))
            {
                d1.Identity.ProductModel = d1.Identity.AvailableModels[1];
                var ai = d1.AnalogInputs[1];
                if (ai is ZENRETIX_ULCOS_900_AI)
                    ai.Type = Types.VOLTAGE;
                else if (ai is ZENRETIX_ULCOS_600_AI a6)
                    a6.InputCaliber = a6.AvailableInputCalibers[1];
                else if (ai is ZENRETIX_ULCOS_800_AI a8)
                {
                    a8.FrequencyRange = a8.AvailableFrequencyRanges[2];
                    a8.Function = Functions.SEGMENTS;
                }
                ai.LowerLimit = 10; ai.HigherLimit = 90; ai.Offset = 2;
                var ar = d1.Alarms[2];
                ar.TriggerMode = ZENRETIX_AlarmRelay.Triggers.OUTSIDE_BAND; ar.Threshold1 = 40;
                ar.HysteresisType = ZENRETIX_AlarmRelay.HysteresisTypes.LOW;
                var ao = d1.AnalogOutputs[1];
                ao.OutputCaliberProperty.Update(2); ao.HigherLimit = 9; ao.OutputLimitation = true;
                d1.Hmi.DisplayContrast = 25;
                d1.ConfigurationAccessLevelProperty.Update(1);
                d1.AutoAbortSimulation = true;
                Assert.NotEqual(Snapshot(d2), Snapshot(d1));
                d1.Export(file);
                d2.Import(file);
                Assert.Equal(Snapshot(d1), Snapshot(d2));
                // Printed and compared, the two configurations differ nowhere.
                using (var r1 = new NullFileReport())
                using (var r2 = new NullFileReport())
                using (var dst = new NullFileReport())
                {
                    d1.PrintConfiguration(r1);
                    d2.PrintConfiguration(r2);
                    ZENRETIX_ModbusBasedDevice.MergeConfigurations(dst, r1, r2);
                    var rows = dst.ReportTables.Single(t => t.Nickname == "config").Rows;
                    Assert.True(rows.Count > 20);
                    Assert.All(rows, r => Assert.Equal(Color.Empty, r.FindValueByNickname("value#1").BackColor));
                }
            }
            File.Delete(file);
        }

        [Fact]
        public void Ulcos800ReadsItsIdentityBlockAndRefusesWritesToProtectedBytes()
        {
            WithSimulator("800F1", sim =>
            {
                var stream = (ZENRETIX_ULCOS_100)ZENRETIX_ULCOS_100.DetectAll().Single();
                using (var d = new ZENRETIX_ULCOS_800 { Connection = stream })
                {
                    Guid online = d.GoOnline();
                    try
                    {
                        ZENRETIX_Identification id = d.Identity;
                        Assert.Equal(("AB0042", "800F1", 800, 2, 1, "2.15"),
                            (id.SerialNumber, id.ProductModel, id.ProductFamily, id.AlarmsCount, id.AnalogOutputsCount, id.FirmwareVersion));
                        using (var probe = new ProbeMapping(d))
                        {
                            // Identity, live values (but the command byte 164), the block after the
                            // alarms and the end of the map are refused before anything is sent.
                            foreach (int b in new[] { 47, 92, 145, 146, 163, 165, 193, 302, 345, 1140 })
                                Assert.Throws<ArgumentOutOfRangeException>(() => probe.WriteByte(b));
                            foreach (int b in new[] { 48, 50, 91, 164, 194, 301, 346, 1139 })
                                probe.WriteByte(b);
                            Assert.Equal(0, sim.Image[50]);
                        }
                    }
                    finally { d.GoOffline(online); }
                }
            });
        }

        [Theory]
        [InlineData("800F2", true)]
        [InlineData("920F2", false)]
        public void AutoDetectionBuildsTheUlcos800FoundBehindAnUlcos100Cable(string model, bool found)
        {
            WithSimulator(model, sim =>
            {
                var helper = new ZENRETIX_ULCOS_AutoDetect();
                var list = new List<InteractiveObject>();
                helper.AutoDetect1Helper(list, new List<Exception>());
                var cable = (ZENRETIX_ULCOS_100)list.Single();
                try
                {
                    helper.AutoDetect2Helper(typeof(ZENRETIX_ULCOS_100), list, null);
                    if (!found)
                    {
                        Assert.Same(cable, list.Single());
                        return;
                    }
                    var d = (ZENRETIX_ULCOS_800)list.Single();
                    Assert.Same(cable, d.Connection);
                    Assert.Equal(("AB0042", "800F2", 2), (d.SerialNumber, d.Identity.ProductModel, d.AnalogOutputsCount));
                    DeviceRegistry.Unregister(d);
                    d.Dispose();
                }
                finally
                {
                    DeviceRegistry.Unregister(cable);
                    cable.Dispose();
                }
            });
        }

        [Fact]
        public void EachUlcos900InputKeepsItsOwnPotentiometerSegments()
        {
            using (var d1 = new ZENRETIX_ULCOS_900())
            using (var d2 = new ZENRETIX_ULCOS_900())
            {
                var a1 = (ZENRETIX_ULCOS_900_AI)d1.AnalogInputs[1];
                var a2 = (ZENRETIX_ULCOS_900_AI)d2.AnalogInputs[1];
                a1.Type = Types.POTENTIOMETER;
                a2.Type = Types.POTENTIOMETER;
                Assert.Same(a1.ResistanceSegmentsProperty, a1.Caliber.Table);
                Assert.Same(a2.ResistanceSegmentsProperty, a2.Caliber.Table);
            }
        }
    }
}
