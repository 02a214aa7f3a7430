/*
 * Keeps a device object and its Modbus register map in step. Each configurable property written by
 * the program is sent to the device at once by its own handler, while bulk methods read or write
 * whole configuration blocks and poll the live values. The constructor attaches every handler, and
 * Dispose must detach the same set. ReadEntireConfiguration is driven one step at a time by its
 * caller, with identity first, and WriteEntireConfiguration pushes the product, alarm, input and
 * output blocks in that order. Single writes and bulk blocks share the same addresses, so a layout
 * change has to be made in both places.
 */
using System;
using System.Linq;
using System.Text;
using DrareNo.SETLINE2;
using TRANSLATIONS;

namespace DrareNo.SETLINE2.Devices
{
	/// <summary>
	/// Two address forms appear. WriteOneFloat, ReadRegisters and WriteRegisters take a register
	/// number. Every WriteEightBits call passes the device byte position (twice the register number
	/// plus the byte offset) times 8. For example, alarm 1's block starts at register 129, which is
	/// byte 258, and its first byte is written at 2064 = 258 * 8. Its first threshold float sits 10
	/// bytes in, at register 134, which is the number its handler passes.
	/// </summary>
	public class ZENRETIX_ULCOS_800_Mapping:ZENRETIX_ModbusMapping
	{
		/// <summary>
		/// This is the same object given to the base constructor, kept with its concrete type so
		/// handlers can reach its AnalogInput, Alarms, AnalogOutputs and Hmi parts.
		/// </summary>
		private readonly ZENRETIX_ULCOS_800 device;

		/// <summary>
		/// Alarms 1 and 2 and outputs 1 and 2 are subscribed whatever counts the identity later
		/// reports. Each handler reads the property's current value back rather than using the
		/// event arguments.
		/// </summary>
		public ZENRETIX_ULCOS_800_Mapping(ZENRETIX_ULCOS_800 dev):base(dev)
		{
			device = dev;
			
			//PROPRIETES NEW

            this.device.AutoAbortSimulationProperty.PropertyWritten += new EventHandler(this.AutoAbortSimulationProperty_PropertyWritten);
            this.device.ConfigurationAccessLevelProperty.PropertyWritten += new EventHandler(this.ConfigurationAccessLevelProperty_PropertyWritten);
			
            this.device.AnalogInput.SimulatedValueProperty.PropertyWritten += new EventHandler(this.SimulatedValueProperty_PropertyWritten);
            this.device.AnalogInput.SimulationEnabledProperty.PropertyWritten += new EventHandler(this.SimulationEnabledProperty_PropertyWritten);
			
			this.device.AnalogInput.FormattedValueLowerLimitProperty.PropertyWritten += new EventHandler(this.FormattedValueLowerLimitProperty_PropertyWritten);
            this.device.AnalogInput.FormattedValueHigherLimitProperty.PropertyWritten += new EventHandler(this.FormattedValueHigherLimitProperty_PropertyWritten);
            this.device.AnalogInput.CutOffEnabledProperty.PropertyWritten += new EventHandler(this.CutOffEnabledProperty_PropertyWritten);
            // The cut-off value property is wired to the handler named
            // FormattedValueCutOffProperty_PropertyWritten, and Dispose removes the same pairing.
            this.device.AnalogInput.CutOffValueProperty.PropertyWritten += new EventHandler(this.FormattedValueCutOffProperty_PropertyWritten);
            this.device.AnalogInput.FormattedValueOffsetProperty.PropertyWritten += new EventHandler(this.FormattedValueOffsetProperty_PropertyWritten);
            this.device.AnalogInput.FormattedValueFilterProperty.PropertyWritten += new EventHandler(this.FormattedValueFilterProperty_PropertyWritten);
			
			this.device.AnalogInput.MeasuredValueTypeProperty.PropertyWritten += new EventHandler(this.MeasuredValueTypeProperty_PropertyWritten);
            this.device.AnalogInput.FormattedValueDecimalsProperty.PropertyWritten += new EventHandler(this.FormattedValueDecimalsProperty_PropertyWritten);
            this.device.AnalogInput.FormattedValueFunctionProperty.PropertyWritten += new EventHandler(this.FormattedValueFunctionProperty_PropertyWritten);
            this.device.AnalogInput.FormattedValueResolutionProperty.PropertyWritten += new EventHandler(this.FormattedValueResolutionProperty_PropertyWritten);
            // The process input segments property is wired to
            // LinearizationPointsProperty_PropertyWritten; keep this pairing identical in Dispose.
            this.device.AnalogInput.ProcessInputSegmentsProperty.PropertyWritten += new EventHandler(this.LinearizationPointsProperty_PropertyWritten);
            this.device.AnalogInput.FrequencyRangeProperty.PropertyWritten += new EventHandler(this.FrequencyRangeProperty_PropertyWritten);
			
			// Alarms and AnalogOutputs are indexed from 1 throughout this class.
			this.device.Alarms[1].RelayMemorizingProperty.PropertyWritten += new EventHandler(this.AL1_RelayMemorizingProperty_PropertyWritten);
            this.device.Alarms[1].AlarmMemorizingProperty.PropertyWritten += new EventHandler(this.AL1_AlarmMemorizingProperty_PropertyWritten);
            this.device.Alarms[1].LedLogicProperty.PropertyWritten += new EventHandler(this.AL1_LedLogicProperty_PropertyWritten);
            this.device.Alarms[1].RelayLogicProperty.PropertyWritten += new EventHandler(this.AL1_RelayLogicProperty_PropertyWritten);
			this.device.Alarms[1].TriggerModeProperty.PropertyWritten += new EventHandler(this.AL1_TriggerModeProperty_PropertyWritten);
            this.device.Alarms[1].MemorizedAlarmStateProperty.PropertyWritten += new EventHandler(this.AL1_MemorizedAlarmStateProperty_PropertyWritten);
            this.device.Alarms[1].AlarmThreshold1Property.PropertyWritten += new EventHandler(this.AL1_AlarmThreshold1Property_PropertyWritten);
            this.device.Alarms[1].AlarmThreshold2Property.PropertyWritten += new EventHandler(this.AL1_AlarmThreshold2Property_PropertyWritten);
            this.device.Alarms[1].OnDelayProperty.PropertyWritten += new EventHandler(this.AL1_OnDelayProperty_PropertyWritten);
            this.device.Alarms[1].OffDelayProperty.PropertyWritten += new EventHandler(this.AL1_OffDelayProperty_PropertyWritten);
			this.device.Alarms[1].HysteresisTypeProperty.PropertyWritten += new EventHandler(this.AL1_HysteresisTypeProperty_PropertyWritten);
            this.device.Alarms[1].HysteresisAmplitudeProperty.PropertyWritten += new EventHandler(this.AL1_HysteresisAmplitudeProperty_PropertyWritten);
			
			this.device.Alarms[2].RelayMemorizingProperty.PropertyWritten += new EventHandler(this.AL2_RelayMemorizingProperty_PropertyWritten);
            this.device.Alarms[2].AlarmMemorizingProperty.PropertyWritten += new EventHandler(this.AL2_AlarmMemorizingProperty_PropertyWritten);
            this.device.Alarms[2].LedLogicProperty.PropertyWritten += new EventHandler(this.AL2_LedLogicProperty_PropertyWritten);
            this.device.Alarms[2].RelayLogicProperty.PropertyWritten += new EventHandler(this.AL2_RelayLogicProperty_PropertyWritten);
			this.device.Alarms[2].TriggerModeProperty.PropertyWritten += new EventHandler(this.AL2_TriggerModeProperty_PropertyWritten);
            this.device.Alarms[2].MemorizedAlarmStateProperty.PropertyWritten += new EventHandler(this.AL2_MemorizedAlarmStateProperty_PropertyWritten);
            this.device.Alarms[2].AlarmThreshold1Property.PropertyWritten += new EventHandler(this.AL2_AlarmThreshold1Property_PropertyWritten);
            this.device.Alarms[2].AlarmThreshold2Property.PropertyWritten += new EventHandler(this.AL2_AlarmThreshold2Property_PropertyWritten);
            this.device.Alarms[2].OnDelayProperty.PropertyWritten += new EventHandler(this.AL2_OnDelayProperty_PropertyWritten);
            this.device.Alarms[2].OffDelayProperty.PropertyWritten += new EventHandler(this.AL2_OffDelayProperty_PropertyWritten);
			this.device.Alarms[2].HysteresisTypeProperty.PropertyWritten += new EventHandler(this.AL2_HysteresisTypeProperty_PropertyWritten);
            this.device.Alarms[2].HysteresisAmplitudeProperty.PropertyWritten += new EventHandler(this.AL2_HysteresisAmplitudeProperty_PropertyWritten);
			
			this.device.AnalogOutputs[1].OutputCaliberProperty.PropertyWritten += new EventHandler(this.AO1_OutputCaliberProperty_PropertyWritten);
            this.device.AnalogOutputs[1].OutputLowerCaliberProperty.PropertyWritten += new EventHandler(this.AO1_OutputLowerCaliberProperty_PropertyWritten);
            this.device.AnalogOutputs[1].OutputHigherCaliberProperty.PropertyWritten += new EventHandler(this.AO1_OutputHigherCaliberProperty_PropertyWritten);
            this.device.AnalogOutputs[1].LowerInputProperty.PropertyWritten += new EventHandler(this.AO1_LowerInputProperty_PropertyWritten);
            this.device.AnalogOutputs[1].HigherInputProperty.PropertyWritten += new EventHandler(this.AO1_HigherInputProperty_PropertyWritten);
            this.device.AnalogOutputs[1].OutputLimitationProperty.PropertyWritten += new EventHandler(this.AO1_OutputLimitationProperty_PropertyWritten);
            this.device.AnalogOutputs[1].LowerOutputLimitProperty.PropertyWritten += new EventHandler(this.AO1_LowerOutputLimitProperty_PropertyWritten);
            this.device.AnalogOutputs[1].HigherOutputLimitProperty.PropertyWritten += new EventHandler(this.AO1_HigherOutputLimitProperty_PropertyWritten);
			
			this.device.AnalogOutputs[2].OutputCaliberProperty.PropertyWritten += new EventHandler(this.AO2_OutputCaliberProperty_PropertyWritten);
            this.device.AnalogOutputs[2].OutputLowerCaliberProperty.PropertyWritten += new EventHandler(this.AO2_OutputLowerCaliberProperty_PropertyWritten);
            this.device.AnalogOutputs[2].OutputHigherCaliberProperty.PropertyWritten += new EventHandler(this.AO2_OutputHigherCaliberProperty_PropertyWritten);
            this.device.AnalogOutputs[2].LowerInputProperty.PropertyWritten += new EventHandler(this.AO2_LowerInputProperty_PropertyWritten);
            this.device.AnalogOutputs[2].HigherInputProperty.PropertyWritten += new EventHandler(this.AO2_HigherInputProperty_PropertyWritten);
            this.device.AnalogOutputs[2].OutputLimitationProperty.PropertyWritten += new EventHandler(this.AO2_OutputLimitationProperty_PropertyWritten);
            this.device.AnalogOutputs[2].LowerOutputLimitProperty.PropertyWritten += new EventHandler(this.AO2_LowerOutputLimitProperty_PropertyWritten);
            this.device.AnalogOutputs[2].HigherOutputLimitProperty.PropertyWritten += new EventHandler(this.AO2_HigherOutputLimitProperty_PropertyWritten);
			
			// HMI settings live in the product block, at bytes 50 and 51 (write addresses 400 and
			// 408).
			this.device.Hmi.AutoQuitMenusProperty.PropertyWritten += new EventHandler(this.AutoQuitMenusProperty_PropertyWritten);
            this.device.Hmi.DisplayContrastProperty.PropertyWritten += new EventHandler(this.DisplayContrastProperty_PropertyWritten);
			
		}
		
