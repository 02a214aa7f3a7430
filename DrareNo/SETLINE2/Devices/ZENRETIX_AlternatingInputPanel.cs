/*
 * Edits an alternating input's caliber, frequency range and external transformer flag. The IPWFCI
 * set pairs the three properties with their controls. Input_RESTORE fills the two lists from the
 * input's available choices with the current value selected. Input_APPLY writes the selected
 * indices and the check box back.
 */
using System.Windows.Forms;

namespace DrareNo.SETLINE2.Devices
{
	/// <summary>
	/// Chooses the caliber of an alternating input, its frequency range and whether an external
	/// transformer is used.
	/// </summary>
	public class ZENRETIX_AlternatingInputPanel : ZENRETIX_PropertiesPanel
	{
		public const string TITLE = "ZENRETIX_AlternatingInputPanel";

		private readonly ZENRETIX_AlternatingInput input;
		private readonly ComboBox caliberList;
		private readonly ComboBox frequencyList;
		private readonly CheckBox transformerCheckBox;

		public ZENRETIX_AlternatingInputPanel(ZENRETIX_AlternatingInput ai)
		{
			input = ai;
			caliberList = AddRow(ai.InputCaliberProperty, NewList());
			frequencyList = AddRow(ai.FrequencyRangeProperty, NewList());
			transformerCheckBox = AddRow(ai.HasExternalTransformerProperty, new CheckBox());

			IPWFCI set = new IPWFCI(Input_RESTORE, Input_APPLY, Input_CHANGED);
			set.Add(ai.InputCaliberProperty);
			set.Add(ai.FrequencyRangeProperty);
			set.Add(ai.HasExternalTransformerProperty);
			set.Add(caliberList);
			set.Add(frequencyList);
			set.Add(transformerCheckBox);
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

		private void Input_RESTORE(object source)
		{
			ShowCalibers(caliberList, input.AvailableInputCalibers, input.InputCaliberProperty.Value);
			ShowCalibers(frequencyList, input.AvailableFrequencyRanges, input.FrequencyRangeProperty.Value);
			transformerCheckBox.Checked = input.HasTransformer;
			// The transformer row is hidden when the input does not support the flag, and
			// Input_APPLY then leaves the flag untouched.
			ShowRow(transformerCheckBox, input.HasExternalTransformerProperty.IsSupported);
		}

		private void Input_CHANGED(object source)
		{
		}

		private void Input_APPLY(object source)
		{
			// The selected index itself is written, so it stands for a position in the list that
			// ShowCalibers filled.
			input.InputCaliberProperty.WriteOrUpdate(caliberList.SelectedIndex);
			// SelectedIndex is -1 when nothing is selected, for instance in an empty range list;
			// the range is then left as it was.
			if (frequencyList.SelectedIndex >= 0)
				input.FrequencyRangeProperty.WriteOrUpdate(frequencyList.SelectedIndex);
			if (input.HasExternalTransformerProperty.IsSupported)
				input.HasTransformer = transformerCheckBox.Checked;
		}
	}
}
