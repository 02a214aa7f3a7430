/*
 * Chart slider drawn with an orange line. UpdateFallbackValue moves it to a new fallback position,
 * and it keeps the analog output it was built for.
 */
using System.Drawing;
using DrareNo.SETLINE2.Chart;

namespace DrareNo.SETLINE2.Devices {
    public class OutputFallbackSlider: ChartSlider
    {

        private readonly ZENRETIX_AnalogOutput analogOutput;

        public OutputFallbackSlider(ZENRETIX_AnalogOutput ao, decimal initialValue)
            : base(true, initialValue) {
            this.analogOutput = ao;
            LinePen = new Pen(Color.Orange);
        }

        internal void UpdateFallbackValue(decimal value) {
            Position = value;
        }
    }
}
