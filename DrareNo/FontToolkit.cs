using System;
using System.Drawing;

namespace DrareNo
{
	/// <summary>
	/// Picks the font size that makes a text fill a box.
	/// </summary>
	public static class FontToolkit
	{
		/// <summary>
		/// Returns a new font in the family and style of baseFont whose size is the largest one
		/// between minSize and maxSize at which the text fits the box (minSize when none does).
		/// The caller owns the returned font and disposes it.
		/// </summary>
		public static Font AppropriateFont(Graphics g, int minSize, int maxSize, Size box, string text, Font baseFont, out SizeF textSize) {
			int low = minSize, high = maxSize;
			while (low < high) {
				int mid = (low + high + 1) / 2;
				using (Font f = new Font(baseFont.FontFamily, mid, baseFont.Style, baseFont.Unit)) {
					SizeF s = g.MeasureString(text, f);
					if (s.Width <= box.Width && s.Height <= box.Height)
						low = mid;
					else
						high = mid - 1;
				}
			}
			Font result = new Font(baseFont.FontFamily, low, baseFont.Style, baseFont.Unit);
			textSize = g.MeasureString(text, result);
			return result;
		}
	}
}
