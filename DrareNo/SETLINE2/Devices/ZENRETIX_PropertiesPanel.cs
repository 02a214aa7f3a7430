using System.Collections.Generic;
using System.Windows.Forms;

namespace DrareNo.SETLINE2.Devices
{
	/// <summary>
	/// Lays the device panels out as a two-column table: each row holds a property's display name
	/// (its description as tool tip) and the control that edits or shows it.
	/// </summary>
	public abstract class ZENRETIX_PropertiesPanel : ConfigurationPanel
	{
		private readonly TableLayoutPanel table;
		private readonly ToolTip toolTip;
		private readonly Dictionary<Control, Label> labels = new Dictionary<Control, Label>();

		protected ZENRETIX_PropertiesPanel()
		{
			table = new TableLayoutPanel();
			table.ColumnCount = 2;
			table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			table.AutoSize = true;
			table.Dock = DockStyle.Top;
			table.Padding = new Padding(12);
			toolTip = new ToolTip();
			this.AutoScroll = true;
			this.Controls.Add(table);
			this.Size = new System.Drawing.Size(460, 300);
		}

		/// <summary>
		/// Adds a row and returns its control.
		/// </summary>
		protected T AddRow<T>(InteractiveProperty ip, T control) where T : Control
		{
			Label label = new Label();
			label.AutoSize = true;
			label.Anchor = AnchorStyles.Left;
			control.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			labels[control] = label;
			LabelRow(control, ip);
			table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			table.Controls.Add(label);
			table.Controls.Add(control);
			return control;
		}

		/// <summary>
		/// Names a row after the property its control edits now.
		/// </summary>
		protected void LabelRow(Control control, InteractiveProperty ip)
		{
			labels[control].Text = ip.DisplayName;
			toolTip.SetToolTip(labels[control], ip.Description);
		}

		/// <summary>
		/// Shows or hides a row: its label and its control.
		/// </summary>
		protected void ShowRow(Control control, bool visible)
		{
			control.Visible = visible;
			labels[control].Visible = visible;
		}

		/// <summary>
		/// Lists the calibers by name and selects the one at index; the row is hidden when there
		/// is no caliber to choose from.
		/// </summary>
		protected void ShowCalibers(ComboBox list, ZENRETIX_Caliber[] calibers, decimal index)
		{
			list.Items.Clear();
			bool shown = calibers != null && calibers.Length > 0;
			if (shown)
			{
				foreach (ZENRETIX_Caliber c in calibers)
					list.Items.Add(c.Name);
				list.SelectedIndex = (index < calibers.Length) ? (int)index : 0;
			}
			ShowRow(list, shown);
		}

		protected static ComboBox NewList()
		{
			ComboBox cb = new ComboBox();
			cb.DropDownStyle = ComboBoxStyle.DropDownList;
			return cb;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				toolTip.Dispose();
			base.Dispose(disposing);
		}
	}
}
