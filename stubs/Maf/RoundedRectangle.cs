// Stand-in for RoundedRectangle/RoundedCorner of the outside helper library Maf.Drawing.Drawing2D,
// which no registry serves. Only what TextControl calls: a rectangle whose chosen corners are
// rounded with a given radius, turned into a closed GraphicsPath.
using System;
using System.Drawing.Drawing2D;

namespace Maf.Drawing.Drawing2D
{
	[Flags]
	public enum RoundedCorner
	{
		None = 0,
		TopLeft = 1,
		TopRight = 2,
		BottomLeft = 4,
		BottomRight = 8,
		All = TopLeft | TopRight | BottomLeft | BottomRight
	}

	public class RoundedRectangle
	{
		private readonly int x, y, width, height, radius;
		private readonly RoundedCorner corners;

		public RoundedRectangle(int x, int y, int width, int height, RoundedCorner corners, int radius)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
			this.corners = corners;
			// A radius larger than half a side would make the arcs overlap.
			this.radius = Math.Max(0, Math.Min(radius, Math.Min(width, height) / 2));
		}

		public GraphicsPath ToGraphicsPath()
		{
			GraphicsPath path = new GraphicsPath();
			int d = 2 * radius;
			int r = x + width, b = y + height;
			// Clockwise from the top-left corner; a square corner is a zero-length line.
			if (d > 0 && (corners & RoundedCorner.TopLeft) != 0) path.AddArc(x, y, d, d, 180, 90);
			else path.AddLine(x, y, x, y);
			if (d > 0 && (corners & RoundedCorner.TopRight) != 0) path.AddArc(r - d, y, d, d, 270, 90);
			else path.AddLine(r, y, r, y);
			if (d > 0 && (corners & RoundedCorner.BottomRight) != 0) path.AddArc(r - d, b - d, d, d, 0, 90);
			else path.AddLine(r, b, r, b);
			if (d > 0 && (corners & RoundedCorner.BottomLeft) != 0) path.AddArc(x, b - d, d, d, 90, 90);
			else path.AddLine(x, b, x, b);
			path.CloseFigure();
			return path;
		}
	}
}
