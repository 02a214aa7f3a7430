namespace DrareNo.IXLOG.ULCOS {
    partial class UlcosModelChooser {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UlcosModelChooser));
            this.tabFamillyChoise = new System.Windows.Forms.TabControl();
            this.tab600Family = new System.Windows.Forms.TabPage();
            this.flow600Family = new System.Windows.Forms.FlowLayoutPanel();
            this.tab800Family = new System.Windows.Forms.TabPage();
            this.flow800Family = new System.Windows.Forms.FlowLayoutPanel();
            this.tab900Family = new System.Windows.Forms.TabPage();
            this.flow900Family = new System.Windows.Forms.FlowLayoutPanel();
            this.tabFamillyChoise.SuspendLayout();
            this.tab600Family.SuspendLayout();
            this.tab800Family.SuspendLayout();
            this.tab900Family.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabFamillyChoise
            // 
            this.tabFamillyChoise.Controls.Add(this.tab600Family);
            this.tabFamillyChoise.Controls.Add(this.tab800Family);
            this.tabFamillyChoise.Controls.Add(this.tab900Family);
            resources.ApplyResources(this.tabFamillyChoise, "tabFamillyChoise");
            this.tabFamillyChoise.Name = "tabFamillyChoise";
            this.tabFamillyChoise.SelectedIndex = 0;
            // 
            // tab600Family
            // 
            this.tab600Family.Controls.Add(this.flow600Family);
            resources.ApplyResources(this.tab600Family, "tab600Family");
            this.tab600Family.Name = "tab600Family";
            this.tab600Family.UseVisualStyleBackColor = true;
            // 
            // flow600Family
            // 
            resources.ApplyResources(this.flow600Family, "flow600Family");
            this.flow600Family.Name = "flow600Family";
            // 
            // tab800Family
            // 
            this.tab800Family.Controls.Add(this.flow800Family);
            resources.ApplyResources(this.tab800Family, "tab800Family");
            this.tab800Family.Name = "tab800Family";
            this.tab800Family.UseVisualStyleBackColor = true;
            // 
            // flow800Family
            // 
            resources.ApplyResources(this.flow800Family, "flow800Family");
            this.flow800Family.Name = "flow800Family";
            // 
            // tab900Family
            // 
            this.tab900Family.Controls.Add(this.flow900Family);
            resources.ApplyResources(this.tab900Family, "tab900Family");
            this.tab900Family.Name = "tab900Family";
            this.tab900Family.UseVisualStyleBackColor = true;
            // 
            // flow900Family
            // 
            resources.ApplyResources(this.flow900Family, "flow900Family");
            this.flow900Family.Name = "flow900Family";
            // 
            // UlcosModelChooser
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabFamillyChoise);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UlcosModelChooser";
            this.ShowInTaskbar = false;
            this.tabFamillyChoise.ResumeLayout(false);
            this.tab600Family.ResumeLayout(false);
            this.tab800Family.ResumeLayout(false);
            this.tab900Family.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TabControl tabFamillyChoise;
        private System.Windows.Forms.TabPage tab900Family;
        private System.Windows.Forms.TabPage tab600Family;
        private System.Windows.Forms.FlowLayoutPanel flow900Family;
        private System.Windows.Forms.FlowLayoutPanel flow600Family;
        private System.Windows.Forms.TabPage tab800Family;
        private System.Windows.Forms.FlowLayoutPanel flow800Family;
    }
}
