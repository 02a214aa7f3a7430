/*
 * Builds a live supervision panel for one device: a frequency input, an alternating input with
 * min/max tracking, up to two alarm relays and up to two analog outputs, each wrapped in a chart
 * prototype. The constructor stores the device, builds the controls, then creates the prototypes
 * sized by AlarmsCount and AnalogOutputsCount. The alarms and outputs arrays are then shared by
 * every lifecycle method (Start, Clear, Break, UpdateCharts, GenerateReport, DisposeCharts), which
 * walk them in the same order: frequency, current, alarms, outputs. Device events can arrive off
 * the UI thread, so their handlers post control updates with BeginInvoke. Reports get one row per
 * point of the current input chart, and each prototype fills the column named by its ReportKey.
 */
using DrareNo.SETLINE2.Chart;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DrareNo.SETLINE2;

namespace DrareNo.SETLINE2.Devices
{
	public partial class SupervisionPanel_Ulcos600I : ZENRETIX_SupervisionPanel
	{
		/// <summary>
		/// Created once, using the UI culture of whichever thread first initializes the type.
		/// Output chart titles and report column titles are read from it.
		/// </summary>
		protected readonly static TRANSLATIONS.Trad m_traduction = new TRANSLATIONS.Trad(System.Threading.Thread.CurrentThread.CurrentUICulture);
		/// <summary>
		/// Chart prototype for the frequency input. Its base gets only a value property, so it has
		/// no min/max sliders.
		/// </summary>
		public class Input2FrequencyPrototype : SupervInputPrototype
		{
			
			private ZENRETIX_ULCOS_600_FI input2;
			
			public Input2FrequencyPrototype(ZENRETIX_ULCOS_600_FI  ai2)
				: base(ai2.FormattedValueProperty)
			{
				input2 = ai2;
				this.Clear();
			}
			
			/// <summary>
			/// Read on every access, so turning simulation on or off switches the plotted source
			/// without rebuilding the prototype.
			/// </summary>
			protected override ScalableValue  InputValueProperty
			{
				get
				{
			if (input2.SimulationEnabled)
			{
				return input2.SimulatedValueProperty;
			} else {
				return input2.FormattedValueProperty;
			}
				}
			}
			
			protected override void CreateView()
			{
				// Titles are assigned after base.CreateView, so they are the last values written
				// to the chart.
				base.CreateView();
				supervChartView.Title = TRANSLATIONS.Trad.GetString("ELEC_FREQUENCY");
				supervChartView.XTitle = TRANSLATIONS.Trad.GetString("APP_TIME");
			}
			
			protected override string ReportKey
			{
				get
				{
			// Must match the "frequency_value" column that GenerateReport adds.
			return "frequency_value";
				}
			}
		}
		/// <summary>
		/// Chart prototype for the alternating input. Its base gets the value, minimum and maximum
		/// properties, so it also tracks min/max.
		/// </summary>
		public class Input1DisplayPrototype : SupervInputPrototype
		{
			
			private ZENRETIX_AlternatingInput input1;
			
			public Input1DisplayPrototype(ZENRETIX_AlternatingInput ai1 ): base(ai1.FormattedValueProperty, ai1.FormattedValueMinimumProperty, ai1.FormattedValueMaximumProperty)
			{
				input1= ai1;
				this.Clear();
			}
			
			protected override ScalableValue  InputValueProperty
			{
				get
				{
			if (input1.SimulationEnabled)
			{
				return input1.SimulatedValueProperty;
			} else {
				return input1.FormattedValueProperty;
			}
				}
			}
			
			protected override void CreateView()
			{
				base.CreateView();
				supervChartView.Title = TRANSLATIONS.Trad.GetString("ELEC_CURRENT");
				supervChartView.XTitle = TRANSLATIONS.Trad.GetString("APP_TIME");
			}
			
