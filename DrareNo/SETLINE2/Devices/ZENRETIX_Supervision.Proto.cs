/*
 * Plots supervision readings over time for one input, or for four inputs at once, and writes them
 * back into report rows. CreateView or CreateViewMultiple builds the chart series and adds them to
 * the shared supervChartView. After that, UpdateChart or UpdateMultipleChart is called with a
 * timestamp on each tick to append points. A raw reading equal to RuptureValue, OverflowValue or
 * UnderflowValue is stored as a blank at that value instead of a point. In single mode it also
 * opens a textured band that stretches until the reading changes or BreakChart runs. Minimum and
 * maximum readings move two sliders with a filled band between them, and UpdateReport and
 * UpdateText turn stored points and current values into text.
 */
using System;
using DrareNo.SETLINE2;
using DrareNo.SETLINE2.Chart;
using System.Globalization;

using System.Drawing;
using System.Drawing.Printing;

using System.Windows.Forms;
using DrareNo.SETLINE2.Devices;


namespace DrareNo.SETLINE2.Devices
{
	/// <summary>
	/// Subclasses supply ReportKey and use either the single set (CreateView, Clear, UpdateChart)
	/// or the multiple set (CreateViewMultiple, ClearMultiple, UpdateMultipleChart). CreateView
	/// leaves the fields of inputs 2 to 4 null, so calling a multiple method after it dereferences
	/// null.
	/// </summary>
	public abstract class SupervInputPrototype : SupervChartPrototype

	{
		/// <summary>
		/// Series of the first input's readings; PointsCount, GetPoint and GetTimestamp all read
		/// from it.
		/// </summary>
		public SupervChartData inputChartData = null;
		/// <summary>
		/// The minimum, maximum and average series are filled alongside the value series, but
		/// neither view method adds them to the chart control. They only keep history for
		/// UpdateReport.
		/// </summary>
		protected SupervChartData inputMinimumChartData = null;
		protected SupervChartData inputMaximumChartData = null;
		protected SupervChartData inputAverageChartData = null;
		/// <summary>
		/// Series 2 to 4 and their companions exist only after CreateViewMultiple.
		/// </summary>
		public SupervChartData inputChartData2 = null;
		protected SupervChartData inputMinimumChartData2 = null;
		protected SupervChartData inputMaximumChartData2 = null;
		protected SupervChartData inputAverageChartData2 = null;
		public SupervChartData inputChartData3 = null;
		protected SupervChartData inputMinimumChartData3 = null;
		protected SupervChartData inputMaximumChartData3 = null;
		protected SupervChartData inputAverageChartData3 = null;
		public SupervChartData inputChartData4 = null;
		protected SupervChartData inputMinimumChartData4 = null;
		protected SupervChartData inputMaximumChartData4 = null;
		protected SupervChartData inputAverageChartData4 = null;

		/// <summary>
		/// Report column key; the minimum, maximum and average columns append "_min", "_max" and
		/// "_avg" to it.
		/// </summary>
		protected abstract string ReportKey { get; }

		/// <summary>
		/// A non-null band means an episode of that sentinel reading is still open, and UpdateChart
		/// keeps moving its end slider; the field is nulled when the episode ends.
		/// </summary>
		private ChartBand ruptureBand = null;
		private ChartBand overflowBand = null;
		private ChartBand underflowBand = null;
		/// <summary>
		/// Source of the first input: RawValue is compared with the sentinel values, while Value is
		/// what gets plotted and shown.
		/// </summary>
		protected ScalableInputValue inputValueProperty = null;
		protected ScalableInputValue inputMinimumProperty = null;
		protected ScalableInputValue inputMaximumProperty = null;
		protected InteractiveDecimal inputAverageProperty;

		/// <summary>
		/// Created by CreateMinMax; UpdateChart and UpdateMultipleChart set the slider positions
		/// from the minimum and maximum readings.
		/// </summary>
		protected ChartSlider minimumSlider;
		protected ChartSlider maximumSlider;
		protected ChartBand minMaxBand;
		protected ChartViewIcon minIcon;
		protected ChartViewIcon maxIcon;

		protected ScalableInputValue inputValueProperty2 = null;
		protected ScalableInputValue inputMinimumProperty2 = null;
		protected ScalableInputValue inputMaximumProperty2 = null;
		protected InteractiveDecimal inputAverageProperty2;