		/// <summary>
		/// Removes each handler added in the constructor. Using -= with a new delegate works
		/// because delegates with the same target and method compare equal. A subscription without
		/// a matching line here leaves the device holding this mapping and still triggering writes
		/// after disposal.
		/// </summary>
		public override void Dispose()
		{
			
			//PROPRIETES NEW

            this.device.AutoAbortSimulationProperty.PropertyWritten -= new EventHandler(this.AutoAbortSimulationProperty_PropertyWritten);
            this.device.ConfigurationAccessLevelProperty.PropertyWritten -= new EventHandler(this.ConfigurationAccessLevelProperty_PropertyWritten);
			
            this.device.AnalogInput.SimulatedValueProperty.PropertyWritten -= new EventHandler(this.SimulatedValueProperty_PropertyWritten);
            this.device.AnalogInput.SimulationEnabledProperty.PropertyWritten -= new EventHandler(this.SimulationEnabledProperty_PropertyWritten);
			
			this.device.AnalogInput.FormattedValueLowerLimitProperty.PropertyWritten -= new EventHandler(this.FormattedValueLowerLimitProperty_PropertyWritten);
            this.device.AnalogInput.FormattedValueHigherLimitProperty.PropertyWritten -= new EventHandler(this.FormattedValueHigherLimitProperty_PropertyWritten);
            this.device.AnalogInput.CutOffEnabledProperty.PropertyWritten -= new EventHandler(this.CutOffEnabledProperty_PropertyWritten);
            this.device.AnalogInput.CutOffValueProperty.PropertyWritten -= new EventHandler(this.FormattedValueCutOffProperty_PropertyWritten);
            this.device.AnalogInput.FormattedValueOffsetProperty.PropertyWritten -= new EventHandler(this.FormattedValueOffsetProperty_PropertyWritten);
            this.device.AnalogInput.FormattedValueFilterProperty.PropertyWritten -= new EventHandler(this.FormattedValueFilterProperty_PropertyWritten);
			
			this.device.AnalogInput.MeasuredValueTypeProperty.PropertyWritten -= new EventHandler(this.MeasuredValueTypeProperty_PropertyWritten);
            this.device.AnalogInput.FormattedValueDecimalsProperty.PropertyWritten -= new EventHandler(this.FormattedValueDecimalsProperty_PropertyWritten);
            this.device.AnalogInput.FormattedValueFunctionProperty.PropertyWritten -= new EventHandler(this.FormattedValueFunctionProperty_PropertyWritten);
            this.device.AnalogInput.FormattedValueResolutionProperty.PropertyWritten -= new EventHandler(this.FormattedValueResolutionProperty_PropertyWritten);
            this.device.AnalogInput.ProcessInputSegmentsProperty.PropertyWritten -= new EventHandler(this.LinearizationPointsProperty_PropertyWritten);
            this.device.AnalogInput.FrequencyRangeProperty.PropertyWritten -= new EventHandler(this.FrequencyRangeProperty_PropertyWritten);
			
			this.device.Alarms[1].RelayMemorizingProperty.PropertyWritten -= new EventHandler(this.AL1_RelayMemorizingProperty_PropertyWritten);
            this.device.Alarms[1].AlarmMemorizingProperty.PropertyWritten -= new EventHandler(this.AL1_AlarmMemorizingProperty_PropertyWritten);
            this.device.Alarms[1].LedLogicProperty.PropertyWritten -= new EventHandler(this.AL1_LedLogicProperty_PropertyWritten);
            this.device.Alarms[1].RelayLogicProperty.PropertyWritten -= new EventHandler(this.AL1_RelayLogicProperty_PropertyWritten);
			this.device.Alarms[1].TriggerModeProperty.PropertyWritten -= new EventHandler(this.AL1_TriggerModeProperty_PropertyWritten);
            this.device.Alarms[1].MemorizedAlarmStateProperty.PropertyWritten -= new EventHandler(this.AL1_MemorizedAlarmStateProperty_PropertyWritten);
            this.device.Alarms[1].AlarmThreshold1Property.PropertyWritten -= new EventHandler(this.AL1_AlarmThreshold1Property_PropertyWritten);
            this.device.Alarms[1].AlarmThreshold2Property.PropertyWritten -= new EventHandler(this.AL1_AlarmThreshold2Property_PropertyWritten);
            this.device.Alarms[1].OnDelayProperty.PropertyWritten -= new EventHandler(this.AL1_OnDelayProperty_PropertyWritten);
            this.device.Alarms[1].OffDelayProperty.PropertyWritten -= new EventHandler(this.AL1_OffDelayProperty_PropertyWritten);
			this.device.Alarms[1].HysteresisTypeProperty.PropertyWritten -= new EventHandler(this.AL1_HysteresisTypeProperty_PropertyWritten);
            this.device.Alarms[1].HysteresisAmplitudeProperty.PropertyWritten -= new EventHandler(this.AL1_HysteresisAmplitudeProperty_PropertyWritten);
			
			this.device.Alarms[2].RelayMemorizingProperty.PropertyWritten -= new EventHandler(this.AL2_RelayMemorizingProperty_PropertyWritten);
            this.device.Alarms[2].AlarmMemorizingProperty.PropertyWritten -= new EventHandler(this.AL2_AlarmMemorizingProperty_PropertyWritten);
            this.device.Alarms[2].LedLogicProperty.PropertyWritten -= new EventHandler(this.AL2_LedLogicProperty_PropertyWritten);
            this.device.Alarms[2].RelayLogicProperty.PropertyWritten -= new EventHandler(this.AL2_RelayLogicProperty_PropertyWritten);
			this.device.Alarms[2].TriggerModeProperty.PropertyWritten -= new EventHandler(this.AL2_TriggerModeProperty_PropertyWritten);
            this.device.Alarms[2].MemorizedAlarmStateProperty.PropertyWritten -= new EventHandler(this.AL2_MemorizedAlarmStateProperty_PropertyWritten);
            this.device.Alarms[2].AlarmThreshold1Property.PropertyWritten -= new EventHandler(this.AL2_AlarmThreshold1Property_PropertyWritten);
            this.device.Alarms[2].AlarmThreshold2Property.PropertyWritten -= new EventHandler(this.AL2_AlarmThreshold2Property_PropertyWritten);
            this.device.Alarms[2].OnDelayProperty.PropertyWritten -= new EventHandler(this.AL2_OnDelayProperty_PropertyWritten);
            this.device.Alarms[2].OffDelayProperty.PropertyWritten -= new EventHandler(this.AL2_OffDelayProperty_PropertyWritten);
			this.device.Alarms[2].HysteresisTypeProperty.PropertyWritten -= new EventHandler(this.AL2_HysteresisTypeProperty_PropertyWritten);
            this.device.Alarms[2].HysteresisAmplitudeProperty.PropertyWritten -= new EventHandler(this.AL2_HysteresisAmplitudeProperty_PropertyWritten);
			
			this.device.AnalogOutputs[1].OutputCaliberProperty.PropertyWritten -= new EventHandler(this.AO1_OutputCaliberProperty_PropertyWritten);
            this.device.AnalogOutputs[1].OutputLowerCaliberProperty.PropertyWritten -= new EventHandler(this.AO1_OutputLowerCaliberProperty_PropertyWritten);
            this.device.AnalogOutputs[1].OutputHigherCaliberProperty.PropertyWritten -= new EventHandler(this.AO1_OutputHigherCaliberProperty_PropertyWritten);
            this.device.AnalogOutputs[1].LowerInputProperty.PropertyWritten -= new EventHandler(this.AO1_LowerInputProperty_PropertyWritten);
            this.device.AnalogOutputs[1].HigherInputProperty.PropertyWritten -= new EventHandler(this.AO1_HigherInputProperty_PropertyWritten);
            this.device.AnalogOutputs[1].OutputLimitationProperty.PropertyWritten -= new EventHandler(this.AO1_OutputLimitationProperty_PropertyWritten);
            this.device.AnalogOutputs[1].LowerOutputLimitProperty.PropertyWritten -= new EventHandler(this.AO1_LowerOutputLimitProperty_PropertyWritten);
            this.device.AnalogOutputs[1].HigherOutputLimitProperty.PropertyWritten -= new EventHandler(this.AO1_HigherOutputLimitProperty_PropertyWritten);
			
			this.device.AnalogOutputs[2].OutputCaliberProperty.PropertyWritten -= new EventHandler(this.AO2_OutputCaliberProperty_PropertyWritten);
            this.device.AnalogOutputs[2].OutputLowerCaliberProperty.PropertyWritten -= new EventHandler(this.AO2_OutputLowerCaliberProperty_PropertyWritten);
            this.device.AnalogOutputs[2].OutputHigherCaliberProperty.PropertyWritten -= new EventHandler(this.AO2_OutputHigherCaliberProperty_PropertyWritten);
            this.device.AnalogOutputs[2].LowerInputProperty.PropertyWritten -= new EventHandler(this.AO2_LowerInputProperty_PropertyWritten);
            this.device.AnalogOutputs[2].HigherInputProperty.PropertyWritten -= new EventHandler(this.AO2_HigherInputProperty_PropertyWritten);
            this.device.AnalogOutputs[2].OutputLimitationProperty.PropertyWritten -= new EventHandler(this.AO2_OutputLimitationProperty_PropertyWritten);
            this.device.AnalogOutputs[2].LowerOutputLimitProperty.PropertyWritten -= new EventHandler(this.AO2_LowerOutputLimitProperty_PropertyWritten);
            this.device.AnalogOutputs[2].HigherOutputLimitProperty.PropertyWritten -= new EventHandler(this.AO2_HigherOutputLimitProperty_PropertyWritten);
			
			this.device.Hmi.AutoQuitMenusProperty.PropertyWritten -= new EventHandler(this.AutoQuitMenusProperty_PropertyWritten);
            this.device.Hmi.DisplayContrastProperty.PropertyWritten -= new EventHandler(this.DisplayContrastProperty_PropertyWritten);
			
		}
		