			protected override void CreateMinMax()
			{
				// The sliders, icons and band are restyled only after base.CreateMinMax has run.
				base.CreateMinMax();
				minimumSlider.LinePen = new Pen(ZENRETIX_ULCOS_Const.PrimaryColor, 1);
				maximumSlider.LinePen = new Pen(ZENRETIX_ULCOS_Const.PrimaryColor, 1);
				minIcon.Icon = ULCOS.UlcosResources.MinIcon;
				maxIcon.Icon = ULCOS.UlcosResources.MaxIcon;
				minMaxBand.Brush = new SolidBrush(ZENRETIX_ULCOS_Const.SecondaryColor);
			}
			
			
			public override void UpdateUnit(string u)
			{
			// A null or empty unit is replaced by a translated fallback, so the axis never gets a
			// blank unit.
			if (String.IsNullOrEmpty(u))
			{
				u = TRANSLATIONS.Trad.GetString("ZENRETIX_DISPLAY");
			}
				base.UpdateUnit(u);
			}
			
			protected override string ReportKey
			{
				get
				{
			// Matches the "formatted_value" column in GenerateReport.
			return "formatted_value";
				}
			}
		}
		/// <summary>
		/// Chart prototype for alarm relay 1. The value it plots comes from the AnalogInput exposed
		/// by its base.
		/// </summary>
		public class Alarm1Prototype : SupervAlarmPrototype
		{
			
			public Alarm1Prototype(ZENRETIX_AlarmRelay ar)
				: base(ar)
			{
				this.Clear();
			}
			
			//Input1
			protected override ScalableValue  InputValueProperty
			{
				get
				{
			// Uses the same simulated-or-formatted choice as the input prototypes.
			if (AnalogInput.SimulationEnabled)
			{
				return AnalogInput.SimulatedValueProperty;
			} else {
				return AnalogInput.FormattedValueProperty;
			}
				}
			}
			
			protected override string ReportKey
			{
				get
				{
			// Equals the key that the GenerateReport loop builds for i = 1.
			return "alarm1";
				}
			}
			
			protected override void CreateView()
			{
				base.CreateView();
				string format = TRANSLATIONS.Trad.GetString("ZENRETIX_ALARM_ID");
				// The translated format receives the alarm number, here 1.
				supervChartView.Title = string.Format(format, 1);
				supervChartView.XTitle = TRANSLATIONS.Trad.GetString("APP_TIME");
			}
		}
		/// <summary>
		/// Same as Alarm1Prototype, but for relay 2 with key "alarm2".
		/// </summary>
		public class Alarm2Prototype : SupervAlarmPrototype
		{
			
			public Alarm2Prototype(ZENRETIX_AlarmRelay ar)
				: base(ar)
			{
				this.Clear();
			}
			
			//Input1
			protected override ScalableValue  InputValueProperty
			{
				get
				{
			if (AnalogInput.SimulationEnabled)
			{
				return AnalogInput.SimulatedValueProperty;
			} else {
				return AnalogInput.FormattedValueProperty;
			}
				}
			}
			
			protected override string ReportKey
			{
				get
				{
			return "alarm2";
				}
			}
			
			protected override void CreateView()
			{
				base.CreateView();
				string format = TRANSLATIONS.Trad.GetString("ZENRETIX_ALARM_ID");
				supervChartView.Title = string.Format(format, 2);
				supervChartView.XTitle = TRANSLATIONS.Trad.GetString("APP_TIME");
			}
		}
		/// <summary>
		/// Chart prototype for analog output 1. Its title is taken from the static translator.
		/// </summary>
		public class Output1Prototype : SupervOutputPrototype
		{
			public Output1Prototype(ZENRETIX_AnalogOutput ao)
				: base(ao)
			{
				this.Clear();
			}
			
			protected override void CreateView()
			{
				base.CreateView();
				string format = SupervisionPanel_Ulcos600I.m_traduction.outputs(TRANSLATIONS.Trad.output.OUTPUT_ID);
				supervChartView.Title = string.Format(format, 1);
				supervChartView.XTitle = TRANSLATIONS.Trad.GetString("APP_TIME");
			}
			
