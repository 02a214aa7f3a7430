/*
 * Charts a decimal counter over time: each UpdateChart call appends a point whose X is the given
 * timestamp and whose Y is the counter's current value. The series object is created in
 * CreateView, so Clear, PointsCount, GetPoint and UpdateChart need CreateView to have run first.
 * The report methods read stored points back by row index and format their Y for a report row.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DrareNo.SETLINE2;
using DrareNo.SETLINE2.Chart;

namespace DrareNo.SETLINE2.Devices
{
	public abstract class SupervCounterPrototype : SupervChartPrototype
	{
		public SupervChartData counterChartData;
        /// <summary>
        /// Stays null when the parameterless constructor is used.
        /// </summary>
        private InteractiveDecimal counterValueProperty = null;

		protected SupervCounterPrototype() {}

        public SupervCounterPrototype(InteractiveDecimal counterValueProperty)
			: base(0)
		{
            this.counterValueProperty = counterValueProperty;
        }

        protected virtual InteractiveDecimal CounterValueProperty
        {
            get
            {
                return counterValueProperty;
            }
        }

		protected override void CreateView()
		{
			base.CreateView();

			// Created here rather than in a constructor, so it is null until the view exists.
			counterChartData = new SupervChartData();
			supervChartView.ChartControl.Add(counterChartData);
		}

		public override void Clear()
		{
			counterChartData.RemoveAllPoints();
			supervChartView.ChartControl.RemoveAllVerticalBands();
			supervChartView.RemoveAllVerticalSliders();
			// Resets the visible area to DefaultView, which is the unit rectangle unless a
			// subclass overrides it.
			supervChartView.ChartControl.SetView(DefaultView);
		}

		protected virtual RectangleF DefaultView { get { return new RectangleF(0.0f, 0.0f, 1.0f, 1.0f); } }

		public override int PointsCount { get { return counterChartData.PointsCount; } }

		public ChartPoint GetPoint(int index) { return counterChartData.GetPoint(index); }

		public override SupervChartData ChartData { get { return counterChartData; } }

		public override decimal GetTimestamp(int index)
		{
			ChartPoint chartPoint = GetPoint(index);
			// The point's X holds the timestamp passed to UpdateChart.
			return (chartPoint.X);
		}

		public override void UpdateChart(decimal timestamp)
		{
			// Samples the counter's value at the moment of the call and stores it against the
			// timestamp.
			counterChartData.AddPoint(timestamp, counterValueProperty.Value);
		}

		public override string ReportKey { get { return ""; } }

		public override void UpdateReport(ReportGroup tableRow, int rowIndex) {
			try
			{
				ChartPoint cp = counterChartData.GetPoint(rowIndex);
				// "F" with the invariant culture gives a fixed-point string with a period
				// separator and two decimals; e.g. 12.5 becomes "12.50".
				tableRow.SetValue(ReportKey, cp.Y.ToString("F", CultureInfo.InvariantCulture));
			}
			catch (ArgumentOutOfRangeException)
			{
				// If the lookup throws ArgumentOutOfRangeException, the cell is written empty, and
				// the report goes on.
				tableRow.SetValue(ReportKey, "");
			}
		}
		public override void UpdateReport(ReportGroup tableRow, int rowIndex, string decimalFormat)
		{
			try
			{
				ChartPoint cp = counterChartData.GetPoint(rowIndex);
				// Same as the overload above, but with a format string supplied by the caller.
				tableRow.SetValue(ReportKey, cp.Y.ToString(decimalFormat, CultureInfo.InvariantCulture));
			}
			catch (ArgumentOutOfRangeException)
			{
				tableRow.SetValue(ReportKey, "");
			}
		}
		public override void UpdateValue(Control c) { }

		public override void BreakChart(decimal timestamp) {}


		public override void Dispose()
		{
			// Covers the case where the view, and with it the series, was never created.
			if (counterChartData != null)
			{
				counterChartData.Dispose();
			}
			base.Dispose();
		}
	}
}