		protected ScalableInputValue inputValueProperty3 = null;
		protected ScalableInputValue inputMinimumProperty3 = null;
		protected ScalableInputValue inputMaximumProperty3 = null;
		protected InteractiveDecimal inputAverageProperty3;

		protected ScalableInputValue inputValueProperty4 = null;
		protected ScalableInputValue inputMinimumProperty4 = null;
		protected ScalableInputValue inputMaximumProperty4 = null;
		protected InteractiveDecimal inputAverageProperty4;

		/// <summary>
		/// Leaves every input null, so a subclass must assign inputValueProperty before Clear or
		/// UpdateChart, which dereference it.
		/// </summary>
		protected SupervInputPrototype()
		{
		}

		public SupervInputPrototype(ScalableInputValue input)
		{
			inputValueProperty = input;
		}

		public SupervInputPrototype(ScalableInputValue input, ScalableInputValue input2)
		{
			inputValueProperty = input;
			inputValueProperty2 = input2;
		}

		/// <summary>
		/// Reads inputChartData, which this class assigns only in CreateView or CreateViewMultiple,
		/// so one of those must already have run when this body starts.
		/// </summary>
		public SupervInputPrototype(ScalableInputValue input, ScalableInputValue min, ScalableInputValue max)
		{
			inputValueProperty = input;
			inputChartData.YMin = inputValueProperty.Minimum;
			inputChartData.YMax = inputValueProperty.Maximum;
			inputMinimumProperty = min;
			inputMaximumProperty = max;
			CreateMinMax();
		}

		public SupervInputPrototype(ScalableInputValue input, ScalableInputValue min, ScalableInputValue max, InteractiveDecimal avg)
		{
			inputValueProperty = input;
			inputChartData.YMin = inputValueProperty.Minimum;
			inputChartData.YMax = inputValueProperty.Maximum;
			inputMinimumProperty = min;
			inputMaximumProperty = max;
			CreateMinMax();
			inputAverageProperty = avg;
		}

		/// <summary>
		/// Each input gets its own fixed pen colour: blue, red, green and orange in order.
		/// CreateMinMax runs once, so a single pair of sliders serves all four inputs. Series 2 to
		/// 4 must already exist, which only CreateViewMultiple ensures.
		/// </summary>
		public SupervInputPrototype(ScalableInputValue input, ScalableInputValue min, ScalableInputValue max,
			ScalableInputValue input2, ScalableInputValue min2, ScalableInputValue max2,
			ScalableInputValue input3, ScalableInputValue min3, ScalableInputValue max3,
			ScalableInputValue input4, ScalableInputValue min4, ScalableInputValue max4)
		{
			inputValueProperty = input;
			inputChartData.YMin = inputValueProperty.Minimum;
			inputChartData.YMax = inputValueProperty.Maximum;
			inputMinimumProperty = min;
			inputMaximumProperty = max;
			inputChartData.Pen = new Pen(Color.Blue, 2);

			inputValueProperty2 = input2;
			inputChartData2.YMin = inputValueProperty2.Minimum;
			inputChartData2.YMax = inputValueProperty2.Maximum;
			inputMinimumProperty2 = min2;
			inputMaximumProperty2 = max2;
			inputChartData2.Pen = new Pen(Color.Red, 2);

			inputValueProperty3 = input3;
			inputChartData3.YMin = inputValueProperty3.Minimum;
			inputChartData3.YMax = inputValueProperty3.Maximum;
			inputMinimumProperty3 = min3;
			inputMaximumProperty3 = max3;
			inputChartData3.Pen = new Pen(Color.Green, 2);

			inputValueProperty4 = input4;
			inputChartData4.YMin = inputValueProperty4.Minimum;
			inputChartData4.YMax = inputValueProperty4.Maximum;
			inputMinimumProperty4 = min4;
			inputMaximumProperty4 = max4;
			inputChartData4.Pen = new Pen(Color.Orange, 2);

			CreateMinMax();
		}

		/// <summary>
		/// Virtual so a subclass can supply another value source. UpdateChart, BreakChart and
		/// UpdateValue read through this property, whereas the constructors and Clear use the field
		/// directly.
		/// </summary>
		protected virtual ScalableValue InputValueProperty
		{
			get
			{
				return inputValueProperty;
			}
		}

