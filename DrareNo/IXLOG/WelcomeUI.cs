/*
 * Shows a banner, two read-only rich-text panes and a support e-mail link, and passes user actions
 * to the Welcome object it was built with. When the control loads it checks the initializer: a
 * non-empty string is opened as a file, and a ZENRETIX_ModbusBasedDevice starts online
 * configuration. The menu-item handlers run a TCP/IP or serial connection wizard through Welcome
 * behind a please-wait dialog. Other handlers load one or two configuration files, print each
 * configuration into a NullFileReport, merge the results into an HTML comparison report and
 * preview it from a temporary file. The splitter between the panes is custom-painted and snaps to
 * either edge when released in the outer quarters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Data;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;
using System.Globalization;
using System.Security.Cryptography;
using Microsoft.Win32;

using Infralution.Localization;

using DrareNo;
using DrareNo.SETLINE2;
using DrareNo.SETLINE2.Devices;
using static DrareNo.SETLINE2.Devices.AutoDetectHelper;
using System.Text;
using TRANSLATIONS;
using RawColor = System.Drawing.Color;


namespace DrareNo.IXLOG {
	public class WelcomeUI : UserControl {
		/// <summary>
		/// Every handler below delegates loading, connecting and device creation to this object.
		/// </summary>
		private readonly Welcome welcome;
		/// <summary>
		/// This value is inspected only once, in WelcomeUI_Load. A null value or one of any other
		/// type does nothing.
		/// </summary>
		private readonly object initializer;
		private Infralution.Localization.CultureManager cultureManager1;
		private CustomPictureBox customPictureBox1;
		private System.Windows.Forms.RichTextBox richTextBox1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.LinkLabel linkLabel1;
		internal System.Windows.Forms.ContextMenuStrip altStreamMenuStrip;
		internal System.Windows.Forms.ToolStripMenuItem tcpIpWizardMenuItem;
		internal System.Windows.Forms.ToolStripMenuItem serialWizardMenuItem;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.RichTextBox richTextBox2;
		internal System.Windows.Forms.ContextMenuStrip altPrintMenuStrip;
		internal System.Windows.Forms.ToolStripMenuItem compare2MenuItem;
		internal System.Windows.Forms.ToolStripMenuItem compare1MenuItem;
		private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// The banner is assigned after InitializeComponent because the designer code sets
		/// customPictureBox1.Image to null.
		/// </summary>
		public WelcomeUI(Welcome w, Image banner, object initializer) {
			//Do initialization
			welcome = w;
			this.initializer = initializer;
			
			InitializeComponent();
			
			customPictureBox1.Image = banner;
			linkLabel1.BackColor = AbstractWindowManager.MainRibbonOfflineColor;
		}




		/// <summary>
		/// Null data clears the box. Otherwise the bytes are parsed as RTF, and the stream is
		/// closed in the finally block even if LoadFile throws on malformed data.
		/// </summary>
		private void SetRtfText(RichTextBox rtb, byte [] data) {
			if (data == null) {
				rtb.Text = "";
			}
			else {
				Stream s = new MemoryStream (data);
				try {
					rtb.LoadFile (s, System.Windows.Forms.RichTextBoxStreamType.RichText); 
				}
				finally {
					s.Close ();
				}
			}
		}


		void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Opens a mail to the address shown in the link, using the parent form's title. This
			// relies on ParentForm being non-null.
			SystemToolkit.Mailto(linkLabel1.Text, this.ParentForm.Text);			
		}

		/// <summary>
		/// Reloads both panes and the support address so they follow the newly selected UI culture.
		/// </summary>
		void cultureManager1_UICultureChanged(System.Globalization.CultureInfo newCulture)
		{
			SetRtfText (richTextBox1, welcome.APropos);
			SetRtfText (richTextBox2, welcome.ChangeLog);
			linkLabel1.Text = BrandManager.GetString ("SUPPORT_EMAIL_ADDRESS");
		}	
		
		void WelcomeUI_Load(object sender, System.EventArgs e)
		{

			
			var filename = initializer as string;
			// The file is loaded once the window is built: editor pages added while it is being
			// created are not shown (under Mono).
			if (! string.IsNullOrEmpty (filename)) {
				BeginInvoke ((MethodInvoker)delegate { welcome.loadRB_Click (filename, EventArgs.Empty); });
			}

			// An object cannot be both a string and a device, so at most one start-up action runs.
			// Unlike the file load, this one runs synchronously inside Load.
			var device = initializer as ZENRETIX_ModbusBasedDevice;
			if (device != null) {
				welcome.onlineConfRB_Click (device, EventArgs.Empty);
			}

			// Starts with the splitter at the right edge, so the change log panel is collapsed
			// until the user drags it open; placed once the window is laid out at its size.
			BeginInvoke ((MethodInvoker)delegate { splitContainer1.SplitterDistance = splitContainer1.Width; });

		}			
		
		
		void tcpIpWizardMenuItem_Click(object sender, EventArgs e)
		{
			// Only SlaveNumber is filled in. The options reach the wizard through
			// PleaseWaitDialog.Execute.
			var opts = new ModbusOptions();
			PleaseWaitDialog pwd;
			using (var myDialog = new StartTcpConfig(welcome.tcpClientStream)) {
				// Pre-fills the dialog with the Modbus address of the current device, if there is
				// one.
				if (welcome.myDevice != null) {
					myDialog.ModbusAddress = welcome.myDevice.ModbusAddress;
				}
				// Cancelling returns before any connection attempt, and the dialog is still
				// disposed by the using block.
				if (myDialog.ShowDialog() != DialogResult.OK) {
					return;
				}
				opts.SlaveNumber = myDialog.ModbusAddress;
			}
			pwd = new PleaseWaitDialog (welcome.TcpConfigWizard, Trad.GetString ("IXL_PLEASE_WAIT_CONNECTING"), ParentForm);
			pwd.Execute (opts);
		}
		
		/// <summary>
		/// Serial counterpart of the TCP/IP handler, using comPortStream and SerialConfigWizard
		/// instead.
		/// </summary>
		void serialWizardMenuItem_Click(object sender, EventArgs e)
		{
			var opts = new ModbusOptions();
			PleaseWaitDialog pwd;
			using (var myDialog = new StartSerialConfig(welcome.comPortStream)) {
				if (welcome.myDevice != null) {
					myDialog.ModbusAddress = welcome.myDevice.ModbusAddress;
				}
				if (myDialog.ShowDialog() != DialogResult.OK) {
					return;
				}
				opts.SlaveNumber = myDialog.ModbusAddress;
			}
			pwd = new PleaseWaitDialog (welcome.SerialConfigWizard, Trad.GetString ("IXL_PLEASE_WAIT_CONNECTING"), ParentForm);
			pwd.Execute (opts);
		}


		/// <summary>
		/// Builds the report header and a "sources" table with rows #1 and #2 describing each side.
		/// The caller adds the compared content through MergeConfigurations and must dispose the
		/// report.
		/// </summary>
		private AbstractFileReport InitComparisonReport(string src1, string src2) {
			var report = new HtmlReport();
			report.ReportTitle = BrandManager.GetString ("COMPANY_NAME");
			report.ReportSubTitle = Trad.GetString ("REP_COMPARISON_REPORT");
			
			var table = report.CreateTable("sources", Trad.GetString("REP_SOURCES"));
			table.AddColumn("device", Trad.GetString("REP_DEVICE"));
			table.AddColumn("source", Trad.GetString("REP_SOURCE"));
			
			var row1 = table.CreateRow();
			row1.SetValue("device", "#1");
			row1.SetValue("source", src1);
			
			var row2 = table.CreateRow();			
			row2.SetValue("device", "#2");
			row2.SetValue("source", src2);
			return report;
		}
		
		
		void compareWithAConfigurationFileToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ZENRETIX_ModbusBasedDevice device2 = null;
			// Side #1 is the current device, described by its display name, so welcome.Device must
			// be set.
			var src1 = string.Format(Trad.GetString("IXL_CURRENT_IXLOG_DEVICE"), welcome.Device.DisplayName);
			string src2 = null;
			try {
				// load file
				using (var openFileDialog = welcome.CreateLoadDialog()) {
					openFileDialog.Title = "File";
					var dialogResult = openFileDialog.ShowDialog();
					
					if (dialogResult == DialogResult.OK) {
						src2 = openFileDialog.FileName;
						// CreateFromFile picks the device object and Import loads its values. If
						// Import throws, device2 is already assigned, so the finally block still
						// disposes it.
						device2 = welcome.CreateFromFile(src2);
						device2.Import(src2);
					}
					else {
						// Cancelling returns with device2 still null, so the finally block has
						// nothing to free.
						return;
					}
				}
				
				// init comparison report
				using (var report = InitComparisonReport(src1, src2)) {
					// run report
					using (var reportDst1 = new NullFileReport()) {
						// Both configurations are printed into NullFileReport destinations and
						// then combined by MergeConfigurations into the visible report.
						welcome.Device.PrintConfiguration(reportDst1);
						using (var reportDst2 = new NullFileReport()) {
							device2.PrintConfiguration(reportDst2);
							ZENRETIX_ModbusBasedDevice.MergeConfigurations(report, reportDst1, reportDst2);
						}
					}
					
					//
					// preview report
					//
					var filename = Path.GetTempFileName();
					// GetTempFileName creates an empty uniquely named file. Moving it to the .html
					// name keeps that unique name while giving the export an .html extension.
					var filename2 = Path.ChangeExtension(filename, ".html");
					File.Move (filename, filename2);
					filename = filename2;
					report.ExportToFile(Path.GetDirectoryName(filename), Path.GetFileName(filename));
					
					// The previewer is modal and uses the report subtitle as its title. The report
					// is disposed only after the preview closes.
					using (var previewer = new Previewer(filename)) {
						previewer.Text = report.ReportSubTitle;
						previewer.Icon = this.FindForm().Icon;
						previewer.ShowDialog();
					}
				}
			}
			finally {
				// free resources
				if (device2 != null) device2.Dispose();
			}
		}
		
		/// <summary>
		/// Both files are chosen and loaded before comparing. Cancelling either dialog returns at
		/// once, and the finally block disposes whatever was already loaded; for example,
		/// cancelling the second dialog frees device1.
		/// </summary>
		void compareTwoConfigurationFilesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ZENRETIX_ModbusBasedDevice device1 = null;
			ZENRETIX_ModbusBasedDevice device2 = null;
			
			string src1 = null;
			string src2 = null;
			
			try {
				// load file 1
				using (var openFileDialog = welcome.CreateLoadDialog()) {
					openFileDialog.Title = "File 1";
					var dialogResult = openFileDialog.ShowDialog();
					
					if (dialogResult == DialogResult.OK) {
						src1 = openFileDialog.FileName;
						device1 = welcome.CreateFromFile(src1);
						device1.Import(src1);
					}
					else {
						return;
					}
				}

				// load file 2
				using (var openFileDialog = welcome.CreateLoadDialog()) {
					openFileDialog.Title = "File 2";
					var dialogResult = openFileDialog.ShowDialog();
					
					if (dialogResult == DialogResult.OK) {
						src2 = openFileDialog.FileName;
						device2 = welcome.CreateFromFile(src2);
						device2.Import(src2);
					}
					else {
						return;
					}
				}
				
				// init comparison report
				using (var report = InitComparisonReport(src1, src2)) {
					// run report
					using (var reportDst1 = new NullFileReport()) {
						device1.PrintConfiguration(reportDst1);
						using (var reportDst2 = new NullFileReport()) {
							device2.PrintConfiguration(reportDst2);
							ZENRETIX_ModbusBasedDevice.MergeConfigurations(report, reportDst1, reportDst2);
						}
					}
					
					// preview report
					var filename = Path.GetTempFileName();
					var filename2 = Path.ChangeExtension(filename, ".html");
					File.Move (filename, filename2);
					filename = filename2;
					report.ExportToFile(Path.GetDirectoryName(filename), Path.GetFileName(filename));
					
					using (var previewer = new Previewer(filename)) {
						previewer.Text = report.ReportSubTitle;
						previewer.Icon = this.FindForm().Icon;
						previewer.ShowDialog();
					}
				}
			}
			finally {
				// free resources
				if (device1 != null) device1.Dispose();
				if (device2 != null) device2.Dispose();
			}
		}
		

		/// <summary>
		/// Draws down the splitter rectangle in this order: a 30-pixel grip strip, a 5-pixel
		/// unfilled gap, the change-log image centred horizontally, another 5-pixel gap, then grip
		/// for the remaining height. For example, a 20-pixel splitter and a 16-pixel image give x0
		/// = x + 2.
		/// </summary>
		void splitContainer1_Paint(object sender, PaintEventArgs e)
		{
			var image = IxlogResources.Changelog;
			int x = splitContainer1.SplitterRectangle.X;
			int y = splitContainer1.SplitterRectangle.Y;
			int w = splitContainer1.SplitterRectangle.Width;
			int h = splitContainer1.SplitterRectangle.Height;
			
			int x0 = x + (w - image.Width) / 2;
			
			// The TextureBrush tiles the grip image and is disposed when drawing ends.
			using (var br = new TextureBrush(IxlogResources.Grip)) {
				e.Graphics.FillRectangle(br, x, y, w, 30);
				y += 30;
				h -= 30;
				
				y += 5;
				h -= 5;
				e.Graphics.DrawImage(image, x0, y, image.Width, image.Height);
				y += image.Height;
				h -= image.Height;
				y += 5;
				h -= 5;
				e.Graphics.FillRectangle(br, x, y, w, h);
			}
			
		}
		/// <summary>
		/// Converts the splitter position to a percentage of the usable width, which is Width minus
		/// SplitterWidth. With a width of 810 and a splitter width of 10, w is 800. A distance of
		/// 150 gives 18.75%, which snaps to 0. A distance of 640 gives 80%, which snaps to 800 and
		/// collapses the right pane. Positions from 25% to 75% stay where they are.
		/// </summary>
		void splitContainer1_SplitterMoved(object sender, SplitterEventArgs e)
		{
			decimal w = (decimal)(splitContainer1.Width - splitContainer1.SplitterWidth);
			decimal x = (decimal)splitContainer1.SplitterDistance;
			decimal pos = 100 * x / w;
			if (pos < 25) {
				splitContainer1.SplitterDistance = 0;
			} else if (pos > 75) {
				splitContainer1.SplitterDistance = (int)w;
			}
		}
		/// <summary>
		/// Places the splitter at 66% of the usable width; for example, 800 gives 528. This lies
		/// inside the 25–75% band, so SplitterMoved leaves it unchanged.
		/// </summary>
		public void SplitContainerDefaultplace(object sender, EventArgs e) {
			decimal w = (decimal)(splitContainer1.Width - splitContainer1.SplitterWidth);
			
			splitContainer1.SplitterDistance = (int)(w*0.66m);
		}


		#region Designer
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Components holds the menu strips and culture manager created with this.components.
			// The child controls are released by base.Dispose through the Controls collection.
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		
		#region Windows Forms Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager
				resources = new System.ComponentModel.ComponentResourceManager(typeof(WelcomeUI));
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.richTextBox1 = new System.Windows.Forms.RichTextBox();
			this.richTextBox2 = new System.Windows.Forms.RichTextBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.altStreamMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.tcpIpWizardMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.serialWizardMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.customPictureBox1 = new CustomPictureBox();
			this.cultureManager1 = new Infralution.Localization.CultureManager(this.components);
			this.altPrintMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.compare1MenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.compare2MenuItem = new System.Windows.Forms.ToolStripMenuItem();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.altStreamMenuStrip.SuspendLayout();
			this.altPrintMenuStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			resources.ApplyResources(this.splitContainer1, "splitContainer1");
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.richTextBox1);
			resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.BackColor = System.Drawing.Color.White;
			this.splitContainer1.Panel2.Controls.Add(this.richTextBox2);
			resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
			this.splitContainer1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer1_SplitterMoved);
			this.splitContainer1.Paint += new System.Windows.Forms.PaintEventHandler(this.splitContainer1_Paint);
			// 
			// richTextBox1
			// 
			this.richTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.richTextBox1.DetectUrls = false;
			resources.ApplyResources(this.richTextBox1, "richTextBox1");
			this.richTextBox1.Name = "richTextBox1";
			this.richTextBox1.ReadOnly = true;
			// 
			// richTextBox2
			// 
			this.richTextBox2.BackColor = System.Drawing.Color.White;
			this.richTextBox2.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.richTextBox2.DetectUrls = false;
			resources.ApplyResources(this.richTextBox2, "richTextBox2");
			this.richTextBox2.Name = "richTextBox2";
			this.richTextBox2.ReadOnly = true;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.splitContainer1);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.linkLabel1);
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			// 
			// linkLabel1
			// 
			resources.ApplyResources(this.linkLabel1, "linkLabel1");
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.TabStop = true;
			this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
			// 
			// altStreamMenuStrip
			// 
			this.altStreamMenuStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
			this.altStreamMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			                                       	this.tcpIpWizardMenuItem,
			                                       	this.serialWizardMenuItem});
			this.altStreamMenuStrip.Name = "altStreamMenuStrip";
			resources.ApplyResources(this.altStreamMenuStrip, "altStreamMenuStrip");
			// 
			// tcpIpWizardMenuItem
			// 
			this.tcpIpWizardMenuItem.Name = "tcpIpWizardMenuItem";
			resources.ApplyResources(this.tcpIpWizardMenuItem, "tcpIpWizardMenuItem");
			this.tcpIpWizardMenuItem.Click += new System.EventHandler(this.tcpIpWizardMenuItem_Click);
			// 
			// serialWizardMenuItem
			// 
			this.serialWizardMenuItem.Name = "serialWizardMenuItem";
			resources.ApplyResources(this.serialWizardMenuItem, "serialWizardMenuItem");
			this.serialWizardMenuItem.Click += new System.EventHandler(this.serialWizardMenuItem_Click);
			// 
			// customPictureBox1
			// 
			resources.ApplyResources(this.customPictureBox1, "customPictureBox1");
			this.customPictureBox1.Image = null;
			this.customPictureBox1.Name = "customPictureBox1";
			// 
			// cultureManager1
			// 
			this.cultureManager1.ManagedControl = this;
			this.cultureManager1.UICultureChanged += new global::Infralution.Localization.CultureManager.CultureChangedHandler(this.cultureManager1_UICultureChanged);
			// 
			// altPrintMenuStrip
			// 
			this.altPrintMenuStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
			this.altPrintMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			                                      	this.compare1MenuItem,
			                                      	this.compare2MenuItem});
			this.altPrintMenuStrip.Name = "altPrintMenuStrip";
			resources.ApplyResources(this.altPrintMenuStrip, "altPrintMenuStrip");
			// 
			// compare1MenuItem
			// 
			this.compare1MenuItem.Name = "compare1MenuItem";
			resources.ApplyResources(this.compare1MenuItem, "compare1MenuItem");
			this.compare1MenuItem.Click += new System.EventHandler(this.compareWithAConfigurationFileToolStripMenuItem_Click);
			// 
			// compare2MenuItem
			// 
			this.compare2MenuItem.Name = "compare2MenuItem";
			resources.ApplyResources(this.compare2MenuItem, "compare2MenuItem");
			this.compare2MenuItem.Click += new System.EventHandler(this.compareTwoConfigurationFilesToolStripMenuItem_Click);
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.customPictureBox1);
			this.DoubleBuffered = true;
			this.Name = "WelcomeUI";
			this.Load += new System.EventHandler(this.WelcomeUI_Load);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.altStreamMenuStrip.ResumeLayout(false);
			this.altPrintMenuStrip.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
		#endregion
	}
}
