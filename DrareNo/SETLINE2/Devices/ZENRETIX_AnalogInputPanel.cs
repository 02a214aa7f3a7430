using System.ComponentModel;
using System.Windows.Forms;

namespace DrareNo.SETLINE2.Devices
{
	/// <summary>
	/// Chooses the type of a universal input, the caliber of that type, the displayed temperature
	/// unit and the cold junction compensation. Each type keeps its own caliber, so changing the
	/// type shows the caliber stored for the new type.
	/// </summary>
	public class ZENRETIX_AnalogInputPanel : ZENRETIX_PropertiesPanel
	{
		public const string TITLE = "ZENRETIX_AnalogInputPanel";

		private readonly ZENRETIX_UniversalInput input;
		private readonly ComboBox typeList;
		private readonly ComboBox caliberList;
		private readonly ComboBox unitList;
		private readonly CheckBox cjcCheckBox;
		private bool unitShown, cjcShown;

		public ZENRETIX_AnalogInputPanel(ZENRETIX_UniversalInput ui)
		{
			input = ui;
			typeList = AddRow(ui.MeasuredValueTypeProperty, NewList());
			caliberList = AddRow(ui.CurrentCaliberProperty, NewList());
			unitList = AddRow(ui.TemperatureUnitProperty, NewList());
			cjcCheckBox = AddRow(ui.ExternalColdJunctionCompensationProperty, new CheckBox());
			foreach (ZENRETIX_Input.Types t in ui.AvailableTypes)
				typeList.Items.Add(TypeDescriptor.GetConverter(t).ConvertToString(t));
			foreach (ZENRETIX_Input.Units u in ui.AvailableTemperatureUnits)
				unitList.Items.Add(TypeDescriptor.GetConverter(u).ConvertToString(u));

			IPWFCI set = new IPWFCI(Input_RESTORE, Input_APPLY, Input_CHANGED);
			set.Add(ui.MeasuredValueTypeProperty);
			set.Add(ui.CurrentCaliberProperty);
			set.Add(ui.VoltageCaliberProperty);
			set.Add(ui.ResistanceCaliberProperty);
			set.Add(ui.PotentiometerCaliberProperty);
			set.Add(ui.RtdSensorProperty);
			set.Add(ui.ThermocoupleProperty);
			set.Add(ui.TemperatureUnitProperty);
			set.Add(ui.ExternalColdJunctionCompensationProperty);
			set.Add(typeList);
			set.Add(caliberList);
			set.Add(unitList);
			set.Add(cjcCheckBox);
			Add(set);
		}

		public override string InternalTitle
		{
			get { return TITLE; }
		}

		public override string DisplayTitle
		{
			get { return input.DisplayName; }
		}

		private ZENRETIX_Input.Types SelectedType
		{
			get { return input.AvailableTypes[typeList.SelectedIndex]; }
		}

		/// <summary>
		/// The property that stores the caliber of a type, and the calibers it indexes.
		/// </summary>
		private InteractiveDecimal CaliberProperty(ZENRETIX_Input.Types t, out ZENRETIX_Caliber[] calibers)
		{
			switch (t)
			{
				case ZENRETIX_Input.Types.CURRENT:
					calibers = input.AvailableCurrentCalibers;
					return input.CurrentCaliberProperty;
				case ZENRETIX_Input.Types.VOLTAGE:
					calibers = input.AvailableVoltageCalibers;
					return input.VoltageCaliberProperty;
				case ZENRETIX_Input.Types.RESISTANCE:
					calibers = input.AvailableResistanceCalibers;
					return input.ResistanceCaliberProperty;
				case ZENRETIX_Input.Types.POTENTIOMETER:
					calibers = input.AvailablePotentiometerCalibers;
					return input.PotentiometerCaliberProperty;
				case ZENRETIX_Input.Types.RTD:
					calibers = input.AvailableRtdSensors;
					return input.RtdSensorProperty;
				case ZENRETIX_Input.Types.THERMOCOUPLE:
					calibers = input.AvailableThermocouples;
					return input.ThermocoupleProperty;
				default:
					calibers = null;
					return null;
			}
		}

		/// <summary>
		/// Lists the calibers of the selected type and selects the one stored for it.
		/// </summary>
		private void ShowCalibers()
		{
			ZENRETIX_Caliber[] calibers;
			InteractiveDecimal ip = CaliberProperty(SelectedType, out calibers);
			if (ip != null)
				LabelRow(caliberList, ip);
			ShowCalibers(caliberList, calibers, (ip != null) ? ip.Value : 0);
			ShowOptions();
		}

		private void ShowOptions()
		{
			ZENRETIX_Caliber[] calibers;
			CaliberProperty(SelectedType, out calibers);
			ZENRETIX_Caliber caliber = (caliberList.SelectedIndex >= 0) ? calibers[caliberList.SelectedIndex] : null;
			unitShown = input.TemperatureUnitProperty.IsSupported && unitList.Items.Count > 0
				&& input.IsTemperatureDisplay(SelectedType, caliber);
			cjcShown = input.ExternalColdJunctionCompensationProperty.IsSupported
				&& SelectedType == ZENRETIX_Input.Types.THERMOCOUPLE;
			ShowRow(unitList, unitShown);
			ShowRow(cjcCheckBox, cjcShown);
		}

		private void Input_RESTORE(object source)
		{
			typeList.SelectedIndex = input.TypeIndex;
			typeList.Enabled = !input.MeasuredValueTypeProperty.IsReadOnly;
			if (unitList.Items.Count > 0)
				unitList.SelectedIndex = (int)input.TemperatureUnitProperty.Value;
			cjcCheckBox.Checked = input.ExternalColdJunctionCompensation;
			ShowCalibers();
		}

		private void Input_CHANGED(object source)
		{
			if (source == typeList)
				ShowCalibers();
			else
				ShowOptions();
		}

		/// <summary>
		/// The caliber is written before the type: a caliber of another type than the current one
		/// raises no caliber change, so the input sees one change, with both values set.
		/// </summary>
		private void Input_APPLY(object source)
		{
			ZENRETIX_Caliber[] calibers;
			InteractiveDecimal ip = CaliberProperty(SelectedType, out calibers);
			if (ip != null && caliberList.SelectedIndex >= 0)
				ip.WriteOrUpdate(caliberList.SelectedIndex);
			if (unitShown)
				input.TemperatureUnitProperty.WriteOrUpdate(unitList.SelectedIndex);
			if (cjcShown)
				input.ExternalColdJunctionCompensation = cjcCheckBox.Checked;
			input.Type = SelectedType;
		}
	}
}
