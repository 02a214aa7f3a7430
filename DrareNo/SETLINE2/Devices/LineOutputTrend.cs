/*
 * Output trend that draws one straight line from (LowerInput, LowerCaliber) to (HigherInput,
 * HigherCaliber) of its Source, ignoring src, and can crop that line to the output limits.
 */
using System;
using System.Collections.Generic;

using DrareNo.SETLINE2.Chart;

namespace DrareNo.SETLINE2.Devices
{
	public class LineOutputTrend: ZENRETIX_OutputTrend
	{
		private readonly ChartPoint lowerPoint;
		private readonly ChartPoint higherPoint;
		private readonly List<ChartPoint> pointsList;
		
		public LineOutputTrend(): base() {
			lowerPoint = new ChartPoint();
			higherPoint = new ChartPoint();
			pointsList = new List<ChartPoint>();
			pointsList.Add(lowerPoint);
			pointsList.Add(higherPoint);
		}
		public override List<ChartPoint> Transform(List<ChartPoint> src) {
			// The same list and both point objects are reused on every call, so a list returned
			// earlier changes on the next call.
			List<ChartPoint> dst = pointsList;
			
			lowerPoint.X = Source.LowerInput;
			lowerPoint.Y = Source.LowerCaliber;
			higherPoint.X = Source.HigherInput;
			higherPoint.Y = Source.HigherCaliber;
			ChartTransform.SortXAscending(dst);
			
			if(Source.OutputLimitationEnabled) {
				// The limits may be given in either order: 20 and 4 crop to 4..20.
				dst = ChartTransform.Crop(dst, Math.Min(Source.LowerLimit, Source.HigherLimit), Math.Max(Source.LowerLimit, Source.HigherLimit));
			}
			
			return dst;
		}
	}
}
