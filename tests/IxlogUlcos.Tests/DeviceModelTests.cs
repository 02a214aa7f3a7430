/*
 * Exercises the device model against a minimal Modbus device with one scalable input, one alarm
 * relay and one analog output. Its mapping reads six registers and writes one float and eight
 * coils. WithOnlineDevice puts a fake FTDI peer behind D2xx, seeds the peer's register image, goes
 * online through the detected USBLINE stream, runs the test body and goes offline again, so the
 * frame-level tests see exactly the requests the mapping sends. The other tests build devices
 * offline and check unit and caliber conversions, value scaling, XML export and import, and the
 * merged comparison report.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using DrareNo;
using DrareNo.SETLINE2;
using DrareNo.SETLINE2.Devices;
using FTD2XX_NET;
using Xunit;
using static DrareNo.SETLINE2.Devices.ZENRETIX_Input;

namespace IxlogUlcos.Tests
{
    public class DeviceModelTests
    {
        #region test device: one input, one alarm, one output
        /// <summary>
        /// The constructor sets the alarm and analog output counts to 1, matching MaxAlarms and
        /// MaxAnalogOutputs of TestDevice; the overridden handlers are empty, so they add no work
        /// when the model is written or those counts change.
        /// </summary>
        class TestIdentity : ZENRETIX_Identification
        {
            public TestIdentity(ZENRETIX_ModbusBasedDevice p) : base(p) { AlarmsCountProperty.Update(1); AnalogOutputsCountProperty.Update(1); }
            public override string[] AvailableModels => new[] { "T1" };
            public override int DefaultAnalogInputsCount => 1;
            protected override void ProductModelProperty_PropertyWritten(object s, EventArgs a) { }
            protected override void AnalogOutputsCountProperty_PropertyUpdated(object s, EventArgs a) { }
            protected override void DiscreteOutputsCountProperty_PropertyUpdated(object s, EventArgs a) { }
        }
        /// <summary>
        /// A current-only input with one fixed 4..20 mA caliber, offering linear and segment
        /// functions.
        /// </summary>
        class TestInput : ZENRETIX_ScalableInput
        {
            static readonly ZENRETIX_Caliber Cal = new ZENRETIX_Caliber("4..20 mA", 4, 20, 3.2m, 22, null);
            public TestInput(ZENRETIX_ModbusBasedDevice p) : base(p, 1) { }
            public override Types[] AvailableTypes => new[] { Types.CURRENT };
            public override Functions[] AvailableFunctions => new[] { Functions.LINEAR, Functions.SEGMENTS };
            public override Units[] AvailableDisplayUnits => null;
            public override UnitGroup[] AvailableUnitGroups => null;
            public override ZENRETIX_Caliber Caliber => Cal;
            public override int CaliberIndex => 0;
            public override int FormattedValueDivider { get => (int)FormattedValueDecimalsProperty.Value; }
        }
        class TestAlarm : ZENRETIX_AlarmRelay
        {
            public TestAlarm(ZENRETIX_ModbusBasedDevice p) : base(p, 1) { }
            public override HysteresisTypes[] AvailableHysteresisTypes => new[] { HysteresisTypes.HIGH, HysteresisTypes.LOW };
            public override Triggers[] AvailableTriggers => new[] { Triggers.BELOW_THRESHOLD, Triggers.WITHIN_BAND };
        }
        /// <summary>
        /// Offers a mA caliber and a V caliber, both with a caliber scale of 2, so the stored raw
        /// lower caliber is the same whichever of them is selected.
        /// </summary>
        class TestOutput : ZENRETIX_AnalogOutput
        {
            internal static readonly ZENRETIX_Caliber[] Cals = { new ZENRETIX_Caliber("mA", 4, 20, 0, 22, false), new ZENRETIX_Caliber("V", 0, 10, 0, 11, false) };
            public TestOutput(ZENRETIX_ModbusBasedDevice p) : base(p, 1) { }
            public override ZENRETIX_Caliber[] AvailableCalibers => Cals;
            protected override decimal[] OutputCaliberScales => new[] { 2m, 2m };
        }
        // Reads registers 10-15 into the alarm threshold, the input lower limit and the output
        // limitation; writes them back as FC16 and FC15.
        class TestMapping : ZENRETIX_ModbusMapping
        {
            readonly TestDevice d;
            public TestMapping(TestDevice d) : base(d) { this.d = d; }
            /// <summary>
            /// Six registers read at most four at a time means going online sends two reads: four
            /// registers from 10, then two from 14. A zero retry delay keeps the
            /// failing-transaction test quick.
            /// </summary>
            public override int MaxRegistersToReadAtOnce => 4;
            public override int DelayBeforeRetry => 0;
            public override int ReadEntireConfiguration(int step)
            {
                // Registers 10-15 come back as 12 bytes. Bytes 0-3 are register 10 (the threshold
                // float) and bytes 4-7 are register 12 (the lower limit float). Byte 8 is the high
                // byte of register 14, which is image byte 28 in TestPeer.
                byte[] r = ReadRegisters(10, 6);
                d.Alarms[1].AlarmThreshold1Property.RawUpdate(ModbusToolkit.BytesToFloat(r, 0));
                d.AnalogInputs[1].FormattedValueLowerLimitProperty.RawUpdate(ModbusToolkit.BytesToFloat(r, 4));
                d.AnalogOutputs[1].OutputLimitationProperty.Update(r[8] != 0);
                return 0;
            }
            public override void WriteEntireConfiguration()
            {
                WriteOneFloat((float)d.Alarms[1].AlarmThreshold1Property.RawValue, 10);
                // Coil address 28 * 8 = 224 is the first bit of image byte 28 in TestPeer, the
                // same byte that is read back as r[8]; eight coils carry that whole byte.
                WriteEightBits(d.AnalogOutputs[1].OutputLimitation ? (byte)1 : (byte)0, 28 * 8);
            }
            /// <summary>
            /// Reads registers 0-1; the exception test uses this as a single request whose failure
            /// must reach the caller.
            /// </summary>
            public override void ReadAllVariables() => ReadRegisters(0, 2);
            public override void ResetInputMinMax(int id) { }
            public override void Dispose() { }
        }
        class TestDevice : ZENRETIX_ModbusBasedDevice
        {
            public override string Manufacturer => "Test";
            public override string ProductDesignation => "T";
            public override int MaxAlarms => 1;
            public override int MaxAnalogInputs => 1;
            public override int MaxAnalogOutputs => 1;
            protected override ZENRETIX_Identification CreateIdentity() => new TestIdentity(this);
            protected override ZENRETIX_Input CreateAnalogInput(int id) => new TestInput(this);
            protected override ZENRETIX_AlarmRelay CreateAlarm(int id) => new TestAlarm(this);
            protected override ZENRETIX_AnalogOutput CreateAnalogOutput(int id) => new TestOutput(this);
            protected override ZENRETIX_Mapping CreateMapping() => new TestMapping(this);
        }
        // A Modbus RTU slave behind the FTDI stand-in, over a 64-register image.
        class TestPeer : ID2xxPeer
        {
            public string Description => "USBLINE cable";
            public string SerialNumber => "T1";
            public uint BaudRate { set { } }
            public bool Dtr { set { } }
            /// <summary>
            /// Each frame the peer receives, as spaced hex, so tests can compare exact bytes
            /// including the CRC.
            /// </summary>
            public readonly List<string> Received = new List<string>();
            /// <summary>
            /// Register r lives at bytes 2r and 2r+1, high byte first, which is the order a Modbus
            /// read reply carries them in.
            /// </summary>
            public readonly byte[] Image = new byte[128];
            /// <summary>
            /// When nonzero, every request gets an exception reply carrying this code instead of
            /// being carried out.
            /// </summary>
            public byte ExceptionCode;
            /// <summary>
            /// When set, requests are recorded but no reply is queued, so the caller's read finds
            /// nothing and times out.
            /// </summary>
            public bool Silent;
            /// <summary>
            /// The reply queued by the last Write; Read hands it out once and then clears it.
            /// </summary>
            byte[] pending;
            public void Write(byte[] a)
            {
                Received.Add(BitConverter.ToString(a).Replace('-', ' '));
                if (Silent) return;
                // Bytes 2-3 and 4-5 of each request are the start address and the count: registers
                // for FC3 and FC16, coils for FC15.
                int at = (a[2] << 8) | a[3], n = (a[4] << 8) | a[5];
                // Function, address and count form the echo that a Modbus write reply carries;
                // this stays the reply unless a branch below replaces it.
                byte[] pdu = a.Skip(1).Take(5).ToArray();
                // FC3 replies with a byte count of 2n followed by the image bytes. FC16 copies the
                // 2n data bytes that follow the byte count at offset 6 into the image. Any other
                // function stores its first data byte at image byte at / 8.
                if (ExceptionCode != 0)
                    pdu = new byte[] { (byte)(a[1] | 0x80), ExceptionCode };
                else if (a[1] == 3)
                    pdu = new byte[] { 3, (byte)(2 * n) }.Concat(Image.Skip(2 * at).Take(2 * n)).ToArray();
                else if (a[1] == 0x10)
                    Array.Copy(a, 7, Image, 2 * at, 2 * n);
                else
                    Image[at / 8] = a[7];
                // Builds the reply frame for the request's slave address from the PDU; Read
                // returns it on the next poll.
                pending = ModbusToolkit.SerialAdu(a[0], pdu);
            }
            public byte[] Read() { byte[] p = pending; pending = null; return p; }
        }
        #endregion

        /// <summary>
        /// Runs a test body against a device that is online through the fake peer. The peer is
        /// attached before detection so DetectAll finds the one stream that Single requires. It is
        /// detached in finally so that a failed assertion leaves no peer behind for the next test.
        /// GoOffline takes the token that GoOnline returned.
        /// </summary>
        static void WithOnlineDevice(Action<TestDevice, TestPeer> test)
        {
            var peer = new TestPeer();
            D2xx.Attach(peer);
            try
            {
                var stream = (ZENRETIX_USBLINE)ZENRETIX_USBLINE.DetectAll().Single();
                // A short timeout keeps the silent-peer case fast.
                stream.ReadTimeout = 50;
                // Seeded before GoOnline because going online reads the configuration: 12.5 into
                // register 10 (byte 20), -3 into register 12 (byte 24) and 1 into byte 28 for the
                // output limitation flag.
                ModbusToolkit.FloatToBytes(12.5f, peer.Image, 20);
                ModbusToolkit.FloatToBytes(-3f, peer.Image, 24);
                peer.Image[28] = 1;
                var dev = new TestDevice { Connection = stream };
                Guid online = dev.GoOnline();
                test(dev, peer);
                dev.GoOffline(online);
                // Going offline must also take the stream offline.
                Assert.False(stream.Online);
            }
            finally
            {
                D2xx.Detach(peer);
            }
        }

        [Fact]
        public void UnitCaliberAndScaleConversionsGiveTheValuesTheirCommentsState()
        {
            Assert.Equal(212m, ZENRETIX_Convert.Convert(100m, Units.C, Units.F));
            Assert.Equal(100m, ZENRETIX_Convert.Convert(212m, Units.F, Units.C));
            // -10 C and 110 C map to 14 F and 230 F, by the same rule that maps 0 to 32 and 100 to
            // 212.
            var f = ZENRETIX_Convert.Convert(new ZENRETIX_Caliber("0..100 C", 0, 100, -10, 110, null), Units.C, Units.F);
            Assert.Equal(new[] { 32m, 212m, 14m, 230m }, new[] { f.SuggestedMinimum, f.SuggestedMaximum, f.AbsoluteMinimum, f.AbsoluteMaximum });
            var ma = new ZENRETIX_Caliber("0..20 mA", 0, 20, 0, 22, null);
            Assert.Equal("mA", ma.Unit);
            // 22 equals the absolute maximum and is accepted; 22.1 is above it and is not.
            Assert.True(ma.IsAcceptable(22) && !ma.IsAcceptable(22.1m) && !ma.IsSpecial);
            var p = new ZENRETIX_Caliber("x", "V", 0, 10, 5);
            // A margin of 5 on a 0..10 span widens the absolute range by 0.5 on each side, 5
            // percent of the span.
            Assert.Equal(new[] { -0.5m, 10.5m }, new[] { p.AbsoluteMinimum, p.AbsoluteMaximum });
            Assert.Equal("0/10 bar", new ZENRETIX_Caliber("bar", 0, 10).Name);

            Assert.Equal(12340m, ZENRETIX_Mapping.InflateValue(1234, 1, 2));
            decimal v = 1.5m; byte unity, decimals;
            // 1.5 comes back as 1500 with three decimals and unity 0.
            ZENRETIX_Mapping.DeflateValue(-32768, 32767, 3, 2, ref v, out unity, out decimals);
            Assert.Equal((1500m, 0, 3), (v, unity, decimals));
            v = 100000m;
            // 100000 is above 32767 even with no decimals, so unity takes part; the test checks
            // only that inflating the result gives exactly 100000 back.
            ZENRETIX_Mapping.DeflateValue(-32768, 32767, 3, 2, ref v, out unity, out decimals);
            Assert.Equal(100000m, ZENRETIX_Mapping.InflateValue(v, unity, decimals));

            using (var d = new TestDevice())
            {
                // With a fixed scale of 10, 2.5 is kept raw as 25.
                var s = new ScalableValue(d, "s", false, 0) { FixedScale = 10 };
                s.Update(2.5m);
                Assert.Equal(25m, s.RawValue);
                var ai = d.AnalogInputs[1];
                ((TestInput)ai).FormattedValueDecimalsProperty.Update(2);
                ai.FormattedValueLowerLimitProperty.DecimalsSensitive = true;
                // With two decimals and DecimalsSensitive set, 12.34 is stored raw as 1234.
                ai.LowerLimit = 12.34m;
                Assert.Equal(1234m, ai.FormattedValueLowerLimitProperty.RawValue);
                ((TestInput)ai).FormattedValueDecimalsProperty.Update(1);
                var lc = d.AnalogOutputs[1].OutputLowerCaliberProperty;
                lc.DecimalsSensitive = true;
                lc.Update(3);
                // 3 × caliber scale 2 × 10 for the one decimal set just above gives 60.
                Assert.Equal(60m, lc.RawValue);
                // The poll that echoes the value held before a write is skipped once.
                var sim = ai.SimulatedValueProperty;
                sim.RawUpdate(1m); sim.RawWrite(5m); sim.RawUpdate(1m);
                Assert.Equal(5m, sim.RawValue);
                // A second poll with the same value is taken, so the skip lasts for one poll only.
                sim.RawUpdate(1m);
                Assert.Equal(1m, sim.RawValue);
            }
        }

        [Fact]
        public void MappingSendsExactRtuFramesAndAppliesTheReplies()
        {
            WithOnlineDevice((dev, peer) =>
            {
                // Going online uploads: 6 registers split at 4 per request.
                Assert.Equal(new[] { "FF 03 00 0A 00 04 71 D5", "FF 03 00 0E 00 02 B0 16" }, peer.Received);
                // The seeded 12.5 and -3 reach the model: the threshold through its property, the
                // lower limit as the raw float.
                Assert.Equal(12.5m, dev.Alarms[1].Threshold1);
                Assert.Equal(-3m, dev.AnalogInputs[1].FormattedValueLowerLimitProperty.RawValue);
                Assert.True(dev.AnalogOutputs[1].OutputLimitation);
                peer.Received.Clear();
                // Setting the threshold sends nothing by itself; the two frames below come only
                // from the explicit WriteEntireConfiguration call.
                dev.Alarms[1].Threshold1 = 20;
                dev.Mapping.WriteEntireConfiguration();
                // FC16 writes two registers at 10 with four data bytes holding the float 20. FC15
                // writes 8 coils at 0x00E0 (224) with one data byte of 01, because the output
                // limitation read while going online is still set.
                Assert.Equal(new[] { "FF 10 00 0A 00 02 04 41 A0 00 00 50 25", "FF 0F 00 E0 00 08 01 01 30 4B" }, peer.Received);
            });
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ExceptionReplyAndTimeOutReachTheCallerAfterTheRetries(bool silent)
        {
            WithOnlineDevice((dev, peer) =>
            {
                peer.Received.Clear();
                // Silent makes the peer ignore requests, which produces a timeout; otherwise
                // exception code 2 turns every reply into an exception reply.
                peer.Silent = silent;
                peer.ExceptionCode = 2;
                var e = Assert.ThrowsAny<ModbusToolkit.ModbusException>(() => dev.Mapping.ReadAllVariables());
                // A timeout surfaces as ModbusTransactionException and an exception reply as
                // ModbusReplyException; both derive from ModbusException.
                Assert.Equal(silent ? typeof(ModbusToolkit.ModbusTransactionException) : typeof(ModbusToolkit.ModbusReplyException), e.GetType());
                // The request went out three times, so both kinds of failure are retried before
                // they reach the caller.
                Assert.Equal(3, peer.Received.Count);
            });
        }

        [Fact]
        public void InputOutputAndAlarmConfigurationRoundTripThroughXml()
        {
            // Collects every exported input, alarm and output setting, so two devices compare
            // equal only when all of them match.
            Func<TestDevice, object[]> snapshot = d =>
            {
                var ai = (TestInput)d.AnalogInputs[1]; var ar = d.Alarms[1]; var ao = d.AnalogOutputs[1];
                return new object[] { ai.LowerCaliber, ai.HigherCaliber, ai.Function, ai.FormattedValueDivider, ai.LowerLimit, ai.HigherLimit,
                    ai.Offset, ai.CutOffEnabled, ai.CutOff, ai.ProcessInputSegmentsProperty.Size, ai.ProcessInputSegmentsProperty.GetX(1), ai.ProcessInputSegmentsProperty.GetY(1),
                    ar.TriggerMode, ar.Threshold1, ar.Threshold2, ar.AlarmMemorizing, ar.RelayMemorizing, ar.OnDelay, ar.HysteresisType, ar.HysteresisAmplitude,
                    ao.Caliber, ao.LowerInput, ao.HigherInput, ao.OutputLimitation, ao.LowerLimit, ao.HigherLimit, ao.MemorizeLastValue, ao.FallbackValue };
            };
            string file = Path.GetTempFileName();
            using (var d1 = new TestDevice())
            using (var d2 = new TestDevice())
            {
                var ai = (TestInput)d1.AnalogInputs[1]; var ar = d1.Alarms[1]; var ao = d1.AnalogOutputs[1];
                ai.Function = Functions.SEGMENTS;
                ai.FormattedValueDecimalsProperty.Update(1);
                ai.LowerCaliber = 4; ai.HigherCaliber = 20;
                ai.ProcessInputSegmentsProperty.Update(new[] { 4m, 12m, 20m }, new[] { 2m, 50m, 80m });
                ai.Offset = 1.5m; ai.CutOffEnabled = true; ai.CutOff = 3;
                ar.TriggerMode = ZENRETIX_AlarmRelay.Triggers.WITHIN_BAND; ar.Threshold1 = 10; ar.Threshold2 = 30;
                ar.AlarmMemorizing = true; ar.RelayMemorizing = true; ar.OnDelay = 5;
                ar.HysteresisType = ZENRETIX_AlarmRelay.HysteresisTypes.LOW; ar.HysteresisAmplitude = 2;
                ao.Caliber = TestOutput.Cals[1]; ao.LowerInput = 5; ao.HigherInput = 60; ao.OutputLimitation = true;
                ao.LowerLimit = 1; ao.HigherLimit = 9; ao.MemorizeLastValue = true; ao.FallbackValue = 7;
                // Guards against a round trip that would pass only because both devices still hold
                // their defaults.
                Assert.NotEqual(snapshot(d2), snapshot(d1));
                d1.Export(file);
                d2.Import(file);
                Assert.Equal(snapshot(d1), snapshot(d2));
            }
            File.Delete(file);
        }

        [Fact]
        public void ComparisonReportMarksTheDifferingValues()
        {
            using (var d1 = new TestDevice())
            using (var d2 = new TestDevice())
            using (var r1 = new NullFileReport())
            using (var r2 = new NullFileReport())
            using (var dst = new NullFileReport())
            {
                // The only difference between the two devices, so exactly one merged row must be
                // marked.
                d2.Alarms[1].HysteresisAmplitude = 4;
                d1.PrintConfiguration(r1);
                d2.PrintConfiguration(r2);
                ZENRETIX_ModbusBasedDevice.MergeConfigurations(dst, r1, r2);
                var rows = dst.ReportTables.Single(t => t.Nickname == "config").Rows;
                // The merged table keeps one row per configuration row.
                Assert.Equal(r1.ReportTables.First().Rows.Count, rows.Count);
                var marked = rows.Where(r => r.FindValueByNickname("value#1").BackColor == Color.Yellow).ToList();
                // Column value#1 holds d1's value and value#2 holds d2's: the default 0 against 4.
                Assert.Equal(new[] { "0", "4" }, new[] { marked.Single().GetValue("value#1"), marked.Single().GetValue("value#2") });
            }
        }

        [Fact]
        public void CustomUnitWithQuoteAndAmpersandComesBackFromTheConfigurationFile()
        {
            string file = Path.GetTempFileName();
            using (var d1 = new TestDevice())
            using (var d2 = new TestDevice())
            {
                ((TestInput)d1.AnalogInputs[1]).FormattedValueCustomUnit = "m\u00b3 \"A&B\"";
                d1.Export(file);
                d2.Import(file);
                // The superscript, the quotes and the ampersand must all survive the XML export
                // and import unchanged.
                Assert.Equal("m\u00b3 \"A&B\"", ((TestInput)d2.AnalogInputs[1]).FormattedValueCustomUnit);
            }
            File.Delete(file);
        }
    }
}
