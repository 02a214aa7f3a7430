/*
 * Input trend for segmented scalable inputs that is always editable; chart points are loaded from
 * the input's segment table whenever Source is assigned. Transform sorts the points, anchors them
 * at both caliber ends, applies the offset and an optional low cut-off, and publishes a Y range
 * clamped to the input's limits.
 */
using System;
using System.Collections.Generic;

using DrareNo.SETLINE2.Chart;

namespace DrareNo.SETLINE2.Devices
{
	public class SegmInputTrend: ZENRETIX_InputTrend
	{
		#region Constructors	
		public SegmInputTrend(ZENRETIX_ScalableInput ai) {
			analogInput = ai;
			table = analogInput.SegmentsProperty;
		}
		#endregion
		
		#region Feilds
		private readonly ZENRETIX_ScalableInput analogInput;
		private readonly InteractiveTable table;
		#endregion
		
		#region Properties
		protected internal override ZENRETIX_AnalogInputChartData Source {
			get {return base.Source;}
			set {
				// Refills on every assignment, including when the same Source is assigned again.
				base.Source = value;
				FillChart();
			}
		}
		
		public override bool Editable { get { return true; } }
		#endregion
		
		#region Chart Filling
		private void FillChart() {
			Source.RemoveAllPointsSilently();
			for(int i = 0; i < table.Size; i++) {
				Source.AddPointSilently(new ChartPoint(table.GetX(i), table.GetY(i)));
			}
		}
		#endregion
		
		#region Transformation
		public override List<ChartPoint> Transform(List<ChartPoint> src) {
			// Gather Data
			List<ChartPoint> pts = new List<ChartPoint>();
			decimal lowCal = Source.LowerCaliber;
			decimal lowLim = Source.LowerLimit;
			decimal higCal = Source.HigherCaliber;
			decimal higLim = Source.HigherLimit;
			
			// Copies the points into a new list so that inserting and sorting leave src unchanged.
			int count = src.Count;
			for(int i = 0; i < count; i++) {
				decimal x = src[i].X;
				decimal y = src[i].Y;
				pts.Add(new ChartPoint(x,y));
			}
			ChartTransform.SortXAscending(pts);
			// End points are added only where missing. With calibers 0..10 and points at X 2 and
			// 8, the points (0,LowerLimit) and (10,HigherLimit) are added; an empty src gets both.
			if(src.Count == 0 || pts[0].X != lowCal) {
				pts.Insert(0, new ChartPoint(lowCal, lowLim));
			}
			if(src.Count == 0 || pts[pts.Count-1].X != higCal) {
				pts.Add(new ChartPoint(higCal, higLim));
			}
			pts = ChartTransform.Offset(pts, 0, Source.Offset);
			if(Source.CutOffEnabled) {
				pts = ChartTransform.CropLow(pts, Source.CutOff, Source.LowerLimit);
			}
			
			// The range covers the original data and both limits, is widened by the offset, and is
			// then clamped to LowestLimit..HighestLimit.
			decimal ymin = Toolkit.Min(Source.OriginalYMin, Source.LowerLimit, Source.HigherLimit);
			decimal ymax = Toolkit.Max(Source.OriginalYMax, Source.LowerLimit, Source.HigherLimit);
			
			decimal yMin = Math.Min(ymin, ymin+Source.Offset);
			decimal yMax = Math.Max(ymax, ymax+Source.Offset);
			
			Source.SetYMin(Math.Max(yMin,analogInput.LowestLimit));
			Source.SetYMax(Math.Min(yMax, analogInput.HighestLimit));
			return pts;
		}
		#endregion
	}
}
