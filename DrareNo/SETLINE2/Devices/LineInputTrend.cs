/*
 * Builds a straight trend line from the source's two caliber/limit pairs, then shifts it by the
 * source's offset, optionally crops it at the cut-off, and sets the source's Y range. The two
 * ChartPoint objects are created once and overwritten on every Transform call, so the curve always
 * reflects the source's current settings.
 */
using System;
using System.Collections.Generic;
using DrareNo.SETLINE2.Chart;

namespace DrareNo.SETLINE2.Devices
{
	/* Linear trend */
	public class LineInputTrend : ZENRETIX_InputTrend 
	{
		private ZENRETIX_Input analogInput;
		private ChartPoint lowerPoint;
		private ChartPoint higherPoint;
		private List<ChartPoint> pointsList;
		
		public LineInputTrend(ZENRETIX_Input ai) : base()
		{
			analogInput = ai;
			lowerPoint = new ChartPoint();
			higherPoint = new ChartPoint();
			pointsList = new List<ChartPoint>();
			// The list holds the same two point objects that Transform rewrites, so it always has
			// exactly two entries before any crop.
			pointsList.Add(lowerPoint);
			pointsList.Add(higherPoint);
		}
		
		public override List<ChartPoint> Transform(List<ChartPoint> src) 
		{
			// The trend is computed from the source settings alone; whatever curve is passed in is
			// ignored.
			List<ChartPoint> list = pointsList; // Do not use 'src'

			// Calculate trend curve basic points
			lowerPoint.X  = base.Source.LowerCaliber;
			lowerPoint.Y = base.Source.LowerLimit; 
			higherPoint.X = base.Source.HigherCaliber;
			higherPoint.Y = base.Source.HigherLimit;
			// Sorting matters when the higher caliber is below the lower one, so the crops receive
			// points in ascending X.
			ChartTransform.SortXAscending(list);
			list = ChartTransform.Offset(list, 0, base.Source.Offset);

			if (base.Source.CutOffEnabled) 
			{
				if (base.Source.CutOffOrientation) 
				{
					// CutOffOrientation selects the crop axis: true crops against Y, false against
					// X.
					list = ChartTransform.YCrop(list, 
					                            base.Source.CutOff, 
					                            base.Source.LowerLimit, 
					                            Decimal.MaxValue, 
					                            Decimal.MaxValue);
				}
				else 
				{
					list = ChartTransform.XCrop(list, 
					                            base.Source.CutOff, 
					                            base.Source.LowerLimit, 
					                            Decimal.MaxValue, 
					                            Decimal.MaxValue);
				}
			}

			// Compute intervals	
			Decimal absMin = Math.Min(base.Source.LowerLimit, base.Source.HigherLimit);
			Decimal absMax = Math.Max(base.Source.LowerLimit, base.Source.HigherLimit);
			Decimal minVal = Math.Min(absMin, absMin + base.Source.Offset);
			Decimal maxVal = Math.Max(absMax, absMax + base.Source.Offset);
			// Example: limits 4 and 20 with offset -2 give a range of 2 to 20, then narrowed to
			// the input's lowest and highest limits.
			base.Source.SetYMin(Math.Max(minVal, analogInput.LowestLimit));
			base.Source.SetYMax(Math.Min(maxVal, analogInput.HighestLimit));

			return list;
		}
	}
}
