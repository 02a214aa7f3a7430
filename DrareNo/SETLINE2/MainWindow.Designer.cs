namespace DrareNo.SETLINE2
{
	partial class MainWindow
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainWindow));
			this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.tabControl1 = new DrareNo.DraggableTabControl();
			this.toolStrip2 = new System.Windows.Forms.ToolStrip();
			this.autoDetectButton = new System.Windows.Forms.ToolStripButton();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.workspaceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.openWorkspaceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveWorkspaceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveWorkspaceAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.languageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.englishToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.françaisToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.massiveProgrammerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ePROMProgrammerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
			this.deviceImages = new System.Windows.Forms.ImageList(this.components);
			this.tabsContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.renameThisActivityToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.closeThisActivityToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.fileStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.onlineStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.webSiteToolStripStatusIcon = new System.Windows.Forms.ToolStripStatusLabel();
			this.cultureManager1 = new Infralution.Localization.CultureManager(this.components);
			this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
			this.toolStripContainer1.ContentPanel.SuspendLayout();
			this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
			this.toolStripContainer1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.toolStrip2.SuspendLayout();
			this.menuStrip1.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.tabsContextMenuStrip.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStripContainer1
			// 
			this.toolStripContainer1.BottomToolStripPanelVisible = false;
			this.toolStripContainer1.ContentPanel.Controls.Add(this.splitContainer1);
			resources.ApplyResources(this.toolStripContainer1.ContentPanel, "toolStripContainer1.ContentPanel");
			resources.ApplyResources(this.toolStripContainer1, "toolStripContainer1");
			this.toolStripContainer1.LeftToolStripPanelVisible = false;
			this.toolStripContainer1.Name = "toolStripContainer1";
			this.toolStripContainer1.RightToolStripPanelVisible = false;
			this.toolStripContainer1.TopToolStripPanel.BackColor = System.Drawing.SystemColors.Control;
			this.toolStripContainer1.TopToolStripPanel.BackgroundImage = global::SETLINE2.Properties.Resources.hzBanner;
			resources.ApplyResources(this.toolStripContainer1.TopToolStripPanel, "toolStripContainer1.TopToolStripPanel");
			this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip2);
			this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.menuStrip1);
			this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
			// 
			// splitContainer1
			// 
			resources.ApplyResources(this.splitContainer1, "splitContainer1");
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Panel2.Controls.Add(this.tabControl1);
			// 
			// tabControl1
			// 
			this.tabControl1.AllowDrop = true;
			resources.ApplyResources(this.tabControl1, "tabControl1");
			this.tabControl1.HotTrack = true;
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Click += new System.EventHandler(this.tabControl1_Click);
			// 
			// toolStrip2
			// 
			this.toolStrip2.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.toolStrip2, "toolStrip2");
			this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.autoDetectButton});
			this.toolStrip2.Name = "toolStrip2";
			// 
			// autoDetectButton
			// 
			this.autoDetectButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			resources.ApplyResources(this.autoDetectButton, "autoDetectButton");
			this.autoDetectButton.Name = "autoDetectButton";
			this.autoDetectButton.Click += new System.EventHandler(this.autoDetectButton_Click);
			// 
			// menuStrip1
			// 
			this.menuStrip1.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.menuStrip1, "menuStrip1");
			this.menuStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Visible;
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.workspaceToolStripMenuItem,
			this.optionsToolStripMenuItem,
			this.toolsToolStripMenuItem});
			this.menuStrip1.Name = "menuStrip1";
			// 
			// workspaceToolStripMenuItem
			// 
			this.workspaceToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.openWorkspaceToolStripMenuItem,
			this.saveWorkspaceToolStripMenuItem,
			this.saveWorkspaceAsToolStripMenuItem,
			this.settingsToolStripMenuItem});
			this.workspaceToolStripMenuItem.Name = "workspaceToolStripMenuItem";
			resources.ApplyResources(this.workspaceToolStripMenuItem, "workspaceToolStripMenuItem");
			// 
			// openWorkspaceToolStripMenuItem
			// 
			this.openWorkspaceToolStripMenuItem.Name = "openWorkspaceToolStripMenuItem";
			resources.ApplyResources(this.openWorkspaceToolStripMenuItem, "openWorkspaceToolStripMenuItem");
			this.openWorkspaceToolStripMenuItem.Click += new System.EventHandler(this.openWorkspaceToolStripMenuItem_Click);
			// 
			// saveWorkspaceToolStripMenuItem
			// 
			this.saveWorkspaceToolStripMenuItem.Name = "saveWorkspaceToolStripMenuItem";
			resources.ApplyResources(this.saveWorkspaceToolStripMenuItem, "saveWorkspaceToolStripMenuItem");
			this.saveWorkspaceToolStripMenuItem.Click += new System.EventHandler(this.saveWorkspaceToolStripMenuItem_Click);
			// 
			// saveWorkspaceAsToolStripMenuItem
			// 
			this.saveWorkspaceAsToolStripMenuItem.Name = "saveWorkspaceAsToolStripMenuItem";
			resources.ApplyResources(this.saveWorkspaceAsToolStripMenuItem, "saveWorkspaceAsToolStripMenuItem");
			this.saveWorkspaceAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
			// 
			// settingsToolStripMenuItem
			// 
			this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
			resources.ApplyResources(this.settingsToolStripMenuItem, "settingsToolStripMenuItem");
			this.settingsToolStripMenuItem.Click += new System.EventHandler(this.settingsToolStripMenuItem_Click);
			// 
			// optionsToolStripMenuItem
			// 
			this.optionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.languageToolStripMenuItem});
			this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
			resources.ApplyResources(this.optionsToolStripMenuItem, "optionsToolStripMenuItem");
			// 
			// languageToolStripMenuItem
			// 
			this.languageToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.englishToolStripMenuItem,
			this.françaisToolStripMenuItem});
			this.languageToolStripMenuItem.Name = "languageToolStripMenuItem";
			resources.ApplyResources(this.languageToolStripMenuItem, "languageToolStripMenuItem");
			this.languageToolStripMenuItem.DropDownOpening += new System.EventHandler(this.languageToolStripMenuItem_DropDownOpening);
			// 
			// englishToolStripMenuItem
			// 
			this.englishToolStripMenuItem.Checked = true;
			this.englishToolStripMenuItem.CheckOnClick = true;
			this.englishToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.englishToolStripMenuItem.Name = "englishToolStripMenuItem";
			resources.ApplyResources(this.englishToolStripMenuItem, "englishToolStripMenuItem");
			this.englishToolStripMenuItem.Tag = "en";
			this.englishToolStripMenuItem.Click += new System.EventHandler(this.languageToolStripMenuItem_Click);
			// 
			// françaisToolStripMenuItem
			// 
			this.françaisToolStripMenuItem.Name = "françaisToolStripMenuItem";
			resources.ApplyResources(this.françaisToolStripMenuItem, "françaisToolStripMenuItem");
			this.françaisToolStripMenuItem.Tag = "fr";
			this.françaisToolStripMenuItem.Click += new System.EventHandler(this.languageToolStripMenuItem_Click);
			// 
			// toolsToolStripMenuItem
			// 
			this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.massiveProgrammerToolStripMenuItem,
			this.ePROMProgrammerToolStripMenuItem});
			this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
			resources.ApplyResources(this.toolsToolStripMenuItem, "toolsToolStripMenuItem");
			// 
			// massiveProgrammerToolStripMenuItem
			// 
			this.massiveProgrammerToolStripMenuItem.Name = "massiveProgrammerToolStripMenuItem";
			resources.ApplyResources(this.massiveProgrammerToolStripMenuItem, "massiveProgrammerToolStripMenuItem");
			this.massiveProgrammerToolStripMenuItem.Click += new System.EventHandler(this.massiveProgrammerToolStripMenuItem_Click);
			// 
			// ePROMProgrammerToolStripMenuItem
			// 
			this.ePROMProgrammerToolStripMenuItem.Name = "ePROMProgrammerToolStripMenuItem";
			resources.ApplyResources(this.ePROMProgrammerToolStripMenuItem, "ePROMProgrammerToolStripMenuItem");
			this.ePROMProgrammerToolStripMenuItem.Click += new System.EventHandler(this.ePROMProgrammerToolStripMenuItem_Click);
			// 
			// toolStrip1
			// 
			resources.ApplyResources(this.toolStrip1, "toolStrip1");
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripButton1});
			this.toolStrip1.Name = "toolStrip1";
			// 
			// toolStripButton1
			// 
			resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
			this.toolStripButton1.Name = "toolStripButton1";
			// 
			// deviceImages
			// 
			this.deviceImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("deviceImages.ImageStream")));
			this.deviceImages.TransparentColor = System.Drawing.Color.Transparent;
			this.deviceImages.Images.SetKeyName(0, "scriptConsole.png");
			this.deviceImages.Images.SetKeyName(1, "AOIP_PJ6301.png");
			this.deviceImages.Images.SetKeyName(2, "report.png");
			this.deviceImages.Images.SetKeyName(3, "serialPort.png");
			this.deviceImages.Images.SetKeyName(4, "dummy.png");
			this.deviceImages.Images.SetKeyName(5, "ZENRETIX_Eolis.png");
			// 
			// tabsContextMenuStrip
			// 
			this.tabsContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.renameThisActivityToolStripMenuItem,
			this.closeThisActivityToolStripMenuItem});
			this.tabsContextMenuStrip.Name = "tabsContextMenuStrip";
			resources.ApplyResources(this.tabsContextMenuStrip, "tabsContextMenuStrip");
			// 
			// renameThisActivityToolStripMenuItem
			// 
			this.renameThisActivityToolStripMenuItem.Name = "renameThisActivityToolStripMenuItem";
			resources.ApplyResources(this.renameThisActivityToolStripMenuItem, "renameThisActivityToolStripMenuItem");
			this.renameThisActivityToolStripMenuItem.Click += new System.EventHandler(this.renameThisActivityToolStripMenuItem_Click);
			// 
			// closeThisActivityToolStripMenuItem
			// 
			this.closeThisActivityToolStripMenuItem.Name = "closeThisActivityToolStripMenuItem";
			resources.ApplyResources(this.closeThisActivityToolStripMenuItem, "closeThisActivityToolStripMenuItem");
			this.closeThisActivityToolStripMenuItem.Click += new System.EventHandler(this.closeThisTabToolStripMenuItem_Click);
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.fileStatusLabel,
			this.onlineStatusLabel,
			this.webSiteToolStripStatusIcon});
			resources.ApplyResources(this.statusStrip1, "statusStrip1");
			this.statusStrip1.Name = "statusStrip1";
			// 
			// fileStatusLabel
			// 
			this.fileStatusLabel.Name = "fileStatusLabel";
			resources.ApplyResources(this.fileStatusLabel, "fileStatusLabel");
			this.fileStatusLabel.Spring = true;
			this.fileStatusLabel.TextDirection = System.Windows.Forms.ToolStripTextDirection.Horizontal;
			this.fileStatusLabel.Click += new System.EventHandler(this.fileStatusLabel_Click);
			// 
			// onlineStatusLabel
			// 
			this.onlineStatusLabel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
			this.onlineStatusLabel.Name = "onlineStatusLabel";
			resources.ApplyResources(this.onlineStatusLabel, "onlineStatusLabel");
			this.onlineStatusLabel.Tag = "0";
			// 
			// webSiteToolStripStatusIcon
			// 
			this.webSiteToolStripStatusIcon.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.webSiteToolStripStatusIcon.IsLink = true;
			this.webSiteToolStripStatusIcon.Name = "webSiteToolStripStatusIcon";
			resources.ApplyResources(this.webSiteToolStripStatusIcon, "webSiteToolStripStatusIcon");
			this.webSiteToolStripStatusIcon.Click += new System.EventHandler(this.toolStripStatusLabel1_Click);
			// 
			// cultureManager1
			// 
			this.cultureManager1.ManagedControl = this;
			// 
			// backgroundWorker1
			// 
			this.backgroundWorker1.WorkerReportsProgress = true;
			this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
			this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
			// 
			// MainWindow
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.toolStripContainer1);
			this.Controls.Add(this.statusStrip1);
			this.KeyPreview = true;
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "MainWindow";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.StyleChanged += new System.EventHandler(this.MainWindow_StyleChanged);
			this.Load += new System.EventHandler(this.MainWindow_Load);
			this.Shown += new System.EventHandler(this.MainWindow_Shown);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainWindow_FormClosing);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainWindow_KeyDown);
			this.toolStripContainer1.ContentPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.PerformLayout();
			this.toolStripContainer1.ResumeLayout(false);
			this.toolStripContainer1.PerformLayout();
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.toolStrip2.ResumeLayout(false);
			this.toolStrip2.PerformLayout();
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.tabsContextMenuStrip.ResumeLayout(false);
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.ToolStripContainer toolStripContainer1;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem workspaceToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem openWorkspaceToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveWorkspaceToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveWorkspaceAsToolStripMenuItem;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton toolStripButton1;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.ToolStripMenuItem settingsToolStripMenuItem;
		private System.Windows.Forms.ImageList deviceImages;
		private System.Windows.Forms.ContextMenuStrip tabsContextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem closeThisActivityToolStripMenuItem;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripStatusLabel fileStatusLabel;
		private System.Windows.Forms.ToolStripMenuItem renameThisActivityToolStripMenuItem;
		private DrareNo.DraggableTabControl tabControl1;
		private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem languageToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem englishToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem françaisToolStripMenuItem;
		private Infralution.Localization.CultureManager cultureManager1;
		private System.Windows.Forms.ToolStripStatusLabel onlineStatusLabel;
		private System.ComponentModel.BackgroundWorker backgroundWorker1;
		private System.Windows.Forms.ToolStripStatusLabel webSiteToolStripStatusIcon;
		private System.Windows.Forms.ToolStrip toolStrip2;
		private System.Windows.Forms.ToolStripButton autoDetectButton;
		private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem massiveProgrammerToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem ePROMProgrammerToolStripMenuItem;
	}
}