		private void LinearizationPointsProperty_PropertyWritten(object sender, EventArgs args)
		{
			// The same 2768 and 174 are passed by ReadInputConfig and WriteInputConfig for these
			// segments, and all three calls must agree.
			WriteProcessInputSegments(device.AnalogInput.ProcessInputSegmentsProperty,2768,174);
		}
		
		private void FrequencyRangeProperty_PropertyWritten(object sender, EventArgs e)
		{
			// 448 = 56 * 8. Byte 56 is offset 2 of the input block at register 27, which
			// ReadInputConfig reads as regs[2].
			byte newByteValue=(byte)device.AnalogInput.FrequencyRangeProperty.Value;
			WriteEightBits(newByteValue, 448);
		}
		
		private void AL1_HysteresisAmplitudeProperty_PropertyWritten(object sender, EventArgs args)
		{
			// Register 138 is 18 bytes into alarm 1's block at register 129. It is the same float
			// that ReadAlarmConfig and WriteAlarmConfig place at offset 18.
			float val=(float)device.Alarms[1].HysteresisAmplitudeProperty.RawValue;
			WriteOneFloat(val, 138);
		}
		
		private void AL1_HysteresisTypeProperty_PropertyWritten(object sender, EventArgs args)
		{
			byte newValue=(byte)device.Alarms[1].HysteresisTypeProperty.Value;
			// 2104 = 263 * 8. Byte 263 is offset 5 of the alarm 1 block, matching wregs[5] in
			// WriteAlarmConfig.
			int address=2104;
			
			this.WriteEightBits(newValue,address);
		}
		
		private void AL1_OnDelayProperty_PropertyWritten(object sender, EventArgs args)
		{
			byte newValue=(byte)device.Alarms[1].OnDelayProperty.Value;
			// 2112 is byte 264, offset 6 of the alarm 1 block.
			int address=2112;
			
			this.WriteEightBits(newValue,address);
		}
		
		private void AL1_OffDelayProperty_PropertyWritten(object sender, EventArgs args)
		{
			byte newValue=(byte)device.Alarms[1].OffDelayProperty.Value;
			// 2120 is byte 265, offset 7 of the alarm 1 block, the last single byte before the
			// floats.
			int address=2120;
			
			this.WriteEightBits(newValue,address);
		}
		
		private void AL1_TriggerModeProperty_PropertyWritten(object sender, EventArgs args)
		{
			byte newValue=(byte)device.Alarms[1].TriggerModeProperty.Value;
			// 2096 is byte 262, offset 4 of the alarm 1 block.
			int address=2096;
			
			this.WriteEightBits(newValue,address);
		}
		
		private void AL1_AlarmThreshold1Property_PropertyWritten(object sender, EventArgs argsr)
		{
			float val=(float)device.Alarms[1].AlarmThreshold1Property.RawValue;
			// Register 134 is offset 10 in the alarm 1 block, the first of its three floats.
			WriteOneFloat(val, 134);
		}
		
		private void AL1_AlarmThreshold2Property_PropertyWritten(object sender, EventArgs args)
		{
			float val=(float)device.Alarms[1].AlarmThreshold2Property.RawValue;
			// Register 136 is offset 14 in the alarm 1 block.
			WriteOneFloat(val, 136);
		}
		
		private void AL1_AlarmMemorizingProperty_PropertyWritten(object sender, EventArgs args)
		{
			// True is sent as 1 and false as 0, while ReadAlarmConfig treats any nonzero byte as
			// true. 2064 is byte 258, offset 0 of the block.
			byte newValue=device.Alarms[1].AlarmMemorizingProperty.Value?(byte)1:(byte)0;
			int address=2064;
			
			this.WriteEightBits(newValue,address);
		}
		
		private void AL1_RelayMemorizingProperty_PropertyWritten(object sender, EventArgs args)
		{
			byte newValue=device.Alarms[1].RelayMemorizingProperty.Value?(byte)1:(byte)0;
			// 2072 is byte 259, offset 1 of the alarm 1 block.
			int address=2072;
			
			this.WriteEightBits(newValue,address);
		}
		
		private void AL1_LedLogicProperty_PropertyWritten(object sender, EventArgs args)
		{
			byte newValue=device.Alarms[1].LedLogicProperty.Value?(byte)1:(byte)0;
			// 2080 is byte 260, offset 2 of the alarm 1 block.
			int address=2080;
			
			this.WriteEightBits(newValue,address);
		}
		
