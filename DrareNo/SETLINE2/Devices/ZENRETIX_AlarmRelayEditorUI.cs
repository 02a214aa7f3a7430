/*
 * Builds a chart editor for an alarm relay's two thresholds and their hysteresis. Two threshold
 * sliders and two hysteresis sliders, joined by bands, are drawn over a chart of the relay's
 * assigned analog input, and a trigger control pane edits the same values. The constructor wires
 * the chart, then SelectAnalogInput looks the input up by the relay's assigned index, rebuilds the
 * chart data and subscribes to the input's properties; a change of assignment repeats that cycle.
 * Input changes flow into UpdateChartsData, which copies cut-off, offset and limits into the chart
 * data and refreshes the titles. Apply and cancel act through the control pane only while it is
 * out of sync.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DrareNo.SETLINE2.Chart;

using TRANSLATIONS;

namespace DrareNo.SETLINE2.Devices {
  /// <summary>
  /// Provides an editor user interface for editing the threshold and hysteresis 
  /// values of an <see cref="ZENRETIX_AlarmRelay"/>.
  /// </summary>
  public class ZENRETIX_AlarmRelayEditorUI : ZENRETIX_ChartActivityUI {
    /// <summary>
    /// Initializes a new instance of <see cref="ZENRETIX_AlarmRelayEditorUI"/>.
    /// </summary>
    /// <param name="ed">the owner.</param>
    /// <param name="alarm">the edited <see cref="ZENRETIX_AlarmRelay"/>.</param>
    public ZENRETIX_AlarmRelayEditorUI(ZENRETIX_AlarmRelayEditor ed, ZENRETIX_AlarmRelay alarm) {
      this.alarm = alarm;
      this.editor = ed;
      this.device = alarm.Parent;

      InitializeComponent();

      // create the sliders
      threshold1Slider = new AlarmThresholdSlider(alarm, 0);
      // Each threshold slider starts on the alarm with 0 and draws with its own red dashed pen (6
      // units drawn, 6 skipped). The editor creates these pens and disposes of them itself.
      threshold1Pen = new Pen(Color.Red);
      threshold1Pen.DashPattern = new float[] { 6, 6 };
      threshold1Slider.LinePen = threshold1Pen;

      threshold2Slider = new AlarmThresholdSlider(alarm, 0);
      threshold2Pen = new Pen(Color.Red);
      threshold2Pen.DashPattern = new float[] { 6, 6 };
      threshold2Slider.LinePen = threshold2Pen;
      
      // The alarm band spans between the two threshold sliders, so it must be built after both of
      // them exist.
      alarmBand = new AlarmBand(threshold1Slider, threshold2Slider);

      // Each hysteresis band pairs one threshold slider with its own hysteresis slider: 1 with 1,
      // 2 with 2.
      hysteresis1Slider = new AlarmHysteresisSlider(alarm, 0);
      hysteresis1Band = new HysteresisBand(threshold1Slider, hysteresis1Slider);

      hysteresis2Slider = new AlarmHysteresisSlider(alarm, 0);
      hysteresis2Band = new HysteresisBand(threshold2Slider, hysteresis2Slider);
      
      // create the chart panel
      this.chartPanel = new ChartPanel();
      // The control is cached before InitChartPanel, because that method adds the bands through
      // this field.
      this.chartControl = chartPanel.ChartView.ChartControl;
      chartControl.LegendVisible = false;
      InitChartPanel();
      this.chartPanel.Dock = DockStyle.Fill;
      this.Controls.Add(this.chartPanel);
      
      // watch for the assigned analog input changed
      alarm.InputAssignmentProperty.PropertyUpdated += new EventHandler(AnalogInputAssignmentProperty_PropertyUpdated);
      // Selecting the input unregisters, rebuilds the chart and registers again; it needs the
      // control pane from InitChartPanel, because ResetChart restores that pane. The pane
      // refreshes its header with BeginInvoke, which needs a window handle; the editor is built
      // before any window shows it, so the handle is created here.
      CreateHandle();
      SelectAnalogInput();
      UpdateChartTitles();
      
      this.Disposed += new EventHandler(ZENRETIX_AlarmRelayEditorUI_Disposed);
      // Cleared after all setup has run, so nothing raised while building counts as a change; only
      // the pane's SynchronizedChanged sets it back to true.
      editor.ActivityChanged = false;
    }

    #region IDisposable members

    /// <summary>
    /// Unsubscribes with a fresh delegate; removal still works because delegates compare equal by
    /// target and method.
    /// </summary>
    private void ZENRETIX_AlarmRelayEditorUI_Disposed(object sender, System.EventArgs e) {
      alarm.InputAssignmentProperty.PropertyUpdated -= new EventHandler(AnalogInputAssignmentProperty_PropertyUpdated);
      UnregisterEvents();
      threshold1Slider.Dispose();
      threshold1Pen.Dispose();
      threshold2Slider.Dispose();
      threshold2Pen.Dispose();
      alarmBand.Dispose();
      hysteresis1Slider.Dispose();
      hysteresis1Band.Dispose();
      hysteresis2Slider.Dispose();
      hysteresis2Band.Dispose();
      this.chartPanel.Dispose();
      this.triggerControlPane.Dispose();
    }
    #endregion

    #region Identity

    /// <summary>
    /// The alarm's parent, captured once; its AnalogInputs list is indexed by the alarm's assigned
    /// input number.
    /// </summary>
    private readonly ZENRETIX_ModbusBasedDevice device;
    /// <summary>
    /// Null until SelectAnalogInput first runs; RegisterEvents and UnregisterEvents skip all input
    /// events while it is null.
    /// </summary>
    private ZENRETIX_Input analogInput;
    private readonly ZENRETIX_AlarmRelay alarm;
    private readonly ZENRETIX_AlarmRelayEditor editor;

    private void AnalogInputAssignmentProperty_PropertyUpdated(object sender, EventArgs e) {
      SelectAnalogInput();
    }
    #endregion

    #region Controls and GUI

    private ZENRETIX_AnalogInputChartData inputChart;
    private readonly AlarmThresholdSlider threshold1Slider;
    private readonly AlarmThresholdSlider threshold2Slider;
    private readonly AlarmHysteresisSlider hysteresis1Slider;
    private readonly AlarmHysteresisSlider hysteresis2Slider;
    private readonly HysteresisBand hysteresis1Band;
    private readonly HysteresisBand hysteresis2Band;
    private readonly AlarmBand alarmBand;

    private readonly Trad m_traduction = new Trad(System.Threading.Thread.CurrentThread.CurrentUICulture);


    /// <summary>
    /// Part of the <see cref="SETLINE2"/> Chart.
    /// </summary>
    public Chart.ChartView Chart {
      get {
        return chartPanel.ChartView;
      }
    }

    /// <summary>
    /// Part of the <see cref="SETLINE2"/> Chart.
    /// </summary>
    public ZENRETIX_AnalogInputChartData ChartData {
      get {
        return inputChart;
      }
    }

    /// <summary>
    /// The editor's control pane.
    /// </summary>
    public TriggerControlPane ControlPane {
      get {
        return triggerControlPane;
      }
    }

    /// <summary>
    /// Sets up the adjustment options pane and the key colors.
    /// </summary>
    private void InitChartPanel() {
      // create the adjustment options pane (control pane)
      triggerControlPane = new TriggerControlPane(alarm, alarmBand, hysteresis1Band, hysteresis2Band);
      // The pane becomes the chart panel's option pane; ResetChart and the apply/cancel methods
      // later call Restore and Apply on it.
      chartPanel.OptionPane = triggerControlPane;
      // detect the only property that can be changed indirectly
      triggerControlPane.SynchronizedChanged += new EventHandler(triggerControlPane_SynchronizedChanged);

      // add sliders
      this.chartPanel.ChartView.ChartControl.Add(threshold1Slider);
      this.chartPanel.ChartView.ChartControl.Add(hysteresis1Slider);
      this.chartPanel.ChartView.ChartControl.Add(hysteresis2Slider);
      this.chartPanel.ChartView.ChartControl.Add(threshold2Slider);
      
      // The bands are added after the sliders they connect.
      chartControl.Add(alarmBand);
      chartControl.Add(hysteresis1Band);
      chartControl.Add(hysteresis2Band);
    }

    /// <summary>
    /// Updates the <see cref="ActivityChanged"/> flag.
    /// </summary>
    private void triggerControlPane_SynchronizedChanged(object sender, EventArgs e) {
      editor.ActivityChanged = true;
    }

    /// <summary>
    /// Registers for events that don't affect the entire panel.
    /// </summary>
    private void RegisterEvents() {
      // All three up-down controls report to one handler, which recomputes the editor's overall
      // validity.
      triggerControlPane.lowerThresholdUpDown.ValidityChanged += new EventHandler(UpDown_ValidityChanged);
      triggerControlPane.higherThresholdUpDown.ValidityChanged += new EventHandler(UpDown_ValidityChanged);
      triggerControlPane.hysteresisAmplitudeUpDown.ValidityChanged += new EventHandler(UpDown_ValidityChanged);

      // The alarm count changes the chart title, so it is watched for as long as the editor is
      // registered.
      alarm.Parent.Identity.AlarmsCountProperty.PropertyUpdated += new EventHandler(AlarmsCountProperty_PropertyUpdated);

      if (null != analogInput) {
        if (analogInput is ZENRETIX_ScalableInput) {
          ZENRETIX_ScalableInput scalableInput = (ZENRETIX_ScalableInput) analogInput;
          scalableInput.FormattedValueFunctionProperty.PropertyUpdated += new EventHandler(FormattedValueFunctionProperty_PropertyUpdated);
          scalableInput.FormattedValueDecimalsProperty.PropertyUpdated += new EventHandler(FormattedValueDecimalsProperty_PropertyUpdated);
          // The decimals property is watched through both its updated and its changed events with
          // the same handler, so either kind of change redraws the chart.
          scalableInput.FormattedValueDecimalsProperty.PropertyChanged += new EventHandler(FormattedValueDecimalsProperty_PropertyUpdated);
          UpdateChartsDataOn(scalableInput.SegmentsProperty);
        }
        // Caliber changes and the caliber, limit, offset and cut-off properties all lead back to
        // UpdateChartsData.
        analogInput.CaliberChanged += new ZENRETIX_Input.CaliberEventDelegate(ai_CaliberChanged);
        UpdateChartsDataOn(analogInput.MeasuredValueLowerCaliberProperty);
        UpdateChartsDataOn(analogInput.MeasuredValueHigherCaliberProperty);
        UpdateChartsDataOn(analogInput.FormattedValueLowerLimitProperty);
        UpdateChartsDataOn(analogInput.FormattedValueHigherLimitProperty);
        UpdateChartsDataOn(analogInput.FormattedValueOffsetProperty);
        UpdateChartsDataOn(analogInput.CutOffValueProperty);
        UpdateChartsDataOn(analogInput.CutOffEnabledProperty);
        analogInput.DisplayUnitStringChanged += new EventHandler(analogInput_DisplayUnitStringChanged);
      }
    }

    private void AlarmsCountProperty_PropertyUpdated(object sender, EventArgs e) {
      UpdateChartTitles();
    }

    /// <summary>
    /// Updates <see cref="ZENRETIX_ChartActivityUI.Valid"/>.
    /// </summary>
    private void UpDown_ValidityChanged(object sender, EventArgs e) {
      // True only when all three controls are valid; for example, an invalid hysteresis amplitude
      // makes the whole editor invalid even if both thresholds are fine.
      Valid = triggerControlPane.lowerThresholdUpDown.Valid && 
              triggerControlPane.higherThresholdUpDown.Valid && 
              triggerControlPane.hysteresisAmplitudeUpDown.Valid;
    }

    /// <summary>
    /// Unregisters the events registered by <see cref="RegisterEvents"/>.
    /// </summary>
    protected internal override void UnregisterEvents() {
      // The base class's registrations are released first, then the alarm-count and input
      // subscriptions made in RegisterEvents.
      base.UnregisterEvents();

      alarm.Parent.Identity.AlarmsCountProperty.PropertyUpdated -= new EventHandler(AlarmsCountProperty_PropertyUpdated);

      if (null != analogInput) {
        if (analogInput is ZENRETIX_ScalableInput) {
          ZENRETIX_ScalableInput scalableInput = (ZENRETIX_ScalableInput) analogInput;
          scalableInput.FormattedValueFunctionProperty.PropertyUpdated -= new EventHandler(FormattedValueFunctionProperty_PropertyUpdated);
          scalableInput.FormattedValueDecimalsProperty.PropertyUpdated -= new EventHandler(FormattedValueDecimalsProperty_PropertyUpdated);
          scalableInput.FormattedValueDecimalsProperty.PropertyChanged -= new EventHandler(FormattedValueDecimalsProperty_PropertyUpdated);
        }
        analogInput.DisplayUnitStringChanged -= new EventHandler(analogInput_DisplayUnitStringChanged);
        analogInput.CaliberChanged -= new ZENRETIX_Input.CaliberEventDelegate(ai_CaliberChanged);
      }
    }
    #endregion

    #region AnalogInput handling

    private void SelectAnalogInput() {
      // Unregistering must come before analogInput is replaced, or the handlers would stay
      // attached to the old input; registering comes last so the new input is watched only after
      // the chart is rebuilt.
      UnregisterEvents();
      // The alarm's assigned index must lie within the device's AnalogInputs list.
      analogInput = device.AnalogInputs[alarm.AssignedAnalogInput];
      ResetChart();
      RegisterEvents();
    }

    /// <summary>
    /// Recreate the entire chart according to the new input.
    /// </summary>
    private void ResetChart() {
      if (null != inputChart) {
        // The old input's data is removed first, so the chart only ever shows one input curve.
        this.chartControl.Remove(inputChart);
      }
      inputChart = new ZENRETIX_AnalogInputChartData(analogInput);
      if (null != inputChart) {
        UpdateChartsData();
        this.chartControl.Add(inputChart);
      }
      // Restore reloads the pane from the alarm and drops any edits that were not applied.
      triggerControlPane.Restore();
    }
    #endregion

    #region Chart update handling

    protected override void UpdateChartsData() {
      if (null != inputChart) {
        // update chart values
        chartPanel.ChartView.XDecimalPlaces = analogInput.DefaultDecimalPlaces;
        chartPanel.ChartView.YDecimalPlaces = analogInput.DefaultDecimalPlaces;

        if (analogInput is ZENRETIX_ScalableInput) {
          if (!((ZENRETIX_ScalableInput) analogInput).FormattedValueDecimalsProperty.IsReadOnly) {
            chartPanel.ChartView.YDecimalPlaces = analogInput.FormattedValueDivider;
          }
        }
        inputChart.CutOff = analogInput.CutOff;
        inputChart.CutOffEnabled = analogInput.CutOffEnabled;
        inputChart.Offset = analogInput.Offset;
        inputChart.LowerLimit = analogInput.LowerLimit;
        inputChart.HigherLimit = analogInput.HigherLimit;

        // All values are copied first and then one full redraw is made, so the chart never shows a
        // mix of old and new settings.
        inputChart.UpdateWholeChart();

        // The titles are refreshed here too, because the unit strings may change together with the
        // input settings.
        UpdateChartTitles();
      }
    }

    private void ai_CaliberChanged(object sender, ZENRETIX_Input.CaliberEventArgs args) {
        UpdateChartsData();
    }

    private void FormattedValueDecimalsProperty_PropertyUpdated(object sender, EventArgs args) {
      UpdateChartsData();
    }

    private void FormattedValueFunctionProperty_PropertyUpdated(object sender, EventArgs args) {
      UpdateChartsData();
    }

    public override Color HighlightColor {
      get {
        // The highlight is the control pane's header color, both when read and when set.
        return triggerControlPane.HeaderBackColor;
      }
      set {
        triggerControlPane.HeaderBackColor = value;
      }
    }

    /// <summary>
    /// Whether <see cref="ControlPane"/> is in synchronism with the rovided channel.
    /// </summary>
    public bool Synchronized {
      get {
        return triggerControlPane.Synchronized;
      }
    }

    public override void ApplyToAll() {
      // Only pending edits are written: when the pane already matches the alarm, no call is made.
      if (!triggerControlPane.Synchronized) {
        triggerControlPane.Apply();
      }
    }

    public override void CancelToAll() {
      if (!triggerControlPane.Synchronized) {
        // Cancelling restores the pane from the alarm, but only when it holds unapplied edits.
        triggerControlPane.Restore();
      }
    }
    #endregion

    #region Implementation

    private void analogInput_DisplayUnitStringChanged(object sender, System.EventArgs e) {
      UpdateChartYTitle();
    }

    private void UpdateChartXTitle() {
      // The X axis shows the input's measured unit, the quantity that is read before scaling.
      chartPanel.ChartView.XTitle = analogInput.MeasuredUnit;
    }

    private void UpdateChartYTitle() {
      string displayUnitString = analogInput.DisplayUnitString;
      // A null or empty unit falls back to the translated text for the display key, so the Y axis
      // never has an empty title.
      if (string.IsNullOrEmpty(displayUnitString)) {
        chartPanel.ChartView.YTitle = Trad.GetString("ZENRETIX_DISPLAY");
      } else {
        chartPanel.ChartView.YTitle = displayUnitString;
      }
    }

    private void UpdateChartTitles() {
      // The chart title is the alarm's display name, so it follows changes in the alarm count.
      // This needs analogInput set, which is why the constructor calls it only after
      // SelectAnalogInput.
      chartPanel.ChartView.Title = alarm.DisplayName;
      UpdateChartXTitle();
      UpdateChartYTitle();
    }
    #endregion

    #region GUI code

    protected override void Dispose(bool disposing) {
      // The events are released before anything is disposed, so no handler runs against a control
      // that has already been freed.
      UnregisterEvents();
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
      // After the base class is disposed, the pane, sliders, pens, bands and chart panel that this
      // class created are released.
      this.triggerControlPane.Dispose();
      threshold1Slider.Dispose();
      threshold1Pen.Dispose();
      threshold2Slider.Dispose();
      threshold2Pen.Dispose();
      alarmBand.Dispose();
      hysteresis1Slider.Dispose();
      hysteresis1Band.Dispose();
      hysteresis2Slider.Dispose();
      hysteresis2Band.Dispose();
      chartPanel.Dispose();
    }

    /// <summary>
    /// Sets only font-based autoscaling and a base size of 405 by 244; the constructor adds every
    /// child control.
    /// </summary>
    private void InitializeComponent() {
      this.SuspendLayout();
      // 
      // ZENRETIX_AnalogInputEditorUI
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Name = "ZENRETIX_AnalogInputEditorUI";
      this.Size = new System.Drawing.Size(405, 244);
      this.ResumeLayout(false);

    }

    // variables

    /// <summary>
    /// Part of the <see cref="SETLINE2"/> Chart.
    /// </summary>
    private readonly DrareNo.SETLINE2.Chart.ChartPanel chartPanel;
    /// <summary>
    /// Part of the <see cref="SETLINE2"/> Chart.
    /// </summary>
    private readonly DrareNo.SETLINE2.Chart.ChartControl chartControl;
    /// <summary>
    /// Not readonly, because it is assigned in InitChartPanel and not in the constructor itself.
    /// </summary>
    private TriggerControlPane triggerControlPane;
    private System.ComponentModel.IContainer components = null;
    private readonly Pen threshold1Pen;
    private readonly Pen threshold2Pen;
    #endregion
  }
}
