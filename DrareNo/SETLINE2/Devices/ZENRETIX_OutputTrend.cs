/*
 * A chart transform that only stores and returns analog output chart data through Source. Unlike
 * the input trend, Source here is not virtual.
 */
using DrareNo.SETLINE2.Chart;

namespace DrareNo.SETLINE2.Devices
{
	/// <summary>
	/// </summary>
	public class ZENRETIX_OutputTrend : ChartTransform
    {
        public ZENRETIX_OutputTrend()
        {	
        }


        protected internal ZENRETIX_AnalogOutputChartData Source
        {
            get
            {
                return source;
            }
            set
            {
                source = value;
            }
        }

       
        // Fields
        private ZENRETIX_AnalogOutputChartData source;
    }
}