		private void AL1_RelayLogicProperty_PropertyWritten(object sender, EventArgs args)
		{
			byte newValue=device.Alarms[1].RelayLogicProperty.Value?(byte)1:(byte)0;
			// 2088 is byte 261, offset 3 of the alarm 1 block.
			int address=2088;
			
			this.WriteEightBits(newValue,address);
		}
		
		private void AL1_MemorizedAlarmStateProperty_PropertyWritten(object sender, EventArgs args)
		{
			// Only a write of false is acted on. It sends code 0x01 to byte 164 (1312 = 164 * 8),
			// the one byte CheckWriteByteAllowed lets through inside an otherwise rejected range.
			// Writing true sends nothing. The property itself is refreshed from bit 0 of the
			// memorized-state byte in ReadAllVariables.
			if(!device.Alarms[1].MemorizedAlarmStateProperty.Value)
			{
				byte newByteValue=0x01;
				this.WriteEightBits(newByteValue, 1312);
			}
		}
		
		private void AL2_HysteresisAmplitudeProperty_PropertyWritten(object sender, EventArgs args)
		{
			float val=(float)device.Alarms[2].HysteresisAmplitudeProperty.RawValue;
			// Alarm 2's block starts at register 140 (129 + 11), so 149 is 18 bytes in, the same
			// slot as alarm 1's 138.
			WriteOneFloat(val, 149);
		}
		
		private void AL2_HysteresisTypeProperty_PropertyWritten(object sender, EventArgs args)
		{
			byte newValue=(byte)device.Alarms[2].HysteresisTypeProperty.Value;
			// 2280 / 8 = 285, offset 5 of alarm 2's block, which starts at byte 280.
			int address=2280;
			
			this.WriteEightBits(newValue,address);
		}
		
		private void AL2_OnDelayProperty_PropertyWritten(object sender, EventArgs args)
		{
			byte newValue=(byte)device.Alarms[2].OnDelayProperty.Value;
			// 2288 is byte 286, offset 6 of the alarm 2 block.
			int address=2288;
			
			this.WriteEightBits(newValue,address);
		}
		
		private void AL2_OffDelayProperty_PropertyWritten(object sender, EventArgs args)
		{
			byte newValue=(byte)device.Alarms[2].OffDelayProperty.Value;
			// 2296 is byte 287, offset 7 of the alarm 2 block.
			int address=2296;
			
			this.WriteEightBits(newValue,address);
		}
		
		private void AL2_TriggerModeProperty_PropertyWritten(object sender, EventArgs args)
		{
			byte newValue=(byte)device.Alarms[2].TriggerModeProperty.Value;
			// 2272 is byte 284, offset 4 of the alarm 2 block.
			int address=2272;
			
			this.WriteEightBits(newValue,address);
		}
		
		private void AL2_AlarmThreshold1Property_PropertyWritten(object sender, EventArgs args)
		{
			float val=(float)device.Alarms[2].AlarmThreshold1Property.RawValue;
			// Register 145 is 140 + 5, offset 10 of the alarm 2 block; 147 and 149 follow it.
			WriteOneFloat(val, 145);
		}
		
		private void AL2_AlarmThreshold2Property_PropertyWritten(object sender, EventArgs args)
		{
			float val=(float)device.Alarms[2].AlarmThreshold2Property.RawValue;
			WriteOneFloat(val, 147);
		}
		
		private void AL2_AlarmMemorizingProperty_PropertyWritten(object sender, EventArgs args)
		{
			byte newValue=device.Alarms[2].AlarmMemorizingProperty.Value?(byte)1:(byte)0;
			// 2240 = 280 * 8, offset 0 of alarm 2's block. The other alarm 2 byte addresses step
			// by 8 from here in the same order as alarm 1's.
			int address=2240;
			
			this.WriteEightBits(newValue,address);
		}
		
		private void AL2_RelayMemorizingProperty_PropertyWritten(object sender, EventArgs args)
		{
			byte newValue=device.Alarms[2].RelayMemorizingProperty.Value?(byte)1:(byte)0;
			int address=2248;
			
			this.WriteEightBits(newValue,address);
		}
		
		private void AL2_LedLogicProperty_PropertyWritten(object sender, EventArgs args)
		{
			byte newValue=device.Alarms[2].LedLogicProperty.Value?(byte)1:(byte)0;
			int address=2256;
			
			this.WriteEightBits(newValue,address);
		}
		
		private void AL2_RelayLogicProperty_PropertyWritten(object sender, EventArgs args)
		{
			byte newValue=device.Alarms[2].RelayLogicProperty.Value?(byte)1:(byte)0;
			int address=2264;
			
			this.WriteEightBits(newValue,address);
		}
		
		private void AL2_MemorizedAlarmStateProperty_PropertyWritten(object sender, EventArgs args)
		{
			if(!device.Alarms[2].MemorizedAlarmStateProperty.Value)
			{
				// This uses the same command byte as alarm 1 with code 0x02, matching bit 1 of the
				// memorized-state byte read in ReadAllVariables.
				byte newByteValue=0x02;
				this.WriteEightBits(newByteValue, 1312);
			}
		}
		
		private void AO1_OutputCaliberProperty_PropertyWritten(object sender, EventArgs args)
		{
			// 1584 = 198 * 8, byte 0 of output 1's block at register 99.
			int address=1584;
			
			this.WriteEightBits((byte)device.AnalogOutputs[1].OutputCaliberProperty.Value,address);
		}
		
		private void AO1_HigherInputProperty_PropertyWritten(object sender, EventArgs args)
		{
			int address=106;
			// Register 106 is offset 14 of output 1's block.
			WriteOneFloat((float)device.AnalogOutputs[1].HigherInputProperty.RawValue,address);
		}
		
		private void AO1_LowerInputProperty_PropertyWritten(object sender, EventArgs args)
		{
			int address=104;
			// Register 104 is offset 10 of output 1's block.
			WriteOneFloat((float)device.AnalogOutputs[1].LowerInputProperty.RawValue,address);
		}
		
		private void AO1_OutputLimitationProperty_PropertyWritten(object sender, EventArgs args)
		{
			byte newValue=device.AnalogOutputs[1].OutputLimitationProperty.Value?(byte)1:(byte)0;
			// 1728 = 216 * 8, offset 18 of output 1's block, where WriteOutputConfig puts the same
			// flag.
			int address=1728;
			
			WriteEightBits(newValue,address);
		}
		
		private void AO1_LowerOutputLimitProperty_PropertyWritten(object sender, EventArgs args)
		{
			float val=(float)device.AnalogOutputs[1].LowerOutputLimitProperty.RawValue;
			// Register 110 is offset 22 of output 1's block.
			WriteOneFloat(val, 110);
		}
		
		private void AO1_HigherOutputLimitProperty_PropertyWritten(object sender, EventArgs args)
		{
			float val=(float)device.AnalogOutputs[1].HigherOutputLimitProperty.RawValue;
			// Register 112 is offset 26, the last float of output 1's block.
			WriteOneFloat(val, 112);
		}
		
		private void AO1_OutputLowerCaliberProperty_PropertyWritten(object sender, EventArgs args)
		{
			float val=(float)device.AnalogOutputs[1].OutputLowerCaliberProperty.RawValue;
			// Register 100 is offset 2 of output 1's block.
			WriteOneFloat(val, 100);
		}
		
		private void AO1_OutputHigherCaliberProperty_PropertyWritten(object sender, EventArgs args)
		{
			float val=(float)device.AnalogOutputs[1].OutputHigherCaliberProperty.RawValue;
			// Register 102 is offset 6 of output 1's block.
			WriteOneFloat(val, 102);
		}
		
		private void AO2_OutputCaliberProperty_PropertyWritten(object sender, EventArgs args)
		{
			// Output 2's block starts at register 114 (byte 228), so its addresses are output 1's
			// shifted by 15 registers; for example, 1824 = 228 * 8.
			int address=1824;
			
			this.WriteEightBits((byte)device.AnalogOutputs[2].OutputCaliberProperty.Value,address);
		}
		
		private void AO2_HigherInputProperty_PropertyWritten(object sender, EventArgs args)
		{
			// Register 121 = 106 + 15.
			int address=121;
			WriteOneFloat((float)device.AnalogOutputs[2].HigherInputProperty.RawValue,address);
		}
		
		private void AO2_LowerInputProperty_PropertyWritten(object sender, EventArgs args)
		{
			int address=119;
			// Register 119 = 104 + 15.
			WriteOneFloat((float)device.AnalogOutputs[2].LowerInputProperty.RawValue,address);
		}
		
		private void AO2_OutputLimitationProperty_PropertyWritten(object sender, EventArgs args)
		{
			byte newValue=device.AnalogOutputs[2].OutputLimitationProperty.Value?(byte)1:(byte)0;
			// 1968 = 246 * 8, offset 18 of output 2's block.
			int address=1968;
			
			WriteEightBits(newValue,address);
		}
		
