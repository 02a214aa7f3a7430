/*
 * Input trend for a resistance input that loads chart points from the input's segment table only
 * when its resistance caliber has a table. Transform pads the points to at least two, sorts them,
 * applies the offset and publishes the Y range. Resistance caliber changes reload the points and
 * notify the chart.
 */
using System;
using System.Collections.Generic;

using DrareNo.SETLINE2.Chart;

namespace DrareNo.SETLINE2.Devices
{
	public class ResInputTrend: ZENRETIX_InputTrend
	{
		private readonly ZENRETIX_UniversalInput analogInput;
		public ResInputTrend(ZENRETIX_UniversalInput ai): base() {
			analogInput = ai;
			analogInput.ResistanceCaliberProperty.PropertyUpdated += ResistanceCaliberProperty_PropertyUpdated;
		}
		/// <summary>
		/// ZENRETIX_AnalogInputChartData calls this when it replaces the trend.
		/// </summary>
		public override void Dispose() {
			analogInput.ResistanceCaliberProperty.PropertyUpdated -= ResistanceCaliberProperty_PropertyUpdated;
		}
		void ResistanceCaliberProperty_PropertyUpdated(object sender, EventArgs e) {
			FillChart();
			Source.OnChartDataChanged();
		}
		protected internal override ZENRETIX_AnalogInputChartData Source {
			get { return base.Source; }
			set {
				// Refills only when a different Source is assigned, so reassigning the same object
				// keeps its points.
				if(base.Source != value) {
					base.Source = value;
					FillChart();
				}
			}
		}
		public override ChartData.SortingColumn PreferredSortColumn { get { return ChartData.SortingColumn.X; } }
		public override bool Editable {
			get {
				ZENRETIX_Caliber resistanceCaliber = analogInput.ResistanceCaliber;
				return resistanceCaliber.Table != null;
			}
		}
		private void FillChart() {
			Source.RemoveAllPointsSilently();
			ZENRETIX_Caliber resistanceCaliber = analogInput.ResistanceCaliber;
			if(Editable) {
				InteractiveTable table = analogInput.SegmentsProperty;
				for(int i = 0; i < table.Size; i++) {
					Source.AddPointSilently(new ChartPoint(table.GetX(i), table.GetY(i)));
				}
			}
		}
		public override List<ChartPoint> Transform(List<ChartPoint> src) {
			List<ChartPoint> dst = new List<ChartPoint>();
			ZENRETIX_Caliber c = analogInput.ResistanceCaliber;
			decimal xmin = c.AbsoluteMinimum;
			decimal xmax = c.AbsoluteMaximum;
			decimal realYMin = decimal.MaxValue;
			decimal realYMax = decimal.MinValue;
			int count = src.Count;
			dst.AddRange(src);
			// With no points, an identity line from (xmin,xmin) to (xmax,xmax) is drawn. A single
			// point is extended horizontally to the end it is not at, so (50,7) gains (xmax,7).
			if(count == 0) {
				dst.Add(new ChartPoint(xmin, xmin));
				dst.Add(new ChartPoint(xmax, xmax));
			} else if(count == 1) {
				if(src[0].X == xmax) {
					dst.Insert(0, new ChartPoint(xmin, src[0].Y));
				} else {
					dst.Add(new ChartPoint(xmax, src[0].Y));
				}
			}
			// Without a table the Y range is the caliber's absolute range; with one it spans the Y
			// values of the padded points.
			if(!Editable) {
				realYMin = c.AbsoluteMinimum;
				realYMax = c.AbsoluteMaximum;
			} else {
				for(int i = 0; i < dst.Count; i++) {
					realYMin = Math.Min(realYMin, dst[i].Y);
					realYMax = Math.Max(realYMax, dst[i].Y);
				}
			}
			ChartTransform.SortXAscending(dst);
			dst = ChartTransform.Offset(dst, 0, Source.Offset);
			
			// The range covers both unshifted and shifted values: Y 0..100 with offset -5 gives
			// -5..100.
			decimal yMin = Math.Min(realYMin, realYMin+Source.Offset);
			decimal yMax = Math.Max(realYMax, realYMax+Source.Offset);
			
			Source.SetYMin(yMin);
			Source.SetYMax(yMax);
			
			return dst;
		}
	}
}
