/*
 * Builds the reference curve for an analog input's chart from the calibration and limit values of
 * its Source chart data. When the lower caliber is negative, the curve is a V shape through three
 * points; otherwise it is a straight line through two. The result is sorted by X, shifted by the
 * offset and optionally cropped. The Y range of Source is then widened by the offset and clamped
 * to the input's own limits.
 */
using System;
using System.Collections.Generic;
using DrareNo.SETLINE2.Chart;

namespace DrareNo.SETLINE2.Devices
{
	/// <summary>
	/// </summary>
	public class AbsInputTrend : ZENRETIX_InputTrend  
    {
        /// <summary>
        /// Allocates the three points once; each Transform call overwrites their coordinates
        /// instead of creating new points.
        /// </summary>
        public AbsInputTrend(ZENRETIX_Input ai)
        {
            this.analogInput = ai;

            this.negativePoint = new ChartPoint();
            this.middlePoint = new ChartPoint();
            this.positivePoint = new ChartPoint();
        }

        /// <summary>
        /// The points are built only from Source settings, not from src. Example with LowerCaliber
        /// -10, HigherCaliber 10, LowerLimit 4 and HigherLimit 20: the points are (-10,20), (0,4),
        /// (10,20). With LowerCaliber 0, they are (0,4) and (10,20).
        /// </summary>
        public override List<ChartPoint> Transform(List<ChartPoint> src)
        {
            List<ChartPoint> Listpoints = new List<ChartPoint>();

            if (Source.LowerCaliber < 0)
            {
                this.negativePoint.X = -Source.HigherCaliber;
                this.negativePoint.Y = Source.HigherLimit;
                this.middlePoint.X = 0;
                this.middlePoint.Y = Source.LowerLimit;
                this.positivePoint.X = Source.HigherCaliber;
                this.positivePoint.Y = Source.HigherLimit;

                Listpoints.Add(this.negativePoint);
                Listpoints.Add(this.middlePoint);
                Listpoints.Add(this.positivePoint);
            }
            else
            {
                this.middlePoint.X = Source.LowerCaliber;
                this.middlePoint.Y = Source.LowerLimit;
                this.positivePoint.X = Source.HigherCaliber;
                this.positivePoint.Y = Source.HigherLimit;

                Listpoints.Add(this.middlePoint);
                Listpoints.Add(this.positivePoint);

            }

            // Sorting keeps the points in ascending X order before the offset and crop are
            // applied.
            ChartTransform.SortXAscending(Listpoints);

            Listpoints = ChartTransform.Offset(Listpoints, 0, Source.Offset);

            if (Source.CutOffEnabled)
            {
                Listpoints = ChartTransform.CropLow(Listpoints, Source.CutOff, Source.LowerLimit);
            }

            // Example: LowerLimit 4, HigherLimit 20, Offset -2 gives min(4,2)=2 and max(20,18)=20.
            // With LowestLimit 0 and HighestLimit 24, YMin is 2 and YMax is 20.
            decimal offsettedMin = Math.Min(Source.LowerLimit, Source.LowerLimit + Source.Offset);
            decimal offsettedMax = Math.Max(Source.HigherLimit, Source.HigherLimit + Source.Offset);

            Source.SetYMin(Math.Max(offsettedMin, analogInput.LowestLimit));
            Source.SetYMax(Math.Min(offsettedMax, analogInput.HighestLimit));

            return Listpoints;
        }
        

        private readonly ZENRETIX_Input analogInput;

        private readonly ChartPoint negativePoint;
        private readonly ChartPoint middlePoint;
        private readonly ChartPoint positivePoint;
    }
}
