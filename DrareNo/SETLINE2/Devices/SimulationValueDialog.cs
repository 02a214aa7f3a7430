/*
 * Shows a window of simulation or control panels for one Modbus-based device: one value panel per
 * analog input plus one relay panel, stacked in a flow layout under a toolbar. The constructor
 * builds the panels and subscribes to three device property events, whose handlers marshal onto
 * the UI thread and then toggle panel or button visibility and check states. Load runs those
 * handlers once so the window matches the device before it is shown. Each visibility change ends
 * in ResizeDialog, which fits the window to the visible panels. Closing first unsubscribes and
 * stops panel timers, then disposes the panels once the form has closed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TRANSLATIONS;

namespace DrareNo.SETLINE2.Devices
{
    public partial class SimulationValueDialog : Form
    {
        private readonly ZENRETIX_ModbusBasedDevice device;
        private TRANSLATIONS.Trad m_traduction = new TRANSLATIONS.Trad(System.Threading.Thread.CurrentThread.CurrentUICulture);
        /// <summary>
        /// Holds input panels in input order: entry i-1 belongs to analog input i, which
        /// AnalogInputsCountChanged relies on.
        /// </summary>
        private List<SimulationValuePanel> m_listeInputPanels;

        private RelayPilotagePanel m_relaisPanel;
        private System.Windows.Forms.Form owner;

        public SimulationValueDialog(System.Windows.Forms.Form f, ZENRETIX_ModbusBasedDevice dev)
        {
            owner = f;
            device = dev;
            InitializeComponent();
            m_listeInputPanels = new List<SimulationValuePanel>();
            if (dev.SimulationIsPilotage)
                this.Text = Trad.GetString("ZENRETIX_PILOTAGE");
            else
                this.Text = Trad.GetString("ZENRETIX_SIMULATION");
            // Checked starts false, so setting it true raises CheckedChanged and attaches the
            // dialog to its owner before it is shown.
            pinFormButton.Checked = true;
            // Inputs are numbered from 1, so with MaxAnalogInputs = 4 the panels are built for
            // AnalogInputs[1] to AnalogInputs[4].
            for (int i = 1; i <= device.MaxAnalogInputs; i++)
            {
                var iPanel = new SimulationValuePanel(device.AnalogInputs[i]);
                m_listeInputPanels.Add(iPanel);
                flowLayoutPanel.Controls.Add(iPanel);
            }
            m_relaisPanel = new RelayPilotagePanel(dev);
            flowLayoutPanel.Controls.Add(m_relaisPanel);
            // Subscribed only after the panel list is filled, so a count update can index all
            // MaxAnalogInputs entries.
            device.Identity.AnalogInputsCountProperty.PropertyUpdated += AnalogInputsCountProperty_PropertyUpdated;
            m_relaisPanel.VisibleChanged += m_relaisPanel_VisibleChanged;
            device.AutoAbortSimulationProperty.PropertyUpdated += AutoAbortSimulationProperty_PropertyUpdated;
            device.MemorizeSimulationValueProperty.PropertyUpdated += MemorizeSimulationValueProperty_PropertyUpdated;
        }

        private void m_relaisPanel_VisibleChanged(object sender, EventArgs e)
        {
            ResizeDialog();
        }

        private void MemorizeSimulationValueProperty_PropertyUpdated(object sender, EventArgs e)
        {
            // Device events may be raised off the UI thread; Invoke runs the update on the UI
            // thread and blocks the caller until it finishes.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(delegate ()
                {
                    memorizationButton.Visible = device.MemorizeSimulationValueProperty.IsSupported;
                    memorizationButton.Checked = device.MemorizeSimulationValue;
                }));
            }
            else
            {
                memorizationButton.Visible = device.MemorizeSimulationValueProperty.IsSupported;
                memorizationButton.Checked = device.MemorizeSimulationValue;
            }
        }

        private void memorizationButton_Click(object sender, EventArgs e)
        {
            // The button has no CheckOnClick, so Checked still holds the last device value and the
            // click asks for its opposite; the checkmark changes only once the property reports
            // the update.
            device.MemorizeSimulationValue = !memorizationButton.Checked;
        }

        private void AutoAbortSimulationProperty_PropertyUpdated(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(delegate ()
                {
                    autoAbortButton.Visible = device.AutoAbortSimulationProperty.IsSupported;
                    autoAbortButton.Checked = device.AutoAbortSimulation;
                }));
            }
            else
            {
                autoAbortButton.Visible = device.AutoAbortSimulationProperty.IsSupported;
                autoAbortButton.Checked = device.AutoAbortSimulation;
            }
        }

        private void autoAbortButton_Click(object sender, EventArgs e)
        {
            device.AutoAbortSimulation = !autoAbortButton.Checked;
        }

        private void AnalogInputsCountProperty_PropertyUpdated(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                // BeginInvoke queues the update without waiting, unlike the two other property
                // handlers.
                this.BeginInvoke(new MethodInvoker(delegate ()
                {
                    AnalogInputsCountChanged();
                }));
            }
            else
            {
                AnalogInputsCountChanged();
            }
        }

        private void AnalogInputsCountChanged()
        {
            for (int i = 1; i <= device.MaxAnalogInputs; i++)
            {
                SimulationValuePanel panel = m_listeInputPanels[i - 1];
                // With AnalogInputsCount = 2 and MaxAnalogInputs = 4, inputs 3 and 4 are hidden
                // even if they support simulation.
                bool visible = (i <= device.AnalogInputsCount);
                bool supported = device.AnalogInputs[i].SimulationEnabledProperty.IsSupported;
                panel.Visible = visible && supported;
            }
            ResizeDialog();
        }

        private void ResizeDialog()
        {
            var psize = flowLayoutPanel.PreferredSize;
            // The toolbar height is added because the flow panel's preferred size covers only the
            // panels.
            var size = new Size(psize.Width, psize.Height + toolStrip1.Height);
            this.ClientSize = size;
            bool empty = true;
            foreach (Control ctrl in flowLayoutPanel.Controls)
                if (ctrl.Visible)
                {
                    empty = false;
                    break;
                }
            // The label is shown only when no panel in the flow layout is visible.
            this.emptyLabel.Visible = empty;
        }

        private void pinFormButton_CheckedChanged(object sender, EventArgs e)
        {
            // Pinned keeps the window tied to the main form and out of the taskbar; unpinned makes
            // it a standalone taskbar window with no control box.
            if (pinFormButton.Checked)
            {
                this.Owner = owner;
                this.ShowInTaskbar = false;
                this.ControlBox = true;
            }
            else
            {
                this.Owner = null;
                this.ShowInTaskbar = true;
                this.ControlBox = false;
            }
        }

        private void SimulationValueDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Detaches from the device before the form goes away, so later property updates no
            // longer reach this dialog.
            m_relaisPanel.VisibleChanged -= m_relaisPanel_VisibleChanged;
            foreach (SimulationValuePanel panel in m_listeInputPanels)
            {
                panel.stopTimer();
            }
            device.Identity.AnalogInputsCountProperty.PropertyUpdated -= AnalogInputsCountProperty_PropertyUpdated;
            device.AutoAbortSimulationProperty.PropertyUpdated -= AutoAbortSimulationProperty_PropertyUpdated;
            device.MemorizeSimulationValueProperty.PropertyUpdated -= MemorizeSimulationValueProperty_PropertyUpdated;
        }

        private void SimulationValueDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Panels are disposed here and the list emptied, after FormClosing has already stopped
            // their timers.
            foreach (SimulationValuePanel panel in m_listeInputPanels)
            {
                panel.Dispose();
            }
            m_listeInputPanels.Clear();
        }

        private void SimulationValueDialog_Load(object sender, EventArgs e)
        {
            // Runs the handlers directly so input visibility, window size and both toggle buttons
            // reflect the device when it first shows.
            AnalogInputsCountProperty_PropertyUpdated(this, EventArgs.Empty);
            AutoAbortSimulationProperty_PropertyUpdated(this, EventArgs.Empty);
            MemorizeSimulationValueProperty_PropertyUpdated(this, EventArgs.Empty);
        }
    }
}
