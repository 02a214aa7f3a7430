/*
 * Scaled value tied to an analog output that converts between stored and shown values using up to
 * three optional factors. The factors are a per-caliber output scale, a power of ten from the
 * assigned input's FormattedValueDivider, and an input scale per input type and caliber. It tracks
 * which input is assigned to the output and, when decimals-sensitive, listens for that input's
 * decimals changes. Each change raises OnPropertyUpdated, and the scale setters and
 * DecimalsSensitive change state under the base valueLock.
 */
using System;

namespace DrareNo.SETLINE2.Devices
{
	public class ScalableOutputValue: ScalableValue
	{
		private readonly ZENRETIX_Output analogOutput;
		private ZENRETIX_Input analogInput;
		private bool decimalsSensitive;
		private decimal[,] inputScales;
		private decimal[] outputScales;
		public ScalableOutputValue(ZENRETIX_Output ao, string name, bool readOnly, decimal defaultValue, decimal defaultMin, decimal defaultMax): base(ao.Parent, name, readOnly, defaultValue, defaultMin, defaultMax) {
			analogOutput = ao;
			decimalsSensitive = false;
			outputScales = null;
			inputScales = null;
			analogInput = analogOutput.AnalogInput;
			analogOutput.InputAssignmentProperty.PropertyUpdated += AnalogInputAssignmentProperty_PropertyUpdated;
		}
		/// <summary>
		/// Indexed by the output's CaliberIndex; null turns this factor off.
		/// </summary>
		public decimal[] OutputScales { set {
				lock(valueLock) {
					outputScales = value;
					OnPropertyUpdated();
				}
			}
		}
		/// <summary>
		/// Indexed [TypeIndex, CaliberIndex] of the assigned input; null turns this factor off.
		/// </summary>
		public decimal[,] InputScales { set {
				lock(valueLock) {
					inputScales = value;
					OnPropertyUpdated();
				}
			}
		}
		public bool DecimalsSensitive {
			get { return decimalsSensitive; }
			set {
				lock(valueLock) {
					// Subscribes or unsubscribes only when the value actually flips, so setting
					// the same value again never adds a duplicate handler.
					if(!decimalsSensitive && value) {
						if(analogInput is ZENRETIX_ScalableInput) {
							((ZENRETIX_ScalableInput) analogInput).FormattedValueDecimalsProperty.PropertyUpdated += FormattedValueDecimalsProperty_PropertyUpdated;
						}
						decimalsSensitive = true;
						OnPropertyUpdated();
					} else if(decimalsSensitive && !value) {
						if(analogInput is ZENRETIX_ScalableInput) {
							((ZENRETIX_ScalableInput) analogInput).FormattedValueDecimalsProperty.PropertyUpdated -= FormattedValueDecimalsProperty_PropertyUpdated;
						}
						decimalsSensitive = false;
						OnPropertyUpdated();
					}
				}
			}
		}
		/// <summary>
		/// Moves the decimals subscription from the previously assigned input to the new one. A
		/// null or non-scalable input gets no subscription.
		/// </summary>
		private void AnalogInputAssignmentProperty_PropertyUpdated(object sender, EventArgs e) {
			if(analogInput is ZENRETIX_ScalableInput) {
				((ZENRETIX_ScalableInput) analogInput).FormattedValueDecimalsProperty.PropertyUpdated -= FormattedValueDecimalsProperty_PropertyUpdated;
			}
			analogInput = analogOutput.AnalogInput;
			if(analogInput is ZENRETIX_ScalableInput) {
				((ZENRETIX_ScalableInput) analogInput).FormattedValueDecimalsProperty.PropertyUpdated += FormattedValueDecimalsProperty_PropertyUpdated;
			}
			OnPropertyUpdated();
		}
		private void FormattedValueDecimalsProperty_PropertyUpdated(object sender, EventArgs e) {
			OnPropertyUpdated();
		}
		/// <summary>
		/// Multiplies by each enabled factor: with output scale 2, divider 1 and input scale 0.5,
		/// the value 3 becomes 3×2×10×0.5 = 30.
		/// </summary>
		protected override decimal ScaledSetter(decimal d) {
			decimal result = d;
			if(outputScales !=null) {
				decimal outScale = outputScales[analogOutput.CaliberIndex];
				result *= outScale;
			}
			if(decimalsSensitive && analogInput != null) {
				result *= (decimal) Math.Pow(10, (double) analogInput.FormattedValueDivider);
			}
			if(inputScales !=null && analogInput != null) {
				decimal inpScale = inputScales[analogInput.TypeIndex, analogInput.CaliberIndex];
				result *= inpScale;
			}
			return result;
		}
		/// <summary>
		/// Divides by the same factors, which undoes ScaledSetter, so 30 becomes 3 again. A zero
		/// scale entry makes this throw DivideByZeroException.
		/// </summary>
		protected override decimal ScaledGetter(decimal d) {
			decimal result = d;
			if(outputScales !=null) {
				decimal outScale = outputScales[analogOutput.CaliberIndex];
				result /= outScale;
			}
			if(decimalsSensitive && analogInput != null) {
				result /= (decimal) Math.Pow(10, (double) analogInput.FormattedValueDivider);
			}
			if(inputScales !=null && analogInput != null) {
				decimal inpScale = inputScales[analogInput.TypeIndex, analogInput.CaliberIndex];
				result /= inpScale;
			}
			return result;
		}
		public void RawUpdate(int value) {
			RawUpdate((decimal) value);
		}
	}
}
