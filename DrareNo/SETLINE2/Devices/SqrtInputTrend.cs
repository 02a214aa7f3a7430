using System;
using System.Collections.Generic;
using DrareNo.SETLINE2.Chart;

namespace DrareNo.SETLINE2.Devices
{
	/* Square root trends */
	public class SqrtInputTrend : ZENRETIX_InputTrend 
	{
		private const int NB_OF_POINTS = 100;
		private ZENRETIX_Input analogInput;
		private List<ChartPoint> pointsList;

		public SqrtInputTrend(ZENRETIX_Input ai) : base()
		{
			analogInput = ai;
			pointsList = new List<ChartPoint>();

			// Create pointslist
			for (int i = 0 ; i < NB_OF_POINTS ; i++) 
			{
				pointsList.Add(new ChartPoint());
			}
		}

		/// <summary>
		/// The point list is reused and rewritten on every call, so earlier results change with
		/// later calls.
		/// </summary>
		public override List<ChartPoint> Transform(List<ChartPoint> src) 
		{
			List<ChartPoint> list = pointsList; // Do not use 'src'

			// Calculate trend curve basic points
			Decimal dlc = base.Source.LowerCaliber;
			Decimal dll = base.Source.LowerLimit; 
			Decimal dhc = base.Source.HigherCaliber;
			Decimal dhl = base.Source.HigherLimit;

			if( dlc<=dhc ){
				// Y grows with the square root of the distance from LowerCaliber, scaled so it
				// reaches HigherLimit at HigherCaliber; equal calibers give a zero slope.
				Decimal slope = (dhc == dlc) ? 0 : (dhl - dll) / ((Decimal) Math.Sqrt( (double)(dhc - dlc) ));
				// Calculus of each dot coordinates
				for (int i = 0 ; i < NB_OF_POINTS ; i++) 
				{
					// Dividing by 99 spreads the 100 points so the first is at 0 and the last at
					// 1, e.g. calibers 0 and 10 give X = 0, 0.101, ... 10.
					Decimal dSample = ((Decimal) i) / 99;
					Decimal dX = dlc+dSample*(dhc - dlc);
					pointsList[i].X = dX;
					Decimal dY = dll + slope * ((Decimal) Math.Sqrt( (double) (pointsList[i].X - dlc) ));
					pointsList[i].Y = dY;
				}
			}else{
				Decimal slope = (dhl - dll) / ((Decimal) Math.Sqrt( (double)(dlc - dhc) ));
				// Calculus of each dot coordinates
				for (int i = 0 ; i < NB_OF_POINTS ; i++) 
				{
					Decimal dSample = ((Decimal) i) / 99;
					Decimal dX = dhc+dSample*(dlc - dhc);
					pointsList[i].X = dX;
					Decimal dY = dll + slope * ((Decimal) Math.Sqrt( (double) (dlc - pointsList[i].X) ));
					pointsList[i].Y = dY;
				}
			}
			
			ChartTransform.SortXAscending(list);
			list = ChartTransform.Offset(list, 0, base.Source.Offset);

			if (base.Source.CutOffEnabled) 
			{
				// Only the low end is cropped here; no orientation choice applies, unlike the
				// linear trend.
				list = ChartTransform.CropLow(list, base.Source.CutOff, base.Source.LowerLimit);
			}

			// Compute intervals	
			Decimal absMin = Math.Min(base.Source.LowerLimit, base.Source.HigherLimit);
			Decimal absMax = Math.Max(base.Source.LowerLimit, base.Source.HigherLimit);
			Decimal minVal = Math.Min(absMin, absMin + base.Source.Offset);
			Decimal maxVal = Math.Max(absMax, absMax + base.Source.Offset);
			base.Source.SetYMin(Math.Max(minVal, analogInput.LowestLimit));
			base.Source.SetYMax(Math.Min(maxVal, analogInput.HighestLimit));

			return list;
		}
	}
}
