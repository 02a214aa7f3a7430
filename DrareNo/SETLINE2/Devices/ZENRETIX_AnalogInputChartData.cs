/*
 * Chart data for an analog input that hands point transformation to the input's current trend.
 * UpdateWholeChart swaps in the trend, wires it to this object and signals a change. During
 * Transform the trend writes the Y range back through SetYMin and SetYMax, while the X range
 * always comes from the input's calibers.
 */
using System;
using DrareNo.SETLINE2;
using DrareNo.SETLINE2.Chart;

namespace DrareNo.SETLINE2.Devices
{
	public class ZENRETIX_AnalogInputChartData: ChartData
	{
		public ZENRETIX_AnalogInputChartData(ZENRETIX_Input ai): base() {
			analogInput = ai;
			// analogInput has to be set first because UpdateWholeChart reads its Trend.
			UpdateWholeChart();
		}
		
		#region Fields
		protected readonly ZENRETIX_Input analogInput;
		private decimal lowerLimit;
		private decimal higherLimit;
		private decimal ymin;
		private decimal ymax;
		private decimal offset = 0;
		private bool cutOffEnabled = false;
		private decimal cutOffThreshold = 0;
		private ZENRETIX_InputTrend inputTrend = null;
		#endregion
		
		#region Properties
		public override decimal TransformedYMin { get { return ymin; } }
		public void SetYMin(decimal value) {
			ymin = value;
		}
		public override decimal TransformedYMax { get { return ymax; } }
		public void SetYMax(decimal value) {
			ymax = value;
		}
		public override decimal TransformedXMin { get { return Math.Min(analogInput.LowerCaliber, analogInput.HigherCaliber); } }
		public override decimal TransformedXMax { get { return Math.Max(analogInput.LowerCaliber, analogInput.HigherCaliber); } }
		public decimal Offset { get { return offset; } set { offset = value; } }
		public virtual decimal LowerLimit { get { return lowerLimit; } set { lowerLimit = value;} }
		public virtual decimal HigherLimit { get { return higherLimit; } set { higherLimit = value;} }
		/// <summary>
		/// The caliber setters discard the value, so the calibers always reflect the input.
		/// </summary>
		public virtual decimal LowerCaliber { get { return analogInput.LowerCaliber; } set {} }
		public virtual decimal HigherCaliber { get { return analogInput.HigherCaliber; } set {} }
		public virtual decimal CutOff { get { return cutOffThreshold; } set { cutOffThreshold = value; } }
		public virtual bool CutOffEnabled { get { return cutOffEnabled; } set { cutOffEnabled = value; } }
		internal bool CutOffOrientation { get { return analogInput.CutOffOrientation; } }
		
		#endregion
		
		#region Chart data filling
		public virtual void UpdateWholeChart() {
			// The old trend is disposed so that it stops reacting to input property events.
			if(inputTrend != null) {
				inputTrend.Dispose();
			}
			inputTrend = analogInput.Trend;
			
			SortColumn = inputTrend.PreferredSortColumn;
			// Source is set before Transform and before the change notification, so the trend
			// already has its Source when it is asked to transform.
			inputTrend.Source = this;
			Transform = inputTrend;
			OnChartDataChanged();
			
			Name = analogInput.DisplayName;
		}
		public bool Editable { get { return inputTrend.Editable; } }
		#endregion
	}
}
