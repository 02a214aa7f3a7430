/*
 * Draws an alarm relay's thresholds and hysteresis margins over the input chart, and records the
 * relay's trigger state on every chart update. CreateView builds two threshold sliders, two
 * hysteresis sliders and three bands, and adds them to the chart control. UpdateChart then places
 * and shows or hides them from the relay's trigger mode, hysteresis type and amplitude, widens the
 * input series' Y range to take them in, and appends one trigger point per call. UpdateReport
 * reads that trigger series back by row index. CreateView has to run before UpdateChart, because
 * the sliders and series used there are created in it.
 */
using System;
using System.Drawing;
using DrareNo.SETLINE2;
using DrareNo.SETLINE2.Chart;

namespace DrareNo.SETLINE2.Devices
{

	public abstract class SupervAlarmPrototype: SupervInputPrototype
	{

		protected readonly ZENRETIX_AlarmRelay alarmRelay;

		/// <summary>
		/// Gets one entry per UpdateChart call: 1 while the alarm is active or memorized, 0
		/// otherwise, or a blank at -1 in automation mode. UpdateReport indexes it by row.
		/// </summary>
		protected SupervChartData triggerChartData;

		// Alarm threshold sliders.
		protected ChartSlider alarmMinSlider;

		protected ChartSlider alarmMaxSlider;

		// Slider-bars for the hysteresis thresholds.
		protected ChartSlider alarmMinHysteresis;

		/// <summary>
		/// Each hysteresis slider sits the hysteresis amplitude above or below its threshold
		/// slider, and each one bounds a striped band that starts at that threshold.
		/// </summary>
		protected ChartSlider alarmMaxHysteresis;

		// Bars representing the alarms thresholds and hysteresis ranges.
		protected ChartBand alarmChartBand;

		protected ChartBand alarmMinHysteresisBand;

		protected ChartBand alarmMaxHysteresisBand;

		/// <summary>
		/// The relay's analog input formatted value property goes to the base class, while the
		/// relay itself is kept for thresholds and state.
		/// </summary>
		public SupervAlarmPrototype(ZENRETIX_AlarmRelay ar) : base (ar.AnalogInput.FormattedValueProperty)
		{
			alarmRelay = ar;
		}

		public ZENRETIX_AlarmRelay Alarm
		{
			get
			{
				return alarmRelay;
			}
		}

		protected override void CreateView()
		{
			base.CreateView();
			// Set pen with a RED color for alarm sliders.
			Pen p = new Pen(Color.Red);
			// This single pen instance is shared by both threshold sliders, so any change made to
			// it through one slider also shows on the other.
			p.DashPattern = new float[] {6, 6};
			// Create a new trigger chart and a dedicated slider for Min bound.
			triggerChartData = new SupervChartData();
			alarmMinSlider = new ChartSlider(true);
			// Set red color for Min slider pen
			alarmMinSlider.LinePen = p;
			// Create a second slider for Max bound and set the Max pen to red.
			alarmMaxSlider = new ChartSlider(true);
			alarmMaxSlider.LinePen = p;
			// Set brush to a red band between the Min/Max alarm sliders.
			alarmChartBand = new ChartBand(alarmMinSlider, alarmMaxSlider);
			alarmChartBand.Brush = new SolidBrush(Color.Red);
			// Create hysteresis sliders
			alarmMinHysteresis = new ChartSlider(true);
			alarmMaxHysteresis = new ChartSlider(true);
			// Create some red hysteresis bands
			TextureBrush criticalZoneBrush = new TextureBrush(ZENRETIX_Resources.RedStripes);
			alarmMinHysteresisBand = new ChartBand(alarmMinSlider, alarmMinHysteresis);
			alarmMinHysteresisBand.Brush = criticalZoneBrush;
			alarmMaxHysteresisBand = new ChartBand(alarmMaxSlider, alarmMaxHysteresis);
			alarmMaxHysteresisBand.Brush = criticalZoneBrush;
			// Now flush everything in the chart view.
			supervChartView.ChartControl.Add(alarmMinSlider);
			supervChartView.ChartControl.Add(alarmMaxSlider);
			supervChartView.ChartControl.Add(alarmMinHysteresis);
			supervChartView.ChartControl.Add(alarmMaxHysteresis);
			supervChartView.ChartControl.Add(alarmChartBand);
			supervChartView.ChartControl.Add(alarmMinHysteresisBand);
			supervChartView.ChartControl.Add(alarmMaxHysteresisBand);
		}

		public override void Clear()
		{
			base.Clear();
		}

		/// <summary>
		/// In AUTOMATION mode UpdateChart writes blanks instead of points, both to the input series
		/// and to the trigger series.
		/// </summary>
		protected virtual bool ForceAddBlank
		{
			get
			{
				// Automation alarm action
				return alarmRelay.TriggerMode == ZENRETIX_AlarmRelay.Triggers.AUTOMATION;
			}
		}

