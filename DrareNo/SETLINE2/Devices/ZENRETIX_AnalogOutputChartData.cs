/*
 * Supplies chart ranges for an analog output. The X axis spans the input bounds stored here, which
 * default to 0..1. The Y axis spans the output's caliber, read live from the
 * ZENRETIX_AnalogOutput. The constructor installs a LineOutputTrend as the transform, with this
 * object as its source, and then raises the change notification so the chart picks up the initial
 * ranges.
 */
using DrareNo.SETLINE2.Chart;

namespace DrareNo.SETLINE2.Devices
{
	public class ZENRETIX_AnalogOutputChartData : ChartData
	{
		protected readonly ZENRETIX_AnalogOutput analogOutput;

		protected ZENRETIX_Input analogInput;

		private decimal lowerInput = 0;
		private decimal higherInput = 1;

		private decimal lowerLimit = 0;
		private decimal higherLimit = 1;

		private bool outputLimitationEnabled = false;

		public ZENRETIX_AnalogOutputChartData(ZENRETIX_AnalogOutput ao)
			: base()
		{
			this.analogOutput = ao;
			// Takes the entry at [1] of the parent's AnalogInputs, so ao and its Parent must be
			// non-null when this runs.
			this.analogInput = ao.Parent.AnalogInputs[1];

			ZENRETIX_OutputTrend ct = new LineOutputTrend();
			ct.Source = this;
			this.Transform = ct;
			// Raised only after Transform is assigned, so listeners already see the trend in
			// place.
			this.OnChartDataChanged();
		}

		public override decimal TransformedXMin
		{
			get
			{
				// Min and Max keep the range ordered even when the bounds are reversed, e.g.
				// lowerInput 5 and higherInput 2 give an X range of 2..5.
				return System.Math.Min(lowerInput, higherInput);
			}
		}

		public override decimal TransformedXMax
		{
			get
			{
				return System.Math.Max(lowerInput, higherInput);
			}
		}

		public override decimal TransformedYMin
		{
			get
			{
				// The caliber is read from analogOutput on every query, so changes made there show
				// up without updating this object.
				return System.Math.Min(LowerCaliber, HigherCaliber);
			}
		}

		public override decimal TransformedYMax
		{
			get
			{
				return System.Math.Max(LowerCaliber, HigherCaliber);
			}
		}

		protected internal virtual decimal LowerInput
		{
			get
			{
				return lowerInput;
			}

			set
			{
				// Only stores the value; the Transformed ranges read it on their next query.
				this.lowerInput = value;
			}
		}

		internal decimal LowerCaliber
		{
			get
			{
				return this.analogOutput.LowerCaliber;
			}
		}

		internal decimal HigherCaliber
		{
			get
			{
				return this.analogOutput.HigherCaliber;
			}
		}

		protected internal virtual decimal HigherInput
		{
			get
			{
				return higherInput;
			}

			set
			{
				this.higherInput = value;
			}
		}

		protected internal virtual decimal LowerLimit
		{
			get
			{
				return lowerLimit;
			}

			set
			{
				this.lowerLimit = value;
			}
		}

		protected internal virtual decimal HigherLimit
		{
			get
			{
				return higherLimit;
			}

			set
			{
				this.higherLimit = value;
			}
		}

		protected internal virtual bool OutputLimitationEnabled
		{
			get
			{
				return outputLimitationEnabled;
			}

			set
			{
				this.outputLimitationEnabled = value;
			}
		}
	}
}
