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
            // Maps the 0-100 tick position linearly, e.g. range 10..20 and Value 25 gives 12.5;
            // this assumes Minimum 0 and Maximum 100.
            realValue = realMinimum + Value * (realMaximum - realMinimum) / 100;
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
                decimal v = 0;
                // A zero or negative range puts the slider at position 0.
                if(range > 0)
                {
                    v = 100 * (realValue - realMinimum) / (range);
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
