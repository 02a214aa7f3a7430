/*
 * Builds the editor view of an analog output. A ChartPanel holds a chart with a fallback slider,
 * lower and higher limit sliders, a limitation band built from the two limit sliders, and the
 * output's transfer curve, with an OutputControlPane as its option pane. The pane receives the
 * fallback slider, the band and the curve. A change in the pane's synchronisation flags the
 * editor's activity, and the validity of the pane's four up-downs sets Valid. UpdateChartsData
 * takes the axis decimals and titles from the output and from the input it is assigned to.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DrareNo.SETLINE2.Chart;

namespace DrareNo.SETLINE2.Devices {
  /// <summary>
  /// Editor user interface of a <see cref="ZENRETIX_AnalogOutput"/>: the output's transfer curve
  /// with its fallback slider and limitation band, and the <see cref="OutputControlPane"/> that
  /// edits them.
  /// </summary>
  public class ZENRETIX_AnalogOutputEditorUI : ZENRETIX_ChartActivityUI {
    /// <param name="ed">the owner.</param>
    /// <param name="ao">the edited output.</param>
    public ZENRETIX_AnalogOutputEditorUI(ZENRETIX_AnalogOutputEditor ed, ZENRETIX_AnalogOutput ao) {
      this.editor = ed;
      this.analogOutput = ao;

      this.SuspendLayout();
      this.Name = "ZENRETIX_AnalogOutputEditorUI";
      this.Size = new Size(405, 244);

      // The pane moves the sliders and the band itself, from its own fields.
      fallbackSlider = new OutputFallbackSlider(ao, ao.FallbackValue);
      lowerLimitSlider = new OutputLimitSlider(ao, ao.LowerLimit);
      higherLimitSlider = new OutputLimitSlider(ao, ao.HigherLimit);
      // The band spans the two limit sliders, which are also added to the chart on their own
      // below.
      limitBand = new OutputLimitBand(lowerLimitSlider, higherLimitSlider);
      outputChart = new ZENRETIX_AnalogOutputChartData(ao);

      chartPanel = new ChartPanel();
      chartControl = chartPanel.ChartView.ChartControl;
      chartControl.LegendVisible = false;
      outputControlPane = new OutputControlPane(ao, outputChart, fallbackSlider, limitBand);
      chartPanel.OptionPane = outputControlPane;
      chartControl.Add(fallbackSlider);
      chartControl.Add(lowerLimitSlider);
      chartControl.Add(higherLimitSlider);
      chartControl.Add(limitBand);
      chartControl.Add(outputChart);
      chartPanel.Dock = DockStyle.Fill;
      this.Controls.Add(chartPanel);
      this.ResumeLayout(false);

      outputControlPane.SynchronizedChanged += outputControlPane_SynchronizedChanged;
      outputControlPane.numericUpDown1.ValidityChanged += UpDown_ValidityChanged;
      outputControlPane.numericUpDown4.ValidityChanged += UpDown_ValidityChanged;
      outputControlPane.lowLimitationUpDown.ValidityChanged += UpDown_ValidityChanged;
      outputControlPane.highLimitationUpDown.ValidityChanged += UpDown_ValidityChanged;
      // Both the output caliber and the input assignment are registered, since UpdateChartsData
      // reads the caliber's unit and the assigned input's decimals and unit.
      UpdateChartsDataOn(analogOutput.OutputCaliberProperty);
      UpdateChartsDataOn(analogOutput.InputAssignmentProperty);
      UpdateChartsData();
      // Cleared last, so the setup above does not leave the editor marked as changed.
      editor.ActivityChanged = false;
    }

    private readonly ZENRETIX_AnalogOutputEditor editor;
    private readonly ZENRETIX_AnalogOutput analogOutput;
    private readonly ZENRETIX_AnalogOutputChartData outputChart;
    private readonly OutputFallbackSlider fallbackSlider;
    private readonly OutputLimitSlider lowerLimitSlider;
    private readonly OutputLimitSlider higherLimitSlider;
    private readonly OutputLimitBand limitBand;
    private readonly ChartPanel chartPanel;
    private readonly ChartControl chartControl;
    private readonly OutputControlPane outputControlPane;

    /// <summary>
    /// Whether the control pane shows the output's values, with no edit pending.
    /// </summary>
    public bool Synchronized {
      get { return outputControlPane.Synchronized; }
    }

    public override Color HighlightColor {
      get { return outputControlPane.HeaderBackColor; }
      set { outputControlPane.HeaderBackColor = value; }
    }

    /// <summary>
    /// Only a pane with pending edits applies them; a synchronized pane is left alone. CancelToAll
    /// below restores on the same test.
    /// </summary>
    public override void ApplyToAll() {
      if (!outputControlPane.Synchronized) {
        outputControlPane.Apply();
      }
    }

    public override void CancelToAll() {
      if (!outputControlPane.Synchronized) {
        outputControlPane.Restore();
      }
    }

    private void outputControlPane_SynchronizedChanged(object sender, EventArgs e) {
      editor.ActivityChanged = true;
    }

    private void UpDown_ValidityChanged(object sender, EventArgs e) {
      // All four up-downs must be valid for the view to be valid.
      Valid = outputControlPane.numericUpDown1.Valid &&
              outputControlPane.numericUpDown4.Valid &&
              outputControlPane.lowLimitationUpDown.Valid &&
              outputControlPane.highLimitationUpDown.Valid;
    }

    /// <summary>
    /// The curve follows the pane's controls; here only the decimals and the titles follow the
    /// output's caliber and its assigned input.
    /// </summary>
    protected override void UpdateChartsData() {
      // The X axis belongs to the input the output is assigned to and the Y axis to the output
      // itself, so each axis takes that side's decimals and unit.
      ZENRETIX_Input ai = analogOutput.AnalogInput;
      chartPanel.ChartView.XDecimalPlaces = ai.DefaultDecimalPlaces;
      chartPanel.ChartView.YDecimalPlaces = analogOutput.DefaultDecimalPlaces;
      chartPanel.ChartView.Title = analogOutput.DisplayName;
      string unit = ai.DisplayUnitString;
      // An empty or null input display unit falls back to the translated ZENRETIX_DISPLAY label.
      chartPanel.ChartView.XTitle = string.IsNullOrEmpty(unit) ? TRANSLATIONS.Trad.GetString("ZENRETIX_DISPLAY") : unit;
      chartPanel.ChartView.YTitle = analogOutput.CaliberUnit;
      // The curve data is notified last, once the decimals and titles are in place.
      outputChart.OnChartDataChanged();
    }

    protected override void Dispose(bool disposing) {
      base.Dispose(disposing);
      if (disposing) {
        // The parts built in the constructor are released after the base dispose, and only on an
        // explicit Dispose.
        outputControlPane.Dispose();
        chartPanel.Dispose();
        fallbackSlider.Dispose();
        lowerLimitSlider.Dispose();
        higherLimitSlider.Dispose();
        limitBand.Dispose();
        outputChart.Dispose();
      }
    }
  }
}
