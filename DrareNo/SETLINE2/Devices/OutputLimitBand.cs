/*
 * Chart band between a lower and an upper OutputLimitSlider, exposed as LowerLimit and
 * HigherLimit. Enabling the band shows the band and both slider lines, and disabling it hides all
 * three. Visible reads back the enabled state.
 */
using DrareNo.SETLINE2.Chart;

namespace DrareNo.SETLINE2.Devices
{
    public class OutputLimitBand: ChartBand
    {
        private readonly OutputLimitSlider low;
        private readonly OutputLimitSlider high;
        private bool enabled = false;
        private bool visible = false;

        public OutputLimitBand(OutputLimitSlider low, OutputLimitSlider high)
            : base(low, high)
        {
            this.low = low;
            this.high = high;
            FillMethod = FillMethods.ABOVE_AND_BELOW_SLIDERS;
        }

        public OutputLimitSlider LowerLimit {
            get {
                return low;
            }
        }

        public OutputLimitSlider HigherLimit {
            get {
                return high;
            }
        }

        public bool Enabled {
            get {
                return enabled;
            }
            set {
                enabled = value;
                UpdateVisibility();
            }
        }

        /// <summary>
        /// Keeps the band's visibility and both slider lines in step with enabled, so each setter
        /// that calls it re-applies all three together.
        /// </summary>
        private void UpdateVisibility() {
            base.Visible = enabled;
            low.LineVisible = enabled;
            high.LineVisible = enabled;
        }

        public override bool Visible {
            get {
                return enabled;
            }
            set {
                visible = value;
                UpdateVisibility();
            }
        }
    }
}