			protected override string ReportKey
			{
				get
				{
			return "output1";
				}
			}
		}
		/// <summary>
		/// Chart prototype for analog output 2, with report key "output2".
		/// </summary>
		public class Output2Prototype : SupervOutputPrototype
		{
			public Output2Prototype(ZENRETIX_AnalogOutput ao)
				: base(ao)
			{
				this.Clear();
			}
			
			protected override void CreateView()
			{
				base.CreateView();
				string format = SupervisionPanel_Ulcos600I.m_traduction.outputs(TRANSLATIONS.Trad.output.OUTPUT_ID);
				supervChartView.Title = string.Format(format, 2);
				supervChartView.XTitle = TRANSLATIONS.Trad.GetString("APP_TIME");
			}
			
			protected override string ReportKey
			{
				get
				{
			return "output2";
				}
			}
		}
		
		/// <summary>
		/// The supervised device. It stays null when the designer constructor is used, which is why
		/// UnregisterEvents checks it.
		/// </summary>
		private readonly ZENRETIX_ULCOS_600I ulcos;
		
		private SupervInputPrototype input2Frequency;
		private SupervInputPrototype input1Current; // AnalogInput
		/// <summary>
		/// Holds zero, one or two entries, depending on AlarmsCount. Element 0 is alarm 1.
		/// </summary>
		private SupervAlarmPrototype[] alarms;
		/// <summary>
		/// Element 0 is output 1 and element 1 is output 2. The caliber handlers index it that way.
		/// </summary>
		private SupervOutputPrototype[] outputs;
		
		private Panel input1Panel;
		private TextBox valeurAffichageTextBox;
		private Label label2;
		private TextBox maxAffichageTextBox;
		private TextBox minAffichageTextBox;
		private Button resetAffichageButton;
		private Label label4;
		private Label label3;
		private Label displayUnitLabel;
		
		private Panel alarmesPanel;
		private LinkLabel alarme2LinkLabel;
		private LinkLabel alarme1LinkLabel;
		
		private Panel output1Panel;
		private TextBox output1TextBox;
		private Label label5;
		private Label output1UnitLabel;
		
		private Panel output2Panel;
		private Label output2UnitLabel;
		private TextBox output2TextBox;
		private Label label7;
		private Label frequencyUnitLabel;
		private TextBox frequenceTextBox;
		private Label label12;
		private FlowLayoutPanel mainFlowLayoutPanel;
		private DrareNo.Separator input1Separator;
		private DrareNo.Separator output1Separator;
		private DrareNo.Separator output2Separator;
		
		
		public SupervisionPanel_Ulcos600I(ZENRETIX_ULCOS_600I u) : base(u)
		{
			ulcos = u;
			// InitializeComponent must run before InitializeCharts, because InitializeCharts sets
			// Visible on the panels and separators it creates.
			InitializeComponent();
			
			InitializeCharts();
		}
		
		#region Events
		