		protected virtual ScalableValue InputValueProperty2
		{
			get
			{
				return inputValueProperty2;
			}
		}
		protected virtual ScalableValue InputValueProperty3
		{
			get
			{
				return inputValueProperty3;
			}
		}
		protected virtual ScalableValue InputValueProperty4
		{
			get
			{
				return inputValueProperty4;
			}
		}

		/// <summary>
		/// Adds only the value series to the chart control; the other three series just collect
		/// points.
		/// </summary>
		protected override void CreateView()
		{
			base.CreateView();

			inputChartData = new SupervChartData();
			inputMinimumChartData = new SupervChartData();
			inputMaximumChartData = new SupervChartData();
			inputAverageChartData = new SupervChartData();

			supervChartView.ChartControl.Add(inputChartData);
		}

		/// <summary>
		/// All four series start hidden, so UpdateMultipleChart adds nothing until at least one is
		/// made visible.
		/// </summary>
		protected void CreateViewMultiple()
		{
			base.CreateView();

			inputChartData = new SupervChartData();
			inputMinimumChartData = new SupervChartData();
			inputMaximumChartData = new SupervChartData();
			inputAverageChartData = new SupervChartData();
			inputChartData.Visible = false;

			inputChartData2 = new SupervChartData();
			inputMinimumChartData2 = new SupervChartData();
			inputMaximumChartData2 = new SupervChartData();
			inputAverageChartData2 = new SupervChartData();
			inputChartData2.Visible = false;

			inputChartData3 = new SupervChartData();
			inputMinimumChartData3 = new SupervChartData();
			inputMaximumChartData3 = new SupervChartData();
			inputAverageChartData3 = new SupervChartData();
			inputChartData3.Visible = false;

			inputChartData4 = new SupervChartData();
			inputMinimumChartData4 = new SupervChartData();
			inputMaximumChartData4 = new SupervChartData();
			inputAverageChartData4 = new SupervChartData();
			inputChartData4.Visible = false;

			supervChartView.ChartControl.Add(inputChartData);
			supervChartView.ChartControl.Add(inputChartData2);
			supervChartView.ChartControl.Add(inputChartData3);
			supervChartView.ChartControl.Add(inputChartData4);
		}

		/// <summary>
		/// The band is filled between the two sliders, so once the sliders follow the minimum and
		/// maximum readings it shades the range between them.
		/// </summary>
		protected virtual void CreateMinMax()
		{
			minimumSlider = new ChartSlider(true);
			maximumSlider = new ChartSlider(true);

			supervChartView.ChartControl.Add(minimumSlider);
			supervChartView.ChartControl.Add(maximumSlider);

			minIcon = new ChartViewIcon(minimumSlider);
			supervChartView.Add(minIcon);
			maxIcon = new ChartViewIcon(maximumSlider);
			supervChartView.Add(maxIcon);

			minMaxBand = new ChartBand(minimumSlider, maximumSlider);
			minMaxBand.FillMethod = ChartBand.FillMethods.BETWEEN_SLIDERS;
			supervChartView.ChartControl.Add(minMaxBand);
		}

		/// <summary>
		/// Empties the series and resets the value series' Y range to the input's range. It removes
		/// every vertical band and slider, which drops any rupture, overflow or underflow bands
		/// drawn so far. The view is then set to X 0..1 and Y from the input minimum to its
		/// maximum.
		/// </summary>
		public override void Clear()
		{
			inputChartData.RemoveAllPoints();
			inputChartData.YMin = inputValueProperty.Minimum;
			inputChartData.YMax = inputValueProperty.Maximum;

			inputMinimumChartData.RemoveAllPoints();
			inputMaximumChartData.RemoveAllPoints();

			supervChartView.ChartControl.RemoveAllVerticalBands();
			supervChartView.RemoveAllVerticalSliders();

			inputAverageChartData.RemoveAllPoints();

			decimal min = inputValueProperty.Minimum;
			decimal max = inputValueProperty.Maximum;

			supervChartView.ChartControl.SetView(Decimal.Zero, min, Decimal.One, max);
		}
		/// <summary>
		/// Same reset for all four inputs; the view's Y range is still taken from the first input
		/// alone.
		/// </summary>
		public void ClearMultiple()
		{
			inputChartData.RemoveAllPoints();
			inputChartData.YMin = inputValueProperty.Minimum;
			inputChartData.YMax = inputValueProperty.Maximum;
			inputAverageChartData.RemoveAllPoints();
			inputMinimumChartData.RemoveAllPoints();
			inputMaximumChartData.RemoveAllPoints();
			supervChartView.ChartControl.RemoveAllVerticalBands();
			supervChartView.RemoveAllVerticalSliders();

			inputChartData2.RemoveAllPoints();
			inputChartData2.YMin = inputValueProperty2.Minimum;
			inputChartData2.YMax = inputValueProperty2.Maximum;
			inputAverageChartData2.RemoveAllPoints();
			inputMinimumChartData2.RemoveAllPoints();
			inputMaximumChartData2.RemoveAllPoints();

			inputChartData3.RemoveAllPoints();
			inputChartData3.YMin = inputValueProperty3.Minimum;
			inputChartData3.YMax = inputValueProperty3.Maximum;
			inputAverageChartData3.RemoveAllPoints();
			inputMinimumChartData3.RemoveAllPoints();
			inputMaximumChartData3.RemoveAllPoints();

			inputChartData4.RemoveAllPoints();
			inputChartData4.YMin = inputValueProperty4.Minimum;
			inputChartData4.YMax = inputValueProperty4.Maximum;
			inputAverageChartData4.RemoveAllPoints();
			inputMinimumChartData4.RemoveAllPoints();
			inputMaximumChartData4.RemoveAllPoints();

			decimal min = inputValueProperty.Minimum;
			decimal max = inputValueProperty.Maximum;

			supervChartView.ChartControl.SetView(Decimal.Zero, min, Decimal.One, max);
		}

