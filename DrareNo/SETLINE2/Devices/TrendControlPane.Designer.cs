namespace DrareNo.SETLINE2.Devices
{
    partial class TrendControlPane
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TrendControlPane));
            DrareNo.SETLINE2.Chart.ChartData chartData1 = new DrareNo.SETLINE2.Chart.ChartData();
            DrareNo.SETLINE2.Chart.ChartTransform chartTransform1 = new DrareNo.SETLINE2.Chart.ChartTransform();
            this.cutOffEnabledPanel = new System.Windows.Forms.Panel();
            this.label10 = new System.Windows.Forms.Label();
            this.cutOffDisabledRadioButton = new System.Windows.Forms.RadioButton();
            this.cutOffEnabledRadioButton = new System.Windows.Forms.RadioButton();
            this.cutOffValueLabel = new System.Windows.Forms.Label();
            this.cutOffValueUpDown = new DrareNo.TolerantUpDown();
            this.boundariesToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.chartDataGridView1 = new DrareNo.SETLINE2.Chart.ChartDataGridView();
            this.label9 = new System.Windows.Forms.Label();
            this.trackBar1 = new System.Windows.Forms.TrackBar();
            this.numericUpDown4 = new DrareNo.TolerantUpDown();
            this.panelMaximum = new System.Windows.Forms.Panel();
            this.higherBoundLabel = new System.Windows.Forms.Label();
            this.higherBoundUpDown = new DrareNo.TolerantUpDown();
            this.panelUnit = new System.Windows.Forms.Panel();
            this.btChoixUnite = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.unitComboBox = new DrareNo.BetterComboBox();
            this.panelMinimum = new System.Windows.Forms.Panel();
            this.lowerBoundLabel = new System.Windows.Forms.Label();
            this.lowerBoundUpDown = new DrareNo.TolerantUpDown();
            this.panelOffset = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.offsetUpDown = new DrareNo.TolerantUpDown();
            this.panelPositionPoint = new System.Windows.Forms.Panel();
            this.pointPositionLabel = new System.Windows.Forms.Label();
            this.precisionList = new System.Windows.Forms.ComboBox();
            this.precisionAsterisk = new System.Windows.Forms.Label();
            this.panelFunctions = new System.Windows.Forms.Panel();
            this.functionList = new System.Windows.Forms.ComboBox();
            this.functionListLabel = new System.Windows.Forms.Label();
            this.functionListAsterisk = new System.Windows.Forms.Label();
            this.labelApplyedImmediatly = new System.Windows.Forms.Label();
            this.panelResolution = new System.Windows.Forms.Panel();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.label8 = new System.Windows.Forms.Label();
            this.inputTypeLabel = new System.Windows.Forms.Label();
            this.btChangeType = new System.Windows.Forms.Button();
            this.contextUnite = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mainFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.inputTypeSeparator = new DrareNo.Separator();
            this.inputTypePanel = new System.Windows.Forms.Panel();
            this.simulationCheckBox = new System.Windows.Forms.CheckBox();
            this.displaySeparator = new DrareNo.Separator();
            this.displayPanel = new System.Windows.Forms.Panel();
            this.filterSeparator = new DrareNo.Separator();
            this.filterPanel = new System.Windows.Forms.Panel();
            this.cutOffSeparator = new DrareNo.Separator();
            this.cutOffPanel = new System.Windows.Forms.Panel();
            this.SegmentsSeparator = new DrareNo.Separator();
            this.panel2 = new System.Windows.Forms.Panel();
            this.fwLabel = new System.Windows.Forms.Label();
            this.productLabel = new System.Windows.Forms.Label();
            this.productSerialLabel = new System.Windows.Forms.Label();
            this.headerPanel = new System.Windows.Forms.Panel();
            this.applyButton = new System.Windows.Forms.Button();
            this.synchroButton = new System.Windows.Forms.Button();
            this.productModelLabel = new System.Windows.Forms.Label();
            this.supportInfoToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.cutOffEnabledPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cutOffValueUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown4)).BeginInit();
            this.panelMaximum.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.higherBoundUpDown)).BeginInit();
            this.panelUnit.SuspendLayout();
            this.panelMinimum.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lowerBoundUpDown)).BeginInit();
            this.panelOffset.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.offsetUpDown)).BeginInit();
            this.panelPositionPoint.SuspendLayout();
            this.panelFunctions.SuspendLayout();
            this.panelResolution.SuspendLayout();
            this.mainFlowLayoutPanel.SuspendLayout();
            this.inputTypePanel.SuspendLayout();
            this.displayPanel.SuspendLayout();
            this.filterPanel.SuspendLayout();
            this.cutOffPanel.SuspendLayout();
            this.panel2.SuspendLayout();
            this.headerPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // cutOffEnabledPanel
            // 
            this.cutOffEnabledPanel.Controls.Add(this.label10);
            this.cutOffEnabledPanel.Controls.Add(this.cutOffDisabledRadioButton);
            this.cutOffEnabledPanel.Controls.Add(this.cutOffEnabledRadioButton);
            resources.ApplyResources(this.cutOffEnabledPanel, "cutOffEnabledPanel");
            this.cutOffEnabledPanel.Name = "cutOffEnabledPanel";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // cutOffDisabledRadioButton
            // 
            resources.ApplyResources(this.cutOffDisabledRadioButton, "cutOffDisabledRadioButton");
            this.cutOffDisabledRadioButton.Name = "cutOffDisabledRadioButton";
            this.cutOffDisabledRadioButton.TabStop = true;
            this.cutOffDisabledRadioButton.UseVisualStyleBackColor = true;
            this.cutOffDisabledRadioButton.CheckedChanged += new System.EventHandler(this.cutOffEnabledRadioButton_CheckedChanged);
            // 
            // cutOffEnabledRadioButton
            // 
            resources.ApplyResources(this.cutOffEnabledRadioButton, "cutOffEnabledRadioButton");
            this.cutOffEnabledRadioButton.Name = "cutOffEnabledRadioButton";
            this.cutOffEnabledRadioButton.TabStop = true;
            this.cutOffEnabledRadioButton.UseVisualStyleBackColor = true;
            this.cutOffEnabledRadioButton.CheckedChanged += new System.EventHandler(this.cutOffEnabledRadioButton_CheckedChanged);
            // 
            // cutOffValueLabel
            // 
            resources.ApplyResources(this.cutOffValueLabel, "cutOffValueLabel");
            this.cutOffValueLabel.Name = "cutOffValueLabel";
            // 
            // cutOffValueUpDown
            // 
            this.cutOffValueUpDown.BackColor = System.Drawing.Color.White;
            this.cutOffValueUpDown.Increment = new decimal(new int[] { 1, 0, 0, 0 });
            resources.ApplyResources(this.cutOffValueUpDown, "cutOffValueUpDown");
            this.cutOffValueUpDown.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.cutOffValueUpDown.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.cutOffValueUpDown.Name = "cutOffValueUpDown";
            this.cutOffValueUpDown.ToolTipManager = this.boundariesToolTip;
            this.cutOffValueUpDown.Value = new decimal(new int[] { 0, 0, 0, 0 });
            // 
            // chartDataGridView1
            // 
            chartData1.DrawDots = false;
            chartData1.DrawSegments = true;
            chartData1.Name = "Chart";
            chartData1.SortColumn = DrareNo.SETLINE2.Chart.ChartData.SortingColumn.X;
            chartData1.Transform = chartTransform1;
            chartData1.Visible = true;
            this.chartDataGridView1.Chart = chartData1;
            resources.ApplyResources(this.chartDataGridView1, "chartDataGridView1");
            this.chartDataGridView1.Name = "chartDataGridView1";
            this.chartDataGridView1.NewPointDefaultX = new decimal(new int[] { 0, 0, 0, 0 });
            this.chartDataGridView1.NewPointDefaultY = new decimal(new int[] { 0, 0, 0, 0 });
            this.chartDataGridView1.XTitle = "X";
            this.chartDataGridView1.YTitle = "Y";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // trackBar1
            // 
            resources.ApplyResources(this.trackBar1, "trackBar1");
            this.trackBar1.Name = "trackBar1";
            // 
            // numericUpDown4
            // 
            this.numericUpDown4.BackColor = System.Drawing.Color.White;
            this.numericUpDown4.Increment = new decimal(new int[] { 1, 0, 0, 0 });
            resources.ApplyResources(this.numericUpDown4, "numericUpDown4");
            this.numericUpDown4.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.numericUpDown4.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.numericUpDown4.Name = "numericUpDown4";
            this.numericUpDown4.ToolTipManager = this.boundariesToolTip;
            this.numericUpDown4.Value = new decimal(new int[] { 0, 0, 0, 0 });
            // 
            // panelMaximum
            // 
            this.panelMaximum.Controls.Add(this.higherBoundLabel);
            this.panelMaximum.Controls.Add(this.higherBoundUpDown);
            resources.ApplyResources(this.panelMaximum, "panelMaximum");
            this.panelMaximum.Name = "panelMaximum";
            // 
            // higherBoundLabel
            // 
            resources.ApplyResources(this.higherBoundLabel, "higherBoundLabel");
            this.higherBoundLabel.Name = "higherBoundLabel";
            // 
            // higherBoundUpDown
            // 
            this.higherBoundUpDown.BackColor = System.Drawing.Color.White;
            this.higherBoundUpDown.Increment = new decimal(new int[] { 1, 0, 0, 0 });
            resources.ApplyResources(this.higherBoundUpDown, "higherBoundUpDown");
            this.higherBoundUpDown.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.higherBoundUpDown.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.higherBoundUpDown.Name = "higherBoundUpDown";
            this.higherBoundUpDown.ToolTipManager = this.boundariesToolTip;
            this.higherBoundUpDown.Value = new decimal(new int[] { 0, 0, 0, 0 });
            // 
            // panelUnit
            // 
            this.panelUnit.Controls.Add(this.btChoixUnite);
            this.panelUnit.Controls.Add(this.label1);
            this.panelUnit.Controls.Add(this.unitComboBox);
            resources.ApplyResources(this.panelUnit, "panelUnit");
            this.panelUnit.Name = "panelUnit";
            // 
            // btChoixUnite
            // 
            resources.ApplyResources(this.btChoixUnite, "btChoixUnite");
            this.btChoixUnite.Name = "btChoixUnite";
            this.btChoixUnite.UseVisualStyleBackColor = true;
            this.btChoixUnite.Click += new System.EventHandler(this.btChoixUnite_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // unitComboBox
            // 
            this.unitComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.Simple;
            this.unitComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.unitComboBox, "unitComboBox");
            this.unitComboBox.Name = "unitComboBox";
            // 
            // panelMinimum
            // 
            this.panelMinimum.Controls.Add(this.lowerBoundLabel);
            this.panelMinimum.Controls.Add(this.lowerBoundUpDown);
            resources.ApplyResources(this.panelMinimum, "panelMinimum");
            this.panelMinimum.Name = "panelMinimum";
            // 
            // lowerBoundLabel
            // 
            resources.ApplyResources(this.lowerBoundLabel, "lowerBoundLabel");
            this.lowerBoundLabel.Name = "lowerBoundLabel";
            // 
            // lowerBoundUpDown
            // 
            this.lowerBoundUpDown.BackColor = System.Drawing.Color.White;
            this.lowerBoundUpDown.Increment = new decimal(new int[] { 1, 0, 0, 0 });
            resources.ApplyResources(this.lowerBoundUpDown, "lowerBoundUpDown");
            this.lowerBoundUpDown.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.lowerBoundUpDown.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.lowerBoundUpDown.Name = "lowerBoundUpDown";
            this.lowerBoundUpDown.ToolTipManager = this.boundariesToolTip;
            this.lowerBoundUpDown.Value = new decimal(new int[] { 0, 0, 0, 0 });
            // 
            // panelOffset
            // 
            this.panelOffset.Controls.Add(this.label2);
            this.panelOffset.Controls.Add(this.offsetUpDown);
            resources.ApplyResources(this.panelOffset, "panelOffset");
            this.panelOffset.Name = "panelOffset";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // offsetUpDown
            // 
            this.offsetUpDown.BackColor = System.Drawing.Color.White;
            this.offsetUpDown.Increment = new decimal(new int[] { 1, 0, 0, 0 });
            resources.ApplyResources(this.offsetUpDown, "offsetUpDown");
            this.offsetUpDown.Maximum = new decimal(new int[] { 0, 0, 0, 0 });
            this.offsetUpDown.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.offsetUpDown.Name = "offsetUpDown";
            this.offsetUpDown.ToolTipManager = this.boundariesToolTip;
            this.offsetUpDown.Value = new decimal(new int[] { 0, 0, 0, 0 });
            // 
            // panelPositionPoint
            // 
            this.panelPositionPoint.Controls.Add(this.pointPositionLabel);
            this.panelPositionPoint.Controls.Add(this.precisionList);
            this.panelPositionPoint.Controls.Add(this.precisionAsterisk);
            resources.ApplyResources(this.panelPositionPoint, "panelPositionPoint");
            this.panelPositionPoint.Name = "panelPositionPoint";
            // 
            // pointPositionLabel
            // 
            resources.ApplyResources(this.pointPositionLabel, "pointPositionLabel");
            this.pointPositionLabel.Name = "pointPositionLabel";
            // 
            // precisionList
            // 
            this.precisionList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.precisionList.FormattingEnabled = true;
            resources.ApplyResources(this.precisionList, "precisionList");
            this.precisionList.Name = "precisionList";
            // 
            // precisionAsterisk
            // 
            resources.ApplyResources(this.precisionAsterisk, "precisionAsterisk");
            this.precisionAsterisk.ForeColor = System.Drawing.Color.Red;
            this.precisionAsterisk.Name = "precisionAsterisk";
            // 
            // panelFunctions
            // 
            this.panelFunctions.Controls.Add(this.functionList);
            this.panelFunctions.Controls.Add(this.functionListLabel);
            this.panelFunctions.Controls.Add(this.functionListAsterisk);
            resources.ApplyResources(this.panelFunctions, "panelFunctions");
            this.panelFunctions.Name = "panelFunctions";
            // 
            // functionList
            // 
            this.functionList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.functionList.FormattingEnabled = true;
            resources.ApplyResources(this.functionList, "functionList");
            this.functionList.Name = "functionList";
            // 
            // functionListLabel
            // 
            resources.ApplyResources(this.functionListLabel, "functionListLabel");
            this.functionListLabel.Name = "functionListLabel";
            // 
            // functionListAsterisk
            // 
            resources.ApplyResources(this.functionListAsterisk, "functionListAsterisk");
            this.functionListAsterisk.ForeColor = System.Drawing.Color.Red;
            this.functionListAsterisk.Name = "functionListAsterisk";
            // 
            // labelApplyedImmediatly
            // 
            resources.ApplyResources(this.labelApplyedImmediatly, "labelApplyedImmediatly");
            this.labelApplyedImmediatly.ForeColor = System.Drawing.Color.Red;
            this.labelApplyedImmediatly.Name = "labelApplyedImmediatly";
            // 
            // panelResolution
            // 
            this.panelResolution.Controls.Add(this.radioButton2);
            this.panelResolution.Controls.Add(this.radioButton1);
            this.panelResolution.Controls.Add(this.label8);
            resources.ApplyResources(this.panelResolution, "panelResolution");
            this.panelResolution.Name = "panelResolution";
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
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // inputTypeLabel
            // 
            this.inputTypeLabel.ForeColor = System.Drawing.Color.DodgerBlue;
            resources.ApplyResources(this.inputTypeLabel, "inputTypeLabel");
            this.inputTypeLabel.Name = "inputTypeLabel";
            // 
            // btChangeType
            // 
            this.btChangeType.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.btChangeType, "btChangeType");
            this.btChangeType.Name = "btChangeType";
            this.btChangeType.UseVisualStyleBackColor = true;
            this.btChangeType.Click += new System.EventHandler(this.btChangeType_Click);
            // 
            // contextUnite
            // 
            this.contextUnite.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextUnite.Name = "contextUnite";
            resources.ApplyResources(this.contextUnite, "contextUnite");
            // 
            // mainFlowLayoutPanel
            // 
            resources.ApplyResources(this.mainFlowLayoutPanel, "mainFlowLayoutPanel");
            this.mainFlowLayoutPanel.Controls.Add(this.inputTypeSeparator);
            this.mainFlowLayoutPanel.Controls.Add(this.inputTypePanel);
            this.mainFlowLayoutPanel.Controls.Add(this.displaySeparator);
            this.mainFlowLayoutPanel.Controls.Add(this.displayPanel);
            this.mainFlowLayoutPanel.Controls.Add(this.filterSeparator);
            this.mainFlowLayoutPanel.Controls.Add(this.filterPanel);
            this.mainFlowLayoutPanel.Controls.Add(this.cutOffSeparator);
            this.mainFlowLayoutPanel.Controls.Add(this.cutOffPanel);
            this.mainFlowLayoutPanel.Controls.Add(this.SegmentsSeparator);
            this.mainFlowLayoutPanel.Controls.Add(this.chartDataGridView1);
            this.mainFlowLayoutPanel.Name = "mainFlowLayoutPanel";
            // 
            // inputTypeSeparator
            // 
            resources.ApplyResources(this.inputTypeSeparator, "inputTypeSeparator");
            this.inputTypeSeparator.Checked = true;
            this.inputTypeSeparator.CheckState = System.Windows.Forms.CheckState.Checked;
            this.inputTypeSeparator.FlatAppearance.BorderSize = 0;
            this.inputTypeSeparator.Name = "inputTypeSeparator";
            this.inputTypeSeparator.UseVisualStyleBackColor = true;
            this.inputTypeSeparator.CheckedChanged += new System.EventHandler(this.inputTypeSeparator_Changed);
            this.inputTypeSeparator.VisibleChanged += new System.EventHandler(this.inputTypeSeparator_Changed);
            // 
            // inputTypePanel
            // 
            this.inputTypePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.inputTypePanel.Controls.Add(this.simulationCheckBox);
            this.inputTypePanel.Controls.Add(this.btChangeType);
            this.inputTypePanel.Controls.Add(this.inputTypeLabel);
            resources.ApplyResources(this.inputTypePanel, "inputTypePanel");
            this.inputTypePanel.Name = "inputTypePanel";
            // 
            // simulationCheckBox
            // 
            resources.ApplyResources(this.simulationCheckBox, "simulationCheckBox");
            this.simulationCheckBox.Name = "simulationCheckBox";
            this.simulationCheckBox.UseVisualStyleBackColor = true;
            // 
            // displaySeparator
            // 
            resources.ApplyResources(this.displaySeparator, "displaySeparator");
            this.displaySeparator.Checked = true;
            this.displaySeparator.CheckState = System.Windows.Forms.CheckState.Checked;
            this.displaySeparator.FlatAppearance.BorderSize = 0;
            this.displaySeparator.Name = "displaySeparator";
            this.displaySeparator.UseVisualStyleBackColor = true;
            this.displaySeparator.CheckedChanged += new System.EventHandler(this.displaySeparator_Changed);
            this.displaySeparator.VisibleChanged += new System.EventHandler(this.displaySeparator_Changed);
            // 
            // displayPanel
            // 
            this.displayPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.displayPanel.Controls.Add(this.panelResolution);
            this.displayPanel.Controls.Add(this.panelOffset);
            this.displayPanel.Controls.Add(this.panelMaximum);
            this.displayPanel.Controls.Add(this.panelFunctions);
            this.displayPanel.Controls.Add(this.panelMinimum);
            this.displayPanel.Controls.Add(this.panelUnit);
            this.displayPanel.Controls.Add(this.panelPositionPoint);
            this.displayPanel.Controls.Add(this.labelApplyedImmediatly);
            resources.ApplyResources(this.displayPanel, "displayPanel");
            this.displayPanel.Name = "displayPanel";
            // 
            // filterSeparator
            // 
            resources.ApplyResources(this.filterSeparator, "filterSeparator");
            this.filterSeparator.Checked = true;
            this.filterSeparator.CheckState = System.Windows.Forms.CheckState.Checked;
            this.filterSeparator.FlatAppearance.BorderSize = 0;
            this.filterSeparator.Name = "filterSeparator";
            this.filterSeparator.UseVisualStyleBackColor = true;
            this.filterSeparator.CheckedChanged += new System.EventHandler(this.filterSeparator_Changed);
            this.filterSeparator.VisibleChanged += new System.EventHandler(this.filterSeparator_Changed);
            // 
            // filterPanel
            // 
            this.filterPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.filterPanel.Controls.Add(this.label9);
            this.filterPanel.Controls.Add(this.trackBar1);
            this.filterPanel.Controls.Add(this.numericUpDown4);
            resources.ApplyResources(this.filterPanel, "filterPanel");
            this.filterPanel.Name = "filterPanel";
            // 
            // cutOffSeparator
            // 
            resources.ApplyResources(this.cutOffSeparator, "cutOffSeparator");
            this.cutOffSeparator.Checked = true;
            this.cutOffSeparator.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cutOffSeparator.FlatAppearance.BorderSize = 0;
            this.cutOffSeparator.Name = "cutOffSeparator";
            this.cutOffSeparator.UseVisualStyleBackColor = true;
            this.cutOffSeparator.CheckedChanged += new System.EventHandler(this.cutOffSeparator_Changed);
            this.cutOffSeparator.VisibleChanged += new System.EventHandler(this.cutOffSeparator_Changed);
            // 
            // cutOffPanel
            // 
            this.cutOffPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.cutOffPanel.Controls.Add(this.cutOffEnabledPanel);
            this.cutOffPanel.Controls.Add(this.cutOffValueLabel);
            this.cutOffPanel.Controls.Add(this.cutOffValueUpDown);
            resources.ApplyResources(this.cutOffPanel, "cutOffPanel");
            this.cutOffPanel.Name = "cutOffPanel";
            // 
            // SegmentsSeparator
            // 
            resources.ApplyResources(this.SegmentsSeparator, "SegmentsSeparator");
            this.SegmentsSeparator.Checked = true;
            this.SegmentsSeparator.CheckState = System.Windows.Forms.CheckState.Checked;
            this.SegmentsSeparator.FlatAppearance.BorderSize = 0;
            this.SegmentsSeparator.Name = "SegmentsSeparator";
            this.SegmentsSeparator.UseVisualStyleBackColor = true;
            this.SegmentsSeparator.CheckedChanged += new System.EventHandler(this.SegmentsSeparator_Changed);
            this.SegmentsSeparator.VisibleChanged += new System.EventHandler(this.SegmentsSeparator_Changed);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.fwLabel);
            this.panel2.Controls.Add(this.productLabel);
            this.panel2.Controls.Add(this.productSerialLabel);
            this.panel2.Controls.Add(this.headerPanel);
            this.panel2.Controls.Add(this.productModelLabel);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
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
            this.synchroButton.Click += new System.EventHandler(this.synchroButton_Click);
            // 
            // productModelLabel
            // 
            resources.ApplyResources(this.productModelLabel, "productModelLabel");
            this.productModelLabel.ForeColor = System.Drawing.Color.DodgerBlue;
            this.productModelLabel.Name = "productModelLabel";
            // 
            // supportInfoToolTip
            // 
            this.supportInfoToolTip.AutoPopDelay = 5000;
            this.supportInfoToolTip.InitialDelay = 100;
            this.supportInfoToolTip.IsBalloon = true;
            this.supportInfoToolTip.ReshowDelay = 100;
            // 
            // TrendControlPane
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainFlowLayoutPanel);
            this.Controls.Add(this.panel2);
            this.Name = "TrendControlPane";
            this.Load += new System.EventHandler(this.TrendControlPane_Load);
            this.cutOffEnabledPanel.ResumeLayout(false);
            this.cutOffEnabledPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cutOffValueUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown4)).EndInit();
            this.panelMaximum.ResumeLayout(false);
            this.panelMaximum.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.higherBoundUpDown)).EndInit();
            this.panelUnit.ResumeLayout(false);
            this.panelUnit.PerformLayout();
            this.panelMinimum.ResumeLayout(false);
            this.panelMinimum.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lowerBoundUpDown)).EndInit();
            this.panelOffset.ResumeLayout(false);
            this.panelOffset.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.offsetUpDown)).EndInit();
            this.panelPositionPoint.ResumeLayout(false);
            this.panelPositionPoint.PerformLayout();
            this.panelFunctions.ResumeLayout(false);
            this.panelFunctions.PerformLayout();
            this.panelResolution.ResumeLayout(false);
            this.panelResolution.PerformLayout();
            this.mainFlowLayoutPanel.ResumeLayout(false);
            this.inputTypePanel.ResumeLayout(false);
            this.inputTypePanel.PerformLayout();
            this.displayPanel.ResumeLayout(false);
            this.displayPanel.PerformLayout();
            this.filterPanel.ResumeLayout(false);
            this.filterPanel.PerformLayout();
            this.cutOffPanel.ResumeLayout(false);
            this.cutOffPanel.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.headerPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox functionList;
        private System.Windows.Forms.Label functionListLabel;
        private System.Windows.Forms.Label higherBoundLabel;
        private System.Windows.Forms.Label lowerBoundLabel;
        private System.Windows.Forms.ComboBox precisionList;
        private System.Windows.Forms.Label pointPositionLabel;
        private System.Windows.Forms.Label functionListAsterisk;
        private System.Windows.Forms.Label precisionAsterisk;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Panel panelResolution;
        private System.Windows.Forms.RadioButton radioButton2;
        private System.Windows.Forms.RadioButton radioButton1;
        private DrareNo.TolerantUpDown numericUpDown4;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TrackBar trackBar1;
        internal DrareNo.TolerantUpDown offsetUpDown;
        internal DrareNo.TolerantUpDown higherBoundUpDown;
        internal DrareNo.TolerantUpDown lowerBoundUpDown;
        private System.Windows.Forms.Label cutOffValueLabel;
        private System.Windows.Forms.Button btChangeType;
        private System.Windows.Forms.Label inputTypeLabel;
        private System.Windows.Forms.Panel cutOffEnabledPanel;
        private System.Windows.Forms.RadioButton cutOffDisabledRadioButton;
        private System.Windows.Forms.Label labelApplyedImmediatly;
        private System.Windows.Forms.Label label10;
        internal System.Windows.Forms.RadioButton cutOffEnabledRadioButton;
        internal DrareNo.TolerantUpDown cutOffValueUpDown;
        private DrareNo.BetterComboBox unitComboBox;
        private System.Windows.Forms.Label label1;
        internal DrareNo.SETLINE2.Chart.ChartDataGridView chartDataGridView1;
        private System.Windows.Forms.Panel panelFunctions;
        private System.Windows.Forms.Panel panelPositionPoint;
        private System.Windows.Forms.Panel panelOffset;
        private System.Windows.Forms.Panel panelMinimum;
        private System.Windows.Forms.Panel panelUnit;
        private System.Windows.Forms.Button btChoixUnite;
        private System.Windows.Forms.ContextMenuStrip contextUnite;
        private System.Windows.Forms.Panel panelMaximum;
        private System.Windows.Forms.FlowLayoutPanel mainFlowLayoutPanel;
        private DrareNo.Separator displaySeparator;
        private System.Windows.Forms.Panel displayPanel;
        private DrareNo.Separator inputTypeSeparator;
        private System.Windows.Forms.Panel inputTypePanel;
        private DrareNo.Separator filterSeparator;
        private System.Windows.Forms.Panel filterPanel;
        private DrareNo.Separator cutOffSeparator;
        private System.Windows.Forms.Panel cutOffPanel;
        private DrareNo.Separator SegmentsSeparator;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label productSerialLabel;
        private System.Windows.Forms.Panel headerPanel;
        private System.Windows.Forms.Button applyButton;
        private System.Windows.Forms.Button synchroButton;
        private System.Windows.Forms.Label productModelLabel;
        private System.Windows.Forms.Label productLabel;
        private System.Windows.Forms.ToolTip supportInfoToolTip;
        private System.Windows.Forms.ToolTip boundariesToolTip;
        private System.Windows.Forms.CheckBox simulationCheckBox;
        private System.Windows.Forms.Label fwLabel;
    }
}