		protected override void RegisterEvents()
		{
			// Base registration runs first, and then the device-specific subscriptions are added.
			base.RegisterEvents();
			//Input1
			ulcos.AnalogInput.CaliberChanged += new ZENRETIX_Input.CaliberEventDelegate(AnalogInput_CaliberChanged);
			//alarmes
			ulcos.AlarmsChanged += new System.EventHandler(ulcos_AlarmsChanged);
			
			// The handlers are called once right away, so the labels, chart units and alarm links
			// match the device state before any event fires.
			AnalogInput_CaliberChanged(this, new ZENRETIX_Input.CaliberEventArgs(ulcos.AnalogInput.Type, ulcos.AnalogInput.Caliber));
			ulcos_AlarmsChanged(this, null);
			
			// Outputs are indexed from 1 and subscribed only when the count shows they exist.
			if (ulcos.AnalogOutputsCount >= 1)
			{
				ulcos.AnalogOutputs[1].OutputCaliberProperty.PropertyUpdated += new EventHandler(Output1CaliberProperty_PropertyUpdated);
				Output1CaliberProperty_PropertyUpdated(this, null);
			}
			if (ulcos.AnalogOutputsCount >= 2)
			{
				ulcos.AnalogOutputs[2].OutputCaliberProperty.PropertyUpdated += new EventHandler(Output2CaliberProperty_PropertyUpdated);
				Output2CaliberProperty_PropertyUpdated(this, null);
			}
		}
		
		
		protected override void UnregisterEvents()
		{
			// The null check covers panels built with the parameterless designer constructor.
			if (ulcos != null)
			{
				ulcos.AnalogInput.CaliberChanged -= new ZENRETIX_Input.CaliberEventDelegate(AnalogInput_CaliberChanged);
				ulcos.AlarmsChanged -= new System.EventHandler(ulcos_AlarmsChanged);
				ulcos.AnalogOutputs[1].OutputCaliberProperty.PropertyUpdated -= new EventHandler(Output1CaliberProperty_PropertyUpdated);
				ulcos.AnalogOutputs[2].OutputCaliberProperty.PropertyUpdated -= new EventHandler(Output2CaliberProperty_PropertyUpdated);
			}
			base.UnregisterEvents();
		}

		private void Output1CaliberProperty_PropertyUpdated(object sender, EventArgs e)
		{
			// The unit is read before posting, so the label and the chart get the same string. The
			// label is updated on the UI thread, while the chart unit is updated on the calling
			// thread.
			string o = ulcos.AnalogOutputs[1].CaliberUnit;
			output1UnitLabel.BeginInvoke((MethodInvoker) delegate {
			output1UnitLabel.Text = o;
			});
			((SupervChartPrototype)outputs[0]).UpdateUnit(o);
		}
		
		private void Output2CaliberProperty_PropertyUpdated(object sender, EventArgs e)
		{
			string o = ulcos.AnalogOutputs[2].CaliberUnit;
			output2UnitLabel.BeginInvoke((MethodInvoker) delegate {
			output2UnitLabel.Text = o;
			});
			((SupervChartPrototype)outputs[1]).UpdateUnit(o);
		}
		
		private void UpdateUnitLabels(string displayed)
		{
			// Touches a control, so callers must be on the UI thread.
			displayUnitLabel.Text = displayed;
		}
		
		/// <summary>
		/// The display unit goes to the label, to the current chart and to every alarm chart,
		/// because the alarm prototypes plot the same analog input.
		/// </summary>
		private void AnalogInput_CaliberChanged(object sender, ZENRETIX_Input.CaliberEventArgs args)
		{
			string measured = ulcos.AnalogInput.MeasuredUnit;
			string displayUnit = ulcos.AnalogInput.DisplayUnitString;
			switch(args.Type)
			{
				case ZENRETIX_Input.Types.CURRENT:
					measured = "Ω";  
					break;
				case ZENRETIX_Input.Types.TEMPERATURE:
					measured = "mV";
					break;
			}
			
			// Posts the label update when the caliber event arrives on a non-UI thread; otherwise
			// it updates directly.
			if (this.InvokeRequired)
			{
				this.BeginInvoke((MethodInvoker) delegate {
				UpdateUnitLabels(displayUnit);
				});
			} else {
				UpdateUnitLabels(displayUnit);
			}
			((SupervChartPrototype) input1Current).UpdateUnit(displayUnit);
			
			foreach (SupervAlarmPrototype a in alarms)
			{
				((SupervChartPrototype) a).UpdateUnit(displayUnit);
			}
		}
		#endregion
		
		//Needed for designer
		public SupervisionPanel_Ulcos600I() : base()
		{
			// Leaves the device and every prototype null. This constructor is only for design-time
			// use.
			InitializeComponent();
		}
		
