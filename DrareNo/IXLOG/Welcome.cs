/*
 * Runs the main menu of a device configuration tool and the whole life of one device session on a
 * shared ribbon. The constructor adds the fixed buttons, and Start shows the startup set. A
 * session begins when the offline model chooser, the online wizard or a file load assigns
 * myDevice; RegisterDeviceEvents then subscribes to the device, and RefreshRibbonCallback, through
 * SetupRibbonForConfiguration and CreateDeviceButtons, inserts one button per channel, tagged with
 * that channel's editor activity. Tab changes check the matching button, and every selection or
 * dialog change recomputes the device's two polling flags. Checking the welcome button ends the
 * session in reverse order: unregister, delete buttons, dispose, null. The shared state is
 * myDevice, the online token in deviceOnlineGuid and the serial-number and model locks that force
 * the device offline when a different unit answers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;
using System.Text;

using System.Reflection;
using DrareNo.SETLINE2;
using System.Xml;
using System.Text.RegularExpressions;
using DrareNo.SETLINE2.Devices;


namespace DrareNo.IXLOG
{
    /// <summary>
    /// Subclasses supply the connection types, device types, detection helpers, colours, names and
    /// misc panels through the abstract members below. Every ribbon, wizard, load, save and print
    /// step in this class is built on those members.
    /// </summary>
    public abstract class Welcome : Activity
    {
        /// <summary>
        /// Returned by XmlTagName as the tag name of this activity.
        /// </summary>
        public const string ACTIVITY_NAME = "welcome";

        /// <summary> This event notifies that the configuration session of a new device begins. <br />Note: it can be raised multiple times! </summary>
        public event EventHandler ConfigurationStarted;
        /// <summary>
        /// Raised at the end of SetupRibbonForStartup, after the ribbon has been put back into its
        /// startup layout and its layout resumed.
        /// </summary>
        public event EventHandler ReturnedToMainMenu;

        /// <summary>
        /// Created each time the simulation check box becomes checked, and closed and disposed when
        /// it is unchecked. MustPollVariables and MustPollConfiguration both read its Visible flag,
        /// so an open simulation dialog keeps both kinds of polling running.
        /// </summary>
        private SimulationValueDialog m_simulationDialog = null;
        /// <summary>
        /// Replaced by a new dialog each time the misc button becomes checked. While it is visible
        /// and not closing, MustPollConfiguration keeps configuration polling on.
        /// </summary>
        private ConfigureDeviceDialog m_miscConfigDialog = null;

        /// <summary>
        /// Stream handed to the online or upload path by TcpConfigWizard. Its inter-frame delay is
        /// set again before each use, and it is disposed only in Dispose.
        /// </summary>
        internal readonly TcpClient tcpClientStream = new TcpClient();
        /// <summary>
        /// Stream handed to the online or upload path by SerialConfigWizard. It lives as long as
        /// this instance and is disposed in Dispose.
        /// </summary>
        internal readonly SerialPort comPortStream = new SerialPort();

        private readonly Ribbon mainRibbon;
        private readonly MainWindow mainWindow;
        private readonly WelcomeUI welcomeUI;

        /// <summary>
        /// True when the constructor's initializer is already a device. Such an instance creates no
        /// welcome, online, connection-arrow, offline or website button, skips the desktop shortcut
        /// and shows no pop-up when polling fails.
        /// </summary>
        private readonly bool isIxlineSlave;
        /// <summary>
        /// Created the first time SelectDefaultActivity finds an offline device with neither analog
        /// nor discrete input buttons, then reused, so the main window always has an activity to
        /// bring to front.
        /// </summary>
        private DummyActivity dummyActivity;

        /// <summary>
        /// Device of the current session, null while the startup menu is shown. It is set by the
        /// model chooser, the online wizard or Load, and it is cleared only by the welcome button's
        /// handler.
        /// </summary>
        protected internal ZENRETIX_ModbusBasedDevice myDevice;

        /// <summary>
        /// Shared by every ribbon button. Each removal path sets a button's tip to null before
        /// removing the button, so the tool tip keeps no reference to a disposed control.
        /// </summary>
        protected ToolTip ribbonToolTip;
        private BlackRadioButton welcomeRB;
        private BlackRadioButton loadRB;
        private BlackButton onlineConfRB;
        private BlackButton comSelectRB;
        private BlackButton offlineConfRB;
        private BlackRadioButton websiteRB;
        private BlackRadioButton functionRB;
        private BlackRadioButton miscRB;
        private BlackRadioButton saveRB;
        private BlackRadioButton printRB;
        private BlackButton compareRB;
        private BlackRadioButton uploadRB;
        private BlackRadioButton supervRB;
        private BlackRadioButton helpRB;
        /// <summary>
        /// Its Checked state follows SimulationEnabledProperty_PropertyUpdated: it is true while
        /// the device is online and any analog input or relay asks for simulation. Checking it
        /// opens the simulation dialog.
        /// </summary>
        protected BlackCheckBox simulRB;
        /// <summary>
        /// The four channel lists hold one button per possible channel in channel order, so channel
        /// n sits at index n - 1. Each button's Tag is the editor activity that the click brings to
        /// front.
        /// </summary>
        private readonly List<BlackRadioButton> analogInputsRB = new List<BlackRadioButton>();
        private readonly List<BlackRadioButton> discreteInputsRB = new List<BlackRadioButton>();
        private readonly List<BlackRadioButton> alarmRelaysRB = new List<BlackRadioButton>();
        private readonly List<BlackRadioButton> analogOutputsRB = new List<BlackRadioButton>();

        protected readonly TRANSLATIONS.Trad m_traduction;
        /// <summary>
        /// Added to the main window's status strip only for devices that have switches. It is
        /// removed and disposed in UnregisterDeviceEvents.
        /// </summary>
        private ToolStripSwitchesPreview switchesPreview = null;
        /// <summary>
        /// Serial number captured when the device goes online and cleared when it goes offline. A
        /// serial number read later that differs from it forces the device offline.
        /// </summary>
        private string serialNumberLock = null;
        /// <summary>
        /// Model expected from the device while online. DoUploadConfig and LoadOnline set it. The
        /// model chooser, the online wizard and LoadOffline clear it. A different model read online
        /// forces the device offline and writes this value back.
        /// </summary>
        private string productModelLock = null;
        /// <summary>
        /// Token returned by myDevice.GoOnline and needed by GoOffline. Guid.Empty means this
        /// instance holds no online session; SetOnlineState and Dispose test it before switching.
        /// </summary>
        private System.Guid deviceOnlineGuid = Guid.Empty;

        #region ========== Surcharges ==========

        /// <summary>
        /// Read by SupportsConnectionType, FindConnections and AutoDetectDevice. An entry equal to
        /// TcpClient or SerialPort adds the alternative-connection arrow and its wizards.
        /// </summary>
        protected abstract Type[] SupportedConnectionTypes { get; }
        protected abstract Type[] SupportedDeviceTypes { get; }
        /// <summary>
        /// Each helper runs twice in a search: AutoDetect1Helper in FindConnections collects
        /// connections and errors, then AutoDetect2Helper in AutoDetectDevice probes them once for
        /// every connection type.
        /// </summary>
        protected abstract AutoDetectHelper[] AutoDetectHelpers { get; }

        protected abstract string DeviceName { get; }
        protected abstract string CableName { get; }
        /// <summary>
        /// Shown by OfflineConfigWizard. When it closes with OK, its SelectedModel becomes
        /// myDevice.
        /// </summary>
        protected abstract ModelChooser CreateModelChooser();
        protected abstract void OpenFAQ();

        /// <summary>
        /// The main colours are applied to the ribbon whenever the device's Online property
        /// changes. The sub colours become the highlight colour of the editors in
        /// CreateDeviceButtons.
        /// </summary>
        public abstract Color MainRibbonOfflineColor { get; }
        public abstract Color SubRibbonOfflineColor { get; }
        public abstract Color MainRibbonOnlineColor { get; }
        public abstract Color SubRibbonOnlineColor { get; }
        /// <summary>
        /// Called every time the misc button is checked, so every misc dialog gets a new set of
        /// panels.
        /// </summary>
        protected abstract List<ConfigurationPanel> GetMiscPanels();
        /// <summary>
        /// Extension without its dot. It is used in the open and save dialog filters and by
        /// MakeSaveFilename, which adds the dot.
        /// </summary>
        public abstract string LoadSaveFileExtension { get; }
        
        #endregion

        /// <summary>
        /// The order of steps matters: isIxlineSlave must be set before InitializeRibbon because it
        /// decides which buttons exist, and CultureChanged runs last because it sets tool tips on
        /// those buttons through ribbonToolTip.
        /// </summary>
        public Welcome(MainWindow mainWindow, Ribbon ribbon, Image banner, object initializer)
        {
            this.mainWindow = mainWindow;
            // Translation object for the current UI culture. Here it supplies the function
            // button's tool tip.
            this.m_traduction = new TRANSLATIONS.Trad(System.Threading.Thread.CurrentThread.CurrentUICulture);

            this.isIxlineSlave = (initializer is ZENRETIX_ModbusBasedDevice);
            this.welcomeUI = new WelcomeUI(this, banner, initializer);
            this.mainRibbon = ribbon;
            this.InitializeRibbon();

            // Shortcut creation is skipped for an ixline slave. Any exception it throws is
            // swallowed, so a build without ClickOnce deployment still opens.
            if (!IsIxlineSlave)
            {
                try
                {
                    CreateShortcutOnFirstRun();
                }
                catch
                {
                }
            }

            // The main window calls this question when it leaves an activity that is not safe to
            // switch. The answer applies or discards the pending edits in every editor listed on
            // the ribbon.
            MainWindow.AskIfActivityIsSafeToSwitchDelegate = new MainWindow.AskIfActivityIsSafeToSwitch(AskIfActivityIsSafeToSwitch);

            // A new instance starts with the offline ribbon colour. OnlineProperty_PropertyUpdated
            // changes it later.
            this.UpdateRibbonBackColor(MainRibbonOfflineColor);

            // Every fixed button stays hidden until Start checks the welcome button and
            // SetupRibbonForStartup shows the startup set.
            HideFixedButtons();

            CultureChanged();
        }

        /// <summary>
        /// A method of its own, so that where System.Deployment has no ClickOnce types (Mono's is
        /// empty) the failure to load them is thrown inside the caller's try as well.
        /// </summary>
        private static void CreateShortcutOnFirstRun()
        {
            // CurrentDeployment throws when the application was not started through ClickOnce
            // deployment. The constructor's empty catch absorbs that.
            System.Deployment.Application.ApplicationDeployment ad = System.Deployment.Application.ApplicationDeployment.CurrentDeployment;
            // IsFirstRun is true only on the first run after an install or update, so the shortcut
            // is created once per deployment.
            if (ad.IsFirstRun)
            {
                SystemToolkit.CreateDesktopShortcut();
            }
        }

        public MainWindow MainWindow
        {
            get { return mainWindow; }
        }

        private bool IsIxlineSlave
        {
            get { return this.isIxlineSlave; }
        }

        private bool SupportsTcpClient
        {
            // Exact type match through SupportsConnectionType. A subclass of TcpClient listed in
            // SupportedConnectionTypes does not count.
            get { return this.SupportsConnectionType(typeof(TcpClient)); }
        }

        private bool SupportsSerialPort
        {
            get { return this.SupportsConnectionType(typeof(SerialPort)); }
        }

        #region ======================== Ribbon ========================

        /// <summary>
        /// Adds the fixed buttons in a fixed order. CreateDeviceButtons inserts the channel buttons
        /// at a fixed index, so that index depends on this order. For a non-slave with a connection
        /// arrow, five buttons come first: welcome, load, online, arrow and offline.
        /// </summary>
        private void InitializeRibbon()
        {
            // Keeps the checked ribbon button in step with the selected tab through
            // RefreshRibbonSelection.
            MainWindow.SelectedActivityChanged += new TabControlEventHandler(MainWindow_SelectedActivityChanged);

            this.mainRibbon.BackgroundImage = BrandManager.GetBitmap("ribbonDecoration");
            this.mainRibbon.BackgroundImageLayout = ImageLayout.None;

            this.ribbonToolTip = new ToolTip();
            // Tips show at once; the pop-up delay stays positive (Mono's timer refuses 0).
            this.ribbonToolTip.InitialDelay = 0;

            if (!IsIxlineSlave)
            {
                welcomeRB = new BlackRadioButton();
                welcomeRB.Name = "welcome_button";
                welcomeRB.Image = (Image)IxlogResources.Home;
                // With the Welcome activity as its Tag, RefreshRibbonSelection checks this button
                // whenever the Welcome tab is selected. That check runs welcomeRB_CheckedChanged,
                // which ends the session.
                welcomeRB.Tag = this;
                // Radio buttons do not check themselves on click. Their checked state is set from
                // the selected activity in RefreshRibbonSelection.
                welcomeRB.AutoCheck = false;
                welcomeRB.Click += ribbonRadioButton_Clicked;
                welcomeRB.CheckedChanged += welcomeRB_CheckedChanged;
                mainRibbon.Add(welcomeRB);
            }

            loadRB = new BlackRadioButton();
            loadRB.Image = (Image)IxlogResources.Load;
            loadRB.Click += loadRB_Click;
            loadRB.AutoCheck = false;
            mainRibbon.Add(loadRB);

            if (!IsIxlineSlave)
            {
                // Created for every non-slave instance but added to the ribbon only when a serial
                // or TCP connection is supported.
                comSelectRB = new BlackButton();
                comSelectRB.Name = "alternative_connection_button";
            
                onlineConfRB = new BlackButton();
                onlineConfRB.Name = "start_online_configuration_button";
                onlineConfRB.Image = (Image)IxlogResources.Online;
                onlineConfRB.Click += onlineConfRB_Click;
                mainRibbon.Add(onlineConfRB);

                if (SupportsSerialPort || SupportsTcpClient)
                {
                    comSelectRB.Image = (Image)IxlogResources.down;
                    comSelectRB.Click += comSelectRB_Click;
                    mainRibbon.Add(comSelectRB);

                    // The arrow is enslaved to the online button in the same way that the compare
                    // arrow is enslaved to the print button below.
                    onlineConfRB.Enslave(comSelectRB);
                }
            }

            if(!IsIxlineSlave)
            {
                offlineConfRB = new BlackButton();
                offlineConfRB.Name = "start_offline_configuration_button";
                offlineConfRB.Image = (Image)IxlogResources.Offline;
                offlineConfRB.Click += offlineConfRB_Click;
                mainRibbon.Add(offlineConfRB);
            }

            saveRB = new BlackRadioButton();
            saveRB.Image = (Image)IxlogResources.Save;
            saveRB.Click += saveRB_Click;
            saveRB.AutoCheck = false;
            mainRibbon.Add(saveRB);

            printRB = new BlackRadioButton();
            printRB.Name = "print_configuration_button";
            printRB.Image = IxlogResources.Print;
            printRB.Click += printRB_Click;
            printRB.AutoCheck = false;
            mainRibbon.Add(printRB);

            // Opens the print menu strip holding the two compare entries; compareRB_Click enables
            // them.
            compareRB = new BlackButton();
            compareRB.Name = "compare_configuration_button";
            compareRB.Image = (Image)IxlogResources.down;
            compareRB.Click += compareRB_Click;
            mainRibbon.Add(compareRB);

            printRB.Enslave(compareRB);

            uploadRB = new BlackRadioButton();
            uploadRB.Name = "upload_configuration_button";
            uploadRB.Image = IxlogResources.Upload;
            uploadRB.Click += uploadRB_Click;
            uploadRB.AutoCheck = false;

            // Without a connection arrow there is nothing to enslave the upload button to, and a
            // slave never has an arrow.
            if (!IsIxlineSlave && (SupportsSerialPort || SupportsTcpClient))
            {
                uploadRB.Enslave(comSelectRB);
            }

            mainRibbon.Add(uploadRB);

            if (!IsIxlineSlave)
            {
                websiteRB = new BlackRadioButton();
                websiteRB.Image = (Image)IxlogResources.www;
                websiteRB.Click += websiteRB_Click;
                websiteRB.AutoCheck = false;
                mainRibbon.Add(websiteRB);
            }

            helpRB = new BlackRadioButton();
            helpRB.Image = IxlogResources.Help;
            helpRB.Click += helpRB_Click;
            helpRB.AutoCheck = false;
            mainRibbon.Add(helpRB);

            if (!IsIxlineSlave)
            {
                onlineConfRB.VisibleChanged += onlineConfRB_VisibleChanged;
                uploadRB.VisibleChanged += onlineConfRB_VisibleChanged;
            }
        }

        /// <summary>
        /// Hides the fixed buttons during construction. The help, compare and arrow buttons are
        /// left as they are. The null checks cover the buttons an ixline slave never creates.
        /// </summary>
        internal void HideFixedButtons()
        {
            this.mainRibbon.SuspendLayout();

            if (this.welcomeRB != null)
            {
                this.welcomeRB.Visible = false;
            }
            if (this.loadRB != null)
            {
                this.loadRB.Visible = false;
            }

            if (this.onlineConfRB != null)
            {
                this.onlineConfRB.Visible = false;
            }

            if (this.offlineConfRB != null)
            {
                this.offlineConfRB.Visible = false;
            }

            if (this.websiteRB != null)
            {
                this.websiteRB.Visible = false;
            }

            if (this.saveRB != null)
            {
                this.saveRB.Visible = false;
            }

            if (this.printRB != null)
            {
                this.printRB.Visible = false;
            }
            
            if (this.uploadRB != null)
            {
                this.uploadRB.Visible = false;
            }

            this.mainRibbon.ResumeLayout();
        }

        /// <summary>
        /// Startup layout: welcome, load, offline, website and online are shown, while save, print
        /// and upload are hidden because they need a device. ReturnedToMainMenu fires after the
        /// layout resumes.
        /// </summary>
        private void SetupRibbonForStartup()
        {
            this.mainRibbon.SuspendLayout();

            if (this.welcomeRB != null)
            {
                this.welcomeRB.Visible = true;
            }

            if (this.loadRB != null)
            {
                this.loadRB.Visible = true;
            }

            if (this.offlineConfRB != null)
            {
                this.offlineConfRB.Visible = true;
            }

            if (this.websiteRB != null)
            {
                this.websiteRB.Visible = true;
            }

            if (this.saveRB != null)
            {
                this.saveRB.Visible = false;
            }

            if (this.printRB != null)
            {
                this.printRB.Visible = false;
            }

            if (this.uploadRB != null)
            {
                this.uploadRB.Visible = false;
            }

            if (this.onlineConfRB != null)
            {
                this.onlineConfRB.Visible = true;
            }

            this.mainRibbon.ResumeLayout();

            if (ReturnedToMainMenu != null)
                ReturnedToMainMenu(this, EventArgs.Empty);
        }

        /// <summary>
        /// Makes a button for every possible channel, up to MaxAnalogInputs, not only for the
        /// current count. A later change of count then only toggles visibility. With a maximum of 4
        /// and a count of 2, buttons 1 and 2 show if configurable, and 3 and 4 stay hidden.
        /// </summary>
        protected virtual BlackRadioButton[] CreateInputButtons()
        {
            BlackRadioButton[] result = new BlackRadioButton[myDevice.MaxAnalogInputs];

            for (int n = 1; n <= myDevice.MaxAnalogInputs; n++)
            {
                BlackRadioButton rb = CreateAnalogInputButton(n);
                result[n - 1] = rb;
            }

            return result;
        }

        /// <summary>
        /// Gets the channel's editor activity by its formatted title, registers it with the main
        /// window and links it through Tag. Channel numbers start at 1, matching
        /// AnalogInputs[inputId].
        /// </summary>
        protected virtual BlackRadioButton CreateAnalogInputButton(int inputId)
        {
            Activity act = myDevice.GetActivity(
                string.Format(ZENRETIX_AnalogInputEditor.BASE_TITLE, inputId));

            ZENRETIX_AnalogInputEditorUI ui =
                act.ActivityUI as ZENRETIX_AnalogInputEditorUI;

            MainWindow.AddActivity(act);

            BlackRadioButton rb = new BlackRadioButton();
            rb.Name = "configure_analog_input_" + inputId.ToString() + "_button";
            // Visible only within the current count and when the channel is configurable.
            // AnalogInputs[inputId] is also read for the tool tip and the simulation subscription
            // below, so the collection must hold an entry for every channel up to the maximum.
            rb.Visible = (inputId <= myDevice.AnalogInputsCount)
                && myDevice.AnalogInputs[inputId].IsConfigurable;
            rb.Tag = act;
            rb.Image = (Image)IxlogResources.AnalogInput;
            rb.Text = inputId.ToString();
            rb.TextAlign = ContentAlignment.TopRight;
            rb.TextImageRelation = TextImageRelation.ImageBeforeText;
            rb.AutoCheck = false;
            rb.Click += ribbonRadioButton_Clicked;

            // An editor's validity change marks this button's AlarmState through
            // generic_ValidityChanged.
            ui.ValidityChanged += AnalogInputEditorUI_ValidityChanged;

            ribbonToolTip.SetToolTip(rb, myDevice.AnalogInputs[inputId].DisplayName);

            // Any change of the channel's simulation flag recomputes the simulation check box.
            // DeleteDeviceButtons removes this handler for the same 1 to MaxAnalogInputs range.
            myDevice.AnalogInputs[inputId].SimulationEnabledProperty.PropertyUpdated +=
                new EventHandler(SimulationEnabledProperty_PropertyUpdated);

            return rb;
        }

        protected virtual BlackRadioButton[] CreateDiscreteInputButtons()
        {
            BlackRadioButton[] result = new BlackRadioButton[myDevice.MaxDiscreteInputs];

            for (int n = 1; n <= myDevice.MaxDiscreteInputs; n++)
            {
                BlackRadioButton rb = CreateDiscreteInputButton(n);
                result[n - 1] = rb;
            }

            return result;
        }

        /// <summary>
        /// Unlike the analog input buttons, a discrete input button is visible whatever the count.
        /// It gets no validity subscription, so nothing here changes its AlarmState.
        /// </summary>
        protected virtual BlackRadioButton CreateDiscreteInputButton(int inputId)
        {
            Activity act = myDevice.GetActivity(
                string.Format(ZENRETIX_DiscreteInputEditor.BASE_TITLE, inputId));

            ZENRETIX_DiscreteInputEditorUI ui =
                act.ActivityUI as ZENRETIX_DiscreteInputEditorUI;

            MainWindow.AddActivity(act);

            BlackRadioButton rb = new BlackRadioButton();
            rb.Name = "configure_digital_input_" + inputId.ToString() + "_button";
            rb.Visible = true;
            rb.Tag = act;
            rb.Image = (Image)IxlogResources.AnalogInput;
            rb.Text = inputId.ToString();
            rb.TextAlign = ContentAlignment.TopRight;
            rb.TextImageRelation = TextImageRelation.ImageBeforeText;
            rb.AutoCheck = false;
            rb.Click += ribbonRadioButton_Clicked;

            ribbonToolTip.SetToolTip(rb, myDevice.DiscreteInputs[inputId].DisplayName);

            return rb;
        }
        /// <summary>
        /// Creates the function button and inserts it at the given index, so the caller only has to
        /// advance its insertion index. The button carries a fixed label and a tool tip from the
        /// translation object.
        /// </summary>
        protected virtual void CreateFunctionButton(int indexInsertion)
        {
            Activity act = myDevice.GetActivity(
                ZENRETIX_FunctionEditor.BASE_TITLE);

            ZENRETIX_FunctionEditorUI ui =
                act.ActivityUI as ZENRETIX_FunctionEditorUI;

            MainWindow.AddActivity(act);

            functionRB = new BlackRadioButton();
            functionRB.Name = "configure_function_button";
            functionRB.Visible = true;
            functionRB.Tag = act;
            functionRB.Image = (Image)IxlogResources.AnalogInput;
            functionRB.Text = "A+B";
            functionRB.TextAlign = ContentAlignment.TopLeft;
            functionRB.TextImageRelation = TextImageRelation.ImageBeforeText;
            functionRB.AutoCheck = false;
            functionRB.Click += ribbonRadioButton_Clicked;

            mainRibbon.Insert(indexInsertion , functionRB);
            ribbonToolTip.SetToolTip(functionRB, m_traduction.functionResources(TRANSLATIONS.Trad.function.FUNCTIONS));
        }

        protected virtual BlackRadioButton[] CreateOutputButtons()
        {
            BlackRadioButton[] result = new BlackRadioButton[myDevice.MaxAnalogOutputs];

            for (int n = 1; n <= myDevice.MaxAnalogOutputs; n++)
            {
                BlackRadioButton rb = CreateAnalogOutputButton(n);
                result[n - 1] = rb;
            }

            return result;
        }

        /// <summary>
        /// Same pattern as the analog inputs, bounded by AnalogOutputsCount. No simulation
        /// subscription is made for outputs.
        /// </summary>
        protected virtual BlackRadioButton CreateAnalogOutputButton(int outputId)
        {
            Activity act = myDevice.GetActivity(
                string.Format(ZENRETIX_AnalogOutputEditor.BASE_TITLE, outputId));

            ZENRETIX_AnalogOutputEditorUI ui =
                act.ActivityUI as ZENRETIX_AnalogOutputEditorUI;

            MainWindow.AddActivity(act);

            BlackRadioButton rb = new BlackRadioButton();
            rb.Name = "configure_analog_output_" + outputId.ToString() + "_button";
            rb.Visible = (outputId <= myDevice.AnalogOutputsCount)
                && myDevice.AnalogOutputs[outputId].IsConfigurable;
            rb.Tag = act;
            rb.Image = (Image)IxlogResources.AnalogOutput;
            rb.Text = outputId.ToString();
            rb.TextAlign = ContentAlignment.TopRight;
            rb.TextImageRelation = TextImageRelation.ImageBeforeText;
            rb.AutoCheck = false;
            rb.Click += ribbonRadioButton_Clicked;

            ui.ValidityChanged += analogOutputEditorUI_ValidityChanged;

            ribbonToolTip.SetToolTip(rb, myDevice.AnalogOutputs[outputId].DisplayName);

            return rb;
        }

        protected virtual BlackRadioButton[] CreateAlarmRelayButtons()
        {
            BlackRadioButton[] result = new BlackRadioButton[myDevice.MaxAlarms];

            for (int n = 1; n <= myDevice.MaxAlarms; n++)
            {
                BlackRadioButton rb = CreateAlarmRelayButton(n);
                result[n - 1] = rb;
            }

            return result;
        }

        /// <summary>
        /// Same pattern as the analog inputs, bounded by AlarmsCount, with validity reported into
        /// alarmRelaysRB.
        /// </summary>
        protected virtual BlackRadioButton CreateAlarmRelayButton(int alarmId)
        {
            Activity act = myDevice.GetActivity(
                string.Format(ZENRETIX_AlarmRelayEditor.BASE_TITLE, alarmId));

            ZENRETIX_AlarmRelayEditorUI ui =
                act.ActivityUI as ZENRETIX_AlarmRelayEditorUI;

            MainWindow.AddActivity(act);

            BlackRadioButton rb = new BlackRadioButton();
            rb.Name = "configure_relay_" + alarmId.ToString() + "_button";
            rb.Visible = (alarmId <= myDevice.AlarmsCount)
                && myDevice.Alarms[alarmId].IsConfigurable;
            rb.Tag = act;
            rb.Image = (Image)IxlogResources.Alarm;
            rb.Text = alarmId.ToString();
            rb.TextAlign = ContentAlignment.TopRight;
            rb.TextImageRelation = TextImageRelation.ImageBeforeText;
            rb.AutoCheck = false;
            rb.Click += ribbonRadioButton_Clicked;

            ui.ValidityChanged += alarmRelayEditorUI_ValidityChanged;

            ribbonToolTip.SetToolTip(rb, myDevice.Alarms[alarmId].DisplayName);

            // The trigger-on-simulation flag feeds the simulation check. A relay set to trigger on
            // simulation turns simulation on.
            myDevice.Alarms[alarmId].TriggerOnSimulationProperty.PropertyUpdated +=
                new EventHandler(SimulationEnabledProperty_PropertyUpdated);

            return rb;
        }


        /// <summary>
        /// The misc button has no Tag activity and no click handler. Its CheckedChanged opens the
        /// misc dialog, and the dialog's close unchecks it again.
        /// </summary>
        protected virtual void CreateMiscButton(int indexInsertion)
        {
            miscRB = new BlackRadioButton();
            miscRB.Name = "open_misc_configuration_button";
            miscRB.Image = (Image)IxlogResources.Misc;
            miscRB.CheckedChanged += miscRB_CheckedChanged;
            mainRibbon.Insert(indexInsertion, miscRB);
            ribbonToolTip.SetToolTip(miscRB, TRANSLATIONS.Trad.GetString("IXL_MISC_BUTTON"));
        }

        /// <summary>
        /// The tool tip depends on SimulationIsPilotage; either way, a change of Checked goes to
        /// simulRB_CheckedChanged.
        /// </summary>
        protected virtual void CreateSimulationButton(int indexInsertion)
        {
            simulRB = new BlackCheckBox();
            simulRB.Name = "open_simu_dialog_button";
            simulRB.Image = (Image)IxlogResources.Simulation;
            simulRB.CheckedChanged += simulRB_CheckedChanged;
            mainRibbon.Insert(indexInsertion, simulRB);
            if (!this.myDevice.SimulationIsPilotage)
            {
                ribbonToolTip.SetToolTip(simulRB, TRANSLATIONS.Trad.GetString("ZENRETIX_SIMULATION"));
            }
            else
                ribbonToolTip.SetToolTip(simulRB, TRANSLATIONS.Trad.GetString("ZENRETIX_PILOTAGE"));
        }

        /// <summary>
        /// Recording on the supervision screen keeps variable polling on, so RecordingChanged
        /// triggers a recompute of the polling flags.
        /// </summary>
        protected virtual void CreateSupervisionButton(int indexInsertion)
        {
            Activity act = myDevice.GetActivity(
                ZENRETIX_Supervision.BASE_TITLE);

            ZENRETIX_SupervisionUI ui =
                act.ActivityUI as ZENRETIX_SupervisionUI;

            MainWindow.AddActivity(act);

            supervRB = new BlackRadioButton();
            supervRB.Name = "open_supervision_button";
            supervRB.Tag = act;
            supervRB.Image = (Image)IxlogResources.Supervision;
            supervRB.Click += ribbonRadioButton_Clicked;
            supervRB.AutoCheck = false;

            mainRibbon.Insert(indexInsertion, supervRB);
            ribbonToolTip.SetToolTip(supervRB, TRANSLATIONS.Trad.GetString("IXL_SUPERVISION_BUTTON"));

            ui.RecordingChanged += supervisionUI_RecordingChanged;
        }

        /// <summary>
        /// Undoes CreateSupervisionButton step by step and sets supervRB to null so that
        /// CreateDeviceButtons builds a new one next time. SelectDefaultActivity and
        /// MustPollVariables read supervRB.Tag and therefore need a live button.
        /// </summary>
        protected virtual void DeleteSupervisionButton()
        {
            Activity act = (Activity)supervRB.Tag;

            ZENRETIX_SupervisionUI ui =
                act.ActivityUI as ZENRETIX_SupervisionUI;

            MainWindow.RemoveActivity(act);

            ui.RecordingChanged -= supervisionUI_RecordingChanged;

            ribbonToolTip.SetToolTip(supervRB, null);
            mainRibbon.Remove(supervRB);
            supervRB.Click -= ribbonRadioButton_Clicked;
            supervRB.Dispose();
            supervRB = null;
        }

        private void supervisionUI_RecordingChanged(object sender, EventArgs e)
        {
            UpdatePollingProperties();
        }

        /// <summary>
        /// Each group is created only while its list is empty or its field is null. A second call,
        /// from a later RefreshRibbonCallback, keeps the existing buttons and only updates the
        /// simulation and supervision visibility and the editor colours.
        /// </summary>
        private void CreateDeviceButtons()
        {
            // Ribbon index where the device buttons begin, just before SAVE: after the connection
            // arrow when there is one. An ixline slave has fewer fixed buttons in front.
            int insertPosition = (SupportsSerialPort || SupportsTcpClient) ? 5 : 4;

            if (IsIxlineSlave)
            {
                insertPosition = 3;
            }

            // With the arrow, two analog inputs, no discrete inputs, no function, one output and
            // two relays, the buttons go to indexes 5 and 6, then 7, then 8 and 9; misc,
            // simulation and supervision follow at 10, 11 and 12, unless a subclass inserts
            // buttons in between.
            if (!(analogInputsRB.Count > 0))
            {
                BlackRadioButton[] buttons =
                    CreateInputButtons();

                foreach (BlackRadioButton button in buttons)
                {
                    analogInputsRB.Add(button);
                    mainRibbon.Insert(insertPosition++, button);
                }
            }

            if (!(discreteInputsRB.Count > 0))
            {
                BlackRadioButton[] buttons =
                    CreateDiscreteInputButtons();

                foreach (BlackRadioButton button in buttons)
                {
                    discreteInputsRB.Add(button);
                    mainRibbon.Insert(insertPosition++, button);
                }
            }
            if (functionRB == null)
            {
                if (myDevice.FunctionSupported)
                    CreateFunctionButton(insertPosition++);
            }

            if (!(analogOutputsRB.Count > 0))
            {
                BlackRadioButton[] buttons =
                    CreateOutputButtons();

                foreach (BlackRadioButton button in buttons)
                {
                    analogOutputsRB.Add(button);
                    mainRibbon.Insert(insertPosition++, button);
                }
            }

            if (!(alarmRelaysRB.Count > 0))
            {
                BlackRadioButton[] buttons =
                    CreateAlarmRelayButtons();

                foreach (BlackRadioButton button in buttons)
                {
                    alarmRelaysRB.Add(button);
                    mainRibbon.Insert(insertPosition++, button);
                }
            }

            // Passed by ref so that a subclass can insert its own buttons and move the shared
            // index, keeping misc, simulation and supervision after them.
            CreateIxlineButtons(ref insertPosition);

            if (miscRB == null)
            {
                CreateMiscButton(insertPosition++);
            }

            if (simulRB == null)
            {
                CreateSimulationButton(insertPosition++);
            }

            // Simulation and supervision need a live device, so both show only while online.
            if (simulRB != null)
            {
                simulRB.Visible = myDevice.Online;
            }

            if (supervRB == null)
            {
                CreateSupervisionButton(insertPosition++);
            }

            if (supervRB != null)
            {
                supervRB.Visible = myDevice.Online;
            }

            // The editors' highlight colour follows the session state at the time the buttons are
            // built or refreshed.
            if (myDevice.Online)
            {
                UpdatePanelsBackColor(SubRibbonOnlineColor);
            }
            else
            {
                UpdatePanelsBackColor(SubRibbonOfflineColor);
            }
        }

        protected virtual void CreateIxlineButtons(ref int indexInsertion)
        {
        }

        /// <summary>
        /// Called when a property of one of the alarms or an analog input changes.
        /// </summary>
        private void SimulationEnabledProperty_PropertyUpdated(
            object sender, EventArgs e)
        {
            bool simuEnabled = false;

            for (int i = 1; i <= myDevice.AnalogInputsCount; i++)
            {
                simuEnabled |= myDevice.AnalogInputs[i].SimulationEnabled;
            }

            for (int i = 1; i <= myDevice.AlarmsCount; i++)
            {
                bool simuRequested = myDevice.Alarms[i].TriggerOnSimu;

                simuEnabled |= simuRequested;
            }

            simuEnabled &= myDevice.Online;

            if (simulRB != null)
            {
                // The device can raise its property events off the UI thread, and then the change
                // is posted with BeginInvoke. OnlineJobDone calls this method directly with this
                // as sender.
                if (simulRB.InvokeRequired)
                {
                    simulRB.BeginInvoke((MethodInvoker)
                        delegate()
                        {
                            simulRB.Checked = simuEnabled;
                        });
                }
                else
                {
                    simulRB.Checked = simuEnabled;
                }
            }
        }

        #region==========中转函数，用于逻辑处理==========
        /// <summary>
        /// Marks the button whose activity owns the sender as being in alarm state when the editor
        /// reports it is invalid.
        /// </summary>
        private void generic_ValidityChanged(List<BlackRadioButton> list, IActivityUI sender)
        {
            foreach (BlackRadioButton BlackRdBtn in list)
            {
                Activity act = (Activity)BlackRdBtn.Tag;

                if (act.ActivityUI == sender)
                {
                    BlackRdBtn.AlarmState = !sender.Valid;
                }
            }
        }

        /// <summary>
        /// Each wrapper passes the list that holds the buttons for that kind of editor and casts
        /// the sender to the UI interface.
        /// </summary>
        private void alarmRelayEditorUI_ValidityChanged(object sender, EventArgs e)
        {
            generic_ValidityChanged(alarmRelaysRB, (DrareNo.SETLINE2.Devices.IActivityUI)sender);
        }

        private void analogOutputEditorUI_ValidityChanged(object sender, EventArgs e)
        {
            generic_ValidityChanged(analogOutputsRB, (DrareNo.SETLINE2.Devices.IActivityUI)sender);
        }

        private void AnalogInputEditorUI_ValidityChanged(object sender, EventArgs e)
        {
            generic_ValidityChanged(analogInputsRB, (DrareNo.SETLINE2.Devices.IActivityUI)sender);
        }

        private void DiscreteInputEditorUI_ValidityChanged(object sender, EventArgs e)
        {
            generic_ValidityChanged(alarmRelaysRB, (DrareNo.SETLINE2.Devices.IActivityUI)sender);
        }
        private void FunctionEditorUI_ValidityChanged(object sender, EventArgs e)
        {
            generic_ValidityChanged(alarmRelaysRB, (DrareNo.SETLINE2.Devices.IActivityUI)sender);
        }
        #endregion


        /// <summary>
        /// For each button the order is: remove the activity, drop the handlers, clear the tool
        /// tip, remove from the ribbon, unhook the click and dispose. Each list is then cleared so
        /// that CreateDeviceButtons rebuilds it. myDevice must still be set here, because the
        /// handler loops read its channels.
        /// </summary>
        protected virtual void DeleteDeviceButtons()
        {
            foreach (BlackRadioButton rb in analogInputsRB)
            {
                Activity act = (Activity)rb.Tag;
                ZENRETIX_AnalogInputEditorUI ui = (ZENRETIX_AnalogInputEditorUI)act.ActivityUI;

                MainWindow.RemoveActivity(act);

                ui.ValidityChanged -= AnalogInputEditorUI_ValidityChanged;

                ribbonToolTip.SetToolTip(rb, null);
                mainRibbon.Remove(rb);
                rb.Click -= ribbonRadioButton_Clicked;
                rb.Dispose();
            }

            analogInputsRB.Clear();

            // Removal with a new delegate instance works because delegates compare by target and
            // method. The range matches the subscription made in CreateAnalogInputButton.
            for (int n = 1; n <= myDevice.MaxAnalogInputs; n++)
            {
                myDevice.AnalogInputs[n].SimulationEnabledProperty.PropertyUpdated -=
                    new EventHandler(SimulationEnabledProperty_PropertyUpdated);
            }

            foreach (BlackRadioButton rb in discreteInputsRB)
            {
                Activity act = (Activity)rb.Tag;

                MainWindow.RemoveActivity(act);

                ribbonToolTip.SetToolTip(rb, null);
                mainRibbon.Remove(rb);
                rb.Click -= ribbonRadioButton_Clicked;
                rb.Dispose();
            }

            discreteInputsRB.Clear();

            if (functionRB != null)
            {
                Activity act = (Activity)functionRB.Tag;

                MainWindow.RemoveActivity(act);

                ribbonToolTip.SetToolTip(functionRB, null);
                mainRibbon.Remove(functionRB);
                functionRB.Click -= ribbonRadioButton_Clicked;
                functionRB.Dispose();
                functionRB = null;
            }

            // Removes the relay trigger-on-simulation subscriptions made in
            // CreateAlarmRelayButton, over the same 1 to MaxAlarms range.
            for (int n = 1; n <= myDevice.MaxAlarms; n++)
            {
                myDevice.Alarms[n].TriggerOnSimulationProperty.PropertyUpdated -=
                    new EventHandler(SimulationEnabledProperty_PropertyUpdated);
            }

            foreach (BlackRadioButton rb in alarmRelaysRB)
            {
                Activity act = (Activity)rb.Tag;
                ZENRETIX_AlarmRelayEditorUI ui = (ZENRETIX_AlarmRelayEditorUI)act.ActivityUI;

                MainWindow.RemoveActivity(act);

                ui.ValidityChanged -= alarmRelayEditorUI_ValidityChanged;

                ribbonToolTip.SetToolTip(rb, null);
                mainRibbon.Remove(rb);
                rb.Click -= ribbonRadioButton_Clicked;
                rb.Dispose();
            }

            alarmRelaysRB.Clear();

            foreach (BlackRadioButton rb in analogOutputsRB)
            {
                Activity act = (Activity)rb.Tag;
                ZENRETIX_AnalogOutputEditorUI ui = (ZENRETIX_AnalogOutputEditorUI)act.ActivityUI;

                MainWindow.RemoveActivity(act);

                ui.ValidityChanged -= analogOutputEditorUI_ValidityChanged;

                ribbonToolTip.SetToolTip(rb, null);
                mainRibbon.Remove(rb);
                rb.Click -= ribbonRadioButton_Clicked;
                rb.Dispose();
            }

            analogOutputsRB.Clear();

            DeleteIxlineButtons();

            if (miscRB != null)
            {
                ribbonToolTip.SetToolTip(miscRB, null);
                mainRibbon.Remove(miscRB);
                miscRB.CheckedChanged -= miscRB_CheckedChanged;
                miscRB.Dispose();
                miscRB = null;
            }

            if (simulRB != null)
            {
                ribbonToolTip.SetToolTip(simulRB, null);
                mainRibbon.Remove(simulRB);
                simulRB.CheckedChanged -= simulRB_CheckedChanged;
                simulRB.Dispose();
                simulRB = null;
            }

            if (supervRB != null)
            {
                DeleteSupervisionButton();
            }
        }

        protected virtual void DeleteIxlineButtons()
        {
        }

        /// <summary>
        /// Checked opens a modeless simulation dialog on the form, and unchecked closes and
        /// disposes it. In either case the polling flags are then recomputed, because a visible
        /// simulation dialog keeps both kinds of polling on.
        /// </summary>
        private void simulRB_CheckedChanged(object sender, EventArgs e)
        {
            if (simulRB.Checked)
            {
                m_simulationDialog = new SimulationValueDialog(ActivityUI.FindForm(), myDevice);
                m_simulationDialog.FormClosed +=new FormClosedEventHandler(m_simulationDialog_FormClosed);
                m_simulationDialog.Show();
            }
            else
            {
                m_simulationDialog.Close();
                m_simulationDialog.Dispose();
            }
            UpdatePollingProperties();
        }

        /// <summary>
        /// When the dialog is closed by the user, the check box is cleared and simulation is
        /// switched off on every analog input within the current count.
        /// </summary>
        private void m_simulationDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            simulRB.Checked = false;
            for (int n = 1; n <= myDevice.AnalogInputsCount; n++)
            {
                myDevice.AnalogInputs[n].SimulationEnabled = false;
            }
        }

        /// <summary>
        /// Must be paired with UnregisterDeviceEvents. It is called right after myDevice is
        /// assigned by the chooser, the online wizard or Load, and before the ribbon is built. The
        /// device is registered with DeviceRegistry last.
        /// </summary>
        protected virtual void RegisterDeviceEvents()
        {
            myDevice.OnlineProperty.PropertyUpdated +=
                new EventHandler(OnlineProperty_PropertyUpdated);

            myDevice.PollFailed += this.myDevice_PollFailed;

            myDevice.Identity.SerialNumberProperty.PropertyUpdated += 
                new EventHandler(SerialNumberProperty_PropertyUpdated);

            myDevice.Identity.ProductModelProperty.PropertyUpdated +=
                new EventHandler(ProductModelProperty_PropertyUpdated);

            myDevice.Identity.AnalogInputsCountProperty.PropertyUpdated +=
            new EventHandler(AnalogInputsCountProperty_PropertyUpdated);

            myDevice.Identity.AnalogOutputsCountProperty.PropertyUpdated +=
            new EventHandler(AnalogOutputsCountProperty_PropertyUpdated);

            myDevice.Identity.AlarmsCountProperty.PropertyUpdated +=
            new EventHandler(AlarmsCountProperty_PropertyUpdated);

            for (int n = 1; n <= myDevice.MaxAnalogInputs; n++)
            {
                // A caliber change on any input raises warnings on the relay and output buttons
                // through AnalogInputCaliberChanged.
                myDevice.AnalogInputs[n].CaliberChanged += AnalogInputCaliberChanged;
            }



            // Only devices with switches get a switches preview in the status strip.
            // UnregisterDeviceEvents removes it again.
            if (myDevice.HasSwitches)
            {
                switchesPreview = new ToolStripSwitchesPreview(myDevice);

                this.MainWindow.AddStatusStripItem(switchesPreview);
            }

            DeviceRegistry.Register(myDevice);
        }

        /// <summary>
        /// Removes the status strip item first, then drops every subscription made in
        /// RegisterDeviceEvents and finally removes the device from DeviceRegistry.
        /// </summary>
        protected virtual void UnregisterDeviceEvents()
        {
            if (switchesPreview != null)
            {
                MainWindow.RemoveStatusStripItem(switchesPreview);
                switchesPreview.Dispose();
                switchesPreview = null;
            }

            myDevice.OnlineProperty.PropertyUpdated -=
                new EventHandler(OnlineProperty_PropertyUpdated);

            myDevice.PollFailed -= this.myDevice_PollFailed;

            myDevice.Identity.SerialNumberProperty.PropertyUpdated -=
                new EventHandler(SerialNumberProperty_PropertyUpdated);

            myDevice.Identity.ProductModelProperty.PropertyUpdated -=
                new EventHandler(ProductModelProperty_PropertyUpdated);

            myDevice.Identity.AnalogInputsCountProperty.PropertyUpdated -=
            new EventHandler(AnalogInputsCountProperty_PropertyUpdated);

            myDevice.Identity.AnalogOutputsCountProperty.PropertyUpdated -=
            new EventHandler(AnalogOutputsCountProperty_PropertyUpdated);

            myDevice.Identity.AlarmsCountProperty.PropertyUpdated -=
            new EventHandler(AlarmsCountProperty_PropertyUpdated);


            for (int n = 1; n <= myDevice.MaxAnalogInputs; n++)
            {
                myDevice.AnalogInputs[n].CaliberChanged -= AnalogInputCaliberChanged;
            }

            DeviceRegistry.Unregister(this.myDevice);
        }

        /// <summary>
        /// Linear search with exact Type equality over SupportedConnectionTypes.
        /// </summary>
        private bool SupportsConnectionType(Type t)
        {
            foreach (Type connectionType in SupportedConnectionTypes)
            {
                if (connectionType == t)
                    return true;
            }
            return false;
        }


        /// <summary>
        /// Called at the end of every SetupRibbonForConfiguration, once the device buttons exist on
        /// the ribbon, so it fires again on each ribbon refresh of a session.
        /// </summary>
        private void OnConfigurationStarted()
        {
            if (ConfigurationStarted != null)
            {
                ConfigurationStarted(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Clears the registry first, so only objects registered during this pass are found.
        /// Because this removes myDevice too, UploadConfigWizard registers it again. The copied
        /// list leaves the caller's list untouched by the helpers.
        /// </summary>
        protected ZENRETIX_ModbusBasedDevice AutoDetectDevice(List<InteractiveObject> connections,
            Type[] supportedDeviceTypes, object options)
        {
            DeviceRegistry.UnregisterAll();

            List<InteractiveObject> m_cons = new List<InteractiveObject>(connections);

            foreach (var connectionType in SupportedConnectionTypes)
            {
                foreach (var myEnumerator in AutoDetectHelpers)
                {
                    myEnumerator.AutoDetect2Helper(connectionType, m_cons, options);
                }
            }

            // The order of supportedDeviceTypes decides the result: with types {A, B} and only a B
            // found, B is returned, and when both are found, the first A wins. If nothing is
            // found, null is returned.
            foreach (var myEnumeratorDeviceType in supportedDeviceTypes)
            {
                List<InteractiveObject> devices =
                DeviceRegistry.FindDevicesOfType(myEnumeratorDeviceType, true);
                if (devices.Count >= 1)
                {
                    return (ZENRETIX_ModbusBasedDevice)devices[0];
                }
            }

            return null;
        }

        /// <summary>
        /// The first stage of every helper fills the exception list. Every registered object of a
        /// supported connection type is then collected.
        /// </summary>
        protected List<InteractiveObject> FindConnections(List<System.Exception> exceptions)
        {
            foreach (var myEnumerator in AutoDetectHelpers)
            {
                myEnumerator.AutoDetect1Helper(exceptions);
            }

            List<InteractiveObject> connections = new List<InteractiveObject>();
            foreach (Type myEnumerator in SupportedConnectionTypes)
            {
                connections.AddRange(
                DeviceRegistry.FindDevicesOfType(myEnumerator, true));
            }
            // When the current device already has a connection, the freshly found object with the
            // same type and DeviceIdentifier is disposed and replaced in the list by the device's
            // own connection. The list then carries one object per identifier.
            if (myDevice != null)
            {
                if (myDevice.Connection != null)
                {
                    for (int n = 0; n < connections.Count; n++)
                    {
                        InteractiveStream ss = connections[n] as InteractiveStream;
                        if (myDevice.Connection.GetType().Equals(ss.GetType()))
                        {
                            if (string.Compare(myDevice.Connection.DeviceIdentifier,
                                ss.DeviceIdentifier) == 0)
                            {
                                connections[n].Dispose();
                                connections[n] = myDevice.Connection;
                                break;
                            }
                        }
                    }
                }
            }

            return connections; 
        }

        protected internal ZENRETIX_ModbusBasedDevice Device
        {
            get
            {
                return myDevice;
            }
        }
        
        /// <summary>
        /// Polling can fail off the UI thread, so the offline switch, the offline ribbon layout
        /// without any selection, and the message, which a slave does not show, are posted to
        /// welcomeUI. The console line runs at once, before the posted work.
        /// </summary>
        private void myDevice_PollFailed(object sender, EventArgs e)
        {
            this.welcomeUI.BeginInvoke((MethodInvoker)delegate()
            {
                this.GoOffline();

                this.RefreshRibbonCallback(false, false);

                if (!IsIxlineSlave)
                {
                    MessageBox.Show(
                        string.Format(
                            TRANSLATIONS.Trad.GetString("HW_NO_REPLY_FROM_X_DESC"),
                            DeviceName),
                        string.Format(
                            TRANSLATIONS.Trad.GetString("HW_NO_REPLY_FROM_X"),
                            DeviceName),
                            MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }

            });

            Console.Out.WriteLine("myDevice_PollFailed-->EmergencyShutdown");
        }

        /// <summary>
        /// Reloads the tool tips of the fixed buttons from the translation table. Buttons an ixline
        /// slave lacks are skipped through the null checks.
        /// </summary>
        internal void CultureChanged()
        {
            if (welcomeRB != null)
            {
                ribbonToolTip.SetToolTip(welcomeRB, 
                    TRANSLATIONS.Trad.GetString("IXL_START_BUTTON"));
            }

            if (loadRB != null)
            {
                ribbonToolTip.SetToolTip(loadRB,
                    TRANSLATIONS.Trad.GetString("IXL_LOAD_BUTTON"));
            }

            if (websiteRB != null)
            {
                ribbonToolTip.SetToolTip(websiteRB,
                    TRANSLATIONS.Trad.GetString("IXL_WEBSITE_BUTTON"));
            }

            if (onlineConfRB != null)
            {
                ribbonToolTip.SetToolTip(onlineConfRB,
                    TRANSLATIONS.Trad.GetString("IXL_ONLINE_BUTTON"));
            }

            if (offlineConfRB != null)
            {
                ribbonToolTip.SetToolTip(offlineConfRB,
                    TRANSLATIONS.Trad.GetString("IXL_OFFLINE_BUTTON"));
            }

            if (saveRB != null)
            {
                ribbonToolTip.SetToolTip(saveRB,
                    TRANSLATIONS.Trad.GetString("IXL_SAVE_BUTTON"));
            }

            if (printRB != null)
            {
                ribbonToolTip.SetToolTip(printRB,
                    TRANSLATIONS.Trad.GetString("IXL_PRINT_BUTTON"));
            }

            if (uploadRB != null)
            {
                ribbonToolTip.SetToolTip(uploadRB,
                    TRANSLATIONS.Trad.GetString("IXL_UPLOAD_BUTTON"));
            }

            if (helpRB != null)
            {
                ribbonToolTip.SetToolTip(helpRB,
                    TRANSLATIONS.Trad.GetString("IXL_HELP_BUTTON"));
            }
        }

        /// <summary>
        /// Yes applies pending edits in every analog input, output and relay editor. No discards
        /// them and is returned as Yes so that the switch goes ahead. Cancel is returned unchanged.
        /// </summary>
        private DialogResult AskIfActivityIsSafeToSwitch(Activity current, Activity next)
        {
            DialogResult res = MessageBox.Show(
                TRANSLATIONS.Trad.GetString("IXL_NOT_SAFE_TO_SWITCH_DETAILS"),
                TRANSLATIONS.Trad.GetString("IXL_NOT_SAFE_TO_SWITCH_CAPTION"),
                MessageBoxButtons.YesNoCancel,
                MessageBoxIcon.Question);

            if (res == DialogResult.Yes)
            {
                ApplyToAll();
            }
            else if (res == DialogResult.No)
            {
                CancelToAll();
                res = DialogResult.Yes;
            }
            return res;
        }

        /// <summary>
        /// Acts only while online and after a serial number has been locked. The found and expected
        /// values are copied into locals first, because the posted GoOffline makes
        /// OnlineProperty_PropertyUpdated clear serialNumberLock before the message would read it.
        /// </summary>
        private void SerialNumberProperty_PropertyUpdated(object sender, EventArgs e)
        {

            if (myDevice.Online)
            {
                if (serialNumberLock != null)
                {
                    if (serialNumberLock != myDevice.SerialNumber)
                    {
                        string found = myDevice.SerialNumber, expected = serialNumberLock;
                        this.welcomeUI.BeginInvoke((MethodInvoker)delegate()
                        {
                            this.GoOffline();

                            this.RefreshRibbonCallback(false, false);

                            MessageBox.Show(TRANSLATIONS.Trad.GetString("IXL_SERIAL_MISMATCH"),
                                           string.Format(TRANSLATIONS.Trad.GetString("IXL_DEVICE_MISMATCH"), found, expected),
                                           MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        });
                        Console.Out.WriteLine("SerialNumberProperty_PropertyUpdated-->EmergencyShutdown");
                        Console.Out.WriteLine("Expected serial number was {0}", serialNumberLock);
                        Console.Out.WriteLine("Read serial number is {0}", myDevice.SerialNumber);
                    }
                }
            }

        }

        /// <summary>
        /// Acts only while online and with a model lock. Invoke waits until the offline switch and
        /// the message have finished, and then the expected model is written back over the one that
        /// was read.
        /// </summary>
        private void ProductModelProperty_PropertyUpdated(object sender, EventArgs e)
        {
            if (myDevice.Online)
            {
                if (productModelLock != null)
                {
                    if (productModelLock != myDevice.Identity.ProductModel)
                    {
                        Console.Out.WriteLine("ProductModelProperty_PropertyUpdated-->EmergencyShutdown");
                        Console.Out.WriteLine("Expected model was {0}", productModelLock);
                        Console.Out.WriteLine("Read model is {0}", myDevice.Identity.ProductModel);

                        this.welcomeUI.Invoke((MethodInvoker)
                        delegate()
                        {
                            this.GoOffline();

                            this.RefreshRibbonCallback(false, false);


                            MessageBox.Show(TRANSLATIONS.Trad.GetString("IXL_MODEL_MISMATCH"),
                                           string.Format(TRANSLATIONS.Trad.GetString("IXL_DEVICE_MISMATCH"), myDevice.Identity.ProductModel, productModelLock),
                                           MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        });

                        myDevice.Identity.ProductModel = productModelLock;
                    }
                }
            }

        }

        /// <summary>
        /// Posts the colour change with BeginInvoke because the property can update on another
        /// thread. Going online locks the current serial number so later reads are compared with
        /// it, and going offline releases the lock.
        /// </summary>
        private void OnlineProperty_PropertyUpdated(object sender, EventArgs e)
        {
            if (myDevice.Online)
            {
                mainRibbon.BeginInvoke((MethodInvoker)
                delegate()
                {
                    this.UpdateRibbonBackColor(MainRibbonOnlineColor);
                });

                serialNumberLock = myDevice.SerialNumber;
            }
            else
            {
                mainRibbon.BeginInvoke((MethodInvoker)
                delegate()
                {
                    this.UpdateRibbonBackColor(MainRibbonOfflineColor);
                });

                serialNumberLock = null;
            }
        }

        /// <summary>
        /// Applies pending edits in the analog input, analog output and relay editors, hidden
        /// channels included. The caller is AskIfActivityIsSafeToSwitch.
        /// </summary>
        private void ApplyToAll()
        {

            foreach (RadioButton rd in analogInputsRB)
            {
                Activity act = (rd.Tag as Activity);
                IActivityUI ui = (act.ActivityUI as IActivityUI);

                ui.ApplyToAll();
            }
            foreach (RadioButton rd in analogOutputsRB)
            {
                Activity act = (rd.Tag as Activity);
                IActivityUI ui = (act.ActivityUI as IActivityUI);

                ui.ApplyToAll();
            }
            foreach (RadioButton rd in alarmRelaysRB)
            {
                Activity act = (rd.Tag as Activity);
                IActivityUI ui = (act.ActivityUI as IActivityUI);

                ui.ApplyToAll();
            }
        }

        /// <summary>
        /// Discards pending edits in the same three groups of editors, hidden channels included.
        /// </summary>
        private void CancelToAll()
        {
            foreach (RadioButton rd in analogInputsRB)
            {
                Activity act = (rd.Tag as Activity);
                IActivityUI ui = (act.ActivityUI as IActivityUI);

                ui.CancelToAll();
            }
            foreach (RadioButton rd in analogOutputsRB)
            {
                Activity act = (rd.Tag as Activity);
                IActivityUI ui = (act.ActivityUI as IActivityUI);

                ui.CancelToAll();
            }
            foreach (RadioButton rd in alarmRelaysRB)
            {
                Activity act = (rd.Tag as Activity);
                IActivityUI ui = (act.ActivityUI as IActivityUI);

                ui.CancelToAll();
            }
        }



        /// <summary>
        /// Goes offline and clears the model lock, then shows the chooser modelessly while the main
        /// window is disabled. If showing fails, the window is enabled again at once; otherwise
        /// dialog_FormClosed enables it.
        /// </summary>
        internal void OfflineConfigWizard()
        {
            GoOffline();

            productModelLock = null;

            ModelChooser dialog = CreateModelChooser();
            dialog.FormClosed +=new FormClosedEventHandler(dialog_FormClosed);
            dialog.Disposed += new EventHandler(dialog_Disposed);
            try
            {
                MainWindow.Enabled = false;
                // Show returns before the user chooses, so the device is assigned later in
                // dialog_FormClosed.
                dialog.Show(MainWindow);
            }
            catch 
            {
                MainWindow.Enabled = true;
            }
        }

        private void dialog_Disposed(object sender, EventArgs e)
        {
            Console.WriteLine("ModelChooser.Disposed");
        }

        /// <summary>
        /// On OK the chosen model becomes myDevice and is reset before its events are registered.
        /// The ribbon is then built offline with the default selection. The finally block enables
        /// the main window again whatever the result.
        /// </summary>
        private void dialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                ModelChooser choiceDialog = (ModelChooser)sender;
                if (choiceDialog.DialogResult == DialogResult.OK)
                {
                    myDevice = choiceDialog.SelectedModel;
                    this.myDevice.Reset();
                    RegisterDeviceEvents();
                    RefreshRibbonCallback(false, true);
                }
            }
            finally
            {
                MainWindow.Enabled = true;
            }
        }

        /// <summary>
        /// Entry point for PleaseWaitDialog. A device argument supplies its own connection and
        /// skips the search, while any other argument leads to a full search.
        /// </summary>
        internal void OnlineConfigWizard(object arg)
        {
            InteractiveStream stream = null;
            ZENRETIX_ModbusBasedDevice device = arg as ZENRETIX_ModbusBasedDevice;

            if (device != null)
            {
                stream = device.Connection;
            }

            OnlineConfigWizard(stream, device, null);
        }

        /// <summary>
        /// The options carry the Modbus slave number. Without a device this starts an online
        /// session over TCP; with one, it uploads the current configuration over TCP.
        /// </summary>
        internal void TcpConfigWizard(object arg)
        {
            AutoDetectHelper.ModbusOptions options = arg as AutoDetectHelper.ModbusOptions;

            // The inter-frame delay is set before the stream is handed on.
            this.tcpClientStream.InterFrameDelayProperty.Update(400);

            if (myDevice == null)
            {
                OnlineConfigWizard(this.tcpClientStream, null, options);
            }
            else
            {
                UploadConfigWizard(this.tcpClientStream, options);
            }
        }

        /// <summary>
        /// Same choice as TcpConfigWizard over the serial stream. The upload branch passes no
        /// options, so that search runs with null options.
        /// </summary>
        internal void SerialConfigWizard(object arg)
        {
            AutoDetectHelper.ModbusOptions options = arg as AutoDetectHelper.ModbusOptions;

            if (myDevice == null)
            {
                OnlineConfigWizard(this.comPortStream, null, options);
            }
            else
            {
                UploadConfigWizard(this.comPortStream);
            }
        }
        
        /// <summary>
        /// Steps: take the given stream or search for connections, adopt the given device or
        /// autodetect one, register its events, set the direction, apply the slave number and go
        /// online. Failures end in the catch below.
        /// </summary>
        private void OnlineConfigWizard(InteractiveStream stream, ZENRETIX_ModbusBasedDevice device, object options)
        {

            List<InteractiveObject> connections = null;

            AutoDetectHelper.ModbusOptions modbusOptions =
                options as AutoDetectHelper.ModbusOptions;

            try
            {
                productModelLock = null;

                if (stream != null)
                {
                    connections = new List<InteractiveObject>();
                    connections.Add(stream);
                }
                else
                {
                    List<Exception> exceptions = new List<Exception>();

                    connections = FindConnections(exceptions);

                    // An empty search with errors shows them and stops. An empty search without
                    // errors throws DeviceNotFoundException, which the catch turns into the "no
                    // reply" message.
                    if (connections == null || connections.Count < 1)
                    {
                        if (exceptions.Count > 0)
                        {
                            using (ExceptionsBriefDialog dialog = new ExceptionsBriefDialog(exceptions))
                            {
                                dialog.ShowDialog();
                            }
                        }
                        else
                        {
                            throw new DeviceNotFoundException();
                        }
                        return;
                    }
                }

                this.myDevice = device;

                if (this.myDevice == null)
                {
                    myDevice = AutoDetectDevice(connections, SupportedDeviceTypes, options);
                }

                if (myDevice == null)
                {
                    throw new DeviceNotFoundException();
                }

                RegisterDeviceEvents();

                // The online wizard sets UPLOAD, while DoUploadConfig and LoadOnline, which go
                // online with a configuration already held in myDevice, set DOWNLOAD.
                myDevice.ConfigurationDirection = ZENRETIX_ModbusBasedDevice.ConfigDir.UPLOAD;

                if (modbusOptions != null)
                {
                    // The slave number from the options goes onto the device before it goes
                    // online.
                    myDevice.ModbusAddress = modbusOptions.SlaveNumber;
                }

                // When the online switch fails after its retries, the subscriptions made just
                // above are removed again.
                if (!TrySetOnlineState(true, OnlineJobDone))
                {
                    UnregisterDeviceEvents();
                }
            }
            catch (Exception exc)
            {
                // A timeout, a missing device or an aborted or interrupted thread counts as "no
                // reply". Any other exception opens the crash report.
                if (exc is TimeoutException ||
                    exc is DeviceNotFoundException ||
                    exc is System.Threading.ThreadAbortException ||
                    exc is System.Threading.ThreadInterruptedException)
                {
                    MessageBox.Show(
                        string.Format(
                            TRANSLATIONS.Trad.GetString("HW_NO_REPLY_FROM_X_DESC"),
                            DeviceName),
                        string.Format(
                            TRANSLATIONS.Trad.GetString("HW_NO_REPLY_FROM_X"),
                            DeviceName),
                            MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                else
                {
                    using (CrashReport dialog = new CrashReport(exc))
                    {
                        dialog.ShowDialog();
                    }
                }
            }

        }

        /// <summary>
        /// ORs ActivityChanged over the visible buttons only, so edits in hidden channels are
        /// ignored. Returns false when there is no device.
        /// </summary>
        private bool CheckIfAnyActivityChanged()
        {
            bool changed = false;

            if (myDevice != null)
            {
                for (int x = 0; x < analogInputsRB.Count; x++)
                {
                    if (analogInputsRB[x].Visible == true)
                    {
                        Activity act = (Activity)analogInputsRB[x].Tag;
                        changed |= act.ActivityChanged;
                    }
                }

                for (int x = 0; x < discreteInputsRB.Count; x++)
                {
                    if (discreteInputsRB[x].Visible == true)
                    {
                        Activity act = (Activity)discreteInputsRB[x].Tag;
                        changed |= act.ActivityChanged;
                    }
                }

                if ((functionRB != null)&&(functionRB.Visible == true))
                {
                    Activity act = (Activity)functionRB.Tag;
                    changed |= act.ActivityChanged;
                }

                for (int x = 0; x < alarmRelaysRB.Count; x++)
                {
                    if (alarmRelaysRB[x].Visible == true)
                    {
                        Activity act = (Activity)alarmRelaysRB[x].Tag;
                        changed |= act.ActivityChanged;
                    }
                }

                for (int x = 0; x < analogOutputsRB.Count; x++)
                {
                    if (analogOutputsRB[x].Visible == true)
                    {
                        Activity act = (Activity)analogOutputsRB[x].Tag;
                        changed |= act.ActivityChanged;
                    }
                }



            }
            return changed;
        }



        /// <summary>
        /// Clears the flag on the same visible buttons that CheckIfAnyActivityChanged reads. The
        /// function activity is cleared whenever its button exists.
        /// </summary>
        internal void ResetAllActivityChanged()
        {
            for (int x = 0; x < analogInputsRB.Count; x++)
            {
                if (analogInputsRB[x].Visible == true)
                {
                    Activity act = (Activity)analogInputsRB[x].Tag;
                    act.ActivityChanged = false;
                }
            }

            for (int x = 0; x < discreteInputsRB.Count; x++)
            {
                if (discreteInputsRB[x].Visible == true)
                {
                    Activity act = (Activity)discreteInputsRB[x].Tag;
                    act.ActivityChanged = false;
                }
            }

            if (functionRB != null)
            {
                Activity act = (Activity)functionRB.Tag;
                act.ActivityChanged = false;
            }

            for (int x = 0; x < alarmRelaysRB.Count; x++)
            {
                if (alarmRelaysRB[x].Visible == true)
                {
                    Activity act = (Activity)alarmRelaysRB[x].Tag;
                    act.ActivityChanged = false;
                }
            }

            for (int x = 0; x < analogOutputsRB.Count; x++)
            {
                if (analogOutputsRB[x].Visible == true)
                {
                    Activity act = (Activity)analogOutputsRB[x].Tag;
                    act.ActivityChanged = false;
                }
            }

        }


        /// <summary>
        /// Acts only when the button becomes checked, through Start or through
        /// RefreshRibbonSelection when the Welcome tab is selected. It goes offline, offers to
        /// save, clears the change flags whatever the answer and forgets the file, tears the device
        /// down and shows the startup ribbon.
        /// </summary>
        private void welcomeRB_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = (RadioButton)sender;

            if (rb.Checked)
            {
                GoOffline();

                if (CheckIfAnyActivityChanged())
                {
                    DialogResult res = MessageBox.Show(
                        TRANSLATIONS.Trad.GetString("IXL_WORK_NOT_SAVED_DETAILS"),
                        TRANSLATIONS.Trad.GetString("IXL_WORK_NOT_SAVED_CAPTION"),
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                    if (res == DialogResult.Yes)
                    {
                        // With a null path, Save opens the save dialog.
                        Save(null);
                    }
                    ResetAllActivityChanged();
                }

                MainWindow.FileStatus = null;

                if (myDevice != null)
                {
                    // Order matters: events are unregistered and buttons deleted while myDevice is
                    // still valid, because both read its channels. Only then is it disposed and
                    // set to null.
                    UnregisterDeviceEvents();

                    DeleteDeviceButtons();

                    myDevice.Dispose();
                    myDevice = null;
                }

                SetupRibbonForStartup();
            }
        }

        private void onlineConfRB_VisibleChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The menu entries are enabled per supported connection type each time, and the menu opens
        /// just below the arrow.
        /// </summary>
        private void comSelectRB_Click(object sender, EventArgs e)
        {
            this.welcomeUI.serialWizardMenuItem.Enabled = SupportsSerialPort;
            this.welcomeUI.tcpIpWizardMenuItem.Enabled = SupportsTcpClient;

            this.welcomeUI.altStreamMenuStrip.Show(comSelectRB, 0, comSelectRB.Height);
        }

        /// <summary>
        /// A device passed as sender skips both questions and goes straight to connecting.
        /// Otherwise Cancel on the first question is treated as No. Only Yes on the second starts
        /// OnlineConfigWizard, with the device or null, under a wait dialog.
        /// </summary>
        internal void onlineConfRB_Click(object sender, EventArgs e)
        {
            DialogResult dr;

            ZENRETIX_ModbusBasedDevice device = sender as ZENRETIX_ModbusBasedDevice;

            if (device != null)
            {
                dr = DialogResult.Yes;
            }
            else
            {
                string brand = BrandManager.GetString("GENERIC_APPLICATION_NAME");
                string advice = TRANSLATIONS.Trad.GetString("IXL_GOING_ONLINE_WARNING");
                string warningText = string.Format(advice, brand);

                dr = MessageBox.Show(warningText,
                    TRANSLATIONS.Trad.GetString("IXL_ONLINE_BUTTON"),
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);

                if (dr == DialogResult.OK)
                {
                    advice = TRANSLATIONS.Trad.GetString("IXL_GOING_ONLINE_NOTICE");
                    string noticeText = string.Format(advice, brand);
                    dr = MessageBox.Show(noticeText,
                        TRANSLATIONS.Trad.GetString("IXL_ONLINE_BUTTON"),
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                }
                else
                {
                    dr = DialogResult.No;
                }
            }

            if (dr == DialogResult.Yes)
            {
                PleaseWaitDialog dialog = new PleaseWaitDialog(
                            OnlineConfigWizard,
                            TRANSLATIONS.Trad.GetString("IXL_PLEASE_WAIT_CONNECTING"),
                            welcomeUI.ParentForm);
                dialog.Execute(device);
            }
        }

        /// <summary>
        /// A string sender is a file path and skips the open dialog. Only for a path is the default
        /// activity selected afterwards, posted to the UI. Only unsupported device or version
        /// errors are caught here.
        /// </summary>
        internal void loadRB_Click(object sender, EventArgs e)
        {
            try
            {
                string file = sender as string;

                Load(file);
                if (!string.IsNullOrEmpty(file))
                {
                    welcomeUI.BeginInvoke((MethodInvoker)
                    delegate()
                    {
                        this.SelectDefaultActivity();
                    });
                }
            }
            // A text file that is not a configuration fails the legacy version line.
            catch (Exception exc) when (exc is UnsupportedDeviceException || exc is UnsupportedVersionException)
            {
                MessageBox.Show("Unsupported device exception", "Load error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void offlineConfRB_Click(object sender, EventArgs e)
        {
            OfflineConfigWizard();
        }

        private void helpRB_Click(object sender, EventArgs e)
        {
            OpenFAQ();
        }

        /// <summary>
        /// A caliber change on any analog input flags every relay and output button with a warning,
        /// because those settings may depend on the input's range.
        /// </summary>
        private void AnalogInputCaliberChanged(object sender, ZENRETIX_Input.CaliberEventArgs args)
        {
            ZENRETIX_Input ain = (ZENRETIX_Input)sender;

            SetButtonsWarningState(ain.ID, true);
        }

        /// <summary>
        /// Sets the warning flag on every relay and output button. Clicking a button clears its own
        /// flag; loads clear them all with false.
        /// </summary>
        public void SetButtonsWarningState(int analogInputID, bool state)
        {
            foreach (BlackRadioButton rb in alarmRelaysRB)
            {
                rb.WarningState = state;
            }
            foreach (BlackRadioButton rb in analogOutputsRB)
            {
                rb.WarningState = state;
            }

        }


        /// <summary>
        /// Used by the constructor and by the posted colour changes in
        /// OnlineProperty_PropertyUpdated.
        /// </summary>
        private void UpdateRibbonBackColor(Color mainColor)
        {
            mainRibbon.BackColor = mainColor;
        }

        /// <summary>
        /// Sets the highlight colour on the analog input, analog output and relay editors.
        /// </summary>
        private void UpdatePanelsBackColor(Color subColor)
        {
            foreach (RadioButton rd in analogInputsRB)
            {
                Activity act = (rd.Tag as Activity);
                IActivityUI ui = (act.ActivityUI as IActivityUI);

                ui.HighlightColor = subColor;
            }
            foreach (RadioButton rd in analogOutputsRB)
            {
                Activity act = (rd.Tag as Activity);
                IActivityUI ui = (act.ActivityUI as IActivityUI);

                ui.HighlightColor = subColor;
            }
            foreach (RadioButton rd in alarmRelaysRB)
            {
                Activity act = (rd.Tag as Activity);
                IActivityUI ui = (act.ActivityUI as IActivityUI);

                ui.HighlightColor = subColor;
            }
        }

        private void UpdateBackColor(Color mainColor, Color subColor)
        {
            UpdateRibbonBackColor(mainColor);
            UpdatePanelsBackColor(subColor);
        }

        /// <summary>
        /// Callback type run by TrySetOnlineState after a successful switch.
        /// </summary>
        private delegate void NoArgCallback();

        /// <summary>
        /// Builds the online ribbon and selects supervision, then recomputes the simulation check
        /// box, which stays false while offline whatever the flags.
        /// </summary>
        private void OnlineJobDone()
        {
            RefreshRibbonCallback(true, true);

            SimulationEnabledProperty_PropertyUpdated(this, EventArgs.Empty);
        }

        /// <summary>
        /// When the box is still checked, it is unchecked through BeginInvoke, which closes the
        /// simulation dialog in simulRB_CheckedChanged.
        /// </summary>
        private void OfflineJobDone()
        {
            DeviceProvider.GetMasters();

            if (simulRB != null)
            {
                if (simulRB.Checked)
                {
                    simulRB.BeginInvoke((MethodInvoker)
                    delegate()
                    {
                        simulRB.Checked = false;
                    }
                    );
                }
            }
        }

        /// <summary>
        /// Invoke waits for the UI thread, so the ribbon is built before the caller goes on. When
        /// the caller is already on the UI thread, the body runs at once.
        /// </summary>
        private void RefreshRibbonCallback(bool online, bool select)
        {
            mainRibbon.Invoke((MethodInvoker)delegate()
                {
                    SetupRibbonForConfiguration(online);
                    if (select)
                    {
                        SelectDefaultActivity();
                    }
                });
        }

        /// <summary>
        /// Online, supervision is selected, so supervRB must exist by now. Offline, the first
        /// analog input button is selected, else the first discrete one, else the shared dummy
        /// activity. The polling flags are then recomputed for the new selection.
        /// </summary>
        protected virtual void SelectDefaultActivity()
        {
            Activity select;

            if (myDevice.Online)
            {
                select = (Activity)supervRB.Tag;
                supervRB.Checked = true;
            }
            else
            {
                if (analogInputsRB.Count > 0)
                {
                    select = (Activity)analogInputsRB[0].Tag;
                    analogInputsRB[0].Checked = true;
                }
                else if (discreteInputsRB.Count > 0)
                {
                    select = (Activity)discreteInputsRB[0].Tag;
                    discreteInputsRB[0].Checked = true;
                }
                else
                {
                    if (dummyActivity == null)
                    {
                        dummyActivity = new DummyActivity();
                        MainWindow.AddActivity(dummyActivity);
                    }
                    select = dummyActivity;
                }
            }

            MainWindow.BringActivityToFront(select);
            UpdatePollingProperties();
        }

        /// <summary>
        /// Variables are polled while supervision is the selected activity, while it records, or
        /// while the simulation dialog is visible. The type test also serves as the null check.
        /// </summary>
        protected virtual bool MustPollVariables()
        {
            Activity act = (Activity)supervRB.Tag;
            ZENRETIX_SupervisionUI ui = (ZENRETIX_SupervisionUI)act.ActivityUI;

            if (act == MainWindow.SelectedActivity)
            {
                return true;
            }
            else if (ui.IsRecording)
            {
                return true;
            }
            else if (m_simulationDialog is SimulationValueDialog)
            {
                if (m_simulationDialog.Visible)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Configuration is polled while the selected activity belongs to any input, relay or
        /// output button, or while the simulation dialog or an open misc dialog is visible.
        /// </summary>
        protected virtual bool MustPollConfiguration()
        {
            Activity act = MainWindow.SelectedActivity;

            foreach (BlackRadioButton rb in analogInputsRB)
            {
                if (rb.Tag == act) return true;
            }
            foreach (BlackRadioButton rb in discreteInputsRB)
            {
                if (rb.Tag == act) return true;
            }
            foreach (BlackRadioButton rb in alarmRelaysRB)
            {
                if (rb.Tag == act) return true;
            }
            foreach (BlackRadioButton rb in analogOutputsRB)
            {
                if (rb.Tag == act) return true;
            }
            if (m_simulationDialog != null)
            {
                if (m_simulationDialog.Visible)
                {
                    return true;
                }
            }
            if (m_miscConfigDialog != null)
            {
                if ((m_miscConfigDialog.IsClosing == false) && (m_miscConfigDialog.Visible))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Does nothing without a device. It is called after every selection, recording or dialog
        /// change so the device's polling follows what is on screen.
        /// </summary>
        protected void UpdatePollingProperties()
        {
            if (this.myDevice != null)
            {
                this.myDevice.VariablesPolling = MustPollVariables();
                this.myDevice.ConfigurationPolling = MustPollConfiguration();
            }
        }

        /// <summary>
        /// A non-slave instance sets Checked first, which runs the startup layout through
        /// welcomeRB_CheckedChanged; myDevice is still null, so nothing is torn down. PerformClick
        /// then brings the Welcome activity to front through its Tag.
        /// </summary>
        internal void Start()
        {
            this.CultureChanged();

            // This happens only when device starts TeliXlog or XalixLog.
            if (IsIxlineSlave)
            {
                // Don't pop actions menu in this case.
                MainWindow.BringActivityToFront(this);
            }
            else
            {
                welcomeRB.Checked = true;
                welcomeRB.PerformClick();
            }
        }

        /// <summary>
        /// The configuration layout shows load, save and print, hides the online and offline
        /// buttons, and shows upload only offline. Device buttons are built while every layout is
        /// suspended, and the finally resumes them even if building throws. ConfigurationStarted
        /// fires last.
        /// </summary>
        protected virtual void SetupRibbonForConfiguration(bool online)
        {
            this.mainRibbon.SuspendLayout();

            if (this.loadRB != null)
            {
                this.loadRB.Visible = true;
            }

            if (this.onlineConfRB  != null)
            {
                this.onlineConfRB.Visible = false;
            }

            if (this.onlineConfRB != null)
            {
                this.offlineConfRB.Visible = false;
            }

            if (this.saveRB != null)
            {
                this.saveRB.Visible = true;
            }

            if (this.printRB != null)
            {
                this.printRB.Visible = true;
            }

            if (this.uploadRB != null)
            {
                this.uploadRB.Visible = !online;
            }

            MainWindow.SuspendAllLayouts();

            try
            {
                CreateDeviceButtons();
            }
            finally
            {
                MainWindow.ResumeAllLayouts();
            }

            this.mainRibbon.ResumeLayout();

            OnConfigurationStarted();
        }

        /// <summary>
        /// Each radio button on the ribbon is checked when its Tag is the given activity, and a
        /// null activity unchecks all. Because the welcome button's Tag is this activity, selecting
        /// its tab checks it and ends the session.
        /// </summary>
        private void RefreshRibbonSelection(Activity a)
        {
            foreach (Control c in mainRibbon.GetControls())
            {
                if (c is RadioButton)
                {
                    RadioButton rb = (RadioButton)c;
                    if (a == null)
                    {
                        rb.Checked = false;
                    }
                    else
                    {
                        rb.Checked = (rb.Tag == a);
                    }
                }
            }
        }

        /// <summary>
        /// Brings the button's activity to front; the resulting tab change then checks the button.
        /// It also recomputes polling and clears the button's caliber warning. The count-update
        /// methods call it to move the selection off a hidden button.
        /// </summary>
        protected void ribbonRadioButton_Clicked(object sender, EventArgs e)
        {
            BlackRadioButton rb = (BlackRadioButton)sender;
            Activity dialog = (Activity)rb.Tag;
            
            MainWindow.BringActivityToFront(dialog);

            UpdatePollingProperties();
            rb.WarningState = false;
        }

        public Ribbon Ribbon
        {
            get
            {
                return mainRibbon;
            }
        }

        private void websiteRB_Click(object sender, EventArgs e)
        {
            GotoWebsite();
        }

        private void GotoWebsite()
        {
            MainWindow.GotoWebsite();
        }

        /// <summary>
        /// Each check builds a new dialog from new panels, titled with the button's tool tip. The
        /// parent form stays disabled until the dialog closes. Unchecking only recomputes polling.
        /// </summary>
        private void miscRB_CheckedChanged(object sender, EventArgs e)
        {
            if (miscRB.Checked)
            {
                List<ConfigurationPanel> panels = GetMiscPanels();
                m_miscConfigDialog =
                    new ConfigureDeviceDialog(myDevice, panels, ribbonToolTip.GetToolTip(miscRB));
                m_miscConfigDialog.FormClosed += miscConfigDialog_FormClosed;
                welcomeUI.ParentForm.Enabled = false;
                m_miscConfigDialog.Show(welcomeUI.ParentForm);
            }
            UpdatePollingProperties();
        }

        /// <summary>
        /// Unchecking runs miscRB_CheckedChanged again, which turns configuration polling off once
        /// the dialog is no longer visible.
        /// </summary>
        private void miscConfigDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            miscRB.Checked = false;
            if (welcomeUI.ParentForm != null)
            {
                welcomeUI.ParentForm.Enabled = true;
            }
        }

        /// <summary>
        /// Works only offline. With a Modbus address or baud rate, a Yes/No/Cancel question lists
        /// their values, and No is the default for a slave. Otherwise a warning with OK/Cancel is
        /// shown. Any answer but Cancel starts the upload under a wait dialog.
        /// </summary>
        private void uploadRB_Click(object sender, EventArgs e)
        {
            if (!myDevice.Online)
            {
                DialogResult dr;
                if ((myDevice.ModbusAddressProperty.IsSupported) ||
                    (myDevice.ModbusBaudrateProperty.IsSupported))
                {
                    StringBuilder sb = new StringBuilder();
                    string brand = BrandManager.GetString("GENERIC_APPLICATION_NAME");
                    string advice = TRANSLATIONS.Trad.GetString("IXL_GOING_ONLINE_WARNING");
                    string warningText = string.Format(advice, brand);
                    sb.AppendLine(warningText).AppendLine();
                    sb.AppendLine("Forcer les paramètres Modbus ?");

                    if (myDevice.ModbusAddressProperty.IsSupported)
                    {
                        sb.AppendFormat("• {0} = {1}\r\n",
                            myDevice.ModbusAddressProperty.DisplayName, myDevice.ModbusAddressProperty.Value);

                    }

                    if (myDevice.ModbusBaudrateProperty.IsSupported)
                    {
                        sb.AppendFormat("• {0} = {1}\r\n",
                                myDevice.ModbusBaudrateProperty.DisplayName, myDevice.ModbusBaudrate);

                    }


                    dr = MessageBox.Show(sb.ToString(),
                        TRANSLATIONS.Trad.GetString("IXL_ONLINE_BUTTON"),
                        MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question,
                        IsIxlineSlave ? MessageBoxDefaultButton.Button2 : MessageBoxDefaultButton.Button1);

                    
                }
                else
                {
                    string brand = BrandManager.GetString("GENERIC_APPLICATION_NAME");
                    string advice = TRANSLATIONS.Trad.GetString("IXL_GOING_ONLINE_WARNING");
                    string warningText = string.Format(advice, brand);
                    dr = MessageBox.Show(warningText,
                        TRANSLATIONS.Trad.GetString("IXL_ONLINE_BUTTON"),
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
                }

                if (dr != DialogResult.Cancel)
                {
                    // No makes both Modbus properties read-only for the upload. Yes or OK makes
                    // them writable.
                    if (dr == DialogResult.No)
                    {
                        myDevice.ModbusBaudrateProperty.IsReadOnly =
                            true;
                        myDevice.ModbusAddressProperty.IsReadOnly =
                            true;
                    }
                    else
                    {
                        myDevice.ModbusBaudrateProperty.IsReadOnly =
                            false;
                        myDevice.ModbusAddressProperty.IsReadOnly =
                            false;
                    }

                    PleaseWaitDialog dialog = new PleaseWaitDialog(
                        UploadConfigWizard,
                        TRANSLATIONS.Trad.GetString("IXL_PLEASE_WAIT_CONNECTING"),
                        welcomeUI.ParentForm);
                    dialog.Execute();
                }


            }
        }

        /// <summary>
        /// A non-slave instance searches for the device. A slave uploads over the connection it
        /// already has.
        /// </summary>
        internal void UploadConfigWizard(object sender)
        {
            if (!IsIxlineSlave)
            {
                UploadConfigWizard(null as InteractiveStream);
            }
            else
            {
                DoUploadConfig();
            }
        }

        /// <summary>
        /// Detects a fresh device of the same type as myDevice, refuses a different model and takes
        /// over the fresh device's connection. The fresh device is disposed when the using block
        /// ends. myDevice is registered again because AutoDetectDevice cleared the registry.
        /// </summary>
        internal bool UploadConfigWizard(InteractiveStream preSelectedStream)
        {
            List<Exception> exceptions = new List<Exception>();

            List<InteractiveObject> connections;

            if (preSelectedStream != null)
            {
                connections = new List<InteractiveObject>();
                connections.Add(preSelectedStream);
            }
            else
            {
                connections = FindConnections(exceptions);
            }

            using (
            ZENRETIX_ModbusBasedDevice dev =
                AutoDetectDevice(connections, new Type[] { myDevice.GetType() }, null))
            {
                if (dev == null)
                {
                    if (exceptions.Count > 0)
                    {
                        using (ExceptionsBriefDialog dialog = new ExceptionsBriefDialog(exceptions))
                        {
                            dialog.ShowDialog();
                        }
                    }
                    else
                    {
                        MessageBox.Show(
                            string.Format(
                                TRANSLATIONS.Trad.GetString("HW_NO_REPLY_FROM_X_DESC"),
                                DeviceName),
                            string.Format(
                                TRANSLATIONS.Trad.GetString("HW_NO_REPLY_FROM_X"),
                                DeviceName),
                                MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    return false;
                }

                if (dev.Identity.ProductModel != myDevice.Identity.ProductModel)
                {
                    MessageBox.Show(TRANSLATIONS.Trad.GetString("IXL_MODEL_MISMATCH"),
                                   string.Format(TRANSLATIONS.Trad.GetString("IXL_DEVICE_MISMATCH"), dev.Identity.ProductModel, myDevice.Identity.ProductModel),
                                   MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }

                myDevice.Connection = dev.Connection;

                DeviceRegistry.Register(myDevice);
            }
            return DoUploadConfig();
        }

        /// <summary>
        /// Same as the overload above, with the given detection options passed to AutoDetectDevice.
        /// </summary>
        internal bool UploadConfigWizard(InteractiveStream preSelectedStream, object options)
        {
            List<Exception> exceptions = new List<Exception>();

            List<InteractiveObject> connections;

            if (preSelectedStream != null)
            {
                connections = new List<InteractiveObject>();
                connections.Add(preSelectedStream);
            }
            else
            {
                connections = FindConnections(exceptions);
            }

            using (ZENRETIX_ModbusBasedDevice dev =
                AutoDetectDevice(connections, new Type[] { myDevice.GetType() }, options))
            {
                if (dev == null)
                {
                    if (exceptions.Count > 0)
                    {
                        using (ExceptionsBriefDialog dialog = new ExceptionsBriefDialog(exceptions))
                        {
                            dialog.ShowDialog();
                        }
                    }
                    else
                    {
                        MessageBox.Show(String.Format(
                            TRANSLATIONS.Trad.GetString("HW_NO_REPLY_FROM_X_DESC"),
                            DeviceName),
                            String.Format(
                            TRANSLATIONS.Trad.GetString("HW_NO_REPLY_FROM_X"),
                            DeviceName),
                                MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    return false;
                }

                if (dev.Identity.ProductModel != myDevice.Identity.ProductModel)
                {
                    MessageBox.Show(TRANSLATIONS.Trad.GetString("IXL_MODEL_MISMATCH"),
                                   string.Format(TRANSLATIONS.Trad.GetString("IXL_DEVICE_MISMATCH"), dev.Identity.ProductModel, myDevice.Identity.ProductModel),
                                   MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }

                myDevice.Connection = dev.Connection;
            }
            return DoUploadConfig();
        }

        /// <summary>
        /// Locks the expected model, so a different model read online forces the device offline. It
        /// then goes online in DOWNLOAD direction.
        /// </summary>
        private bool DoUploadConfig()
        {
            productModelLock = myDevice.Identity.ProductModel;

            myDevice.ConfigurationDirection = ZENRETIX_ModbusBasedDevice.ConfigDir.DOWNLOAD;

            return TrySetOnlineState(true, OnlineJobDone);
        }
        
        /// <summary>
        /// A null page unchecks every button, and an ActivityTab checks its own. Other page types
        /// leave the ribbon as it is.
        /// </summary>
        private void MainWindow_SelectedActivityChanged(object sender, TabControlEventArgs e)
        {
            TabPage select = e.TabPage;

            if (select == null)
            {
                RefreshRibbonSelection(null);
            }
            else if (select is ActivityTab)
            {
                ActivityTab tab = (ActivityTab)select;
                RefreshRibbonSelection(tab.Activity);
            }
        }
        
        /// <summary>
        /// Runs the offline switch under a wait dialog and finishes with OfflineJobDone.
        /// </summary>
        internal void GoOffline()
        {
            PleaseWaitDialog dialog = new PleaseWaitDialog(
                        TryGoOffline,
                        TRANSLATIONS.Trad.GetString("IXL_PLEASE_WAIT_DISCONNECTING"),
                        welcomeUI.ParentForm);
            dialog.Execute();
        }

        private void TryGoOffline(object sender)
        {
            TrySetOnlineState(false, OfflineJobDone);
        }

        /// <summary>
        /// Runs SetOnlineState up to RETRY_COUNT times and calls jobDone only after a switch
        /// succeeds. It returns true on success. On a failure it shows a message and returns false,
        /// so callers such as OnlineConfigWizard can undo their event registration. Errors that
        /// ZENRETIX_ModbusBasedDevice.DontCatch flags are rethrown at once without a retry, and so is
        /// the error from the last attempt. Those rethrown errors then reach the outer handlers
        /// below.
        /// </summary>
        private bool TrySetOnlineState(bool online, NoArgCallback jobDone)
        {
            try
            {
                const int RETRY_COUNT = 3; // If connection is unstable, try until it works.
                for (int i = 1; i <= RETRY_COUNT; i++)
                {
                    Console.Out.WriteLine("TrySetOnlineState {0}/{1}", i, RETRY_COUNT);
                    try
                    {
                        SetOnlineState(online);

                        if (jobDone != null)
                        {
                            jobDone();
                        }

                        return true;
                    }
                    catch (Exception e)
                    {
                        // A first attempt that throws an ordinary exception is retried. When the
                        // third attempt also throws, that error reaches the outer catches, and the
                        // method returns false after showing a message.
                        if (ZENRETIX_ModbusBasedDevice.DontCatch(e) || i == RETRY_COUNT)
                        {
                            throw;
                        }
                    }
                }
            }
            catch (DeviceNotFoundException)
            {
                // The same text serves as message and caption, formatted with the cable name.
                string txt = string.Format(
                    TRANSLATIONS.Trad.GetString("IXL_GOING_ONLINE_NOTICE"),
                    CableName);

                MessageBox.Show(txt, txt, MessageBoxButtons.OK, MessageBoxIcon.Hand);

            }
            catch (TimeoutException)
            {
                MessageBox.Show(String.Format(
                            TRANSLATIONS.Trad.GetString("HW_NO_REPLY_FROM_X_DESC"),
                            DeviceName),
                            String.Format(
                            TRANSLATIONS.Trad.GetString("HW_NO_REPLY_FROM_X"),
                            DeviceName),
                                MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception e)
            {
                // Errors flagged by PropertyStub.DontCatch are swallowed here without a message.
                if (!PropertyStub.DontCatch(e))
                {
                    MessageBox.Show(e.Message, "Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            return false;
        }

        /// <summary>
        /// Cases: no device and offline is ignored; no token and online stores the token from
        /// GoOnline; a token and offline hands it to GoOffline and clears it. A repeated request in
        /// the current state does nothing.
        /// </summary>
        protected virtual void SetOnlineState(bool online)
        {
            if (myDevice == null && !online)
            {
                // Not yet selected (not ribbonRadioButton_Clicked). Just ignore.
            }
            else if (deviceOnlineGuid == System.Guid.Empty && online)
            {
                deviceOnlineGuid = myDevice.GoOnline();
            }
            else if (deviceOnlineGuid != System.Guid.Empty && !online)
            {
                myDevice.GoOffline(deviceOnlineGuid);
                deviceOnlineGuid = System.Guid.Empty;
            }
        }

        /// <summary>
        /// The stored value is used only when it names an existing directory. Otherwise the user's
        /// documents folder is used.
        /// </summary>
        private string RememberPath(string key)
        {
            object last = RegistryToolkit.ReadValue(key);
            if (last != null)
            {
                string dirName = last as string;
                if (Directory.Exists(dirName))
                {
                    return dirName;
                }
            }
            return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        }

        /// <summary>
        /// Stores only the directory part of the chosen file under the given key.
        /// </summary>
        private void MemorizePath(string key, string fullFileName)
        {
            string dirName = Path.GetDirectoryName(fullFileName);
            RegistryToolkit.WriteValue(key, dirName);
        }

        /// <summary>
        /// A string sender is a target path and skips the dialog. The change flags are cleared only
        /// after a successful save.
        /// </summary>
        internal void saveRB_Click(object sender, EventArgs e)
        {
            if (this.Save(sender as string))
            {
                ResetAllActivityChanged();
            }
        }

        /// <summary>
        /// Joins designation, model, serial and extension. Designation "ABC", model "M1", serial
        /// "123" and extension "cfg" give "ABC-M1-123.cfg". An empty serial gives "ABC-M1.cfg", and
        /// an empty extension drops the dot.
        /// </summary>
        public string MakeSaveFilename(ZENRETIX_ModbusBasedDevice dev)
        {
            string serial = dev.Identity.SerialNumberProperty.Value;
            if (!String.IsNullOrEmpty(serial))
            {
                serial = "-" + serial;
            }
            else
            {
                serial = "";
            }

            string ext = LoadSaveFileExtension;
            if (string.IsNullOrEmpty(ext))
            {
                ext = "";
            }
            else
            {
                ext = "." + ext;
            }

            return string.Format("{0}-{1}{2}{3}",
                dev.ShortProductDesignation,
                dev.Identity.ProductModel,
                serial,
                ext);
        }

        /// <summary>
        /// Creates the folder when needed and deletes an existing file of the same name before
        /// exporting.
        /// </summary>
        public void Save(ZENRETIX_ModbusBasedDevice dev, string dstPath)
        {
            if (!Directory.Exists(dstPath))
            {
                Directory.CreateDirectory(dstPath);
            }

            string filename = MakeSaveFilename(dev);
            filename = Path.Combine(dstPath, filename);

            if (File.Exists(filename))
            {
                File.Delete(filename);
            }

            dev.Export(filename);
        }

        /// <summary>
        /// The dialog is prepared even for a given path. It suggests the generated name when no
        /// file is current, else the current file's name. A given path counts as OK. After a save,
        /// the directory is memorized and the file becomes current. Cancel returns false.
        /// </summary>
        private bool Save(string dstFile)
        {
            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                sfd.Filter = string.Format("{0} configuration file (*.{1})|*.{1}|All files (*.*)|*.*",
                    myDevice.ShortProductDesignation, LoadSaveFileExtension);
                sfd.InitialDirectory = RememberPath("last_export_config_path");
                if (MainWindow.FileStatus == null)
                {
                    sfd.FileName = MakeSaveFilename(myDevice);
                }
                else
                {
                    sfd.FileName = Path.GetFileName(MainWindow.FileStatus);
                }
                DialogResult res;
                if (string.IsNullOrEmpty(dstFile))
                {
                    res = sfd.ShowDialog();
                    dstFile = sfd.FileName;
                }
                else
                {
                    res = DialogResult.OK;
                }
                if (res == DialogResult.OK)
                {
                    MemorizePath("last_export_config_path", dstFile);
                    myDevice.Export(dstFile);
                    MainWindow.FileStatus = dstFile;
                    return true;
                }
                return false;
            }
        }


        /// <summary>
        /// Takes an object parameter so that PleaseWaitDialog can run it. Every supported type
        /// needs a parameterless constructor. One instance per type is reset for each model,
        /// exported, and disposed at the end.
        /// </summary>
        protected virtual void GenerateDefaultConfigs(object dstPath)
        {
            foreach (Type devType in SupportedDeviceTypes)
            {
                ConstructorInfo ci = devType.GetConstructor(Type.EmptyTypes);

                object obj = ci.Invoke(Type.EmptyTypes);

                ZENRETIX_ModbusBasedDevice dev = ((ZENRETIX_ModbusBasedDevice)obj);

                foreach (string model in dev.Identity.AvailableModels)
                {
                    dev.Reset();
                    dev.Identity.ProductModel = model;
                    Save(dev, (string)dstPath);
                }

                dev.Dispose();
            }
        }

        /// <summary>
        /// Regenerates the default files when the stored version is missing or differs from the
        /// running one, or when the folder is gone. The running version is stored after generation.
        /// </summary>
        public void CreateDefaultConfigs(string appName)
        {
            string exportPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string dstPath = Path.Combine(exportPath, appName);

            Version v = new Version(Application.ProductVersion);

            string appVer = v.ToString();
            string lastAppVer = RegistryToolkit.ReadValue(RegistryToolkit.KEY_SAVE_APP_VERSION) as string;

            if (lastAppVer == null || appVer.CompareTo(lastAppVer) != 0 || !Directory.Exists(dstPath))
            {
                PleaseWaitDialog dialog = new PleaseWaitDialog(
                            GenerateDefaultConfigs,
                            TRANSLATIONS.Trad.GetString("IXL_PLEASE_WAIT_CREATING_CFGFILES"),
                            welcomeUI.ParentForm);

                dialog.Execute(dstPath);
                RegistryToolkit.WriteValue(RegistryToolkit.KEY_SAVE_APP_VERSION, v.ToString());
            }
        }

        /// <summary>
        /// The default null makes legacy loading reject every file and leaves the legacy filter out
        /// of the open dialog.
        /// </summary>
        protected virtual int[] SupportedLegacyProducts
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Line one must be exactly "2.0", line two is skipped and line three is a decimal product
        /// code. The code must be in the supported list, and each accepted code picks its own
        /// pattern. The first matching line returns a new device of that product; no match returns
        /// null.
        /// </summary>
        internal ZENRETIX_ModbusBasedDevice LegacyLoad(StreamReader sr,
                                                  int[] supportedProductCodes)
        {

            string ver = sr.ReadLine();

            if (ver.CompareTo("2.0") != 0)
            {
                throw new UnsupportedVersionException(ver);
            }

            /** Read headers **/
            string Header = sr.ReadLine();

            string ProdCode = sr.ReadLine();

            // Int32.Parse throws a FormatException when the third line is not a number.
            int iProdCode = Int32.Parse(ProdCode);

            bool found = false;
            if (supportedProductCodes != null)
            {
                foreach (int i in supportedProductCodes)
                {
                    if (iProdCode == i)
                    {
                        found = true;
                        break;
                    }
                }
            }

            if (!found)
            {
                throw new UnsupportedDeviceException();
            }

            Regex Expression;
            switch (iProdCode)
            {
                case 0x5E: //TELIS code = 94
                    Expression = new Regex(@"4=TELIS\s+(9\d\d\d[UT]\d)");
                    break;

                case 0x60: //XALIS code = 96

                    Expression
                     = new Regex(@"4=XALIS\s+([39]\d\d\d[UP]\d)");
                    break;

                default:
                    throw new UnsupportedFeatureException(ProdCode);
            }

            /**
             ********************end headers**************************
             * **/
            string ln = sr.ReadLine();
            while (ln != null)
            {
                // On trouve la ligne correspondant à un modèle donné (9003, par exemple)
                Match Res = Expression.Match(ln);

                if (Res.Success) // la ligne a été trouvée
                {
                    // Maintenant, on sait quel type de ZENRETIX on va charger.

                    switch (iProdCode)
                    {
                        case 0x5E://TELIS code = 94
                            return (ZENRETIX_ModbusBasedDevice)DeviceProvider.Create("JM Concept|TELIS");

                        case 0x60: //XALIS code = 96
                            return (ZENRETIX_ModbusBasedDevice)DeviceProvider.Create("JM Concept|XALIS");
                    }
                }
                ln = sr.ReadLine();
            }
            return null;
        }

        
        

        /// <summary>
        /// Reads the file as UTF-16 XML and creates the provider named by the first device
        /// element's type attribute. Only the type is read here; Import loads the values later. A
        /// file that is not XML is reopened from its start and read as a legacy file.
        /// </summary>
        internal ZENRETIX_ModbusBasedDevice CreateFromFile(string srcFile)
        {
            try
            {
                using (FileStream f = new FileStream(srcFile, FileMode.Open))
                {
                    using (StreamReader sr = new StreamReader(f, Encoding.Unicode))
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.XmlResolver = null;
                        doc.Load(sr);
            
                        XmlNodeList nlist = doc.GetElementsByTagName("device");
            
                        XmlAttribute t = nlist[0].Attributes["type"];
                        string providers = t.Value;
            
                        return (ZENRETIX_ModbusBasedDevice)DeviceProvider.Create(providers);
                    }
                }
            }
            catch (XmlException)
            {
                using (FileStream f = new FileStream(srcFile, FileMode.Open))
                {
                    using (StreamReader sr = new StreamReader(f, Encoding.Unicode))
                    {
                        return LegacyLoad(sr, SupportedLegacyProducts);
                    }
                }
            }
        }

        /// <summary>
        /// The legacy filter is offered only when SupportedLegacyProducts is set.
        /// </summary>
        internal OpenFileDialog CreateLoadDialog()
        {
            OpenFileDialog ofd = new OpenFileDialog();
            if (SupportedLegacyProducts != null)
            {
                ofd.Filter = string.Format("{0} configuration file (*.{1})|*.{1}|Legacy configuration files (*.zenretix)|*.zenretix|All files (*.*)|*.*",
                    DeviceName, LoadSaveFileExtension);
            }
            else
            {
                ofd.Filter = string.Format("{0} configuration file (*.{1})|*.{1}|All files (*.*)|*.*",
                    DeviceName, LoadSaveFileExtension);
            }
            return ofd;
        }

        /// <summary>
        /// Takes the given path or asks for one; Cancel returns with nothing changed. An offline
        /// device is dropped first, a device is created from the file when none is left, and the
        /// file is then loaded offline or, after a question that a given path skips, onto the
        /// online device.
        /// </summary>
        private void Load(string srcFile)
        {
            bool dialogRequested = false;

            if (string.IsNullOrEmpty(srcFile))
            {
                dialogRequested = true;
            }
            using (OpenFileDialog ofd = CreateLoadDialog())
            {
                ofd.InitialDirectory = RememberPath("last_import_config_path");
                DialogResult res;
                if (dialogRequested)
                {
                    res = ofd.ShowDialog();
                    if (res == DialogResult.OK)
                    {
                        MemorizePath("last_import_config_path", ofd.FileName);
                    }
                    else
                    {
                        return;
                    }
                    srcFile = ofd.FileName;
                }
                else
                {
                    res = DialogResult.OK;
                }

                if (myDevice != null)
                {
                    // An ixline slave has no welcome button: its host's device is kept and the
                    // file is loaded into it.
                    if (!myDevice.Online && welcomeRB != null)
                    {
                        // PerformClick runs welcomeRB_CheckedChanged, which disposes myDevice and
                        // sets it to null. The branch below then builds the device from the file.
                        // A vetoed switch keeps the old device, and the file is not loaded into it.
                        welcomeRB.PerformClick();
                        if (myDevice != null)
                        {
                            return;
                        }
                    }
                }

                if (myDevice == null)
                {
                    myDevice = CreateFromFile(srcFile);

                    RegisterDeviceEvents();
                }

                // An online device takes the file's configuration through LoadOnline, which sends
                // it to the device.
                if (myDevice.Online)
                {
                    DialogResult dr;
                    if (dialogRequested)
                    {
                        dr = MessageBox.Show(TRANSLATIONS.Trad.GetString("IXL_LOAD_ONLINE_WARNING"),
                                       TRANSLATIONS.Trad.GetString("IXL_ONLINE_BUTTON"),
                                       MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                    }
                    else
                    {
                        dr = DialogResult.Yes;
                    }
                    if (dr == DialogResult.Yes)
                    {
                        PleaseWaitDialog dialog = new PleaseWaitDialog(
                            LoadOnline,
                            TRANSLATIONS.Trad.GetString("IXL_PLEASE_WAIT_LOADING"),
                            welcomeUI.ParentForm);

                        dialog.Execute(srcFile);
                    }
                }
                else
                {
                    PleaseWaitDialog dialog = new PleaseWaitDialog(
                            LoadOffline,
                            TRANSLATIONS.Trad.GetString("IXL_PLEASE_WAIT_LOADING"),
                            welcomeUI.ParentForm);

                    dialog.Execute(srcFile);
                }
            }
        }

        /// <summary>
        /// Forces the device offline, imports the file, builds the offline ribbon with a selection,
        /// clears the caliber warnings and makes the file current. Any failure in these steps ends
        /// in one generic message.
        /// </summary>
        private void LoadOffline(object sender)
        {
            productModelLock = null;

            try
            {
                string srcFile = (string)sender;

                myDevice.Online = false;

                myDevice.Import(srcFile);

                RefreshRibbonCallback(false, true);

                SetButtonsWarningState(-1, false);

                MainWindow.FileStatus = srcFile;
            }
            catch
            {
                MessageBox.Show("Cannot read configuration file", "Load error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Resets to defaults before importing, so values missing from the file keep their
        /// defaults. It goes online through the device's Online property, not SetOnlineState, so
        /// deviceOnlineGuid is unchanged. The finally restores UPLOAD direction on success and
        /// failure alike; errors in Reset or Import are not caught here.
        /// </summary>
        private void LoadOnline(object sender)
        {
            string srcFile = (string)sender;

            myDevice.Online = false;

            myDevice.Reset(); //Reset modele permet de mettre les valeurs de conf par defaut

            myDevice.Import(srcFile);

            productModelLock = myDevice.Identity.ProductModel;
            try
            {
                myDevice.ConfigurationDirection = ZENRETIX_ModbusBasedDevice.ConfigDir.DOWNLOAD;

                myDevice.Online = true;

                OnlineJobDone();

                SetButtonsWarningState(-1, false);

                MainWindow.FileStatus = srcFile;
            }
            catch (Exception exc)
            {
                if (!PropertyStub.DontCatch(exc))
                {
                    MessageBox.Show(exc.Message, exc.GetType().FullName,
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            finally
            {
                myDevice.ConfigurationDirection = ZENRETIX_ModbusBasedDevice.ConfigDir.UPLOAD;
            }
        }


        /// <summary>
        /// The first compare entry needs a current device, and the second is always available.
        /// </summary>
        private void compareRB_Click(object sender, EventArgs e)
        {
            this.welcomeUI.compare1MenuItem.Enabled = (myDevice == null) ? false : true;
            this.welcomeUI.compare2MenuItem.Enabled = true;

            this.welcomeUI.altPrintMenuStrip.Show(compareRB, 0, compareRB.Height);
        }

        private void printRB_Click(object sender, EventArgs e)
        {
            PleaseWaitDialog dialog = new PleaseWaitDialog(
                        PrintConfig,
                        TRANSLATIONS.Trad.GetString("IXL_PLEASE_WAIT_PRINTING"),
                        welcomeUI.ParentForm);

            dialog.Execute();
        }

        /// <summary>
        /// Builds the HTML report, then shows it on a new STA thread with the caller's cultures and
        /// waits for it through Join. The catch covers building the report and starting the thread;
        /// an exception inside PrintConfigurationThread stays on that thread.
        /// </summary>
        internal void PrintConfig(object sender)
        {
            try
            {
                HtmlReport report = new HtmlReport();

                report.ReportTitle = BrandManager.GetString("COMPANY_NAME");
                report.ReportSubTitle = TRANSLATIONS.Trad.GetString("CFG_REPORT_HEADER");

                myDevice.PrintConfiguration(report);

                // Determine temp filename with good extension.
                Thread t = new Thread(PrintConfigurationThread);

                // Copy working culture to new thread.
                t.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                t.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;

                t.SetApartmentState(ApartmentState.STA);
                t.Start(report);

                t.Join();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, exc.GetType().FullName,
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// GetTempFileName creates an empty .tmp file, which is renamed to .html before the export,
        /// so "tmpA1B2.tmp" becomes "tmpA1B2.html". The preview is modal and titled with the
        /// report's subtitle.
        /// </summary>
        private void PrintConfigurationThread(object argument)
        {
            AbstractFileReport report = (AbstractFileReport)argument;

            string fullTempFilename = Path.GetTempFileName();
            string renamedFileNoLongerRandom = Path.ChangeExtension(fullTempFilename, ".html");
            File.Move(fullTempFilename, renamedFileNoLongerRandom);
            fullTempFilename = renamedFileNoLongerRandom;

            report.ExportToFile(Path.GetDirectoryName(fullTempFilename), Path.GetFileName(fullTempFilename));

            using (Previewer dialog = new Previewer(fullTempFilename))
            {
                dialog.Text = report.ReportSubTitle;
                dialog.Icon = this.welcomeUI.FindForm().Icon;
                dialog.ShowDialog();
            }
        }

        public virtual byte[] APropos
        {
            get { return null; }
        }

        public virtual byte[] ChangeLog
        {
            get { return null; }
        }


        #endregion

        #region ========== Implementing an activity ==========

        protected override void WriteXML(string dstFile, StreamWriter output)
        {
            // Nothing to do here.
        }

        protected override void ReadXML(string srcFile, XmlReader input)
        {
            // Nothing to do here.
        }

        #endregion

        #region ========== Activity ==========

        public override Control ActivityUI
        {
            get { return welcomeUI; }
        }

        public WelcomeUI WelcomeUI
        {
            get { return welcomeUI; }
        }

        public override string BaseTitle
        {
            get { return "Welcome"; }
        }

        protected override string XmlTagName
        {
            get { return ACTIVITY_NAME; }
        }

        public override string ActivityContext
        {
            get { return null; }
        }

        public override bool IsActivitySafeToClose
        {
            get { return true; }
        }

        public override bool IsActivitySafeToSwitch
        {
            get { return true; }
        }

        public override bool MultipleInstancesAllowed
        {
            get { return false; }
        }

        /// <summary>
        /// Releases an online session held through deviceOnlineGuid directly, without a wait
        /// dialog, then unregisters and disposes the device, disposes the UI, tool tip, simulation
        /// dialog and dummy activity, every button and both streams.
        /// </summary>
        public override void Dispose()
        {
            Console.Out.WriteLine("Dispose of " + InstanceTitle);
            if (myDevice != null)
            {
                if (deviceOnlineGuid != System.Guid.Empty)
                {
                    myDevice.GoOffline(deviceOnlineGuid);
                    deviceOnlineGuid = System.Guid.Empty;
                }
                UnregisterDeviceEvents();
                myDevice.Dispose();
            }
            if (welcomeUI != null)
            {
                welcomeUI.Dispose();
            }
            if (ribbonToolTip != null)
            {
                ribbonToolTip.Dispose();
            }
            if (m_simulationDialog != null)
            {
                m_simulationDialog.Close();
                m_simulationDialog.Dispose();
            }
            if (dummyActivity != null)
            {
                dummyActivity.Dispose();
            }


            if (welcomeRB != null)
            {
                welcomeRB.Dispose();
            }
            if (loadRB != null)
            {
                loadRB.Dispose();
            }
            if (onlineConfRB != null)
            {
                onlineConfRB.Dispose();
            }
            if (comSelectRB != null)
            {
                comSelectRB.Dispose();
            }
            if (offlineConfRB != null)
            {
                offlineConfRB.Dispose();
            }
            if (websiteRB != null)
            {
                websiteRB.Dispose();
            }
            foreach (ButtonBase b in analogInputsRB)
            {
                b.Dispose();
            }
            foreach (ButtonBase b in discreteInputsRB)
            {
                b.Dispose();
            }
            foreach (ButtonBase b in alarmRelaysRB)
            {
                b.Dispose();
            }
            foreach (ButtonBase b in analogOutputsRB)
            {
                b.Dispose();
            }
            if (functionRB != null)
            {
                functionRB.Dispose();
            }
            if (miscRB != null)
            {
                miscRB.Dispose();
            }
            if (saveRB != null)
            {
                saveRB.Dispose();
            }
            if (printRB != null)
            {
                printRB.Dispose();
            }
            if (uploadRB != null)
            {
                uploadRB.Dispose();
            }
            if (supervRB != null)
            {
                supervRB.Dispose();
            }
            if (helpRB != null)
            {
                helpRB.Dispose();
            }
            if (simulRB != null)
            {
                simulRB.Dispose();
            }
            tcpClientStream.Dispose();
            comPortStream.Dispose();
        }

        public override bool RemoveFromActivity(object[] objects, bool vetoable)
        {
            return true;
        }

        public override bool TiedToAnObject
        {
            get { return true; }
        }

        #endregion


        /// <summary>
        /// Invoke waits for the UI thread, so button visibility has been updated when the device's
        /// property event returns.
        /// </summary>
        private void AnalogInputsCountProperty_PropertyUpdated(object sender,
            EventArgs e)
        {
            if (welcomeUI.InvokeRequired)
            {
                welcomeUI.Invoke((MethodInvoker)delegate()
                {
                    InputsCountUpdated_delegate();
                });
            }
            else
            {
                InputsCountUpdated_delegate();
            }
        }
        
        /// <summary>
        /// Recomputes visibility and tool tips for each button. The index guard skips work while
        /// the buttons do not exist yet, since events are registered before the ribbon is built.
        /// lastPos keeps the first visible index: when the count drops from 4 to 2 while button 3
        /// is checked, button 1 is clicked.
        /// </summary>
        private void InputsCountUpdated_delegate()
        {
            int lastPos = -1;
            int index = 0;
            bool activeFound = false;
            for (int n = 1; n <= myDevice.MaxAnalogInputs; n++)
            {
                index = n - 1;
                if (index < analogInputsRB.Count)
                {
                    BlackRadioButton rb = analogInputsRB[index];
                    rb.Visible = (n <= myDevice.AnalogInputsCount)
                        && myDevice.AnalogInputs[n].IsConfigurable;
                    if (rb.Visible && lastPos == -1)
                    {
                        lastPos = index;
                    }
                    if (!rb.Visible && rb.Checked)
                    {
                        activeFound = true;
                    }
                    ribbonToolTip.SetToolTip(rb, myDevice.AnalogInputs[n].DisplayName);
                }
            }
            if (activeFound && lastPos >= 0)
                ribbonRadioButton_Clicked(analogInputsRB[lastPos], EventArgs.Empty);
        }

        /// <summary>
        /// Marshals the output count change to the UI thread synchronously, like the input handler.
        /// </summary>
        private void AnalogOutputsCountProperty_PropertyUpdated(object sender,
            EventArgs e)
        {
            if (welcomeUI.InvokeRequired)
            {
                welcomeUI.Invoke((MethodInvoker)delegate()
                {
                    OutputsCountUpdated_delegate();
                });
            }
            else
            {
                OutputsCountUpdated_delegate();
            }
        }

        /// <summary>
        /// Same visibility and selection rule as for the inputs, bounded by AnalogOutputsCount.
        /// </summary>
        private void OutputsCountUpdated_delegate()
        {
            int lastPos = -1;
            int index = 0;
            bool activeFound = false;
            for (int n = 1; n <= myDevice.MaxAnalogOutputs; n++)
            {
                index = n - 1;
                if (index < analogOutputsRB.Count)
                {
                    BlackRadioButton rb = analogOutputsRB[index];
                    rb.Visible = (n <= myDevice.AnalogOutputsCount)
                        && myDevice.AnalogOutputs[n].IsConfigurable;
                    if (rb.Visible && lastPos == -1)
                    {
                        lastPos = index;
                    }
                    if (!rb.Visible && rb.Checked)
                    {
                        activeFound = true;
                    }
                    ribbonToolTip.SetToolTip(rb, myDevice.AnalogOutputs[n].DisplayName);
                }
            }
            if (activeFound && lastPos >= 0)
                ribbonRadioButton_Clicked(analogOutputsRB[lastPos], EventArgs.Empty);
        }
        /// <summary>
        /// Marshals the alarm count change to the UI thread synchronously.
        /// </summary>
        private void AlarmsCountProperty_PropertyUpdated(object sender,
                    EventArgs e)
        {
            if (welcomeUI.InvokeRequired)
            {
                welcomeUI.Invoke((MethodInvoker)delegate()
                {
                    AlarmsCountUpdated_delegate();
                });
            }
            else
            {
                AlarmsCountUpdated_delegate();
            }
        }

        /// <summary>
        /// Same visibility and selection rule, bounded by AlarmsCount. When no relay stays visible,
        /// lastPos stays -1 and no button is clicked.
        /// </summary>
        private void AlarmsCountUpdated_delegate()
        {
            int lastPos = -1;
            int index = 0;
            bool activeFound = false;
            for (int n = 1; n <= myDevice.MaxAlarms; n++)
            {
                index = n - 1;
                if (index < alarmRelaysRB.Count)
                {
                    BlackRadioButton rb = alarmRelaysRB[index];
                    rb.Visible = (n <= myDevice.AlarmsCount) && myDevice.Alarms[n].IsConfigurable;
                    if (rb.Visible && lastPos == -1)
                    {
                        lastPos = index;
                    }
                    if (!rb.Visible && rb.Checked)
                    {
                        activeFound = true;
                    }
                    ribbonToolTip.SetToolTip(rb, myDevice.Alarms[n].DisplayName);    
                }
            }
            if (activeFound && lastPos >=0)
                ribbonRadioButton_Clicked(alarmRelaysRB[lastPos], EventArgs.Empty);
        }

        /// <summary>
        /// Forwards to the welcome UI's split container handler.
        /// </summary>
        public void SplitContainerDefaultplace(object sender, EventArgs e)
        {
            welcomeUI.SplitContainerDefaultplace(sender, e);
        }
    }
}
