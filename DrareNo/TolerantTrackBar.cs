using System;
using System.Windows.Forms;

namespace DrareNo
{
    /// <summary>
    /// TolerantTrackBar is a trackbar that provides intermediate sliding steps. 
    /// This way, the resolution of the trackbar, which is limited to 100 steps between TrackBar.Minium and TrackBar.Maximum has no more significance.
    /// </summary>
    public class TolerantTrackBar : TrackBar
    {
        private decimal realMinimum;
        private decimal realMaximum;
        private decimal realValue;

        public TolerantTrackBar()
        {
            realMinimum = Minimum;
            realMaximum = Maximum;
            realValue = Value;

            this.ValueChanged += new EventHandler(TolerantTrackBar_ValueChanged);
        }

        void TolerantTrackBar_ValueChanged(object sender, EventArgs e)
        {
            // Maps the Minimum-Maximum tick position linearly, e.g. range 10..20 with ticks 0..100
            // and Value 25 gives 12.5.
            if (Maximum > Minimum)
            {
                realValue = realMinimum + (decimal)(Value - Minimum) * (realMaximum - realMinimum) / (Maximum - Minimum);
            }
        }


        #region "Checks"
        private void CheckScale()
        {
        }
        #endregion

        #region "Accessors and mutators"

        public decimal RealMinimum
        {
            get { return realMinimum; }
            set { realMinimum = value; }
        }
        public decimal RealMaximum
        {
            get { return realMaximum; }
            set { realMaximum = value; }
        }

        public decimal RealValue
        {
            get { return realValue; }
            set
            {
                realValue = value;
                // Clamping order means a minimum above the maximum leaves the value at the
                // maximum.
                realValue = Math.Max(realMinimum, realValue);
                realValue = Math.Min(realMaximum, realValue);

                decimal range = realMaximum - realMinimum;
                decimal v = Minimum;
                // A zero or negative range puts the slider at its minimum position.
                if(range > 0)
                {
                    v = Minimum + (decimal)(Maximum - Minimum) * (realValue - realMinimum) / (range);
                }

                // Detached while setting Value so the rounded tick does not overwrite the exact
                // value just stored.
                this.ValueChanged -= new EventHandler(TolerantTrackBar_ValueChanged);
                Value = (int)Math.Round(v); 
                this.ValueChanged += new EventHandler(TolerantTrackBar_ValueChanged);
            }
        }

        #endregion
    }
}
