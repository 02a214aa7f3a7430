namespace DrareNo.SETLINE2.Devices
{
    partial class CanDispatcherActivityUI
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
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.txDataGridView = new System.Windows.Forms.DataGridView();
			this.rxDataGridView = new System.Windows.Forms.DataGridView();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.txDataGridView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rxDataGridView)).BeginInit();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.AutoScroll = true;
			this.splitContainer1.Panel1.Controls.Add(this.txDataGridView);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.AutoScroll = true;
			this.splitContainer1.Panel2.Controls.Add(this.rxDataGridView);
			this.splitContainer1.Size = new System.Drawing.Size(444, 454);
			this.splitContainer1.SplitterDistance = 148;
			this.splitContainer1.SplitterWidth = 8;
			this.splitContainer1.TabIndex = 0;
			// 
			// txDataGridView
			// 
			this.txDataGridView.AllowUserToAddRows = false;
			this.txDataGridView.AllowUserToDeleteRows = false;
			this.txDataGridView.AllowUserToResizeRows = false;
			this.txDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.txDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txDataGridView.Location = new System.Drawing.Point(0, 0);
			this.txDataGridView.Name = "txDataGridView";
			this.txDataGridView.ReadOnly = true;
			this.txDataGridView.Size = new System.Drawing.Size(444, 148);
			this.txDataGridView.TabIndex = 0;
			// 
			// rxDataGridView
			// 
			this.rxDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.rxDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rxDataGridView.Location = new System.Drawing.Point(0, 0);
			this.rxDataGridView.Name = "rxDataGridView";
			this.rxDataGridView.Size = new System.Drawing.Size(444, 298);
			this.rxDataGridView.TabIndex = 0;
			// 
			// CanDispatcherActivityUI
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.splitContainer1);
			this.Name = "CanDispatcherActivityUI";
			this.Size = new System.Drawing.Size(444, 454);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.txDataGridView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rxDataGridView)).EndInit();
			this.ResumeLayout(false);

        }

        #endregion

		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.DataGridView txDataGridView;
		private System.Windows.Forms.DataGridView rxDataGridView;
    }
}
