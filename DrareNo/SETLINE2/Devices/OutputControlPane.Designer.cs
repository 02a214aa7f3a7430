namespace DrareNo.SETLINE2.Devices
{
    partial class OutputControlPane
    {
        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutputControlPane));
            this.productSerialLabel = new System.Windows.Forms.Label();
            this.headerPanel = new System.Windows.Forms.Panel();
            this.applyButton = new System.Windows.Forms.Button();
            this.synchroButton = new System.Windows.Forms.Button();
            this.productModelLabel = new System.Windows.Forms.Label();
            this.button2 = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.numericUpDown4 = new DrareNo.TolerantUpDown();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.numericUpDown1 = new DrareNo.TolerantUpDown();
            this.button3 = new System.Windows.Forms.Button();
            this.label10 = new System.Windows.Forms.Label();
            this.higherLimitUnitLabel = new System.Windows.Forms.Label();
            this.lowerLimitUnitLabel = new System.Windows.Forms.Label();
            this.limitationEnabledPanel = new System.Windows.Forms.Panel();
            this.limitationDisabledRadioButton = new System.Windows.Forms.RadioButton();
            this.limitationEnabledRadioButton = new System.Windows.Forms.RadioButton();
            this.highLimitationUpDown = new DrareNo.TolerantUpDown();
            this.lowLimitationUpDown = new DrareNo.TolerantUpDown();
            this.highLimitationLabel = new System.Windows.Forms.Label();
            this.lowLimitationLabel = new System.Windows.Forms.Label();
            this.fallbackUnitLabel = new System.Windows.Forms.Label();
            this.fallbackValueUpDown = new DrareNo.TolerantUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.memorizeRadioButton = new System.Windows.Forms.RadioButton();
            this.label3 = new System.Windows.Forms.Label();
            this.assignmentPanel = new System.Windows.Forms.Panel();
            this.labelApplyedImmediatly = new System.Windows.Forms.Label();
            this.functionListAsterisk = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.assignmentComboBox = new System.Windows.Forms.ComboBox();
            this.outputCaliberLabel = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.cultureManager1 = new Infralution.Localization.CultureManager(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.fwLabel = new System.Windows.Forms.Label();
            this.productLabel = new System.Windows.Forms.Label();
            this.mainFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.outputTypeSeparator = new DrareNo.Separator();
            this.outputTypePanel = new System.Windows.Forms.Panel();
            this.OutputOnGrossValueCheckBox = new System.Windows.Forms.CheckBox();
            this.displaySeparator = new DrareNo.Separator();
            this.displayPanel = new System.Windows.Forms.Panel();
            this.ruptureSeparator = new DrareNo.Separator();
            this.rupturePanel = new System.Windows.Forms.Panel();
            this.limitationSeparator = new DrareNo.Separator();
            this.limitationPanel = new System.Windows.Forms.Panel();
            this.headerPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
            this.limitationEnabledPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.highLimitationUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lowLimitationUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fallbackValueUpDown)).BeginInit();
            this.assignmentPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.mainFlowLayoutPanel.SuspendLayout();
            this.outputTypePanel.SuspendLayout();
            this.displayPanel.SuspendLayout();
            this.rupturePanel.SuspendLayout();
            this.limitationPanel.SuspendLayout();
            this.SuspendLayout();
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
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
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
            9999,
            0,
            0,
            0});
            this.numericUpDown4.Minimum = new decimal(new int[] {
            1999,
            0,
            0,
            -2147483648});
            this.numericUpDown4.Name = "numericUpDown4";
            this.numericUpDown4.ToolTipManager = this.toolTip1;
            this.numericUpDown4.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // numericUpDown1
            // 
            this.numericUpDown1.BackColor = System.Drawing.Color.White;
            this.numericUpDown1.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            resources.ApplyResources(this.numericUpDown1, "numericUpDown1");
            this.numericUpDown1.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.numericUpDown1.Minimum = new decimal(new int[] {
            1999,
            0,
            0,
            -2147483648});
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.ToolTipManager = this.toolTip1;
            this.numericUpDown1.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // button3
            // 
            resources.ApplyResources(this.button3, "button3");
            this.button3.Name = "button3";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // higherLimitUnitLabel
            // 
            resources.ApplyResources(this.higherLimitUnitLabel, "higherLimitUnitLabel");
            this.higherLimitUnitLabel.Name = "higherLimitUnitLabel";
            // 
            // lowerLimitUnitLabel
            // 
            resources.ApplyResources(this.lowerLimitUnitLabel, "lowerLimitUnitLabel");
            this.lowerLimitUnitLabel.Name = "lowerLimitUnitLabel";
            // 
            // limitationEnabledPanel
            // 
            this.limitationEnabledPanel.Controls.Add(this.limitationDisabledRadioButton);
            this.limitationEnabledPanel.Controls.Add(this.limitationEnabledRadioButton);
            resources.ApplyResources(this.limitationEnabledPanel, "limitationEnabledPanel");
            this.limitationEnabledPanel.Name = "limitationEnabledPanel";
            // 
            // limitationDisabledRadioButton
            // 
            resources.ApplyResources(this.limitationDisabledRadioButton, "limitationDisabledRadioButton");
            this.limitationDisabledRadioButton.Name = "limitationDisabledRadioButton";
            this.limitationDisabledRadioButton.TabStop = true;
            this.limitationDisabledRadioButton.UseVisualStyleBackColor = true;
            // 
            // limitationEnabledRadioButton
            // 
            resources.ApplyResources(this.limitationEnabledRadioButton, "limitationEnabledRadioButton");
            this.limitationEnabledRadioButton.Name = "limitationEnabledRadioButton";
            this.limitationEnabledRadioButton.TabStop = true;
            this.limitationEnabledRadioButton.UseVisualStyleBackColor = true;
            // 
            // highLimitationUpDown
            // 
            this.highLimitationUpDown.BackColor = System.Drawing.Color.White;
            this.highLimitationUpDown.DecimalPlaces = 2;
            this.highLimitationUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            resources.ApplyResources(this.highLimitationUpDown, "highLimitationUpDown");
            this.highLimitationUpDown.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.highLimitationUpDown.Minimum = new decimal(new int[] {
            1999,
            0,
            0,
            -2147483648});
            this.highLimitationUpDown.Name = "highLimitationUpDown";
            this.highLimitationUpDown.ToolTipManager = this.toolTip1;
            this.highLimitationUpDown.Value = new decimal(new int[] {
            1999,
            0,
            0,
            -2147483648});
            // 
            // lowLimitationUpDown
            // 
            this.lowLimitationUpDown.BackColor = System.Drawing.Color.White;
            this.lowLimitationUpDown.DecimalPlaces = 2;
            this.lowLimitationUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            resources.ApplyResources(this.lowLimitationUpDown, "lowLimitationUpDown");
            this.lowLimitationUpDown.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.lowLimitationUpDown.Minimum = new decimal(new int[] {
            1999,
            0,
            0,
            -2147483648});
            this.lowLimitationUpDown.Name = "lowLimitationUpDown";
            this.lowLimitationUpDown.ToolTipManager = this.toolTip1;
            this.lowLimitationUpDown.Value = new decimal(new int[] {
            1999,
            0,
            0,
            -2147483648});
            // 
            // highLimitationLabel
            // 
            resources.ApplyResources(this.highLimitationLabel, "highLimitationLabel");
            this.highLimitationLabel.Name = "highLimitationLabel";
            // 
            // lowLimitationLabel
            // 
            resources.ApplyResources(this.lowLimitationLabel, "lowLimitationLabel");
            this.lowLimitationLabel.Name = "lowLimitationLabel";
            // 
            // fallbackUnitLabel
            // 
            resources.ApplyResources(this.fallbackUnitLabel, "fallbackUnitLabel");
            this.fallbackUnitLabel.Name = "fallbackUnitLabel";
            // 
            // fallbackValueUpDown
            // 
            this.fallbackValueUpDown.BackColor = System.Drawing.Color.White;
            this.fallbackValueUpDown.DecimalPlaces = 2;
            this.fallbackValueUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            resources.ApplyResources(this.fallbackValueUpDown, "fallbackValueUpDown");
            this.fallbackValueUpDown.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.fallbackValueUpDown.Minimum = new decimal(new int[] {
            1999,
            0,
            0,
            -2147483648});
            this.fallbackValueUpDown.Name = "fallbackValueUpDown";
            this.fallbackValueUpDown.ToolTipManager = this.toolTip1;
            this.fallbackValueUpDown.Value = new decimal(new int[] {
            1999,
            0,
            0,
            -2147483648});
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // radioButton2
            // 
            resources.ApplyResources(this.radioButton2, "radioButton2");
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.TabStop = true;
            this.radioButton2.UseVisualStyleBackColor = true;
            // 
            // memorizeRadioButton
            // 
            resources.ApplyResources(this.memorizeRadioButton, "memorizeRadioButton");
            this.memorizeRadioButton.Name = "memorizeRadioButton";
            this.memorizeRadioButton.TabStop = true;
            this.memorizeRadioButton.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // assignmentPanel
            // 
            this.assignmentPanel.Controls.Add(this.labelApplyedImmediatly);
            this.assignmentPanel.Controls.Add(this.functionListAsterisk);
            this.assignmentPanel.Controls.Add(this.label6);
            this.assignmentPanel.Controls.Add(this.assignmentComboBox);
            resources.ApplyResources(this.assignmentPanel, "assignmentPanel");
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
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // assignmentComboBox
            // 
            this.assignmentComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.assignmentComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.assignmentComboBox, "assignmentComboBox");
            this.assignmentComboBox.Name = "assignmentComboBox";
            // 
            // outputCaliberLabel
            // 
            this.outputCaliberLabel.ForeColor = System.Drawing.Color.DodgerBlue;
            resources.ApplyResources(this.outputCaliberLabel, "outputCaliberLabel");
            this.outputCaliberLabel.Name = "outputCaliberLabel";
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // cultureManager1
            // 
            this.cultureManager1.ManagedControl = this;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.fwLabel);
            this.panel1.Controls.Add(this.productLabel);
            this.panel1.Controls.Add(this.productSerialLabel);
            this.panel1.Controls.Add(this.headerPanel);
            this.panel1.Controls.Add(this.productModelLabel);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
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
            // mainFlowLayoutPanel
            // 
            resources.ApplyResources(this.mainFlowLayoutPanel, "mainFlowLayoutPanel");
            this.mainFlowLayoutPanel.Controls.Add(this.outputTypeSeparator);
            this.mainFlowLayoutPanel.Controls.Add(this.outputTypePanel);
            this.mainFlowLayoutPanel.Controls.Add(this.displaySeparator);
            this.mainFlowLayoutPanel.Controls.Add(this.displayPanel);
            this.mainFlowLayoutPanel.Controls.Add(this.ruptureSeparator);
            this.mainFlowLayoutPanel.Controls.Add(this.rupturePanel);
            this.mainFlowLayoutPanel.Controls.Add(this.limitationSeparator);
            this.mainFlowLayoutPanel.Controls.Add(this.limitationPanel);
            this.mainFlowLayoutPanel.Name = "mainFlowLayoutPanel";
            // 
            // outputTypeSeparator
            // 
            resources.ApplyResources(this.outputTypeSeparator, "outputTypeSeparator");
            this.outputTypeSeparator.Checked = true;
            this.outputTypeSeparator.CheckState = System.Windows.Forms.CheckState.Checked;
            this.outputTypeSeparator.FlatAppearance.BorderSize = 0;
            this.outputTypeSeparator.Name = "outputTypeSeparator";
            this.outputTypeSeparator.UseVisualStyleBackColor = true;
            this.outputTypeSeparator.CheckedChanged += new System.EventHandler(this.outputTypeSeparator_Changed);
            this.outputTypeSeparator.VisibleChanged += new System.EventHandler(this.outputTypeSeparator_Changed);
            // 
            // outputTypePanel
            // 
            this.outputTypePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.outputTypePanel.Controls.Add(this.OutputOnGrossValueCheckBox);
            this.outputTypePanel.Controls.Add(this.assignmentPanel);
            this.outputTypePanel.Controls.Add(this.outputCaliberLabel);
            this.outputTypePanel.Controls.Add(this.button1);
            resources.ApplyResources(this.outputTypePanel, "outputTypePanel");
            this.outputTypePanel.Name = "outputTypePanel";
            // 
            // OutputOnGrossValueCheckBox
            // 
            resources.ApplyResources(this.OutputOnGrossValueCheckBox, "OutputOnGrossValueCheckBox");
            this.OutputOnGrossValueCheckBox.Name = "OutputOnGrossValueCheckBox";
            this.OutputOnGrossValueCheckBox.UseVisualStyleBackColor = true;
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
            this.displayPanel.Controls.Add(this.button2);
            this.displayPanel.Controls.Add(this.label2);
            this.displayPanel.Controls.Add(this.numericUpDown1);
            this.displayPanel.Controls.Add(this.label1);
            this.displayPanel.Controls.Add(this.numericUpDown4);
            resources.ApplyResources(this.displayPanel, "displayPanel");
            this.displayPanel.Name = "displayPanel";
            // 
            // ruptureSeparator
            // 
            resources.ApplyResources(this.ruptureSeparator, "ruptureSeparator");
            this.ruptureSeparator.Checked = true;
            this.ruptureSeparator.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ruptureSeparator.FlatAppearance.BorderSize = 0;
            this.ruptureSeparator.Name = "ruptureSeparator";
            this.ruptureSeparator.UseVisualStyleBackColor = true;
            this.ruptureSeparator.CheckedChanged += new System.EventHandler(this.ruptureSeparator_Changed);
            this.ruptureSeparator.VisibleChanged += new System.EventHandler(this.ruptureSeparator_Changed);
            // 
            // rupturePanel
            // 
            this.rupturePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.rupturePanel.Controls.Add(this.fallbackUnitLabel);
            this.rupturePanel.Controls.Add(this.label3);
            this.rupturePanel.Controls.Add(this.fallbackValueUpDown);
            this.rupturePanel.Controls.Add(this.memorizeRadioButton);
            this.rupturePanel.Controls.Add(this.label4);
            this.rupturePanel.Controls.Add(this.radioButton2);
            resources.ApplyResources(this.rupturePanel, "rupturePanel");
            this.rupturePanel.Name = "rupturePanel";
            // 
            // limitationSeparator
            // 
            resources.ApplyResources(this.limitationSeparator, "limitationSeparator");
            this.limitationSeparator.Checked = true;
            this.limitationSeparator.CheckState = System.Windows.Forms.CheckState.Checked;
            this.limitationSeparator.FlatAppearance.BorderSize = 0;
            this.limitationSeparator.Name = "limitationSeparator";
            this.limitationSeparator.UseVisualStyleBackColor = true;
            this.limitationSeparator.CheckedChanged += new System.EventHandler(this.limitationSeparator_Changed);
            this.limitationSeparator.VisibleChanged += new System.EventHandler(this.limitationSeparator_Changed);
            // 
            // limitationPanel
            // 
            this.limitationPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.limitationPanel.Controls.Add(this.button3);
            this.limitationPanel.Controls.Add(this.label10);
            this.limitationPanel.Controls.Add(this.lowLimitationLabel);
            this.limitationPanel.Controls.Add(this.higherLimitUnitLabel);
            this.limitationPanel.Controls.Add(this.highLimitationLabel);
            this.limitationPanel.Controls.Add(this.lowerLimitUnitLabel);
            this.limitationPanel.Controls.Add(this.lowLimitationUpDown);
            this.limitationPanel.Controls.Add(this.limitationEnabledPanel);
            this.limitationPanel.Controls.Add(this.highLimitationUpDown);
            resources.ApplyResources(this.limitationPanel, "limitationPanel");
            this.limitationPanel.Name = "limitationPanel";
            // 
            // OutputControlPane
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainFlowLayoutPanel);
            this.Controls.Add(this.panel1);
            this.Name = "OutputControlPane";
            this.headerPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
            this.limitationEnabledPanel.ResumeLayout(false);
            this.limitationEnabledPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.highLimitationUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lowLimitationUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fallbackValueUpDown)).EndInit();
            this.assignmentPanel.ResumeLayout(false);
            this.assignmentPanel.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.mainFlowLayoutPanel.ResumeLayout(false);
            this.outputTypePanel.ResumeLayout(false);
            this.outputTypePanel.PerformLayout();
            this.displayPanel.ResumeLayout(false);
            this.displayPanel.PerformLayout();
            this.rupturePanel.ResumeLayout(false);
            this.rupturePanel.PerformLayout();
            this.limitationPanel.ResumeLayout(false);
            this.limitationPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox assignmentComboBox;
        internal TolerantUpDown numericUpDown1;
        private System.Windows.Forms.RadioButton radioButton2;
        private System.Windows.Forms.RadioButton memorizeRadioButton;
        private System.Windows.Forms.Label label3;
        private TolerantUpDown fallbackValueUpDown;
        private System.Windows.Forms.Label label4;
        internal TolerantUpDown numericUpDown4;
        private Infralution.Localization.CultureManager cultureManager1;
        private System.Windows.Forms.Label highLimitationLabel;
        private System.Windows.Forms.Label lowLimitationLabel;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Label outputCaliberLabel;
        private System.Windows.Forms.Label productSerialLabel;
        private System.Windows.Forms.Panel headerPanel;
        private System.Windows.Forms.Button applyButton;
        private System.Windows.Forms.Button synchroButton;
        private System.Windows.Forms.Label productModelLabel;
        internal TolerantUpDown highLimitationUpDown;
        internal TolerantUpDown lowLimitationUpDown;
        private System.Windows.Forms.Panel limitationEnabledPanel;
        private System.Windows.Forms.RadioButton limitationDisabledRadioButton;
        private System.Windows.Forms.RadioButton limitationEnabledRadioButton;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label fallbackUnitLabel;
        private System.Windows.Forms.Panel assignmentPanel;
        private System.Windows.Forms.Label higherLimitUnitLabel;
        private System.Windows.Forms.Label lowerLimitUnitLabel;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label functionListAsterisk;
        private System.Windows.Forms.Label labelApplyedImmediatly;
        private System.Windows.Forms.FlowLayoutPanel mainFlowLayoutPanel;
        private Separator outputTypeSeparator;
        private System.Windows.Forms.Panel outputTypePanel;
        private Separator displaySeparator;
        private System.Windows.Forms.Panel displayPanel;
        private Separator ruptureSeparator;
        private System.Windows.Forms.Panel rupturePanel;
        private Separator limitationSeparator;
        private System.Windows.Forms.Panel limitationPanel;
        private System.Windows.Forms.Label productLabel;
        private System.Windows.Forms.Label fwLabel;
        private System.Windows.Forms.CheckBox OutputOnGrossValueCheckBox;
    }
}
