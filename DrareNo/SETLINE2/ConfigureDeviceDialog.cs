/*
 * Shows the device's ConfigurationPanels as tabs under a banner, with OK and Cancel buttons. Each
 * constructor builds the designer layout, picks the banner, collects the panels and calls
 * PopulateComponent, which has each panel Populate from the device before it is placed in its tab.
 * On closing, an OK result wraps every panel's Validate in a device transaction. A user-initiated
 * close with any other result calls Cancel on every panel so it restores and disables its option
 * sets.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace DrareNo.SETLINE2 {
    /// <summary>
    /// the dialog is split into:
    ///   - a space reserved for an icon, and a banner
    ///   - putting together a collection of configuration controls
    ///   - a row with ok and cancel button to apply or cancel the changes.
    /// </summary>
    public partial class ConfigureDeviceDialog : Form {
        readonly InteractiveObject testDevice;
        readonly List<ConfigurationPanel> configurationControls;
        static Image dialogBanner = null;

        public ConfigureDeviceDialog(InteractiveObject td) {
            this.testDevice = td;
            InitializeComponent();
            SetImage();
            // The device supplies the panels here and the caption names the device; the other
            // constructors keep the caption from resources unless a title is given.
            this.configurationControls = td.GetConfigurationPanels();
            PopulateComponent();
            this.Text = @"Configure """ + td.DisplayName + @"""";
        }

        public ConfigureDeviceDialog(InteractiveObject td, ConfigurationPanel cp) {
            this.testDevice = td;
            InitializeComponent();
            SetImage();
            this.configurationControls = new List<ConfigurationPanel>();
            this.configurationControls.Add(cp);
            PopulateComponent();
        }

        public ConfigureDeviceDialog(InteractiveObject td, List<ConfigurationPanel> panels) {
            this.testDevice = td;
            InitializeComponent();
            SetImage();
            this.configurationControls = panels;
            PopulateComponent();
        }

        /// <summary>
        /// Chains to the list constructor, so the panels are populated before the caption is
        /// overwritten with title.
        /// </summary>
        public ConfigureDeviceDialog(InteractiveObject td, List<ConfigurationPanel> panels, string title) : this(td, panels) {
            this.Text = title;
        }

        internal InteractiveObject Device {
            get { return this.testDevice; }
        }

        /// <summary>
        /// The static banner is read only at construction, so a Banner set later affects only
        /// dialogs created afterwards; with none set the built-in resource image is used.
        /// </summary>
        void SetImage() {
            if (dialogBanner == null) {
                this.customPictureBox1.Image = SL2_ITF.Resources.vtBanner;
            }
            else {
                this.customPictureBox1.Image = dialogBanner;
            }
        }

        static public Image Banner {
            set {
                dialogBanner = value;
            }
            get {
                return dialogBanner;
            }
        }

        /// <summary>
        /// A null list yields no tabs and null entries are skipped. Each tab is named by the
        /// panel's InternalTitle and captioned with its DisplayTitle, and the panel fills it.
        /// Populate runs before the panel joins its tab, so its option sets are already enabled and
        /// restored from the device.
        /// </summary>
        void PopulateComponent() {
            if (this.configurationControls != null) {
                foreach (ConfigurationPanel configControl in this.configurationControls) {
                    if (configControl != null) {
                        configControl.Populate(this.testDevice);
                        TabPage tabPage = new TabPage();
                        tabPage.Name = configControl.InternalTitle;
                        tabPage.Controls.Add(configControl);
                        tabPage.Text = configControl.DisplayTitle;
                        configControl.Dock = DockStyle.Fill;
                        this.configurationTabs.TabPages.Add(tabPage);
                    }
                }
            }
            this.Disposed += new EventHandler(ConfigureDeviceDialog_Disposed);
        }

        /// <summary>
        /// The wait cursor covers every Validate call and is reset even if one throws; an exception
        /// skips the remaining panels and reaches FormClosing.
        /// </summary>
        void ApplyModifications() {
            if (this.configurationControls != null) {
                try {
                    System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                    foreach (ConfigurationPanel configControl in this.configurationControls) {
                        if (configControl != null) {
                            configControl.Validate(this.testDevice);
                        }
                    }
                }
                finally {
                    System.Windows.Forms.Cursor.Current = Cursors.Default;
                }
            }
        }

		/// <summary>
		/// Each panel restores its option sets from the device and then disables them.
		/// </summary>
		public void CancelModifications() {
			if (this.configurationControls != null) {
				foreach (ConfigurationPanel configControl in this.configurationControls) {
					if (configControl != null) {
						configControl.Cancel(this.testDevice);
					}
				}
			}
		}

		void button_Click(object sender, EventArgs e)
		{
			// The DialogResult set on each button in the designer is what FormClosing inspects to
			// choose between applying and cancelling.
			Close();
		}

		void ConfigureDeviceDialog_Shown(object sender, EventArgs e) {
			// The red warning label is shown only when the device is offline at the moment the
			// dialog appears.
			this.label1.Visible = !this.testDevice.Online;
			CenterToParent();
		}

    bool isClosing = false;

    void ConfigureDeviceDialog_FormClosing(object sender, FormClosingEventArgs e) {
      Console.WriteLine("ConfigureDeviceDialog.FormClosing");

      // Set before any panel applies, so handlers reacting to setting changes during Validate can
      // see the dialog is closing; it is never reset.
      isClosing = true;

      // Commit runs once the transaction has started, even when a panel throws; the error is shown
      // and closing goes ahead.
      if (this.DialogResult == DialogResult.OK) {
        // If StartTransaction itself throws, started stays false and no commit is attempted, but
        // the error is still shown.
        bool started = false;
        try {
          this.testDevice.StartTransaction();
          started = true;
          ApplyModifications();
        }
        catch (Exception ex) {
          MessageBox.Show(ex.Message, ex.GetType().Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        finally {
          if (started) testDevice.CommitTransaction();
        }
      }
      else if (e.CloseReason == CloseReason.UserClosing) {
        // Covers the Cancel button and the close box; a close for another reason, such as
        // application shutdown, neither applies nor cancels the panels.
        CancelModifications();
      }
    }

    /// <summary>
    /// This read-only property can be used to test if the form is being closed
    /// when the device settings changed. By inspecting this property from the
    /// Settings?Modified event handler, all devices settings changed can be
    /// treated in a single transaction... 
    /// </summary>
    public bool IsClosing {
      get { return this.isClosing; }
    }

    void ConfigureDeviceDialog_FormClosed(object sender, FormClosedEventArgs e) {
      Console.WriteLine("ConfigureDeviceDialog.FormClosed");
    }

    void ConfigureDeviceDialog_Disposed(object sender, EventArgs e) {
      Console.WriteLine("ConfigureDeviceDialog.Disposed");
    }

    #region Dispose

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

		#endregion
	}
}
