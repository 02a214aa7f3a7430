/*
 * A supervision panel for a device with one analog input, up to two alarm relays and up to two
 * analog outputs. It shows live values in text boxes and keeps one chart prototype per signal: the
 * raw measure, the displayed value, each alarm and each output. The constructor builds the
 * controls, then the prototypes, and the alarm and output counts decide which panels are shown.
 * Lifecycle calls (Start, Clear, Break, UpdateCharts, DisposeCharts, GenerateReport) go to every
 * prototype in one fixed order: measure, display, alarms, then outputs. Device events for caliber,
 * alarm and output-unit changes are handled on the UI thread to refresh labels, and the new units
 * are passed to the charts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using DrareNo;
using DrareNo.SETLINE2;
using DrareNo.SETLINE2.Chart;

namespace DrareNo.SETLINE2.Devices
{
	/// <summary>
	/// The base class receives the device too. This class adds the per-signal charts, labels and
	/// report columns for this device's input, alarms and outputs.
	/// </summary>
	public class SupervisionPanel_Ulcos800 : ZENRETIX_SupervisionPanel
	{
		#region variables

		/// <summary>
		/// Static, so the UI culture is read once, when the type is first used; later culture
		/// changes on the thread do not affect these translations.
		/// </summary>
		protected static readonly TRANSLATIONS.Trad m_traduction = new TRANSLATIONS.Trad(System.Threading.Thread.CurrentThread.CurrentUICulture);
		
		/// <summary>
		/// Device collections such as Alarms and AnalogOutputs are read from index 1, while the
		/// local alarms and outputs arrays start at 0, so outputs[0] pairs with AnalogOutputs[1].
		/// </summary>
		private readonly ZENRETIX_ULCOS_800 ulcos;

		/// <summary>
		/// Charts the raw measured value of the single analog input and fills the measure text box.
		/// </summary>
		private SupervInputPrototype input1Measure;
		/// <summary>
		/// Charts the displayed value of the input, with a min/max band, and fills the value, min
		/// and max text boxes.
		/// </summary>
		private SupervInputPrototype input1Display;
		/// <summary>
		/// Sized 0, 1 or 2 by InitializeCharts. Every loop in this class walks it, so an empty
		/// array turns those loops into no-ops.
		/// </summary>
		private SupervAlarmPrototype[] alarms;
		/// <summary>
		/// Sized like alarms but from AnalogOutputsCount. UpdateCurrentValues and the output unit
		/// handlers index it directly, so its length must match the count guards there.
		/// </summary>
		private SupervOutputPrototype[] outputs;

		private System.Windows.Forms.TextBox mesurePhysiqueTextBox;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel input1Panel;
		private System.Windows.Forms.TextBox valeurAffichageTextBox;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox maxAffichageTextBox;
		private System.Windows.Forms.TextBox minAffichageTextBox;
		private System.Windows.Forms.Button resetMinMaxButton;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label displayUnitLabel;
		private System.Windows.Forms.Label measureUnitLabel;
        private System.Windows.Forms.Panel alarmesPanel;
		private System.Windows.Forms.LinkLabel alarme2LinkLabel;
		private System.Windows.Forms.LinkLabel alarme1LinkLabel;
        private System.Windows.Forms.Panel output1Panel;
        private System.Windows.Forms.TextBox output1TextBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label output1UnitLabel;
        private System.Windows.Forms.Panel output2Panel;
        private System.Windows.Forms.Label output2UnitLabel;
        private System.Windows.Forms.TextBox output2TextBox;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.FlowLayoutPanel mainFlowLayoutPanel;
        private Separator input1Separator;
        private Separator output1Separator;
        private Separator output2Separator;

        /// <summary>
        /// InitializeComponent never assigns this, so it stays null and the check in Dispose skips
        /// it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

		#endregion variables

		#region constructors

		/// <summary>
		/// Charts are built after the controls, because InitializeCharts sets the visibility of
		/// panels that InitializeComponent creates.
		/// </summary>
		public SupervisionPanel_Ulcos800(ZENRETIX_ULCOS_800 u)
			:
			base(u)
		{
			ulcos = u;
			InitializeComponent();
			InitializeCharts();
		}

		#endregion constructors

		/// <summary>
		/// ulcos is set in the constructor, so it is available to every subscription below; the
		/// base registration runs first.
		/// </summary>
		protected override void RegisterEvents()
		{
			base.RegisterEvents();
			ulcos.AnalogInput.CaliberChanged += AnalogInput_CaliberChanged;
			ulcos.AlarmsChanged += ulcos_AlarmsChanged;
			// Called once right after subscribing, so the unit labels and chart units show the
			// current caliber before any change event arrives.
			this.AnalogInput_CaliberChanged(this, new ZENRETIX_Input.CaliberEventArgs(ulcos.AnalogInput.Type, ulcos.AnalogInput.Caliber));
			// Passing null is fine here because the handler never reads its arguments.
			ulcos_AlarmsChanged(this, null);
			// Each output is wired only if the device has it, matching the size of the outputs
			// array built in InitializeCharts.
			if (0 < ulcos.AnalogOutputsCount)
			{
				// AnalogOutputs is read from index 1, so this is the first output, matching
				// outputs[0] in the handler.
				ulcos.AnalogOutputs[1].OutputCaliberProperty.PropertyUpdated += Output1CaliberProperty_PropertyUpdated;
				Output1CaliberProperty_PropertyUpdated(this, null);
			}
			if (1 < ulcos.AnalogOutputsCount)
			{
				ulcos.AnalogOutputs[2].OutputCaliberProperty.PropertyUpdated += Output2CaliberProperty_PropertyUpdated;
				Output2CaliberProperty_PropertyUpdated(this, null);
			}
		}

		protected override void UnregisterEvents()
		{
			if (ulcos != null)
			{
				ulcos.AnalogInput.CaliberChanged -= AnalogInput_CaliberChanged;
				ulcos.AlarmsChanged -= ulcos_AlarmsChanged;
				// Both outputs, whatever the count now: the model may have changed since
				// RegisterEvents, and removing a handler that was not added does nothing.
				ulcos.AnalogOutputs[1].OutputCaliberProperty.PropertyUpdated -= Output1CaliberProperty_PropertyUpdated;
				ulcos.AnalogOutputs[2].OutputCaliberProperty.PropertyUpdated -= Output2CaliberProperty_PropertyUpdated;
			}
			base.UnregisterEvents();
		}

		/// <summary>
		/// The unit is read before queuing, so the label gets the value read when the event fires,
		/// not whatever the device holds when the UI thread later runs the lambda.
		/// </summary>
		private void Output1CaliberProperty_PropertyUpdated(object sender, EventArgs e)
		{
			var unit = ulcos.AnalogOutputs[1].CaliberUnit;
			// BeginInvoke is used whatever thread raised the event, so the label text is set later
			// on the UI thread, while the chart unit is updated right away on the calling thread.
			this.output1UnitLabel.BeginInvoke(new MethodInvoker(() =>
			{
				this.output1UnitLabel.Text = unit;
			}));
			((SupervChartPrototype)this.outputs[0]).UpdateUnit(unit);
        }

		/// <summary>
		/// Same as the output 1 handler, but for AnalogOutputs[2], output2UnitLabel and outputs[1].
		/// </summary>
		private void Output2CaliberProperty_PropertyUpdated(object sender, EventArgs e)
		{
			var unit = ulcos.AnalogOutputs[2].CaliberUnit;
			this.output2UnitLabel.BeginInvoke(new MethodInvoker(() =>
			{
				this.output2UnitLabel.Text = unit;
			}));
			((SupervChartPrototype)this.outputs[1]).UpdateUnit(unit);
		}

		/// <summary>
		/// Writes control text directly, so it must run on the UI thread.
		/// AnalogInput_CaliberChanged makes sure of that before calling it.
		/// </summary>
		private void UpdateUnitLabels(string measured, string displayed)
		{
			measureUnitLabel.Text = measured;
			displayUnitLabel.Text = displayed;
		}

		/// <summary>
		/// For resistance and voltage inputs the measured unit is forced to Ω or mV. Other types
		/// keep the unit the device reports.
		/// </summary>
		private void AnalogInput_CaliberChanged(object sender, ZENRETIX_Input.CaliberEventArgs args)
		{
			// Both units default to what the device reports. Only the measured unit can be
			// replaced below; the display unit is always DisplayUnitString.
			string measuredUnit = ulcos.AnalogInput.MeasuredUnit;
			string displayUnit = ulcos.AnalogInput.DisplayUnitString;

			// The type comes from the event arguments. In the call from RegisterEvents those
			// arguments are built from the input's current Type and Caliber. For example, a
			// RESISTANCE type gives a measured unit of Ω whatever MeasuredUnit holds.
			switch (args.Type)
			{
				case ZENRETIX_Input.Types.RESISTANCE:
					measuredUnit = "Ω";
					break;
				case ZENRETIX_Input.Types.VOLTAGE:
					measuredUnit = "mV";
					break;
				default:
					break;
			}

			// Unlike the output handlers, this one updates the labels at once when it is already
			// on the UI thread and queues only when it is not.
			if (InvokeRequired)
			{
				BeginInvoke(new MethodInvoker(() => { UpdateUnitLabels(measuredUnit, displayUnit); }));
			}
			else
			{
				UpdateUnitLabels(measuredUnit, displayUnit);
			}
			((SupervChartPrototype)this.input1Measure).UpdateUnit(measuredUnit);
			((SupervChartPrototype)this.input1Display).UpdateUnit(displayUnit);
			// Alarm charts take the display unit because they plot the displayed (or simulated)
			// value, not the raw measurement.
			foreach (SupervAlarmPrototype alarm in this.alarms)
			{
				((SupervChartPrototype)alarm).UpdateUnit(displayUnit);
			}
		}

		/// <summary>
		/// This constructor leaves ulcos and the chart fields null, so the chart, report and event
		/// methods cannot run on an instance built this way.
		/// </summary>
		public SupervisionPanel_Ulcos800()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Needs ulcos, so it is only called from the constructor that takes the device. The two
		/// input prototypes are always created, whatever the counts.
		/// </summary>
		private void InitializeCharts()
		{
			// The measure prototype gets only the measured value property. The display prototype
			// gets the whole input so it can switch to the simulated value.
			this.input1Measure = new Input1MeasurePrototype(ulcos.AnalogInput.MeasuredValueProperty);
			this.input1Display = new Input1DisplayPrototype(ulcos.AnalogInput);
			// Only one or two alarms get charts. Any other count hides the alarm panel and leaves
			// an empty array, so the chart loops do nothing.
			if (1 == ulcos.AlarmsCount)
			{
				this.alarmesPanel.Visible = true;
				this.alarms = new SupervAlarmPrototype[1] 
				{ 
					new Alarm1Prototype(ulcos.Alarms[1]) 
				};
			}
			else if (2 == ulcos.AlarmsCount)
			{
				this.alarmesPanel.Visible = true;
				this.alarms = new SupervAlarmPrototype[2] 
				{ 
					new Alarm1Prototype(ulcos.Alarms[1]),
					new Alarm2Prototype(ulcos.Alarms[2])
				};
			}
			else
			{
				this.alarmesPanel.Visible = false;
				this.alarms = new SupervAlarmPrototype[0];
			}
			// The same rule applies to outputs: only counts of 1 or 2 create output charts and
			// show their panels (a hidden separator also hides its panel).
			if (1 == ulcos.AnalogOutputsCount)
			{
				// Changing a separator's visibility raises VisibleChanged, which runs its _Changed
				// handler and shows or hides the matching output panel. With a count of 1,
				// output2Panel ends up hidden.
				this.output1Separator.Visible = true;
				this.output2Separator.Visible = false;
				this.outputs = new SupervOutputPrototype[1]
				{
					new Output1Prototype(ulcos.AnalogOutputs[1])
				};
			}
			else if (2 == ulcos.AnalogOutputsCount)
			{
				this.output1Separator.Visible = true;
				this.output2Separator.Visible = true;
				this.outputs = new SupervOutputPrototype[2]
				{
					new Output1Prototype(ulcos.AnalogOutputs[1]),
					new Output2Prototype(ulcos.AnalogOutputs[2])
				};
			}
			else
			{
				this.output1Separator.Visible = false;
				this.output2Separator.Visible = false;
				this.outputs = new SupervOutputPrototype[0];
			}
		}

		/// <summary>
		/// Views are listed in the same order as every other fan-out: measure, display, alarms,
		/// outputs.
		/// </summary>
		[Obsolete]
		protected override List<ChartView> GetChartViews()
		{
			List<ChartView> ret = new List<ChartView>();
			ret.Add(this.input1Measure.ChartView);
            ret.Add(this.input1Display.ChartView);
            foreach (SupervAlarmPrototype alarm in this.alarms)
			{
				ret.Add(alarm.ChartView);
			}
            foreach (SupervOutputPrototype output in this.outputs)
            {
                ret.Add(output.ChartView);
            }
            return ret;
		}

		/// <summary>
		/// Alarms get no text box update here; their state is shown by the link labels that
		/// UpdateAlarms refreshes.
		/// </summary>
		protected override void UpdateCurrentValues()
		{
			input1Measure.UpdateValue(this.mesurePhysiqueTextBox);
            input1Display.UpdateValue(this.valeurAffichageTextBox, this.minAffichageTextBox, this.maxAffichageTextBox);
            // These guards keep the indexes inside the outputs array, which holds exactly
            // AnalogOutputsCount entries when that count is 1 or 2.
            if (0 < ulcos.AnalogOutputsCount)
			{
				this.outputs[0].UpdateValue(this.output1TextBox);
            }
            if (1 < ulcos.AnalogOutputsCount)
			{
				this.outputs[1].UpdateValue(this.output2TextBox);
			}
		}

		/// <summary>
		/// The base starts first, then each prototype gets the same period and window, so all
		/// charts sample on the same schedule.
		/// </summary>
		public override void Start(decimal period_s, decimal window)
		{
			base.Start(period_s, window);
			input1Measure.Start(period_s, window);
            input1Display.Start(period_s, window);
            foreach (SupervAlarmPrototype alarm in this.alarms)
			{
				alarm.Start(period_s, window);
			}
            foreach (SupervOutputPrototype output in this.outputs)
            {
                output.Start(period_s, window);
            }
        }

		/// <summary>
		/// Resets the base state and then every prototype, in the same order used by Start.
		/// </summary>
		public override void Clear()
		{
			base.Clear();
			input1Measure.Clear();
            input1Display.Clear();
            foreach (SupervAlarmPrototype alarm in this.alarms)
			{
				alarm.Clear();
			}
            foreach (SupervOutputPrototype output in this.outputs)
            {
                output.Clear();
            }
        }

		/// <summary>
		/// Inserts a break at the same elapsed second on every chart, so all series stay aligned
		/// after a pause.
		/// </summary>
		protected override void Break(DateTime startTime)
		{
			DateTime now = DateTime.Now;
			TimeSpan time = now - startTime;
			// Chart time is whole seconds since start. Math.Round rounds half to even, so 12.6 s
			// gives 13, 12.5 s gives 12 and 13.5 s gives 14.
			decimal seconds = (decimal)Math.Round(time.TotalSeconds);
			input1Measure.BreakChart(seconds);
            input1Display.BreakChart(seconds);
            foreach (SupervAlarmPrototype alarm in this.alarms)
			{
				alarm.BreakChart(seconds);
			}
            foreach (SupervOutputPrototype output in this.outputs)
            {
                output.BreakChart(seconds);
            }
        }

		/// <summary>
		/// Adds a point at the same elapsed second to each chart. DateTime.Now is local time, so
		/// startTime must be local as well for the difference to be correct.
		/// </summary>
		protected override void UpdateCharts(DateTime startTime)
		{
			DateTime now = DateTime.Now;
			TimeSpan time = now - startTime;
			// This uses the same rounding as Break, so updates and breaks line up on the same time
			// axis.
			decimal seconds = (decimal)Math.Round(time.TotalSeconds);
			input1Measure.UpdateChart(seconds);
            input1Display.UpdateChart(seconds);
            foreach (SupervAlarmPrototype alarm in this.alarms)
			{
				alarm.UpdateChart(seconds);
			}
            foreach (SupervOutputPrototype output in this.outputs)
            {
                output.UpdateChart(seconds);
            }
        }

		/// <summary>
		/// Asks the device mapping to reset the min and max of input 1. The min and max text boxes
		/// pick up the new values on the next UpdateCurrentValues, not here.
		/// </summary>
		private void resetMinMaxButton_Click(object sender, EventArgs e)
		{
			ulcos.Mapping.ResetInputMinMax(1);
		}

		private void alarme1LinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Clearing the memorized state acknowledges alarm 1 on the device. The link itself is
			// refreshed when AlarmsChanged fires.
			ulcos.Alarms[1].MemorizedAlarmState = false;
		}

		/// <summary>
		/// Acknowledges alarm 2 the same way alarm 1 is acknowledged. The link only shows when
		/// AlarmsCount is at least 2.
		/// </summary>
		private void alarme2LinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			ulcos.Alarms[2].MemorizedAlarmState = false;
		}

		/// <summary>
		/// The event may come from a non-UI thread. BeginInvoke queues the update without making
		/// the raising thread wait for the UI.
		/// </summary>
		private void ulcos_AlarmsChanged(object sender, EventArgs e)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new MethodInvoker(() => { UpdateAlarms(); }));
			}
			else
			{
				UpdateAlarms();
			}

		}

		/// <summary>
		/// Example with AlarmsCount 1: alarm 2's link is always hidden. For alarm 1, active but not
		/// latched gives a visible, disabled link; latched gives a visible, enabled link; neither
		/// gives a hidden link.
		/// </summary>
		private void UpdateAlarms()
		{
			if (1 > ulcos.AlarmsCount)
			{
				alarme1LinkLabel.Visible = false;
			}
			else
			{
				// The link shows while the alarm is active or still latched. It is enabled only
				// while latched, so a click can only acknowledge a latched alarm.
				alarme1LinkLabel.Visible = ulcos.Alarms[1].AlarmState || ulcos.Alarms[1].MemorizedAlarmState;
				alarme1LinkLabel.Enabled = ulcos.Alarms[1].MemorizedAlarmState;
			}
			if (2 > ulcos.AlarmsCount)
			{
				alarme2LinkLabel.Visible = false;
			}
			else
			{
				alarme2LinkLabel.Visible = ulcos.Alarms[2].AlarmState || ulcos.Alarms[2].MemorizedAlarmState;
				alarme2LinkLabel.Enabled = ulcos.Alarms[2].MemorizedAlarmState;
			}
		}

		/// <summary>
		/// Column keys must match each prototype's ReportKey (measured_value, formatted_value,
		/// alarmN, outputN), or UpdateReport writes to a column that does not exist.
		/// </summary>
		public override void GenerateReport(AbstractFileReport report, DateTime startTime)
		{
			// The time columns come first, then the input columns, then one column per alarm and
			// per output, in device numbering.
			ReportTable table = report.CreateTable("charts", "Charts");

			table.AddColumn("abs_time", m_traduction.diverse(TRANSLATIONS.Trad.miscellaneous.DIVERS_HORODATAGE));
			table.AddColumn("rel_time", m_traduction.diverse(TRANSLATIONS.Trad.miscellaneous.DIVER_HORODATAGE_RELATIF));
			table.AddColumn("measured_value", m_traduction.inputs(TRANSLATIONS.Trad.input.MESURE_EC));
			table.AddColumn("formatted_value", m_traduction.inputs(TRANSLATIONS.Trad.input.AFFICHAGE_EC));
			table.AddColumn("formatted_value_min", m_traduction.inputs(TRANSLATIONS.Trad.input.AFFICHAGE_EC_MIN));
			table.AddColumn("formatted_value_max", m_traduction.inputs(TRANSLATIONS.Trad.input.AFFICHAGE_EC_MAX));

			// The loop runs from 1 to AlarmsCount inclusive, so a count of 2 adds alarm1 and
			// alarm2; a count of 0 adds none.
			for (int i = 1; i <= ulcos.AlarmsCount; i++)
			{
				var key = string.Format("alarm{0}", i);
				// The alarm title format gets the alarm number as {0}, the same format the alarm
				// charts use for their titles.
				var valueFormat = TRANSLATIONS.Trad.GetString("ZENRETIX_ALARM_ID");				
				table.AddColumn(key, string.Format(valueFormat, i));
			}

			// Output columns follow the same pattern: a count of 2 gives output1 and output2,
			// titled with the translated output format and the number.
			for (int i = 1; i <= ulcos.AnalogOutputsCount; i++)
			{
				var key = string.Format("output{0}", i);
				var valueFormat = m_traduction.outputs(TRANSLATIONS.Trad.output.SORTIE_NB);
				table.AddColumn(key, string.Format(valueFormat, i));
			}

			// The row count comes from the measure chart only. Every other chart is read with that
			// same row index.
			for (int row = 0; row < input1Measure.PointsCount; row++)
			{
				// One row per recorded point of the measure chart. Each prototype then writes its
				// own value for that row index under its ReportKey.
				var grp = table.CreateRow();
				var timestamp = input1Measure.GetTimestamp(row);
				// Relative time uses the invariant culture, so the decimal separator stays the
				// same on every locale. Absolute time below uses the current culture.
				grp.SetValue("rel_time", timestamp.ToString(System.Globalization.CultureInfo.InvariantCulture));
				// Absolute time is built from the startTime field, not the startTime argument. For
				// example, a start of 10:00:00 plus a relative time of 75 gives 10:01:15.
				var dt = new DateTime(this.startTime.Ticks);
				dt = dt.AddSeconds((double)timestamp);
				grp.SetValue("abs_time", dt.ToString());
				input1Measure.UpdateReport(grp, row);
				input1Display.UpdateReport(grp, row);
				foreach (SupervAlarmPrototype alarm in this.alarms)
				{
					alarm.UpdateReport(grp, row);
				}
				foreach (SupervOutputPrototype output in this.outputs)
				{
					output.UpdateReport(grp, row);
				}
			}

			// The device configuration is added after the chart table.
			ulcos.PrintConfiguration(report);
		}

        /// <summary>
        /// InitializeComponent wires this handler to both VisibleChanged and CheckedChanged. It
        /// therefore runs when InitializeCharts hides a separator and when the user toggles one.
        /// </summary>
        private void input1Separator_Changed(object sender, EventArgs e)
        {
            // The panel shows only while its separator is both visible and checked. The flow panel
            // height is then recalculated so hidden panels leave no gap.
            this.input1Panel.Visible = this.input1Separator.Visible && this.input1Separator.Checked;
            FixPanelHeight(this.mainFlowLayoutPanel);
        }

        /// <summary>
        /// Same rule as the input separator, for output 1's separator and panel.
        /// </summary>
        private void output1Separator_Changed(object sender, EventArgs e)
        {
            this.output1Panel.Visible = this.output1Separator.Visible && this.output1Separator.Checked;
            FixPanelHeight(this.mainFlowLayoutPanel);
        }

        /// <summary>
        /// Same rule as the input separator, for output 2's separator and panel.
        /// </summary>
        private void output2Separator_Changed(object sender, EventArgs e)
        {
            this.output2Panel.Visible = this.output2Separator.Visible && this.output2Separator.Checked;
            FixPanelHeight(this.mainFlowLayoutPanel);
        }

        #region framework part

        /// <summary>
        /// Adds nothing of its own; it only forwards to the base class.
        /// </summary>
        protected override void OnLoad()
		{
			base.OnLoad();
		}

		/// <summary>
		/// The chart prototypes are disposed before the base class runs its own chart cleanup.
		/// </summary>
		protected override void DisposeCharts()
		{
            // Each prototype is disposed once, in the same order used by Start and Clear.
            input1Measure.Dispose();
            input1Display.Dispose();
            foreach (SupervAlarmPrototype alarm in this.alarms)
			{
				alarm.Dispose();
			}
            foreach (SupervOutputPrototype output in this.outputs)
            {
                output.Dispose();
            }
            base.DisposeCharts();
		}

		/// <summary>
		/// Disposes the components container only when called with disposing true and the container
		/// is not null, then passes disposing on to the base class.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
		}

        /// <summary>
        /// Layout values come from the resources under each control's name. The order of the
        /// Controls.Add calls on mainFlowLayoutPanel sets the on-screen order: alarms, the input
        /// separator and panel, then each output separator followed by its panel. All separators
        /// start checked, so a panel's visibility depends on its separator being visible.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SupervisionPanel_Ulcos800));
            this.mainFlowLayoutPanel = new FlowLayoutPanel();
            this.alarmesPanel = new System.Windows.Forms.Panel();
            this.alarme2LinkLabel = new System.Windows.Forms.LinkLabel();
            this.alarme1LinkLabel = new System.Windows.Forms.LinkLabel();
            this.input1Separator = new Separator();
            this.input1Panel = new System.Windows.Forms.Panel();
            this.measureUnitLabel = new System.Windows.Forms.Label();
            this.displayUnitLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.mesurePhysiqueTextBox = new System.Windows.Forms.TextBox();
            this.resetMinMaxButton = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.maxAffichageTextBox = new System.Windows.Forms.TextBox();
            this.minAffichageTextBox = new System.Windows.Forms.TextBox();
            this.valeurAffichageTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.output1Separator = new Separator();
            this.output1Panel = new System.Windows.Forms.Panel();
            this.output1UnitLabel = new System.Windows.Forms.Label();
            this.output1TextBox = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.output2Separator = new Separator();
            this.output2Panel = new System.Windows.Forms.Panel();
            this.output2UnitLabel = new System.Windows.Forms.Label();
            this.output2TextBox = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.mainFlowLayoutPanel.SuspendLayout();
            this.alarmesPanel.SuspendLayout();
            this.input1Panel.SuspendLayout();
            this.output1Panel.SuspendLayout();
            this.output2Panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainFlowLayoutPanel
            // 
            this.mainFlowLayoutPanel.Controls.Add(this.alarmesPanel);
            this.mainFlowLayoutPanel.Controls.Add(this.input1Separator);
            this.mainFlowLayoutPanel.Controls.Add(this.input1Panel);
            this.mainFlowLayoutPanel.Controls.Add(this.output1Separator);
            this.mainFlowLayoutPanel.Controls.Add(this.output1Panel);
            this.mainFlowLayoutPanel.Controls.Add(this.output2Separator);
            this.mainFlowLayoutPanel.Controls.Add(this.output2Panel);
            resources.ApplyResources(this.mainFlowLayoutPanel, "mainFlowLayoutPanel");
            this.mainFlowLayoutPanel.Name = "mainFlowLayoutPanel";
            // 
            // alarmesPanel
            // 
            this.alarmesPanel.Controls.Add(this.alarme2LinkLabel);
            this.alarmesPanel.Controls.Add(this.alarme1LinkLabel);
            resources.ApplyResources(this.alarmesPanel, "alarmesPanel");
            this.alarmesPanel.Name = "alarmesPanel";
            // 
            // alarme2LinkLabel
            // 
            this.alarme2LinkLabel.BackColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.alarme2LinkLabel, "alarme2LinkLabel");
            this.alarme2LinkLabel.Name = "alarme2LinkLabel";
            this.alarme2LinkLabel.TabStop = true;
            this.alarme2LinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.alarme2LinkLabel_LinkClicked);
            // 
            // alarme1LinkLabel
            // 
            this.alarme1LinkLabel.BackColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.alarme1LinkLabel, "alarme1LinkLabel");
            this.alarme1LinkLabel.Name = "alarme1LinkLabel";
            this.alarme1LinkLabel.TabStop = true;
            this.alarme1LinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.alarme1LinkLabel_LinkClicked);
            // 
            // input1Separator
            // 
            resources.ApplyResources(this.input1Separator, "input1Separator");
            this.input1Separator.Checked = true;
            this.input1Separator.CheckState = System.Windows.Forms.CheckState.Checked;
            this.input1Separator.FlatAppearance.BorderSize = 0;
            this.input1Separator.Name = "input1Separator";
            this.input1Separator.UseVisualStyleBackColor = true;
            this.input1Separator.VisibleChanged += new System.EventHandler(this.input1Separator_Changed);
            this.input1Separator.CheckedChanged += new EventHandler(input1Separator_Changed);
            // 
            // input1Panel
            // 
            this.input1Panel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.input1Panel.Controls.Add(this.measureUnitLabel);
            this.input1Panel.Controls.Add(this.displayUnitLabel);
            this.input1Panel.Controls.Add(this.label1);
            this.input1Panel.Controls.Add(this.mesurePhysiqueTextBox);
            this.input1Panel.Controls.Add(this.resetMinMaxButton);
            this.input1Panel.Controls.Add(this.label4);
            this.input1Panel.Controls.Add(this.label3);
            this.input1Panel.Controls.Add(this.maxAffichageTextBox);
            this.input1Panel.Controls.Add(this.minAffichageTextBox);
            this.input1Panel.Controls.Add(this.valeurAffichageTextBox);
            this.input1Panel.Controls.Add(this.label2);
            resources.ApplyResources(this.input1Panel, "input1Panel");
            this.input1Panel.Name = "input1Panel";
            // 
            // measureUnitLabel
            // 
            resources.ApplyResources(this.measureUnitLabel, "measureUnitLabel");
            this.measureUnitLabel.Name = "measureUnitLabel";
            // 
            // displayUnitLabel
            // 
            resources.ApplyResources(this.displayUnitLabel, "displayUnitLabel");
            this.displayUnitLabel.Name = "displayUnitLabel";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // mesurePhysiqueTextBox
            // 
            resources.ApplyResources(this.mesurePhysiqueTextBox, "mesurePhysiqueTextBox");
            this.mesurePhysiqueTextBox.Name = "mesurePhysiqueTextBox";
            this.mesurePhysiqueTextBox.ReadOnly = true;
            // 
            // resetMinMaxButton
            // 
            resources.ApplyResources(this.resetMinMaxButton, "resetMinMaxButton");
            this.resetMinMaxButton.Name = "resetMinMaxButton";
            this.resetMinMaxButton.UseVisualStyleBackColor = true;
            this.resetMinMaxButton.Click += new System.EventHandler(this.resetMinMaxButton_Click);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // maxAffichageTextBox
            // 
            resources.ApplyResources(this.maxAffichageTextBox, "maxAffichageTextBox");
            this.maxAffichageTextBox.Name = "maxAffichageTextBox";
            this.maxAffichageTextBox.ReadOnly = true;
            // 
            // minAffichageTextBox
            // 
            resources.ApplyResources(this.minAffichageTextBox, "minAffichageTextBox");
            this.minAffichageTextBox.Name = "minAffichageTextBox";
            this.minAffichageTextBox.ReadOnly = true;
            // 
            // valeurAffichageTextBox
            // 
            resources.ApplyResources(this.valeurAffichageTextBox, "valeurAffichageTextBox");
            this.valeurAffichageTextBox.Name = "valeurAffichageTextBox";
            this.valeurAffichageTextBox.ReadOnly = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // output1Separator
            // 
            resources.ApplyResources(this.output1Separator, "output1Separator");
            this.output1Separator.Checked = true;
            this.output1Separator.CheckState = System.Windows.Forms.CheckState.Checked;
            this.output1Separator.FlatAppearance.BorderSize = 0;
            this.output1Separator.Name = "output1Separator";
            this.output1Separator.UseVisualStyleBackColor = true;
            this.output1Separator.VisibleChanged += new System.EventHandler(this.output1Separator_Changed);
            this.output1Separator.CheckedChanged += new EventHandler(output1Separator_Changed);
            // 
            // output1Panel
            // 
            this.output1Panel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.output1Panel.Controls.Add(this.output1UnitLabel);
            this.output1Panel.Controls.Add(this.output1TextBox);
            this.output1Panel.Controls.Add(this.label5);
            resources.ApplyResources(this.output1Panel, "output1Panel");
            this.output1Panel.Name = "output1Panel";
            // 
            // output1UnitLabel
            // 
            resources.ApplyResources(this.output1UnitLabel, "output1UnitLabel");
            this.output1UnitLabel.Name = "output1UnitLabel";
            // 
            // output1TextBox
            // 
            resources.ApplyResources(this.output1TextBox, "output1TextBox");
            this.output1TextBox.Name = "output1TextBox";
            this.output1TextBox.ReadOnly = true;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // output2Separator
            // 
            resources.ApplyResources(this.output2Separator, "output2Separator");
            this.output2Separator.Checked = true;
            this.output2Separator.CheckState = System.Windows.Forms.CheckState.Checked;
            this.output2Separator.FlatAppearance.BorderSize = 0;
            this.output2Separator.Name = "output2Separator";
            this.output2Separator.UseVisualStyleBackColor = true;
            this.output2Separator.VisibleChanged += new System.EventHandler(this.output2Separator_Changed);
            this.output2Separator.CheckedChanged += new EventHandler(output2Separator_Changed);
            // 
            // output2Panel
            // 
            this.output2Panel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.output2Panel.Controls.Add(this.output2UnitLabel);
            this.output2Panel.Controls.Add(this.output2TextBox);
            this.output2Panel.Controls.Add(this.label7);
            resources.ApplyResources(this.output2Panel, "output2Panel");
            this.output2Panel.Name = "output2Panel";
            // 
            // output2UnitLabel
            // 
            resources.ApplyResources(this.output2UnitLabel, "output2UnitLabel");
            this.output2UnitLabel.Name = "output2UnitLabel";
            // 
            // output2TextBox
            // 
            resources.ApplyResources(this.output2TextBox, "output2TextBox");
            this.output2TextBox.Name = "output2TextBox";
            this.output2TextBox.ReadOnly = true;
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // SupervisionPanel_Ulcos800
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainFlowLayoutPanel);
            this.Name = "SupervisionPanel_Ulcos800";
            this.mainFlowLayoutPanel.ResumeLayout(false);
            this.alarmesPanel.ResumeLayout(false);
            this.input1Panel.ResumeLayout(false);
            this.input1Panel.PerformLayout();
            this.output1Panel.ResumeLayout(false);
            this.output1Panel.PerformLayout();
            this.output2Panel.ResumeLayout(false);
            this.output2Panel.PerformLayout();
            this.ResumeLayout(false);

        }

		#endregion framework part

		#region local classes

		/// <summary>
		/// Chart for the raw input measurement, built over the measured value property passed in by
		/// InitializeCharts.
		/// </summary>
		public class Input1MeasurePrototype : SupervInputPrototype
		{
			public Input1MeasurePrototype(ScalableInputValue siv)
				: base(siv)
			{
			    // Each prototype clears itself on construction, so it starts with no recorded
			    // points.
			    Clear();
			}

			protected override void CreateView()
			{
				base.CreateView();
				this.supervChartView.Title = m_traduction.inputs(TRANSLATIONS.Trad.input.MESURE_EC);
				this.supervChartView.XTitle = TRANSLATIONS.Trad.GetString("APP_TIME");
			}

            /// <summary>
            /// Must equal the measured_value column key that GenerateReport creates.
            /// </summary>
            protected override string ReportKey
			{
				get { return "measured_value"; }
			}
		}

		/// <summary>
		/// Chart for the displayed input value. It keeps the input so the plotted source can follow
		/// simulation mode.
		/// </summary>
		public class Input1DisplayPrototype : SupervInputPrototype
		{
			private ZENRETIX_ULCOS_800_AI input1;

			/// <summary>
			/// The formatted value, minimum and maximum properties go to the base class, which
			/// builds the min/max band from them.
			/// </summary>
			public Input1DisplayPrototype(ZENRETIX_ULCOS_800_AI ai1)
				: base(ai1.FormattedValueProperty, ai1.FormattedValueMinimumProperty, ai1.FormattedValueMaximumProperty)
			{
				input1 = ai1;
				Clear();
			}

			/// <summary>
			/// The choice is made inside the getter on each read, not stored at construction.
			/// </summary>
			protected override ScalableValue InputValueProperty
			{
				get
				{
					// In simulation mode the chart follows the simulated value instead of the
					// formatted device value.
					if (input1.SimulationEnabled)
					{
						return input1.SimulatedValueProperty;
					}
					else
					{
						return input1.FormattedValueProperty;
					}
				}
			}

			protected override void CreateView()
			{
				base.CreateView();
				this.supervChartView.Title = m_traduction.inputs(TRANSLATIONS.Trad.input.AFFICHAGE_EC);
				this.supervChartView.XTitle = TRANSLATIONS.Trad.GetString("APP_TIME");
			}

            /// <summary>
            /// After the base creates the min/max parts, their lines, icons and band are styled
            /// with the device's primary and secondary colors and icons.
            /// </summary>
            protected override void CreateMinMax()
            {
				base.CreateMinMax();
                minimumSlider.LinePen = new Pen(ZENRETIX_ULCOS_Const.PrimaryColor, 1);
                maximumSlider.LinePen = new Pen(ZENRETIX_ULCOS_Const.PrimaryColor, 1);
				minIcon.Icon = ULCOS.UlcosResources.MinIcon;
				maxIcon.Icon = ULCOS.UlcosResources.MaxIcon;
				minMaxBand.Brush = new SolidBrush(ZENRETIX_ULCOS_Const.SecondaryColor);
            }

			public override void UpdateUnit(string u)
			{
				// A null or empty unit is replaced by a translated placeholder, so the chart never
				// gets an empty unit.
				if (string.IsNullOrEmpty(u))
				{
					u = TRANSLATIONS.Trad.GetString("ZENRETIX_DISPLAY");
				}
				base.UpdateUnit(u);
			}

			/// <summary>
			/// Must equal the formatted_value column key that GenerateReport creates.
			/// </summary>
			protected override string ReportKey
			{
				get { return "formatted_value"; }
			}
		}

		/// <summary>
		/// Chart for alarm relay 1. It plots the input's displayed value, not the relay state
		/// itself.
		/// </summary>
		public class Alarm1Prototype : SupervAlarmPrototype
		{
			public Alarm1Prototype(ZENRETIX_AlarmRelay ar)
				: base(ar)
			{
			    Clear();
			}

            /// <summary>
            /// Alarm charts plot the displayed value, using the simulated value when simulation is
            /// enabled, against which the relay thresholds apply.
            /// </summary>
            protected override ScalableValue InputValueProperty
            {
                get
                {
                    // AnalogInput is not declared in this class.
                    if (AnalogInput.SimulationEnabled)
                    {
                        return AnalogInput.SimulatedValueProperty;
                    }
                    else
                    {
                        return AnalogInput.FormattedValueProperty;
                    }
                }
            }

            /// <summary>
            /// Must equal the alarm1 column key built in GenerateReport's alarm loop.
            /// </summary>
            protected override string ReportKey
			{
				get { return "alarm1"; }
			}

            /// <summary>
            /// The title uses the same translated alarm format as the report column, with 1 as its
            /// number.
            /// </summary>
            protected override void CreateView()
            {
                base.CreateView();
                var title = TRANSLATIONS.Trad.GetString("ZENRETIX_ALARM_ID");
                this.supervChartView.Title = string.Format(title, 1);
                this.supervChartView.XTitle = TRANSLATIONS.Trad.GetString("APP_TIME");
            }
		}

		/// <summary>
		/// Same as Alarm1Prototype but for relay 2, with key alarm2 and title number 2. A change to
		/// one alarm prototype usually needs the same change in the other.
		/// </summary>
		public class Alarm2Prototype : SupervAlarmPrototype
		{
			public Alarm2Prototype(ZENRETIX_AlarmRelay ar)
				: base(ar)
			{
			    Clear();
			}

            protected override ScalableValue InputValueProperty
			{
				get
				{
					if (AnalogInput.SimulationEnabled)
					{
						return AnalogInput.SimulatedValueProperty;
					}
					else
					{
						return AnalogInput.FormattedValueProperty;
					}
				}
			}

            protected override string ReportKey
			{
				get { return "alarm2"; }
			}

            protected override void CreateView()
            {
                base.CreateView();
                var title = TRANSLATIONS.Trad.GetString("ZENRETIX_ALARM_ID");
                this.supervChartView.Title = string.Format(title, 2);
                this.supervChartView.XTitle = TRANSLATIONS.Trad.GetString("APP_TIME");
            }
        }

		/// <summary>
		/// Chart for analog output 1. The base class is given the output itself; only the title and
		/// report key are set here.
		/// </summary>
		public class Output1Prototype : SupervOutputPrototype
		{
			public Output1Prototype(ZENRETIX_AnalogOutput ao)
				: base(ao)
			{
			    Clear();
			}

            protected override void CreateView()
            {
                base.CreateView();
                var title = m_traduction.outputs(TRANSLATIONS.Trad.output.SORTIE_NB);
                this.supervChartView.Title = string.Format(title, 1);
                this.supervChartView.XTitle = TRANSLATIONS.Trad.GetString("APP_TIME");
            }

            /// <summary>
            /// Must equal the output1 column key built in GenerateReport's output loop.
            /// </summary>
            protected override string ReportKey
			{
				get { return "output1"; }
			}
		}

		/// <summary>
		/// Same as Output1Prototype but for output 2, with key output2 and title number 2.
		/// </summary>
		public class Output2Prototype : SupervOutputPrototype
		{
			public Output2Prototype(ZENRETIX_AnalogOutput ao)
				: base(ao)
			{
			    Clear();
			}

            protected override void CreateView()
            {
                base.CreateView();
                var title = m_traduction.outputs(TRANSLATIONS.Trad.output.SORTIE_NB);
                this.supervChartView.Title = string.Format(title, 2);
                this.supervChartView.XTitle = TRANSLATIONS.Trad.GetString("APP_TIME");
            }

            protected override string ReportKey
			{
				get { return "output2"; }
			}
		}

		#endregion local classes
        
	}
}
