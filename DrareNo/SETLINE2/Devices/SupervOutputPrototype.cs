/*
 * Plots an analog output value on a supervision chart, with optional minimum and maximum bounds,
 * optional limitation bounds and bands that mark input rupture periods, and supplies per-row
 * report values. The constructor builds the min/max sliders only when either bound property is
 * supported, and always builds the limit sliders. CreateView creates the three data series. On
 * each tick UpdateChart appends points, moves the sliders and sets the Y range. BreakChart appends
 * blanks instead. Both methods share the ruptureBand field, which is non-null only while a rupture
 * period is open.
 */
using System;
using System.Drawing;
using DrareNo.SETLINE2;
using DrareNo.SETLINE2.Chart;
using System.Windows.Forms;

namespace DrareNo.SETLINE2.Devices
{

	public abstract class SupervOutputPrototype: SupervChartPrototype
	{

		/// <summary>
		/// Only this series is added to the chart control here. The minimum and maximum series feed
		/// the "_min" and "_max" report columns.
		/// </summary>
		protected SupervChartData outputChartData;

		protected SupervChartData outputMinimumChartData;

		protected SupervChartData outputMaximumChartData;

		// Slide-bars constraints limiting the output value.
		protected ChartSlider lowerLimitSlider = null;

		protected ChartSlider higherLimitSlider = null;

		protected ChartBand limitsBand = null;

		// Slide-bars clamping the output value minimum and maximum bounds.
		protected ChartSlider minimumSlider = null;

		protected ChartSlider maximumSlider = null;

		// Band controlling the output value minimum and maximum bounds.
		protected ChartBand minMaxBand = null;

		protected ChartViewIcon minIcon = null;

		protected ChartViewIcon maxIcon = null;

		protected readonly ZENRETIX_AnalogOutput output;

		/// <summary>
		/// The currently open rupture band. It is set on the first rupture tick and dropped once a
		/// normal tick or BreakChart fixes its end timestamp.
		/// </summary>
		private ChartBand ruptureBand = null;

		public SupervOutputPrototype(ZENRETIX_AnalogOutput o) : base ()
		{
			this.output = o;
			// The min/max sliders are created together when either property is supported.
			// UpdateChart touches each slider only when its own property is supported.
			if ((( InteractiveProperty) output.OutputValueMinimumProperty).IsSupported || (( InteractiveProperty) output.OutputValueMaximumProperty).IsSupported)
				CreateMinMax();
			CreateLimits();
		}

		protected override void CreateView()
		{
			base.CreateView();
			outputChartData = new SupervChartData();
			outputMinimumChartData = new SupervChartData();
			outputMaximumChartData = new SupervChartData();
			this.supervChartView.ChartControl.Add(outputChartData);
		}

		// Override it to support other minimum and maximum properties
		protected virtual void CreateMinMax()
		{
			minimumSlider = new ChartSlider(true);
			maximumSlider = new ChartSlider(true);
			supervChartView.ChartControl.Add(minimumSlider);
			supervChartView.ChartControl.Add(maximumSlider);
			minIcon = new ChartViewIcon(minimumSlider);
			this.supervChartView.Add(minIcon);
			maxIcon = new ChartViewIcon(maximumSlider);
			this.supervChartView.Add(maxIcon);
			minMaxBand = new ChartBand(minimumSlider, maximumSlider);
			// Shades the area outside the minimum and maximum sliders.
			minMaxBand.FillMethod = ChartBand.FillMethods.ABOVE_AND_BELOW_SLIDERS;
			supervChartView.ChartControl.Add(minMaxBand);
		}

		// Override it to support customized limitations type
		protected virtual void CreateLimits()
		{
			// One dashed purple pen is shared by both limit sliders.
			Pen p = new Pen(Color.Purple);
			p.DashPattern = new float[] {6, 6};
			lowerLimitSlider = new ChartSlider(true);
			lowerLimitSlider.LinePen = p;
			higherLimitSlider = new ChartSlider(true);
			higherLimitSlider.LinePen = p;
			supervChartView.ChartControl.Add(lowerLimitSlider);
			supervChartView.ChartControl.Add(higherLimitSlider);
			limitsBand = new ChartBand(lowerLimitSlider, higherLimitSlider);
			limitsBand.Brush = new TextureBrush(ZENRETIX_Resources.PurpleStripes);
			limitsBand.FillMethod = ChartBand.FillMethods.ABOVE_AND_BELOW_SLIDERS;
			supervChartView.ChartControl.Add(limitsBand);
		}

