using System.Windows.Forms;
using DrareNo.SETLINE2.Chart;

namespace DrareNo.SETLINE2.Devices
{
	/// <summary>
	/// Frames one supervision chart view in the supervision screen. The view belongs to its
	/// prototype, which disposes it, so the panel only removes it from its controls.
	/// </summary>
	public class SupervChartPanel : UserControl
	{
		private readonly ChartView chartView;

		public SupervChartPanel(ChartView cv)
		{
			this.chartView = cv;
			this.SuspendLayout();
			this.Name = "SupervChartPanel";
			this.Size = new System.Drawing.Size(400, 220);
			this.Padding = new Padding(2);
			cv.Dock = DockStyle.Fill;
			this.Controls.Add(cv);
			this.ResumeLayout(false);
		}

		public ChartView ChartView
		{
			get { return chartView; }
		}

		protected override void Dispose(bool disposing)
		{
			this.Controls.Remove(chartView);
			base.Dispose(disposing);
		}
	}
}
