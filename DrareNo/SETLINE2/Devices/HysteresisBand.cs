/*
 * A striped band between an alarm threshold slider and a hysteresis slider. The hysteresis slider
 * is kept at the threshold position plus the amplitude. That position is recomputed whenever the
 * threshold slider raises SliderPositionChanged or Amplitude is set. Example: a threshold at 50
 * with amplitude -2 puts the hysteresis slider at 48.
 */
using System;
using System.Drawing;
using DrareNo.SETLINE2.Chart;

namespace DrareNo.SETLINE2.Devices
{
    /// <summary>
    /// A band depending on a pair alarm threshold + hysteresis
    /// </summary>
    public class HysteresisBand : ChartBand
    {
        public HysteresisBand(AlarmThresholdSlider slider1, AlarmHysteresisSlider slider2)
            : base(slider1, slider2)
        {
            TextureBrush b = new TextureBrush(ZENRETIX_Resources.RedStripes);
            this.Brush = b;

            threshold = slider1;
            hysteresis = slider2;
            threshold.SliderPositionChanged += new EventHandler(threshold_SliderPositionChanged);
        }

        void threshold_SliderPositionChanged(object sender, EventArgs e)
        {
            UpdateBand();
        }
        internal decimal Amplitude
        {
            set
            {
                this.amplitude = value;
                UpdateBand();
            }
        }

        private void UpdateBand()
        {
            // Amplitude starts at 0, so until it is set, the hysteresis slider sits on the
            // threshold.
            this.hysteresis.Position = threshold.Position + amplitude;
        }

        public override bool Visible
        {
            get
            {
                return base.Visible;
            }
            // Shows or hides both sliders' lines together with the band.
            set
            {
                base.Visible = value;
                base.Slider1.LineVisible = value;
                base.Slider2.LineVisible = value;
            }
        }

        private AlarmThresholdSlider threshold;
        private AlarmHysteresisSlider hysteresis;
        private decimal amplitude = 0;
    }
}
