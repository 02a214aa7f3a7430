/*
 * Input trend for an RTD input, always drawing the two-point line from (LowerCaliber, LowerLimit)
 * to (HigherCaliber, HigherLimit) of its Source with the offset applied; src is ignored. RTD
 * sensor changes only raise OnChartDataChanged and leave the points untouched.
 */
using System;
using System.Collections.Generic;

using DrareNo.SETLINE2.Chart;

namespace DrareNo.SETLINE2.Devices
{
	public class RtdInputTrend: ZENRETIX_InputTrend
	{
		private readonly ZENRETIX_UniversalInput analogInput;
		public RtdInputTrend(ZENRETIX_UniversalInput ai): base() {
			analogInput = ai;
			analogInput.RtdSensorProperty.PropertyUpdated += RtdSensorProperty_PropertyUpdated;
		}
		public override void Dispose() {
			analogInput.RtdSensorProperty.PropertyUpdated -= RtdSensorProperty_PropertyUpdated;
		}
		private void RtdSensorProperty_PropertyUpdated(object sender, EventArgs e) {
			Source.OnChartDataChanged();
		}
		public override List<ChartPoint> Transform(List<ChartPoint> src) {
			ZENRETIX_Caliber c = analogInput.RtdSensor;
			List<ChartPoint> dst = new List<ChartPoint>();
			dst.Add(new ChartPoint(Source.LowerCaliber, Source.LowerLimit));
			dst.Add(new ChartPoint(Source.HigherCaliber, Source.HigherLimit));
			ChartTransform.SortXAscending(dst);
			dst = ChartTransform.Offset(dst, 0, Source.Offset);
			// The limits may come in either order, so Min and Max put them in order before the
			// offset widens the range. Limits 100 and 0 with offset 3 give 0..103.
			decimal minY = Math.Min(Source.LowerLimit, Source.HigherLimit);
			decimal maxY = Math.Max(Source.LowerLimit, Source.HigherLimit);
			decimal yMin = Math.Min(minY, minY + Source.Offset);
			decimal yMax = Math.Max(maxY, maxY + Source.Offset);
			Source.SetYMin(yMin);
			Source.SetYMax(yMax);
			return dst;
		}
	}
}
