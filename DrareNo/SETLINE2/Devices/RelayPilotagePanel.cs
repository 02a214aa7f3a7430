/*
 * Builds one button-style check box per possible alarm relay. Each box is bound, with its relay
 * state and the device's alarms count, into an IPWFCI set. The set's restore callback refreshes
 * every box, and its apply callback writes the clicked relay. Sets are restored once at
 * construction, so the boxes start from the device's state, and they are disposed with the panel.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using DrareNo.SETLINE2;

namespace DrareNo.SETLINE2.Devices
{
	/// <summary>
	/// Forces the relays of a device from the simulation dialog: one check box per relay whose
	/// state the device lets the user write. A click writes the relay state at once. The panel
	/// hides itself while no relay can be forced.
	/// </summary>
	public class RelayPilotagePanel : UserControl
	{
		private readonly ZENRETIX_ModbusBasedDevice device;
		private readonly List<CheckBox> relayCheckBoxes = new List<CheckBox>();
		private readonly List<IPWFCI> relaySets = new List<IPWFCI>();
		private GroupBox groupRelays;
		private FlowLayoutPanel relaysFlowLayoutPanel;

		public RelayPilotagePanel(ZENRETIX_ModbusBasedDevice dev)
		{
			device = dev;
			InitializeComponent();
			// Alarms are numbered from 1 to MaxAlarms.
			for (int i = 1; i <= device.MaxAlarms; i++)
			{
				ZENRETIX_AlarmRelay alarm = device.Alarms[i];
				CheckBox cb = new CheckBox();
				cb.Appearance = Appearance.Button;
				cb.Size = new System.Drawing.Size(110, 30);
				cb.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
				cb.Tag = alarm;
				relayCheckBoxes.Add(cb);
				relaysFlowLayoutPanel.Controls.Add(cb);

				IPWFCI set = new IPWFCI(Relay_RESTORE, Relay_APPLY);
				set.Add(cb);
				set.Add(alarm.RelayStateProperty);
				set.Add(device.Identity.AlarmsCountProperty);
				relaySets.Add(set);
			}
			if (relayCheckBoxes.Count > 0)
				groupRelays.Text = device.Alarms[1].RelayStateProperty.DisplayName;
			foreach (IPWFCI set in relaySets)
				set.Restore();
			this.Disposed += new EventHandler(RelayPilotagePanel_Disposed);
		}

		private void RelayPilotagePanel_Disposed(object sender, EventArgs e)
		{
			foreach (IPWFCI set in relaySets)
				set.Dispose();
			relaySets.Clear();
		}

		private static bool IsForceable(ZENRETIX_AlarmRelay alarm)
		{
			return alarm.RelayStateProperty.IsSupported && !alarm.RelayStateProperty.IsReadOnly;
		}

		/// <summary>
		/// Refreshes every relay box, since the alarms count decides which relays exist.
		/// </summary>
		private void Relay_RESTORE(object source)
		{
			bool any = false;
			for (int i = 0; i < relayCheckBoxes.Count; i++)
			{
				CheckBox cb = relayCheckBoxes[i];
				ZENRETIX_AlarmRelay alarm = (ZENRETIX_AlarmRelay)cb.Tag;
				// A box shows only when its relay number is within the current alarms count and
				// the relay can be forced. For example, with MaxAlarms 4 and AlarmsCount 2, boxes
				// 3 and 4 stay hidden.
				bool shown = (i + 1 <= device.AlarmsCount) && IsForceable(alarm);
				cb.Text = alarm.DisplayName;
				cb.Checked = alarm.RelayState;
				cb.Visible = shown;
				any |= shown;
			}
			// The whole panel is hidden when no box is shown.
			this.Visible = any;
		}

		private void Relay_APPLY(object source)
		{
			CheckBox cb = source as CheckBox;
			// Sources other than a check box are ignored.
			if (cb == null)
				return;
			((ZENRETIX_AlarmRelay)cb.Tag).RelayStateProperty.WriteOrUpdate(cb.Checked);
		}

		private void InitializeComponent()
		{
			this.groupRelays = new GroupBox();
			this.relaysFlowLayoutPanel = new FlowLayoutPanel();
			this.groupRelays.SuspendLayout();
			this.SuspendLayout();
			this.relaysFlowLayoutPanel.Dock = DockStyle.Fill;
			this.relaysFlowLayoutPanel.Name = "relaysFlowLayoutPanel";
			this.groupRelays.Controls.Add(this.relaysFlowLayoutPanel);
			this.groupRelays.Dock = DockStyle.Fill;
			this.groupRelays.Name = "groupRelays";
			this.Controls.Add(this.groupRelays);
			this.Name = "RelayPilotagePanel";
			this.Size = new System.Drawing.Size(385, 70);
			this.groupRelays.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
