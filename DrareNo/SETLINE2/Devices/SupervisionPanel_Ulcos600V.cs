/*
 * Shows live supervision of an ULCOS 600V device in a WinForms panel: a frequency input, a display
 * input with min/max, up to two alarm relays and up to two analog outputs, each backed by its own
 * chart prototype. The device-bound constructor stores the device and builds the prototypes from
 * its alarm and output counts. RegisterEvents then subscribes to caliber and alarm changes and
 * calls each handler once, and it reads the prototype arrays, so InitializeCharts must have run
 * first. Start, UpdateCurrentValues, UpdateCharts, Break, Clear and DisposeCharts each fan out to
 * every prototype, the timed ones passing the same elapsed-seconds value. GenerateReport writes
 * one row per recorded point of the display input, lets each prototype fill its own column and
 * then appends the device configuration.
 */
using DrareNo;
using DrareNo.SETLINE2;
using DrareNo.SETLINE2.Chart;
using DrareNo.SETLINE2.Devices;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ULCOS;

namespace DrareNo.SETLINE2.Devices
{
    /// <summary>
    /// Holds one prototype per monitored signal; the alarms and outputs arrays are indexed from 0
    /// while the device's Alarms and AnalogOutputs are indexed from 1, so outputs[0] wraps
    /// AnalogOutputs[1] and alarms[0] wraps Alarms[1].
    /// </summary>
    public class SupervisionPanel_Ulcos600V : ZENRETIX_SupervisionPanel
    {
        #region Private fields

        /// <summary>
        /// Created once per type, with the UI culture of the thread that first initializes the
        /// class; the output prototypes use it for their chart titles and GenerateReport uses it
        /// for its column titles.
        /// </summary>
        protected readonly static TRANSLATIONS.Trad m_traduction = new TRANSLATIONS.Trad(System.Threading.Thread.CurrentThread.CurrentUICulture);
        
        /// <summary>
        /// Stays null when the parameterless designer constructor is used, in which case
        /// InitializeCharts is not run either and every prototype field stays null;
        /// UnregisterEvents tests for this null.
        /// </summary>
        private readonly ZENRETIX_ULCOS_600V ulcos;
        private SupervInputPrototype input2Frequency;
        private SupervInputPrototype input1Voltage;
        /// <summary>
        /// Length is 0, 1 or 2, set by InitializeCharts from AlarmsCount; loops over it do nothing
        /// when the device reports no alarm or a count other than 1 or 2.
        /// </summary>
        private SupervAlarmPrototype[] alarms;
        /// <summary>
        /// Same rule as alarms but driven by AnalogOutputsCount; element i wraps AnalogOutputs[i +
        /// 1].
        /// </summary>
        private SupervOutputPrototype[] outputs;
        #endregion

        #region Components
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
        private Separator input1Separator;
        private Separator output1Separator;
        private Separator output2Separator;
        private System.ComponentModel.IContainer components = null;
        
        #endregion

        #region Constructor & InitializeComponent()

        /// <summary>
        /// Reserved for Designer.
        /// </summary>
        public SupervisionPanel_Ulcos600V()
        {
            // Only the controls are built here; without a device no prototype exists, so the
            // chart, report and event methods rely on the other constructor.
            InitializeComponent();
        }

        /// <summary>
        /// Constructor.
        /// This constructor needs a parameter of type ULCOS 600V Basic because the supervision is bound on this device characteristics.
        /// Also initializes the charts.
        /// </summary>
        /// <param name="u">The ULCOS 600V Basic bound to this supervision panel.</param>
        public SupervisionPanel_Ulcos600V(ZENRETIX_ULCOS_600V u) : base(u)
        {
            // The device is stored before InitializeCharts, which reads its counts and properties,
            // and InitializeComponent runs before it because InitializeCharts toggles alarmesPanel
            // and the separators.
            this.ulcos = u;
            InitializeComponent();
            InitializeCharts();
        }
              
        #endregion

        #region Events

