/*
 * Lets an object that uses a CAN dispatcher choose one from those registered as devices. Populate
 * queries the registry, fills the combo box in the same order as the canDispatchers array, and
 * preselects the object's current connection by display name. When no dispatcher exists, the list
 * is disabled and an error label is shown. Validate writes the chosen dispatcher back to the
 * object and relies on the array filled by the last Populate, so Populate must run first.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DrareNo.SETLINE2.Devices
{
	public partial class CanDispatcherChooserPanel : ConfigurationPanel
	{
		public static readonly string TITLE = "CAN";

		private InteractiveObject[] canDispatchers;

		public CanDispatcherChooserPanel() : base()
		{
			InitializeComponent();
		}

		public override string InternalTitle
		{
			get { return TITLE; }
		}

		public override string DisplayTitle
		{
			// Read from a label inside a group box that is never shown, so the title can be edited
			// in the designer.
			get { return panelTitleLabel.Text; }
		}

		/// <summary>
		/// The connection is left unchanged when the list is disabled because no dispatcher exists,
		/// or when no item is selected. The selected index matches canDispatchers because
		/// Populate filled both in the same order.
		/// </summary>
		public override void Validate(PropertyStub io)
		{
			UsesCanDispatcher item = (UsesCanDispatcher)io;

			if (canDispatcherComboBox.Enabled && canDispatcherComboBox.SelectedIndex >= 0)
			{
				int index = canDispatcherComboBox.SelectedIndex;
				item.Connection = (CanDispatcher)canDispatchers[index];
			}
		}

		private static InteractiveObject[] FindCanDispatchers()
		{
			// Each device returned is cast to CanDispatcher in Populate and Validate.
			List<InteractiveObject> dispatchers = DeviceRegistry.FindDevicesOfType(typeof(CanDispatcher));
			return dispatchers.ToArray();
		}

		public override void Populate(PropertyStub io)
		{
			UsesCanDispatcher item = (UsesCanDispatcher)io;

			// Cleared first so repeated calls do not add duplicate entries.
			canDispatcherComboBox.Items.Clear();

			canDispatchers = FindCanDispatchers();

			if (canDispatchers.Length == 0)
			{
				canDispatcherComboBox.Enabled = false;
				noDongleErrorLabel.Visible = true;
			}
			else
			{
				canDispatcherComboBox.Enabled = true;
				noDongleErrorLabel.Visible = false;
				foreach (InteractiveObject obj in canDispatchers)
				{
					CanDispatcher canDispatcher = (CanDispatcher)obj;
					canDispatcherComboBox.Items.Add(canDispatcher.DisplayName);
				}
			}

			if (item.Connection != null)
			{
				// Matches by display name; if two dispatchers share a name, the first matching
				// entry is the one selected.
				canDispatcherComboBox.SelectedItem = item.Connection.DisplayName;
			}
		}

		private void serialPortComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			int index = canDispatcherComboBox.SelectedIndex;
		}
	}
}
