/*
 * Chart slider tied to an analog output. UpdateLimit moves it to a new limit value, and
 * OutputLimitBand uses two of them as its edges.
 */
using DrareNo.SETLINE2.Chart;

namespace DrareNo.SETLINE2.Devices
{
    public class OutputLimitSlider: ChartSlider
    {

        private readonly ZENRETIX_AnalogOutput analogOutput;

        public OutputLimitSlider(ZENRETIX_AnalogOutput ao, decimal initialValue)
            :
            base(true, initialValue) {
            this.analogOutput = ao;

        }

        internal void UpdateLimit(decimal limit) {
            Position = limit;
        }
    }
}
