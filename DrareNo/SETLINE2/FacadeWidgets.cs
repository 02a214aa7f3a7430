using System;
using System.Drawing;
using System.Windows.Forms;

namespace DrareNo.SETLINE2
{
	/// <summary>
	/// Shows a decimal property in a tag; a click asks for a new value and writes it to the device.
	/// </summary>
	public class NumericControl : TextControl
	{
		public NumericControl() : base() { }

		public NumericControl(InteractiveDecimal d) : base(d) { }

		private InteractiveDecimal Decimal
		{
			get { return interactiveProperty as InteractiveDecimal; }
		}

		public override string Text
		{
			get { return Decimal != null ? Decimal.Value.ToString() : base.Text; }
			set { base.Text = value; }
		}

		protected override void ChangeFacadeValue(object sender, EventArgs e)
		{
			using (TextInputDialog dlg = DialogProvider.CreateTextInputDialog(Title, Decimal.DisplayName))
			{
				dlg.Input = Text;
				dlg.ShowDialog();
				if (!dlg.IsOK) return;
				try
				{
					Decimal.Write(decimal.Parse(dlg.Input));
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message, Decimal.DisplayName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}
	}

	/// <summary>
	/// Shows a boolean property as a LED or a switch; a click writes the opposite value.
	/// </summary>
	public class BooleanControl : FacadeControl
	{
		public BooleanControl() : base(2 * MINIMUM_SIZE, MINIMUM_SIZE) { }

		public BooleanControl(InteractiveBoolean b) : base(b, 2 * MINIMUM_SIZE, MINIMUM_SIZE) { }

		private InteractiveBoolean Boolean
		{
			get { return interactiveProperty as InteractiveBoolean; }
		}

		public override int StylesCount { get { return 2; } }

		public override string GetStyleName(int index)
		{
			return index == 1 ? "Switch" : "LED";
		}

		protected override void Draw(Graphics g, int width, int height)
		{
			bool on = Boolean != null && Boolean.Value;
			int w = width - 1, h = height - 1;
			if (Style == 1)
			{
				// A track with the knob on the right when on.
				g.FillRectangle(on ? Brushes.LightGreen : Brushes.LightGray, 0, 0, w, h);
				g.DrawRectangle(Pens.Black, 0, 0, w, h);
				g.FillRectangle(Brushes.DimGray, on ? w / 2 : 0, 0, w / 2, h);
			}
			else
			{
				int d = Math.Min(w, h);
				g.FillEllipse(on ? Brushes.Lime : Brushes.DarkGreen, (w - d) / 2, 0, d, d);
				g.DrawEllipse(Pens.Black, (w - d) / 2, 0, d, d);
			}
		}

		protected override void PropertyValueUpdated(object sender, EventArgs args)
		{
			base.PropertyValueUpdated(sender, args);
			Invalidate();
		}

		protected override void ChangeFacadeValue(object sender, EventArgs e)
		{
			try
			{
				Boolean.Write(!Boolean.Value);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, Boolean.DisplayName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}

	/// <summary>
	/// Shows the device picture chosen by a picture list; a click chooses the next one.
	/// </summary>
	public class PictureControl : FacadeControl
	{
		public PictureControl() : base(3 * MINIMUM_SIZE, 3 * MINIMUM_SIZE) { }

		public PictureControl(InteractiveList.PictureList p) : base(p, 3 * MINIMUM_SIZE, 3 * MINIMUM_SIZE) { }

		private InteractiveList Pictures
		{
			get { return interactiveProperty as InteractiveList; }
		}

		protected override void Draw(Graphics g, int width, int height)
		{
			Image img = null;
			if (Pictures != null && Pictures.Device != null && Pictures.Value != null)
			{
				img = Pictures.Device.GetPicture(Pictures.Value);
			}
			if (img == null)
			{
				g.DrawRectangle(Pens.Gray, 0, 0, width - 1, height - 1);
				return;
			}
			// Scaled to fit, keeping its proportions, centred.
			float k = Math.Min((float)width / img.Width, (float)height / img.Height);
			float w = img.Width * k, h = img.Height * k;
			g.DrawImage(img, (width - w) / 2, (height - h) / 2, w, h);
		}

		protected override void PropertyValueUpdated(object sender, EventArgs args)
		{
			base.PropertyValueUpdated(sender, args);
			Invalidate();
		}

		protected override void ChangeFacadeValue(object sender, EventArgs e)
		{
			if (Pictures.Items != null && Pictures.Items.Length > 0)
			{
				Pictures.Write((Pictures.Index + 1) % Pictures.Items.Length);
			}
		}
	}

	/// <summary>
	/// Shows a device state: green, orange or red with the worst level's message.
	/// </summary>
	public class StateControl : FacadeControl
	{
		public StateControl() : base(5 * MINIMUM_SIZE, MINIMUM_SIZE) { }

		public StateControl(InteractiveObjectState s) : base(s, 5 * MINIMUM_SIZE, MINIMUM_SIZE) { }

		protected override void Draw(Graphics g, int width, int height)
		{
			InteractiveObjectState state = interactiveProperty as InteractiveObjectState;
			IOStateLevels level = state == null ? IOStateLevels.NORMAL : state.State;
			string text = state == null ? "State" : state.StateString.Trim();
			if (text.Length == 0) text = "OK";
			Brush b = level == IOStateLevels.ERROR ? Brushes.Tomato : level == IOStateLevels.WARNING ? Brushes.Orange : Brushes.LightGreen;
			g.FillRectangle(b, 0, 0, width - 1, height - 1);
			g.DrawRectangle(Pens.Black, 0, 0, width - 1, height - 1);
			SizeF size;
			using (Font f = FontToolkit.AppropriateFont(g, 5, 100, new Size(width, height), text, Font, out size))
			{
				g.DrawString(text, f, Brushes.Black, (width - size.Width) / 2, (height - size.Height) / 2);
			}
		}

		protected override void PropertyValueUpdated(object sender, EventArgs args)
		{
			base.PropertyValueUpdated(sender, args);
			Invalidate();
		}
	}

	/// <summary>
	/// A plain line, to group widgets; drawn upright when the control is taller than wide.
	/// </summary>
	public class LineControl : FacadeControl
	{
		public LineControl() : base(5 * MINIMUM_SIZE, MINIMUM_SIZE) { }

		protected override Orientations OrientationForVerticalPainting { get { return Orientations.FIXED_90; } }

		protected override void Draw(Graphics g, int width, int height)
		{
			using (Pen p = new Pen(Color.Black, 2))
			{
				g.DrawLine(p, 0, height / 2, width, height / 2);
			}
		}
	}

	/// <summary>
	/// A label naming a document, file or web address, which a click opens in the system viewer.
	/// </summary>
	public class LinkControl : StringControl
	{
		public LinkControl() : base((string)null)
		{
			foregroundBrush = new SolidBrush(Color.Blue);
		}

		public override bool IsReadOnly
		{
			get { return false; }
		}

		protected override void ChangeFacadeValue(object sender, EventArgs e)
		{
			try
			{
				SystemToolkit.OpenPdf(Text);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