        protected override void RegisterEvents()
        {
            base.RegisterEvents();
            // These subscriptions are paired one for one with the removals in UnregisterEvents.
            this.ulcos.AnalogInput.CaliberChanged += AnalogInput_CaliberChanged;
            this.ulcos.AlarmsChanged += ulcos_AlarmsChanged;
            // Calling for initialization
            AnalogInput_CaliberChanged(this, new ZENRETIX_Input.CaliberEventArgs(this.ulcos.AnalogInput.Type, this.ulcos.AnalogInput.Caliber));
            ulcos_AlarmsChanged(this, null);

            // The output handlers cast outputs[0] and outputs[1] and call them right away, so this
            // block needs the outputs array from InitializeCharts; the device indexes used here
            // are 1-based.
            if (this.ulcos.AnalogOutputsCount >= 1)
            {
                this.ulcos.AnalogOutputs[1].OutputCaliberProperty.PropertyUpdated += Output1CaliberProperty_PropertyUpdated;
                Output1CaliberProperty_PropertyUpdated(this, null);
            }
            if (this.ulcos.AnalogOutputsCount >= 2)
            {
                this.ulcos.AnalogOutputs[2].OutputCaliberProperty.PropertyUpdated += Output2CaliberProperty_PropertyUpdated;
                Output2CaliberProperty_PropertyUpdated(this, null);
            }
        }

        protected override void UnregisterEvents()
        {
            if (this.ulcos != null)
            {
                this.ulcos.AnalogInput.CaliberChanged -= AnalogInput_CaliberChanged;
                this.ulcos.AlarmsChanged -= ulcos_AlarmsChanged;
                // Both outputs, whatever the count now: the model may have changed since
                // RegisterEvents, and removing a handler that was not added does nothing.
                this.ulcos.AnalogOutputs[1].OutputCaliberProperty.PropertyUpdated -= Output1CaliberProperty_PropertyUpdated;
                this.ulcos.AnalogOutputs[2].OutputCaliberProperty.PropertyUpdated -= Output2CaliberProperty_PropertyUpdated;
            }
            // The base removal runs last, mirroring RegisterEvents where the base subscriptions
            // come first.
            base.UnregisterEvents();
        }

        /// <summary>
        /// Reads the unit on the calling thread, posts the label change to the label's thread with
        /// BeginInvoke so it runs later, and updates the first output chart's unit directly; e is
        /// not read, so the null passed from RegisterEvents is accepted.
        /// </summary>
        private void Output1CaliberProperty_PropertyUpdated(object sender, EventArgs e)
        {
            string unit = this.ulcos.AnalogOutputs[1].CaliberUnit;

            this.output1UnitLabel.BeginInvoke(
                new MethodInvoker(() => output1UnitLabel.Text = unit)
                );
            

            ((SupervChartPrototype) this.outputs[0]).UpdateUnit(unit);
        }

        /// <summary>
        /// Same as the output 1 handler but for AnalogOutputs[2], whose chart is outputs[1].
        /// </summary>
        private void Output2CaliberProperty_PropertyUpdated(object sender, EventArgs e)
        {
            string unit = this.ulcos.AnalogOutputs[2].CaliberUnit;

            this.output2UnitLabel.BeginInvoke(
                new MethodInvoker(() => output2UnitLabel.Text = unit)
                );

            ((SupervChartPrototype) this.outputs[1]).UpdateUnit(unit);
        }

        /// <summary>
        /// Only reached on the control's thread: AnalogInput_CaliberChanged posts it with
        /// BeginInvoke whenever InvokeRequired is true.
        /// </summary>
        private void UpdateUnitLabels(string displayed)
        {
            this.displayUnitLabel.Text = displayed;
        }

        /// <summary>
        /// Takes the display unit from the device rather than from args and pushes it to the unit
        /// label, the display-input chart and every alarm chart, so all of them show one unit.
        /// </summary>
        private void AnalogInput_CaliberChanged(object sender, ZENRETIX_Input.CaliberEventArgs args)
        {
            string measured = ulcos.AnalogInput.MeasuredUnit;
            string displayUnit = ulcos.AnalogInput.DisplayUnitString;

            switch (args.Type)
            {
                case ZENRETIX_Input.Types.RESISTOR_RTD:
                    measured = "Ω";
                    break;
                case ZENRETIX_Input.Types.MILLIVOLT:
                    measured = "mV";
                    break;
            }


            // When RegisterEvents calls this on the control's thread the label changes at once;
            // calls from another thread are posted with BeginInvoke.
            if (this.InvokeRequired)
                this.BeginInvoke(new MethodInvoker(() => UpdateUnitLabels(displayUnit)));
            else
                UpdateUnitLabels(displayUnit);

            ((SupervChartPrototype) this.input1Voltage).UpdateUnit(displayUnit);

            foreach (SupervAlarmPrototype a in this.alarms)
                ((SupervChartPrototype) a).UpdateUnit(displayUnit);
        }
        #endregion

        #region Inits


