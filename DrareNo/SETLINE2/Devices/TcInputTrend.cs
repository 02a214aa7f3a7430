/*
 * Input trend for a thermocouple input that draws one line from (LowerCaliber, LowerLimit) to
 * (HigherCaliber, HigherLimit) with the offset applied; src is not used. Thermocouple changes only
 * raise OnChartDataChanged and leave the points untouched.
 */
using System;
using System.Collections.Generic;

using DrareNo.SETLINE2.Chart;

namespace DrareNo.SETLINE2.Devices
{
	public class TcInputTrend: ZENRETIX_InputTrend
	{
		private readonly ZENRETIX_UniversalInput analogInput;
		public TcInputTrend(ZENRETIX_UniversalInput ai): base() {
			analogInput = ai;
			analogInput.ThermocoupleProperty.PropertyUpdated += ThermocoupleProperty_PropertyUpdated;
		}
		public override void Dispose() {
			analogInput.ThermocoupleProperty.PropertyUpdated -= ThermocoupleProperty_PropertyUpdated;
		}
		private void ThermocoupleProperty_PropertyUpdated(object sender, EventArgs e) {
			Source.OnChartDataChanged();
		}
		public override List<ChartPoint> Transform(List<ChartPoint> src) {
			ZENRETIX_Caliber c = analogInput.Thermocouple;
			List<ChartPoint> dst = new List<ChartPoint>();
			dst.Add(new ChartPoint(Source.LowerCaliber, Source.LowerLimit));
			dst.Add(new ChartPoint(Source.HigherCaliber, Source.HigherLimit));
			// Sorting keeps the line left-to-right when LowerCaliber is greater than
			// HigherCaliber.
			ChartTransform.SortXAscending(dst);
			dst = ChartTransform.Offset(dst, 0, Source.Offset);
			decimal minY = Math.Min(Source.LowerLimit, Source.HigherLimit);
			decimal maxY = Math.Max(Source.LowerLimit, Source.HigherLimit);
			// The range spans the limits both before and after the offset: limits 0..50 with
			// offset -2 give -2..50.
			decimal yMin = Math.Min(minY, minY + Source.Offset);
			decimal yMax = Math.Max(maxY, maxY + Source.Offset);
			Source.SetYMin(yMin);
			Source.SetYMax(yMax);
			return dst;
		}
	}
}
