using System;
using System.Collections.Generic;

namespace DrareNo.SETLINE2.Chart
{
	/// <summary>
	/// Class to perform transforms on charts
	/// </summary>
	public class ChartTransform
	{
		/// <summary>
		/// Nulls sort before any point, and equal X returns 0; List.Sort is not stable, so the
		/// order of points sharing an X is not kept.
		/// </summary>
		private static int CompareChartPointsByX(ChartPoint p1, ChartPoint p2)
		{
			//null check
			if (p1 == null) {
                if (p2 == null) {
					return 0;
                }
                else {
					return -1;
				}
            }
            else {
				if (p2 == null) {
					return 1;
				}
            }
			//do the real comparison
			if (p2.X == p1.X)
			{
				return 0;
			}
			else if (p2.X > p1.X)
			{
				return -1;
			}
			else
			{
				return 1;
			}
		}
		/// <summary>
		/// Default transform will copy all points unchanged
		/// </summary>
		/// <param name="src">Source points</param>
		public virtual List<ChartPoint> Transform(List<ChartPoint> src)
		{
			return ChartTransform.Copy(src);
		}

		/// <summary>
		/// Method to sort the supplied chart-list by x asccessing
		/// </summary>
		/// <param name="src"></param>
		public static void SortXAscending(List<ChartPoint> src) {
			// Sorts in place and changes the caller's list.
			src.Sort(CompareChartPointsByX);
		}
		/// <summary>
		/// Transform to copy the chart between two chart lists
		/// </summary>
		/// <param name="src">Source points</param>
		public static List<ChartPoint> Copy(List<ChartPoint> src)
		{
			List<ChartPoint> dest = new List<ChartPoint>();
			foreach (ChartPoint item in src)
			{
				// Each point is cloned, so edits to the copy never reach the source points.
				dest.Add(new ChartPoint(item));
			}
			return dest;
		}

		/// <summary>
		/// Transform to crop all points on the given y-scale at the supplied values
		/// </summary>
		/// <param name="src">Source points</param>
		public static List<ChartPoint> CropLow(List<ChartPoint> src, decimal lowerLimit, decimal lowCropValue)
		{
			// decimal.MaxValue as the upper limit means no point can ever exceed it, so only the
			// low side is clipped.
			return ChartTransform.YCrop(src, lowerLimit, lowCropValue, decimal.MaxValue, decimal.MaxValue);
		}

		/// <summary>
		/// Transform to crop all points on the given y-scale at the supplied values
		/// </summary>
		/// <param name="src">Source points</param>
		public static List<ChartPoint> Crop(List<ChartPoint> src, decimal lowerLimit, decimal higherLimit)
		{
			// Passing each limit as its own crop value clips points onto the limit lines, with no
			// extra step points added.
			return ChartTransform.YCrop(src, lowerLimit, lowerLimit, higherLimit, higherLimit);
		}

