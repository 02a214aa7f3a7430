/*
 * Edits one analog output of a device. Designer controls are bound to device properties through
 * IPWFCI groups registered with the base pane via Add. Each group pairs a restore or sync delegate
 * with an apply delegate, and sometimes a changed delegate. Restore paths copy device values,
 * ranges and decimal places into the controls; apply paths write control values back to the analog
 * output. Changed paths push unapplied edits into the shared chart data, fallback slider and limit
 * band, so the chart follows the form. The header shows pending or synchronized state, and each
 * separator shows or hides its section.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DrareNo.SETLINE2;

namespace DrareNo.SETLINE2.Devices
{
    public partial class OutputControlPane : ZENRETIX_ChartOptionPane
    {
        /// <summary>
        /// Every group reads and writes this output; its Parent supplies the device identity, the
        /// input list and the transaction used by Apply.
        /// </summary>
        readonly ZENRETIX_AnalogOutput analogOutput;
        /// <summary>
        /// Shared chart model; the boundaries and limits handlers overwrite its values and then
        /// call OnChartDataChanged so the chart redraws.
        /// </summary>
        readonly ZENRETIX_AnalogOutputChartData outputChart;
        /// <summary>
        /// Only Fallback_CHANGED moves this slider or toggles its line.
        /// </summary>
        readonly OutputFallbackSlider fallbackSlider;
        /// <summary>
        /// Only Limits_CHANGED enables this band and sets its two positions.
        /// </summary>
        readonly OutputLimitBand limitBand;
        /// <summary>
        /// Both colours start as the designer colour of the header panel, so the header looks the
        /// same in both states until HeaderBackColor is set.
        /// </summary>
        Color noModificationBackColor;
        Color pendingModificationBackColor;

        /// <summary>
        /// InitializeComponent must run first. Both the header colour read and InitializeFields
        /// need the designer controls to exist, and InitializeFields registers them in groups.
        /// </summary>
        public OutputControlPane(ZENRETIX_AnalogOutput ao, ZENRETIX_AnalogOutputChartData ocd, OutputFallbackSlider ofs, OutputLimitBand olb)
        {
            this.analogOutput = ao;
            this.outputChart = ocd;
            this.fallbackSlider = ofs;
            this.limitBand = olb;
            this.InitializeComponent();
            this.noModificationBackColor = this.headerPanel.BackColor;
            this.pendingModificationBackColor = this.noModificationBackColor;
            this.InitializeFields();
            cultureManager1.UICultureChanged += cultureManager1_UICultureChanged;
            SetToolTips();
        }

        /// <summary>
        /// Texts set from code (product, caliber, units, tooltips) are reapplied after a culture
        /// switch; null is passed because neither sync method uses its argument.
        /// </summary>
        void cultureManager1_UICultureChanged(System.Globalization.CultureInfo newCulture)
        {
            Product_Sync(null);
            Caliber_Sync(null);
            SetToolTips();
        }

        void SetToolTips()
        {
            toolTip1.SetToolTip(button2, TRANSLATIONS.Trad.GetString("ZENRETIX_MATCH_INPUT_TOOLTIP"));
            toolTip1.SetToolTip(button3, TRANSLATIONS.Trad.GetString("ZENRETIX_MATCH_OUTPUT_TOOLTIP"));
        }

        /// <summary>
        /// The update is queued with BeginInvoke on the header panel, so it runs on that control's
        /// thread; the base handler runs right away, before the queued update.
        /// </summary>
        protected override void OnSynchronizedChanged()
        {
            this.headerPanel.BeginInvoke(new MethodInvoker(
                (() => 
                {
                    // When synchronized, both buttons are disabled and the neutral colour returns;
                    // otherwise both are enabled and the pending colour is shown.
                    if(this.Synchronized)
                    {
                        this.applyButton.Enabled = !this.Synchronized;
                        this.synchroButton.Enabled = !this.Synchronized;
                        this.headerPanel.BackColor = this.noModificationBackColor;
                    }
                    else
                    {
                        this.applyButton.Enabled = !this.Synchronized;
                        this.synchroButton.Enabled = !this.Synchronized;
                        this.headerPanel.BackColor = this.pendingModificationBackColor;
                    }
                }
                )
            )
            );
            base.OnSynchronizedChanged();
        }

        private void synchroButton_Click(object sender, EventArgs e)
        {
            this.Restore();
        }

        /// <summary>
        /// The transaction is opened before Apply writes any property. The finally block resets the
        /// cursor and commits even if Apply throws.
        /// </summary>
        private void applyButton_Click(object sender, EventArgs e)
        {
            try
            {
                this.analogOutput.Parent.StartTransaction();
                Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                this.Apply();
            }
            finally
            {
                Cursor.Current = System.Windows.Forms.Cursors.Default;
                this.analogOutput.Parent.CommitTransaction();
            }
        }

        /// <summary>
        /// Assignment and limits have apply delegates, while caliber and product have a single sync
        /// delegate. The input count property sits in the assignment group because
        /// Assignement_RESTORE builds the combo list from that count.
        /// </summary>
        private void InitializeFields()
        {
            IPWFCI af = new IPWFCI(
                new IPWFCI.IPWFCIDelegate(this.Assignement_RESTORE),
                new IPWFCI.IPWFCIDelegate(this.Assignement_APPLY)
                );
            af.Add(this.assignmentComboBox);
            af.Add(this.OutputOnGrossValueCheckBox);
            af.Add(analogOutput.Parent.Identity.AnalogInputsCountProperty);
            af.Add(analogOutput.InputAssignmentProperty);
            af.Add(analogOutput.TriggerOnGrossValueProperty);
            this.Add(af);

            // The boundaries and fallback groups are built in their own methods and registered
            // here, between the assignment and limits groups.
            InitBoundaries();

            InitFallback();

            IPWFCI al = new IPWFCI(
                new IPWFCI.IPWFCIDelegate(this.Limits_RESTORE),
                new IPWFCI.IPWFCIDelegate(this.Limits_APPLY),
                new IPWFCI.IPWFCIDelegate(this.Limits_CHANGED)
                );
            al.Add(this.limitationEnabledRadioButton);
            al.Add(this.lowLimitationUpDown);
            al.Add(this.highLimitationUpDown);
            al.Add(this.analogOutput.OutputLimitationProperty);
            al.Add(this.analogOutput.LowerOutputLimitProperty);
            al.Add(this.analogOutput.HigherOutputLimitProperty);
            this.Add(al);

            IPWFCI caliber = new IPWFCI(new IPWFCI.IPWFCIDelegate(this.Caliber_Sync));
            caliber.Add(analogOutput.OutputCaliberProperty);
            this.Add(caliber);

            IPWFCI productSync = new IPWFCI(new IPWFCI.IPWFCIDelegate(this.Product_Sync));
            productSync.Add(analogOutput.Parent.Identity.ProductModelProperty);
            productSync.Add(analogOutput.Parent.Identity.SerialNumberProperty);
            this.Add(productSync);
        }

        /// <summary>
        /// Inputs are numbered from 1, so combo index = assignment - 1. Example: with 3 inputs the
        /// list holds AnalogInputs[1] to [3], and an assignment of 2 selects index 1.
        /// </summary>
        void Assignement_RESTORE(object source)
        {
            int iCount = this.analogOutput.Parent.AnalogInputsCount;
            this.assignmentComboBox.Items.Clear();
            for (int i = 1; i <= iCount; i++)
            {
                ZENRETIX_Input ain = this.analogOutput.Parent.AnalogInputs[i];
                this.assignmentComboBox.Items.Add(ain.DisplayName);
            }

            // With one input or none there is nothing to choose, so the whole assignment panel is
            // hidden.
            bool visible = iCount > 1;
            this.assignmentPanel.Visible = visible;
            this.assignmentComboBox.SelectedIndex = (int)(this.analogOutput.InputAssignmentProperty.Value - 1);

            // Hiding the separator also hides the rupture panel through ruptureSeparator_Changed,
            // which listens to VisibleChanged.
            this.ruptureSeparator.Visible = this.analogOutput.AnalogInput.IsRuptureSupported;

            // The gross value checkbox is shown and filled only when the device supports the
            // property; Assignement_APPLY checks the same flag before writing it.
            if(this.analogOutput.TriggerOnGrossValueProperty.IsSupported)
            {
                OutputOnGrossValueCheckBox.Visible = true;
                OutputOnGrossValueCheckBox.Checked = analogOutput.TriggerOnGrossValueProperty.Value;
            }
            else
            {
                OutputOnGrossValueCheckBox.Visible = false;
            }
        }

        /// <summary>
        /// Inverse of the restore mapping: combo index 1 writes input 2.
        /// </summary>
        void Assignement_APPLY(object source)
        {
            this.analogOutput.AssignedInput = this.assignmentComboBox.SelectedIndex + 1;
            if(this.analogOutput.TriggerOnGrossValueProperty.IsSupported)
            {
                this.analogOutput.TriggerOnGrossValue = OutputOnGrossValueCheckBox.Checked;
            }
        }

        /// <summary>
        /// May be called from a thread other than the label's. The work is then queued to the
        /// label's thread; otherwise it runs at once.
        /// </summary>
        void Caliber_Sync(object sender)
        {
            if (this.outputCaliberLabel.InvokeRequired)
            {
                this.outputCaliberLabel.BeginInvoke(new MethodInvoker(
                    (() =>
                    {
                        this.Caliber_Sync_Delegate();
                    }
                    ))
                    );
            }
            else
            {
                Caliber_Sync_Delegate();
            }
        }

        void Caliber_Sync_Delegate()
        {
            // The configuration button is disabled when the caliber property is read-only.
            this.button1.Enabled = !this.analogOutput.OutputCaliberProperty.IsReadOnly;
            ZENRETIX_Caliber caliber = this.analogOutput.Caliber;
            // One unit string feeds all three unit labels (fallback, lower limit, higher limit).
            string unit = this.analogOutput.CaliberUnit;
            this.outputCaliberLabel.Text = caliber.Name;
            this.fallbackUnitLabel.Text = unit;
            this.lowerLimitUnitLabel.Text = unit;
            this.higherLimitUnitLabel.Text = unit;
        }

        void Product_Sync(object sender)
        {
            // The firmware text is built before the thread check, so both paths show the same
            // text. It stays null, which leaves the label empty, when no version is known.
            String fwVersion = null;
            if (!String.IsNullOrEmpty(analogOutput.Parent.Identity.FirmwareVersion))
            {
                fwVersion = String.Format("f/w {0}", analogOutput.Parent.Identity.FirmwareVersion);
            }

            if(headerPanel.InvokeRequired)
            {
                headerPanel.BeginInvoke(new MethodInvoker(
                    (() =>
                    {
                        this.productLabel.Text = analogOutput.Parent.ShortProductDesignation;
                        this.productModelLabel.Text = analogOutput.Parent.Identity.ProductModel;
                        this.productSerialLabel.Text = analogOutput.Parent.Identity.SerialNumberProperty.Value;
                        this.fwLabel.Text = fwVersion;
                    }
                    ))
                    );
            }
            else
            {
                this.productLabel.Text = analogOutput.Parent.ShortProductDesignation;
                this.productModelLabel.Text = analogOutput.Parent.Identity.ProductModel;
                this.productSerialLabel.Text = analogOutput.Parent.Identity.SerialNumberProperty.Value;
                this.fwLabel.Text = fwVersion;
            }
        }

        /// <summary>
        /// numericUpDown4 holds the lower input bound and numericUpDown1 the higher one, as
        /// Boundaries_APPLY shows.
        /// </summary>
        void InitBoundaries()
        {
            IPWFCI ipwfci = new IPWFCI(
                new IPWFCI.IPWFCIDelegate(this.Boundaries_SYNC),
                new IPWFCI.IPWFCIDelegate(this.Boundaries_APPLY),
                new IPWFCI.IPWFCIDelegate(this.Boundaries_CHANGED)
                );
            ipwfci.Add(this.numericUpDown1);
            ipwfci.Add(this.numericUpDown4);
            ipwfci.Add(this.analogOutput.LowerInputProperty);
            ipwfci.Add(this.analogOutput.HigherInputProperty);
            this.Add(ipwfci);
        }

        void Boundaries_SYNC(object source)
        {
            // Decimal places come from FormattedValueDivider when the property is
            // decimals-sensitive, else from the input's default.
            if(this.analogOutput.LowerInputProperty.DecimalsSensitive)
            {
                this.numericUpDown4.DecimalPlaces = this.analogOutput.AnalogInput.FormattedValueDivider;
            }
            else
            {
                this.numericUpDown4.DecimalPlaces = this.analogOutput.AnalogInput.DefaultDecimalPlaces;
            }
            // Minimum and Maximum are set before Value, so the restored value is checked against
            // the device's current range, not the control's previous one.
            this.numericUpDown4.Minimum = this.analogOutput.LowerInputProperty.Minimum;
            this.numericUpDown4.Maximum = this.analogOutput.LowerInputProperty.Maximum;
            this.numericUpDown4.Value = this.analogOutput.LowerInputProperty.Value;

            if (this.analogOutput.HigherInputProperty.DecimalsSensitive)
            {
                this.numericUpDown1.DecimalPlaces = this.analogOutput.AnalogInput.FormattedValueDivider;
            }
            else
            {
                this.numericUpDown1.DecimalPlaces = this.analogOutput.AnalogInput.DefaultDecimalPlaces;
            }
            this.numericUpDown1.Minimum = this.analogOutput.HigherInputProperty.Minimum;
            this.numericUpDown1.Maximum = this.analogOutput.HigherInputProperty.Maximum;
            this.numericUpDown1.Value = this.analogOutput.HigherInputProperty.Value;

            // The chart is refreshed from the controls just filled.
            this.RefreshChartsData();
        }

        void Boundaries_APPLY(object source)
        {
            this.analogOutput.LowerInput = this.numericUpDown4.Value;
            this.analogOutput.HigherInput = this.numericUpDown1.Value;
        }

        void Boundaries_CHANGED(object source)
        {
            this.RefreshChartsData();
        }

        void InitFallback()
        {
            IPWFCI ipwfci = new IPWFCI(
                new IPWFCI.IPWFCIDelegate(this.Fallback_SYNC),
                new IPWFCI.IPWFCIDelegate(this.Fallback_APPLY),
                new IPWFCI.IPWFCIDelegate(this.Fallback_CHANGED)
                );
            ipwfci.Add(this.memorizeRadioButton);
            ipwfci.Add(this.fallbackValueUpDown);
            ipwfci.Add(this.analogOutput.MemorizeLastValueProperty);
            ipwfci.Add(this.analogOutput.FallbackValueProperty);
            this.Add(ipwfci);
        }

        /// <summary>
        /// radioButton2 is the alternative to memorizing the last value; exactly one of the pair is
        /// checked from the device flag.
        /// </summary>
        void Fallback_SYNC(object source)
        {
            if(this.analogOutput.MemorizeLastValue)
            {
                this.memorizeRadioButton.Checked = true;
            }
            else
            {
                this.radioButton2.Checked = true;
            }
            this.fallbackValueUpDown.DecimalPlaces = this.analogOutput.DefaultDecimalPlaces;
            this.fallbackValueUpDown.Minimum = this.analogOutput.FallbackValueProperty.Minimum;
            this.fallbackValueUpDown.Maximum = this.analogOutput.FallbackValueProperty.Maximum;
            this.fallbackValueUpDown.Value = this.analogOutput.FallbackValueProperty.Value;
            // Calls Fallback_CHANGED directly, so visibility and the slider match the restored
            // state without waiting for a control event.
            this.Fallback_CHANGED(source);
        }

        /// <summary>
        /// Both values are written whichever option is selected.
        /// </summary>
        void Fallback_APPLY(object source)
        {
            this.analogOutput.MemorizeLastValue = this.memorizeRadioButton.Checked;
            this.analogOutput.FallbackValue = this.fallbackValueUpDown.Value;
        }

        /// <summary>
        /// The flag is true when radioButton2 is checked, meaning the last value is not memorized.
        /// Only then are the fallback value and its unit shown and the slider line drawn at that
        /// value.
        /// </summary>
        void Fallback_CHANGED(object source)
        {
            bool memorizeIndex = this.radioButton2.Checked;
            this.fallbackValueUpDown.Visible = memorizeIndex;
            this.fallbackUnitLabel.Visible = memorizeIndex;
            this.label4.Enabled = memorizeIndex;
            if (memorizeIndex)
            {
                this.fallbackSlider.UpdateFallbackValue(this.fallbackValueUpDown.Value);
                this.fallbackSlider.LineVisible = true;
            }
            else
            {
                this.fallbackSlider.LineVisible = false;
            }
        }

        /// <summary>
        /// Reads the controls rather than the device, so the chart shows edits that are not yet
        /// applied.
        /// </summary>
        void RefreshChartsData()
        {
            this.outputChart.LowerInput = this.numericUpDown4.Value;
            this.outputChart.HigherInput = this.numericUpDown1.Value;
            this.outputChart.OnChartDataChanged();
        }

        /// <summary>
        /// Same pattern as Fallback_SYNC: choose the radio button, set ranges before values, then
        /// run Limits_CHANGED to sync visibility and chart.
        /// </summary>
        void Limits_RESTORE(object sender)
        {
            bool limitationIndex = analogOutput.OutputLimitation;
            if(limitationIndex)
            {
                this.limitationEnabledRadioButton.Checked = true;
            }
            else
            {
                this.limitationDisabledRadioButton.Checked = true;
            }
            this.lowLimitationUpDown.DecimalPlaces = this.analogOutput.DefaultDecimalPlaces;
            this.lowLimitationUpDown.Minimum = this.analogOutput.LowerOutputLimitProperty.Minimum;
            this.lowLimitationUpDown.Maximum = this.analogOutput.LowerOutputLimitProperty.Maximum;
            this.lowLimitationUpDown.Value = this.analogOutput.LowerOutputLimitProperty.Value;
            this.highLimitationUpDown.DecimalPlaces = this.analogOutput.DefaultDecimalPlaces;
            this.highLimitationUpDown.Minimum = this.analogOutput.HigherOutputLimitProperty.Minimum;
            this.highLimitationUpDown.Maximum = this.analogOutput.HigherOutputLimitProperty.Maximum;
            this.highLimitationUpDown.Value = this.analogOutput.HigherOutputLimitProperty.Value;
            this.Limits_CHANGED(sender);
        }

        void Limits_APPLY(object sender)
        {
            this.analogOutput.OutputLimitation = this.limitationEnabledRadioButton.Checked;
            this.analogOutput.LowerLimit = this.lowLimitationUpDown.Value;
            this.analogOutput.HigherLimit = this.highLimitationUpDown.Value;
        }

        /// <summary>
        /// Hidden limit controls still feed the band and chart; the band and chart only show them
        /// when limitation is enabled.
        /// </summary>
        void Limits_CHANGED(object sender)
        {
            bool limitationIndex = this.limitationEnabledRadioButton.Checked;
            this.lowLimitationUpDown.Visible = limitationIndex;
            this.lowerLimitUnitLabel.Visible = limitationIndex;
            this.lowLimitationLabel.Enabled = limitationIndex;
            this.highLimitationUpDown.Visible = limitationIndex;
            this.higherLimitUnitLabel.Visible = limitationIndex;
            this.highLimitationLabel.Enabled = limitationIndex;
            this.button3.Visible = limitationIndex;
            // Each limit bounds the other so low never passes high. Example: low 4 and high 20
            // give low a maximum of 20 and high a minimum of 4. This narrows the device ranges set
            // in Limits_RESTORE.
            this.lowLimitationUpDown.Maximum = this.highLimitationUpDown.Value;
            this.highLimitationUpDown.Minimum = this.lowLimitationUpDown.Value;
            this.limitBand.Enabled = limitationIndex;
            this.limitBand.LowerLimit.Position = this.lowLimitationUpDown.Value;
            this.limitBand.HigherLimit.Position = this.highLimitationUpDown.Value;
            this.outputChart.LowerLimit = this.lowLimitationUpDown.Value;
            this.outputChart.HigherLimit = this.highLimitationUpDown.Value;
            this.outputChart.OutputLimitationEnabled = limitationIndex;
            this.outputChart.OnChartDataChanged();
        }

        /// <summary>
        /// The dialog is modeless, so the parent form is disabled while it is open. It is
        /// re-enabled in the FormClosed handler, or here if Show throws.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            List<ConfigurationPanel> panels = analogOutput.GetConfigurationPanels();
            ConfigureDeviceDialog configureDeviceDialog = new ConfigureDeviceDialog(this.analogOutput.Parent, panels, this.button1.Text);
            configureDeviceDialog.FormClosed += new FormClosedEventHandler(this.configureDeviceDialog_FormClosed);
            try
            {
                this.ParentForm.Enabled = false;
                configureDeviceDialog.Show(this.ParentForm);
            }
            catch
            {
                this.ParentForm.Enabled = true;
            }
        }

        /// <summary>
        /// An OK result reloads every group from the device; the finally block re-enables the
        /// parent form whatever the result.
        /// </summary>
        private void configureDeviceDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                ConfigureDeviceDialog d = (ConfigureDeviceDialog)sender;
                if (d.DialogResult == DialogResult.OK)
                {
                    this.Restore();
                }
            }
            finally
            {
                this.ParentForm.Enabled = true;
            }
        }

        /// <summary>
        /// Colour used while the pane is not synchronized; a new value shows at the next
        /// OnSynchronizedChanged.
        /// </summary>
        public Color HeaderBackColor
        {
            get
            {
                return pendingModificationBackColor;
            }
            set
            {
                pendingModificationBackColor = value;
            }
        }

        /// <summary>
        /// Sets the input bounds to the input's effective range shifted by its offset, clamped to
        /// its extreme limits. Example: offset 2, effective 0 to 100, extremes 1 to 99 give lo 2
        /// and ho 102, so the bounds become 2 and 99.
        /// </summary>
        private void button2_Click(Object sender, EventArgs e)
        {
            Decimal o = this.analogOutput.AnalogInput.Offset;
            Decimal lo = this.analogOutput.AnalogInput.EffectiveLowerLimit + o;
            Decimal ho = this.analogOutput.AnalogInput.EffectiveHigherLimit + o;
            Decimal v = Math.Max(this.analogOutput.AnalogInput.EffectiveLowestLimit, lo);
            Decimal v2 = Math.Min(this.analogOutput.AnalogInput.EffectiveHighestLimit, ho);
            this.numericUpDown4.Value = v;
            this.numericUpDown1.Value = v2;
        }

        /// <summary>
        /// Copies the output caliber bounds into the limit fields.
        /// </summary>
        private void button3_Click(Object sender, EventArgs e)
        {
            this.lowLimitationUpDown.Value = this.analogOutput.LowerCaliber;
            this.highLimitationUpDown.Value = this.analogOutput.HigherCaliber;
        }

        /// <summary>
        /// Each separator handler listens to both CheckedChanged and VisibleChanged. A section
        /// shows only when its separator is visible and checked, so hiding a separator also hides
        /// its panel.
        /// </summary>
        private void outputTypeSeparator_Changed(Object sender, EventArgs e)
        {
            this.outputTypePanel.Visible = this.outputTypeSeparator.Visible && this.outputTypeSeparator.Checked;
        }

        private void displaySeparator_Changed(Object sender, EventArgs e)
        {
            this.displayPanel.Visible = this.displaySeparator.Visible && this.displaySeparator.Checked;
        }

        private void ruptureSeparator_Changed(Object sender, EventArgs e)
        {
            this.rupturePanel.Visible = this.ruptureSeparator.Visible && this.ruptureSeparator.Checked;
        }

        private void limitationSeparator_Changed(Object sender, EventArgs e)
        {
            this.limitationPanel.Visible = this.limitationSeparator.Visible && this.limitationSeparator.Checked;
        }
    }
}
