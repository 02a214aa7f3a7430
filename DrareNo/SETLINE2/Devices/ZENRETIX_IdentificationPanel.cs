/*
 * Shows six identification values of the device in read-only text boxes, one row per property. The
 * IPWFCI set gets only a restore handler, since nothing here is written. Identity_RESTORE fills
 * the boxes and hides the rows of unsupported properties.
 */
using System.Windows.Forms;

namespace DrareNo.SETLINE2.Devices
{
	/// <summary>
	/// Shows what identifies the device: model, serial number, firmware and the number of its
	/// inputs, outputs and relays. The device gives these; none is edited here.
	/// </summary>
	public class ZENRETIX_IdentificationPanel : ZENRETIX_PropertiesPanel
	{
		public const string TITLE = "ZENRETIX_IdentificationPanel";

		private readonly ZENRETIX_Identification identity;
		private readonly InteractiveProperty[] properties;
		private readonly TextBox[] boxes;

		public ZENRETIX_IdentificationPanel(ZENRETIX_Identification id)
		{
			identity = id;
			// Order matters: boxes[i] is built from properties[i], and Identity_RESTORE fills
			// boxes 0 to 5 in that same order.
			properties = new InteractiveProperty[] {
				id.ProductModelProperty, id.SerialNumberProperty, id.FirmwareVersionProperty,
				id.AnalogInputsCountProperty, id.AnalogOutputsCountProperty, id.AlarmsCountProperty };
			boxes = new TextBox[properties.Length];
			IPWFCI set = new IPWFCI(Identity_RESTORE);
			for (int i = 0; i < properties.Length; i++)
			{
				boxes[i] = AddRow(properties[i], new TextBox());
				boxes[i].ReadOnly = true;
				set.Add(properties[i]);
				set.Add(boxes[i]);
			}
			Add(set);
		}

		public override string InternalTitle
		{
			get { return TITLE; }
		}

		public override string DisplayTitle
		{
			get { return identity.DisplayName; }
		}

		private void Identity_RESTORE(object source)
		{
			boxes[0].Text = identity.ProductModel;
			boxes[1].Text = identity.SerialNumber;
			boxes[2].Text = identity.FirmwareVersion;
			// The three counts are converted with ToString, while the first three values are text
			// already.
			boxes[3].Text = identity.AnalogInputsCount.ToString();
			boxes[4].Text = identity.AnalogOutputsCount.ToString();
			boxes[5].Text = identity.AlarmsCount.ToString();
			for (int i = 0; i < properties.Length; i++)
				ShowRow(boxes[i], properties[i].IsSupported);
		}
	}
}