        /// <summary>
        /// Builds only the prototypes the device reports: a count of 1 or 2 creates that many alarm
        /// or output prototypes and shows the matching panel or separators, while any other count,
        /// including 0, leaves an empty array and hides them. For example AnalogOutputsCount 1
        /// gives one Output1Prototype, shows output1Separator and hides output2Separator; the
        /// separators' VisibleChanged is wired to the handlers that show or hide their panels.
        /// </summary>
        private void InitializeCharts()
        {
            // The frequency and display-input prototypes are created whatever the alarm and output
            // counts are.
            this.input2Frequency = new Input2FrequencyPrototype(this.ulcos.FrequencyInput);
            this.input1Voltage = new Input1DisplayPrototype(this.ulcos.AnalogInput);
            if (ulcos.AlarmsCount == 1)
            {
                this.alarmesPanel.Visible = true;
                this.alarms = new SupervAlarmPrototype[] {
                    new Alarm1Prototype(ulcos.Alarms[1])
                };
            }
            else if (ulcos.AlarmsCount == 2)
            {
                this.alarmesPanel.Visible = true;
                this.alarms = new SupervAlarmPrototype[] {
                    new Alarm1Prototype(ulcos.Alarms[1]),
                    new Alarm2Prototype(ulcos.Alarms[2])
                };
            }
            else
            {
                this.alarmesPanel.Visible = false;
                this.alarms = new SupervAlarmPrototype[0];
            }
            
            if(this.ulcos.AnalogOutputsCount == 1)
            {
                this.output1Separator.Visible = true;
                this.output2Separator.Visible = false;
                this.outputs = new SupervOutputPrototype[] {
                    new Output1Prototype(this.ulcos.AnalogOutputs[1])
                };
            }
            else if (ulcos.AnalogOutputsCount == 2)
            {
                this.output1Separator.Visible = true;
                this.output2Separator.Visible = true;
                this.outputs = new SupervOutputPrototype[] {
                    new Output1Prototype(this.ulcos.AnalogOutputs[1]),
                    new Output2Prototype(this.ulcos.AnalogOutputs[2])
                };
            }
            else
            {
                this.output1Separator.Visible = false;
                this.output2Separator.Visible = false;
                this.outputs = new SupervOutputPrototype[0];
            }
            
        }
        #endregion
        #region Nested classes
        /// <summary>
        /// Charts the frequency input; it uses the one-argument base constructor, while
        /// Input1DisplayPrototype also passes minimum and maximum properties.
        /// </summary>
        public class Input2FrequencyPrototype : SupervInputPrototype
        {
            private readonly ZENRETIX_ULCOS_600_FI input2;

            public Input2FrequencyPrototype(ZENRETIX_ULCOS_600_FI ai2) : base(ai2.FormattedValueProperty)
            {
                this.input2 = ai2;
                Clear();
            }
            /// <summary>
            /// Callers get the simulated value while simulation is enabled on the input; the test
            /// is made on every read, so toggling simulation takes effect without rebuilding the
            /// prototype.
            /// </summary>
            protected override ScalableValue InputValueProperty
            {
                get
                {
                    if (this.input2.SimulationEnabled)
                        return this.input2.SimulatedValueProperty;
                    else return this.input2.FormattedValueProperty;
                }
            }

            protected override void CreateView()
            {
                base.CreateView();
                this.supervChartView.Title = TRANSLATIONS.Trad.GetString("ELEC_FREQUENCY");
                this.supervChartView.XTitle = TRANSLATIONS.Trad.GetString("APP_TIME");
            }

            /// <summary>
            /// Matches the frequency_value column created in GenerateReport.
            /// </summary>
            protected override string ReportKey        {
                get { return "frequency_value"; }
            }
        }


        public class Input1DisplayPrototype : SupervInputPrototype
        {
            private readonly ZENRETIX_AlternatingInput input1;

            /// <summary>
            /// Unlike the frequency prototype it also passes the minimum and maximum properties;
            /// CreateMinMax styles the sliders, icons and band that go with them.
            /// </summary>
            public Input1DisplayPrototype(ZENRETIX_AlternatingInput ai1) : base(ai1.FormattedValueProperty, ai1.FormattedValueMinimumProperty, ai1.FormattedValueMaximumProperty)
            {
                this.input1 = ai1;
                Clear();
            }
            protected override ScalableValue InputValueProperty
            {
                get
                {
                    if (this.input1.SimulationEnabled)
                        return this.input1.SimulatedValueProperty;
                    else return this.input1.FormattedValueProperty;
                }
            }

