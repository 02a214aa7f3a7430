/*
 * Draws a boxed legend listing only the charts that are currently visible. It re-sizes and
 * repaints whenever a chart's name, style or visibility changes. Relocate moves it away from a
 * point in its parent.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DrareNo.SETLINE2.Chart
{
	/// <summary>
	/// Lists the name of each visible chart next to a swatch of its pen colour.
	/// </summary>
	public class ChartLegend : Control
	{
		private const int SWATCH = 12, GAP = 4;

		private readonly List<ChartData> charts = new List<ChartData>();

		public ChartLegend() {
			this.BackColor = Color.White;
			this.UpdateLegend();
		}

		public void Add(ChartData chart) {
			// Duplicates are ignored, so the handlers are never attached twice.
			if (charts.Contains(chart))
				return;
			charts.Add(chart);
			chart.ChartNameChanged += chart_Changed;
			chart.ChartStyleChanged += chart_Changed;
			chart.ChartVisibleChanged += chart_Changed;
			UpdateLegend();
		}

		/// <summary>
		/// A chart that was never added is ignored.
		/// </summary>
		public void Remove(ChartData chart) {
			if (!charts.Remove(chart))
				return;
			chart.ChartNameChanged -= chart_Changed;
			chart.ChartStyleChanged -= chart_Changed;
			chart.ChartVisibleChanged -= chart_Changed;
			UpdateLegend();
		}

		/// <summary>
		/// Moves the legend to the corner of its parent that lies opposite to (x, y).
		/// </summary>
		public void Relocate(int x, int y) {
			if (Parent == null)
				return;
			Size area = Parent.ClientSize;
			// For example, in a 400 by 300 parent, a point at (50, 40) lies in the top-left
			// quarter, so the legend goes to the bottom-right corner, inset by the margins.
			int left = (x < area.Width / 2) ? area.Width - Width - Margin.Right : Margin.Left;
			int top = (y < area.Height / 2) ? area.Height - Height - Margin.Bottom : Margin.Top;
			Location = new Point(left, top);
		}

		private void chart_Changed(object sender, EventArgs e) {
			// Chart events may arrive on another thread; in that case the update is posted to the
			// control's thread.
			if (InvokeRequired)
				BeginInvoke(new MethodInvoker(UpdateLegend));
			else
				UpdateLegend();
		}

		private List<ChartData> VisibleCharts {
			get { return charts.FindAll(c => c.Visible); }
		}

		private void UpdateLegend() {
			int width = 0;
			foreach (ChartData chart in VisibleCharts)
				width = Math.Max(width, TextRenderer.MeasureText(chart.Name, Font).Width);
			// Width is three gaps, the swatch and the widest name, so a 60-pixel name gives 84.
			// Height adds a line and a gap per visible chart; with none visible, the size is 24 by
			// 4.
			Size = new Size(3 * GAP + SWATCH + width, GAP + VisibleCharts.Count * (Font.Height + GAP));
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e) {
			Graphics g = e.Graphics;
			int y = GAP;
			foreach (ChartData chart in VisibleCharts) {
				using (Brush b = new SolidBrush(chart.Pen.Color))
					g.FillRectangle(b, GAP, y + (Font.Height - SWATCH) / 2, SWATCH, SWATCH);
				TextRenderer.DrawText(g, chart.Name, Font, new Point(2 * GAP + SWATCH, y), ForeColor);
				y += Font.Height + GAP;
			}
			g.DrawRectangle(Pens.Gray, 0, 0, Width - 1, Height - 1);
			base.OnPaint(e);
		}
	}
}