		#region Charts
		/// <summary>
		/// Example: with AlarmsCount 2 and AnalogOutputsCount 1, alarms gets two prototypes, the
		/// alarm panel is shown, output2Separator is hidden and outputs has one entry. Any count
		/// other than 1 or 2 yields an empty array. Hiding a separator fires its VisibleChanged
		/// handler, which hides the matching panel.
		/// </summary>
		private void InitializeCharts()
		{
				input2Frequency = new Input2FrequencyPrototype(ulcos.FrequencyInput);
				input1Current = new Input1DisplayPrototype(ulcos.AnalogInput);
				if (ulcos.AlarmsCount == 1)
				{
					alarmesPanel.Visible = true;
					alarms = new SupervAlarmPrototype[]{new Alarm1Prototype(ulcos.Alarms[1])};
				}
				else if (ulcos.AlarmsCount == 2)
				{
					alarmesPanel.Visible = true;
					alarms = new SupervAlarmPrototype[]{new Alarm1Prototype(ulcos.Alarms[1]), new Alarm2Prototype(ulcos.Alarms[2])};
				}
				else
				{
					//AlarmsCount == 0
					alarmesPanel.Visible = false;
					alarms = new SupervAlarmPrototype[]{};
				}
				
				if (ulcos.AnalogOutputsCount == 1)
				{
					output1Separator.Visible = true;
					output2Separator.Visible = false;
					outputs = new SupervOutputPrototype[]{new Output1Prototype(ulcos.AnalogOutputs[1])};
				}
				else if (ulcos.AnalogOutputsCount == 2)
				{
					output1Separator.Visible = true;
					output2Separator.Visible = true;
					outputs = new SupervOutputPrototype[]{new Output1Prototype(ulcos.AnalogOutputs[1]), new Output2Prototype(ulcos.AnalogOutputs[2])};
				}
				else
				{
					//OutputsCount == 0
					output1Separator.Visible = false;
					output2Separator.Visible = false;
					outputs = new SupervOutputPrototype[]{};
				}
		}
		#pragma warning disable CS0672
		[
		Obsolete()
		]
		protected override List<ChartView> GetChartViews()
		{
			// Views are listed in the same order the lifecycle methods use.
			var charts = new List<ChartView>();
			
			charts.Add(input2Frequency.ChartView);
			
			charts.Add(input1Current.ChartView);
			
			foreach (SupervAlarmPrototype a in alarms)
			{
				charts.Add(a.ChartView);
			}
			
			foreach (SupervOutputPrototype o in outputs)
			{
				charts.Add(o.ChartView);
			}
			
			return charts;
		}
		#pragma warning restore CS0672
		#endregion
		