		/// <summary>
		/// Sentinel raw readings. For example, a raw reading of 100000 shows as "Rupture", is
		/// stored as a blank and opens a rupture band. Subclasses may override these codes.
		/// </summary>
		public virtual decimal RuptureValue
		{
			get
			{
				return 100000;
			}
		}

		public virtual decimal OverflowValue
		{
			get
			{
				return 150000;
			}
		}

		public virtual decimal UnderflowValue
		{
			get
			{
				return (decimal)(-150000);
			}
		}

		/// <summary>
		/// Number of points in the value series; GetPoint and GetTimestamp accept indices from 0 up
		/// to this count minus one.
		/// </summary>
		public override int PointsCount
		{
			get
			{
				return inputChartData.PointsCount;
			}
		}

		public ChartPoint GetPoint(int index)
		{
			return inputChartData.GetPoint(index);
		}

		/// <summary>
		/// X of a stored point is the timestamp it was added with.
		/// </summary>
		public override decimal GetTimestamp(int index)
		{
			ChartPoint p = GetPoint(index);
			return p.X;
		}

		/// <summary>
		/// Each call adds two new sliders and a band to dst, so every episode gets its own band.
		/// The caller sets Slider1 to the start timestamp and moves Slider2 as the episode
		/// continues.
		/// </summary>
		protected virtual ChartBand CreateRuptureBand(ChartView dst)
		{
			ChartSlider sl1 = new ChartSlider(false);
			ChartSlider sl2 = new ChartSlider(false);
			ChartBand band = new ChartBand(sl1, sl2);

			band.Brush = new TextureBrush(ZENRETIX_Resources.RuptureBrush);

			dst.ChartControl.Add(sl1);
			dst.ChartControl.Add(sl2);
			dst.ChartControl.Add(band);

			return band;
		}

		protected virtual ChartBand CreateOverflowBand(ChartView dst)
		{
			ChartSlider sl1 = new ChartSlider(false);
			ChartSlider sl2 = new ChartSlider(false);
			ChartBand band = new ChartBand(sl1, sl2);

			band.Brush = new TextureBrush(ZENRETIX_Resources.OverflowBrush);

			dst.ChartControl.Add(sl1);
			dst.ChartControl.Add(sl2);
			dst.ChartControl.Add(band);

			return band;
		}

		protected virtual ChartBand CreateUnderflowBand(ChartView dst)
		{
			ChartSlider sl1 = new ChartSlider(false);
			ChartSlider sl2 = new ChartSlider(false);
			ChartBand band = new ChartBand(sl1, sl2);

			band.Brush = new TextureBrush(ZENRETIX_Resources.UnderflowBrush);

			dst.ChartControl.Add(sl1);
			dst.ChartControl.Add(sl2);
			dst.ChartControl.Add(band);

			return band;
		}

		/// <summary>
		/// A ScalableInputValue is tested on RawValue, the unscaled reading, and any other decimal
		/// on Value. This lets plain averages be tested too.
		/// </summary>
		private bool RuptureCondition(InteractiveDecimal v)
		{
			if (v is ScalableInputValue)
			{
				return ((ScalableInputValue)v).RawValue == RuptureValue;
			}
			else
				return v.Value == RuptureValue;
		}

