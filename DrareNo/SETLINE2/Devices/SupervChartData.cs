using System;
using DrareNo.SETLINE2.Chart;

namespace DrareNo.SETLINE2.Devices
{
	/// <summary>
	/// A supervision curve whose Y extent also embraces YMin..YMax (thresholds, limits, the
	/// input's range) besides its points. YMin above YMax means "no extent": only the points count.
	/// </summary>
	public class SupervChartData : ChartData
	{
		private decimal yMin = decimal.MaxValue;
		private decimal yMax = decimal.MinValue;

		public SupervChartData()
			: base()
		{
		}

		public decimal YMin
		{
			get { return yMin; }
			set { yMin = value; }
		}

		public decimal YMax
		{
			get { return yMax; }
			set { yMax = value; }
		}

		public override decimal TransformedYMin
		{
			get
			{
				if (yMin > yMax)
					return base.TransformedYMin;
				return (PointsCount == 0) ? yMin : Math.Min(yMin, base.TransformedYMin);
			}
		}

		public override decimal TransformedYMax
		{
			get
			{
				if (yMin > yMax)
					return base.TransformedYMax;
				return (PointsCount == 0) ? yMax : Math.Max(yMax, base.TransformedYMax);
			}
		}
	}
}