		#region Live
		protected override void UpdateCurrentValues()
		{
			// Pushes the current values into the read-only text boxes. The current input also
			// fills its min and max boxes.
			input2Frequency.UpdateValue(frequenceTextBox);
			input1Current.UpdateValue(valeurAffichageTextBox, minAffichageTextBox, maxAffichageTextBox);
			
			// The count guards match the length of outputs for counts of 0, 1 or 2.
			if (ulcos.AnalogOutputsCount>=1)
			{
				outputs[0].UpdateValue(output1TextBox);
			}
			if (ulcos.AnalogOutputsCount>=2)
			{
				outputs[1].UpdateValue(output2TextBox);
			}
		}
		public override void Start(decimal period_s, decimal window)
		{
			// Every prototype gets the same sampling period and window, after base has started.
			base.Start(period_s, window);
			input2Frequency.Start(period_s, window);
			input1Current.Start(period_s, window);
			foreach (SupervAlarmPrototype a in alarms)
			{
				a.Start(period_s, window);
			}
			foreach (SupervOutputPrototype o in outputs)
			{
				o.Start(period_s, window);
			}
		}
		public override void Clear()
		{
			// Base is cleared first, then every prototype in the shared order.
			base.Clear();
			input2Frequency.Clear();
			input1Current.Clear();
			foreach (SupervAlarmPrototype a in alarms)
			{
				a.Clear();
			}
			foreach (SupervOutputPrototype o in outputs)
			{
				o.Clear();
			}
		}
		protected override void Break(DateTime startTime)
		{
			// Elapsed time is rounded to whole seconds using Math.Round's default banker's
			// rounding. For example, 12.6 s gives 13, and 12.5 s gives 12.
			DateTime currentTime = DateTime.Now;
			TimeSpan timeDiff = currentTime - startTime;
			decimal elapsed = (decimal) Math.Round(timeDiff.TotalSeconds);
			
			input2Frequency.BreakChart(elapsed);
			input1Current.BreakChart(elapsed);
			foreach (SupervAlarmPrototype a in alarms)
			{
				a.BreakChart(elapsed);
			}
			foreach (SupervOutputPrototype o in outputs)
			{
				o.BreakChart(elapsed);
			}
		}
		protected override void UpdateCharts(DateTime startTime)
		{
			// Same rounded elapsed-seconds computation as Break, so breaks and points share one
			// time scale.
			DateTime currentTime = DateTime.Now;
			TimeSpan timeDiff = currentTime - startTime;
			decimal elapsed = (decimal) Math.Round(timeDiff.TotalSeconds);
			
			input2Frequency.UpdateChart(elapsed);
			input1Current.UpdateChart(elapsed);
			foreach (SupervAlarmPrototype a in alarms)
			{
				a.UpdateChart(elapsed);
			}
			foreach (SupervOutputPrototype o in outputs)
			{
				o.UpdateChart(elapsed);
			}
		}
		private void resetMinMaxButton_Click(object sender, EventArgs e)
		{
			// Asks the device mapping to reset the min/max of input 1.
			ulcos.Mapping.ResetInputMinMax(1);
		}
		
		/// <summary>
		/// Clearing the memorized state makes UpdateAlarms disable this link on its next pass. The
		/// link stays visible while AlarmState is still true.
		/// </summary>
		private void alarme1LinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			//reset alarave
			ulcos.Alarms[1].MemorizedAlarmState = false;
		}
		