		private void AO2_LowerOutputLimitProperty_PropertyWritten(object sender, EventArgs args)
		{
			float val=(float)device.AnalogOutputs[2].LowerOutputLimitProperty.RawValue;
			// Registers 125 and 127 are output 1's 110 and 112 plus 15.
			WriteOneFloat(val, 125);
		}
		
		private void AO2_HigherOutputLimitProperty_PropertyWritten(object sender, EventArgs args)
		{
			float val=(float)device.AnalogOutputs[2].HigherOutputLimitProperty.RawValue;
			WriteOneFloat(val, 127);
		}
		
		private void AO2_OutputLowerCaliberProperty_PropertyWritten(object sender, EventArgs args)
		{
			float val=(float)device.AnalogOutputs[2].OutputLowerCaliberProperty.RawValue;
			// Registers 115 and 117 are output 1's 100 and 102 plus 15.
			WriteOneFloat(val, 115);
		}
		
		private void AO2_OutputHigherCaliberProperty_PropertyWritten(object sender, EventArgs args)
		{
			float val=(float)device.AnalogOutputs[2].OutputHigherCaliberProperty.RawValue;
			WriteOneFloat(val, 117);
		}
		
		private void DisplayContrastProperty_PropertyWritten(object sender, EventArgs args)
		{
			byte newValue=(byte)device.Hmi.DisplayContrastProperty.Value;
			// 408 is byte 51, the fourth byte of the product block at register 24 (regs[3] in
			// ReadProductConfig).
			int address=408;
			
			this.WriteEightBits(newValue,address);
		}
		
		private void AutoQuitMenusProperty_PropertyWritten(object sender, EventArgs args)
		{
			byte newValue=device.Hmi.AutoQuitMenusProperty.Value?(byte)1:(byte)0;
			// 400 is byte 50, regs[2] of the product block.
			int address=400;
			
			this.WriteEightBits(newValue,address);
		}
		
		private void MeasuredValueTypeProperty_PropertyWritten(object sender, EventArgs args)
		{
			// 456 is byte 57, offset 3 of the input block.
			int address=456;
			
			this.WriteEightBits((byte)device.AnalogInput.MeasuredValueTypeProperty.Value,address);
		}
		
		//21.07.2010, in use since V2.80
		private void FormattedValueHigherLimitProperty_PropertyWritten(object sender, EventArgs args)
		{
			float val=(float)device.AnalogInput.FormattedValueHigherLimitProperty.RawValue;
            // Register 40 is offset 26 of the input block at register 27.
            WriteOneFloat(val, 40);
		}
		
		//21.07.2010, in use since V2.80
		private void FormattedValueLowerLimitProperty_PropertyWritten(object sender, EventArgs args)
		{
			float val=(float)device.AnalogInput.FormattedValueLowerLimitProperty.RawValue;
            // Register 38 is offset 22 of the input block, the first of its four floats.
            WriteOneFloat(val, 38);
		}
		
		private void FormattedValueOffsetProperty_PropertyWritten(object sender, EventArgs args)
		{
			float val=(float)device.AnalogInput.FormattedValueOffsetProperty.RawValue;
            // Register 44 is offset 34, the last float of the input block.
            WriteOneFloat(val, 44);
		}
		
		private void FormattedValueCutOffProperty_PropertyWritten(object sender, EventArgs args)
		{		
			float val=(float)device.AnalogInput.CutOffValueProperty.RawValue;
            // Register 42 is offset 30 of the input block, where WriteInputConfig places the same
            // cut-off value.
            WriteOneFloat(val, 42);
		}
		
		private void CutOffEnabledProperty_PropertyWritten(object sender, EventArgs args)
		{
			// 528 is byte 66, offset 12 of the input block.
			byte newValue=(device.AnalogInput.CutOffEnabledProperty.Value)?(byte)1:(byte)0;
			int address=528;
			
			this.WriteEightBits(newValue,address);
		}

		//26.05.2010
		private void SimulatedValueProperty_PropertyWritten(object sender, EventArgs args)
		{		
			float val=(float)device.AnalogInput.SimulatedValueProperty.RawValue;
            // Register 97 lies inside the area ReadAllVariables reads (float at offset 48), so
            // this value is both polled and writable. Its bytes 194 to 197 sit outside every range
            // CheckWriteByteAllowed rejects.
            WriteOneFloat(val, 97);
		}
		
		private void SimulationEnabledProperty_PropertyWritten(object sender, EventArgs e)
		{
			byte newByteValue=((device.AnalogInput.SimulationEnabledProperty.Value)?(byte)1:(byte)0);
			// 416 is byte 52, regs[4] of the product block.
			WriteEightBits(newByteValue, 416);
		}
		
		private void FormattedValueFilterProperty_PropertyWritten(object sender, EventArgs args)
		{
			// 536 is byte 67, offset 13 of the input block.
			int address=536;
			byte newValue=(byte)device.AnalogInput.FormattedValueFilterProperty.Value;
			this.WriteEightBits(newValue,address);
		}
		
		private void FormattedValueResolutionProperty_PropertyWritten(object sender, EventArgs args)
		{
			// 496 is byte 62, offset 8 of the input block.
			int address=496;
			
			byte newValue=device.AnalogInput.FormattedValueResolutionProperty.Value?(byte)1:(byte)0;
			WriteEightBits(newValue,address);
		}
		
		private void FormattedValueDecimalsProperty_PropertyWritten(object sender, EventArgs args)
		{
			// 504 is byte 63, offset 9 of the input block.
			int address=504;
			
			byte newValue=(byte)device.AnalogInput.FormattedValueDecimalsProperty.Value;
			this.WriteEightBits(newValue, address);
		}
		
		private void FormattedValueFunctionProperty_PropertyWritten(object sender, EventArgs args)
		{
			// 488 is byte 61, offset 7 of the input block.
			int address=488;
			
			byte newValue=(byte)device.AnalogInput.FormattedValueFunctionProperty.Value;
			this.WriteEightBits(newValue,address);
		}
		
		private void ConfigurationAccessLevelProperty_PropertyWritten(object sender, EventArgs args)
		{
			int address = 384;
			
			// Sends the selection's Index, not its Value, as WriteProductConfig does.
			// ReadProductConfig updates the property from the raw byte at 384 / 8 = 48.
			byte newByteValue = (byte)device.ConfigurationAccessLevelProperty.Index;
			this.WriteEightBits(newByteValue, address);
		}

		
		private void AutoAbortSimulationProperty_PropertyWritten(object sender, EventArgs args)
		{
			// 424 is byte 53, regs[5] of the product block.
			int address = 424;
			
			byte val = device.AutoAbortSimulationProperty.Value?(byte)1:(byte)0;
			this.WriteEightBits(val, address);
		}
		
		//Process identity
		
		/// <summary>
		/// Static so that the auto-detection decodes a block it read into a device not yet online.
		/// </summary>
		internal static void ProcessIdentityRegion(ZENRETIX_ModbusBasedDevice device, byte[] regs)
		{
			// The 10-byte identity area is laid out as follows: bytes 0 and 1 are text, bytes 2-3
			// and 4-5 are two 16-bit numbers, byte 6 holds packed counts, byte 7 a firmware
			// number, and byte 9 feature flags. Byte 8 is not used, and regs must hold at least 10
			// bytes.
			byte byt0, byt1, byt6, byt7, byt9;
			byt0=regs[0];
			byt1=regs[1];
			UInt16 uint_M=ModbusToolkit.BytesToUShort(regs,2);
			UInt16 uint_F=ModbusToolkit.BytesToUShort(regs,4);
			byt6=regs[6];
			byt7=regs[7];
			byt9=regs[9];
			
			// Bit 0 of byte 9 aborts the whole decode with UnsupportedFeatureException before any
			// identity property is touched, so a rejected device keeps its old identity values.
			if((byt9 & 0x01)!=0)
			{
				throw new UnsupportedFeatureException(Trad.GetString("IXL_NOT_SUPPORTED"));
			}
			
			// Byte 6 packs the alarm count in bits 2-4 (mask 7) and the output count in bits 0-1
			// (mask 3). For example, 0x0E gives (14 >> 2) & 7 = 3 alarms and 14 & 3 = 2 outputs.
			int form_entriesCount=(byt6>>2) & (8-1);
			int form_anaOutputsCount=(byt6>>0) & (4-1);
			
			// The product model is the second 16-bit number, a literal F, then the output count;
			// for example, 123 with 2 outputs gives "123F2".
			string formattedProductModel=String.Format("{0}F{1}",uint_F,form_anaOutputsCount);
			
			StringBuilder sb=new StringBuilder();
			// The serial number is the two ASCII characters of bytes 0-1 followed by the first
			// 16-bit number padded to four digits, so 42 becomes "0042". A number above 9999 keeps
			// all five digits.
			sb.Append(System.Text.Encoding.ASCII.GetChars(regs,0,2));
			sb.Append(uint_M.ToString("0000"));
			device.Identity.SerialNumberProperty.Update(sb.ToString());
			device.Identity.ProductModelProperty.Update(formattedProductModel);
			device.Identity.ProductFamilyProperty.Update((int)uint_F);
			device.Identity.AlarmsCountProperty.Update(form_entriesCount);
			device.Identity.AnalogOutputsCountProperty.Update(form_anaOutputsCount);
			// The raw byte goes to FirmwareIndex unchanged, and the version string below splits it
			// into hundreds and remainder.
			device.Identity.FirmwareIndexProperty.Update((decimal)byt7);
			
			// For example, 205 gives divid 2 and modul 5, shown as "2.05". Since a byte is at most
			// 255, the major part is 0, 1 or 2.
			int divid=byt7/100;
			int modul=byt7-divid*100;
			device.Identity.FirmwareVersionProperty.Update(
				String.Format("{0}.{1}",divid.ToString("0"),modul.ToString("00")));
			
			
			

			return;
		}
		
