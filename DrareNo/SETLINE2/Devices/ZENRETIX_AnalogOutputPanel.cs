/*
 * Edits an analog output's caliber and, for a special caliber, its lower and higher span.
 * Caliber_RESTORE selects the current caliber and shows the stored span. Picking another caliber
 * in the list makes Caliber_CHANGED reset the span to that caliber's suggested range.
 * Caliber_APPLY writes the caliber index and, only for a special caliber, the two span values.
 */
using System.Windows.Forms;

namespace DrareNo.SETLINE2.Devices
{
	/// <summary>
	/// Chooses the caliber of an analog output; a special caliber also takes its lower and higher
	/// values, within the caliber's suggested range.
	/// </summary>
	public class ZENRETIX_AnalogOutputPanel : ZENRETIX_PropertiesPanel
	{
		public const string TITLE = "ZENRETIX_AnalogOutputPanel";

		private readonly ZENRETIX_AnalogOutput output;
		private readonly ComboBox caliberList;
		private readonly NumericUpDown lowerCaliberUpDown;
		private readonly NumericUpDown higherCaliberUpDown;

		public ZENRETIX_AnalogOutputPanel(ZENRETIX_AnalogOutput ao)
		{
			output = ao;
			caliberList = AddRow(ao.OutputCaliberProperty, NewList());
			lowerCaliberUpDown = AddRow(ao.OutputLowerCaliberProperty, new NumericUpDown());
			higherCaliberUpDown = AddRow(ao.OutputHigherCaliberProperty, new NumericUpDown());

			IPWFCI set = new IPWFCI(Caliber_RESTORE, Caliber_APPLY, Caliber_CHANGED);
			set.Add(ao.OutputCaliberProperty);
			set.Add(ao.OutputLowerCaliberProperty);
			set.Add(ao.OutputHigherCaliberProperty);
			set.Add(caliberList);
			set.Add(lowerCaliberUpDown);
			set.Add(higherCaliberUpDown);
			Add(set);
		}

		public override string InternalTitle
		{
			get { return TITLE; }
		}

		public override string DisplayTitle
		{
			get { return output.DisplayName; }
		}

		private ZENRETIX_Caliber SelectedCaliber
		{
			// The list index is used directly as an index into AvailableCalibers, so the list must
			// hold the calibers in that order and must have a selection.
			get { return output.AvailableCalibers[caliberList.SelectedIndex]; }
		}

		private void Caliber_RESTORE(object source)
		{
			// The list is filled and its selection set first, because ShowSpan reads
			// SelectedCaliber.
			ShowCalibers(caliberList, output.AvailableCalibers, output.OutputCaliberProperty.Value);
			caliberList.Enabled = !output.OutputCaliberProperty.IsReadOnly;
			ShowSpan(output.LowerCaliber, output.HigherCaliber);
		}

		/// <summary>
		/// A newly chosen caliber starts from its suggested span.
		/// </summary>
		private void Caliber_CHANGED(object source)
		{
			// Only a change coming from the caliber list resets the span; a change from any other
			// source keeps the values already entered.
			if (source == caliberList)
				ShowSpan(SelectedCaliber.SuggestedMinimum, SelectedCaliber.SuggestedMaximum);
		}

		private void ShowSpan(decimal lower, decimal higher)
		{
			ZENRETIX_Caliber c = SelectedCaliber;
			foreach (NumericUpDown nud in new NumericUpDown[] { lowerCaliberUpDown, higherCaliberUpDown })
			{
				nud.DecimalPlaces = output.DefaultDecimalPlaces;
				// The limits are set before Value, since NumericUpDown throws on a Value outside
				// them.
				nud.Minimum = c.SuggestedMinimum;
				nud.Maximum = c.SuggestedMaximum;
				ShowRow(nud, c.IsSpecial);
			}
			// Values are clamped into the suggested range. With a range of 4 to 20, a stored lower
			// of 0 shows as Max(4, Min(20, 0)) = 4, and a higher of 25 shows as 20.
			lowerCaliberUpDown.Value = System.Math.Max(c.SuggestedMinimum, System.Math.Min(c.SuggestedMaximum, lower));
			higherCaliberUpDown.Value = System.Math.Max(c.SuggestedMinimum, System.Math.Min(c.SuggestedMaximum, higher));
		}

		private void Caliber_APPLY(object source)
		{
			output.OutputCaliberProperty.WriteOrUpdate(caliberList.SelectedIndex);
			if (SelectedCaliber.IsSpecial)
			{
				output.LowerCaliber = lowerCaliberUpDown.Value;
				output.HigherCaliber = higherCaliberUpDown.Value;
			}
		}
	}
}