		/// <summary>
		/// One less constraint - we have fixed lower end
		/// </summary>
		/// <param name="src"></param>
		/// <param name="lowerLimit"></param>
		/// <param name="lowCropValue"></param>
		/// <param name="higherLimit"></param>
		/// <param name="highCropValue"></param>
		/// <returns></returns>
		public static List<ChartPoint> YCrop(List<ChartPoint> src, decimal lowerLimit, decimal lowCropValue, decimal higherLimit, decimal highCropValue)
		{
			// Each output segment stays on the original polyline up to a limit crossing, then
			// follows the crop value. Points inside the range are added by reference, not copied.
			List<ChartPoint> dest = new List<ChartPoint>();
			for (int i = 0; i < src.Count; i++)
			{
				ChartPoint p = src[i];
				// A point below the limit is dropped. Where a neighbour lies strictly above the
				// limit, the crossing point is inserted. If the crop value differs from the limit,
				// a vertical step to the crop value is also inserted at the same X.
				if (p.Y < lowerLimit)
				{
					//check previous point
					if (i > 0)
					{
						ChartPoint pp = src[i - 1];
						// A neighbour exactly on the limit adds no crossing, since it is copied
						// itself. The inner else branches apply only to the first point and the
						// last point.
						if (pp.Y > lowerLimit)
						{//intersection
							// The order is crossing first, then the step down, so the line drops
							// vertically at the crossing.
							ChartPoint ins = ChartPoint.HIntersect(pp, p, lowerLimit);
							dest.Add(ins);
							if (lowerLimit != lowCropValue)
							{
								dest.Add(new ChartPoint(ins.X, lowCropValue));
							}
						}
					}
					else
					{
						ChartPoint cropped = new ChartPoint(p.X, lowCropValue);
						dest.Add(cropped);
					}
					//check next point
					if (i < src.Count - 1)
					{
						ChartPoint pn = src[i + 1];
						if (pn.Y > lowerLimit)
						{//intersection
							ChartPoint ins = ChartPoint.HIntersect(p, pn, lowerLimit);
							// On the way back up, the step comes before the crossing, which
							// mirrors the entry order.
							if (lowerLimit != lowCropValue)
							{
								dest.Add(new ChartPoint(ins.X, lowCropValue));
							}
							dest.Add(ins);
						}
					}
					else
					{
						ChartPoint cropped = new ChartPoint(p.X, lowCropValue);
						dest.Add(cropped);
					}
				}
				else if (p.Y > higherLimit)
				{
					//previous
					if (i > 0)
					{
						ChartPoint pp = src[i - 1];
						if (pp.Y < higherLimit)
						{//intersection
							ChartPoint ins = ChartPoint.HIntersect(pp, p, higherLimit);
							dest.Add(ins);
							if (higherLimit != highCropValue)
							{
								dest.Add(new ChartPoint(ins.X, highCropValue));
							}
						}
					}
					else
					{
						ChartPoint cropped = new ChartPoint(p.X, highCropValue);
						dest.Add(cropped);
					}
					//next
					if (i < src.Count - 1)
					{
						ChartPoint pn = src[i + 1];
						if (pn.Y < higherLimit)
						{//intersection
							ChartPoint ins = ChartPoint.HIntersect(p, pn, higherLimit);
							if (higherLimit != highCropValue)
							{
								dest.Add(new ChartPoint(ins.X, highCropValue));
							}
							dest.Add(ins);
						}
					}
					else
					{
						ChartPoint cropped = new ChartPoint(p.X, highCropValue);
						dest.Add(cropped);
					}
				}
				else
				{
					//copy
					dest.Add(p);
				}
			}
			return dest;
		}
		/// <summary>
		/// Same scheme as YCrop, applied on X with vertical limit lines. VIntersect returns null
		/// for equal-X neighbours, so ins can be null and ins.Y would throw.
		/// </summary>
		public static List<ChartPoint> XCrop(List<ChartPoint> src, decimal lowerLimit, decimal lowCropValue, decimal higherLimit, decimal highCropValue)
		{
			List<ChartPoint> dest = new List<ChartPoint>();
			for (int i = 0; i < src.Count; i++)
			{
				ChartPoint p = src[i];
				if (p.X < lowerLimit)
				{
					//check previous point
					if (i > 0)
					{
						ChartPoint pp = src[i - 1];
						if (pp.X > lowerLimit)
						{//intersection
							ChartPoint ins = ChartPoint.VIntersect(pp, p, lowerLimit);
							dest.Add(ins);
							if (lowerLimit != lowCropValue)
							{
								dest.Add(new ChartPoint(lowCropValue, ins.Y));
							}
						}
					}
					else
					{
						ChartPoint cropped = new ChartPoint(lowCropValue, p.Y);
						dest.Add(cropped);
					}
					//check next point
					if (i < src.Count - 1)
					{
						ChartPoint pn = src[i + 1];
						if (pn.X > lowerLimit)
						{//intersection
							ChartPoint ins = ChartPoint.VIntersect(p, pn, lowerLimit);
							if (lowerLimit != lowCropValue)
							{
								dest.Add(new ChartPoint(lowCropValue, ins.Y));
							}
							dest.Add(ins);
						}
					}
					else
					{
						ChartPoint cropped = new ChartPoint(lowCropValue, p.Y);
						dest.Add(cropped);
					}
				}
				else if (p.X > higherLimit)
				{
					//previous
					if (i > 0)
					{
						ChartPoint pp = src[i - 1];
						if (pp.X < higherLimit)
						{//intersection
							ChartPoint ins = ChartPoint.VIntersect(pp, p, higherLimit);
							dest.Add(ins);
							if (higherLimit != highCropValue)
							{
								dest.Add(new ChartPoint(highCropValue, ins.Y));
							}
						}
					}
					else
					{
						ChartPoint cropped = new ChartPoint(highCropValue, p.Y);
						dest.Add(cropped);
					}
					//next
					if (i < src.Count - 1)
					{
						ChartPoint pn = src[i + 1];
						if (pn.X < higherLimit)
						{//intersection
							ChartPoint ins = ChartPoint.VIntersect(p, pn, higherLimit);
							if (higherLimit != highCropValue)
							{
								dest.Add(new ChartPoint(highCropValue, ins.Y));
							}
							dest.Add(ins);
						}
					}
					else
					{
						ChartPoint cropped = new ChartPoint(highCropValue, p.Y);
						dest.Add(cropped);
					}
				}
				else
				{
					//copy
					dest.Add(p);
				}
			}
			return dest;
		}
		/// <summary>
		/// Method to offset all points in the chart by a fixed value
		/// </summary>
		/// <param name="src"></param>
		/// <param name="xOffset"></param>
		/// <param name="yOffset"></param>
		/// <returns></returns>
		public static List<ChartPoint> Offset(List<ChartPoint> src, decimal xOffset, decimal yOffset)
		{
			List<ChartPoint> dest = new List<ChartPoint>();
			foreach (ChartPoint p in src)
			{
				// Blank flags are not carried over, so every offset point is non-blank.
				dest.Add(new ChartPoint(p.X + xOffset, p.Y + yOffset));
			}
			return dest;
		}
	}
}