		private void ReadIdentity(bool readAll, bool retry)
		{
			// Five registers from 18 give the 10 bytes ProcessIdentityRegion expects. readAll is
			// not used, and retry is passed on to ReadRegisters.
			byte[] regs=ReadRegisters(18,5, retry);
			ProcessIdentityRegion(device, regs);
		}
		
		private void WriteIdentity()
		{
		}

		#region Input configuration
		private void ReadInputConfig(bool readAll)
		{
			// With readAll false nothing is read, which is how WriteEntireConfiguration calls it.
			if(readAll)
			{
				// Reads registers 27 to 45, bytes 54 to 91. Only offsets 2, 3, 7, 8, 9, 12 and 13
				// and the floats at 22, 26, 30 and 34 are used, the same offsets WriteInputConfig
				// fills and the single-value handlers address.
				byte[] regs=ReadRegisters(27, 19);
				
				byte byt27,byt30,byt34,byt35,byt36,byt39,byt40;
				float val138;
				float val142,val146,val150;
				
				// regs[n] is device byte 54 + n; for example, regs[2] is byte 56, written singly
				// at 448.
				byt27=regs[2];
				byt30=regs[3];
				byt34=regs[7];
				byt35=regs[8];
				byt36=regs[9];
				byt39=regs[12];
				byt40=regs[13];
				val138 	= ModbusToolkit.BytesToFloat(regs,22);//offset 22
				val142	= ModbusToolkit.BytesToFloat(regs,26);
				val146	= ModbusToolkit.BytesToFloat(regs,30);
				val150	= ModbusToolkit.BytesToFloat(regs,34);
				
				//Process read values
				device.AnalogInput.FrequencyRangeProperty.Update((int)byt27);
				device.AnalogInput.MeasuredValueTypeProperty.Update((int)byt30);
				device.AnalogInput.FormattedValueFunctionProperty.Update((int)byt34);
				device.AnalogInput.FormattedValueResolutionProperty.Update(byt35==0?false:true);
				device.AnalogInput.FormattedValueDecimalsProperty.Update(byt36);
				this.device.AnalogInput.CutOffEnabledProperty.Update(byt39==0?false:true);
				this.device.AnalogInput.FormattedValueFilterProperty.Update(byt40);
				
				// Runs after FrequencyRangeProperty is updated so that the higher caliber follows
				// the range just read. The measured value's Minimum and Maximum are then taken
				// from the input's calibers.
				device.AnalogInput.MeasuredValueHigherCaliberProperty.Update(device.AnalogInput.FrequencyRange.SuggestedMaximum);
				device.AnalogInput.MeasuredValueProperty.Minimum=device.AnalogInput.LowerCaliber;
				device.AnalogInput.MeasuredValueProperty.Maximum=device.AnalogInput.HigherCaliber;
				//--Raw values
				device.AnalogInput.FormattedValueLowerLimitProperty.RawUpdate(val138);
				device.AnalogInput.FormattedValueHigherLimitProperty.RawUpdate(val142);
				device.AnalogInput.CutOffValueProperty.RawUpdate(val146);
				device.AnalogInput.FormattedValueOffsetProperty.RawUpdate(val150);

				//NEW Linearisation points
				ReadProcessInputSegments(device.AnalogInput.ProcessInputSegmentsProperty,2768,174);
			}
		}
		
		private void WriteInputConfig()
		{
			// 38 bytes for 19 registers from register 27. Bytes not set below go out as zero, so
			// the whole span is overwritten, not only the fields named here.
			byte[] wregs=new byte[38];
			
			wregs[2]=(byte)device.AnalogInput.FrequencyRangeProperty.Value;//24
			wregs[3]=(byte)device.AnalogInput.MeasuredValueTypeProperty.Value;
			
			wregs[7]=(byte)device.AnalogInput.FormattedValueFunctionProperty.Value;
			wregs[8]=device.AnalogInput.FormattedValueResolutionProperty.Value?(byte)1:(byte)0;
			wregs[9]=(byte)device.AnalogInput.FormattedValueDecimalsProperty.Value;
			
			wregs[12]=device.AnalogInput.CutOffEnabledProperty.Value?(byte)1:(byte)0;
			wregs[13]=(byte)device.AnalogInput.FormattedValueFilterProperty.Value;//41
			
			ModbusToolkit.FloatToBytes((float)device.AnalogInput.FormattedValueLowerLimitProperty.RawValue, wregs, 22);
			ModbusToolkit.FloatToBytes((float)device.AnalogInput.FormattedValueHigherLimitProperty.RawValue, wregs, 26);
			ModbusToolkit.FloatToBytes((float)device.AnalogInput.CutOffValueProperty.RawValue, wregs, 30);
			ModbusToolkit.FloatToBytes((float)device.AnalogInput.FormattedValueOffsetProperty.RawValue, wregs, 34);

			WriteRegisters(27, 19, wregs);
			
			// Segments are written separately, after the main block.
			WriteProcessInputSegments(device.AnalogInput.ProcessInputSegmentsProperty,2768,174);
		}
		#endregion Input configuration
		
		#region Alarms config
		private void ReadAlarmConfig(int alarmId, bool readAll)
		{
			if(readAll)
			{
				// Alarm blocks are 11 registers apart: alarm 1 at 129 and alarm 2 at 140. The
				// formula accepts any alarmId, so callers keep it to 1 or 2, as
				// ReadEntireConfiguration does.
				int address=129+(alarmId-1)*11;
				byte[] regs=ReadRegisters(address, 11);
				
				// regs[n] is byte 258 + n for alarm 1 and 280 + n for alarm 2. Offset 5 is the
				// hysteresis type and offsets 6 and 7 are the delays, the order WriteAlarmConfig
				// repeats.
				byte byt129 = regs[0];
				byte byt130 = regs[1];
				byte byt131 = regs[2];
				byte byt132 = regs[3];
				byte byt133 = regs[4];
				byte byt134 = regs[5];
				byte byt135 = regs[6];
				byte byt136 = regs[7];
				// Thresholds are converted to decimal before RawUpdate, while the hysteresis
				// amplitude below is passed as float.
				decimal val138 = (decimal)ModbusToolkit.BytesToFloat(regs,10);
				decimal val142 = (decimal)ModbusToolkit.BytesToFloat(regs,14);
				
				device.Alarms[alarmId].AlarmMemorizingProperty.Update(byt129==0?false:true);
				device.Alarms[alarmId].RelayMemorizingProperty.Update(byt130==0?false:true);
				device.Alarms[alarmId].LedLogicProperty.Update(byt131==0?false:true);
				device.Alarms[alarmId].RelayLogicProperty.Update(byt132==0?false:true);
				device.Alarms[alarmId].TriggerModeProperty.Update((int)byt133);
				
				device.Alarms[alarmId].AlarmThreshold1Property.RawUpdate(val138);
				device.Alarms[alarmId].AlarmThreshold2Property.RawUpdate(val142);
				
				float val153;
				val153 	= ModbusToolkit.BytesToFloat(regs,18);
				
				device.Alarms[alarmId].OnDelayProperty.Update(byt135);
				device.Alarms[alarmId].OffDelayProperty.Update(byt136);
				
				device.Alarms[alarmId].HysteresisTypeProperty.Update((int)byt134);
				device.Alarms[alarmId].HysteresisAmplitudeProperty.RawUpdate(val153);
			}
		}
		
