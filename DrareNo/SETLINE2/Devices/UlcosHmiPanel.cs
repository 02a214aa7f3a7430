/*
 * Shows a device HMI's display settings as one row per property and keeps them in step with the
 * HMI through three handlers given to an IPWFCI set. Hmi_RESTORE copies the HMI's values into the
 * controls and sets each row from its property: an unsupported row is hidden and a read-only row
 * is disabled. Hmi_APPLY copies the controls back only for the settings that Editable allows, so a
 * hidden or disabled row is never written.
 */
using System.Threading;
using System.Windows.Forms;
using TRANSLATIONS;

namespace DrareNo.SETLINE2.Devices
{
	/// <summary>
	/// The display settings of a ULCOS: contrast, leaving the menus on its own, tag and keeping
	/// the display. Only the settings its HMI supports are shown.
	/// </summary>
	public class UlcosHmiPanel : ZENRETIX_PropertiesPanel
	{
		public const string TITLE = "UlcosHmiPanel";

		private readonly ZENRETIX_Hmi hmi;
		private readonly NumericUpDown contrastUpDown;
		private readonly CheckBox autoQuitCheckBox;
		private readonly TextBox tagTextBox;
		private readonly CheckBox maintainCheckBox;

		public UlcosHmiPanel(ZENRETIX_Hmi h)
		{
			hmi = h;
			contrastUpDown = AddRow(h.DisplayContrastProperty, new NumericUpDown());
			autoQuitCheckBox = AddRow(h.AutoQuitMenusProperty, new CheckBox());
			tagTextBox = AddRow(h.TagProperty, new TextBox());
			// Typing stops at the property's MaxLength, so an entered tag fits what the property
			// accepts.
			tagTextBox.MaxLength = h.TagProperty.MaxLength;
			maintainCheckBox = AddRow(h.MaintainDisplayProperty, new CheckBox());

			IPWFCI set = new IPWFCI(Hmi_RESTORE, Hmi_APPLY, Hmi_CHANGED);
			set.Add(h.DisplayContrastProperty);
			set.Add(h.AutoQuitMenusProperty);
			set.Add(h.TagProperty);
			set.Add(h.MaintainDisplayProperty);
			set.Add(contrastUpDown);
			set.Add(autoQuitCheckBox);
			set.Add(tagTextBox);
			set.Add(maintainCheckBox);
			Add(set);
		}

		public override string InternalTitle
		{
			get { return TITLE; }
		}

		public override string DisplayTitle
		{
			get { return new Trad(Thread.CurrentThread.CurrentUICulture).displays(Trad.display.DISPLAY_SETTINGS); }
		}

		/// <summary>
		/// Unsupported rows are hidden and read-only rows stay visible but greyed out. Editable
		/// applies the same two tests when writing, so what the user cannot touch is not sent.
		/// </summary>
		private void ShowRow(Control c, InteractiveProperty ip)
		{
			ShowRow(c, ip.IsSupported);
			c.Enabled = !ip.IsReadOnly;
		}

		private static bool Editable(InteractiveProperty ip)
		{
			return ip.IsSupported && !ip.IsReadOnly;
		}

		private void Hmi_RESTORE(object source)
		{
			// Minimum and Maximum are set before Value because NumericUpDown throws when Value
			// falls outside its current range.
			contrastUpDown.Minimum = hmi.DisplayContrastProperty.Minimum;
			contrastUpDown.Maximum = hmi.DisplayContrastProperty.Maximum;
			contrastUpDown.Value = hmi.DisplayContrast;
			autoQuitCheckBox.Checked = hmi.AutoQuitMenus;
			tagTextBox.Text = hmi.Tag;
			maintainCheckBox.Checked = hmi.MaintainDisplay;
			ShowRow(contrastUpDown, hmi.DisplayContrastProperty);
			ShowRow(autoQuitCheckBox, hmi.AutoQuitMenusProperty);
			ShowRow(tagTextBox, hmi.TagProperty);
			ShowRow(maintainCheckBox, hmi.MaintainDisplayProperty);
		}

		private void Hmi_CHANGED(object source)
		{
		}

		/// <summary>
		/// Writes (online) or updates (offline) each setting the HMI supports and lets change.
		/// </summary>
		private void Hmi_APPLY(object source)
		{
			if (Editable(hmi.DisplayContrastProperty))
				hmi.DisplayContrast = (int)contrastUpDown.Value;
			if (Editable(hmi.AutoQuitMenusProperty))
				hmi.AutoQuitMenus = autoQuitCheckBox.Checked;
			if (Editable(hmi.TagProperty))
				hmi.Tag = tagTextBox.Text;
			if (Editable(hmi.MaintainDisplayProperty))
				hmi.MaintainDisplay = maintainCheckBox.Checked;
		}
	}
}