            protected override void CreateView()
            {
                base.CreateView();
                this.supervChartView.Title = TRANSLATIONS.Trad.GetString("ELEC_VOLTAGE");
                this.supervChartView.XTitle = TRANSLATIONS.Trad.GetString("APP_TIME");
            }

            /// <summary>
            /// Restyles the base min/max elements: both slider lines in the primary color at width
            /// 1, the band between them in the secondary color, and the device's own min and max
            /// icons.
            /// </summary>
            protected override void CreateMinMax()
            {
                base.CreateMinMax();
                this.minimumSlider.LinePen = new Pen(ZENRETIX_ULCOS_Const.PrimaryColor, 1.0F);
                this.maximumSlider.LinePen = new Pen(ZENRETIX_ULCOS_Const.PrimaryColor, 1.0F);
                this.minIcon.Icon = UlcosResources.MinIcon;
                this.maxIcon.Icon = UlcosResources.MaxIcon;
                this.minMaxBand.Brush = new SolidBrush(ZENRETIX_ULCOS_Const.SecondaryColor);
            }

            /// <summary>
            /// A null or empty unit is replaced by the translated ZENRETIX_DISPLAY text before
            /// reaching the base, so an input with no display unit still gets a label on its chart.
            /// </summary>
            public override void UpdateUnit(String u)
            {
                if (String.IsNullOrEmpty(u))
                    u = TRANSLATIONS.Trad.GetString("ZENRETIX_DISPLAY");

                base.UpdateUnit(u);
            }

            protected override string ReportKey        {
                get { return "formatted_value"; }
            }
        }

        /// <summary>
        /// Alarm 1 chart; it keeps no field of its own and reads the AnalogInput exposed by the
        /// base alarm prototype, choosing the simulated value while simulation is on.
        /// </summary>
        public class Alarm1Prototype : SupervAlarmPrototype
        {

            public Alarm1Prototype(ZENRETIX_AlarmRelay ar) : base(ar)
            {
                Clear();
            }
            protected override ScalableValue InputValueProperty
            {
                get
                {
                    if (this.AnalogInput.SimulationEnabled)
                        return this.AnalogInput.SimulatedValueProperty;
                    else return this.AnalogInput.FormattedValueProperty;
                }
            }

            protected override string ReportKey        {
                get { return "alarm1"; }
            }

            protected override void CreateView()
            {
                base.CreateView();
                // String.Format fills placeholder {0} of the translated template with the alarm
                // number 1.
                string template = TRANSLATIONS.Trad.GetString("ZENRETIX_ALARM_ID");
                supervChartView.Title = String.Format(template, 1);
                supervChartView.XTitle = TRANSLATIONS.Trad.GetString("APP_TIME");
            }
        }

        /// <summary>
        /// Same as Alarm1Prototype except for the title number 2 and the alarm2 report key.
        /// </summary>
        public class Alarm2Prototype : SupervAlarmPrototype
        {
            public Alarm2Prototype(ZENRETIX_AlarmRelay ar) : base(ar)
            {
                Clear();
            }
            protected override ScalableValue InputValueProperty
            {
                get
                {
                    if (this.AnalogInput.SimulationEnabled)
                        return this.AnalogInput.SimulatedValueProperty;
                    else return this.AnalogInput.FormattedValueProperty;
                }
            }

            protected override string ReportKey        {
                get { return "alarm2"; }
            }

            protected override void CreateView()
            {
                base.CreateView();
                string template = TRANSLATIONS.Trad.GetString("ZENRETIX_ALARM_ID");
                supervChartView.Title = String.Format(template, 2);
                supervChartView.XTitle = TRANSLATIONS.Trad.GetString("APP_TIME");
            }
        }

        /// <summary>
        /// Output chart whose title template comes from the static translator m_traduction rather
        /// than the GetString lookup used by the other prototypes; {0} is filled with 1.
        /// </summary>
        public class Output1Prototype : SupervOutputPrototype
        {
            public Output1Prototype(ZENRETIX_AnalogOutput ao) : base(ao)
            {
                Clear();
            }
            protected override void CreateView()
            {
                base.CreateView();
                string template = m_traduction.outputs(TRANSLATIONS.Trad.output.ZENRETIX_OUT_ID);
                this.supervChartView.Title = String.Format(template, 1);
                this.supervChartView.XTitle = TRANSLATIONS.Trad.GetString("APP_TIME");
            }

            protected override string ReportKey        {
                get { return "output1"; }
            }
        }