		private void WriteAlarmConfig(int alarmId)
		{
			ZENRETIX_AlarmRelay alarm=device.Alarms[alarmId];
			
			int address=129+(alarmId-1)*11;
			
			// 22 bytes for 11 registers. Offsets 8 and 9 are never set and are written as zero.
			byte[] wregs=new byte[22];
			
			wregs[0]=alarm.AlarmMemorizingProperty.Value?(byte)1:(byte)0;
			wregs[1]=alarm.RelayMemorizingProperty.Value?(byte)1:(byte)0;
			wregs[2]=alarm.LedLogicProperty.Value?(byte)1:(byte)0;
			wregs[3]=alarm.RelayLogicProperty.Value?(byte)1:(byte)0;
			wregs[4]=(byte)alarm.TriggerModeProperty.Value;
			wregs[5]=(byte)alarm.HysteresisTypeProperty.Value;
			wregs[6]=(byte)alarm.OnDelayProperty.Value;
			wregs[7]=(byte)alarm.OffDelayProperty.Value;
			
			// The float offsets 10, 14 and 18 mirror ReadAlarmConfig and match registers 134, 136
			// and 138 for alarm 1.
			ModbusToolkit.FloatToBytes((float)alarm.AlarmThreshold1Property.RawValue, wregs, 10);
			ModbusToolkit.FloatToBytes((float)alarm.AlarmThreshold2Property.RawValue, wregs, 14);
			ModbusToolkit.FloatToBytes((float)alarm.HysteresisAmplitudeProperty.RawValue, wregs, 18);
			
			WriteRegisters(address, 11, wregs);
		}
		#endregion Alarms config
		
		#region Output config
		private void ReadOutputConfig(int analogOutputId, bool readAll)
		{
			if(readAll)
			{
				int address;
				// Output 1 starts at register 99 (written as 17 + 82) and output 2 at 114, each 15
				// registers long. Any other id throws before a read is made.
				switch(analogOutputId)
				{
					case 1: address=17+82; break;
					case 2: address=114; break;
					default: throw new Exception("Invalid analogOutputId");
				}
			
				// 15 registers give 30 bytes; bytes 1 and 19 to 21 are not used.
				byte[] regs=ReadRegisters(address,15);
			
				byte byt100,byt124;
				float val103,val107,val111,val115,val119,val123;
			
				// regs[n] is byte 198 + n for output 1 and 228 + n for output 2.
				byt100=regs[0];
				val103=ModbusToolkit.BytesToFloat(regs,2);
				val107=ModbusToolkit.BytesToFloat(regs,6);
				val111=ModbusToolkit.BytesToFloat(regs,10);
				val115=ModbusToolkit.BytesToFloat(regs,14);
				byt124=regs[18];
				val119=ModbusToolkit.BytesToFloat(regs,22);
				val123=ModbusToolkit.BytesToFloat(regs,26);
				
				//Process read values
				device.AnalogOutputs[analogOutputId].OutputCaliberProperty.Update((int)byt100);
				device.AnalogOutputs[analogOutputId].OutputLowerCaliberProperty.RawUpdate(val103);
				device.AnalogOutputs[analogOutputId].OutputHigherCaliberProperty.RawUpdate(val107);
				device.AnalogOutputs[analogOutputId].LowerInputProperty.RawUpdate(val111);
				device.AnalogOutputs[analogOutputId].HigherInputProperty.RawUpdate(val115);
				device.AnalogOutputs[analogOutputId].OutputLimitationProperty.Update(byt124==0?false:true);
				device.AnalogOutputs[analogOutputId].LowerOutputLimitProperty.RawUpdate(val119);
				device.AnalogOutputs[analogOutputId].HigherOutputLimitProperty.RawUpdate(val123);
			}
		}
		
		private void WriteOutputConfig(int analogOutputId)
		{
			// 30 bytes for 15 registers, laid out as ReadOutputConfig reads them; bytes 1 and 19
			// to 21 go out as zero.
			byte[] wregs=new byte[30];
			
			wregs[0]=(byte)device.AnalogOutputs[analogOutputId].OutputCaliberProperty.Value;
			
			ModbusToolkit.FloatToBytes((float)device.AnalogOutputs[analogOutputId].OutputLowerCaliberProperty.RawValue, wregs, 2);
			ModbusToolkit.FloatToBytes((float)device.AnalogOutputs[analogOutputId].OutputHigherCaliberProperty.RawValue, wregs, 6);
			ModbusToolkit.FloatToBytes((float)device.AnalogOutputs[analogOutputId].LowerInputProperty.RawValue, wregs, 10);
			ModbusToolkit.FloatToBytes((float)device.AnalogOutputs[analogOutputId].HigherInputProperty.RawValue, wregs, 14);
			wregs[18]=device.AnalogOutputs[analogOutputId].OutputLimitationProperty.Value?(byte)1:(byte)0;
			ModbusToolkit.FloatToBytes((float)device.AnalogOutputs[analogOutputId].LowerOutputLimitProperty.RawValue, wregs, 22);
			ModbusToolkit.FloatToBytes((float)device.AnalogOutputs[analogOutputId].HigherOutputLimitProperty.RawValue, wregs, 26);
			
			int address;
			// Same addresses as ReadOutputConfig; the two switches must stay in step.
			switch(analogOutputId)
			{
				case 1: address=17+82; break;
				case 2: address=114; break;
				default: throw new Exception("Invalid analogOutputId");
			}
			
			WriteRegisters(address,
			               15,
			               wregs);
		}
		#endregion Output config
		
		#region HMI config
		private void ReadHmiConfig(bool readAll)
		{
		}
		
		private void WriteHmiConfig()
		{
		}
		#endregion
		
		private void ReadProductConfig(bool readAll)
		{
			// Reads registers 24 to 26, bytes 48 to 53. Besides the access level, this block
			// carries the HMI settings, the simulation switch and the auto-abort flag, so those
			// values are filled here rather than by ReadHmiConfig.
			byte[] regs=ReadRegisters(24, 3);
			
			byte byt24 = regs[0];
			byte byt26 = regs[2];
			byte byt27 = regs[3];
			byte byt28 = regs[4];
			byte byt29 = regs[5];
			
			// The access level is refreshed even when readAll is false. WriteEntireConfiguration
			// calls it that way just before WriteProductConfig sends the level back.
			device.ConfigurationAccessLevelProperty.Update((int)byt24);
			
			if(readAll)
			{
				// Only a byte equal to 1 reads as true here, unlike the nonzero test used for the
				// other blocks.
				device.Hmi.AutoQuitMenusProperty.Update(byt26==1?true:false);
				device.Hmi.DisplayContrastProperty.Update((int)byt27);
				device.AnalogInput.SimulationEnabledProperty.Update(byt28==1?true:false);
				device.AutoAbortSimulationProperty.Update(byt29==1?true:false);
			}
			
		}
		
		private void WriteProductConfig()
		{
			byte[] wregs=new byte[6];
			
			// Byte 49 is not read by ReadProductConfig and is always written as 0.
			wregs[0]=(byte)device.ConfigurationAccessLevelProperty.Index;
			wregs[1]=(byte)0;
			wregs[2]=device.Hmi.AutoQuitMenusProperty.Value?(byte)1:(byte)0;
			wregs[3]=(byte)device.Hmi.DisplayContrastProperty.Value;
			wregs[4]=device.AnalogInput.SimulationEnabledProperty.Value?(byte)1:(byte)0;
			wregs[5]=device.AutoAbortSimulationProperty.Value?(byte)1:(byte)0;
			
			WriteRegisters(24,3,wregs);
		}
		
		public override int ReadEntireConfiguration(int step)
		{
			// Reads in steps: the caller passes 0, then each returned value, until 0 comes back
			// after step 7. An unknown step returns -1. Each call reads at most one block.
			switch(step)
			{
				// Identity comes first because it updates the identity's alarm and output counts,
				// and steps 2 to 5 test AlarmsCount and AnalogOutputsCount before reading those
				// blocks.
				case 0:
					ReadIdentity(true,true);
					return step+1;
				case 1:
					ReadInputConfig(true);
					return step+1;
				case 2:
					if(device.AlarmsCount>=1)
						ReadAlarmConfig(1, true);
					return step+1;
				case 3:
					if(device.AlarmsCount>=2)
						ReadAlarmConfig(2, true);
					return step+1;
				case 4:
					if(device.AnalogOutputsCount>=1)
						ReadOutputConfig(1,  true);
					return step+1;
				case 5:
					if(device.AnalogOutputsCount>=2)
						ReadOutputConfig(2,  true);
					return step+1;
				case 6:
					if(device.HasHmi)
						ReadHmiConfig(true);
					return step+1;
				case 7:
					// Product config is read last with readAll true, which also fills the HMI and
					// simulation settings.
					ReadProductConfig(true);
					return 0;
				default: return -1;
			}
		}
		