		/// <summary>
		/// Empties all three series and removes the vertical bands and sliders. It then resets the
		/// view to X 0..1 and Y from the output value's Minimum to its Maximum. The ruptureBand
		/// field itself is left as it is.
		/// </summary>
		public override void Clear()
		{
			outputChartData.RemoveAllPoints();
			outputMinimumChartData.RemoveAllPoints();
			outputMaximumChartData.RemoveAllPoints();
			supervChartView.ChartControl.RemoveAllVerticalBands();
			supervChartView.RemoveAllVerticalSliders();
			decimal yMinimum = this.output.OutputValueProperty.Minimum;
			decimal yMaximum = this.output.OutputValueProperty.Maximum;
			supervChartView.ChartControl.SetView(decimal.Zero, yMinimum, decimal.One, yMaximum);
		}

		/// <summary>
		/// Special raw measurement value that can be associated with rupture state.
		/// </summary>
		public virtual decimal RuptureValue
		{
			get
			{
				// UpdateChart compares this against the input's raw value, and subclasses can
				// override it.
				return 100000;
			}
		}

		public override int PointsCount
		{
			get
			{
				return outputChartData.PointsCount;
			}
		}

		public ChartPoint GetPoint(int index)
		{
			return outputChartData.GetPoint(index);
		}

		/// <summary>
		/// Timestamps come from the X of the output series, so row indices follow that series.
		/// </summary>
		public override decimal GetTimestamp(int index)
		{
			ChartPoint p = GetPoint(index);
			return p.X;
		}

		protected virtual ChartBand CreateRuptureBand(ChartView dst)
		{
			// These sliders are built with false, unlike the true used for the threshold sliders.
			// The band between them spans from the rupture start timestamp to the rupture end
			// timestamp.
			ChartSlider cs1 = new ChartSlider(false);
			ChartSlider cs2 = new ChartSlider(false);
			ChartBand bd;
			bd = new ChartBand(cs1, cs2);
			bd.Brush = new TextureBrush(ZENRETIX_Resources.RuptureAltBrush);
			dst.ChartControl.Add(cs1);
			dst.ChartControl.Add(cs2);
			dst.ChartControl.Add(bd);
			return bd;
		}

		public override void UpdateValue(Control c)
		{
			// "F4" gives four decimals, so 1.5 is shown as "1.5000" in the current culture.
			c.Text = this.output.OutputValueProperty.Value.ToString("F4");
		}

		public virtual void UpdateValue(Control c, Control min, Control max)
		{
			UpdateValue(c);
			min.Text = this.output.OutputValueMinimumProperty.Value.ToString("F4");
			max.Text = this.output.OutputValueMaximumProperty.Value.ToString("F4");
		}

		public override void BreakChart(decimal timestamp)
		{
			// Any open rupture band ends at the break timestamp, so the next rupture starts a new
			// band.
			if (ruptureBand != null)
			{
				ruptureBand.Slider2.Position = timestamp;
				ruptureBand = null;
			}
			outputChartData.AddBlank(timestamp, this.output.OutputValueProperty.Value);
			if ((( InteractiveProperty) output.OutputValueMinimumProperty).IsSupported)
				outputMinimumChartData.AddBlank(timestamp, this.output.OutputValueMinimumProperty.Value);
			if ((( InteractiveProperty) output.OutputValueMaximumProperty).IsSupported)
				outputMaximumChartData.AddBlank(timestamp, this.output.OutputValueMaximumProperty.Value);
		}

