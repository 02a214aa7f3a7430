using System;
using DrareNo.SETLINE2.Chart;


namespace DrareNo.SETLINE2.Devices
{
	/// <summary>
    /// Building block of a chart with a specific purpose, ala ZENRETIX_InputTrend.
	/// </summary>
	public class ZENRETIX_InputTrend : ChartTransform, IDisposable
    {
        public ZENRETIX_InputTrend()
        {	
        }


        /// <summary>
        /// Virtual so that subclasses can supply the input data themselves. The base version stores
        /// the value and returns it unchanged.
        /// </summary>
        protected internal virtual ZENRETIX_AnalogInputChartData Source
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


        /// <summary>
        /// Does nothing for now.
        /// </summary>
        public virtual void Dispose()
        {
        }


        /// <summary>
        /// Gets whether the curve can be edited or not
        /// </summary>
        public virtual bool Editable
        {
            // The base curve is read-only. Subclasses that allow editing override this.
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a sortable column in Y axis for this curve
        /// Not that penalized curves are always sorted y column 0
        /// </summary>
        public virtual ChartData.SortingColumn PreferredSortColumn
        {
            // By default curves are sorted by X.
            get
            {
                return ChartData.SortingColumn.X;
            }
        }

       
        // Fields
        private ZENRETIX_AnalogInputChartData source;
    }
}
