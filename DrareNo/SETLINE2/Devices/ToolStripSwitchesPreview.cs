/*
 * A status-strip label that draws each bank in device.Switches as a red block, with one white
 * marker per switch. A marker sits in the upper half when the switch is off and in the lower half
 * when it is on. The device's SwitchesChanged event triggers a repaint, marshalled onto the parent
 * ToolStrip's thread when needed. The handler is removed when the label is disposed.
 * GetPreferredSize computes a width from the same spacing the painting uses.
 */
using System;
using System.Windows.Forms;

namespace DrareNo.SETLINE2.Devices
{
	/// <summary>
	/// Display switches using a ToolStrip
	/// </summary>
	public class ToolStripSwitchesPreview : ToolStripStatusLabel
    {
        const int SWITCH_WIDTH = 8;
        const int SPACING = 2;
        const int LSPACING = 10;
        private readonly ZENRETIX_ModbusBasedDevice device;

        // Methods
        public ToolStripSwitchesPreview(ZENRETIX_ModbusBasedDevice dev)
        {
            InitializeComponent();

            device = dev;
            this.Disposed += new EventHandler(ToolStripSwitchPreview_Disposed);
            device.SwitchesChanged += new EventHandler(device_SwitchesChanged);
        }


        private void ToolStripSwitchPreview_Disposed(object sender, EventArgs e)
        {
            // A new delegate for the same method and target compares equal, so this removes the
            // handler added in the constructor.
            device.SwitchesChanged -= new EventHandler(device_SwitchesChanged);
        }

        private void device_SwitchesChanged(object sender, EventArgs e)
        {
            ToolStrip t = this.Parent as ToolStrip;
            // Without a ToolStrip parent, or on the UI thread, the label is invalidated directly.
            if (t != null && t.InvokeRequired)
            {
                t.Invoke(new MethodInvoker( 
                    delegate()
                    {
                        this.Invalidate();
                    }
                    ));
            }
            else
            {
                this.Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            //div top/bottom
            int h = this.Height;
            
            int hh = h;
            // The 4 pixels leave a 2-pixel margin at the top and bottom. Example: a height of 20
            // gives hhh 16, so an off marker is drawn at y=2 and an on marker at y=10, each 8
            // pixels tall.
            int hhh = hh - 4;

            int xx = LSPACING;

            if (device.Switches != null)
            {
                foreach (bool[] items in device.Switches)
                {
                    int xxx = xx;

                    if (items != null)
                    {
                        // Example: a bank of 3 switches is 2*4+24=32 wide. Starting at x=10, the
                        // markers are drawn at 12, 22 and 32, and the red block covers 10 to 42.
                        int ss = 2 * (1 + items.Length) + SWITCH_WIDTH * items.Length;
                        e.Graphics.FillRectangle(System.Drawing.Brushes.Red, xxx, 0, ss, hh);

                        xx += SPACING;

                        foreach (bool b in items)
                        {
                            int xxxx = xx;

                            xx += SWITCH_WIDTH;

                            if (b)
                            {
                                e.Graphics.FillRectangle(System.Drawing.Brushes.White, xxxx, 2 + hhh / 2, SWITCH_WIDTH, hhh / 2);
                            }
                            else
                            {
                                e.Graphics.FillRectangle(System.Drawing.Brushes.White, xxxx, 2, SWITCH_WIDTH, hhh / 2);
                            }

                            xx += SPACING;
                        }
                    }

                    // This gap is added even for a null bank, so a null bank still takes LSPACING
                    // of width.
                    xx += LSPACING;
                }
            }
        }

        public override System.Drawing.Size GetPreferredSize(System.Drawing.Size constrainingSize)
        {
            int ss = 0;

            if (device.Switches != null)
            {
                foreach(bool[] items in device.Switches)
                {
                    if (items != null)
                    {
                        ss += 2 * (1 + items.Length);
                        ss += SWITCH_WIDTH * items.Length;
                    }
                }
                // This adds one LSPACING per bank plus the leading one. Example: one bank of 3
                // gives 32+20=52, which is where painting ends.
                ss += LSPACING * (1 + device.Switches.Length);
            }
            return new System.Drawing.Size(ss, 0);
        }
        
        // Properties
      
        public override System.Drawing.Rectangle Bounds
        {
            get
            {
                return base.Bounds;
            }
        }
        
        #region Composants

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion

        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        
        // Fields
    
        private System.ComponentModel.IContainer components = null;
    }
}
