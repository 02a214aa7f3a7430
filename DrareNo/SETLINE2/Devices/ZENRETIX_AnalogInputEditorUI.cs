/*
 * Builds the editor view of an analog input. A ChartPanel holds a chart with the offset slider,
 * the cut-off slider, a cut-off band built on that slider, and the input's chart data, with a
 * TrendControlPane as its option pane. The pane receives the offset slider, the band and the chart
 * data, and this class only forwards the pane's state. A change in the pane's synchronisation
 * marks the editor's activity as changed, and the validity of the pane's four up-downs sets Valid.
 * The input's caliber and unit events refresh the axes and titles, and ApplyToAll and CancelToAll
 * hand pending edits to the pane's Apply or Restore.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DrareNo.SETLINE2.Chart;

namespace DrareNo.SETLINE2.Devices {
  /// <summary>
  /// Editor user interface of a <see cref="ZENRETIX_Input"/>: the input's trend chart with its
  /// offset slider and cut-off band, and the <see cref="TrendControlPane"/> that edits them.
  /// </summary>
  public class ZENRETIX_AnalogInputEditorUI : ZENRETIX_ChartActivityUI {
    /// <param name="ed">the owner.</param>
    /// <param name="ai">the edited input.</param>
    public ZENRETIX_AnalogInputEditorUI(ZENRETIX_AnalogInputEditor ed, ZENRETIX_Input ai) {
      this.editor = ed;
      this.analogInput = ai;

      this.SuspendLayout();
      this.Name = "ZENRETIX_AnalogInputEditorUI";
      this.Size = new Size(405, 244);

      // The pane moves the offset slider and the cut-off band itself, from its own fields.
      offsetSlider = new InputOffsetSlider(ai);
      // The cut-off slider is shared: the band is built on it, and it is also added to the chart
      // on its own below.
      cutOffSlider = new InputCutOffSlider(ai);
      cutOffBand = new CutOffBand(cutOffSlider);
      inputChart = new ZENRETIX_AnalogInputChartData(ai);

      chartPanel = new ChartPanel();
      chartControl = chartPanel.ChartView.ChartControl;
      chartControl.LegendVisible = false;
      trendControlPane = new TrendControlPane(ai, inputChart, offsetSlider, cutOffBand);
      chartPanel.OptionPane = trendControlPane;
      chartControl.Add(offsetSlider);
      chartControl.Add(cutOffSlider);
      chartControl.Add(cutOffBand);
      chartControl.Add(inputChart);
      chartPanel.Dock = DockStyle.Fill;
      this.Controls.Add(chartPanel);
      this.ResumeLayout(false);

      // Handlers are hooked only after every control exists. The input's handlers are removed in
      // UnregisterEvents, and the pane's handlers go with the pane, which Dispose releases.
      trendControlPane.SynchronizedChanged += trendControlPane_SynchronizedChanged;
      trendControlPane.offsetUpDown.ValidityChanged += UpDown_ValidityChanged;
      trendControlPane.lowerBoundUpDown.ValidityChanged += UpDown_ValidityChanged;
      trendControlPane.higherBoundUpDown.ValidityChanged += UpDown_ValidityChanged;
      trendControlPane.cutOffValueUpDown.ValidityChanged += UpDown_ValidityChanged;
      analogInput.CaliberChanged += analogInput_CaliberChanged;
      analogInput.DisplayUnitStringChanged += analogInput_DisplayUnitStringChanged;
      UpdateChartsDataOn(analogInput.MeasuredValueLowerCaliberProperty);
      UpdateChartsDataOn(analogInput.MeasuredValueHigherCaliberProperty);
      // Sets the decimals, the whole curve and the titles once before the view is shown.
      UpdateChartsData();
      // Cleared last, so that anything the setup above raised through
      // trendControlPane_SynchronizedChanged does not count as a user change.
      editor.ActivityChanged = false;
    }

    private readonly ZENRETIX_AnalogInputEditor editor;
    private readonly ZENRETIX_Input analogInput;
    private readonly ZENRETIX_AnalogInputChartData inputChart;
    private readonly InputOffsetSlider offsetSlider;
    private readonly InputCutOffSlider cutOffSlider;
    private readonly CutOffBand cutOffBand;
    private readonly ChartPanel chartPanel;
    private readonly ChartControl chartControl;
    private readonly TrendControlPane trendControlPane;

    public ZENRETIX_AnalogInputChartData ChartData {
      get { return inputChart; }
    }

    /// <summary>
    /// Whether the control pane shows the input's values, with no edit pending.
    /// </summary>
    public bool Synchronized {
      get { return trendControlPane.Synchronized; }
    }

    public override Color HighlightColor {
      get { return trendControlPane.HeaderBackColor; }
      set { trendControlPane.HeaderBackColor = value; }
    }

    /// <summary>
    /// Nothing is sent while the pane is synchronized, that is, while it has no pending edit.
    /// </summary>
    public override void ApplyToAll() {
      if (!trendControlPane.Synchronized) {
        trendControlPane.Apply();
      }
    }

    public override void CancelToAll() {
      if (!trendControlPane.Synchronized) {
        trendControlPane.Restore();
      }
    }

    private void trendControlPane_SynchronizedChanged(object sender, EventArgs e) {
      editor.ActivityChanged = true;
    }

    private void UpDown_ValidityChanged(object sender, EventArgs e) {
      // The view is valid only while all four up-downs are. Any one going invalid clears Valid,
      // whichever up-down raised the event.
      Valid = trendControlPane.offsetUpDown.Valid &&
              trendControlPane.lowerBoundUpDown.Valid &&
              trendControlPane.higherBoundUpDown.Valid &&
              trendControlPane.cutOffValueUpDown.Valid;
    }

    private void analogInput_CaliberChanged(object sender, ZENRETIX_Input.CaliberEventArgs args) {
      UpdateChartsData();
    }

    private void analogInput_DisplayUnitStringChanged(object sender, EventArgs e) {
      UpdateChartTitles();
    }

    /// <summary>
    /// The curve itself follows the pane's controls; here only the X range (the calibers), the
    /// decimals and the titles follow the input.
    /// </summary>
    protected override void UpdateChartsData() {
      // Runs from the constructor and on every CaliberChanged, so the decimals, the whole curve
      // and the titles are rebuilt whenever the caliber changes.
      chartPanel.ChartView.XDecimalPlaces = analogInput.DefaultDecimalPlaces;
      chartPanel.ChartView.YDecimalPlaces = analogInput.DefaultDecimalPlaces;
      inputChart.UpdateWholeChart();
      UpdateChartTitles();
    }

    private void UpdateChartTitles() {
      chartPanel.ChartView.Title = analogInput.DisplayName;
      chartPanel.ChartView.XTitle = analogInput.MeasuredUnit;
      trendControlPane.XTitle = analogInput.MeasuredUnit;
      string unit = analogInput.DisplayUnitString;
      // An empty or null display unit falls back to the translated ZENRETIX_DISPLAY label. The
      // pane then copies the resulting title, so both show the same text.
      chartPanel.ChartView.YTitle = string.IsNullOrEmpty(unit) ? TRANSLATIONS.Trad.GetString("ZENRETIX_DISPLAY") : unit;
      trendControlPane.YTitle = chartPanel.ChartView.YTitle;
    }

    /// <summary>
    /// Removes the two handlers the constructor placed on the input, after the base class
    /// unregisters its own.
    /// </summary>
    protected internal override void UnregisterEvents() {
      base.UnregisterEvents();
      analogInput.CaliberChanged -= analogInput_CaliberChanged;
      analogInput.DisplayUnitStringChanged -= analogInput_DisplayUnitStringChanged;
    }

    protected override void Dispose(bool disposing) {
      base.Dispose(disposing);
      if (disposing) {
        // The pane, sliders, band and chart data built in the constructor are released here, after
        // the base dispose.
        trendControlPane.Dispose();
        chartPanel.Dispose();
        offsetSlider.Dispose();
        cutOffSlider.Dispose();
        cutOffBand.Dispose();
        inputChart.Dispose();
      }
    }
  }
}
