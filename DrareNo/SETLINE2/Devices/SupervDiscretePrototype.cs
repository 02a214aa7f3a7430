/*
 * Charts a boolean property over time as numeric points. UpdateChart maps true and false to the
 * overridable TrueValue and FalseValue and appends the result at the given timestamp. The series
 * exists only after CreateView, so the other chart members need that call first. Reports map each
 * stored Y back to "1" or "0" by comparing it with the same two values.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DrareNo.SETLINE2;
using DrareNo.SETLINE2.Chart;

namespace DrareNo.SETLINE2.Devices
{
	public abstract class SupervDiscretePrototype : SupervChartPrototype
	{
		public SupervChartData discreteChartData;
		/// <summary>
		/// Null when the parameterless constructor is used; UpdateChart reads it through the
		/// virtual DiscreteValueProperty, so a subclass can supply the source instead.
		/// </summary>
		private InteractiveBoolean discreteValueProperty = null;

		protected SupervDiscretePrototype() {}
		public SupervDiscretePrototype(InteractiveBoolean discrete) : base(0)
        {
            discreteValueProperty = discrete;
		}

        protected virtual InteractiveBoolean DiscreteValueProperty
        {
            get
            {
                return discreteValueProperty;
            }
        }

		protected override void CreateView()
		{
			base.CreateView();
			discreteChartData = new SupervChartData();
			supervChartView.ChartControl.Add(discreteChartData);
		}

		public override void Clear()
		{
			discreteChartData.RemoveAllPoints();
			supervChartView.ChartControl.RemoveAllVerticalBands();
			supervChartView.RemoveAllVerticalSliders();
			supervChartView.ChartControl.SetView(DefaultView);
		}

		/// <summary>
		/// The default visible area is the unit square, which matches the default levels of 0 and
		/// 1.
		/// </summary>
		protected virtual RectangleF DefaultView { get { return new RectangleF(0.0f, 0.0f, 1.0f, 1.0f); } }

		public override int PointsCount { get { return discreteChartData.PointsCount; } }

		public ChartPoint GetPoint(int index) { return discreteChartData.GetPoint(index); }

		public override SupervChartData ChartData { get { return discreteChartData; } }

		public override decimal GetTimestamp(int index)
		{
			ChartPoint chartPoint = GetPoint(index);
			return (chartPoint.X);
		}

		public override void UpdateValue(Control c) {}

		public override void BreakChart(decimal timestamp) {}

		public override void UpdateChart(decimal timestamp)
		{
			// Subclasses can move the two levels; the report still decodes them because it
			// compares against the same properties.
			decimal newItemValue = DiscreteValueProperty.Value ? TrueValue : FalseValue;
			discreteChartData.AddPoint(timestamp, newItemValue);
		}
		protected virtual decimal TrueValue { get { return 1; } }
		protected virtual decimal FalseValue { get { return 0; } }

		public override string ReportKey { get { return ""; } }

		public override void UpdateReport(ReportGroup tableRow, int rowIndex)
		{
			try
			{
				ChartPoint cp = discreteChartData.GetPoint(rowIndex);
				decimal val = cp.Y;
				// Stays "NaN" when the stored Y equals neither level, e.g. if TrueValue or
				// FalseValue return different numbers than when the point was stored.
				string printVal = "NaN";

				// Example: with TrueValue overridden to 3, a stored 3 prints "1".
				if (val == TrueValue)
				{
					printVal = "1";
				}
				else if (val == FalseValue)
				{
					printVal = "0";
				}
				
				tableRow.SetValue(ReportKey, printVal);
			}
			catch (ArgumentOutOfRangeException)
			{
				// An ArgumentOutOfRangeException from the lookup writes an empty cell.
				tableRow.SetValue(ReportKey, "");
			}
		}

		public override void Dispose()
		{
			// The series is null if CreateView never ran.
			if (discreteChartData != null)
			{
				discreteChartData.Dispose();
			}
			base.Dispose();
		}

	}
}
