/*
 * A chart band between two alarm threshold sliders, filled with a solid red brush. Changing the
 * fill method also shows or hides the second slider's line, so the line matches the fill.
 */
using System;
using System.Drawing;
using DrareNo.SETLINE2.Chart;

namespace DrareNo.SETLINE2.Devices
{
    /// <summary>
    /// Describes the color of an alarm band
    /// </summary>
    public class AlarmBand : ChartBand
    {
        private readonly AlarmThresholdSlider slider1;
        private readonly AlarmThresholdSlider slider2;

        /// <summary>
        /// Keeps its own typed references to the sliders, so Threshold1 and Threshold2 return
        /// AlarmThresholdSlider values without a cast.
        /// </summary>
        public AlarmBand(AlarmThresholdSlider slider1, AlarmThresholdSlider slider2)
            : base(slider1, slider2)
        {
            this.Brush = new SolidBrush(BAND_COLOR);
            this.slider1 = slider1;
            this.slider2 = slider2;
        }

        public AlarmThresholdSlider Threshold1
        {
            get
            {
                return slider1;
            }
        }

        public AlarmThresholdSlider Threshold2
        {
            get
            {
                return slider2;
            }
        }

        public override FillMethods FillMethod
        {
            get
            {
                return base.FillMethod;
            }
            set
            {
                // Only the second threshold's line is shown or hidden, depending on the fill: it
                // is shown for the two-threshold fills and hidden for the one-threshold fills.
                switch (value)
                {
                    case FillMethods.BETWEEN_SLIDERS:
                        slider2.LineVisible = true;
                        break;
                    case FillMethods.ABOVE_SLIDER1:
                        slider2.LineVisible = false;
                        break;
                    case FillMethods.BELOW_SLIDER1:
                        slider2.LineVisible = false;
                        break;
                    case FillMethods.ABOVE_AND_BELOW_SLIDERS:
                        slider2.LineVisible = true;
                        break;
                    default:
                        // The exception is thrown before base.FillMethod is assigned. An unknown
                        // value therefore leaves the previous fill method in place, but the second
                        // slider's line is also left unchanged.
                        throw new Exception("unknown fill method");
                }
                // The line visibility is set first; the fill method itself is stored last.
                base.FillMethod = value;
            }
        }



        public static readonly Color BAND_COLOR = Color.Red;
    }
}
