using System;
using System.Drawing;
using System.Windows.Forms;

namespace DrareNo.SETLINE2
{
	/// <summary>
	/// Lets the user pick one of the device types DeviceProvider can create. Once closed with OK,
	/// createDevice makes a device of that type.
	/// </summary>
	public class AddDeviceDialog : Form
	{
		private readonly ListBox typesListBox = new ListBox();

		public AddDeviceDialog()
		{
			Text = "Add a device";
			ClientSize = new Size(360, 300);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;

			typesListBox.SetBounds(12, 12, 336, 244);
			typesListBox.Sorted = true;
			typesListBox.Items.AddRange(DeviceProvider.Tags.ToArray());
			typesListBox.DoubleClick += okButton_Click;
			Button okButton = new Button();
			okButton.Text = "OK";
			okButton.SetBounds(192, 266, 75, 23);
			okButton.Click += okButton_Click;
			Button cancelButton = new Button();
			cancelButton.Text = "Cancel";
			cancelButton.SetBounds(273, 266, 75, 23);
			cancelButton.Click += delegate { DialogResult = DialogResult.Cancel; Close(); };
			Controls.AddRange(new Control[] { typesListBox, okButton, cancelButton });
			AcceptButton = okButton;
			CancelButton = cancelButton;
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			if (typesListBox.SelectedItem != null)
			{
				DialogResult = DialogResult.OK;
				Close();
			}
		}

		/// <summary>
		/// A new device of the chosen type, or null when the dialog was not closed with OK.
		/// </summary>
		public InteractiveObject createDevice()
		{
			if (DialogResult != DialogResult.OK)
			{
				return null;
			}
			return DeviceProvider.Create((string)typesListBox.SelectedItem);
		}
	}
}