		public override void WriteEntireConfiguration()
		{
			// Each Read call with readAll false reads nothing, except ReadProductConfig, which
			// refreshes the access level, and ReadIdentity, which re-reads identity. ReadIdentity
			// can throw UnsupportedFeatureException, which stops all later writes.
			ReadProductConfig(false);
			WriteProductConfig();
			
			ReadIdentity(false,true);
			WriteIdentity();
			
			// Alarm and output blocks are written only when the device reports them. The order is
			// product, alarms, input, outputs.
			if(device.AlarmsCount>=1)
			{
				ReadAlarmConfig(1, false);
				WriteAlarmConfig(1);
			}
			if(device.AlarmsCount>=2)
			{
				ReadAlarmConfig(2, false);
				WriteAlarmConfig(2);
			}
			
			ReadInputConfig(false);
			WriteInputConfig();
			
			if(device.AnalogOutputsCount>=1)
			{
				ReadOutputConfig(1, false);
				WriteOutputConfig(1);
			}
			if(device.AnalogOutputsCount>=2)
			{
				ReadOutputConfig(2, false);
				WriteOutputConfig(2);
			}
			
			ReadHmiConfig(false);
			WriteHmiConfig();
		}
		
		private bool OverflowCondition(float mesurePhysique, float mesureAffichage)
		{
			// Uses exact float equality against the input's overflow indication; either the
			// measured or the formatted value matching is enough.
			if((mesurePhysique==device.AnalogInput.OverflowIndication) || (mesureAffichage==device.AnalogInput.OverflowIndication))
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		
		private bool UnderflowCondition(float mesurePhysique, float mesureAffichage)
		{
			// The same test against the underflow indication.
			if((mesurePhysique==device.AnalogInput.UnderflowIndication) || (mesureAffichage==device.AnalogInput.UnderflowIndication))
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		
		public override void ReadAllVariables()
		{
			// Registers 0 to 5 hold three floats at byte offsets 0, 4 and 8.
			byte[] regs=ReadRegisters(0, 6);
			
			float val0, val4, val8;
			float val130, val134;
			float val142, val146;

			val0 = ModbusToolkit.BytesToFloat(regs,0);
			val4 = ModbusToolkit.BytesToFloat(regs,4);
			val8 = ModbusToolkit.BytesToFloat(regs,8);
			
			// Registers 73 to 98 (bytes 146 to 197) hold the output floats at offsets 0 and 4,
			// relay bytes at 20 and 21, alarm and memorized-alarm bit fields at 24 and 25, and
			// floats at 44 and 48 (registers 95 and 97).
			regs=ReadRegisters(73, 26);
			
			val130 =ModbusToolkit.BytesToFloat(regs,0);
			val134 =ModbusToolkit.BytesToFloat(regs,4);
			byte byt158=regs[20];
			byte byt159=regs[21];
			byte byt162=regs[24];
			byte byt163=regs[25];
			val142 =ModbusToolkit.BytesToFloat(regs,44);
			val146 =ModbusToolkit.BytesToFloat(regs,48);

			//EXPERIMENTAL 28.05.2009
			//--valeurs non-mises a jour
			bool OverflowFlag, UnderflowFlag;
			// If either value carries the overflow indication, both are forced to it so the
			// formatted and measured values agree. Overflow is tested first and wins if both
			// conditions hold.
			OverflowFlag=OverflowCondition(val142, val0);
			UnderflowFlag=UnderflowCondition(val142, val0);
			if(OverflowFlag)
			{
				val0=device.AnalogInput.OverflowIndication;
				val142=device.AnalogInput.OverflowIndication;
			}
			else if(UnderflowFlag)
			{
				val0=device.AnalogInput.UnderflowIndication;
				val142=device.AnalogInput.UnderflowIndication;
			}
			//--
			
			device.AnalogInput.FormattedValueProperty.RawUpdate(val0);
			device.AnalogInput.FormattedValueMinimumProperty.RawUpdate(val4);
			device.AnalogInput.FormattedValueMaximumProperty.RawUpdate(val8);
			
			// A NaN or infinite output reading only clears Valid, and the previous value is left
			// unchanged. Both outputs are handled whatever AnalogOutputsCount says.
			if((float.IsNaN(val130)) || (float.IsInfinity(val130)))
			{
				this.device.AnalogOutputs[1].OutputValueProperty.Valid=false;
			}
			else
			{
				this.device.AnalogOutputs[1].OutputValueProperty.Valid=true;
				device.AnalogOutputs[1].OutputValueProperty.RawUpdate(val130);
			}
			
			if((float.IsNaN(val134)) || (float.IsInfinity(val134)))
			{
				this.device.AnalogOutputs[2].OutputValueProperty.Valid=false;
			}
			else
			{
				this.device.AnalogOutputs[2].OutputValueProperty.Valid=true;
				device.AnalogOutputs[2].OutputValueProperty.RawUpdate(val134);
			}
			
			// Relay bytes: any nonzero value means on.
			device.Alarms[1].RelayStateProperty.Update(byt158==0?false:true);
			device.Alarms[2].RelayStateProperty.Update(byt159==0?false:true);
			
			// The byte at offset 24 carries alarm 1 in bit 0 and alarm 2 in bit 1. Offset 25 uses
			// the same bits for the memorized state that the handlers act on by sending codes 0x01
			// and 0x02.
			device.Alarms[1].AlarmStateProperty.Update((byt162 & 0x01)==0?false:true);
			device.Alarms[2].AlarmStateProperty.Update((byt162 & 0x02)==0?false:true);
			
			device.Alarms[1].MemorizedAlarmStateProperty.Update((byt163 & 0x01)==0?false:true);
			device.Alarms[2].MemorizedAlarmStateProperty.Update((byt163 & 0x02)==0?false:true);

			device.AnalogInput.MeasuredValueProperty.RawUpdate(val142);
			
			// Register 97 is read back here, the same register that writes to
			// SimulatedValueProperty go to.
			device.AnalogInput.SimulatedValueProperty.RawUpdate(val146);
		}
		
		public override int MaxRegistersToReadAtOnce
		{
			get
			{
				int packetSize=this.device.Connection.PreferredPacketSize;
				// Subtracts 5 bytes and divides by two bytes per register; for example, a
				// preferred packet size of 64 gives (64 - 5) / 2 = 29 registers, then capped by
				// the base limit.
				int rule1=(packetSize-5)/2;
				
				return Math.Min(rule1, base.MaxRegistersToReadAtOnce);
			}
		}

		public override int MaxRegistersToWriteAtOnce
		{
			get{
				// Fixed at 14 registers, independent of the packet size.
				return 14;
			}
		}

		protected override bool CheckWriteByteAllowed(int byteAddress)
		{
			// The tests run in order and the first match decides. The areas left writable are
			// bytes 48 to 91, byte 164, bytes 194 to 301 and bytes 346 to 1139.
			if(byteAddress<0)
			{
				return false;
			}
			if(byteAddress<0x24)//<36
			{
				return false;
			}
			// Together with the test above, everything below 48 is rejected, covering the live
			// values at bytes 0 to 11 and the identity area at 36 to 45.
			if(byteAddress>=0x24 && byteAddress<=0x2f)//36..47
			{
				return false;
			}
			// This range starts right after the input block, which ends at byte 91 (register 45).
			if(byteAddress>=0x5c && byteAddress<=0x91)//92..145
			{
				return false;
			}
			// Must be tested before the 146..193 range below, which contains it. Byte 164 is also
			// written by the memorized-alarm handlers and ResetInputMinMax.
			if(byteAddress==0xa4)//164
			{
				return true;
				//^controls MAX.VALUE resetting
			}
			// This is the live-value area read by ReadAllVariables minus its last four bytes, so
			// register 97 (bytes 194 to 197, the simulated value) stays writable.
			if(byteAddress>=0x92 && byteAddress<=0xc1)//146..193
			{
				return false;
			}
			// This range starts right after alarm 2's block, which ends at byte 301 (register
			// 150).
			if(byteAddress>=0x12e && byteAddress<=0x159)//302..345
			{
				return false;
			}
			if(byteAddress>=0x474)//1140..
			{
				return false;
			}

			return true;
		}
		
		protected override void PrepareToRetryRequest(int currentTrial)
		{
			// After the base preparation, the identity is re-read with retry false. This can also
			// throw UnsupportedFeatureException from ProcessIdentityRegion.
			base.PrepareToRetryRequest(currentTrial);
			ReadIdentity(false,false);
		}

		
		public override void ResetInputMinMax(int inputId)
		{
			switch(inputId){
				case 1:
					// 164 * 8 addresses the same byte 164 used by the memorized-alarm handlers,
					// here with code 0x05.
					this.WriteEightBits((byte)0x05,(int)(164*8));
					break;
				default:
					// Only input 1 exists; any other id throws without writing.
					throw new IndexOutOfRangeException();
			}
		}
	}
}
