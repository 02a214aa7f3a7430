using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DrareNo.SETLINE2.Chart {
	public class ChartAxis {
		/// <summary>
		/// specifies the direction of this axis
		/// </summary>
		public enum Direction {
			X,
			Y
		}

		public enum MarksTypes {
			as_integer,
			as_time
		}

		// #Dots in x-direction, we want, at least, between two chart marks
		const int minWidthBetweenMarks = 80;
		// #Dots in y-direction, we want, at least, between two chart marks
		const int minHeightBetweenMarks = 80;

		private List<ChartPoint> marks = new List<ChartPoint>();   // A list of all marks to be drawn on this axis
		private int precision = 0;
		private readonly ChartControl chartControl; // Control this axis lives in
		private readonly Direction axisDirection;   // Direction of this axis
		private string title = null;    // Title of the axis
		public DateTime startDisplayingTime = DateTime.Now;

		public ChartAxis(ChartControl cc, Direction dir) {
			chartControl = cc;
			axisDirection = dir;
		}

		/// <summary>
		/// A list of all the charts visible in the chartControl
		/// </summary>
		private List<ChartData> Charts {
			get{
				List<ChartData> list = new List<ChartData>(chartControl.Charts);
				// Every chart uses the X axis, but a Y axis only covers the charts assigned to it.
				if (axisDirection == Direction.Y){
					foreach(ChartData cd in chartControl.Charts){
						if (chartControl.yAxisOf(cd) != this){
							list.Remove(cd);
						}
					}
				}
				return list;
			}
		}

		/// <summary>
		/// Translates a screen coordinate to the chart system
		/// <param name="p">Non-Transformed!</param>
		/// </summary>
		public decimal ScreenToChart(int p) {
			// Reversed calculation to ChartToScreen !
			if (axisDirection == Direction.X) {
				p -= chartControl.PaintLeft;
				decimal per = p / (decimal)chartControl.PaintWidth;
				return ViewStart + per * ViewLength;
			}
			else {
				// Reverse: The lower screen point means higher chart point
				p = chartControl.PaintBottom - p;
				decimal per = p / (decimal)chartControl.PaintHeight;
				return ViewStart + per * ViewLength;
			}
		}

		/// <summary>
		/// Translates a chart coordinate to the screen coordinates.
		/// </summary>
		public int ChartToScreen(decimal p) {
			if (axisDirection == Direction.X) {
				// Xmin Xmax
				// 0    Width
				decimal percent = (p - ViewStart) / ViewLength;
				return chartControl.PaintLeft + (int)Math.Round( chartControl.PaintWidth * percent );
			}
			else {
				// Ymin  Ymax
				// Height  0
				decimal percent = (p - ViewStart) / ViewLength;
				// The percentage is inverted because higher chart values lie nearer the top of the
				// screen.
				return chartControl.PaintTop + (int)Math.Round( chartControl.PaintHeight * (1 - percent) );
			}
		}

		public enum ViewModes {
			FullView,
			SlidingView,
			FixedView
		}
		// FullView:    The whole range of the chart is visible at all times
		// SlidingView: The last "n" values of the chart are visible at all times
		// FixedView:   The user can zoom in and out of the chart

		// the minimum size of the portion of chart to be shown, useful when relocation occurs 
		// at front of axis (e.g. root locus position axis on start at zero)
		private decimal minViewportSize = 0;

		// Defines the visible area of the chart
		private decimal viewportMin = 0;
		private decimal viewportMax = 1.0M;

		private ViewModes viewMode = ViewModes.FullView;
		private decimal slidingView = 0;	// Number of values to be shown in the sliding windows view mode
		private decimal fixedMin = 0;	// Current minimum of a fixed view
		private decimal fixedMax = 0;	// Current maximum of a fixed view
		private decimal fixedPercentage = -1;	// Offset percentage


		public ViewModes ViewMode {
			get { return viewMode; }
		}

		public void SetFullView() {
			viewMode = ViewModes.FullView;
			UpdateView();
		}

		public void SetSlidingView(decimal window) {
			slidingView = window;
			viewMode = ViewModes.SlidingView;
			UpdateView();
		}

		/// <summary>
		/// Sets the chart into FixedView mode if it is not already in this mode.
		/// Sets the range of the view to minValue and maxValue.
		/// </summary>
		public void SetFixedView(decimal min, decimal max) {
			viewMode = ViewModes.FixedView;
			fixedMin = min;
			fixedMax = max;
			fixedPercentage = -1;
			UpdateView();
		}

		/// <summary>
		/// Moves the view along the chart allowing the chart to be scrolled.
		/// Only available in FixedView.
		/// Value should be in range [0;1]
		/// 0 means: Start at the very start of the chart
		/// 1 means: Start in a way that the chart just fits within the view at the end
		/// </summary>
		public void SetFixedView(decimal percentage) {
			viewMode = ViewModes.FixedView;
			fixedPercentage = percentage;
			UpdateView();
		}

		/// <summary>
		/// Iterates over all charts in the list and calculates the boundaries depending
		/// on the viewMode
		/// </summary>
		internal void UpdateView() {
			// Get minimum and maximum of all charts
			decimal min = Decimal.MaxValue;
			decimal max = Decimal.MinValue;

			// Calc boundaries depending on view mode
			bool visible = false;
			List<ChartData> charts = Charts;
			if (charts.Count > 0) {
				foreach (ChartData chart in charts) {
					if (chart.Visible) {
						visible = true;
						if (axisDirection == Direction.X) {
							min = Math.Min(min, chart.TransformedXMin);
							max = Math.Max(max, chart.TransformedXMax);
						}
						else {
							min = Math.Min(min, chart.TransformedYMin);
							max = Math.Max(max, chart.TransformedYMax);
						}
					}
				}
			}

			// With no visible chart the view falls back to [0, 1].
			if (!visible) {
				min = 0;
				max = 1;
			}

			switch (viewMode) {
				case ViewModes.FullView:
					// Show [min, max]
					break;
				case ViewModes.SlidingView:
					UpdateSlidingView(ref min, ref max);
					break;
				case ViewModes.FixedView:
					UpdateFixedView(ref min, ref max);
					break;
			}

			// The view is widened evenly on both sides up to the minimum size; e.g. [0, 2] with
			// minimum 10 becomes [-4, 6].
			if (minViewportSize > 0)
			{
				if ((max - min) < minViewportSize)
				{
					// viewport not large enough, extend it
					decimal extension = minViewportSize;
					extension -= (max - min);
					extension /= 2;
					min -= extension;
					max += extension;
				}
			}

			// A zero-length view would divide by zero in the coordinate conversions, so it is
			// widened by one on each side.
			if (min == max) {
				min--;
				max++;
			}

			viewportMin = min;
			viewportMax = max;
		}

		private void UpdateFixedView(ref decimal min, ref decimal max) {
			if (fixedPercentage >= 0) {
				decimal viewLength = viewportMax - viewportMin;
				decimal fullLength = max - min;
				// The scroll range is the part of the data that does not fit in the current view;
				// it is zero when the data fits entirely.
				fullLength = Math.Max(fullLength-viewLength, 0);
				// The new start is measured from zero, not from the data minimum.
				fixedMin = fullLength * fixedPercentage;	// New Start
				fixedMax = fixedMin + viewLength;			// New End
				Console.Out.WriteLine("FixedPercentage=" + fixedPercentage);
				// Scrolling to 99% or more switches to SlidingView so the view keeps following new
				// values.
				if (fixedPercentage >= 0.99M)
				{
					if (slidingView <= 0) slidingView = viewLength;
					viewMode = ViewModes.SlidingView;
				}
				// The percentage is consumed once; later updates reuse the stored fixedMin and
				// fixedMax.
				fixedPercentage = -1;
			}

			min = fixedMin;
			max = fixedMax;
		}
		private void UpdateSlidingView(ref decimal min, ref decimal max) {
			decimal length = max - min;
			// The window ends at the data length and never starts below zero; e.g. length 150 with
			// a window of 100 shows [50, 150].
			decimal newMin = Math.Max(length - slidingView, 0);
			min = newMin;
			max = min + slidingView;
		}

		/// <summary>
		/// Represents the minimum value that is visible on this axis.
		/// Changing this value may change the value of ViewEnd.
		/// </summary>
		public decimal ViewStart {
			get { return viewportMin; }
            internal set { viewportMin = value; }
		}

		/// <summary>
		/// Represents the maximum value that is visible on this axis.
		/// Changing this value may change the value of ViewStart.
		/// </summary>
		public decimal ViewEnd {
			get { return viewportMax; }
            internal set { viewportMax = value; }
		}

		public decimal ViewLength {
			get { return viewportMax - viewportMin; }
		}

		public decimal MinViewLength
		{
			set
			{
				// A negative minimum length is rejected; zero disables the minimum.
				if (value < 0) throw new ArgumentException();
				minViewportSize = value;
				UpdateView();
			}
			get { return minViewportSize; }
		}




		private MarksTypes marksType = MarksTypes.as_integer;
		public MarksTypes MarksType
		{
			set { marksType = value; }
			get { return marksType; }
		}

		/// <summary>
		/// Converts a decimal value to this axis' string representation
		/// </summary>
		public string ToString(decimal value) {
			return ToString(value, precision);
		}
		public string ToString(decimal value, decimal decimals) {
			switch (marksType)
			{
				case MarksTypes.as_integer:
					return value.ToString("F" + decimals.ToString());
				case MarksTypes.as_time:
					// The value is taken as seconds added to the start clock time; the fractional
					// part is dropped by the int cast.
					TimeSpan t = new TimeSpan(startDisplayingTime.Hour, startDisplayingTime.Minute, startDisplayingTime.Second + (int)value);
					return t.ToString();
			}
			return value.ToString("F" + decimals.ToString());
		}

		public string Title {
			get { return title; }
			set { title = value; }
		}

		public int Decimals {
			get { return precision; }
		}

		internal void ComputeMarks() {
			if (axisDirection == Direction.X) {
				// The number of marks that fit is the paint size divided by the minimum spacing in
				// dots; e.g. 800 px allows 10 marks.
				marks = ComputeMarks(chartControl.PaintWidth/minWidthBetweenMarks, ViewLength, chartControl.PaintWidth, ViewStart, ViewEnd, ref precision);
			}
			else {
				marks = ComputeMarks(chartControl.PaintHeight/minHeightBetweenMarks, ViewLength, chartControl.PaintHeight, ViewStart, ViewEnd, ref precision);
			}
		}

		public List<ChartPoint> Marks {
			get { return marks; }
		}

		protected virtual List<ChartPoint> ComputeMarks(int divider, decimal viewSize, int controlSize, decimal vpMin, decimal vpMax, ref int precision) {
			List<ChartPoint> ml = new List<ChartPoint>();
			// Too little space for even one mark, or an empty view, yields an empty list.
			if (divider <= 0 || viewSize <= 0) {
				// Unable to compute marks
				return ml;
			}

			precision = 0;

			// Calculate number of decimals we want to show in labels
			decimal decim = viewSize / (decimal)controlSize;
			// Precision is the number of decimals needed so one pixel's worth of value shows a
			// change; e.g. 0.5 units across 1000 px gives 0.0005 per px, so 4 decimals.
			while (decim < 1) {
				decim = decim * 10;
				precision++;
			}

			// Find minimum distance between marks
			decimal minDist = viewSize/divider;

			// Calculate number of decimals we want to show in labels
			decimal decimalFactor = 1;
			// minDist is scaled into [1, 5] while decimalFactor keeps its magnitude; e.g. 0.037
			// becomes 3.7 with factor 0.01, so the step below is 5 * 0.01 = 0.05.
			while (minDist < 1) {
				minDist = minDist * 10;
				decimalFactor = decimalFactor / 10;
			}

			// Normalize number to at most 5
			while (minDist > 5) {
				minDist = minDist / 10;
				decimalFactor = decimalFactor * 10;
			}

			// Round minDist
			decimal rounded = Math.Round(minDist) * decimalFactor;

			// Calculate the '1's to put between two marks
			decimal step = 1 * decimalFactor;
			// A normalized distance up to 2 gives a step of 2, up to 5 a step of 5, otherwise 1,
			// all scaled by decimalFactor.
			if (minDist <= 2) {
				step = 2 * decimalFactor;
			}
			else if (minDist <= 5) {
				step = 5 * decimalFactor;
			}

			ml.Add(new ChartPoint(vpMin, 0)); // Assure visibility of endings
			// The first candidate mark is the smallest multiple of step at or above vpMin.
			decimal start = (decimal)Math.Ceiling(vpMin / step) * step;
			decimal x;
			decimal ratio = controlSize / viewSize;
			while (start <= vpMax) {
				// Both endpoints are always added, so the list holds at least two points even when
				// no interior step survives the filter below.
				if ((start - rounded) >= Math.Round(vpMin,precision)) {
					if ((start + rounded) <= Math.Round(vpMax,precision)) {
						x = (start - vpMin) * ratio;
						ChartPoint p = new ChartPoint(start, x);
						ml.Add(p);
					}
				}
				start += step;
			}
			ml.Add(new ChartPoint(vpMax, (vpMax - vpMin) * ratio));
			return ml;
		}
	}
}