		public override void UpdateChart(decimal timestamp)
		{
			// A rupture counts only when simulation is off and the raw value exactly equals
			// RuptureValue. For example, rupture ticks at 10, 11 and 12 followed by a normal tick
			// at 13 yield one band from 10 to 13.
			if (!(this.output.AnalogInput.SimulationEnabled) && (this.output.AnalogInput.FormattedValueProperty.RawValue == RuptureValue))
			{
				if (ruptureBand == null)
				{
					ruptureBand = CreateRuptureBand(supervChartView);
					ruptureBand.Slider1.Position = timestamp;
				}
				ruptureBand.Slider2.Position = timestamp;
			}
			else
			{
				if (ruptureBand != null)
				{
					ruptureBand.Slider2.Position = timestamp;
					ruptureBand = null;
				}
			}
			outputChartData.AddPoint(timestamp, this.output.OutputValueProperty.Value);
			if ((( InteractiveProperty) output.OutputValueMinimumProperty).IsSupported)
			{
				minimumSlider.Position = this.output.OutputValueMinimumProperty.Value;
				outputMinimumChartData.AddPoint(timestamp, this.output.OutputValueMinimumProperty.Value);
			}
			if ((( InteractiveProperty) output.OutputValueMaximumProperty).IsSupported)
			{
				maximumSlider.Position = this.output.OutputValueMaximumProperty.Value;
				outputMaximumChartData.AddPoint(timestamp, this.output.OutputValueMaximumProperty.Value);
			}
			// With limitation off, YMin and YMax start at the opposite extremes, so the Math.Min
			// and Math.Max calls below take the bound values outright. For example, min 0 and max
			// 10 give a range of 0..10. With limits of 20 and 5 and a supported minimum of 0, YMin
			// becomes 0 and YMax becomes 20.
			if (this.output.OutputLimitation)
			{
				lowerLimitSlider.Position = output.LowerLimit;
				higherLimitSlider.Position = output.HigherLimit;
				lowerLimitSlider.LineVisible = true;
				higherLimitSlider.LineVisible = true;
				limitsBand.Visible = true;
				outputChartData.YMin = Math.Min(lowerLimitSlider.Position, higherLimitSlider.Position);
				outputChartData.YMax = Math.Max(lowerLimitSlider.Position, higherLimitSlider.Position);
			}
			else
			{
				lowerLimitSlider.LineVisible = false;
				higherLimitSlider.LineVisible = false;
				limitsBand.Visible = false;
				outputChartData.YMin = decimal.MaxValue;
				outputChartData.YMax = decimal.MinValue;
			}
			if ((( InteractiveProperty) output.OutputValueMinimumProperty).IsSupported)
				outputChartData.YMin = Math.Min(outputChartData.YMin, this.output.OutputValueMinimumProperty.Value);
			if ((( InteractiveProperty) output.OutputValueMaximumProperty).IsSupported)
				outputChartData.YMax = Math.Max(outputChartData.YMax, this.output.OutputValueMaximumProperty.Value);
		}

		/// <summary>
		/// Specify the string data that must be passed as row and column values.
		/// </summary>
		/// <param name="tableRow"></param>
		/// <param name="rowIndex"></param>
		public override void UpdateReport(DrareNo.SETLINE2.ReportGroup tableRow, int rowIndex)
		{
			// This writes up to three columns: ReportKey, ReportKey plus "_min" and ReportKey plus
			// "_max". A row missing from a series gives an empty cell.
			try
			{
				ChartPoint p = outputChartData.GetPoint(rowIndex);
				tableRow.SetValue(this.ReportKey, p.Y.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
			catch (ArgumentOutOfRangeException)
			{
				tableRow.SetValue(this.ReportKey, "");
			}
			if ((( InteractiveProperty) output.OutputValueMinimumProperty).IsSupported)
			{
				try
				{
					ChartPoint p0 = outputMinimumChartData.GetPoint(rowIndex);
					tableRow.SetValue(this.ReportKey + "_min", p0.Y.ToString(System.Globalization.CultureInfo.InvariantCulture));
				}
				catch (ArgumentOutOfRangeException)
				{
					tableRow.SetValue(this.ReportKey + "_min", "");
				}
			}
			if ((( InteractiveProperty) output.OutputValueMaximumProperty).IsSupported)
			{
				try
				{
					ChartPoint p1 = outputMaximumChartData.GetPoint(rowIndex);
					tableRow.SetValue(this.ReportKey + "_max", p1.Y.ToString(System.Globalization.CultureInfo.InvariantCulture));
				}
				catch (ArgumentOutOfRangeException)
				{
					tableRow.SetValue(this.ReportKey + "_max", "");
				}
			}
		}

		/// <summary>
		/// This is the column key that UpdateReport uses, and the base for the "_min" and "_max"
		/// columns.
		/// </summary>
		protected abstract string ReportKey
		{
			get;
		}

		/// <summary>
		/// The null checks cover the min/max items, which are not always created. Only the rupture
		/// band that is still open is referenced here.
		/// </summary>
		public override void Dispose()
		{
			if (outputChartData != null)
			outputChartData.Dispose();
			if (outputMinimumChartData != null)
				outputMinimumChartData.Dispose();
			if (outputMaximumChartData != null)
				outputMaximumChartData.Dispose();
			if (lowerLimitSlider != null)
				lowerLimitSlider.Dispose();
			if (higherLimitSlider != null)
				higherLimitSlider.Dispose();
			if (limitsBand != null)
				limitsBand.Dispose();
			if (minimumSlider != null)
				minimumSlider.Dispose();
			if (maximumSlider != null)
				maximumSlider.Dispose();
			if (minMaxBand != null)
				minMaxBand.Dispose();
			if (minIcon != null)
				minIcon.Dispose();
			if (maxIcon != null)
				maxIcon.Dispose();
			if (ruptureBand != null)
				ruptureBand.Dispose();
			base.Dispose();
		}

	}

}
