/*
 * Edits the settings of one analog input of a device and keeps a segment chart, an offset slider
 * and a cut-off band in step with them, while a header shows the product identity and the
 * pending-changes state. The constructor stores the input and the three chart objects, builds the
 * layout, adds an Acquire button to the grid's tool strip, then RegisterEvents groups every
 * setting into an IPWFCI set made of restore, apply and optional changed callbacks plus the device
 * properties and controls it involves, and registers each set with the base pane. Restore
 * callbacks copy device values into the controls, apply callbacks write control values back to the
 * input, and changed callbacks recompute cut-off limits and redraw the chart from the current
 * control values. Applying runs between StartTransaction and CommitTransaction on the parent
 * device, and header, type, caliber and product updates are queued to the UI thread with
 * BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using DrareNo.SETLINE2.Chart;
using TRANSLATIONS;

namespace DrareNo.SETLINE2.Devices
{
    /// <summary>
    /// Control panel of analog input
    /// </summary>
    public partial class TrendControlPane : ZENRETIX_ChartOptionPane
    {
        #region Field
        /// <summary>
        /// Input to configure
        /// </summary>
        private readonly ZENRETIX_Input analogInput;
        /// <summary>
        /// Chart data
        /// </summary>
        private ZENRETIX_AnalogInputChartData chart;
        /// <summary>
        /// Offset
        /// </summary>
        private InputOffsetSlider offsetData;
        /// <summary>
        /// Cut off band
        /// </summary> 
        private CutOffBand cutOffBand;
        /// <summary>
        /// Acquire button and its separator
        /// </summary>
        private ToolStripButton acquireButton;
        /// <summary>
        /// Shown and hidden together with acquireButton through acquireButton_VisibleChanged, so
        /// the tool strip never keeps a lone separator at its end.
        /// </summary>
        private ToolStripSeparator acquireButtonSeparator;
        #endregion Field

        #region Interactive Controls
        /// <summary>
        /// Interactive controls responsible of related mnemonic
        /// </summary>
        IPWFCI functionSet;
        /// <summary>
        /// These sets are kept as fields, unlike the other sets built in RegisterEvents, because
        /// TrendControlPane_Disposed disposes them and the apply methods call functionSet.Restore
        /// or precisionSet.Restore to roll back after a failed write.
        /// </summary>
        IPWFCI precisionSet;
        /// <summary>
        /// Needs to be reachable outside RegisterEvents because chartDataGridView1_BeforeImport
        /// clears its Synchronized flag.
        /// </summary>
        IPWFCI_Ex segSet;
        /// <summary>
        /// Disposed in TrendControlPane_Disposed together with the other set fields.
        /// </summary>
        IPWFCI simuSet;
        #endregion Interactive Controls

        /// <summary>
        /// Header colors
        /// </summary>
        private System.Drawing.Color noModificationBackColor;
        /// <summary>
        /// Starts equal to noModificationBackColor, so the header colour only changes when
        /// unsynchronized if HeaderBackColor has been set to something else.
        /// </summary>
        private System.Drawing.Color pendingModificationBackColor;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ai"></param>
        public TrendControlPane(ZENRETIX_Input ai, ZENRETIX_AnalogInputChartData chart, InputOffsetSlider ios, CutOffBand cob)
        {
            // The injected objects are stored first; RegisterEvents, RefreshChartsData and the
            // Load handler all rely on them.
            this.analogInput = ai;
            this.chart = chart;
            this.offsetData = ios;
            this.cutOffBand = cob;

            // InitializeComponent gives the grid a placeholder ChartData; InitSegments replaces it
            // with the injected chart a few lines later.
            this.InitializeComponent();

            // The separator is added before the button so it sits between the grid's own tool
            // strip items and Acquire.
            this.acquireButtonSeparator = new ToolStripSeparator();
            this.chartDataGridView1.ToolStrip.Items.Add(this.acquireButtonSeparator);
            this.acquireButton = new ToolStripButton(Trad.GetString("APP_ACQUIRE"));
            // Both handlers are removed again in TrendControlPane_Disposed.
            this.acquireButton.Click += new EventHandler(this.acquireButton_Click);
            this.acquireButton.VisibleChanged += new EventHandler(this.acquireButton_VisibleChanged);
            this.chartDataGridView1.ToolStrip.Items.Add(this.acquireButton);
            // An import fills the grid outside normal cell editing, so the handler marks the
            // segment set as no longer synchronized with the device.
            this.chartDataGridView1.BeforeImport += new EventHandler(chartDataGridView1_BeforeImport);

            // The device holds a reference to this pane through this subscription until
            // TrendControlPane_Disposed removes it.
            this.analogInput.Parent.OnlineProperty.PropertyUpdated += OnlineProperty_PropertyUpdated;
            
            // Read after InitializeComponent, so it captures the header colour as set by the
            // designer resources.
            this.noModificationBackColor = this.headerPanel.BackColor;
            this.pendingModificationBackColor = noModificationBackColor;

            // The grid is bound to the injected chart before the sets are built, because
            // RegisterEvents adds the grid to segSet and finishes with a chart refresh.
            InitSegments();
            RegisterEvents();
            // Cleanup runs on Disposed rather than in the designer's Dispose override.
            this.Disposed += new EventHandler(TrendControlPane_Disposed);
        }

        private void chartDataGridView1_BeforeImport(object sender, EventArgs e)
        {
            // Flags only the segment set; the other sets keep their own state.
            segSet.Synchronized = false;
        }

        private void OnlineProperty_PropertyUpdated(object sender, EventArgs e)
        {
            // Acquiring reads live values, so the button is offered only while the parent device
            // is online; TrendControlPane_Load sets the same state once at start.
            this.acquireButton.Visible = this.analogInput.Parent.Online;
        }

        private void acquireButton_VisibleChanged(object sender, EventArgs e)
        {
            // Keeps the separator's visibility equal to the button's, whichever way it changes.
            this.acquireButtonSeparator.Visible = this.acquireButton.Visible;
        }

        void TrendControlPane_Disposed(object sender, EventArgs e)
        {
            // Releases the sets held in fields, then detaches every handler the constructor
            // attached to objects that outlive this pane and disposes the tool strip items it
            // created.
            this.simuSet.Dispose();
            this.segSet.Dispose();
            this.functionSet.Dispose();
            this.precisionSet.Dispose();
            this.analogInput.Parent.OnlineProperty.PropertyUpdated -= OnlineProperty_PropertyUpdated;
            this.acquireButton.Click -= new EventHandler(this.acquireButton_Click);
            this.acquireButton.VisibleChanged -= new EventHandler(this.acquireButton_VisibleChanged);
            this.acquireButton.Dispose();
            this.acquireButtonSeparator.Dispose();
            this.chartDataGridView1.BeforeImport -= new EventHandler(chartDataGridView1_BeforeImport);
        }

        protected override void OnSynchronizedChanged()
        {
            // The update is queued with BeginInvoke even when already on the UI thread, so the
            // header changes after this method and base.OnSynchronizedChanged have returned; when
            // synchronized, Apply and Synchro are disabled and the header goes back to its
            // designer colour, otherwise both buttons are enabled and pendingModificationBackColor
            // is used.
            this.headerPanel.BeginInvoke((MethodInvoker)delegate()
            {
                this.applyButton.Enabled = !this.Synchronized;
                this.synchroButton.Enabled = !this.Synchronized;
                if (this.Synchronized)
                {
                    this.headerPanel.BackColor = this.noModificationBackColor;
                }
                else
                {
                    this.headerPanel.BackColor = this.pendingModificationBackColor;
                }
            });

            // Runs immediately, before the queued header update executes.
            base.OnSynchronizedChanged();
        }

        private void synchroButton_Click(object sender, EventArgs e)
        {
            // Reloads every registered set from the device, discarding edits not yet applied.
            this.Restore();
        }

        private void applyButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The transaction is opened before any apply callback writes, and
                // CommitTransaction sits in the finally block so it runs and the cursor is reset
                // even when Apply throws.
                this.analogInput.Parent.StartTransaction();
                Cursor.Current = Cursors.WaitCursor;
                this.Apply();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                this.analogInput.Parent.CommitTransaction();
            }
        }

        /// <summary>
        /// Fix the controls with the Analog Input
        /// Add event to the controls
        /// </summary>
        private void RegisterEvents()
        {
            // Function and precision have no changed callback; their apply methods instead call
            // Restore on the whole pane when the written value differs from the previous one.
            functionSet = new IPWFCI(Func_RESTORE, Func_APPLY);
            precisionSet = new IPWFCI(Precision_RESTORE, Precision_APPLY);
            // Each set receives its restore, apply and changed callbacks here; the properties and
            // controls are attached further down.
            IPWFCI offsetSet = new IPWFCI(Offset_RESTORE, Offset_APPLY, Offset_CHANGED);
            IPWFCI unitSet = new IPWFCI(Unit_RESTORE, Unit_APPLY, Unit_CHANGED);
            IPWFCI boundsSet = new IPWFCI(Bounds_RESTORE, Bounds_APPLY, Bounds_CHANGED);
            IPWFCI resoSet = new IPWFCI(Reso_RESTORE, Reso_APPLY, Reso_CHANGED);
            this.segSet = new IPWFCI_Ex(Segm_RESTORE, Segm_APPLY, Segm_CHANGED);
            IPWFCI cutOffSet = new IPWFCI(CutOff_RESTORE, CutOff_APPLY, CutOff_CHANGED);
            // Type, caliber and product sets take a single callback that only refreshes read-only
            // display.
            IPWFCI typeSet = new IPWFCI(Type_Sync);
            simuSet = new IPWFCI(Simu_RESTORE, Simu_APPLY, Simu_CHANGED);

            #region ScalableAnalogInput
            // Properties that only scalable inputs expose are attached first; for other inputs
            // these sets carry only the common properties added below.
            if (analogInput is ZENRETIX_ScalableInput)
            {
                functionSet.Add(((ZENRETIX_ScalableInput)analogInput).FormattedValueFunctionProperty);
                precisionSet.Add(((ZENRETIX_ScalableInput)analogInput).FormattedValueDecimalsProperty);
                // The decimals property is added to the offset, bounds and cut-off sets because
                // their restore methods read FormattedValueDivider to set the decimal places of
                // their boxes.
                offsetSet.Add(((ZENRETIX_ScalableInput)analogInput).FormattedValueDecimalsProperty);
                unitSet.Add(((ZENRETIX_ScalableInput)analogInput).DisplayUnitProperty);
                unitSet.Add(((ZENRETIX_ScalableInput)analogInput).FormattedValueCustomUnitProperty);
                // The bounds and segment sets also carry the function property, since a function
                // change alters the limits and the chart.
                boundsSet.Add(((ZENRETIX_ScalableInput)analogInput).FormattedValueFunctionProperty);
                boundsSet.Add(((ZENRETIX_ScalableInput)analogInput).FormattedValueDecimalsProperty);
                resoSet.Add(((ZENRETIX_ScalableInput)analogInput).FormattedValueResolutionProperty);
                segSet.Add(((ZENRETIX_ScalableInput)analogInput).SegmentsProperty);
                segSet.Add(((ZENRETIX_ScalableInput)analogInput).FormattedValueFunctionProperty);
                cutOffSet.Add(((ZENRETIX_ScalableInput)analogInput).FormattedValueDecimalsProperty);
                typeSet.Add(((ZENRETIX_ScalableInput)analogInput).MeasuredValueTypeProperty);
            }
            #endregion

            #region AnalogInput
            // Simulation is tied to the common SimulationEnabledProperty and to the check box
            // before the set is registered.
            simuSet.Add(analogInput.SimulationEnabledProperty);
            simuSet.Add(this.simulationCheckBox);
            this.Add(simuSet);
            functionSet.Add(this.functionList);
            this.Add(functionSet);
            precisionSet.Add(this.precisionList);
            this.Add(precisionSet);

            // Controls and properties are attached before each set is passed to this.Add.
            offsetSet.Add(offsetUpDown);
            offsetSet.Add(analogInput.FormattedValueOffsetProperty);
            this.Add(offsetSet);
            unitSet.Add(unitComboBox);
            this.Add(unitSet);
            boundsSet.Add(lowerBoundUpDown);
            boundsSet.Add(higherBoundUpDown);
            boundsSet.Add(analogInput.FormattedValueLowerLimitProperty);
            boundsSet.Add(analogInput.FormattedValueHigherLimitProperty);
            this.Add(boundsSet);
            // Only radioButton2 is attached; Reso_APPLY stores its Checked state as the resolution
            // flag.
            resoSet.Add(radioButton2);
            this.Add(resoSet);
            cutOffSet.Add(cutOffEnabledRadioButton);
            cutOffSet.Add(cutOffValueUpDown);
            // The cut-off set covers both cut-off properties and the lower limit, because the
            // cut-off band's lower bound follows the lower-limit box in RefreshChartsData.
            cutOffSet.Add(analogInput.CutOffEnabledProperty);
            cutOffSet.Add(analogInput.CutOffValueProperty);
            cutOffSet.Add(analogInput.FormattedValueLowerLimitProperty);
            // Filter is set up here with the numeric box and the track bar, which Filter_CHANGED
            // keeps mirrored.
            IPWFCI filterSet = new IPWFCI(Filter_RESTORE, Filter_APPLY, Filter_CHANGED);
            filterSet.Add(numericUpDown4);
            filterSet.Add(trackBar1);
            filterSet.Add(analogInput.FormattedValueFilterProperty);
            this.Add(filterSet);
            segSet.Add(chartDataGridView1);
            this.Add(segSet);
            this.Add(cutOffSet);
            this.Add(typeSet);
            #endregion

            #region AnalogInput
            IPWFCI caliberSet = new IPWFCI(Caliber_Sync);
            // Which caliber properties exist depends on the concrete input class; for any other
            // class caliberSet has no properties but is still registered.
            if (analogInput is ZENRETIX_UniversalInput)
            {
                caliberSet.Add(((ZENRETIX_UniversalInput)analogInput).CurrentCaliberProperty);
                caliberSet.Add(((ZENRETIX_UniversalInput)analogInput).VoltageCaliberProperty);
                caliberSet.Add(((ZENRETIX_UniversalInput)analogInput).PotentiometerCaliberProperty);
                caliberSet.Add(((ZENRETIX_UniversalInput)analogInput).RtdSensorProperty);
                caliberSet.Add(((ZENRETIX_UniversalInput)analogInput).ThermocoupleProperty);
                caliberSet.Add(((ZENRETIX_UniversalInput)analogInput).ResistanceCaliberProperty);
            }
            else if (analogInput is ZENRETIX_FrequencyInput)
            {
                caliberSet.Add(((ZENRETIX_FrequencyInput)analogInput).FrequencyRangeProperty);
            }
            else if (analogInput is ZENRETIX_AlternatingInput)
            {
                caliberSet.Add(((ZENRETIX_AlternatingInput)analogInput).InputCaliberProperty);
            }
            this.Add(caliberSet);

            // Product model and serial number come from the parent device's identity, not from the
            // input.
            IPWFCI productSet = new IPWFCI(Product_Sync);
            productSet.Add(analogInput.Parent.Identity.ProductModelProperty);
            productSet.Add(analogInput.Parent.Identity.SerialNumberProperty);
            this.Add(productSet);
            #endregion

            // Pushes the control values as they stand after registration into the chart, the
            // offset slider and the cut-off band.
            this.RefreshChartsData();
        }

        /// <summary>
        /// Simulation set
        /// </summary>
        /// <param name="arg"></param>
        private void Simu_RESTORE(object arg)
        {
            // The check box label depends on whether the device treats simulation as pilotage.
            if (analogInput.Parent.SimulationIsPilotage)
            {
                this.simulationCheckBox.Text = Trad.GetString("ZENRETIX_PILOTAGE");
            }
            else
            {
                this.simulationCheckBox.Text = Trad.GetString("ZENRETIX_SIMULATION");
            }

            // The box is hidden when simulation is unsupported, but its Checked state is still
            // loaded from the property value.
            this.simulationCheckBox.Visible = analogInput.SimulationEnabledProperty.IsSupported;
            this.simulationCheckBox.Checked = analogInput.SimulationEnabledProperty.Value;
        }

        /// <summary>
        ///  Simulation
        /// </summary>
        /// <param name="arg"></param>
        private void Simu_APPLY(object arg)
        {
            // Writes the check box state straight to the input; only the check box is read.
            analogInput.SimulationEnabled = this.simulationCheckBox.Checked;
        }

        /// <summary>
        ///  Simulation
        /// </summary>
        /// <param name="arg"></param>
        private void Simu_CHANGED(object arg)
        {
        }

        /// <summary>
        /// Both radio buttons share this handler, and a toggle raises CheckedChanged on the button
        /// being unchecked and on the one being checked; each branch tests that its sender is now
        /// checked, so only the newly checked button acts, showing the value box for Enabled and
        /// hiding it for Disabled.
        /// </summary>
        private void cutOffEnabledRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (sender == this.cutOffEnabledRadioButton && this.cutOffEnabledRadioButton.Checked)
            {
                this.cutOffValueUpDown.Visible = true;
                this.cutOffValueLabel.Enabled = true;
            }
            else if (sender == this.cutOffDisabledRadioButton && this.cutOffDisabledRadioButton.Checked)
            {
                this.cutOffValueUpDown.Visible = false;
                this.cutOffValueLabel.Enabled = false;
            }
        }

        /// <summary>
        /// CutOff set
        /// </summary>
        /// <param name="sender"></param>
        void CutOff_RESTORE(Object sender)
        {
            #region ScalableAnalogInput
            // Hiding the separator also hides cutOffPanel through cutOffSeparator_Changed.
            this.cutOffSeparator.Visible = analogInput.CutOffSupported;
            // The Enabled and Disabled choice is locked when the enable property is read-only,
            // though the value box is still loaded.
            this.cutOffEnabledPanel.Enabled = !analogInput.CutOffEnabledProperty.IsReadOnly;
            // Cut-off shows as disabled whenever it is unsupported, even if the device reports it
            // enabled; setting Checked raises the shared handler that shows or hides the value
            // box.
            if (analogInput.CutOffEnabled && analogInput.CutOffSupported)
            {
                this.cutOffEnabledRadioButton.Checked = true;
            }
            else
            {
                this.cutOffDisabledRadioButton.Checked = true;
            }
            
            // Decimals-sensitive values use the display precision chosen in the precision list,
            // others the input's default number of decimals.
            if (analogInput.CutOffValueProperty.DecimalsSensitive)
            {
                this.cutOffValueUpDown.DecimalPlaces = analogInput.FormattedValueDivider;
            }
            else
            {
                this.cutOffValueUpDown.DecimalPlaces = analogInput.DefaultDecimalPlaces;
            }
            // Loaded before CutOff_CHANGED recomputes the limits, so the value meets whatever
            // range the previous AdjustCutOffLimits call left, which is unlimited when cut-off was
            // off.
            this.cutOffValueUpDown.Value = analogInput.CutOff;
            #endregion
            // Recomputes the allowed cut-off range from the bound boxes and redraws the chart with
            // the restored state.
            this.CutOff_CHANGED(sender);
        }
        
        /// <summary>
        /// Apply cut off
        /// </summary>
        /// <param name="sender"></param>
        void CutOff_APPLY(Object sender)
        {
            // Both values are read before either is written, so the writes use one consistent
            // snapshot of the controls.
            bool enabled = cutOffEnabledRadioButton.Checked;
            decimal value = this.cutOffValueUpDown.Value;
            analogInput.CutOffEnabled = enabled;
            analogInput.CutOff = value;
        }

        /// <summary>
        /// Cut off changed
        /// </summary>
        /// <param name="sender"></param>
        void CutOff_CHANGED(Object sender)
        {
            // Cut-off limits depend on the bound boxes, so they are recomputed from them before
            // the chart is redrawn.
            AdjustCutOffLimits(this.lowerBoundUpDown.Value, this.higherBoundUpDown.Value);
            this.RefreshChartsData();
        }


        /// <summary>
        /// Narrows the cut-off box to the overlap of the display bounds, the data-sheet range of
        /// the cut-off property and the hardware's effective range. Example: low 20, high 4 gives
        /// 4..20; with a data-sheet range 0..100 it stays 4..20; with effective limits 5..50 it
        /// becomes 5..20. With cut-off disabled the box accepts any decimal.
        /// </summary>
        private void AdjustCutOffLimits(decimal low, decimal high)
        {
            // Min and Max make the result independent of whether the bounds were entered in
            // reverse order.
            decimal min = Math.Min(low, high);
            decimal max = Math.Max(low, high);
            // Min and max are compared with data sheet limits
            min = Math.Max(min, analogInput.CutOffValueProperty.Minimum);
            max = Math.Min(max, analogInput.CutOffValueProperty.Maximum);
            // Min and max are compared with Hardware limits
            min = Math.Max(min, analogInput.EffectiveLowestLimit);
            max = Math.Min(max, analogInput.EffectiveHighestLimit);

            // The narrow range is applied only while cut-off is enabled, since the value box is
            // hidden otherwise.
            if (this.cutOffEnabledRadioButton.Checked)
            {
                cutOffValueUpDown.Minimum = min; // Min could be higher than cutOffValueUpDown.Value
                cutOffValueUpDown.Maximum = max; // Max could be lower than cutOffValueUpDown.Value
            }
            else
            {	// Unlimited, it will be refreshed later
                cutOffValueUpDown.Minimum = decimal.MinValue; 
                cutOffValueUpDown.Maximum = decimal.MaxValue;
            }
            
        }

        #region Graph points
        /// <summary>
        /// Control of the x axis
        /// </summary>
        public string XTitle
        {
            get
            {
                // Passes straight through to the grid; the title is also used in the cell
                // validation messages.
                return this.chartDataGridView1.XTitle;
            }
            set
            {
                this.chartDataGridView1.XTitle = value;
            }
        }

        /// <summary>
        /// Control of the y axis
        /// </summary>
        public string YTitle
        {
            get
            {
                // Passes straight through to the grid; the title is also used in the cell
                // validation messages.
                return this.chartDataGridView1.YTitle;
            }
            set
            {
                this.chartDataGridView1.YTitle = value;
            }
        }

        /// <summary>
        /// The chart has been restored
        /// </summary>
        /// <param name="sender"></param>
        void Segm_RESTORE(Object sender)
        {
            // The chart is rebuilt from the device first, then copied into the grid, so the grid
            // shows the restored points.
            chart.UpdateWholeChart();
            this.chartDataGridView1.FromChartToGrid();
            // Hiding the separator hides the grid too through SegmentsSeparator_Changed when the
            // chart cannot be edited.
            this.SegmentsSeparator.Visible = chart.Editable;
        }

        /// <summary>
        /// The chart has been applyed
        /// </summary>
        /// <param name="sender"></param>
        void Segm_APPLY(Object sender)
        {
            // Only scalable inputs own a segments property; for other inputs nothing is written.
            if (analogInput is ZENRETIX_ScalableInput)
            {
                // The grid rows are copied in display order into two parallel arrays, so index i
                // in x and y is the same point; an empty grid writes two empty arrays.
                int count = chartDataGridView1.PointsCount;
                decimal[] x = new decimal[count];
                decimal[] y = new decimal[count];
                for (int i = 0; i < count; i++)
                {
                    x[i] = chartDataGridView1.GetX(i);
                    y[i] = chartDataGridView1.GetY(i);
                }
                ((ZENRETIX_ScalableInput)analogInput).SegmentsProperty.WriteOrUpdate(x, y);
            }
        }

        /// <summary>
        /// The chart has changed
        /// </summary>
        /// <param name="sender"></param>
        void Segm_CHANGED(Object sender)
        {
        }

        private void InitSegments()
        {
            // Replaces the placeholder chart created by InitializeComponent with the chart passed
            // to the constructor.
            this.chartDataGridView1.Chart = chart;
            this.chartDataGridView1.ValidateCellContent
              += new DataGridViewCellEventHandler(chartDataGridView1_ValidateCellContent);
        }

        /// <summary>
        /// Marks cells whose value is out of range: it clears the old cell error, skips the empty
        /// new row and the column under edit, parses the text, then compares it with a
        /// column-specific range. Column 0 uses the caliber range, column 1 the caliber table range
        /// or, when there is no table, the input's limits. Any exception, including a parse
        /// failure, leaves the cell without error text.
        /// </summary>
        private void chartDataGridView1_ValidateCellContent(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                DataGridView dgv = (DataGridView)sender;

                // Cleared first so a corrected value loses its previous message.
                dgv[e.ColumnIndex, e.RowIndex].ErrorText = null;

                string formattedValue = dgv[e.ColumnIndex, e.RowIndex].FormattedValue as string;

                if (e.RowIndex == dgv.NewRowIndex && string.IsNullOrEmpty(formattedValue))
                {
                    return; // Ignore new empty row
                }

                // The cell under edit holds text that is not final yet, so it is checked later.
                if (e.ColumnIndex == chartDataGridView1.SelectedColumnIndex)
                {	// The column currently being edited, validation is not yet possible
                    return;
                }

                // Parse string to decimal
                decimal value = ChartDataGridView.Parse(formattedValue);

                // Check the range:
                decimal min = decimal.Zero, max = decimal.Zero;
                // LowerCaliber may be greater than HigherCaliber, so Min and Max order them.
                // Example: calibers 20 and 4 give an accepted range of 4..20.
                if (e.ColumnIndex == 0)
                {	// Input values (numbers that can be "entered", according to the cut-off)
                    // When rows are sorted by Y, a row with no Y yet gets a row-level message; the
                    // X range check still runs.
                    if (chart.SortColumn == ChartData.SortingColumn.Y)
                    {
                        string yValue = dgv[1, e.RowIndex].FormattedValue as string;
                        if (string.IsNullOrEmpty(yValue))
                        {
                            string error = m_traduction.inputs(TRANSLATIONS.Trad.input.PLEASE_EDIT_X_VALUE_FIRST);
                            string message = string.Format(error, YTitle);
                            dgv.Rows[e.RowIndex].ErrorText = message;
                        }
                    }
                    min = Math.Min(analogInput.LowerCaliber, analogInput.HigherCaliber);
                    max = Math.Max(analogInput.LowerCaliber, analogInput.HigherCaliber);
                }
                else if (e.ColumnIndex == 1)
                { // Ouput values (numbers that can be "seen" after the cut-off)
                    // The mirror case: rows sorted by X need their X before Y, and the message
                    // names the X title.
                    if (chart.SortColumn == ChartData.SortingColumn.X)
                    {
                        string xValue = dgv[0, e.RowIndex].FormattedValue as string;
                        if (string.IsNullOrEmpty(xValue))
                        {
                            string error = m_traduction.inputs(TRANSLATIONS.Trad.input.PLEASE_EDIT_X_VALUE_FIRST);
                            string message = string.Format(error, XTitle);
                            dgv.Rows[e.RowIndex].ErrorText = message;
                        }
                    }
                    // A caliber with a conversion table bounds Y by the table's Y input range;
                    // without one the input's lowest and highest limits apply.
                    var caliber = analogInput.Caliber;
                    var table = caliber.Table;
                    if (table == null)
                    {
                        min = analogInput.LowestLimit;
                        max = analogInput.HighestLimit;
                    }
                    else
                    {
                        min = table.YMinInput;
                        max = table.YMaxInput;
                    }
                }

                // Example: range 4..20 and value 25 gives a cell error formatted with 4 and 20; a
                // value of 4 or 20 passes.
                if (value < min || value > max)
                {
                    string error = m_traduction.inputs(TRANSLATIONS.Trad.input.PLEASE_TYPE_BETWEEN_X_AND_Y);
                    string message = string.Format(error, min, max);
                    dgv[e.ColumnIndex, e.RowIndex].ErrorText = message;
                }
            }
            catch
            {
                // No need to manage exception, because this code is only to highlight the cell in red
            }
        }
        #endregion

        /// <summary>
        /// Acquire button click
        /// This button is only here for the segments
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void acquireButton_Click(object sender, EventArgs e)
        {
            // The acquisition runs through a wait dialog owned by the pane's form; the dialog's
            // Execute drives the callback.
            PleaseWaitDialog wait = new PleaseWaitDialog(
                AcquireMeasuredValue, Trad.GetString("APP_PLEASE_WAIT"), this.FindForm());
            wait.Execute();
        }

        /// <summary>
        /// Acquire the measured value
        /// </summary>
        /// <param name="args">not used</param>
        private void AcquireMeasuredValue(object args)
        {
            // All device variables are read first so MeasuredValueProperty holds a fresh reading.
            analogInput.Parent.Mapping.ReadAllVariables();
            decimal value = analogInput.MeasuredValueProperty.Value;

            decimal min = decimal.Zero, max = decimal.Zero;
            min = Math.Min(analogInput.LowerCaliber, analogInput.HigherCaliber);
            max = Math.Max(analogInput.LowerCaliber, analogInput.HigherCaliber);
            decimal margin = Math.Abs((max - min) * 10 / 100);

            // The reading is compared as float with the device's indication values, in the order
            // rupture, overflow, underflow, and each check applies only when the input supports
            // that indication; a match shows an error and adds no point.
            if (analogInput.IsRuptureSupported && (float)value == analogInput.RuptureIndication)
            {
                string message = string.Format("{0}\r\n-{1}", Trad.GetString("IXL_CANNOT_ACQUIRE_INPUT_BECAUSE"), "Rupture");
                MessageBox.Show(message, Trad.GetString("APP_ACQUIRE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (analogInput.IsOverflowSupported && (float)value == analogInput.OverflowIndication)
            {
                // No rapointing
                string message = string.Format("{0}\r\n-{1}", Trad.GetString("IXL_CANNOT_ACQUIRE_INPUT_BECAUSE"), "Overflow");
                MessageBox.Show(message, Trad.GetString("APP_ACQUIRE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (analogInput.IsUnderflowSupported && (float)value == analogInput.UnderflowIndication)
            {
                // No rapointing
                string message = string.Format("{0}\r\n-{1}", Trad.GetString("IXL_CANNOT_ACQUIRE_INPUT_BECAUSE"), "Underflow");
                MessageBox.Show(message, Trad.GetString("APP_ACQUIRE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                // Only a normal reading reaches the grid, as a new row built from the measured
                // value.
                chartDataGridView1.AddRow(value);
            }
        }


        /// <summary>
        /// Filter the combobox
        /// </summary>
        void Func_FILL()
        {
            // The list is rebuilt from the input's available functions, leaving out NoF; only
            // scalable inputs get a selection, so for others nothing is selected.
            this.functionList.Items.Clear();
            foreach (ZENRETIX_Input.Functions elem in analogInput.AvailableFunctions)
            {
                if (elem != ZENRETIX_Input.Functions.NoF)
                    this.functionList.Items.Add(elem);
            }

            if (analogInput is ZENRETIX_ScalableInput)
                this.functionList.SelectedItem = ((ZENRETIX_ScalableInput)analogInput).Function;
        }

        /// <summary>
        /// Function set
        /// </summary>
        /// <param name="source"></param>
        void Func_RESTORE(object source)
        {
            // Refilling the list first reselects the input's current function.
            Func_FILL();

            if (analogInput is ZENRETIX_ScalableInput)
            {
                // The panel follows support, while the list, its label and asterisk are greyed
                // together when the function is read-only.
                this.panelFunctions.Visible = ((ZENRETIX_ScalableInput)analogInput).FormattedValueFunctionProperty.IsSupported;
                this.functionList.Enabled = !((ZENRETIX_ScalableInput)analogInput).FormattedValueFunctionProperty.IsReadOnly;
                this.functionListLabel.Enabled = this.functionList.Enabled;
                this.functionListAsterisk.Enabled = this.functionList.Enabled;
            }
            // The chart is redrawn and the display section re-evaluated after the function
            // controls are loaded.
            this.RefreshChartsData();
            CheckDisplaySectionVisible();
        }

        /// <summary>
        /// Apply function
        /// </summary>
        /// <param name="source"></param>
        void Func_APPLY(object source)
        {

            // A disabled list means the function is read-only, so nothing is written.
            if (this.functionList.Enabled)
            {
                try
                {
                    var old = analogInput.Function;
                    // Unboxing a null SelectedItem to the enum throws, and that lands in the catch
                    // below like any failed write.
                    analogInput.Function = (ZENRETIX_Input.Functions)this.functionList.SelectedItem;
                    // A new function changes limits, segments and other dependent values, so the
                    // whole pane reloads from the device.
                    if (analogInput.Function != old)
                    {
                        this.Restore();
                    }
                    // After a successful write, any support note for the chosen function is shown
                    // as a balloon over the list for AutoPopDelay milliseconds.
                    string balloonText = analogInput.GetSupportInformation(null, analogInput.Function);
                    if (!string.IsNullOrEmpty(balloonText))
                    {
                        this.supportInfoToolTip.Show(balloonText, this.functionList, this.supportInfoToolTip.AutoPopDelay);
                    }
                }
                catch (Exception e)
                {
                    // The error is reported and the function set alone is reloaded from the
                    // device, putting the list back to the stored function.
                    MessageBox.Show(e.Message, e.GetType().Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.functionSet.Restore();
                }
            }

        }

        void Precision_RESTORE(object sender)
        {
            // Builds one pattern per possible number of decimals, so list index equals decimal
            // count. Example with FormattedValueMaxDivider 3: "0000", "000.0", "00.00", "0.000"; a
            // divider of 2 selects "00.00".
            if (analogInput is ZENRETIX_ScalableInput)
            {
                ZENRETIX_ScalableInput sai = (ZENRETIX_ScalableInput)analogInput;
                this.precisionList.Items.Clear();
                int max = sai.FormattedValueMaxDivider;
                for (int i = 0; i <= max; i++)
                {
                    string temp = CreatePrecisionString(max - i, i);
                    this.precisionList.Items.Add(temp);
                }
                this.precisionList.SelectedIndex = sai.FormattedValueDivider;
                bool visible = true;
                // Read-only or unsupported precision hides the list, the red asterisk and the note
                // that changes apply immediately, and greys the label.
                if (sai.FormattedValueDecimalsProperty.IsReadOnly || !sai.FormattedValueDecimalsProperty.IsSupported)
                    visible = false;

                this.precisionList.Visible = visible;
                this.labelApplyedImmediatly.Visible = visible;
                this.precisionAsterisk.Visible = visible;
                this.pointPositionLabel.Enabled = visible;
            }
            // Runs for every input type; non-scalable inputs leave the list untouched.
            CheckDisplaySectionVisible();
        }

        void Precision_APPLY(object sender)
        {
            // The selected index is written as the divider; on change the whole pane reloads
            // because offset, bounds and cut-off boxes take their decimal places from it.
            if (this.precisionList.Enabled)
            {
                try
                {
                    int old = analogInput.FormattedValueDivider;
                    analogInput.FormattedValueDivider = this.precisionList.SelectedIndex;
                    if (analogInput.FormattedValueDivider != old)
                    {
                        this.Restore();
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, e.GetType().Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Only the precision set is reloaded, restoring the list to the stored
                    // divider.
                    this.precisionSet.Restore();
                }
            }
        }

        //create a precision string
        //p1 is the amount of zeroes in the integer part
        //p2 is the amount of zeroes in the decimal part
        //ex: 000.
        public static string CreatePrecisionString(int p1, int p2)
        {
            // Writes p1 + 1 zeros, then, if p2 is positive, a point and p2 zeros. Example: (2, 1)
            // gives "000.0" and (3, 0) gives "0000".
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i <= p1; i++)
            {
                sb.Append("0");
            }
            if (p2 > 0)
            {
                sb.Append(".");
                for (int i = 0; i < p2; i++)
                {
                    sb.Append("0");
                }
            }
            return sb.ToString();
        }

        void Offset_RESTORE(object sender)
        {
            #region ScalableAnalogInput
            // Hiding panelOffset leaves the value box loaded and still used by the chart
            // refreshes.
            this.panelOffset.Visible = analogInput.FormattedValueOffsetProperty.IsSupported;
            if (analogInput.FormattedValueOffsetProperty.DecimalsSensitive)
            {
                this.offsetUpDown.DecimalPlaces = analogInput.FormattedValueDivider;
            }
            else
            {
                this.offsetUpDown.DecimalPlaces = analogInput.DefaultDecimalPlaces;
            }
            // Range is set before Value so the value is checked against the property's own range.
            this.offsetUpDown.Minimum = analogInput.FormattedValueOffsetProperty.Minimum;
            this.offsetUpDown.Maximum = analogInput.FormattedValueOffsetProperty.Maximum;

            this.offsetUpDown.Value = analogInput.Offset;
            #endregion

            // Recomputes cut-off limits and moves the chart offset and slider to the restored
            // value.
            this.Offset_CHANGED(sender);
            CheckDisplaySectionVisible();
        }

        void Offset_APPLY(object sender)
        {
            analogInput.Offset = offsetUpDown.Value;
        }

        void Offset_CHANGED(object sender)
        {
            // Unlike bound or cut-off changes, an offset change updates only the chart offset and
            // the offset slider, not the whole chart.
            AdjustCutOffLimits(this.lowerBoundUpDown.Value, this.higherBoundUpDown.Value);
            this.chart.Offset = this.offsetUpDown.Value;
            this.chart.OnChartDataChanged();
            this.offsetData.UpdateOffset(this.offsetUpDown.Value);
        }

        void Unit_RESTORE(object sender)
        {
            // The combo is rebuilt each restore. A scalable input without display-unit support
            // hides the panel and skips Unit_CHANGED; otherwise the combo lists the available
            // units and selects the current one, a custom unit, or the first entry.
            this.unitComboBox.Items.Clear();
            if (analogInput is ZENRETIX_ScalableInput &&
                !((ZENRETIX_ScalableInput)analogInput).DisplayUnitProperty.IsSupported)
            {
                this.panelUnit.Visible = false;
            }
            else
            {
                this.label1.Visible = true;
                ZENRETIX_Input.Units[] availableDisplayUnits = analogInput.AvailableDisplayUnits;
                if (availableDisplayUnits != null && availableDisplayUnits.Length > 0)
                {
                    foreach (ZENRETIX_Input.Units elem in analogInput.AvailableDisplayUnits)
                    {
                        this.unitComboBox.Items.Add(elem);
                    }
                    // With custom units supported the box is editable: with no custom unit it
                    // selects the display unit, or the first entry when that unit is not listed;
                    // otherwise the custom text is shown.
                    if (analogInput is ZENRETIX_ScalableInput && ((ZENRETIX_ScalableInput)analogInput).FormattedValueCustomUnitProperty.IsSupported)
                    {
                        this.unitComboBox.Enabled = true;
                        if (((ZENRETIX_ScalableInput)analogInput).FormattedValueCustomUnit == null)
                        {
                            if (this.unitComboBox.Items.Contains(((ZENRETIX_ScalableInput)analogInput).DisplayUnit))
                            {
                                this.unitComboBox.SelectedItem = ((ZENRETIX_ScalableInput)analogInput).DisplayUnit;
                            }
                            else
                            {
                                this.unitComboBox.SelectedIndex = 0;
                            }
                        }
                        else
                        {
                            this.unitComboBox.Text = ((ZENRETIX_ScalableInput)analogInput).FormattedValueCustomUnit;
                        }
                    }
                    else
                    {
                        // Without custom units the box is disabled and shows the display unit when
                        // listed, else the first entry.
                        this.unitComboBox.Enabled = false;
                        if (analogInput is ZENRETIX_ScalableInput && this.unitComboBox.Items.Contains(((ZENRETIX_ScalableInput)analogInput).DisplayUnit))
                        {
                            this.unitComboBox.SelectedItem = ((ZENRETIX_ScalableInput)analogInput).DisplayUnit;
                        }
                        else
                        {
                            this.unitComboBox.SelectedIndex = 0;
                        }
                    }
                    this.panelUnit.Visible = true;
                }
                else
                {
                    // With no unit list the panel is hidden, and the text is left empty for
                    // process inputs or set to the measured unit otherwise.
                    if (analogInput.ProcessInput)
                    {
                        this.unitComboBox.Text = "";
                    }
                    else
                    {
                        this.unitComboBox.Text = analogInput.MeasuredUnit;
                    }
                    this.panelUnit.Visible = false;
                }

                this.Unit_CHANGED(sender);
            }
            CheckDisplaySectionVisible();
        }

        void Unit_APPLY(object sender)
        {
            // Visible is false whenever panelUnit or another ancestor is hidden, so a hidden unit
            // panel writes nothing.
            if (analogInput is ZENRETIX_ScalableInput &&
                this.unitComboBox.Visible)
            {
                // Typed text becomes the custom unit when the device supports it; otherwise the
                // selected enum unit is written and the custom unit cleared, so the display unit
                // takes effect.
                if (this.unitComboBox.IsCustomValue
                    && ((ZENRETIX_ScalableInput)analogInput).FormattedValueCustomUnitProperty.IsSupported)
                {
                    string newUnitCustom = this.unitComboBox.Text;
                    ((ZENRETIX_ScalableInput)analogInput).FormattedValueCustomUnit = newUnitCustom;
                }
                else
                {
                    ZENRETIX_Input.Units newUnit = (ZENRETIX_Input.Units)(this.unitComboBox).SelectedItem;
                    ((ZENRETIX_ScalableInput)analogInput).DisplayUnit = newUnit;
                    ((ZENRETIX_ScalableInput)analogInput).FormattedValueCustomUnit = null;
                }
            }
        }

        void Unit_CHANGED(Object sender)
        {
        }

        /// <summary>
        /// Bound set
        /// </summary>
        /// <param name="sender"></param>
        void Bounds_RESTORE(object sender)
        {
            // lower bound
            this.panelMinimum.Visible = analogInput.FormattedValueLowerLimitProperty.IsSupported;
            // Each bound panel is shown by support and greyed when read-only; decimal places,
            // range and value are then loaded in that order.
            this.panelMinimum.Enabled = !analogInput.FormattedValueLowerLimitProperty.IsReadOnly;
            if (analogInput.FormattedValueLowerLimitProperty.DecimalsSensitive)
            {
                this.lowerBoundUpDown.DecimalPlaces = analogInput.FormattedValueDivider;
            }
            else
            {
                this.lowerBoundUpDown.DecimalPlaces = analogInput.DefaultDecimalPlaces;
            }
            // Range is set before Value so the device value is checked against the property's own
            // range.
            this.lowerBoundUpDown.Minimum = analogInput.FormattedValueLowerLimitProperty.Minimum;
            this.lowerBoundUpDown.Maximum = analogInput.FormattedValueLowerLimitProperty.Maximum;
            this.lowerBoundUpDown.Value = analogInput.FormattedValueLowerLimitProperty.Value;

            // higher bound
            this.panelMaximum.Visible = analogInput.FormattedValueHigherLimitProperty.IsSupported;
            this.panelMaximum.Enabled = !analogInput.FormattedValueHigherLimitProperty.IsReadOnly;
            if (analogInput.FormattedValueHigherLimitProperty.DecimalsSensitive)
            {
                this.higherBoundUpDown.DecimalPlaces = analogInput.FormattedValueDivider;
            }
            else
            {
                this.higherBoundUpDown.DecimalPlaces = analogInput.DefaultDecimalPlaces;
            }
            this.higherBoundUpDown.Minimum = analogInput.FormattedValueHigherLimitProperty.Minimum;
            this.higherBoundUpDown.Maximum = analogInput.FormattedValueHigherLimitProperty.Maximum;
            this.higherBoundUpDown.Value = analogInput.FormattedValueHigherLimitProperty.Value;

            // Recomputes cut-off limits and redraws the chart with the restored bounds.
            this.Bounds_CHANGED(sender);
            CheckDisplaySectionVisible();
        }

        /// <summary>
        /// Apply bounds
        /// </summary>
        /// <param name="sender"></param>
        void Bounds_APPLY(Object sender)
        {
            // Both limits are written, then new grid rows default their Y to the lower limit just
            // applied.
            analogInput.LowerLimit = this.lowerBoundUpDown.Value;
            analogInput.HigherLimit = this.higherBoundUpDown.Value;
            chartDataGridView1.NewPointDefaultY = lowerBoundUpDown.Value;
        }

        /// <summary>
        /// Bound set has been changed
        /// </summary>
        /// <param name="sender"></param>
        void Bounds_CHANGED(Object sender)
        {
            decimal low = this.lowerBoundUpDown.Value;
            decimal high = this.higherBoundUpDown.Value;
            // Cut-off limits are narrowed to the new bounds before the chart and cut-off band are
            // redrawn.
            AdjustCutOffLimits(this.lowerBoundUpDown.Value, this.higherBoundUpDown.Value);
            this.RefreshChartsData();
        }

        /// <summary>
        /// Update the chart, the cut-off band and the graph axis with controls
        /// </summary>
        void RefreshChartsData()
        {
            // All chart parameters are copied from the controls before UpdateWholeChart, so the
            // chart is rebuilt from one consistent set of values; the slider and band then follow
            // the same controls, with the band's lower bound tied to the lower-limit box.
            this.chart.Offset = this.offsetUpDown.Value;
            this.chart.LowerLimit = this.lowerBoundUpDown.Value;
            this.chart.HigherLimit = this.higherBoundUpDown.Value;
            this.chart.CutOffEnabled = this.cutOffEnabledRadioButton.Checked;
            this.chart.CutOff = this.cutOffValueUpDown.Value;
            this.chart.UpdateWholeChart();
            this.offsetData.UpdateOffset(this.offsetUpDown.Value);
            this.cutOffBand.Enabled = this.cutOffEnabledRadioButton.Checked;
            this.cutOffBand.LowerBound.Position = this.lowerBoundUpDown.Value;
            this.cutOffBand.UpdateCutOff(this.cutOffValueUpDown.Value);
        }

        void CheckDisplaySectionVisible()
        {
            // The display section is shown if any of its settings is supported; alternating and
            // shunt inputs that are not scalable hide it regardless. The separator's visibility
            // drives displayPanel through displaySeparator_Changed.
            bool visible = false;

            visible |= analogInput.FormattedValueLowerLimitProperty.IsSupported;
            visible |= analogInput.FormattedValueHigherLimitProperty.IsSupported;
            visible |= analogInput.FormattedValueOffsetProperty.IsSupported;
            if (analogInput is ZENRETIX_ScalableInput)
            {
                ZENRETIX_ScalableInput inp = (ZENRETIX_ScalableInput)analogInput;
                visible |= inp.FormattedValueFunctionProperty.IsSupported;
                visible |= inp.FormattedValueDecimalsProperty.IsSupported;
                visible |= inp.DisplayUnitProperty.IsSupported;
                visible |= inp.FormattedValueResolutionProperty.IsSupported;
            }
            else if (analogInput is ZENRETIX_AlternatingInput)
            {
                visible = false;
            }
            else if (analogInput is ZENRETIX_ShuntInput)
            {
                visible = false;
            }

            this.displaySeparator.Visible = visible;
        }
        #region Caliber
        /// <summary>
        /// Caliber Change
        /// </summary>
        /// <param name="sender"></param>
        void Type_Sync(object sender)
        {
            // The label is updated on its UI thread, directly or queued when called from another
            // thread.
            if (inputTypeLabel.InvokeRequired)
            {
                inputTypeLabel.BeginInvoke((MethodInvoker)delegate()
                {
                    Type_Sync_delegate();
                });
            }
            else
            {
                Type_Sync_delegate();
            }

            //TREND must display notation on graphic Y axis
            this.Caliber_Sync(sender);
        }

        /// <summary>
        /// Caliber Change delegate
        /// </summary>
        void Type_Sync_delegate()
        {
            ZENRETIX_Input.Types type = analogInput.Type;
            // The type's converter gives the text shown for the enum value.
            string newtext = TypeDescriptor.GetConverter(type).ConvertToString(type);
            inputTypeLabel.Text = newtext;
        }

        /// <summary>
        /// Caliber change
        /// </summary>
        /// <param name="sender"></param>
        void Caliber_Sync(object sender)
        {

            // Queued through BeginInvoke when called off the UI thread, run directly otherwise.
            if (this.InvokeRequired)
            {
                this.BeginInvoke((MethodInvoker)delegate()
                {
                    Caliber_Sync_Delegate();
                });
            }
            else
            {
                Caliber_Sync_Delegate();
            }
        }

        /// <summary>
        /// Caliber change
        /// </summary>
        void Caliber_Sync_Delegate()
        {
            ZENRETIX_Caliber caliber = analogInput.Caliber;
            // default value for new points of the chart is the caliber minimum
            chartDataGridView1.NewPointDefaultX = caliber.SuggestedMinimum;

            if (analogInput is ZENRETIX_ScalableInput)
            {
                // Fine resolution labels radioButton1 and gross labels radioButton2, matching
                // Reso_RESTORE, which checks radioButton2 when the resolution flag is true.
                this.radioButton1.Text = ((ZENRETIX_ScalableInput)analogInput).FineResolution.ToString();
                this.radioButton2.Text = ((ZENRETIX_ScalableInput)analogInput).GrossResolution.ToString();
            }
        }

        /// <summary>
        /// Product identity change
        /// </summary>
        /// <param name="sender"></param>
        void Product_Sync(object sender)
        {
            // The firmware text is built before marshalling; with no firmware version it stays
            // null and the label is cleared.
            string fwVersion = null;
            if (!string.IsNullOrEmpty(this.analogInput.Parent.Identity.FirmwareVersion))
            {
                fwVersion = string.Format("f/w {0}", this.analogInput.Parent.Identity.FirmwareVersion);
            }
            // Both branches write the same four labels; the check only chooses between queuing and
            // writing directly.
            if (this.headerPanel.InvokeRequired)
            {
                this.headerPanel.BeginInvoke((MethodInvoker)delegate()
                {
                    productLabel.Text = analogInput.Parent.ShortProductDesignation;
                    productModelLabel.Text = analogInput.Parent.Identity.ProductModel;
                    productSerialLabel.Text = analogInput.Parent.Identity.SerialNumberProperty.Value;
                    fwLabel.Text = fwVersion;
                });
            }
            else
            {
                productLabel.Text = analogInput.Parent.ShortProductDesignation;
                productModelLabel.Text = analogInput.Parent.Identity.ProductModel;
                productSerialLabel.Text = analogInput.Parent.Identity.SerialNumberProperty.Value;
                fwLabel.Text = fwVersion;
            }
        }
        #endregion

        /// <summary>
        /// Filter set
        /// </summary>
        /// <param name="sender"></param>
        void Filter_RESTORE(Object sender)
        {
            // The box gets its range before its value; its decimal places come from the fixed
            // scale. Example: FixedScale 100 gives Ceiling(Log10(100)) = 2 decimals, 10 gives 1.
            decimal min = analogInput.FormattedValueFilterProperty.Minimum;
            decimal max = analogInput.FormattedValueFilterProperty.Maximum;
            decimal fil = analogInput.FormattedValueFilterProperty.Value;

            // Hiding the separator also hides filterPanel through filterSeparator_Changed.
            this.filterSeparator.Visible = analogInput.FormattedValueFilterProperty.IsSupported;

            this.numericUpDown4.Minimum = min;
            this.numericUpDown4.Maximum = max;
            this.numericUpDown4.Value = analogInput.FormattedValueFilterProperty.Value;
            this.numericUpDown4.DecimalPlaces = (int)Math.Ceiling(Math.Log10((double)analogInput.FormattedValueFilterProperty.FixedScale));

            // The track bar is set up only when the stored filter lies within the range; otherwise
            // it is disabled and only the box is used.
            if (fil >= min && fil <= max)
            {
                this.trackBar1.Minimum = (int)min;
                this.trackBar1.Maximum = (int)max;
                // Tick spacing is a tenth of the range after converting to int. Example: min 0,
                // max 25 gives 25 / 10 = 2.
                this.trackBar1.TickFrequency = (int)(max - min) / 10;

                this.trackBar1.Value = (int)this.numericUpDown4.Value;
                this.trackBar1.Enabled = true;
            }
            else
            {
                this.trackBar1.Enabled = false;
            }
        }

        void Filter_APPLY(Object sender)
        {
            decimal newValue = numericUpDown4.Value;
            analogInput.Filter = newValue;
        }

        void Filter_CHANGED(Object sender)
        {
            // Mirrors whichever control changed into the other; the box value is truncated for the
            // track bar, so 12.7 moves the bar to 12.
            if (sender == this.numericUpDown4)
            {
                this.trackBar1.Value = ((int)this.numericUpDown4.Value);
            }
            else if (sender == this.trackBar1)
            {
                this.numericUpDown4.Value = this.trackBar1.Value;
            }
        }

        /// <summary>
        /// Resolution set
        /// </summary>
        /// <param name="sender"></param>
        void Reso_RESTORE(Object sender)
        {
            // The panel shows only when resolution is supported and writable; a false property
            // value checks radioButton1 and true checks radioButton2. Non-scalable inputs hide the
            // panel.
            if (analogInput is ZENRETIX_ScalableInput)
            {
                this.panelResolution.Visible = ((ZENRETIX_ScalableInput)analogInput).FormattedValueResolutionProperty.IsSupported
                    && !((ZENRETIX_ScalableInput)analogInput).FormattedValueResolutionProperty.IsReadOnly;
                this.label8.Enabled = !((ZENRETIX_ScalableInput)analogInput).FormattedValueResolutionProperty.IsReadOnly;
                if (!((ZENRETIX_ScalableInput)analogInput).FormattedValueResolutionProperty.Value)
                {
                    this.radioButton1.Checked = true;
                }
                else
                {
                    this.radioButton2.Checked = true;
                }
            }
            else
            {
                this.panelResolution.Visible = false;
            }
            CheckDisplaySectionVisible();
        }

        /// <summary>
        /// The resolution flag is true exactly when radioButton2 is checked.
        /// </summary>
        void Reso_APPLY(Object sender)
        {
            ((ZENRETIX_ScalableInput)analogInput).Resolution = radioButton2.Checked;
        }

        void Reso_CHANGED(Object sender)
        {
        }

        /// <summary>
        /// Open the wizard for change the type of an input
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btChangeType_Click(object sender, EventArgs e)
        {

            // The wizard is shown modeless over the disabled parent form;
            // configureDeviceDialog_FormClosed enables the form again, and the catch does it if
            // Show throws.
            List<ConfigurationPanel> panelList = this.analogInput.GetConfigurationPanels();
            ConfigureDeviceDialog config = new ConfigureDeviceDialog((InteractiveObject)analogInput.Parent, panelList, this.btChangeType.Text);
            config.FormClosed += new FormClosedEventHandler(configureDeviceDialog_FormClosed);
            config.Disposed += new EventHandler(configureDeviceDialog_Disposed);
            try
            {
                base.ParentForm.Enabled = false;
                config.Show(base.ParentForm);
            }
            catch
            {
                base.ParentForm.Enabled = true;
            }
        }

        private void configureDeviceDialog_Disposed(object sender, EventArgs e)
        {
            // Only writes a trace line to the console.
            Console.WriteLine("ConfigureDeviceDialog.Disposed");
        }

        void configureDeviceDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // An OK result reloads every set from the device so the pane reflects the new
                // input type.
                ConfigureDeviceDialog conf = (ConfigureDeviceDialog)sender;
                if (conf.DialogResult == DialogResult.OK)
                {
                    base.Restore();
                }
            }
            finally
            {
                // Placed in finally so the parent form is enabled even if the restore throws.
                base.ParentForm.Enabled = true;
            }
        }

        /// <summary>
        /// Change the main color
        /// </summary>
        public System.Drawing.Color HeaderBackColor
        {
            get
            {
                // Sets only the colour used while changes are pending; it takes effect at the next
                // OnSynchronizedChanged.
                return this.pendingModificationBackColor;
            }
            set
            {
                this.pendingModificationBackColor = value;
            }
        }

        /// <summary>
        /// Click on the button to show unit
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btChoixUnite_Click(object sender, EventArgs e)
        {
            // The menu is rebuilt on every click from the input's current unit groups and opened
            // at the button's top-left corner.
            initMenuUnites();
            contextUnite.Show(btChoixUnite, new Point(0, 0));
        }

        /// <summary>
        /// Init the context menu
        /// </summary>
        private void initMenuUnites()
        {
            // Builds one submenu per unit group; each group's UnitList holds indices into
            // AvailableDisplayUnits. Example: UnitList {0, 3} adds items for
            // AvailableDisplayUnits[0] and [3], with Tag 0 and 3.
            contextUnite.Items.Clear();
            ZENRETIX_Input.UnitGroup[] tmpUnit = this.analogInput.AvailableUnitGroups;
            ToolStripMenuItem[] catMenu = new ToolStripMenuItem[tmpUnit.Length];
            for (int i = 0; i < tmpUnit.Length; i++)
            {
                catMenu[i] = new ToolStripMenuItem(tmpUnit[i].CategorieName);
                int[] uOCat = tmpUnit[i].UnitList;
                ToolStripMenuItem[] unitItems = new ToolStripMenuItem[uOCat.Length];
                for (int j = 0; j < uOCat.Length; j++)
                {
                    // The converter turns the enum value into the text shown in the menu.
                    TypeConverter converter = System.ComponentModel.TypeDescriptor.GetConverter(typeof(ZENRETIX_Input.Units));
                    // Convert the enum value to a literal string
                    string value = converter.ConvertToString(analogInput.AvailableDisplayUnits[uOCat[j]]);
                    unitItems[j] = new ToolStripMenuItem(value);
                    unitItems[j].Tag = uOCat[j];// Store the index
                    unitItems[j].Click += new EventHandler(menuChoixUnite_Click);// Link to the handler
                }
                catMenu[i].DropDownItems.AddRange(unitItems);
            }
            contextUnite.Items.AddRange(catMenu);
        }

        void menuChoixUnite_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem myItem = (ToolStripMenuItem)sender;
            // Only the item's text is copied into the unit box; the device is written later by
            // Unit_APPLY.
            this.unitComboBox.Text = myItem.Text;
        }

        #region Panels/separators management
        private void inputTypeSeparator_Changed(object sender, EventArgs e)
        {
            // Each section panel shows only while its separator is both visible and checked; the
            // designer wires these handlers to CheckedChanged and VisibleChanged, so a restore
            // hiding a separator hides its panel too.
            this.inputTypePanel.Visible = inputTypeSeparator.Visible && inputTypeSeparator.Checked;
        }

        private void displaySeparator_Changed(object sender, EventArgs e)
        {
            this.displayPanel.Visible = displaySeparator.Visible && displaySeparator.Checked;
        }

        private void filterSeparator_Changed(object sender, EventArgs e)
        {
            this.filterPanel.Visible = filterSeparator.Visible && filterSeparator.Checked;
        }

        private void cutOffSeparator_Changed(object sender, EventArgs e)
        {
            this.cutOffPanel.Visible = cutOffSeparator.Visible && cutOffSeparator.Checked;
        }

        private void SegmentsSeparator_Changed(object sender, EventArgs e)
        {
            // The segments section is the grid itself rather than a panel.
            chartDataGridView1.Visible = SegmentsSeparator.Visible && SegmentsSeparator.Checked;
        }

        #endregion

        private void TrendControlPane_Load(object sender, EventArgs e)
        {
            // The configuration panels are fetched only to find out whether any exist and are
            // disposed at once; with none, the change-type button is disabled.
            List<ConfigurationPanel> panelList = this.analogInput.GetConfigurationPanels();
            if (panelList == null || panelList.Count == 0)
            {
                this.btChangeType.Enabled = false;
            }
            else
            {
                foreach (ConfigurationPanel pane in panelList)
                {
                    pane.Dispose();
                }
            }
            // Sets the Acquire button's first state; later changes come from
            // OnlineProperty_PropertyUpdated.
            this.acquireButton.Visible = this.analogInput.Parent.Online;
        }
    }
}