        /// <summary>
        /// Same as Output1Prototype except for the title number 2 and the output2 report key.
        /// </summary>
        public class Output2Prototype : SupervOutputPrototype
        {
            public Output2Prototype(ZENRETIX_AnalogOutput ao) : base(ao)
            {
                Clear();
            }
            protected override void CreateView()
            {
                base.CreateView();
                string template = m_traduction.outputs(TRANSLATIONS.Trad.output.ZENRETIX_OUT_ID);
                this.supervChartView.Title = String.Format(template, 2);
                this.supervChartView.XTitle = TRANSLATIONS.Trad.GetString("APP_TIME");
            }

            protected override string ReportKey        {
                get { return "output2"; }
            }
        }
        #endregion

        /// <summary>
        /// Returns the views in a fixed order: frequency, display input, then alarms and outputs in
        /// index order.
        /// </summary>
        [Obsolete]
        protected override List<ChartView> GetChartViews()
        {
            List<ChartView> chartViews = new List<ChartView>();

            chartViews.Add(this.input2Frequency.ChartView);
            chartViews.Add(this.input1Voltage.ChartView);
            foreach (SupervAlarmPrototype a in this.alarms)
                chartViews.Add(a.ChartView);
            foreach(SupervOutputPrototype o in this.outputs)
                chartViews.Add(o.ChartView);
            
            return chartViews;
        }

        /// <summary>
        /// The counts are checked before indexing outputs, because the array has fewer elements
        /// when the device has fewer outputs.
        /// </summary>
        protected override void UpdateCurrentValues()
        {
            input2Frequency.UpdateValue(this.frequenceTextBox);
            input1Voltage.UpdateValue(this.valeurAffichageTextBox, this.minAffichageTextBox, this.maxAffichageTextBox);
            if(this.ulcos.AnalogOutputsCount >= 1)
                outputs[0].UpdateValue(this.output1TextBox);
            if (this.ulcos.AnalogOutputsCount >= 2)
                outputs[1].UpdateValue(this.output2TextBox);
        }

        /// <summary>
        /// Starts the base first, then each prototype with the same sampling period and window.
        /// </summary>
        public override void Start(decimal period_s, decimal window)
        {
            base.Start(period_s, window);
            this.input2Frequency.Start(period_s, window);
            this.input1Voltage.Start(period_s, window);
            foreach (SupervAlarmPrototype a in this.alarms)
                a.Start(period_s, window);
            foreach (SupervOutputPrototype o in this.outputs)
                o.Start(period_s, window);
        }

        public override void Clear()
        {
            base.Clear();
            this.input2Frequency.Clear();
            this.input1Voltage.Clear();
            foreach (SupervAlarmPrototype a in this.alarms)
                a.Clear();
            foreach (SupervOutputPrototype o in this.outputs)
                o.Clear();
        }

        /// <summary>
        /// Every chart gets the same break position in whole seconds since startTime; Math.Round
        /// uses round-half-to-even, so 12.5 s gives 12 and 13.5 s gives 14.
        /// </summary>
        protected override void Break(DateTime startTime)
        {
            DateTime stopTime = DateTime.Now;

            TimeSpan timeerr = stopTime.Subtract(startTime);
            decimal stopTimeCourbes = (decimal)Math.Round(timeerr.TotalSeconds);
            this.input2Frequency.BreakChart(stopTimeCourbes);
            this.input1Voltage.BreakChart(stopTimeCourbes);
            foreach (SupervAlarmPrototype a in this.alarms)
                a.BreakChart(stopTimeCourbes);
            foreach (SupervOutputPrototype o in this.outputs)
                o.BreakChart(stopTimeCourbes);
        }

        /// <summary>
        /// Uses the same rounding as Break, so a point taken 7.4 s after startTime is plotted at 7
        /// on every chart, and two updates within the same rounded second share a timestamp.
        /// </summary>
        protected override void UpdateCharts(DateTime startTime)
        {

            DateTime now = DateTime.Now;
            TimeSpan timeerr = now.Subtract(startTime);
            decimal t = (decimal)Math.Round(timeerr.TotalSeconds);

            this.input2Frequency.UpdateChart(t);
            input1Voltage.UpdateChart(t);
            foreach (SupervAlarmPrototype a in this.alarms)
                a.UpdateChart(t);
            foreach (SupervOutputPrototype o in this.outputs)
                o.UpdateChart(t);
        }

