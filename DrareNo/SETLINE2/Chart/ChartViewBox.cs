using System.Drawing;

namespace DrareNo.SETLINE2.Chart
{
	/// <summary>
	/// Sizes of the boxes ChartView draws its axis texts in.
	/// </summary>
	public static class ChartViewBox
	{
		/// <summary>
		/// The largest box an axis mark label may fill.
		/// </summary>
		public static readonly Size LABEL_SIZE = new Size(60, 20);
	}
}