		private void alarme2LinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			//reset alarave
			ulcos.Alarms[2].MemorizedAlarmState = false;
		}
		
		private void ulcos_AlarmsChanged(object sender, EventArgs e)
		{
			// Alarm events may come from a non-UI thread, so the label refresh is posted to the
			// control.
			if (this.InvokeRequired)
			{
				this.BeginInvoke((MethodInvoker) delegate {
				UpdateAlarms();
				});
			}
			else
			{
				UpdateAlarms();
			}
		}
		/// <summary>
		/// A link is visible while its alarm is active or memorized, and clickable only while
		/// memorized. For example, AlarmState true and MemorizedAlarmState false gives a visible
		/// but disabled link.
		/// </summary>
		private void UpdateAlarms()
		{
			if (ulcos.AlarmsCount >= 1)
			{
				alarme1LinkLabel.Visible = ulcos.Alarms[1].AlarmState || ulcos.Alarms[1].MemorizedAlarmState;
				alarme1LinkLabel.Enabled = ulcos.Alarms[1].MemorizedAlarmState;
			}
			else{
				alarme1LinkLabel.Visible =false;
			}
			if (ulcos.AlarmsCount >= 2)
			{
				alarme2LinkLabel.Visible = ulcos.Alarms[2].AlarmState || ulcos.Alarms[2].MemorizedAlarmState;
				alarme2LinkLabel.Enabled = ulcos.Alarms[2].MemorizedAlarmState;
			}
			else
			{
				alarme2LinkLabel.Visible = false;
			}
		}
		#endregion Live
		
		/// <summary>
		/// Columns are declared first, and then rows are written. The row count comes from the
		/// current input chart's PointsCount.
		/// </summary>
		public override void GenerateReport(AbstractFileReport report, DateTime startTime)
		{
			ReportTable table = report.CreateTable("charts", "Charts");
			table.AddColumn("abs_time", m_traduction.diverse(TRANSLATIONS.Trad.miscellaneous.ABSOLUTE_TIME));
			table.AddColumn("rel_time", m_traduction.diverse(TRANSLATIONS.Trad.miscellaneous.RELATIVE_TIME));
			table.AddColumn("measured_value", m_traduction.inputs(TRANSLATIONS.Trad.input.MEASURED_VALUE));
			table.AddColumn("frequency_value", TRANSLATIONS.Trad.GetString("ELEC_FREQUENCY"));
			table.AddColumn("formatted_value", m_traduction.inputs(TRANSLATIONS.Trad.input.DISPLAYED_VALUE));
			table.AddColumn("formatted_value_min", m_traduction.inputs(TRANSLATIONS.Trad.input.DISPLAYED_MINIMUM));
			table.AddColumn("formatted_value_max", m_traduction.inputs(TRANSLATIONS.Trad.input.DISPLAYED_MAXIMUM));
			
			// Builds keys alarm1..alarmN and output1..outputN, which match the prototypes'
			// ReportKey values.
			for (int i = 1; i <= ulcos.AlarmsCount; i++)
			{
				string key = string.Format("alarm{0}", i);
				string format = TRANSLATIONS.Trad.GetString("ZENRETIX_ALARM_ID");
				table.AddColumn(key, string.Format(format, i));
			}
			for (int i = 1; i <= ulcos.AnalogOutputsCount; i++)
			{
				string key = string.Format("output{0}", i);
				string format = m_traduction.outputs(TRANSLATIONS.Trad.output.OUTPUT_ID);
				table.AddColumn(key, string.Format(format, i));
			}
			
			for (int i = 0; i < input1Current.PointsCount; i++)
			{
				ReportGroup row = table.CreateRow();
				decimal timestamp = input1Current.GetTimestamp(i);
				row.SetValue("rel_time", timestamp.ToString(CultureInfo.InvariantCulture));
				// Absolute time is the panel's startTime field plus the relative timestamp. For
				// example, a start of 10:00:00 with a timestamp of 90 gives 10:01:30.
				DateTime absoluteTime = new DateTime(this.startTime.Ticks);
				absoluteTime = absoluteTime.AddSeconds((double)timestamp);
				row.SetValue("abs_time", absoluteTime.ToString());
				
				// Each prototype writes its own column for point i of the row.
				input2Frequency.UpdateReport(row, i);
				input1Current.UpdateReport(row, i);
				foreach (SupervAlarmPrototype a in alarms)
				{
					a.UpdateReport(row, i);
				}
				foreach (SupervOutputPrototype o in outputs)
				{
					o.UpdateReport(row, i);
				}
			}
			// The device configuration is written into the report after the chart table.
			ulcos.PrintConfiguration(report);
		}
		
		private void input1Separator_Changed(object sender, EventArgs e)
		{
			// A panel shows only when its separator is both visible and checked. FixPanelHeight
			// then resizes the flow layout to fit.
			input1Panel.Visible = input1Separator.Visible && input1Separator.Checked;
			FixPanelHeight(mainFlowLayoutPanel);
		}
		
		private void output1Separator_Changed(object sender, EventArgs e)
		{
			output1Panel.Visible = output1Separator.Visible && output1Separator.Checked;
			FixPanelHeight(mainFlowLayoutPanel);
		}
		
		private void output2Separator_Changed(object sender, EventArgs e)
		{
			output2Panel.Visible = output2Separator.Visible && output2Separator.Checked;
			FixPanelHeight(mainFlowLayoutPanel);
		}
		
		protected override void OnLoad()
		{
			base.OnLoad();
		}
		
		protected override void DisposeCharts()
		{
			// Each prototype is disposed before base.DisposeCharts runs.
			input1Current.Dispose();
			input2Frequency.Dispose();
			foreach (SupervAlarmPrototype a in alarms)
			{
				a.Dispose();
			}
			foreach (SupervOutputPrototype o in outputs)
			{
				o.Dispose();
			}
			base.DisposeCharts();
		}
	}
}
