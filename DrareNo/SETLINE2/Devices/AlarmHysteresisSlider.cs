/*
 * A chart slider for an alarm's hysteresis level, built with an initial position and the relay it
 * belongs to.
 */
using DrareNo.SETLINE2.Chart;

namespace DrareNo.SETLINE2.Devices
{
    /// <summary>
    /// Graphical representation for alarm threshold
    /// </summary>
    public class AlarmHysteresisSlider : ChartSlider
    {
        private readonly ZENRETIX_AlarmRelay alarm;

        public AlarmHysteresisSlider(ZENRETIX_AlarmRelay ar, decimal initialValue)
            : base(true, initialValue)
        {
            alarm = ar;
        }    
    }   
}