		public override void UpdateChart(decimal timestamp)
		{
			if (ForceAddBlank)
				this.inputChartData.AddBlank(timestamp, 0);
			else
				base.UpdateChart(timestamp);
			// Now update the Alarm thresholds
			ZENRETIX_AlarmRelay.Triggers alarmTriggerMode = alarmRelay.TriggerMode;
			// Each mode sets which threshold lines show and how the band is filled. The default
			// case only hides the lines, so the slider positions keep whatever values they last
			// had.
			switch (alarmTriggerMode)
			{
				case ZENRETIX_AlarmRelay.Triggers.ABOVE_THRESHOLD:
					alarmMaxSlider.Position = alarmRelay.Threshold1;
					alarmMaxSlider.LineVisible = true;
					alarmMinSlider.LineVisible = false;
					alarmChartBand.FillMethod = ChartBand.FillMethods.ABOVE_SLIDER2;
					break;
				case ZENRETIX_AlarmRelay.Triggers.BELOW_THRESHOLD :
					alarmMinSlider.Position = alarmRelay.Threshold1;
					alarmMinSlider.LineVisible = true;
					alarmMaxSlider.LineVisible = false;
					alarmChartBand.FillMethod = ChartBand.FillMethods.BELOW_SLIDER1;
					break;
				case ZENRETIX_AlarmRelay.Triggers.WITHIN_BAND :
					alarmMinSlider.Position = alarmRelay.Threshold1;
					alarmMaxSlider.Position = alarmRelay.Threshold2;
					alarmMinSlider.LineVisible = true;
					alarmMaxSlider.LineVisible = true;
					alarmChartBand.FillMethod = ChartBand.FillMethods.BETWEEN_SLIDERS;
					break;
				case ZENRETIX_AlarmRelay.Triggers.OUTSIDE_BAND :
					alarmMinSlider.Position = alarmRelay.Threshold1;
					alarmMaxSlider.Position = alarmRelay.Threshold2;
					alarmMinSlider.LineVisible = true;
					alarmMaxSlider.LineVisible = true;
					alarmChartBand.FillMethod = ChartBand.FillMethods.ABOVE_AND_BELOW_SLIDERS;
					break;
				default :
					alarmMinSlider.LineVisible = false;
					alarmMaxSlider.LineVisible = false;
					break;
			}
			// Update the thresholds according to hysteresis method.
			alarmMinHysteresis.LineVisible = alarmMinSlider.LineVisible;
			alarmMaxHysteresis.LineVisible = alarmMaxSlider.LineVisible;
			decimal h = alarmRelay.HysteresisAmplitude;
			ZENRETIX_AlarmRelay.HysteresisTypes hysteresisMode = alarmRelay.HysteresisType;
			switch (hysteresisMode)
			{
				case ZENRETIX_AlarmRelay.HysteresisTypes.HIGH :
					alarmMinHysteresis.Position = alarmMinSlider.Position + h;
					alarmMaxHysteresis.Position = alarmMaxSlider.Position + h;
					break;
				case ZENRETIX_AlarmRelay.HysteresisTypes.LOW :
					alarmMinHysteresis.Position = alarmMinSlider.Position - h;
					alarmMaxHysteresis.Position = alarmMaxSlider.Position - h;
					break;
			}
			// Finally ensure chart view embraces both possible threshold and hysteresis values
			switch (alarmTriggerMode)
			{
				case ZENRETIX_AlarmRelay.Triggers.ABOVE_THRESHOLD :
					inputChartData.YMin = Math.Min(alarmMaxSlider.Position, alarmMaxHysteresis.Position);
					inputChartData.YMax = Math.Max(alarmMaxSlider.Position, alarmMaxHysteresis.Position);
					break;
				case ZENRETIX_AlarmRelay.Triggers.BELOW_THRESHOLD :
					inputChartData.YMin = Math.Min(alarmMinSlider.Position, alarmMinHysteresis.Position);
					inputChartData.YMax = Math.Max(alarmMinSlider.Position, alarmMinHysteresis.Position);
					break;
				case ZENRETIX_AlarmRelay.Triggers.WITHIN_BAND :
				case ZENRETIX_AlarmRelay.Triggers.OUTSIDE_BAND :
					inputChartData.YMin = Math.Min(alarmMinSlider.Position, alarmMinHysteresis.Position);
					inputChartData.YMax = Math.Max(alarmMaxSlider.Position, alarmMaxHysteresis.Position);
					break;
			}
			if (ForceAddBlank)
				triggerChartData.AddBlank(timestamp, -1);
			else
			{
				// A memorized alarm still plots as 1, so a latched alarm stays visible after the
				// live state drops.
				bool alarmState = alarmRelay.AlarmState || alarmRelay.MemorizedAlarmState;
				triggerChartData.AddPoint(timestamp, alarmState ? 1 : 0);
			}
		}

		/// <summary>
		/// Specify the string data that must be passed as row and column values.
		/// </summary>
		/// <param name="tableRow"></param>
		/// <param name="rowIndex"></param>
		public override void UpdateReport(DrareNo.SETLINE2.ReportGroup tableRow, int rowIndex)
		{
			// Report the trigger state.
			try
			{
				// A row index beyond the trigger series is caught and reported as an empty cell.
				ChartPoint p = triggerChartData.GetPoint(rowIndex);
				tableRow.SetValue(this.ReportKey, p.Y.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
			catch (ArgumentOutOfRangeException)
			{
				tableRow.SetValue(this.ReportKey, "");
			}
		}

		public ZENRETIX_Input AnalogInput
		{
			get
			{
				return alarmRelay.AnalogInput;
			}
		}

		/// <summary>
		/// The null checks cover the case where CreateView never ran. The chart items are released
		/// before the base class.
		/// </summary>
		public override void Dispose()
		{
			if (triggerChartData != null)
				triggerChartData.Dispose();
			if (alarmMinSlider != null)
				alarmMinSlider.Dispose();
			if (alarmMaxSlider != null)
				alarmMaxSlider.Dispose();
			if (alarmMinHysteresis != null)
				alarmMinHysteresis.Dispose();
			if (alarmMaxHysteresis != null)
				alarmMaxHysteresis.Dispose();
			if (alarmChartBand != null)
				alarmChartBand.Dispose();
			if (alarmMinHysteresisBand != null)
				alarmMinHysteresisBand.Dispose();
			if (alarmMaxHysteresisBand != null)
				alarmMaxHysteresisBand.Dispose();
			base.Dispose();
		}

	}

}
