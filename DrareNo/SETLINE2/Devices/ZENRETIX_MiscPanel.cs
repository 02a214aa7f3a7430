using System.Threading;
using System.Windows.Forms;
using TRANSLATIONS;

namespace DrareNo.SETLINE2.Devices
{
	/// <summary>
	/// The device-level settings: configuration access level, what simulation does (abort on its
	/// own, keep the simulated value) and the Modbus link (address, baud rate). Only the settings
	/// the device supports are shown.
	/// </summary>
	public class ZENRETIX_MiscPanel : ZENRETIX_PropertiesPanel
	{
		public const string TITLE = "ZENRETIX_MiscPanel";

		private readonly ZENRETIX_ModbusBasedDevice device;
		private readonly ComboBox accessLevelList;
		private readonly CheckBox autoAbortCheckBox;
		private readonly CheckBox memorizeCheckBox;
		private readonly NumericUpDown addressUpDown;
		private readonly NumericUpDown baudrateUpDown;

		public ZENRETIX_MiscPanel(ZENRETIX_ModbusBasedDevice dev)
		{
			device = dev;
			accessLevelList = AddRow(dev.ConfigurationAccessLevelProperty, NewList());
			accessLevelList.Items.AddRange(dev.ConfigurationAccessLevelProperty.Items);
			autoAbortCheckBox = AddRow(dev.AutoAbortSimulationProperty, new CheckBox());
			memorizeCheckBox = AddRow(dev.MemorizeSimulationValueProperty, new CheckBox());
			addressUpDown = AddRow(dev.ModbusAddressProperty, new NumericUpDown());
			baudrateUpDown = AddRow(dev.ModbusBaudrateProperty, new NumericUpDown());

			IPWFCI set = new IPWFCI(Misc_RESTORE, Misc_APPLY, Misc_CHANGED);
			set.Add(dev.ConfigurationAccessLevelProperty);
			set.Add(dev.AutoAbortSimulationProperty);
			set.Add(dev.MemorizeSimulationValueProperty);
			set.Add(dev.ModbusAddressProperty);
			set.Add(dev.ModbusBaudrateProperty);
			set.Add(accessLevelList);
			set.Add(autoAbortCheckBox);
			set.Add(memorizeCheckBox);
			set.Add(addressUpDown);
			set.Add(baudrateUpDown);
			Add(set);
		}

		public override string InternalTitle
		{
			get { return TITLE; }
		}

		public override string DisplayTitle
		{
			get { return new Trad(Thread.CurrentThread.CurrentUICulture).diverse(Trad.miscellaneous.MISCELLANEOUS_SETTINGS); }
		}

		private void ShowRow(Control c, InteractiveProperty ip)
		{
			ShowRow(c, ip.IsSupported);
			c.Enabled = !ip.IsReadOnly;
		}

		private static void ShowValue(NumericUpDown nud, InteractiveDecimal p)
		{
			nud.Minimum = p.Minimum;
			nud.Maximum = p.Maximum;
			nud.Value = p.Value;
		}

		/// <summary>
		/// Read-only settings (e.g. the link settings kept while uploading) are shown, not written.
		/// </summary>
		private static bool Editable(InteractiveProperty ip)
		{
			return ip.IsSupported && !ip.IsReadOnly;
		}

		private void Misc_RESTORE(object source)
		{
			accessLevelList.SelectedIndex = device.ConfigurationAccessLevelProperty.Index;
			autoAbortCheckBox.Checked = device.AutoAbortSimulation;
			memorizeCheckBox.Checked = device.MemorizeSimulationValue;
			ShowValue(addressUpDown, device.ModbusAddressProperty);
			ShowValue(baudrateUpDown, device.ModbusBaudrateProperty);
			ShowRow(accessLevelList, device.ConfigurationAccessLevelProperty);
			ShowRow(autoAbortCheckBox, device.AutoAbortSimulationProperty);
			ShowRow(memorizeCheckBox, device.MemorizeSimulationValueProperty);
			ShowRow(addressUpDown, device.ModbusAddressProperty);
			ShowRow(baudrateUpDown, device.ModbusBaudrateProperty);
		}

		private void Misc_CHANGED(object source)
		{
		}

		/// <summary>
		/// Writes (online) or updates (offline) each setting the device supports and lets change.
		/// </summary>
		private void Misc_APPLY(object source)
		{
			// No level chosen (as after Reset) stays unchosen: the list takes no index -1.
			if (Editable(device.ConfigurationAccessLevelProperty) && accessLevelList.SelectedIndex >= 0)
				device.ConfigurationAccessLevelProperty.WriteOrUpdate(accessLevelList.SelectedIndex);
			if (Editable(device.AutoAbortSimulationProperty))
				device.AutoAbortSimulation = autoAbortCheckBox.Checked;
			if (Editable(device.MemorizeSimulationValueProperty))
				device.MemorizeSimulationValue = memorizeCheckBox.Checked;
			if (Editable(device.ModbusAddressProperty))
				device.ModbusAddress = (byte)addressUpDown.Value;
			if (Editable(device.ModbusBaudrateProperty))
				device.ModbusBaudrate = (uint)baudrateUpDown.Value;
		}
	}
}
