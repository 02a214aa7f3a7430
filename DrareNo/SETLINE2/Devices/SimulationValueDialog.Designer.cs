namespace DrareNo.SETLINE2.Devices
{
    partial class SimulationValueDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimulationValueDialog));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.pinFormButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.autoAbortButton = new System.Windows.Forms.ToolStripButton();
            this.memorizationButton = new System.Windows.Forms.ToolStripButton();
            this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.emptyLabel = new System.Windows.Forms.Label();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pinFormButton,
            this.toolStripSeparator1,
            this.autoAbortButton,
            this.memorizationButton});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // pinFormButton
            // 
            this.pinFormButton.CheckOnClick = true;
            this.pinFormButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.pinFormButton, "pinFormButton");
            this.pinFormButton.Name = "pinFormButton";
            this.pinFormButton.CheckedChanged += new System.EventHandler(this.pinFormButton_CheckedChanged);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // autoAbortButton
            // 
            this.autoAbortButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.autoAbortButton, "autoAbortButton");
            this.autoAbortButton.Name = "autoAbortButton";
            this.autoAbortButton.Click += new System.EventHandler(this.autoAbortButton_Click);
            // 
            // memorizationButton
            // 
            this.memorizationButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.memorizationButton, "memorizationButton");
            this.memorizationButton.Name = "memorizationButton";
            this.memorizationButton.Click += new System.EventHandler(this.memorizationButton_Click);
            // 
            // flowLayoutPanel
            // 
            resources.ApplyResources(this.flowLayoutPanel, "flowLayoutPanel");
            this.flowLayoutPanel.Name = "flowLayoutPanel";
            // 
            // emptyLabel
            // 
            resources.ApplyResources(this.emptyLabel, "emptyLabel");
            this.emptyLabel.Name = "emptyLabel";
            // 
            // SimulationValueDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.emptyLabel);
            this.Controls.Add(this.flowLayoutPanel);
            this.Controls.Add(this.toolStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.Name = "SimulationValueDialog";
            this.Load += new System.EventHandler(this.SimulationValueDialog_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SimulationValueDialog_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SimulationValueDialog_FormClosing);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton pinFormButton;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton autoAbortButton;
        private System.Windows.Forms.ToolStripButton memorizationButton;
        private System.Windows.Forms.Label emptyLabel;
    }
}
