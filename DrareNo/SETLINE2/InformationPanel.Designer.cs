namespace DrareNo.SETLINE2
{
	partial class InformationPanel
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
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.productTextBox = new System.Windows.Forms.TextBox();
			this.manufacturerTextBox = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.aliasTextBox = new System.Windows.Forms.TextBox();
			this.displayNameTextBox = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.lastErrorTextBox = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.stateTextBox = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.productTextBox);
			this.groupBox1.Controls.Add(this.manufacturerTextBox);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Location = new System.Drawing.Point(13, 12);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(425, 81);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Device";
			// 
			// productTextBox
			// 
			this.productTextBox.Location = new System.Drawing.Point(121, 48);
			this.productTextBox.Name = "productTextBox";
			this.productTextBox.ReadOnly = true;
			this.productTextBox.Size = new System.Drawing.Size(276, 20);
			this.productTextBox.TabIndex = 3;
			// 
			// manufacturerTextBox
			// 
			this.manufacturerTextBox.Location = new System.Drawing.Point(121, 22);
			this.manufacturerTextBox.Name = "manufacturerTextBox";
			this.manufacturerTextBox.ReadOnly = true;
			this.manufacturerTextBox.Size = new System.Drawing.Size(276, 20);
			this.manufacturerTextBox.TabIndex = 2;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(32, 51);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(47, 13);
			this.label2.TabIndex = 1;
			this.label2.Text = "Product:";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(32, 25);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(73, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Manufacturer:";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.aliasTextBox);
			this.groupBox2.Controls.Add(this.displayNameTextBox);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Location = new System.Drawing.Point(13, 109);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(425, 93);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Settings";
			// 
			// aliasTextBox
			// 
			this.aliasTextBox.Location = new System.Drawing.Point(121, 53);
			this.aliasTextBox.Name = "aliasTextBox";
			this.aliasTextBox.Size = new System.Drawing.Size(276, 20);
			this.aliasTextBox.TabIndex = 4;
			// 
			// displayNameTextBox
			// 
			this.displayNameTextBox.Location = new System.Drawing.Point(121, 27);
			this.displayNameTextBox.Name = "displayNameTextBox";
			this.displayNameTextBox.Size = new System.Drawing.Size(276, 20);
			this.displayNameTextBox.TabIndex = 3;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(32, 56);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(32, 13);
			this.label4.TabIndex = 1;
			this.label4.Text = "Alias:";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(32, 30);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(73, 13);
			this.label3.TabIndex = 0;
			this.label3.Text = "Display name:";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.lastErrorTextBox);
			this.groupBox3.Controls.Add(this.label7);
			this.groupBox3.Controls.Add(this.stateTextBox);
			this.groupBox3.Controls.Add(this.label6);
			this.groupBox3.Location = new System.Drawing.Point(13, 220);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(425, 85);
			this.groupBox3.TabIndex = 2;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Status";
			// 
			// lastErrorTextBox
			// 
			this.lastErrorTextBox.Location = new System.Drawing.Point(121, 50);
			this.lastErrorTextBox.Name = "lastErrorTextBox";
			this.lastErrorTextBox.ReadOnly = true;
			this.lastErrorTextBox.Size = new System.Drawing.Size(276, 20);
			this.lastErrorTextBox.TabIndex = 4;
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(32, 53);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(54, 13);
			this.label7.TabIndex = 3;
			this.label7.Text = "Last error:";
			// 
			// stateTextBox
			// 
			this.stateTextBox.Location = new System.Drawing.Point(121, 24);
			this.stateTextBox.Name = "stateTextBox";
			this.stateTextBox.ReadOnly = true;
			this.stateTextBox.Size = new System.Drawing.Size(276, 20);
			this.stateTextBox.TabIndex = 2;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(32, 27);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(35, 13);
			this.label6.TabIndex = 1;
			this.label6.Text = "State:";
			// 
			// InformationPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Name = "InformationPanel";
			this.Size = new System.Drawing.Size(457, 323);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox manufacturerTextBox;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox productTextBox;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.TextBox aliasTextBox;
		private System.Windows.Forms.TextBox displayNameTextBox;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.TextBox stateTextBox;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox lastErrorTextBox;
		private System.Windows.Forms.Label label7;
	}
}
