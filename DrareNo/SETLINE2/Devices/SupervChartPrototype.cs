/*
 * Abstract base for supervision charts, each wrapping one ChartView with a time-marked X axis and
 * no legend. The parameterless constructor builds the view through the virtual CreateView. The int
 * constructor builds none, so supervChartView stays null until a subclass assigns it. Derived
 * classes supply the data, report and update methods. The virtual members return empty defaults: 0
 * points, a new empty SupervChartData, timestamp 0 and input index 0.
 */
using System;
using System.Windows.Forms;

namespace DrareNo.SETLINE2.Devices
{
	/// <summary>
	/// Description résumée de SupervChart.
	/// </summary>
	public abstract class SupervChartPrototype : IDisposable
    {
        public SupervChartPrototype()
        {
            // CreateView is virtual and is called from this constructor, so a subclass override
            // runs before that subclass's constructor body.
            CreateView();
        }

        public SupervChartPrototype(int i)
        {
        }

        public DateTime startDisplayingTime
        {
            get
            {
                // Reads through the view, so it throws NullReferenceException when no view has
                // been created.
                return supervChartView.ChartControl.XAxis.startDisplayingTime;
            }
        }


        /// <summary>
        /// An override that does not call this method must set up the view itself, including the
        /// time marks and the hidden legend.
        /// </summary>
        protected virtual void CreateView()
        {
            supervChartView = new Chart.ChartView();
            supervChartView.XAxis.MarksType = Chart.ChartAxis.MarksTypes.as_time;
            supervChartView.ChartControl.LegendVisible = false;
        }

        public virtual void UpdateUnit(string u)
        {
            supervChartView.YTitle = u;
        }

        public Chart.ChartView ChartView
        {
            get
            {
                return supervChartView;
            }
        }


        /// <summary>
        /// Only window is used here: it sets the sliding X range of the chart control. period_s is
        /// left to overrides.
        /// </summary>
        public virtual void Start(decimal period_s, decimal window)
        {
            supervChartView.ChartControl.SetXSlidingView(window);
        }

        /// <summary>
        /// Fills chart data from file
        /// </summary>
        /// <param name="tableRow"></param>
        public abstract void UpdateReport(ReportGroup tableRow, int rowIndex);

        public virtual void UpdateReport(ReportGroup tableRow, int rowIndex, string decimalFormat)
        {
        }


        /// <summary>
        /// Gets the number of points in this chart
        /// </summary>
        public virtual int PointsCount
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Gets the chart data
        /// </summary>
        public virtual SupervChartData ChartData
        {
            get
            {
                // Each read creates a new empty object, so changes made to the returned value are
                // not kept.
                return new SupervChartData();
            }
        }

        /// <summary>
        /// Gets the timestamp in the chart at the specified index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public virtual decimal GetTimestamp(int index)
        {
            return 0.0M;
        }

        public abstract void BreakChart(decimal timestamp);
        public abstract void Clear();
        public abstract void UpdateValue(Control c);

        public virtual int InputIndex
        {
            get
            {
                return 0;
            }
        }

       

        public virtual string ReportKey
        {
            get
            {
                return "";
            }
        }

        public abstract void UpdateChart(decimal timestamp);

        // Chart
        protected Chart.ChartView supervChartView;



        #region IDisposable Members

        /// <summary>
        /// Disposes the chart view
        /// </summary>
        public virtual void Dispose()
        {
            // The null check covers instances built with the int constructor, which create no
            // view.
            if (supervChartView != null)
            {
                supervChartView.Dispose();
            }
        }

        #endregion
    }
}
