/*
 * Hosts a device's supervision panel, created by the device, on the left, and the chart panels
 * that panel supplies in a top-down list on the right. A tool strip drives recording: Start takes
 * the chosen sampling period and window from PERIODS and WINDOWS, while Stop, Clear and export act
 * on the same panel. recordingStart and recordedSinceExport track whether there is data to export,
 * and UpdateButtons refreshes the strip after each action. Without a panel, the strip is disabled
 * and the left side is hidden.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using DrareNo.SETLINE2.Chart;
using TRANSLATIONS;

namespace DrareNo.SETLINE2.Devices
{
	/// <summary>
	/// Supervision screen of a device: the device's supervision panel (live values, min/max
	/// reset, alarm acknowledgement) on the left, its charts on the right, and a tool strip to
	/// record (start/stop), clear the recording and export it as a report.
	/// </summary>
	public class ZENRETIX_SupervisionUI : UserControl
	{
		/// <summary>
		/// Values in seconds. The period combo box lists them in the same order, so a selected
		/// index picks the value directly: index 0 is 1 s.
		/// </summary>
		private static readonly decimal[] PERIODS = { 1m, 2m, 5m, 10m, 30m, 60m };
		/// <summary>
		/// Also in seconds but listed in minutes: 300 shows as 5 min, which InitializeComponent
		/// selects by default.
		/// </summary>
		private static readonly decimal[] WINDOWS = { 60m, 300m, 900m, 3600m };

		private readonly ZENRETIX_Supervision supervision;
		private readonly ZENRETIX_ModbusBasedDevice device;
		private readonly ZENRETIX_SupervisionPanel svPanel;
		private readonly List<SupervChartPanel> chartPanels = new List<SupervChartPanel>();

		private ToolStrip toolStrip;
		private ToolStripButton recordButton;
		private ToolStripComboBox periodComboBox;
		private ToolStripComboBox windowComboBox;
		private ToolStripButton clearButton;
		private ToolStripButton exportButton;
		private ToolStripProgressBar progressBar;
		private Panel svPanelContainer;
		private FlowLayoutPanel chartsPanel;

		/// <summary>
		/// Time the recording started, kept until Clear so that Stop and Start again continue the
		/// same history, as the panel does.
		/// </summary>
		private DateTime recordingStart = DateTime.MinValue;
		/// <summary>
		/// Set when recording starts and cleared by an export that reaches its end. After Clear it
		/// stays set only while recording goes on.
		/// </summary>
		private bool recordedSinceExport = false;

		public event EventHandler RecordingChanged;

		public ZENRETIX_SupervisionUI(ZENRETIX_Supervision sv, ZENRETIX_ModbusBasedDevice dev)
		{
			supervision = sv;
			device = dev;
			InitializeComponent();
			svPanel = device.CreateSupervisionPanel();
			if (svPanel != null)
			{
				// Wide enough for the panel plus a vertical scroll bar, so the scrolling container
				// does not cover part of the panel.
				svPanelContainer.Width = svPanel.Width + SystemInformation.VerticalScrollBarWidth + 4;
				svPanelContainer.Controls.Add(svPanel);
				svPanel.Attach(progressBar.ProgressBar);
				foreach (SupervChartPanel p in svPanel.GetChartPanels())
				{
					chartPanels.Add(p);
					chartsPanel.Controls.Add(p);
				}
			}
			else
			{
				svPanelContainer.Visible = false;
				toolStrip.Enabled = false;
			}
			UpdateButtons();
		}

		/// <summary>
		/// The chart view whose title is chartTitle, or null.
		/// </summary>
		public ChartView GetChartView(string chartTitle)
		{
			foreach (SupervChartPanel p in chartPanels)
			{
				if (p.ChartView.Title == chartTitle)
					return p.ChartView;
			}
			return null;
		}

		/// <summary>
		/// True while recording, and while a recording has not been exported since it was made.
		/// </summary>
		public bool HasUnexportedData
		{
			get { return IsRecording || recordedSinceExport; }
		}

		public bool IsRecording
		{
			get { return svPanel != null && svPanel.IsRecording; }
		}

		/// <summary>
		/// Called once the device's configuration changed (e.g. after an editor sent it), so the
		/// panel shows the components the new configuration uses.
		/// </summary>
		public void Update_svPanel()
		{
			if (svPanel != null)
				svPanel.ShowHideSupervComponent();
		}

		private void OnRecordingChanged()
		{
			UpdateButtons();
			if (RecordingChanged != null)
				RecordingChanged(this, EventArgs.Empty);
		}

		private void UpdateButtons()
		{
			bool recording = IsRecording;
			recordButton.Text = Trad.GetString(recording ? "IXL_STOP_RECORDING" : "IXL_START_RECORDING");
			recordButton.Checked = recording;
			periodComboBox.Enabled = !recording;
			windowComboBox.Enabled = !recording;
			// Export needs a start time, so it stays off until the first recording, and again
			// after a Clear while stopped.
			exportButton.Enabled = !recording && recordingStart != DateTime.MinValue;
		}

		private void recordButton_Click(object sender, EventArgs e)
		{
			if (IsRecording)
			{
				svPanel.Stop();
			}
			else
			{
				if (recordingStart == DateTime.MinValue)
					recordingStart = DateTime.Now;
				// The period and window cannot change during a recording, because UpdateButtons
				// disables both lists while it runs.
				svPanel.Start(PERIODS[periodComboBox.SelectedIndex], WINDOWS[windowComboBox.SelectedIndex]);
				recordedSinceExport = true;
			}
			OnRecordingChanged();
		}

		private void clearButton_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show(this, Trad.GetString("IXL_CLEAR_DATA_TEXT"), Trad.GetString("IXL_CLEAR_DATA_CAPTION"),
				MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
				return;
			svPanel.Clear();
			// Clearing while recording starts a new history at this moment; clearing while stopped
			// leaves nothing to export.
			recordingStart = IsRecording ? DateTime.Now : DateTime.MinValue;
			recordedSinceExport = IsRecording;
			UpdateButtons();
		}

		private void exportButton_Click(object sender, EventArgs e)
		{
			using (SaveFileDialog sfd = new SaveFileDialog())
			{
				sfd.Filter = "CSV (*.csv)|*.csv|HTML (*.html)|*.html|PDF (*.pdf)|*.pdf";
				// The suggested name is the product designation followed by the start time in
				// yyyyMMdd_HHmmss form.
				sfd.FileName = string.Format("{0}_{1:yyyyMMdd_HHmmss}", device.ShortProductDesignation, recordingStart);
				if (sfd.ShowDialog(this) != DialogResult.OK)
					return;
				AbstractFileReport report;
				// FilterIndex is 1-based and follows the Filter order, so 2 is HTML, 3 is PDF and
				// anything else is CSV.
				switch (sfd.FilterIndex)
				{
					case 2: report = new HtmlReport(); break;
					case 3: report = new PdfReport(); break;
					default: report = new CsvReport(); break;
				}
				report.ReportTitle = device.DisplayName;
				report.ReportSubTitle = supervision.BaseTitle;
				svPanel.GenerateReport(report, recordingStart);
				report.ExportToFile(Path.GetDirectoryName(sfd.FileName), Path.GetFileName(sfd.FileName));
				// Reached only after the file is written. A cancelled dialog returns earlier and
				// keeps the data marked as unexported.
				recordedSinceExport = false;
			}
		}

		private void chartsPanel_Resize(object sender, EventArgs e)
		{
			foreach (SupervChartPanel p in chartPanels)
			{
				// Each chart fills the client width minus its own horizontal margin, since a
				// top-down FlowLayoutPanel does not stretch its children.
				p.Width = chartsPanel.ClientSize.Width - p.Margin.Horizontal;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Recording is stopped before the chart panels and the supervision panel are
				// disposed.
				if (IsRecording)
					svPanel.Stop();
				foreach (SupervChartPanel p in chartPanels)
					p.Dispose();
				chartPanels.Clear();
				if (svPanel != null)
					svPanel.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.toolStrip = new ToolStrip();
			this.recordButton = new ToolStripButton();
			this.periodComboBox = new ToolStripComboBox();
			this.windowComboBox = new ToolStripComboBox();
			this.clearButton = new ToolStripButton();
			this.exportButton = new ToolStripButton();
			this.progressBar = new ToolStripProgressBar();
			this.svPanelContainer = new Panel();
			this.chartsPanel = new FlowLayoutPanel();
			this.toolStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStrip
			// 
			this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
			this.toolStrip.Items.AddRange(new ToolStripItem[] {
				this.recordButton, this.periodComboBox, this.windowComboBox,
				this.clearButton, this.exportButton, this.progressBar });
			this.toolStrip.Name = "toolStrip";
			this.recordButton.Name = "recordButton";
			this.recordButton.Click += new EventHandler(this.recordButton_Click);
			this.periodComboBox.Name = "periodComboBox";
			this.periodComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			this.periodComboBox.Size = new System.Drawing.Size(70, 25);
			foreach (decimal p in PERIODS)
				this.periodComboBox.Items.Add(p + " s");
			this.periodComboBox.SelectedIndex = 0;
			this.windowComboBox.Name = "windowComboBox";
			this.windowComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			this.windowComboBox.Size = new System.Drawing.Size(70, 25);
			foreach (decimal w in WINDOWS)
				this.windowComboBox.Items.Add((w / 60m) + " min");
			this.windowComboBox.SelectedIndex = 1;
			this.clearButton.Name = "clearButton";
			this.clearButton.Text = Trad.GetString("IXL_CLEAR_DATA_CAPTION");
			this.clearButton.Click += new EventHandler(this.clearButton_Click);
			this.exportButton.Name = "exportButton";
			this.exportButton.Text = Trad.GetString("IXL_SAVE_BUTTON");
			this.exportButton.Click += new EventHandler(this.exportButton_Click);
			this.progressBar.Name = "progressBar";
			// 
			// svPanelContainer
			// 
			this.svPanelContainer.AutoScroll = true;
			this.svPanelContainer.Dock = DockStyle.Left;
			this.svPanelContainer.Name = "svPanelContainer";
			this.svPanelContainer.Width = 260;
			// 
			// chartsPanel
			// 
			this.chartsPanel.AutoScroll = true;
			this.chartsPanel.Dock = DockStyle.Fill;
			this.chartsPanel.FlowDirection = FlowDirection.TopDown;
			this.chartsPanel.WrapContents = false;
			this.chartsPanel.Name = "chartsPanel";
			this.chartsPanel.Resize += new EventHandler(this.chartsPanel_Resize);
			// 
			// ZENRETIX_SupervisionUI
			// 
			this.Controls.Add(this.chartsPanel);
			this.Controls.Add(this.svPanelContainer);
			this.Controls.Add(this.toolStrip);
			this.Name = "ZENRETIX_SupervisionUI";
			this.Size = new System.Drawing.Size(800, 500);
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
