/*
 * A chart slider for an alarm threshold, built with an initial position and the relay it belongs
 * to.
 */
using DrareNo.SETLINE2.Chart;

namespace DrareNo.SETLINE2.Devices
{
    /// <summary>
    /// Graphical representation for alarm threshold
    /// </summary>
    public class AlarmThresholdSlider : ChartSlider
    {
        private readonly ZENRETIX_AlarmRelay alarm;

        public AlarmThresholdSlider(ZENRETIX_AlarmRelay ar, decimal initialValue)
            : base(true, initialValue)
        {
            alarm = ar;
        }

        #region Callback methods

        /// <summary>
        /// Moves the slider to the given threshold by setting Position.
        /// </summary>
        internal void UpdateValue(decimal threshold)
        {
            this.Position = threshold;
        }

        #endregion

    }   
}