        #region EventHandlers
        /// <summary>
        /// Wired to resetAffichageButton; asks the device mapping to reset the min/max of input 1.
        /// </summary>
        private void resetMinMaxButton_Click(object sender, EventArgs e)
        {
            this.ulcos.Mapping.ResetInputMinMax(1);
        }
                
        /// <summary>
        /// Clearing the memorized state acknowledges alarm 1; the link is only enabled while that
        /// state is set, as UpdateAlarms shows.
        /// </summary>
        private void alarme1LinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.ulcos.Alarms[1].MemorizedAlarmState = false;
        }
                
        private void alarme2LinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.ulcos.Alarms[2].MemorizedAlarmState = false;
        }

        /// <summary>
        /// Raised by the device and called once by RegisterEvents with null args; e is not read.
        /// </summary>
        private void ulcos_AlarmsChanged(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
                this.BeginInvoke(new MethodInvoker(() => UpdateAlarms()));
            else
                UpdateAlarms();
        }

        /// <summary>
        /// Each link shows while its alarm is active or memorized and is clickable only when
        /// memorized. For example an alarm that is active but not memorized gives a visible,
        /// disabled link, and one that is neither gives a hidden link. Links beyond AlarmsCount
        /// stay hidden.
        /// </summary>
        private void UpdateAlarms()
        {
            if (this.ulcos.AlarmsCount >= 1)
            {
                this.alarme1LinkLabel.Visible = this.ulcos.Alarms[1].AlarmState | this.ulcos.Alarms[1].MemorizedAlarmState;
                this.alarme1LinkLabel.Enabled = this.ulcos.Alarms[1].MemorizedAlarmState;
            }
            else
            {
                this.alarme1LinkLabel.Visible = false;
            }
            if (this.ulcos.AlarmsCount >= 2)
            {
                this.alarme2LinkLabel.Visible = this.ulcos.Alarms[2].AlarmState | this.ulcos.Alarms[2].MemorizedAlarmState;
                this.alarme2LinkLabel.Enabled = this.ulcos.Alarms[2].MemorizedAlarmState;
            }
            else
            {
                this.alarme2LinkLabel.Visible = false;
            }

        }
        #endregion

        public override void GenerateReport(AbstractFileReport report, DateTime startTime)
        {
            // The column keys match the ReportKey values of the prototypes (frequency_value,
            // formatted_value, alarmN, outputN), with one alarm and one output column per device
            // channel.
            ReportTable rapport_enregis_list = report.CreateTable("charts", "Charts");
            rapport_enregis_list.AddColumn("abs_time", m_traduction.diverse(TRANSLATIONS.Trad.miscellaneous.ZENRETIX_TRAD_DATE));            // Date absolue
            rapport_enregis_list.AddColumn("rel_time", m_traduction.diverse(TRANSLATIONS.Trad.miscellaneous.ZENRETIX_TRAD_DUREE));           // Durée
            rapport_enregis_list.AddColumn("measured_value", m_traduction.inputs(TRANSLATIONS.Trad.input.ZENRETIX_IN_VALUE));                // Valeur d'entrée
            rapport_enregis_list.AddColumn("frequency_value", TRANSLATIONS.Trad.GetString("ELEC_FREQUENCY"));
            rapport_enregis_list.AddColumn("formatted_value", m_traduction.inputs(TRANSLATIONS.Trad.input.ZENRETIX_IN_DISPLAY));            // Valeur d'affichage
            rapport_enregis_list.AddColumn("formatted_value_min", m_traduction.inputs(TRANSLATIONS.Trad.input.ZENRETIX_IN_MIN));            // Valeur d'affichage minimale
            rapport_enregis_list.AddColumn("formatted_value_max", m_traduction.inputs(TRANSLATIONS.Trad.input.ZENRETIX_IN_MAX));            // Valeur d'affichage maximale
            // Both loops run from 1 to the count inclusive, matching the 1-based device indexing;
            // a count of 0 adds no column.
            for (int i = 1; i <= this.ulcos.AlarmsCount; i++)
            {
                string key = String.Format("alarm{0}", i);
                string title = TRANSLATIONS.Trad.GetString("ZENRETIX_ALARM_ID");
                rapport_enregis_list.AddColumn(key, String.Format(title, i));     // Alarme
            }

            for (int i = 1; i <= this.ulcos.AnalogOutputsCount; i++)
            {
                string key = String.Format("output{0}", i);
                string title = m_traduction.outputs(TRANSLATIONS.Trad.output.ZENRETIX_OUT_ID);
                rapport_enregis_list.AddColumn(key, String.Format(title,i));
            }

            // One row is made per point of the display-input chart; its timestamp in seconds gives
            // both time columns, and each prototype then writes its own column for the same index
            // i.
            for (int i = 0; i < this.input1Voltage.PointsCount; ++i)
            {
                ReportGroup row = rapport_enregis_list.CreateRow();

                decimal timestamp = this.input1Voltage.GetTimestamp(i);
                // rel_time uses the invariant culture so its decimal separator is a dot, while
                // abs_time below uses the current culture's default date format.
                row.SetValue("rel_time", timestamp.ToString(System.Globalization.CultureInfo.InvariantCulture));
                // The absolute time is the inherited startTime field plus the point's offset; for
                // example an offset of 90 gives startTime plus 1 minute 30 seconds.
                DateTime date_point = new DateTime(base.startTime.Ticks);
                date_point = date_point.AddSeconds((double)timestamp);
                row.SetValue("abs_time", date_point.ToString());

                this.input2Frequency.UpdateReport(row, i);
                this.input1Voltage.UpdateReport(row, i);
                foreach (SupervAlarmPrototype a in this.alarms)
                    a.UpdateReport(row, i);
                foreach (SupervOutputPrototype o in this.outputs)
                    o.UpdateReport(row, i);
            }

            // The device configuration is written after the charts table has been filled.
            this.ulcos.PrintConfiguration(report);
        }

        /// <summary>
        /// Also wired to VisibleChanged, so the panel shows only while its separator is both
        /// visible and checked; FixPanelHeight on the flow panel follows each change.
        /// </summary>
        private void input1Separator_CheckedChanged(object sender, EventArgs e)
        {
            this.input1Panel.Visible = this.input1Separator.Visible & this.input1Separator.Checked;
            FixPanelHeight(this.mainFlowLayoutPanel);
        }

        private void output1Separator_CheckedChanged(object sender, EventArgs e)
        {
            this.output1Panel.Visible = this.output1Separator.Visible & this.output1Separator.Checked;
            FixPanelHeight(this.mainFlowLayoutPanel);
        }

        private void output2Separator_CheckedChanged(object sender, EventArgs e)
        {
            this.output2Panel.Visible = this.output2Separator.Visible & this.output2Separator.Checked;
            FixPanelHeight(this.mainFlowLayoutPanel);
        }

        protected override void OnLoad()
        {
            base.OnLoad();
         }

        
        /// <summary>
        /// Disposes every prototype created in InitializeCharts before the base's own cleanup.
        /// </summary>
        protected override void DisposeCharts()
        {
            this.input1Voltage.Dispose();
            this.input2Frequency.Dispose();
            foreach (SupervAlarmPrototype a in this.alarms)
                a.Dispose();
            foreach (SupervOutputPrototype o in this.outputs)
                o.Dispose();
            base.DisposeCharts();
        }

        /// <summary>
        /// Releases the designer components container only when disposing, then defers to the base.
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
        /// Creates the controls and applies their sizes, positions and texts from this type's
        /// resources; the separators start checked, and each one's CheckedChanged and
        /// VisibleChanged call the same panel handler.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SupervisionPanel_Ulcos600V));
            this.output2Panel = new System.Windows.Forms.Panel();
            this.output2UnitLabel = new System.Windows.Forms.Label();
            this.output2TextBox = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.output1Panel = new System.Windows.Forms.Panel();
            this.output1UnitLabel = new System.Windows.Forms.Label();
            this.output1TextBox = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.input1Panel = new System.Windows.Forms.Panel();
            this.frequencyUnitLabel = new System.Windows.Forms.Label();
            this.displayUnitLabel = new System.Windows.Forms.Label();
            this.frequenceTextBox = new System.Windows.Forms.TextBox();
            this.resetAffichageButton = new System.Windows.Forms.Button();
            this.label12 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.maxAffichageTextBox = new System.Windows.Forms.TextBox();
            this.minAffichageTextBox = new System.Windows.Forms.TextBox();
            this.valeurAffichageTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.alarmesPanel = new System.Windows.Forms.Panel();
            this.alarme2LinkLabel = new System.Windows.Forms.LinkLabel();
            this.alarme1LinkLabel = new System.Windows.Forms.LinkLabel();
            this.mainFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.input1Separator = new Separator();
            this.output1Separator = new Separator();
            this.output2Separator = new Separator();
            this.output2Panel.SuspendLayout();
            this.output1Panel.SuspendLayout();
            this.input1Panel.SuspendLayout();
            this.alarmesPanel.SuspendLayout();
            this.mainFlowLayoutPanel.SuspendLayout();
            this.SuspendLayout();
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
            // input1Panel
            // 
            this.input1Panel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.input1Panel.Controls.Add(this.frequencyUnitLabel);
            this.input1Panel.Controls.Add(this.displayUnitLabel);
            this.input1Panel.Controls.Add(this.frequenceTextBox);
            this.input1Panel.Controls.Add(this.resetAffichageButton);
            this.input1Panel.Controls.Add(this.label12);
            this.input1Panel.Controls.Add(this.label4);
            this.input1Panel.Controls.Add(this.label3);
            this.input1Panel.Controls.Add(this.maxAffichageTextBox);
            this.input1Panel.Controls.Add(this.minAffichageTextBox);
            this.input1Panel.Controls.Add(this.valeurAffichageTextBox);
            this.input1Panel.Controls.Add(this.label2);
            resources.ApplyResources(this.input1Panel, "input1Panel");
            this.input1Panel.Name = "input1Panel";
            // 
            // frequencyUnitLabel
            // 
            resources.ApplyResources(this.frequencyUnitLabel, "frequencyUnitLabel");
            this.frequencyUnitLabel.Name = "frequencyUnitLabel";
            // 
            // displayUnitLabel
            // 
            resources.ApplyResources(this.displayUnitLabel, "displayUnitLabel");
            this.displayUnitLabel.Name = "displayUnitLabel";
            // 
            // frequenceTextBox
            // 
            resources.ApplyResources(this.frequenceTextBox, "frequenceTextBox");
            this.frequenceTextBox.Name = "frequenceTextBox";
            this.frequenceTextBox.ReadOnly = true;
            // 
            // resetAffichageButton
            // 
            resources.ApplyResources(this.resetAffichageButton, "resetAffichageButton");
            this.resetAffichageButton.Name = "resetAffichageButton";
            this.resetAffichageButton.UseVisualStyleBackColor = true;
            this.resetAffichageButton.Click += new System.EventHandler(this.resetMinMaxButton_Click);
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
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
            // input1Separator
            // 
            resources.ApplyResources(this.input1Separator, "input1Separator");
            this.input1Separator.Checked = true;
            this.input1Separator.CheckState = System.Windows.Forms.CheckState.Checked;
            this.input1Separator.FlatAppearance.BorderSize = 0;
            this.input1Separator.Name = "input1Separator";
            this.input1Separator.UseVisualStyleBackColor = true;
            this.input1Separator.VisibleChanged += new System.EventHandler(this.input1Separator_CheckedChanged);
            this.input1Separator.CheckedChanged += new System.EventHandler(this.input1Separator_CheckedChanged);
            // 
            // output1Separator
            // 
            resources.ApplyResources(this.output1Separator, "output1Separator");
            this.output1Separator.Checked = true;
            this.output1Separator.CheckState = System.Windows.Forms.CheckState.Checked;
            this.output1Separator.FlatAppearance.BorderSize = 0;
            this.output1Separator.Name = "output1Separator";
            this.output1Separator.UseVisualStyleBackColor = true;
            this.output1Separator.VisibleChanged += new System.EventHandler(this.output1Separator_CheckedChanged);
            this.output1Separator.CheckedChanged += new System.EventHandler(this.output1Separator_CheckedChanged);
            // 
            // output2Separator
            // 
            resources.ApplyResources(this.output2Separator, "output2Separator");
            this.output2Separator.Checked = true;
            this.output2Separator.CheckState = System.Windows.Forms.CheckState.Checked;
            this.output2Separator.FlatAppearance.BorderSize = 0;
            this.output2Separator.Name = "output2Separator";
            this.output2Separator.UseVisualStyleBackColor = true;
            this.output2Separator.VisibleChanged += new System.EventHandler(this.output2Separator_CheckedChanged);
            this.output2Separator.CheckedChanged += new System.EventHandler(this.output2Separator_CheckedChanged);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainFlowLayoutPanel);
            this.Name = "SupervisionPanel_Ulcos600V";
            this.output2Panel.ResumeLayout(false);
            this.output2Panel.PerformLayout();
            this.output1Panel.ResumeLayout(false);
            this.output1Panel.PerformLayout();
            this.input1Panel.ResumeLayout(false);
            this.input1Panel.PerformLayout();
            this.alarmesPanel.ResumeLayout(false);
            this.mainFlowLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
