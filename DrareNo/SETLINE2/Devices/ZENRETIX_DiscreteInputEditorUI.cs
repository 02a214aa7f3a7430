/*
 * Builds and runs the editing panel for one discrete input of a device. The constructor lays out
 * the controls, fills the combo boxes with translated entries, loads the input's stored properties
 * into the controls and shows the parent device's identity. The apply button goes through an
 * IPWFCI object to digitalInputConfig_APPLY, which writes every control back into the input's
 * properties and, when the parent is online, raises sendInputConfig; the editor activity attaches
 * the mapping's WriteInputConfiguration to that event. The synchro button goes through the same
 * object to digitalInputConfig_RESTORE, which reloads the controls from the properties. The
 * decimal-point choice is written to the input at once, and the counter settings are visible only
 * in counting mode.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

using TRANSLATIONS;


namespace DrareNo.SETLINE2.Devices
{
    /// <summary>
    /// Provides the editor User Interface.
    /// </summary>
    public class ZENRETIX_DiscreteInputEditorUI : ConfigurationPanel, IActivityUI
    {
        /// <summary>
        /// Translation string provider.
        /// </summary>
        private readonly Trad m_traduction = new Trad(Thread.CurrentThread.CurrentUICulture);

        /// <summary>
        /// Provides APPLY ROLLBACK CANCEL status for UI. 
        /// </summary>
        private IPWFCI digitalInputConfigChanged;

        //---------------------
        //Editor Input
        //---------------------
        private ZENRETIX_DiscreteInput discreteInput;

        /// <summary>
        /// Color used to highlight invalid inputs.
        /// </summary>
        private Color highlightColor = SystemColors.Highlight;

        /// <summary>
        /// Valid status of the user input.
        /// </summary>
        private bool isValid = true;

        private System.ComponentModel.IContainer components = null;

        private GroupBox inputxGroupBox;
        /// <summary>
        /// Holds every counting setting (direction, scale, reset, alarms, point position);
        /// DisplayCounterPanel shows it only while the input mode is counting.
        /// </summary>
        private Panel counterPanel;
        private ComboBox pointPositionComboBox;
        private Label pointPositionLabel;
        private NumericUpDown alarm2NumericUpDown;
        private Label alarm2Label;
        private NumericUpDown alarm1NumericUpDown;
        private Label alarm1Label;
        private Label alarmsModeLabel;
        private CheckBox resetCounterCheckBox;
        private NumericUpDown resetValueNumericUpDown;
        private NumericUpDown scaleFactorNumericUpDown;
        private Label resetValueLabel;
        private ComboBox alarmsModeComboBox;
        private Label scaleFactorLabel;
        private ComboBox countingDirectionComboBox;
        private Label countingDirectionLabel;
        private Label inputModeLabel;
        private ComboBox inputModeComboBox;
        /// <summary>
        /// Holds the product, model, serial and firmware labels plus headerPanel with the apply and
        /// synchro buttons.
        /// </summary>
        private Panel panel2;
        private Label productLabel;
        private Label productSerialLabel;
        private Panel headerPanel;
        private Button applyButton;
        private Button synchroButton;
        private Label productModelLabel;
        private Label firmwareVersionLabel;

        /// <summary>
        /// Notifies that the input configuration has to be sent to the device.
        /// </summary>
        public event SendInputConfigDelegate sendInputConfig;

        #region UserInterfaceEvents
        public ZENRETIX_DiscreteInputEditorUI(ZENRETIX_DiscreteInput di)
        {
            discreteInput = di;

            InitializeComponent();

            // Runs after InitializeComponent has applied the resource text, so the input's ID is
            // appended to the localized group box caption.
            this.inputxGroupBox.Text += " " + discreteInput.ID.ToString();

            // Must come before InitControlValues: the combo boxes are empty until here, and
            // setting SelectedIndex on an empty ComboBox throws ArgumentOutOfRangeException.
            InitComboBoxElements();
            UpdateProductId();
            InitControlValues();
            // Setting the input mode in InitControlValues may already fire
            // inputModeComboBox_SelectedIndexChanged; calling this again makes the panel's
            // visibility match the loaded mode either way.
            DisplayCounterPanel();
        }

        /// <summary>
        /// The IPWFCI object that both header buttons use is created here, when the control loads,
        /// not in the constructor.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            InitializeIPWFCI();
            Enable();
        }
        #endregion

        private void InitializeIPWFCI()
        {
            // Receives this panel's restore and apply handlers; applyButton_Click and
            // synchroButton_Click reach them through Apply and Restore instead of calling them
            // directly.
            digitalInputConfigChanged = new IPWFCI(digitalInputConfig_RESTORE, digitalInputConfig_APPLY);
        }

        /// <summary>
        /// Starting control values related to defaults, Parameter values on the device.
        /// </summary>
        private void InitControlValues()
        {
            // The stored mode is used directly as the list index, so 0, 1 and 2 must map to
            // disabled, digital input and counting in the order InitComboBoxElements adds them.
            inputModeComboBox.SelectedIndex = (int)discreteInput.inputMode.Value;
            // The direction is stored as a boolean: false becomes index 0 (increase) and true
            // becomes index 1 (decrease), the reverse of the conversion in
            // digitalInputConfig_APPLY.
            countingDirectionComboBox.SelectedIndex = Convert.ToInt32(discreteInput.incrDecr.Value);
            alarmsModeComboBox.SelectedIndex = Convert.ToInt32(discreteInput.prMode.Value);
            // NumericUpDown.Value throws ArgumentOutOfRangeException for values outside Minimum
            // and Maximum, so the stored values must lie within the ranges set in
            // InitializeComponent.
            alarm1NumericUpDown.Value = discreteInput.pr1.Value;
            alarm2NumericUpDown.Value = discreteInput.pr2.Value;
            resetValueNumericUpDown.Value = discreteInput.initValue.Value;
            resetCounterCheckBox.Checked = discreteInput.reset.Value;
            scaleFactorNumericUpDown.Value = discreteInput.scaleFactor.Value;

            // The format string has the form "F" plus one digit; for "F3" the second character '3'
            // gives index 3, "X.000". Selecting that index fires
            // pointPositionComboBox_SelectedIndexChanged, which sets three decimal places and
            // writes "F3" back.
            char formatedValueDecimals = discreteInput.FormattedValueDecimalsProperty.Value[1];
            pointPositionComboBox.SelectedIndex = (int)Char.GetNumericValue(formatedValueDecimals); //"F%d"
        }

        /// <summary>
        /// Initializing comboBoxes with Translation Elements.
        /// </summary>
        private void InitComboBoxElements()
        {
            //Input mode comboBox elements
            inputModeComboBox.Items.AddRange(new object[] { 
                Trad.GetString("ZENRETIX_INPUT_DISABLED"),
                Trad.GetString("ZENRETIX_DIGITAL_INPUT"),
                Trad.GetString("ZENRETIX_COUNTING")});

            //Counting direction comboBox elements
            countingDirectionComboBox.Items.AddRange(new object[] {
                m_traduction.inputs(Trad.input.INCREASE),
                m_traduction.inputs(Trad.input.DECREASE) });

            //Alarms comboBox elements
            alarmsModeComboBox.Items.AddRange(new object[] { 
                Trad.GetString("ZENRETIX_ALARMS_DISABLED"),
                Trad.GetString("ZENRETIX_ALARMS_USED_WITHOUT_RESET"),
                Trad.GetString("ZENRETIX_ALARMS_USED_WITH_RESET")});

            //Point position comboBox elements
            pointPositionComboBox.Items.AddRange(new object[] { "X", "X.0", "X.00", "X.000", "X.0000" });

            // Default of two decimals; pointPositionComboBox_SelectedIndexChanged is detached here so
            // the stored setting is left as it is until InitControlValues reads it.
            pointPositionComboBox.SelectedIndexChanged -= pointPositionComboBox_SelectedIndexChanged;
            // Index 2, "X.00", agrees with the DecimalPlaces of 2 that InitializeComponent gives
            // the four numeric boxes.
            pointPositionComboBox.SelectedItem = pointPositionComboBox.Items[2];
            // Reattached so that the selection made by InitControlValues and later user choices
            // update the decimal places and the stored format.
            pointPositionComboBox.SelectedIndexChanged += pointPositionComboBox_SelectedIndexChanged;
        }



        private void DisplayCounterPanel()
        {
            // Index 2 is the third entry added by InitComboBoxElements, the counting mode.
            if (inputModeComboBox.SelectedIndex == (int)0x02) //Counting
            {
                counterPanel.Visible = true;
            }
            else
            {
                counterPanel.Visible = false;
            }
        }

        /// <summary>
        /// Update the product designation view with productModel, productSerial and firmwareVersion
        /// </summary>
        private void UpdateProductId()
        {
            productLabel.Text = discreteInput.Parent.ShortProductDesignation;
            productModelLabel.Text = discreteInput.Parent.Identity.ProductModel;
            productSerialLabel.Text = discreteInput.Parent.Identity.SerialNumberProperty.Value;
            // Without a firmware version the label is blanked instead of showing a bare "f/w "
            // prefix.
            if (discreteInput.Parent.Identity.FirmwareVersionProperty.Value != null)
            {
                firmwareVersionLabel.Text = "f/w " + discreteInput.Parent.Identity.FirmwareVersionProperty.Value;
            }
            else
            {
                firmwareVersionLabel.Text = "";
            }
        }

        private void SendInputConfiguration()
        {
            // Raises the event with the input's ID and true; the only caller runs it only while
            // the parent device is online, the same condition under which the editor activity
            // subscribes the mapping's writer.
            this.sendInputConfig(this.discreteInput.ID, true);

            this.discreteInput.Parent.UpdateSupervisionActivity();
        }

        #region EventsInputEditor

        #region HeaderPanel
        private void applyButton_Click(object sender, EventArgs e)
        {
            // Writes the form into the input's properties, and sends them when online, before the
            // wait dialog appears.
            digitalInputConfigChanged.Apply();
            if (discreteInput.Parent.Online == true)
            {
                // Show And Hide PleaseWaitDialog after one Second
                PleaseWaitDialog pwd = new PleaseWaitDialog(Trad.GetString("IXL_PLEASE_WAIT_UPLOADING"), this.ParentForm);
                pwd.Show();
                // The dialog stays up for a fixed second while this handler blocks the UI thread.
                Thread.Sleep(1000);
                pwd.Close();
            }

            // Clearing the box after Apply makes a reset a one-time request: if the user checks it
            // and applies, reset is stored as true; the next Apply stores false unless it is
            // checked again.
            resetCounterCheckBox.Checked = false;
        }

        private void synchroButton_Click(object sender, EventArgs e)
        {
            // Discards unapplied edits by reloading the controls from the input's stored
            // properties.
            digitalInputConfigChanged.Restore();
        }
        #endregion

        #region EditorPanel
        /// <summary>
        /// The index equals the number of decimals, so index 3 ("X.000") gives three decimal places
        /// on every numeric box and stores "F3". Unlike the other settings this is stored at once,
        /// not through Apply, and digitalInputConfig_RESTORE leaves it unchanged.
        /// </summary>
        private void pointPositionComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Change NumericUpDown with respect to pointPositionComboBox : 0, 1, 2, 3, 4
            scaleFactorNumericUpDown.DecimalPlaces = pointPositionComboBox.SelectedIndex;
            resetValueNumericUpDown.DecimalPlaces = pointPositionComboBox.SelectedIndex;
            alarm1NumericUpDown.DecimalPlaces = pointPositionComboBox.SelectedIndex;
            alarm2NumericUpDown.DecimalPlaces = pointPositionComboBox.SelectedIndex;
            
            discreteInput.FormattedValueDecimalsProperty.Update("F" + pointPositionComboBox.SelectedIndex.ToString());
        }
        #endregion

        #endregion

        #region IActivity
        /// <summary>
        /// Apply settings to all objects of the same type
        /// </summary>
        public virtual void ApplyToAll() { }

        /// <summary>
        /// Cancel settings to all objects of the same type
        /// </summary>
        public virtual void CancelToAll() { }

        /// <summary>
        /// Gets or sets the color used to highlight invalid inputs.
        /// </summary>
        public virtual Color HighlightColor
        {
            get { return highlightColor; }
            set { highlightColor = value; }
        }

        /// <summary>
        /// Notifies whenever the Valid attribute changes
        /// </summary>
        public event EventHandler ValidityChanged;

        /// <summary>
        /// Gets or sets the valid status of this part of the user interface (user input).
        /// </summary>
        public bool Valid
        {
            get { return isValid; }
            protected set
            {
                // The event is raised only on an actual change of value.
                if (isValid != value)
                {
                    this.OnValidityChanged();
                    isValid = value;
                }
            }
        }

        /// <summary>
        /// Raises the ValidityChanged event and forwards it to the outside.
        /// </summary>
        private void OnValidityChanged()
        {
            // With no subscribers the change is not reported anywhere.
            if (ValidityChanged != null)
            {
                ValidityChanged(this, EventArgs.Empty);
            }
        }
        #endregion

        #region OPERATION MODE CHANGED

        /// <summary>
        /// Shows or hides the counter configuration when the operation mode changes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void inputModeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            DisplayCounterPanel();
        }

        #endregion

        #region DELEGATE FUNCTION CALLED BY IPWFCI
        /// <summary>
        /// Restore from Form
        /// </summary>
        private void digitalInputConfig_RESTORE(object sender)
        {
            // Changing the mode here fires inputModeComboBox_SelectedIndexChanged, so the counter
            // panel's visibility follows the restored mode.
            inputModeComboBox.SelectedIndex = Convert.ToInt32(discreteInput.inputMode.Value);
            countingDirectionComboBox.SelectedIndex = Convert.ToInt32(discreteInput.incrDecr.Value);
            scaleFactorNumericUpDown.Value = discreteInput.scaleFactor.Value;
            resetValueNumericUpDown.Value = discreteInput.initValue.Value;
            resetCounterCheckBox.Checked = discreteInput.reset.Value;
            alarmsModeComboBox.SelectedIndex = Convert.ToInt32(discreteInput.prMode.Value);
            alarm1NumericUpDown.Value = discreteInput.pr1.Value;
            alarm2NumericUpDown.Value = discreteInput.pr2.Value;
        }

        /// <summary>
        /// Apply to Form
        /// </summary>
        private void digitalInputConfig_APPLY(object sender)
        {
            // Each control is written back to its property in the same index and value mapping
            // InitControlValues used to read it.
            discreteInput.inputMode.Update(inputModeComboBox.SelectedIndex);
            // Index 0 (increase) becomes false and index 1 (decrease) becomes true.
            discreteInput.incrDecr.Update(Convert.ToBoolean(countingDirectionComboBox.SelectedIndex));
            discreteInput.scaleFactor.Update(scaleFactorNumericUpDown.Value);
            discreteInput.initValue.Update(resetValueNumericUpDown.Value);
            discreteInput.reset.Update(resetCounterCheckBox.Checked);
            discreteInput.prMode.Update(alarmsModeComboBox.SelectedIndex);
            discreteInput.pr1.Update(alarm1NumericUpDown.Value);
            discreteInput.pr2.Update(alarm2NumericUpDown.Value);

            // Offline, the new values are only kept in the input's properties; nothing is sent.
            if (discreteInput.Parent.Online == true)
            {
                SendInputConfiguration();
            }
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Builds the layout, takes text and positions from the localized resources, and wires the
        /// only SelectedIndexChanged and Click handlers in this panel; the pointPosition handler
        /// wired here is why InitComboBoxElements detaches it while setting the default.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ZENRETIX_DiscreteInputEditorUI));
            this.inputxGroupBox = new System.Windows.Forms.GroupBox();
            this.counterPanel = new System.Windows.Forms.Panel();
            this.pointPositionComboBox = new System.Windows.Forms.ComboBox();
            this.pointPositionLabel = new System.Windows.Forms.Label();
            this.alarm2NumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.alarm2Label = new System.Windows.Forms.Label();
            this.alarm1NumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.alarm1Label = new System.Windows.Forms.Label();
            this.alarmsModeLabel = new System.Windows.Forms.Label();
            this.resetCounterCheckBox = new System.Windows.Forms.CheckBox();
            this.resetValueNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.scaleFactorNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.resetValueLabel = new System.Windows.Forms.Label();
            this.alarmsModeComboBox = new System.Windows.Forms.ComboBox();
            this.scaleFactorLabel = new System.Windows.Forms.Label();
            this.countingDirectionComboBox = new System.Windows.Forms.ComboBox();
            this.countingDirectionLabel = new System.Windows.Forms.Label();
            this.inputModeLabel = new System.Windows.Forms.Label();
            this.inputModeComboBox = new System.Windows.Forms.ComboBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.firmwareVersionLabel = new System.Windows.Forms.Label();
            this.productLabel = new System.Windows.Forms.Label();
            this.productSerialLabel = new System.Windows.Forms.Label();
            this.headerPanel = new System.Windows.Forms.Panel();
            this.applyButton = new System.Windows.Forms.Button();
            this.synchroButton = new System.Windows.Forms.Button();
            this.productModelLabel = new System.Windows.Forms.Label();
            this.inputxGroupBox.SuspendLayout();
            this.counterPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.alarm2NumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.alarm1NumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.resetValueNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.scaleFactorNumericUpDown)).BeginInit();
            this.panel2.SuspendLayout();
            this.headerPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // inputxGroupBox
            // 
            this.inputxGroupBox.Controls.Add(this.counterPanel);
            this.inputxGroupBox.Controls.Add(this.inputModeLabel);
            this.inputxGroupBox.Controls.Add(this.inputModeComboBox);
            resources.ApplyResources(this.inputxGroupBox, "inputxGroupBox");
            this.inputxGroupBox.Name = "inputxGroupBox";
            this.inputxGroupBox.TabStop = false;
            // 
            // counterPanel
            // 
            this.counterPanel.Controls.Add(this.pointPositionComboBox);
            this.counterPanel.Controls.Add(this.pointPositionLabel);
            this.counterPanel.Controls.Add(this.alarm2NumericUpDown);
            this.counterPanel.Controls.Add(this.alarm2Label);
            this.counterPanel.Controls.Add(this.alarm1NumericUpDown);
            this.counterPanel.Controls.Add(this.alarm1Label);
            this.counterPanel.Controls.Add(this.alarmsModeLabel);
            this.counterPanel.Controls.Add(this.resetCounterCheckBox);
            this.counterPanel.Controls.Add(this.resetValueNumericUpDown);
            this.counterPanel.Controls.Add(this.scaleFactorNumericUpDown);
            this.counterPanel.Controls.Add(this.resetValueLabel);
            this.counterPanel.Controls.Add(this.alarmsModeComboBox);
            this.counterPanel.Controls.Add(this.scaleFactorLabel);
            this.counterPanel.Controls.Add(this.countingDirectionComboBox);
            this.counterPanel.Controls.Add(this.countingDirectionLabel);
            resources.ApplyResources(this.counterPanel, "counterPanel");
            this.counterPanel.Name = "counterPanel";
            // 
            // pointPositionComboBox
            // 
            this.pointPositionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.pointPositionComboBox, "pointPositionComboBox");
            this.pointPositionComboBox.FormattingEnabled = true;
            this.pointPositionComboBox.Name = "pointPositionComboBox";
            this.pointPositionComboBox.SelectedIndexChanged += new System.EventHandler(this.pointPositionComboBox_SelectedIndexChanged);
            // 
            // pointPositionLabel
            // 
            resources.ApplyResources(this.pointPositionLabel, "pointPositionLabel");
            this.pointPositionLabel.Name = "pointPositionLabel";
            // 
            // alarm2NumericUpDown
            // 
            this.alarm2NumericUpDown.CausesValidation = false;
            this.alarm2NumericUpDown.DecimalPlaces = 2;
            resources.ApplyResources(this.alarm2NumericUpDown, "alarm2NumericUpDown");
            this.alarm2NumericUpDown.Maximum = new decimal(new int[] { 1215752192, 23, 0, 0 });
            this.alarm2NumericUpDown.Minimum = new decimal(new int[] { 1215752192, 23, 0, -2147483648 });
            this.alarm2NumericUpDown.Name = "alarm2NumericUpDown";
            // 
            // alarm2Label
            // 
            resources.ApplyResources(this.alarm2Label, "alarm2Label");
            this.alarm2Label.Name = "alarm2Label";
            // 
            // alarm1NumericUpDown
            // 
            this.alarm1NumericUpDown.CausesValidation = false;
            this.alarm1NumericUpDown.DecimalPlaces = 2;
            resources.ApplyResources(this.alarm1NumericUpDown, "alarm1NumericUpDown");
            this.alarm1NumericUpDown.Maximum = new decimal(new int[] { 1215752192, 23, 0, 0 });
            this.alarm1NumericUpDown.Minimum = new decimal(new int[] { 1215752192, 23, 0, -2147483648 });
            this.alarm1NumericUpDown.Name = "alarm1NumericUpDown";
            // 
            // alarm1Label
            // 
            resources.ApplyResources(this.alarm1Label, "alarm1Label");
            this.alarm1Label.Name = "alarm1Label";
            // 
            // alarmsModeLabel
            // 
            resources.ApplyResources(this.alarmsModeLabel, "alarmsModeLabel");
            this.alarmsModeLabel.Name = "alarmsModeLabel";
            // 
            // resetCounterCheckBox
            // 
            resources.ApplyResources(this.resetCounterCheckBox, "resetCounterCheckBox");
            this.resetCounterCheckBox.Name = "resetCounterCheckBox";
            this.resetCounterCheckBox.UseVisualStyleBackColor = true;
            // 
            // resetValueNumericUpDown
            // 
            this.resetValueNumericUpDown.CausesValidation = false;
            this.resetValueNumericUpDown.DecimalPlaces = 2;
            resources.ApplyResources(this.resetValueNumericUpDown, "resetValueNumericUpDown");
            this.resetValueNumericUpDown.Maximum = new decimal(new int[] { 1215752192, 23, 0, 0 });
            this.resetValueNumericUpDown.Minimum = new decimal(new int[] { 1215752192, 23, 0, -2147483648 });
            this.resetValueNumericUpDown.Name = "resetValueNumericUpDown";
            // 
            // scaleFactorNumericUpDown
            // 
            this.scaleFactorNumericUpDown.CausesValidation = false;
            this.scaleFactorNumericUpDown.DecimalPlaces = 2;
            resources.ApplyResources(this.scaleFactorNumericUpDown, "scaleFactorNumericUpDown");
            this.scaleFactorNumericUpDown.Maximum = new decimal(new int[] { 1215752192, 23, 0, 0 });
            this.scaleFactorNumericUpDown.Minimum = new decimal(new int[] { 1215752192, 23, 0, -2147483648 });
            this.scaleFactorNumericUpDown.Name = "scaleFactorNumericUpDown";
            // 
            // resetValueLabel
            // 
            resources.ApplyResources(this.resetValueLabel, "resetValueLabel");
            this.resetValueLabel.Name = "resetValueLabel";
            // 
            // alarmsModeComboBox
            // 
            this.alarmsModeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.alarmsModeComboBox, "alarmsModeComboBox");
            this.alarmsModeComboBox.FormattingEnabled = true;
            this.alarmsModeComboBox.Name = "alarmsModeComboBox";
            // 
            // scaleFactorLabel
            // 
            resources.ApplyResources(this.scaleFactorLabel, "scaleFactorLabel");
            this.scaleFactorLabel.Name = "scaleFactorLabel";
            // 
            // countingDirectionComboBox
            // 
            this.countingDirectionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.countingDirectionComboBox, "countingDirectionComboBox");
            this.countingDirectionComboBox.FormattingEnabled = true;
            this.countingDirectionComboBox.Name = "countingDirectionComboBox";
            // 
            // countingDirectionLabel
            // 
            resources.ApplyResources(this.countingDirectionLabel, "countingDirectionLabel");
            this.countingDirectionLabel.Name = "countingDirectionLabel";
            // 
            // inputModeLabel
            // 
            resources.ApplyResources(this.inputModeLabel, "inputModeLabel");
            this.inputModeLabel.Name = "inputModeLabel";
            // 
            // inputModeComboBox
            // 
            this.inputModeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.inputModeComboBox, "inputModeComboBox");
            this.inputModeComboBox.FormattingEnabled = true;
            this.inputModeComboBox.Name = "inputModeComboBox";
            this.inputModeComboBox.SelectedIndexChanged += new System.EventHandler(this.inputModeComboBox_SelectedIndexChanged);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.firmwareVersionLabel);
            this.panel2.Controls.Add(this.productLabel);
            this.panel2.Controls.Add(this.productSerialLabel);
            this.panel2.Controls.Add(this.headerPanel);
            this.panel2.Controls.Add(this.productModelLabel);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // firmwareVersionLabel
            // 
            resources.ApplyResources(this.firmwareVersionLabel, "firmwareVersionLabel");
            this.firmwareVersionLabel.ForeColor = System.Drawing.Color.DodgerBlue;
            this.firmwareVersionLabel.Name = "firmwareVersionLabel";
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
            // ZENRETIX_DiscreteInputEditorUI
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.inputxGroupBox);
            this.Name = "ZENRETIX_DiscreteInputEditorUI";
            this.inputxGroupBox.ResumeLayout(false);
            this.inputxGroupBox.PerformLayout();
            this.counterPanel.ResumeLayout(false);
            this.counterPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.alarm2NumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.alarm1NumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.resetValueNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.scaleFactorNumericUpDown)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.headerPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

    }
}
