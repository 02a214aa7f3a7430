/*
 * Shows the supported models as buttons on three tab pages, fills them when the form is built, and
 * records which one the user clicks. Clicking a button stores its text, sets DialogResult to OK
 * and closes the form. The caller then reads SelectedModel, which turns that text into a new
 * device object of the matching family.
 */
using System;
using System.Windows.Forms;
using DrareNo.SETLINE2.Devices;

namespace DrareNo.IXLOG.ULCOS
{
    public partial class UlcosModelChooser : ModelChooser
    {
        /// <summary>
        /// Holds the clicked button's text. It stays null until a click, and SelectedModel reads
        /// it.
        /// </summary>
        string selectedModel = null;
        public UlcosModelChooser()
        {
            InitializeComponent();
            init900Family();
            init600Family();
            init800Family();
            // The designer adds the tabs in the order 600, 800, 900, so the 900 tab is selected
            // here to open the form on it.
            this.tabFamillyChoise.SelectedTab = this.tab900Family;
        }

        /// <summary>
        /// Tests the families in a fixed order: 900, then 600I, 600V and 800. The first list whose
        /// Exists accepts the text decides the class. Text that no list accepts throws
        /// UnsupportedDeviceException.
        /// </summary>
        public override ZENRETIX_ModbusBasedDevice SelectedModel { 
            get {
                ZENRETIX_ModbusBasedDevice model = null;
                if (ZENRETIX_ULCOS_900_ID.Exists(this.selectedModel ))
                    model = new ZENRETIX_ULCOS_900();
                else if (ZENRETIX_ULCOS_600I_ID.Exists(this.selectedModel))
                    model = new ZENRETIX_ULCOS_600I();
                else if (ZENRETIX_ULCOS_600V_ID.Exists(this.selectedModel))
                    model = new ZENRETIX_ULCOS_600V();
                else if (ZENRETIX_ULCOS_800_ID.Exists(this.selectedModel))
                    model = new ZENRETIX_ULCOS_800();
                else
                    throw new DrareNo.SETLINE2.UnsupportedDeviceException();
                // The device's product model is the exact button text, so the model ID string
                // reaches the device as it was shown.
                model.Identity.ProductModel = this.selectedModel;
                return model;
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            this.CenterToParent();
        }

        void init900Family() {
            Button ctrl;
            foreach (String model in ZENRETIX_ULCOS_900_ID.SupportedModels)
            {
                ctrl = new Button();
                // The Text is read back in btModel_Click, so it must stay the plain model ID, with
                // no prefix.
                ctrl.Name = "ulc" + model;
                ctrl.Text = model;
                ctrl.Size = new System.Drawing.Size(70, 70);
                ctrl.Margin = new System.Windows.Forms.Padding(10);
                ctrl.Click += new EventHandler(this.btModel_Click);
                this.flow900Family.Controls.Add(ctrl);
            }
        }

        void init600Family()
        {
            Button ctrl;
            foreach (String model in ZENRETIX_ULCOS_600I_ID.SupportedModelsI)
            {
                ctrl = new Button();
                ctrl.Name = "ulc" + model;
                ctrl.Text = model;
                ctrl.Size = new System.Drawing.Size(70, 70);
                ctrl.Margin = new System.Windows.Forms.Padding(10);
                ctrl.Click += new EventHandler(this.btModel_Click);
                this.flow600Family.Controls.Add(ctrl);
            }
            foreach (String model in ZENRETIX_ULCOS_600V_ID.SupportedModelsV)
            {
                ctrl = new Button();
                ctrl.Name = "ulc" + model;
                ctrl.Text = model;
                ctrl.Size = new System.Drawing.Size(70, 70);
                ctrl.Margin = new System.Windows.Forms.Padding(10);
                ctrl.Click += new EventHandler(this.btModel_Click);
                this.flow600Family.Controls.Add(ctrl);
            }
            this.flow600Family.AutoScroll = true;
        }

        void init800Family()
        {
            Button ctrl;
            foreach (String model in ZENRETIX_ULCOS_800_ID.SupportedModels)
            {
                ctrl = new Button();
                ctrl.Name = "ulc" + model;
                ctrl.Text = model;
                ctrl.Size = new System.Drawing.Size(70, 70);
                ctrl.Margin = new System.Windows.Forms.Padding(10);
                ctrl.Click += new EventHandler(this.btModel_Click);
                this.flow800Family.Controls.Add(ctrl);
            }
        }
        /// <summary>
        /// Every model button on every tab uses this one handler.
        /// </summary>
        void btModel_Click(object sender, EventArgs e) {
            this.selectedModel = ((Button)sender).Text;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
