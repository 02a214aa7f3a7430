namespace DrareNo.SETLINE2.Devices
{
	partial class CanDispatcherChooserPanel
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
			if(disposing && (components != null))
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
			this.label1 = new System.Windows.Forms.Label();
			this.canDispatcherComboBox = new System.Windows.Forms.ComboBox();
			this.noDongleErrorLabel = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.panelTitleLabel = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(13, 11);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(69, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "CAN Device:";
			// 
			// canDispatcherComboBox
			// 
			this.canDispatcherComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.canDispatcherComboBox.FormattingEnabled = true;
			this.canDispatcherComboBox.Location = new System.Drawing.Point(103, 9);
			this.canDispatcherComboBox.Name = "canDispatcherComboBox";
			this.canDispatcherComboBox.Size = new System.Drawing.Size(206, 21);
			this.canDispatcherComboBox.TabIndex = 1;
			this.canDispatcherComboBox.SelectedIndexChanged += new System.EventHandler(this.serialPortComboBox_SelectedIndexChanged);
			// 
			// noDongleErrorLabel
			// 
			this.noDongleErrorLabel.AutoSize = true;
			this.noDongleErrorLabel.ForeColor = System.Drawing.Color.Red;
			this.noDongleErrorLabel.Location = new System.Drawing.Point(13, 32);
			this.noDongleErrorLabel.Name = "noDongleErrorLabel";
			this.noDongleErrorLabel.Size = new System.Drawing.Size(256, 13);
			this.noDongleErrorLabel.TabIndex = 2;
			this.noDongleErrorLabel.Text = "Error: a CAN device must be added in the workpace.";
			this.noDongleErrorLabel.Visible = false;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.panelTitleLabel);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Location = new System.Drawing.Point(42, 198);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(243, 44);
			this.groupBox1.TabIndex = 10;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Invisible";
			this.groupBox1.Visible = false;
			// 
			// panelTitleLabel
			// 
			this.panelTitleLabel.AutoSize = true;
			this.panelTitleLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.panelTitleLabel.Location = new System.Drawing.Point(43, 20);
			this.panelTitleLabel.Name = "panelTitleLabel";
			this.panelTitleLabel.Size = new System.Drawing.Size(83, 13);
			this.panelTitleLabel.TabIndex = 1;
			this.panelTitleLabel.Text = "CAN Dispatcher";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label2.Location = new System.Drawing.Point(7, 20);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(30, 13);
			this.label2.TabIndex = 0;
			this.label2.Text = "Title:";
			// 
			// CanDispatcherChooserPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.noDongleErrorLabel);
			this.Controls.Add(this.canDispatcherComboBox);
			this.Controls.Add(this.label1);
			this.Name = "CanDispatcherChooserPanel";
			this.Size = new System.Drawing.Size(474, 257);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox canDispatcherComboBox;
		private System.Windows.Forms.Label noDongleErrorLabel;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label panelTitleLabel;
		private System.Windows.Forms.Label label2;
	}
}
