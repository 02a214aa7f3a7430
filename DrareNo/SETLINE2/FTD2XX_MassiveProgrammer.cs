using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using FTD2XX_NET;

namespace DrareNo.SETLINE2
{
	/// <summary>
	/// Sends one firmware file (S19) to many devices at once through their FTDI cables: the checked
	/// devices are served one after the other, each S1 record written as an S-record text line
	/// (S19Toolkit.S19Record). Nothing in the tree says how a device acknowledges a record, so none
	/// is awaited: "Sent" means every record went out.
	/// </summary>
	public class FTD2XX_MassiveProgrammer : Form
	{
		private readonly ListView devicesListView = new ListView();
		private readonly Label fileLabel = new Label();
		private readonly ProgressBar progressBar = new ProgressBar();
		private string file = null;

		public FTD2XX_MassiveProgrammer(MainWindow mainWindow)
		{
			Text = "Massive programmer";
			ClientSize = new Size(520, 360);
			StartPosition = FormStartPosition.CenterParent;
			Owner = mainWindow;

			devicesListView.SetBounds(12, 12, 496, 240);
			devicesListView.View = View.Details;
			devicesListView.CheckBoxes = true;
			devicesListView.Columns.Add("Serial number", 120);
			devicesListView.Columns.Add("Description", 220);
			devicesListView.Columns.Add("Status", 150);
			fileLabel.SetBounds(12, 262, 496, 20);
			fileLabel.Text = "No firmware file chosen";
			progressBar.SetBounds(12, 288, 496, 20);
			Button refreshButton = new Button();
			refreshButton.Text = "Refresh";
			refreshButton.SetBounds(12, 322, 90, 25);
			refreshButton.Click += delegate { ListDevices(); };
			Button fileButton = new Button();
			fileButton.Text = "File...";
			fileButton.SetBounds(322, 322, 90, 25);
			fileButton.Click += fileButton_Click;
			Button programButton = new Button();
			programButton.Text = "Program";
			programButton.SetBounds(418, 322, 90, 25);
			programButton.Click += programButton_Click;
			Controls.AddRange(new Control[] { devicesListView, fileLabel, progressBar, refreshButton, fileButton, programButton });
			ListDevices();
		}

		private void ListDevices()
		{
			devicesListView.Items.Clear();
			foreach (ID2xxPeer device in D2xx.ListDevices())
			{
				ListViewItem item = new ListViewItem(new string[] { device.SerialNumber, device.Description, "" });
				item.Checked = true;
				devicesListView.Items.Add(item);
			}
		}

		private void fileButton_Click(object sender, EventArgs e)
		{
			string chosen = S19Toolkit.S19FileDialog();
			if (chosen != null)
			{
				file = chosen;
				fileLabel.Text = file;
			}
		}

		private void programButton_Click(object sender, EventArgs e)
		{
			if (file == null)
			{
				return;
			}
			string[] records = File.ReadAllLines(file);
			foreach (ListViewItem item in devicesListView.CheckedItems)
			{
				item.SubItems[2].Text = ProgramDevice(item.Text, records) ? "Sent" : "Failed";
			}
		}

		/// <summary>
		/// False when the device cannot be opened or written to, or the file is not S19.
		/// </summary>
		private bool ProgramDevice(string serialNumber, string[] records)
		{
			D2xxHandle handle;
			try
			{
				handle = D2xx.Open(serialNumber);
			}
			catch (D2xxException)
			{
				return false;
			}
			try
			{
				return S19Toolkit.WriteS19(handle, records, SendRecord, delegate(string status, float percent)
				{
					progressBar.Value = (int)(percent * 100);
				});
			}
			catch (Exception e) when (e is D2xxException || e is FormatException || e is ArgumentOutOfRangeException)
			{
				return false;
			}
			finally
			{
				handle.Close();
			}
		}

		private static bool SendRecord(object userObject, int recType, uint addr, byte[] data)
		{
			if (recType != 1)
			{
				return true;
			}
			D2xxHandle handle = (D2xxHandle)userObject;
			byte[] line = Encoding.ASCII.GetBytes(S19Toolkit.S19Record(1, addr, data) + "\r\n");
			handle.Write(line, 0, line.Length);
			return true;
		}
	}
}