		private bool OverflowCondition(InteractiveDecimal v)
		{
			if (v is ScalableInputValue)
			{
				return ((ScalableInputValue)v).RawValue == OverflowValue;
			}
			else
				return v.Value == OverflowValue;
		}
		
		private bool UnderflowCondition(InteractiveDecimal v)
		{
			if (v is ScalableInputValue)
			{
				return ((ScalableInputValue)v).RawValue == UnderflowValue;
			}

			else
				return v.Value == UnderflowValue;
		}

		/// <summary>
		/// Rupture is tested first, then overflow, then underflow. A NumericTextBox receives the
		/// decimal itself, and any other control gets four decimals in the current culture, e.g.
		/// 12.5 as "12.5000".
		/// </summary>
		protected void UpdateText(InteractiveDecimal v, Control c)
		{
			if (RuptureCondition(v))
			{
				c.Text = "Rupture";
			}
			else if (OverflowCondition(v))
			{
				c.Text = "Overflow";
			}
			else if (UnderflowCondition(v))
			{
				c.Text = "Underflow";
			}
			else
			{
				if (c is NumericTextBox)
				{
					NumericTextBox t = (NumericTextBox)c;
					t.Value = v.Value;
				}
				else
				{
					c.Text = v.Value.ToString("F4");
				}
			}
		}

		public override void UpdateValue(Control c)
		{
			UpdateText(InputValueProperty, c);
		}

		/// <summary>
		/// UpdateText dereferences its value, so the minimum and maximum properties must be set
		/// before this overload is used.
		/// </summary>
		public virtual void UpdateValue(Control c, Control min, Control max)
		{
			UpdateValue(c);
			UpdateText(inputMaximumProperty, max);
			UpdateText(inputMinimumProperty, min);
		}

		public virtual void UpdateValue(Control c, Control min, Control max, Control avg)
		{
			UpdateValue(c, min, max);
			UpdateText(inputAverageProperty, avg);
		}

		/// <summary>
		/// Any open band is ended at timestamp and forgotten, so the next sentinel reading starts a
		/// new band. A blank is added to the value series only when no band was open, breaking the
		/// line. Minimum and maximum series get a blank whenever their property is set.
		/// </summary>
		public override void BreakChart(decimal timestamp)
		{
			bool nothingElse = true;
			if (ruptureBand != null)
			{
				nothingElse = false;
				ruptureBand.Slider2.Position = timestamp;
				ruptureBand = null;
			}
			if (overflowBand != null)
			{
				nothingElse = false;
				overflowBand.Slider2.Position = timestamp;
				overflowBand = null;
			}
			if (underflowBand != null)
			{
				nothingElse = false;
				underflowBand.Slider2.Position = timestamp;
				underflowBand = null;
			}

			if (nothingElse)
			{
				inputChartData.AddBlank(timestamp, InputValueProperty.Value);
			}
			if (inputMinimumProperty != null)
			{
				inputMinimumChartData.AddBlank(timestamp, inputMinimumProperty.Value);
			}
			if (inputMaximumProperty != null)
			{
				inputMaximumChartData.AddBlank(timestamp, inputMaximumProperty.Value);
			}
		}

