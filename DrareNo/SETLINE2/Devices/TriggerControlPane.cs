/*
 * Binds one alarm relay's settings to a pane of controls and keeps the chart bands passed in
 * matched to those controls. The constructor stores the relay and the three bands, builds the
 * controls, and then groups controls with relay properties into IPWFCI sets. Each set gets its
 * callbacks and is handed to the pane through Add. Sync or restore callbacks copy relay values
 * into controls, apply callbacks copy control values back to the relay, and changed callbacks
 * update the bands or dependent controls before anything is applied. The apply button runs Apply
 * inside a transaction on the relay's parent. OnSynchronizedChanged enables the header buttons and
 * recolours the header while changes are pending.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;


namespace DrareNo.SETLINE2.Devices
{
    /// <summary>
    /// Settings pane for one alarm relay. Each group of controls and alarm properties is registered
    /// with its own restore or sync, apply and changed callbacks. The chart bands passed in are
    /// redrawn as the controls change.
    /// </summary>
    public class TriggerControlPane : ZENRETIX_ChartOptionPane
    {

        #region Fields

        /// <summary>
        /// The relay that every set reads and writes. Its Parent also supplies the analog inputs,
        /// the identity details and the transaction used by the apply button.
        /// </summary>
        private readonly ZENRETIX_AlarmRelay alarm;
        /// <summary>
        /// Threshold1 follows the lower threshold control and Threshold2 the higher one. Its fill
        /// method and visibility follow the trigger mode chosen in SetupAlarmBand.
        /// </summary>
        private readonly AlarmBand alarmBand;
        /// <summary>
        /// Both hysteresis bands always get the same signed amplitude from UpdateHysteresisBands.
        /// Only the trigger mode decides whether each one is visible.
        /// </summary>
        private readonly HysteresisBand hysteresis1;
        private readonly HysteresisBand hysteresis2;

        /// <summary>
        /// Captured from the header's own colour in the constructor. The header returns to this
        /// colour whenever the pane reports itself synchronized.
        /// </summary>
        private System.Drawing.Color noModificationBackColor;
        /// <summary>
        /// Read and written through HeaderBackColor. Used as the header colour while changes are
        /// pending.
        /// </summary>
        private System.Drawing.Color pendingModificationBackColor;

        #region Sets

        /// <summary>
        /// These three sets are kept as fields. The other sets live only as locals until they are
        /// handed to Add.
        /// </summary>
        private IPWFCI assignmentSet;
        private IPWFCI triggerSet;
        private IPWFCI hysteresisTypeSet;

        #endregion

        #region Windows Form Designer Objects

        private System.Windows.Forms.ComboBox analogInputList;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox triggerModeList;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.CheckBox checkBox2;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.RadioButton radioButton3;
        private System.Windows.Forms.RadioButton radioButton4;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton radioButton2;
        private System.Windows.Forms.RadioButton radioButton1;
        private System.Windows.Forms.CheckBox checkBox3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label2;
        private TolerantUpDown numericUpDown5;
        private TolerantUpDown numericUpDown4;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label hysteresisAmplitudeLabel;
        private System.Windows.Forms.Label hysteresisTypeLabel;
        private System.Windows.Forms.Label productSerialLabel;
        private System.Windows.Forms.Label productModelLabel;

        #endregion

        #region Public Members

        /// <summary>
        /// Internal rather than private, so other code in the same assembly can reach these four
        /// controls directly.
        /// </summary>
        internal TolerantUpDown higherThresholdUpDown;
        internal TolerantUpDown lowerThresholdUpDown;
        internal TolerantUpDown hysteresisAmplitudeUpDown;
        internal System.Windows.Forms.ComboBox hysteresisTypeComboBox;

        #endregion

        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel assignmentPanel;
        
        private System.Windows.Forms.Label functionListAsterisk;
        private System.Windows.Forms.Label labelApplyedImmediatly;
        private System.Windows.Forms.FlowLayoutPanel mainFlowLayoutPanel;
        /// <summary>
        /// In mainFlowLayoutPanel each Separator sits just before the panel it controls. Its
        /// Checked and Visible states together decide whether that panel shows.
        /// </summary>
        private Separator alarmSeparator;
        private System.Windows.Forms.Panel alarmPanel;
        private Separator setpointsSeparator;
        private System.Windows.Forms.Panel setpointsPanel;
        private Separator memorizationSeparator;
        private System.Windows.Forms.Panel memorizationPanel;
        private Separator onAlarmSeparator;
        private System.Windows.Forms.Panel onAlarmPanel;
        private Separator delaySeparator;
        private System.Windows.Forms.Panel delayPanel;
        private Separator hysteresisSeparator;
        private System.Windows.Forms.Panel hysteresisPanel;
        private System.Windows.Forms.Label productLabel;
        private System.Windows.Forms.CheckBox alarmOnSimulCheckBox;
        private System.Windows.Forms.ToolTip supportInfoToolTip;
        private System.Windows.Forms.Label fwLabel;
        private System.Windows.Forms.CheckBox alarmOnGrossValueCheckBox;
        private System.Windows.Forms.Panel headerPanel;
        private System.Windows.Forms.Button applyButton;
        /// <summary>
        /// Wired to restoreButton_Click, so this button calls Restore on the pane.
        /// </summary>
        private System.Windows.Forms.Button synchroButton;

        #endregion

        /// <summary>
        /// The three band references are readonly and are never replaced. Only their values, fill
        /// method and visibility change as the controls change.
        /// </summary>
        public TriggerControlPane(ZENRETIX_AlarmRelay alarm, AlarmBand band, HysteresisBand hysteresis1, HysteresisBand hysteresis2)
            : base()
        {
            this.alarm = alarm;

            this.alarmBand = band;
            this.hysteresis1 = hysteresis1;
            this.hysteresis2 = hysteresis2;

            // Builds every control and wires the click handlers and the separator handlers. The
            // relay and band fields are already set before this runs.
            InitializeComponent();
            // label11 sits exactly where label3 sits. SetupAlarmBand shows only one of them,
            // depending on whether the mode uses one or two thresholds.
            this.label11.Location = this.label3.Location;
            // The pending colour starts equal to the normal colour, so the header does not change
            // colour until HeaderBackColor is set.
            this.noModificationBackColor = this.headerPanel.BackColor;
            this.pendingModificationBackColor = this.noModificationBackColor;

            // Must follow InitializeComponent, because the sets register the designer's controls.
            InitializeFields();
            // Reads relay properties for the support tool tips, so it needs the alarm field that
            // is assigned above.
            SetToolTips();
        }

        /// <summary>
        /// button2's tip comes from the translation table. The two alarm check boxes take the
        /// relay's support information for the property each one edits.
        /// </summary>
        private void SetToolTips()
        {
            this.toolTip1.SetToolTip(this.button2, TRANSLATIONS.Trad.GetString("ZENRETIX_MATCH_INPUT_TOOLTIP"));

            this.supportInfoToolTip.SetToolTip(this.alarmOnSimulCheckBox,
                this.alarm.GetSupportInformation(alarm.TriggerOnSimulationProperty, null));

            this.supportInfoToolTip.SetToolTip(this.alarmOnGrossValueCheckBox,
                this.alarm.GetSupportInformation(alarm.TriggerOnGrossValueProperty, null));
        }
        /// <summary>
        /// Each set is built with its callbacks, given the controls and relay properties it covers,
        /// and then passed to Add. The assignment set takes restore and apply callbacks only. The
        /// product set takes only a sync callback. Every other set also has a changed callback.
        /// </summary>
        private void InitializeFields()
        {
            // Assignement

            assignmentSet = new IPWFCI(Assignment_RESTORE, Assignment_APPLY);
            assignmentSet.Add(analogInputList);
            // Assignment_RESTORE reads both the input count and the current assignment, and these
            // are the two properties registered with the list here.
            assignmentSet.Add(alarm.Parent.Identity.AnalogInputsCountProperty);
            assignmentSet.Add(alarm.InputAssignmentProperty);
            Add(assignmentSet);

            // Trigger

            triggerSet = new IPWFCI(Trigger_RESTORE, Trigger_APPLY, Trigger_CHANGED);
            // checkBox3 is the rupture box: Trigger_RESTORE loads it from TriggerOnRupture and
            // Trigger_APPLY writes it back there.
            triggerSet.Add(triggerModeList);
            triggerSet.Add(checkBox3);
            triggerSet.Add(alarmOnSimulCheckBox);
            triggerSet.Add(alarm.TriggerModeProperty);
            triggerSet.Add(alarm.TriggerOnRuptureProperty);
            triggerSet.Add(alarm.TriggerOnSimulationProperty);
            triggerSet.Add(alarmOnGrossValueCheckBox);
            triggerSet.Add(alarm.TriggerOnGrossValueProperty);
            Add(triggerSet);

            // Thresholds
           
            IPWFCI thresholdsSet = new IPWFCI(Threshold_SYNC, Threshold_APPLY, Threshold_CHANGED);            
            // The lower control maps to threshold 1 and the higher control to threshold 2, both in
            // Threshold_SYNC and in Threshold_APPLY.
            thresholdsSet.Add(lowerThresholdUpDown);
            thresholdsSet.Add(higherThresholdUpDown);
            thresholdsSet.Add(alarm.AlarmThreshold1Property);
            thresholdsSet.Add(alarm.AlarmThreshold2Property);            
            Add(thresholdsSet);

            // Memorization

            IPWFCI memorizationSet = new IPWFCI(Memorization_SYNC, Memorization_APPLY, Memorization_CHANGED);
            // checkBox1 maps to AlarmMemorizing and checkBox2 to RelayMemorizing.
            // Memorization_CHANGED makes checkBox2 depend on checkBox1.
            memorizationSet.Add(checkBox1);            
            memorizationSet.Add(checkBox2);
            memorizationSet.Add(alarm.RelayMemorizingProperty);
            memorizationSet.Add(alarm.AlarmMemorizingProperty);            
            Add(memorizationSet);

            // On alarm

            IPWFCI onAlarmSet = new IPWFCI(OnAlarm_SYNC, OnAlarm_APPLY, OnAlarm_CHANGED);
            // Only radioButton1 and radioButton4 are registered. Each shares panel1 or panel2 with
            // its partner, so each pair switches as one.
            onAlarmSet.Add(radioButton1);            
            onAlarmSet.Add(radioButton4);
            onAlarmSet.Add(alarm.LedLogicProperty);
            onAlarmSet.Add(alarm.RelayLogicProperty);            
            Add(onAlarmSet);

            // Delay

            IPWFCI delaySet = new IPWFCI(Delays_SYNC, Delays_APPLY, Delays_CHANGED);
            // numericUpDown4 carries the on delay and numericUpDown5 the off delay. Both share the
            // relay's minimum and maximum delay.
            delaySet.Add(numericUpDown4);
            delaySet.Add(numericUpDown5);
            delaySet.Add(alarm.OnDelayProperty);
            delaySet.Add(alarm.OffDelayProperty);
            Add(delaySet);
 
            // Hysteresis
            
            hysteresisTypeSet = new IPWFCI(HType_SYNC, HType_APPLY, HType_CHANGED);            
            // Type and amplitude are registered as separate sets. Both of their changed callbacks
            // end in UpdateHysteresisBands, which reads both controls.
            hysteresisTypeSet.Add(hysteresisTypeComboBox);
            hysteresisTypeSet.Add(alarm.HysteresisTypeProperty);            
            Add(hysteresisTypeSet);

            IPWFCI hysteresisAmplitudeSet = new IPWFCI(HAmp_SYNC, HAmp_APPLY, HAmp_CHANGED);
            hysteresisAmplitudeSet.Add(hysteresisAmplitudeUpDown);
            hysteresisAmplitudeSet.Add(alarm.HysteresisAmplitudeProperty);            
            Add(hysteresisAmplitudeSet);

            // Product details get only a sync callback, so nothing in this set is ever applied to
            // the device.
            IPWFCI productSet = new IPWFCI(Product_Sync);
            productSet.Add(alarm.Parent.Identity.ProductModelProperty);
            productSet.Add(alarm.Parent.Identity.SerialNumberProperty);
            Add(productSet);
        }

        private void Product_Sync(object sender)
        {
            // Stays null when the device reports no firmware version, which clears fwLabel.
            // Example: "2.1" is shown as "f/w 2.1".
            string fwVersion = null;
            if (!string.IsNullOrEmpty(alarm.Parent.Identity.FirmwareVersion))
            {
                fwVersion = string.Format("f/w {0}", alarm.Parent.Identity.FirmwareVersion);
            }            
            // Sync may arrive off the UI thread. fwVersion is built before marshalling, while the
            // other labels read the device when the delegate runs.
            if (this.headerPanel.InvokeRequired)
            {
                // BeginInvoke queues the update and returns at once, so the labels change only
                // after this method has returned.
                this.headerPanel.BeginInvoke(new MethodInvoker(() =>
                { 
                    this.productLabel.Text = alarm.Parent.ShortProductDesignation;
                    this.productModelLabel.Text = alarm.Parent.Identity.ProductModel;
                    this.productSerialLabel.Text = alarm.Parent.Identity.SerialNumberProperty.Value;
                    this.fwLabel.Text = fwVersion;

                }));
            }
            else
            {
                this.productLabel.Text = alarm.Parent.ShortProductDesignation;
                this.productModelLabel.Text = alarm.Parent.Identity.ProductModel;
                this.productSerialLabel.Text = alarm.Parent.Identity.SerialNumberProperty.Value;
                this.fwLabel.Text = fwVersion;
            }            
        }

        private void HType_FILL()
        {
            // Clearing first means that repeated syncs do not add the same types to the list
            // again.
            this.hysteresisTypeComboBox.Items.Clear();
            
            foreach (ZENRETIX_AlarmRelay.HysteresisTypes type in alarm.AvailableHysteresisTypes)
            {
                this.hysteresisTypeComboBox.Items.Add(type);
            }            

            // The list is rebuilt from the types the alarm offers before the current type is
            // selected.
            this.hysteresisTypeComboBox.SelectedItem = alarm.HysteresisType;
        }
        /// <summary>
        /// Unlike HAmp_SYNC, this sync only rebuilds the list and does not call
        /// UpdateHysteresisBands itself.
        /// </summary>
        private void HType_SYNC(object source)
        {
            HType_FILL();
        }
        private void HType_APPLY(object source)
        {
            // Needs a selected item. A null selection cannot be cast to the enum.
            alarm.HysteresisType = (ZENRETIX_AlarmRelay.HysteresisTypes)hysteresisTypeComboBox.SelectedItem;
        }
        private void HType_CHANGED(object source)
        {
            UpdateHysteresisBands();
        }
        
        private void HAmp_SYNC(object source)
        {
            // The range is set before Value, so the device value is checked against the property's
            // range rather than the designer default of -1999..9999.
            if (alarm.HysteresisAmplitudeProperty.DecimalsSensitive)
            {
                // Decimal places come from the assigned input. After the assignment changes, the
                // next sync can show the amplitude with a different number of decimals.
                hysteresisAmplitudeUpDown.DecimalPlaces = alarm.AnalogInput.FormattedValueDivider;
            }
            else
            {
                hysteresisAmplitudeUpDown.DecimalPlaces = alarm.AnalogInput.DefaultDecimalPlaces;
            }

            hysteresisAmplitudeUpDown.Minimum = alarm.HysteresisAmplitudeProperty.Minimum;
            hysteresisAmplitudeUpDown.Maximum = alarm.HysteresisAmplitudeProperty.Maximum;

            hysteresisAmplitudeUpDown.Value = alarm.HysteresisAmplitudeProperty.Value;
            // The bands are updated here as well as in HAmp_CHANGED, so a sync alone leaves them
            // matching the relay's values.
            UpdateHysteresisBands();
        }
        private void HAmp_APPLY(object source)
        {
            alarm.HysteresisAmplitude = hysteresisAmplitudeUpDown.Value;
        }
        private void HAmp_CHANGED(object source)
        {
            UpdateHysteresisBands();
        }

        /// <summary>
        /// Reads the controls rather than the relay, so the bands show edits that have not been
        /// applied yet. Like HType_APPLY, it needs a selected hysteresis type.
        /// </summary>
        private void UpdateHysteresisBands()
        {
            decimal ha = hysteresisAmplitudeUpDown.Value;
            ZENRETIX_AlarmRelay.HysteresisTypes type =
                (ZENRETIX_AlarmRelay.HysteresisTypes)hysteresisTypeComboBox.SelectedItem;

            // LOW hysteresis is drawn on the other side of the threshold by negating the
            // amplitude. Example: amplitude 5 with LOW gives -5 on both bands. SetupAlarmBand
            // decides whether hysteresis2 is shown.
            if (type == ZENRETIX_AlarmRelay.HysteresisTypes.LOW)
            {
                ha = -ha;
            }

            // Both bands always get the same signed amplitude.
            hysteresis1.Amplitude = ha;
            hysteresis2.Amplitude = ha;
        }

        // Header

        protected override void OnSynchronizedChanged()
        {           
            // This is always marshalled with BeginInvoke, so it needs headerPanel's handle to
            // exist. Synchronized is read when the delegate runs, not when the change was raised.
            // Apply and restore are enabled only while changes are pending.
            this.headerPanel.BeginInvoke((MethodInvoker)delegate()
            {
                if (Synchronized)
                {
                    this.applyButton.Enabled = !Synchronized;
                    this.synchroButton.Enabled = !Synchronized;
                    this.headerPanel.BackColor = noModificationBackColor;
                }
                else
                {
                    this.applyButton.Enabled = !Synchronized;
                    this.synchroButton.Enabled = !Synchronized;
                    this.headerPanel.BackColor = pendingModificationBackColor;
                }
            });
       
            // The base handler does not wait for the queued delegate, so it can run before the
            // buttons and header are updated.
            base.OnSynchronizedChanged();
        }

        private void restoreButton_Click(object sender, EventArgs e)
        {
            this.Restore();
        }

        private void applyButton_Click(object sender, EventArgs e)
        {            
            // CommitTransaction and the cursor reset sit in finally, so they run even when Apply
            // throws part way through.
            try               
            {
                // StartTransaction is inside the try, so the finally block still calls
                // CommitTransaction even if StartTransaction itself throws.
                alarm.Parent.StartTransaction();
                Cursor.Current = Cursors.WaitCursor;
                this.Apply();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                alarm.Parent.CommitTransaction();
            }
        }

        // ASSIGN

        private void Assignment_RESTORE(object sender)
        {
            // The list is rebuilt from this count on every restore. Example: with 3 inputs it
            // holds three names, and the selector panel is shown.
            int ainps = alarm.Parent.AnalogInputsCount;

            analogInputList.Items.Clear();
            // Analog inputs are numbered from 1, so the combo index is the input number minus 1;
            // input 3 is index 2. With zero inputs the list stays empty.
            for (int i = 1; i <= ainps; i++)
            {
                // AnalogInputs is indexed from 1 here, which matches the loop's range of 1 to the
                // count.
                ZENRETIX_Input SL2input = alarm.Parent.AnalogInputs[i];
                analogInputList.Items.Add(SL2input.DisplayName);
            }

            bool more_than_one = (ainps > 1);
            // The input selector is shown only when there is more than one input to choose from.
            this.assignmentPanel.Visible = more_than_one;

            int inp = alarm.AssignedAnalogInput;
            // An assignment of 0, or one beyond the list, leaves no selection after Clear and
            // keeps checkBox3's visibility unchanged.
            if (inp > 0 && inp <= analogInputList.Items.Count)
            {
                analogInputList.SelectedIndex = inp - 1;

                checkBox3.Visible = alarm.AnalogInput.IsRuptureSupported;
            }
        }

        private void Assignment_APPLY(object sender)
        {
            // With nothing selected, SelectedIndex is -1, so 0 is written.
            alarm.AssignedAnalogInput = analogInputList.SelectedIndex + 1;
            // The rupture box follows the newly assigned input, which may not support rupture.
            checkBox3.Visible = alarm.AnalogInput.IsRuptureSupported;
        }


        /// <summary>
        /// Same pattern as HType_FILL: clear the list, add the modes the relay offers, then select
        /// the current mode. If the current mode is not offered, nothing is selected.
        /// </summary>
        private void Trigger_FILL()
        {
            triggerModeList.Items.Clear();
            foreach (ZENRETIX_AlarmRelay.Triggers trigger in alarm.AvailableTriggers)
            {
                triggerModeList.Items.Add(trigger);
            }
            triggerModeList.SelectedItem = alarm.TriggerMode;
        }

        /// <summary>
        /// The simulation and gross-value boxes are hidden when their property is unsupported, but
        /// their Checked state is still loaded, and Trigger_APPLY still writes it.
        /// </summary>
        private void Trigger_RESTORE(object sender)
        {
            Trigger_FILL();            

            checkBox3.Checked = alarm.TriggerOnRupture;

            alarmOnSimulCheckBox.Visible = alarm.TriggerOnSimulationProperty.IsSupported;
            alarmOnSimulCheckBox.Checked = alarm.TriggerOnSimu;

            alarmOnGrossValueCheckBox.Visible = alarm.TriggerOnGrossValueProperty.IsSupported;
            alarmOnGrossValueCheckBox.Checked = alarm.TriggerOnGrossValue;

            // Must come after Trigger_FILL, because SetupAlarmBand takes the mode from
            // triggerModeList's selection.
            SetupAlarmBand();
        }

        private void Trigger_APPLY(object sender)
        {
            // All control values are read before any property is written. A control refresh caused
            // by an earlier write therefore cannot change what is written afterwards.
            ZENRETIX_AlarmRelay.Triggers trigger = (ZENRETIX_AlarmRelay.Triggers)triggerModeList.SelectedItem;
            bool rupture = checkBox3.Checked;
            bool simulation = alarmOnSimulCheckBox.Checked;
            bool grossValue = alarmOnGrossValueCheckBox.Checked;

            alarm.TriggerMode = trigger;
            alarm.TriggerOnRupture = rupture;
            alarm.TriggerOnSimu = simulation;
            alarm.TriggerOnGrossValue = grossValue;
        }

        private void Trigger_CHANGED(object sender)
        {            
            // Changing the mode rearranges the sections, labels and bands at once, before anything
            // is applied to the relay.
            SetupAlarmBand();
        }

        /// <summary>
        /// Runs in every mode. In single-threshold modes the higher control is hidden, but its
        /// value is still passed to Threshold2.
        /// </summary>
        private void RefreshAlarmBand()
        {
            this.alarmBand.Threshold2.UpdateValue(this.higherThresholdUpDown.Value);
            this.alarmBand.Threshold1.UpdateValue(this.lowerThresholdUpDown.Value);
        }

        /// <summary>
        /// Shows only the controls and chart bands the selected mode needs. ABOVE_THRESHOLD and
        /// BELOW_THRESHOLD use one threshold, with only label3. The band modes use both thresholds,
        /// with label11 and label4. AUTOMATION hides every section after the alarm one and all
        /// chart bands, and leaves the fill method and labels as they were. Any other mode throws.
        /// </summary>
        private void SetupAlarmBand()
        {           
            ZENRETIX_AlarmRelay.Triggers mode = (ZENRETIX_AlarmRelay.Triggers)triggerModeList.SelectedItem;

            switch (mode)
            {
                case ZENRETIX_AlarmRelay.Triggers.ABOVE_THRESHOLD:
                    this.alarmBand.FillMethod = DrareNo.SETLINE2.Chart.ChartBand.FillMethods.ABOVE_SLIDER1;
                    this.setpointsSeparator.Visible = true;
                    this.memorizationSeparator.Visible = true;
                    this.onAlarmSeparator.Visible = true;
                    this.delaySeparator.Visible = true;
                    hysteresisSeparator.Visible = true;

                    this.higherThresholdUpDown.Visible = false;
                    this.label3.Visible = true;
                    this.label11.Visible = false;
                    this.label4.Visible = false;

                    this.alarmBand.Visible = true;
                    this.hysteresis1.Visible = true;
                    this.hysteresis2.Visible = false;
                    break;

                case ZENRETIX_AlarmRelay.Triggers.BELOW_THRESHOLD:
                    // Differs from ABOVE_THRESHOLD only in its fill method. Both modes show one
                    // threshold and only hysteresis1.
                    this.alarmBand.FillMethod = DrareNo.SETLINE2.Chart.ChartBand.FillMethods.BELOW_SLIDER1;
                    this.setpointsSeparator.Visible = true;
                    this.memorizationSeparator.Visible = true;
                    this.onAlarmSeparator.Visible = true;
                    this.delaySeparator.Visible = true;
                    hysteresisSeparator.Visible = true;

                    this.higherThresholdUpDown.Visible = false;
                    this.label3.Visible = true;
                    this.label11.Visible = false;
                    this.label4.Visible = false;

                    this.alarmBand.Visible = true;
                    this.hysteresis1.Visible = true;
                    this.hysteresis2.Visible = false;
                    break;

                // WITHIN_BAND and OUTSIDE_BAND differ only in their fill method. Both show the
                // higher threshold and both hysteresis bands.
                case ZENRETIX_AlarmRelay.Triggers.WITHIN_BAND:
                    this.alarmBand.FillMethod = DrareNo.SETLINE2.Chart.ChartBand.FillMethods.BETWEEN_SLIDERS;
                    this.setpointsSeparator.Visible = true;
                    this.memorizationSeparator.Visible = true;
                    this.onAlarmSeparator.Visible = true;
                    this.delaySeparator.Visible = true;
                    hysteresisSeparator.Visible = true;

                    this.higherThresholdUpDown.Visible = true;
                    this.label3.Visible = false;
                    this.label11.Visible = true;
                    this.label4.Visible = true;

                    this.alarmBand.Visible = true;
                    this.hysteresis1.Visible = true;
                    this.hysteresis2.Visible = true;
                    break;

                case ZENRETIX_AlarmRelay.Triggers.OUTSIDE_BAND:
                    this.alarmBand.FillMethod = DrareNo.SETLINE2.Chart.ChartBand.FillMethods.ABOVE_AND_BELOW_SLIDERS;
                    this.setpointsSeparator.Visible = true;
                    this.memorizationSeparator.Visible = true;
                    this.onAlarmSeparator.Visible = true;
                    this.delaySeparator.Visible = true;
                    hysteresisSeparator.Visible = true;

                    this.higherThresholdUpDown.Visible = true;
                    this.label3.Visible = false;
                    this.label11.Visible = true;
                    this.label4.Visible = true;
                    this.alarmBand.Visible = true;
                    this.hysteresis1.Visible = true;
                    this.hysteresis2.Visible = true;
                    break;

                case ZENRETIX_AlarmRelay.Triggers.AUTOMATION:
                    this.setpointsSeparator.Visible = false;
                    this.memorizationSeparator.Visible = false;
                    this.onAlarmSeparator.Visible = false;
                    this.delaySeparator.Visible = false;
                    hysteresisSeparator.Visible = false;
                    this.alarmBand.Visible = false;
                    this.hysteresis1.Visible = false;
                    this.hysteresis2.Visible = false;
                    break;

                default:
                    throw new System.Exception("unknown fill method");
            }

            // Runs after the mode switch so that the chart and the higher threshold's range follow
            // the new mode.
            this.RefreshAlarmBand();
            this.SetupThreshold2MinMax();
        }

        /// <summary>
        /// Threshold 1 gets its decimal places, range and value from its property. Threshold 2 gets
        /// its decimal places and value here, and SetupThreshold2MinMax sets its range at the end.
        /// </summary>
        private void Threshold_SYNC(object source)
        {            
            if (alarm.AlarmThreshold1Property.DecimalsSensitive)
            {
                lowerThresholdUpDown.DecimalPlaces = alarm.AnalogInput.FormattedValueDivider;
            }
            else
            {
                lowerThresholdUpDown.DecimalPlaces = alarm.AnalogInput.DefaultDecimalPlaces;
            }

            // As for the hysteresis amplitude, the range is set before the value.
            lowerThresholdUpDown.Minimum = alarm.AlarmThreshold1Property.Minimum;
            lowerThresholdUpDown.Maximum = alarm.AlarmThreshold1Property.Maximum;

            lowerThresholdUpDown.Value = alarm.AlarmThreshold1Property.Value;

            if (alarm.AlarmThreshold2Property.DecimalsSensitive)
            {
                higherThresholdUpDown.DecimalPlaces = alarm.AnalogInput.FormattedValueDivider;
            }
            else
            {
                higherThresholdUpDown.DecimalPlaces = alarm.AnalogInput.DefaultDecimalPlaces;
            }            
            higherThresholdUpDown.Value = alarm.AlarmThreshold2Property.Value;

            RefreshAlarmBand();
            // Sets the higher threshold's range, which depends on the trigger mode rather than on
            // the property alone.
            SetupThreshold2MinMax();
        }

        /// <summary>
        /// Reads the mode through Use2Thresholds, so it has the same need for a selected trigger
        /// mode.
        /// </summary>
        private void SetupThreshold2MinMax()
        {
            if (this.Use2Thresholds)
            {
                this.higherThresholdUpDown.Minimum = alarm.AlarmThreshold2Property.Minimum;
                this.higherThresholdUpDown.Maximum = alarm.AlarmThreshold2Property.Maximum;
            }
            else
            {
                // Single-threshold modes hide this control. The widest decimal range keeps
                // whatever value it holds accepted, because it is still written to Threshold2 on
                // apply.
                this.higherThresholdUpDown.Minimum = decimal.MinValue;
                this.higherThresholdUpDown.Maximum = decimal.MaxValue;
            }
        }

        private void Threshold_APPLY(object source)
        {
            alarm.Threshold1 = lowerThresholdUpDown.Value;
            alarm.Threshold2 = higherThresholdUpDown.Value;
        }

        private void Threshold_CHANGED(object source)
        {
            // In band modes this keeps lower <= higher by moving the other value instead of
            // rejecting the edit. Example: with lower 40 and higher 60, typing 70 into lower
            // raises higher to 70. Once the two are equal, neither branch changes anything
            // further.
            if (this.Use2Thresholds)
            {
                // source is compared by reference with each control. Any other source skips the
                // ordering rule and only refreshes the band.
                if (source == lowerThresholdUpDown)
                {
                    if (lowerThresholdUpDown.Value > higherThresholdUpDown.Value)
                    {
                        higherThresholdUpDown.Value = lowerThresholdUpDown.Value;
                    }
                }
                else
                    if (source == higherThresholdUpDown)
                    {
                        if (higherThresholdUpDown.Value < lowerThresholdUpDown.Value)
                        {
                            lowerThresholdUpDown.Value = higherThresholdUpDown.Value;
                        }
                    }
            }

            // The band follows every edit, including one that was just moved by the ordering rule
            // above.
            this.RefreshAlarmBand();
        }

        private bool Use2Thresholds
        {
            get
            {
                // Throws when triggerModeList has no selection, because the null item cannot be
                // unboxed to the enum.
                ZENRETIX_AlarmRelay.Triggers trigger = (ZENRETIX_AlarmRelay.Triggers)triggerModeList.SelectedItem;
                return (trigger == ZENRETIX_AlarmRelay.Triggers.WITHIN_BAND || trigger == ZENRETIX_AlarmRelay.Triggers.OUTSIDE_BAND);
            }
        }

        private void Memorization_SYNC(object source)
        {
            checkBox1.Checked = alarm.AlarmMemorizing;
            checkBox2.Checked = alarm.RelayMemorizing;

            Memorization_CHANGED(source);
        }

        private void Memorization_APPLY(object source)
        {
            alarm.AlarmMemorizing = checkBox1.Checked;
            alarm.RelayMemorizing = checkBox2.Checked;
        }

        private void Memorization_CHANGED(object source)
        {
            // Relay memorizing is allowed only with alarm memorizing. Clearing the alarm box also
            // clears and disables the relay box. SYNC calls this too, so a device reading relay on
            // with alarm off shows both off, and the next apply writes relay off.
            checkBox2.Enabled = checkBox1.Checked;
            if (!checkBox1.Checked)
            {
                checkBox2.Checked = false;
            }
        }

        private void OnAlarm_SYNC(object source)
        {
            // radioButton1 stands for LedLogic true and radioButton4 for RelayLogic true. Their
            // partners hold the false states, which is why APPLY reads only these two.
            if (alarm.LedLogic)
            {
                radioButton1.Checked = true;
            }
            else
            {
                radioButton2.Checked = true;
            }

            if (alarm.RelayLogic)
            {
                radioButton4.Checked = true;
            }
            else
            {
                radioButton3.Checked = true;
            }
        }

        private void OnAlarm_APPLY(object source)
        {
            // Only the first button of each pair is read. If neither button in panel1 is checked,
            // LedLogic is written as false.
            alarm.LedLogic = radioButton1.Checked;
            alarm.RelayLogic = radioButton4.Checked;
        }

        /// <summary>
        /// No other control or band reads the LED and relay logic choices, so there is nothing to
        /// update here.
        /// </summary>
        private void OnAlarm_CHANGED(object source)
        {
        }

        /// <summary>
        /// Both delay controls take the relay's current values and the same minimum and maximum
        /// delay.
        /// </summary>
        private void Delays_SYNC(object source)
        {
            numericUpDown4.Value = alarm.OnDelay;
            numericUpDown4.Minimum = alarm.MinimumDelay;
            numericUpDown4.Maximum = alarm.MaximumDelay;

            numericUpDown5.Value = alarm.OffDelay;
            numericUpDown5.Minimum = alarm.MinimumDelay;
            numericUpDown5.Maximum = alarm.MaximumDelay;
        }

        private void Delays_APPLY(object source)
        {
            alarm.OnDelay = numericUpDown4.Value;
            alarm.OffDelay = numericUpDown5.Value;
        }

        /// <summary>
        /// Nothing else in the pane depends on the delays, so this callback does nothing.
        /// </summary>
        private void Delays_CHANGED(object source)
        {
        }

        // Public Members ------------------------------------------------------------------------------------------

        public Color HeaderBackColor
        {
            // Takes effect on the next OnSynchronizedChanged; the header is not recoloured here.
            get { return this.pendingModificationBackColor; }
            set 
            { 
                this.pendingModificationBackColor = value; 
            }
        }       

        private void button2_Click(object sender, EventArgs e)
        {
            // Sets the thresholds to the input's effective limits shifted by its offset, then
            // clamped to the lowest and highest limits. Example: limits 0..100, offset 10 and
            // extremes -50..105 give a low of 10 and a high of 105.
            decimal offset = alarm.AnalogInput.Offset;
            
            decimal biasedLow = alarm.AnalogInput.EffectiveLowerLimit + offset;
            decimal biasedHigh = alarm.AnalogInput.EffectiveHigherLimit + offset;

            // Math.Max against the lowest limit and Math.Min against the highest limit keep the
            // shifted limits inside the input's extremes. Example: offset -20, limits 0..100 and
            // extremes -10..200 give a low of -10 and a high of 80.
            decimal realLow = Math.Max(alarm.AnalogInput.EffectiveLowestLimit, biasedLow);
            decimal realHigh = Math.Min(alarm.AnalogInput.EffectiveHighestLimit, biasedHigh);

            // Only the controls change here. The relay keeps its thresholds until the pane is
            // applied.
            this.lowerThresholdUpDown.Value = realLow;
            this.higherThresholdUpDown.Value = realHigh;
        }

        /// <summary>
        /// This handler is wired to both CheckedChanged and VisibleChanged. When SetupAlarmBand
        /// hides a separator, its panel hides too, and showing the separator again reopens the
        /// panel only if it was left checked. The other separator handlers follow the same rule.
        /// </summary>
        private void alarmSeparator_CheckedChanged(object sender, EventArgs e)
        {
            alarmPanel.Visible = alarmSeparator.Visible && alarmSeparator.Checked;
        }

        private void setpointsSeparator_CheckedChanged(object sender, EventArgs e)
        {
            // Works the same way as the alarm separator handler: the panel shows only while its
            // separator is both visible and checked.
            this.setpointsPanel.Visible = this.setpointsSeparator.Visible && this.setpointsSeparator.Checked;
        }

        private void memorizationSeparator_CheckedChanged(object sender, EventArgs e)
        {
            this.memorizationPanel.Visible = this.memorizationSeparator.Visible && this.memorizationSeparator.Checked;
        }

        private void onAlarmSeparator_CheckedChanged(object sender, EventArgs e)
        {
            this.onAlarmPanel.Visible = this.onAlarmSeparator.Visible && this.onAlarmSeparator.Checked;
        }

        private void delaySeparator_CheckedChanged(object sender, EventArgs e)
        {
            this.delayPanel.Visible = this.delaySeparator.Visible && this.delaySeparator.Checked;
        }

        private void hysteresisSeparator_CheckedChanged(object sender, EventArgs e)
        {
            this.hysteresisPanel.Visible = this.hysteresisSeparator.Visible && this.hysteresisSeparator.Checked;
        }
        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Both tool tips are created with this container, so disposing it here releases them along
        /// with the pane.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the container is disposed in this method. The child controls are disposed by
            // base.Dispose as members of Controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TriggerControlPane));
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.hysteresisAmplitudeUpDown = new DrareNo.TolerantUpDown();
            this.hysteresisAmplitudeLabel = new System.Windows.Forms.Label();
            this.hysteresisTypeComboBox = new System.Windows.Forms.ComboBox();
            this.hysteresisTypeLabel = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.numericUpDown5 = new DrareNo.TolerantUpDown();
            this.numericUpDown4 = new DrareNo.TolerantUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.radioButton3 = new System.Windows.Forms.RadioButton();
            this.radioButton4 = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.label11 = new System.Windows.Forms.Label();
            this.button2 = new System.Windows.Forms.Button();
            this.higherThresholdUpDown = new DrareNo.TolerantUpDown();
            this.lowerThresholdUpDown = new DrareNo.TolerantUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.assignmentPanel = new System.Windows.Forms.Panel();
            this.labelApplyedImmediatly = new System.Windows.Forms.Label();
            this.functionListAsterisk = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.analogInputList = new System.Windows.Forms.ComboBox();
            this.checkBox3 = new System.Windows.Forms.CheckBox();
            this.triggerModeList = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.fwLabel = new System.Windows.Forms.Label();
            this.productLabel = new System.Windows.Forms.Label();
            this.productSerialLabel = new System.Windows.Forms.Label();
            this.headerPanel = new System.Windows.Forms.Panel();
            this.applyButton = new System.Windows.Forms.Button();
            this.synchroButton = new System.Windows.Forms.Button();
            this.productModelLabel = new System.Windows.Forms.Label();
            this.mainFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.alarmSeparator = new DrareNo.Separator();
            this.alarmPanel = new System.Windows.Forms.Panel();
            this.alarmOnGrossValueCheckBox = new System.Windows.Forms.CheckBox();
            this.alarmOnSimulCheckBox = new System.Windows.Forms.CheckBox();
            this.setpointsSeparator = new DrareNo.Separator();
            this.setpointsPanel = new System.Windows.Forms.Panel();
            this.memorizationSeparator = new DrareNo.Separator();
            this.memorizationPanel = new System.Windows.Forms.Panel();
            this.onAlarmSeparator = new DrareNo.Separator();
            this.onAlarmPanel = new System.Windows.Forms.Panel();
            this.delaySeparator = new DrareNo.Separator();
            this.delayPanel = new System.Windows.Forms.Panel();
            this.hysteresisSeparator = new DrareNo.Separator();
            this.hysteresisPanel = new System.Windows.Forms.Panel();
            this.supportInfoToolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.hysteresisAmplitudeUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown4)).BeginInit();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.higherThresholdUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lowerThresholdUpDown)).BeginInit();
            this.assignmentPanel.SuspendLayout();
            this.panel3.SuspendLayout();
            this.headerPanel.SuspendLayout();
            this.mainFlowLayoutPanel.SuspendLayout();
            this.alarmPanel.SuspendLayout();
            this.setpointsPanel.SuspendLayout();
            this.memorizationPanel.SuspendLayout();
            this.onAlarmPanel.SuspendLayout();
            this.delayPanel.SuspendLayout();
            this.hysteresisPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // hysteresisAmplitudeUpDown
            // 
            this.hysteresisAmplitudeUpDown.BackColor = System.Drawing.Color.White;
            this.hysteresisAmplitudeUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            resources.ApplyResources(this.hysteresisAmplitudeUpDown, "hysteresisAmplitudeUpDown");
            this.hysteresisAmplitudeUpDown.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.hysteresisAmplitudeUpDown.Minimum = new decimal(new int[] {
            1999,
            0,
            0,
            -2147483648});
            this.hysteresisAmplitudeUpDown.Name = "hysteresisAmplitudeUpDown";
            this.hysteresisAmplitudeUpDown.ToolTipManager = this.toolTip1;
            this.hysteresisAmplitudeUpDown.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // hysteresisAmplitudeLabel
            // 
            resources.ApplyResources(this.hysteresisAmplitudeLabel, "hysteresisAmplitudeLabel");
            this.hysteresisAmplitudeLabel.Name = "hysteresisAmplitudeLabel";
            // 
            // hysteresisTypeComboBox
            // 
            this.hysteresisTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.hysteresisTypeComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.hysteresisTypeComboBox, "hysteresisTypeComboBox");
            this.hysteresisTypeComboBox.Name = "hysteresisTypeComboBox";
            // 
            // hysteresisTypeLabel
            // 
            resources.ApplyResources(this.hysteresisTypeLabel, "hysteresisTypeLabel");
            this.hysteresisTypeLabel.Name = "hysteresisTypeLabel";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // numericUpDown5
            // 
            this.numericUpDown5.BackColor = System.Drawing.Color.White;
            this.numericUpDown5.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            resources.ApplyResources(this.numericUpDown5, "numericUpDown5");
            this.numericUpDown5.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.numericUpDown5.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.numericUpDown5.Name = "numericUpDown5";
            this.numericUpDown5.ToolTipManager = this.toolTip1;
            this.numericUpDown5.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // numericUpDown4
            // 
            this.numericUpDown4.BackColor = System.Drawing.Color.White;
            this.numericUpDown4.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            resources.ApplyResources(this.numericUpDown4, "numericUpDown4");
            this.numericUpDown4.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.numericUpDown4.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.numericUpDown4.Name = "numericUpDown4";
            this.numericUpDown4.ToolTipManager = this.toolTip1;
            this.numericUpDown4.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.radioButton3);
            this.panel2.Controls.Add(this.radioButton4);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // radioButton3
            // 
            resources.ApplyResources(this.radioButton3, "radioButton3");
            this.radioButton3.Name = "radioButton3";
            this.radioButton3.TabStop = true;
            this.radioButton3.UseVisualStyleBackColor = true;
            // 
            // radioButton4
            // 
            resources.ApplyResources(this.radioButton4, "radioButton4");
            this.radioButton4.Name = "radioButton4";
            this.radioButton4.TabStop = true;
            this.radioButton4.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.radioButton2);
            this.panel1.Controls.Add(this.radioButton1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // radioButton2
            // 
            resources.ApplyResources(this.radioButton2, "radioButton2");
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.TabStop = true;
            this.radioButton2.UseVisualStyleBackColor = true;
            // 
            // radioButton1
            // 
            resources.ApplyResources(this.radioButton1, "radioButton1");
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.TabStop = true;
            this.radioButton1.UseVisualStyleBackColor = true;
            // 
            // checkBox2
            // 
            resources.ApplyResources(this.checkBox2, "checkBox2");
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.UseVisualStyleBackColor = true;
            // 
            // checkBox1
            // 
            resources.ApplyResources(this.checkBox1, "checkBox1");
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // higherThresholdUpDown
            // 
            this.higherThresholdUpDown.BackColor = System.Drawing.Color.White;
            this.higherThresholdUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            resources.ApplyResources(this.higherThresholdUpDown, "higherThresholdUpDown");
            this.higherThresholdUpDown.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.higherThresholdUpDown.Minimum = new decimal(new int[] {
            1999,
            0,
            0,
            -2147483648});
            this.higherThresholdUpDown.Name = "higherThresholdUpDown";
            this.higherThresholdUpDown.ToolTipManager = this.toolTip1;
            this.higherThresholdUpDown.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // lowerThresholdUpDown
            // 
            this.lowerThresholdUpDown.BackColor = System.Drawing.Color.White;
            this.lowerThresholdUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            resources.ApplyResources(this.lowerThresholdUpDown, "lowerThresholdUpDown");
            this.lowerThresholdUpDown.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.lowerThresholdUpDown.Minimum = new decimal(new int[] {
            1999,
            0,
            0,
            -2147483648});
            this.lowerThresholdUpDown.Name = "lowerThresholdUpDown";
            this.lowerThresholdUpDown.ToolTipManager = this.toolTip1;
            this.lowerThresholdUpDown.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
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
            // assignmentPanel
            // 
            resources.ApplyResources(this.assignmentPanel, "assignmentPanel");
            this.assignmentPanel.Controls.Add(this.labelApplyedImmediatly);
            this.assignmentPanel.Controls.Add(this.functionListAsterisk);
            this.assignmentPanel.Controls.Add(this.label1);
            this.assignmentPanel.Controls.Add(this.analogInputList);
            this.assignmentPanel.Name = "assignmentPanel";
            // 
            // labelApplyedImmediatly
            // 
            resources.ApplyResources(this.labelApplyedImmediatly, "labelApplyedImmediatly");
            this.labelApplyedImmediatly.ForeColor = System.Drawing.Color.Red;
            this.labelApplyedImmediatly.Name = "labelApplyedImmediatly";
            // 
            // functionListAsterisk
            // 
            resources.ApplyResources(this.functionListAsterisk, "functionListAsterisk");
            this.functionListAsterisk.ForeColor = System.Drawing.Color.Red;
            this.functionListAsterisk.Name = "functionListAsterisk";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // analogInputList
            // 
            this.analogInputList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.analogInputList.FormattingEnabled = true;
            resources.ApplyResources(this.analogInputList, "analogInputList");
            this.analogInputList.Name = "analogInputList";
            // 
            // checkBox3
            // 
            resources.ApplyResources(this.checkBox3, "checkBox3");
            this.checkBox3.Name = "checkBox3";
            this.checkBox3.UseVisualStyleBackColor = true;
            // 
            // triggerModeList
            // 
            this.triggerModeList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.triggerModeList.FormattingEnabled = true;
            resources.ApplyResources(this.triggerModeList, "triggerModeList");
            this.triggerModeList.Name = "triggerModeList";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.fwLabel);
            this.panel3.Controls.Add(this.productLabel);
            this.panel3.Controls.Add(this.productSerialLabel);
            this.panel3.Controls.Add(this.headerPanel);
            this.panel3.Controls.Add(this.productModelLabel);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // fwLabel
            // 
            resources.ApplyResources(this.fwLabel, "fwLabel");
            this.fwLabel.ForeColor = System.Drawing.Color.DodgerBlue;
            this.fwLabel.Name = "fwLabel";
            // 
            // productLabel
            // 
            resources.ApplyResources(this.productLabel, "productLabel");
            this.productLabel.ForeColor = System.Drawing.Color.DodgerBlue;
            this.productLabel.Name = "productLabel";
            // 
            // productSerialLabel
            // 
            resources.ApplyResources(this.productSerialLabel, "productSerialLabel");
            this.productSerialLabel.ForeColor = System.Drawing.Color.DodgerBlue;
            this.productSerialLabel.Name = "productSerialLabel";
            // 
            // headerPanel
            // 
            this.headerPanel.Controls.Add(this.applyButton);
            this.headerPanel.Controls.Add(this.synchroButton);
            resources.ApplyResources(this.headerPanel, "headerPanel");
            this.headerPanel.Name = "headerPanel";
            // 
            // applyButton
            // 
            resources.ApplyResources(this.applyButton, "applyButton");
            this.applyButton.Name = "applyButton";
            this.applyButton.UseVisualStyleBackColor = true;
            this.applyButton.Click += new System.EventHandler(this.applyButton_Click);
            // 
            // synchroButton
            // 
            resources.ApplyResources(this.synchroButton, "synchroButton");
            this.synchroButton.Name = "synchroButton";
            this.synchroButton.UseVisualStyleBackColor = true;
            this.synchroButton.Click += new System.EventHandler(this.restoreButton_Click);
            // 
            // productModelLabel
            // 
            resources.ApplyResources(this.productModelLabel, "productModelLabel");
            this.productModelLabel.ForeColor = System.Drawing.Color.DodgerBlue;
            this.productModelLabel.Name = "productModelLabel";
            // 
            // mainFlowLayoutPanel
            // 
            resources.ApplyResources(this.mainFlowLayoutPanel, "mainFlowLayoutPanel");
            this.mainFlowLayoutPanel.Controls.Add(this.alarmSeparator);
            this.mainFlowLayoutPanel.Controls.Add(this.alarmPanel);
            this.mainFlowLayoutPanel.Controls.Add(this.setpointsSeparator);
            this.mainFlowLayoutPanel.Controls.Add(this.setpointsPanel);
            this.mainFlowLayoutPanel.Controls.Add(this.memorizationSeparator);
            this.mainFlowLayoutPanel.Controls.Add(this.memorizationPanel);
            this.mainFlowLayoutPanel.Controls.Add(this.onAlarmSeparator);
            this.mainFlowLayoutPanel.Controls.Add(this.onAlarmPanel);
            this.mainFlowLayoutPanel.Controls.Add(this.delaySeparator);
            this.mainFlowLayoutPanel.Controls.Add(this.delayPanel);
            this.mainFlowLayoutPanel.Controls.Add(this.hysteresisSeparator);
            this.mainFlowLayoutPanel.Controls.Add(this.hysteresisPanel);
            this.mainFlowLayoutPanel.Name = "mainFlowLayoutPanel";
            // 
            // alarmSeparator
            // 
            resources.ApplyResources(this.alarmSeparator, "alarmSeparator");
            this.alarmSeparator.Checked = true;
            this.alarmSeparator.CheckState = System.Windows.Forms.CheckState.Checked;
            this.alarmSeparator.FlatAppearance.BorderSize = 0;
            this.alarmSeparator.Name = "alarmSeparator";
            this.alarmSeparator.UseVisualStyleBackColor = true;
            this.alarmSeparator.CheckedChanged += new System.EventHandler(this.alarmSeparator_CheckedChanged);
            this.alarmSeparator.VisibleChanged += new System.EventHandler(this.alarmSeparator_CheckedChanged);
            // 
            // alarmPanel
            // 
            resources.ApplyResources(this.alarmPanel, "alarmPanel");
            this.alarmPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.alarmPanel.Controls.Add(this.alarmOnGrossValueCheckBox);
            this.alarmPanel.Controls.Add(this.alarmOnSimulCheckBox);
            this.alarmPanel.Controls.Add(this.assignmentPanel);
            this.alarmPanel.Controls.Add(this.checkBox3);
            this.alarmPanel.Controls.Add(this.label7);
            this.alarmPanel.Controls.Add(this.triggerModeList);
            this.alarmPanel.Name = "alarmPanel";
            // 
            // alarmOnGrossValueCheckBox
            // 
            resources.ApplyResources(this.alarmOnGrossValueCheckBox, "alarmOnGrossValueCheckBox");
            this.alarmOnGrossValueCheckBox.Name = "alarmOnGrossValueCheckBox";
            this.alarmOnGrossValueCheckBox.UseVisualStyleBackColor = true;
            // 
            // alarmOnSimulCheckBox
            // 
            resources.ApplyResources(this.alarmOnSimulCheckBox, "alarmOnSimulCheckBox");
            this.alarmOnSimulCheckBox.Name = "alarmOnSimulCheckBox";
            this.alarmOnSimulCheckBox.UseVisualStyleBackColor = true;
            // 
            // setpointsSeparator
            // 
            resources.ApplyResources(this.setpointsSeparator, "setpointsSeparator");
            this.setpointsSeparator.Checked = true;
            this.setpointsSeparator.CheckState = System.Windows.Forms.CheckState.Checked;
            this.setpointsSeparator.FlatAppearance.BorderSize = 0;
            this.setpointsSeparator.Name = "setpointsSeparator";
            this.setpointsSeparator.UseVisualStyleBackColor = true;
            this.setpointsSeparator.CheckedChanged += new System.EventHandler(this.setpointsSeparator_CheckedChanged);
            this.setpointsSeparator.VisibleChanged += new System.EventHandler(this.setpointsSeparator_CheckedChanged);
            // 
            // setpointsPanel
            // 
            this.setpointsPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.setpointsPanel.Controls.Add(this.label11);
            this.setpointsPanel.Controls.Add(this.label3);
            this.setpointsPanel.Controls.Add(this.button2);
            this.setpointsPanel.Controls.Add(this.label4);
            this.setpointsPanel.Controls.Add(this.higherThresholdUpDown);
            this.setpointsPanel.Controls.Add(this.lowerThresholdUpDown);
            resources.ApplyResources(this.setpointsPanel, "setpointsPanel");
            this.setpointsPanel.Name = "setpointsPanel";
            // 
            // memorizationSeparator
            // 
            resources.ApplyResources(this.memorizationSeparator, "memorizationSeparator");
            this.memorizationSeparator.Checked = true;
            this.memorizationSeparator.CheckState = System.Windows.Forms.CheckState.Checked;
            this.memorizationSeparator.FlatAppearance.BorderSize = 0;
            this.memorizationSeparator.Name = "memorizationSeparator";
            this.memorizationSeparator.UseVisualStyleBackColor = true;
            this.memorizationSeparator.CheckedChanged += new System.EventHandler(this.memorizationSeparator_CheckedChanged);
            this.memorizationSeparator.VisibleChanged += new System.EventHandler(this.memorizationSeparator_CheckedChanged);
            // 
            // memorizationPanel
            // 
            this.memorizationPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.memorizationPanel.Controls.Add(this.checkBox2);
            this.memorizationPanel.Controls.Add(this.checkBox1);
            resources.ApplyResources(this.memorizationPanel, "memorizationPanel");
            this.memorizationPanel.Name = "memorizationPanel";
            // 
            // onAlarmSeparator
            // 
            resources.ApplyResources(this.onAlarmSeparator, "onAlarmSeparator");
            this.onAlarmSeparator.Checked = true;
            this.onAlarmSeparator.CheckState = System.Windows.Forms.CheckState.Checked;
            this.onAlarmSeparator.FlatAppearance.BorderSize = 0;
            this.onAlarmSeparator.Name = "onAlarmSeparator";
            this.onAlarmSeparator.UseVisualStyleBackColor = true;
            this.onAlarmSeparator.CheckedChanged += new System.EventHandler(this.onAlarmSeparator_CheckedChanged);
            this.onAlarmSeparator.VisibleChanged += new System.EventHandler(this.onAlarmSeparator_CheckedChanged);
            // 
            // onAlarmPanel
            // 
            this.onAlarmPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.onAlarmPanel.Controls.Add(this.label10);
            this.onAlarmPanel.Controls.Add(this.label9);
            this.onAlarmPanel.Controls.Add(this.panel1);
            this.onAlarmPanel.Controls.Add(this.panel2);
            resources.ApplyResources(this.onAlarmPanel, "onAlarmPanel");
            this.onAlarmPanel.Name = "onAlarmPanel";
            // 
            // delaySeparator
            // 
            resources.ApplyResources(this.delaySeparator, "delaySeparator");
            this.delaySeparator.Checked = true;
            this.delaySeparator.CheckState = System.Windows.Forms.CheckState.Checked;
            this.delaySeparator.FlatAppearance.BorderSize = 0;
            this.delaySeparator.Name = "delaySeparator";
            this.delaySeparator.UseVisualStyleBackColor = true;
            this.delaySeparator.CheckedChanged += new System.EventHandler(this.delaySeparator_CheckedChanged);
            this.delaySeparator.VisibleChanged += new System.EventHandler(this.delaySeparator_CheckedChanged);
            // 
            // delayPanel
            // 
            this.delayPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.delayPanel.Controls.Add(this.label8);
            this.delayPanel.Controls.Add(this.label6);
            this.delayPanel.Controls.Add(this.numericUpDown4);
            this.delayPanel.Controls.Add(this.label5);
            this.delayPanel.Controls.Add(this.numericUpDown5);
            this.delayPanel.Controls.Add(this.label2);
            resources.ApplyResources(this.delayPanel, "delayPanel");
            this.delayPanel.Name = "delayPanel";
            // 
            // hysteresisSeparator
            // 
            resources.ApplyResources(this.hysteresisSeparator, "hysteresisSeparator");
            this.hysteresisSeparator.Checked = true;
            this.hysteresisSeparator.CheckState = System.Windows.Forms.CheckState.Checked;
            this.hysteresisSeparator.FlatAppearance.BorderSize = 0;
            this.hysteresisSeparator.Name = "hysteresisSeparator";
            this.hysteresisSeparator.UseVisualStyleBackColor = true;
            this.hysteresisSeparator.CheckedChanged += new System.EventHandler(this.hysteresisSeparator_CheckedChanged);
            this.hysteresisSeparator.VisibleChanged += new System.EventHandler(this.hysteresisSeparator_CheckedChanged);
            // 
            // hysteresisPanel
            // 
            this.hysteresisPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.hysteresisPanel.Controls.Add(this.hysteresisAmplitudeUpDown);
            this.hysteresisPanel.Controls.Add(this.hysteresisTypeLabel);
            this.hysteresisPanel.Controls.Add(this.hysteresisAmplitudeLabel);
            this.hysteresisPanel.Controls.Add(this.hysteresisTypeComboBox);
            resources.ApplyResources(this.hysteresisPanel, "hysteresisPanel");
            this.hysteresisPanel.Name = "hysteresisPanel";
            // 
            // supportInfoToolTip
            // 
            this.supportInfoToolTip.AutoPopDelay = 5000;
            this.supportInfoToolTip.InitialDelay = 100;
            this.supportInfoToolTip.IsBalloon = true;
            this.supportInfoToolTip.ReshowDelay = 100;
            // 
            // TriggerControlPane
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;            
            this.Controls.Add(this.mainFlowLayoutPanel);
            this.Controls.Add(this.panel3);
            this.Name = "TriggerControlPane";
            ((System.ComponentModel.ISupportInitialize)(this.hysteresisAmplitudeUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown4)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.higherThresholdUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lowerThresholdUpDown)).EndInit();
            this.assignmentPanel.ResumeLayout(false);
            this.assignmentPanel.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.headerPanel.ResumeLayout(false);
            this.mainFlowLayoutPanel.ResumeLayout(false);
            this.mainFlowLayoutPanel.PerformLayout();
            this.alarmPanel.ResumeLayout(false);
            this.alarmPanel.PerformLayout();
            this.setpointsPanel.ResumeLayout(false);
            this.setpointsPanel.PerformLayout();
            this.memorizationPanel.ResumeLayout(false);
            this.memorizationPanel.PerformLayout();
            this.onAlarmPanel.ResumeLayout(false);
            this.onAlarmPanel.PerformLayout();
            this.delayPanel.ResumeLayout(false);
            this.delayPanel.PerformLayout();
            this.hysteresisPanel.ResumeLayout(false);
            this.hysteresisPanel.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
