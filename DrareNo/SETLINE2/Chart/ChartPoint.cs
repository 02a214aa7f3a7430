using System;

namespace DrareNo.SETLINE2.Chart
{
	/// <summary>
	/// Class to hold a point for a Chart view
	/// </summary>
	public class ChartPoint
	{
		// this are the main contents
		private readonly bool xBlank;
		private readonly bool yBlank;
		private decimal x = 0, y = 0;

		/// <summary>
		/// default constructor for the chart point
		/// </summary>
		public ChartPoint()
		{
			this.xBlank = this.yBlank = false;
		}
		/// <summary>
		/// Default constructor for the chartpoint class
		/// </summary>
		/// <param name="x">the x-value of the point</param>
		/// <param name="y">the y-value of the point</param>
		public ChartPoint(decimal x, decimal y)
		{
			this.x = x;
			this.y = y;
			this.xBlank = this.yBlank = false;
		}
		public ChartPoint(decimal x, decimal y, bool yBlank)
		{
			this.x = x;
			this.y = y;
			this.xBlank = false;
			this.yBlank = yBlank;
		}
		/// <summary>
		/// Constructs a chartpoint from another
		/// </summary>
		/// <param name="src">Source chartpoint</param>
		public ChartPoint(ChartPoint src)
		{
			this.x = src.x;
			this.y = src.y;
			this.xBlank = src.xBlank;
			this.yBlank = src.yBlank;
		}
		/// <summary>
		/// Property to hold the X location
		/// </summary>
		public decimal X {
			get { return this.x; }
			set { this.x = value; }
		}
		/// <summary>
		/// Property to hold the Y location
		/// </summary>
		public decimal Y {
			get { return this.y; }
			set { this.y = value; }
		}
		/// <summary>
		/// Porperty to check if the X-value is blank
		/// </summary>
		public bool IsXBlank {
			get { return this.xBlank; }
		}
		/// <summary>
		/// Property to check if the Y-value is blank
		/// </summary>
		public bool IsYBlank {
			get { return this.yBlank; }
		}
		/// <summary>
		/// Proprty to check if the entire chart point is blank (X or Y or  both)
		/// </summary>
		public bool IsBlank {
			get { return this.IsXBlank ||
					 this.IsYBlank; }
		}
		/// <summary>
		/// Default comparison method for the ChartPoint class
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			if (obj is ChartPoint)
			{
				ChartPoint c = (ChartPoint)obj;
				// Equality compares only X and Y; the blank flags are ignored, so a blank point
				// equals a non-blank one at the same coordinates.
				return c.x == this.x &&
					   c.y == this.y;
			}
			else return base.Equals(obj);
		}

		/// <summary>
		/// Hash stays reference-based, so two points that are Equal can hash differently; do not
		/// use ChartPoint as a dictionary key or in a hash set.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Method to return a ChartPoint where the line formed by the two points p1 and p2
		/// intersects the horizontal line with the given y-value
		/// </summary>
		/// <param name="p1"></param>
		/// <param name="p2"></param>
		/// <param name="y"></param>
		public static ChartPoint HIntersect(ChartPoint p1, ChartPoint p2, decimal y)
		{
			// Equal X on both points means a vertical segment; it meets any horizontal line at
			// p1.X, which also avoids dividing by zero below.
			if (p2.X == p1.X)
			{//vertical line
				return new ChartPoint(p1.X, y);
			}
			decimal m = (p2.Y - p1.Y) / (p2.X - p1.X);
            decimal b = p1.Y - m * p1.X;
			decimal H = p2.Y - m * p2.X;

			// Solves y = m*x + b for x. A horizontal segment (m = 0) throws DivideByZeroException
			// here. Example: (0,0)-(2,4) gives m = 2, b = 0, and y = 3 yields x = 1.5.
			decimal x = (y - b) / m;

			ChartPoint c = new ChartPoint(x, y);
			return c;
		}

		/// <summary>
		/// Method to return a ChartPoint where the line formed by the two points p1 and p2
		/// intersects the vertial line with the given x-value
		/// </summary>
		/// <param name="p1"></param>
		/// <param name="p2"></param>
		/// <param name="x"></param>
		public static ChartPoint VIntersect(ChartPoint p1, ChartPoint p2, decimal x)
		{
			// A vertical segment has no single crossing with another vertical line, so callers
			// receive null and must check for it.
			if (p2.X == p1.X)
			{//vertical line
				return null;
			}
			decimal m = (p2.Y - p1.Y) / (p2.X - p1.X);
            decimal b = p1.Y - m * p1.X;
			decimal h = p2.Y - m * p2.X;
			// Example: (0,0)-(2,4) gives m = 2, b = 0, and x = 1 yields y = 2.
			decimal y = m * x + b;
			ChartPoint c = new ChartPoint(x, y);
			return c;
		}
	}
}
