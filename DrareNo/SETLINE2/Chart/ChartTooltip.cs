using System;
using System.Drawing;
using System.Windows.Forms;

namespace DrareNo.SETLINE2.Chart
{
	/// <summary>
	/// A small bordered box showing the chart name and the X and Y lines of the point under the
	/// mouse. Its Text holds the three lines and it resizes itself to fit them.
	/// </summary>
	public class ChartTooltip : Control
	{
		private const int GAP = 4;

		private string chartName = "", x = "", y = "";

		public ChartTooltip() {
			this.BackColor = SystemColors.Info;
			this.ForeColor = SystemColors.InfoText;
			this.Visible = false;
			this.UpdateText();
		}

		public string ChartName {
			get { return chartName; }
			set { chartName = value; UpdateText(); }
		}

		public string X {
			set { x = value; UpdateText(); }
		}

		public string Y {
			set { y = value; UpdateText(); }
		}

		private void UpdateText() {
			Text = chartName + "\n" + x + "\n" + y;
			Size s = TextRenderer.MeasureText(Text, Font);
			Size = new Size(s.Width + 2 * GAP, s.Height + 2 * GAP);
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e) {
			TextRenderer.DrawText(e.Graphics, Text, Font, new Point(GAP, GAP), ForeColor);
			e.Graphics.DrawRectangle(Pens.Gray, 0, 0, Width - 1, Height - 1);
			base.OnPaint(e);
		}
	}
}