		/// <summary>
		/// Example: at t=1 the raw reading is 100000, so a rupture band is created with both
		/// sliders at 1 and a blank is stored. At t=2 the reading is still 100000, so Slider2 moves
		/// to 2. At t=3 the reading is normal, so Slider2 moves to 3, the band is forgotten and a
		/// real point is added.
		/// </summary>
		public override void UpdateChart(decimal timestamp)
		{
			bool nothingElse = true;
			if (InputValueProperty.RawValue == RuptureValue)
			{
				nothingElse = false;
				if (ruptureBand == null)
				{
					ruptureBand = CreateRuptureBand(supervChartView);
					ruptureBand.Slider1.Position = timestamp;
				}
				inputChartData.AddBlank(timestamp, RuptureValue);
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
			if (InputValueProperty.RawValue == OverflowValue)
			{
				nothingElse = false;
				if (overflowBand == null)
				{
					overflowBand = CreateOverflowBand(supervChartView);
					overflowBand.Slider1.Position = timestamp;
				}
				inputChartData.AddBlank(timestamp, OverflowValue);
				overflowBand.Slider2.Position = timestamp;
			}
			else
			{
				if (overflowBand != null)
				{
					overflowBand.Slider2.Position = timestamp;
					overflowBand = null;
				}
			}

			if (InputValueProperty.RawValue == UnderflowValue)
			{
				nothingElse = false;
				if (underflowBand == null)
				{
					underflowBand = CreateUnderflowBand(supervChartView);
					underflowBand.Slider1.Position = timestamp;
				}
				inputChartData.AddBlank(timestamp, UnderflowValue);
				underflowBand.Slider2.Position = timestamp;
			}
			else
			{
				if (underflowBand != null)
				{
					underflowBand.Slider2.Position = timestamp;
					underflowBand = null;
				}
			}

			// A real point, and the average, are added only when no sentinel matched, so the
			// average series gains no point on sentinel ticks.
			if (nothingElse)
			{
				inputChartData.AddPoint(timestamp, InputValueProperty.Value);
				if (inputAverageProperty != null)
					inputAverageChartData.AddPoint(timestamp, inputAverageProperty.Value);
			}
			// The minimum and maximum readings become the value series' Y limits and slider
			// positions, and each is recorded on every tick where its property is set.
			if (inputMinimumProperty != null)
			{
				inputChartData.YMin = inputMinimumProperty.Value;
				minimumSlider.Position = inputMinimumProperty.Value;
				inputMinimumChartData.AddPoint(timestamp, inputMinimumProperty.Value);
			}
			if (inputMaximumProperty != null)
			{
				inputChartData.YMax = inputMaximumProperty.Value;
				maximumSlider.Position = inputMaximumProperty.Value;
				inputMaximumChartData.AddPoint(timestamp, inputMaximumProperty.Value);
			}
		}

		/// <summary>
		/// Draws no bands; sentinel readings only become blanks. Hidden series 1 to 3 get a blank
		/// at RuptureValue on each tick. The shared sliders are set from the lowest minimum and
		/// highest maximum among visible inputs. For example, visible minimums of 2 and 5 and
		/// maximums of 8 and 10 put the sliders at 2 and 10.
		/// </summary>
		public void UpdateMultipleChart(decimal timestamp)
		{
			// With all 96 bits set, the first value is decimal.MaxValue and the negative one is
			// decimal.MinValue. These are start values for the Math.Min and Math.Max passes and
			// are tested again below.
			decimal minMinimum = new decimal(-1, -1, -1, false, 0);
			decimal maxMaximum = new decimal(-1, -1, -1, true, 0); ;
			bool nothingElse = true;
			bool nothingElse2 = true;
			bool nothingElse3 = true;
			bool nothingElse4 = true;

			// Nothing is added at all while every series is hidden.
			if (!(inputChartData.Visible == false && inputChartData2.Visible == false && inputChartData3.Visible == false && inputChartData4.Visible == false))
			{
				if (inputChartData.Visible == true)
				{
					if (InputValueProperty.RawValue == RuptureValue)
					{
						nothingElse = false;
						inputChartData.AddBlank(timestamp, RuptureValue);
					}
					if (InputValueProperty.RawValue == OverflowValue)
					{
						nothingElse = false;
						inputChartData.AddBlank(timestamp, OverflowValue);
					}


					if (InputValueProperty.RawValue == UnderflowValue)
					{
						nothingElse = false;
						inputChartData.AddBlank(timestamp, UnderflowValue);
					}


					if (nothingElse)
					{
						inputChartData.AddPoint(timestamp, InputValueProperty.Value);
						if (inputAverageProperty != null)
							inputAverageChartData.AddPoint(timestamp, inputAverageProperty.Value);
					}
					if (inputMinimumProperty != null)
					{
						inputChartData.YMin = inputMinimumProperty.Value;
						minMinimum = Math.Min(minMinimum, inputMinimumProperty.Value);
					}
					if (inputMaximumProperty != null)
					{
						inputChartData.YMax = inputMaximumProperty.Value;
						maxMaximum = Math.Max(maxMaximum, inputMaximumProperty.Value);
					}
				}
				else
					inputChartData.AddBlank(timestamp, RuptureValue);

				if (inputChartData2.Visible == true)
				{
					if (InputValueProperty2.RawValue == RuptureValue)
					{
						nothingElse2 = false;
						inputChartData2.AddBlank(timestamp, RuptureValue);
					}

					if (InputValueProperty2.RawValue == OverflowValue)
					{
						nothingElse2 = false;
						inputChartData2.AddBlank(timestamp, OverflowValue);
					}

					if (InputValueProperty2.RawValue == UnderflowValue)
					{
						nothingElse2 = false;
						inputChartData2.AddBlank(timestamp, UnderflowValue);
					}

					if (nothingElse2)
					{
						inputChartData2.AddPoint(timestamp, InputValueProperty2.Value);
						if (inputAverageProperty2 != null)
							inputAverageChartData2.AddPoint(timestamp, inputAverageProperty2.Value);
					}

					if (inputMinimumProperty2 != null)
					{
						inputChartData2.YMin = inputMinimumProperty2.Value;
						minMinimum = Math.Min(minMinimum, inputMinimumProperty2.Value);
					}

					if (inputMaximumProperty2 != null)
					{
						inputChartData2.YMax = inputMaximumProperty2.Value;
						maxMaximum = Math.Max(maxMaximum, inputMaximumProperty2.Value);
					}
				}
				else
					inputChartData2.AddBlank(timestamp, RuptureValue);

				if (inputChartData3.Visible == true)
				{
					if (InputValueProperty3.RawValue == RuptureValue)
					{
						nothingElse3 = false;
						inputChartData3.AddBlank(timestamp, RuptureValue);
					}

					if (InputValueProperty3.RawValue == OverflowValue)
					{
						nothingElse3 = false;
						inputChartData3.AddBlank(timestamp, OverflowValue);
					}

					if (InputValueProperty3.RawValue == UnderflowValue)
					{
						nothingElse3 = false;
						inputChartData3.AddBlank(timestamp, UnderflowValue);
					}

					if (nothingElse3)
					{
						inputChartData3.AddPoint(timestamp, InputValueProperty3.Value);
						if (inputAverageProperty3 != null)
							inputAverageChartData3.AddPoint(timestamp, inputAverageProperty3.Value);
					}

					if (inputMinimumProperty3 != null)
					{
						inputChartData3.YMin = inputMinimumProperty3.Value;
						minMinimum = Math.Min(minMinimum, inputMinimumProperty3.Value);
					}

					if (inputMaximumProperty3 != null)
					{
						inputChartData3.YMax = inputMaximumProperty3.Value;
						maxMaximum = Math.Max(maxMaximum, inputMaximumProperty3.Value);
					}
				}
				else
					inputChartData3.AddBlank(timestamp, RuptureValue);

				if (inputChartData4.Visible == true)
				{
					if (InputValueProperty4.RawValue == RuptureValue)
					{
						nothingElse4 = false;
						inputChartData4.AddBlank(timestamp, RuptureValue);
					}

					if (InputValueProperty4.RawValue == OverflowValue)
					{
						nothingElse4 = false;
						inputChartData4.AddBlank(timestamp, OverflowValue);
					}

					if (InputValueProperty4.RawValue == UnderflowValue)
					{
						nothingElse4 = false;
						inputChartData4.AddBlank(timestamp, UnderflowValue);
					}

					if (nothingElse4)
					{
						inputChartData4.AddPoint(timestamp, InputValueProperty4.Value);
						if (inputAverageProperty4 != null)
							inputAverageChartData4.AddPoint(timestamp, inputAverageProperty4.Value);
					}

					if (inputMinimumProperty4 != null)
					{
						inputChartData4.YMin = inputMinimumProperty4.Value;
						minMinimum = Math.Min(minMinimum, inputMinimumProperty4.Value);
					}
					if (inputMaximumProperty4 != null)
					{
						inputChartData4.YMax = inputMaximumProperty4.Value;
						maxMaximum = Math.Max(maxMaximum, inputMaximumProperty4.Value);
					}
				}
				// The sliders and the minimum and maximum series change only if some visible input
				// supplied a value that moved the start values.
				if (minMinimum != new decimal(-1, -1, -1, false, 0))
				{
					minimumSlider.Position = minMinimum;
					inputMinimumChartData.AddPoint(timestamp, minMinimum);
				}
				if (maxMaximum != new decimal(-1, -1, -1, true, 0))
				{
					maximumSlider.Position = maxMaximum;
					inputMaximumChartData.AddPoint(timestamp, maxMaximum);
				}

				minMaxBand = new ChartBand(minimumSlider, maximumSlider);
				minMaxBand.FillMethod = ChartBand.FillMethods.BETWEEN_SLIDERS;
			}
		}

		/// <summary>
		/// rowIndex is looked up in each series separately. A series with too few points raises
		/// ArgumentOutOfRangeException, which leaves that cell empty. A stored Y equal to a
		/// sentinel becomes its word; any other value is written in invariant culture, e.g. 12.5 as
		/// "12.5".
		/// </summary>
		public override void UpdateReport(ReportGroup tableRow, int rowIndex)
		{
			try
			{
				ChartPoint p = inputChartData.GetPoint(rowIndex);

				if (p.Y == RuptureValue)
				{
					tableRow.SetValue(ReportKey, "Rupture");
				}
				else if (p.Y == OverflowValue)
				{
					tableRow.SetValue(ReportKey, "Overflow");
				}
				else if (p.Y == UnderflowValue)
				{
					tableRow.SetValue(ReportKey, "Underflow");
				}
				else
				{
					tableRow.SetValue(ReportKey, ((decimal)p.Y).ToString(CultureInfo.InvariantCulture));
				}
			}
			catch (ArgumentOutOfRangeException)
			{
				tableRow.SetValue(ReportKey, "");
			}

			// Minimum and maximum columns are written only when those inputs exist, and their
			// values are written as numbers without the sentinel check.
			if (inputMinimumProperty != null)
			{
				try
				{
					ChartPoint p = inputMinimumChartData.GetPoint(rowIndex);
					tableRow.SetValue(ReportKey + "_min", ((decimal)p.Y).ToString(CultureInfo.InvariantCulture));
				}
				catch (ArgumentOutOfRangeException)
				{
					tableRow.SetValue(ReportKey + "_min", "");
				}
			}

			if (inputMaximumProperty != null)
			{
				try
				{
					ChartPoint p = inputMaximumChartData.GetPoint(rowIndex);
					tableRow.SetValue(ReportKey + "_max", ((decimal)p.Y).ToString(CultureInfo.InvariantCulture));
				}
				catch (ArgumentOutOfRangeException)
				{
					tableRow.SetValue(ReportKey + "_max", "");
				}
			}

			
			// The average series skips sentinel ticks in UpdateChart, so its points need not share
			// indices with the value series.
			if (inputAverageProperty != null)
			{
				try
				{
					ChartPoint p = inputAverageChartData.GetPoint(rowIndex);
					if (p.Y == RuptureValue)
					{
						tableRow.SetValue(ReportKey, "Rupture");
					}
					else if (p.Y == OverflowValue)
					{
						tableRow.SetValue(ReportKey, "Overflow");
					}
					else if (p.Y == UnderflowValue)
					{
						tableRow.SetValue(ReportKey, "Underflow");
					}
					else
					{
						tableRow.SetValue(ReportKey + "_avg", ((decimal)p.Y).ToString(CultureInfo.InvariantCulture));
					}
				}
				catch (ArgumentOutOfRangeException)
				{
					tableRow.SetValue(ReportKey + "_avg", "");
				}

			}
		}

		#region IDisposable Members

		/// <summary>
		/// Releases the first input's series, any bands still open, the sliders, the band and the
		/// icons, then the base. The icons are cast to Component to reach its Dispose.
		/// </summary>
		public override void Dispose()
		{
			if (inputChartData != null)
			{
				inputChartData.Dispose();
			}
			if (inputMinimumChartData != null)
			{
				inputMinimumChartData.Dispose();
			}
			if (inputMaximumChartData != null)
			{
				inputMaximumChartData.Dispose();
			}
			if (inputAverageChartData != null)
			{
				inputAverageChartData.Dispose();
			}
			if (ruptureBand != null)
			{
				ruptureBand.Dispose();
			}
			if (overflowBand != null)
			{
				overflowBand.Dispose();
			}
			if (underflowBand != null)
			{
				underflowBand.Dispose();
			}

			if (minimumSlider != null)
			{
				minimumSlider.Dispose();
			}
			if (maximumSlider != null)
			{
				maximumSlider.Dispose();
			}
			if (minMaxBand != null)
			{
				minMaxBand.Dispose();
			}
			if (minIcon != null)
			{
				((System.ComponentModel.Component)minIcon).Dispose();
			}
			if (maxIcon != null)
			{
				((System.ComponentModel.Component)maxIcon).Dispose();
			}

			base.Dispose();
		}

		#endregion




	}
}
