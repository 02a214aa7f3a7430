/*
 * Edits a frequency input's frequency range and, when the input offers more than one, its measured
 * value type. The type list is filled once in the constructor. Input_RESTORE selects the current
 * type and frequency range, and Input_APPLY writes the selected indices back.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace DrareNo.SETLINE2.Devices
{
	/// <summary>
	/// Chooses the measured type of a frequency input, when it offers several, and its frequency
	/// range.
	/// </summary>
	public class ZENRETIX_FrequencyInputPanel : ZENRETIX_PropertiesPanel
	{
		public const string TITLE = "ZENRETIX_FrequencyInputPanel";

		private readonly ZENRETIX_FrequencyInput input;
		private readonly ComboBox typeList;
		private readonly ComboBox frequencyList;

		public ZENRETIX_FrequencyInputPanel(ZENRETIX_FrequencyInput fi)
		{
			input = fi;
			typeList = AddRow(fi.MeasuredValueTypeProperty, NewList());
			frequencyList = AddRow(fi.FrequencyRangeProperty, NewList());
			// Types are listed in AvailableTypes order, so a list index matches TypeIndex and is
			// written as the property value.
			foreach (ZENRETIX_Input.Types t in fi.AvailableTypes)
				typeList.Items.Add(TypeDescriptor.GetConverter(t).ConvertToString(t));

			IPWFCI set = new IPWFCI(Input_RESTORE, Input_APPLY, Input_CHANGED);
			set.Add(fi.MeasuredValueTypeProperty);
			set.Add(fi.FrequencyRangeProperty);
			set.Add(typeList);
			set.Add(frequencyList);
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

		private bool TypeChoice
		{
			// With a single type there is nothing to choose, so the row is hidden and the type is
			// not written.
			get { return input.MeasuredValueTypeProperty.IsSupported && typeList.Items.Count > 1; }
		}

		private void Input_RESTORE(object source)
		{
			typeList.SelectedIndex = input.TypeIndex;
			ShowRow(typeList, TypeChoice);
			ShowCalibers(frequencyList, input.AvailableFrequencyRanges, input.FrequencyRangeProperty.Value);
		}

		private void Input_CHANGED(object source)
		{
		}

		private void Input_APPLY(object source)
		{
			// -1 means no range is selected, and the range is then left unchanged.
			if (frequencyList.SelectedIndex >= 0)
				input.FrequencyRangeProperty.WriteOrUpdate(frequencyList.SelectedIndex);
			if (TypeChoice)
				input.MeasuredValueTypeProperty.WriteOrUpdate(typeList.SelectedIndex);
		}
	}
}
