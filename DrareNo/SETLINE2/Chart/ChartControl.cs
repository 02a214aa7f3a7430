using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;

namespace DrareNo.SETLINE2.Chart
{
    /// <summary>
    /// A chart control allows the display of a graph composed of a x and a y axis, and several points
    /// to be plotted on this 2D referential.
    /// </summary>
    public class ChartControl
        : Control
    {
        /// <summary>
        /// The null chart is a chart containing notdefining points, just the change its address is
        /// used in another function.
        /// </summary>
        private static readonly ChartData NullChart = new ChartData();

        /// <summary>
        /// The list of managed charts.
        /// </summary>
        public readonly List<ChartData> charts = new List<ChartData>();

        /// <summary>
        /// A list the contains the charts that are associated to a second Y axis.
        /// </summary>
        private readonly List<Object> usesAxis2 = new List<Object>();

        /// <summary>
        /// A list that contains the points of the charts that are inside the bounds defined by the X axis.
        /// All those points in all charts are then interpolated to build the final graph.
        /// </summary>
        private readonly List<ChartData> selectionCache = new List<ChartData>();

        /// <summary>
        /// The bounds of the chart.
        /// </summary>
        private readonly ChartAxis xAxis;

        /// <summary>
        /// The first vertical bounds of the chart.
        /// </summary>
        private readonly ChartAxis yAxis1;

        /// <summary>
        /// The second vertical bounds of the chart.
        /// </summary>
        private readonly ChartAxis yAxis2;

        private readonly List<ChartSlider> hSliders = new List<ChartSlider>();

        private readonly List<ChartSlider> vSliders = new List<ChartSlider>();

        /// <summary>
        /// The list of bands that color part of the chart area.
        /// </summary>
        private readonly List<ChartBand> bands = new List<ChartBand>();
        
        /// <summary>
        /// The lock needed to access the charts points.
        /// </summary>
        private readonly Object chartDataLock = new object();

        /// <summary>
        /// The index of the chart containing the point the mouse is on.
        /// The highlighted chart is always drawn on top of all the others and
        /// its point are drawn hilighted.
        /// Its value is -1 when the mouse is not localted in a chart.
        /// </summary>
        private Int32 highlightedChart = -1;

        /// <summary>
        /// The point the mouse is highlighted when this point is part of the selected cache.
        /// NULL otherwise.
        /// </summary>
        private ChartPoint highlightedPoint = null;

        /// <summary>
        /// The location of the point the mouse is hilighted when this point is not part
        /// of the cached points. In such case we compute the equivalent point on the
        /// current line segments.
        /// </summary>
        private ChartPoint interpolatedPoint = null;

        /// <summary>
        /// The tooltip window that appears when the mouse is over a visible point.
        /// </summary>
        private readonly ChartTooltip tooltip;

        private readonly ChartLegend legend;

        /// <summary>
        /// Flag giving the position of the tooltip window regarding to the mouse cursor.
        /// </summary>
        private Boolean tooltipOnTheLeft = false;

        /// <summary>
        /// Flag giving the position of the tooltip window regarding to the mouse cursor.
        /// </summary>
        private Boolean tooltipOnTheTop = false;

        private Pen crosshairPen;

        private Pen highlightPen;

        private Boolean xCrosshairEnabled = true;
        private Boolean yCrosshairEnabled = true;

        private ChartSlider xZero;
        private ChartSlider yZero1;
        private ChartSlider yZero2;

        /// <summary>
        /// The parameterless constructor starts with the shared NullChart placeholder so the chart
        /// list is never empty; _Add takes it out again when the first real chart is added.
        /// </summary>
        public ChartControl()
            : this(ChartControl.NullChart) { }

        /// <summary>
        /// The axes, legend and tooltip must exist before Add(data) runs, because _Add writes to
        /// the legend and UpdateView calls every axis.
        /// </summary>
        public ChartControl(ChartData data) {
            xAxis = new ChartAxis(this, ChartAxis.Direction.X);
            yAxis1 = new ChartAxis(this, ChartAxis.Direction.Y);
            yAxis2 = new ChartAxis(this, ChartAxis.Direction.Y);
            legend = new ChartLegend();
            legend.Location = new Point(legend.Margin.Left, legend.Margin.Top);
            tooltip = new ChartTooltip();
            tooltip.Visible = false;
            // This runs before InitializeComponent, so the view is computed once before the mouse
            // and size handlers are attached.
            this.Add(data);
            this.DoubleBuffered = true;
            this.CreatePens();
            this.CreateZeros();
            this.InitializeComponent();
            this.Controls.Add(this.legend);
            this.Controls.Add(tooltip);
            // The pens, legend and tooltip are released here rather than in Dispose(bool).
            this.Disposed += new EventHandler(ChartControl_Disposed);
        }

        void ChartControl_Disposed(object sender, EventArgs e) {
            if (highlightPen != null)
                highlightPen.Dispose();
            if (crosshairPen != null)
                crosshairPen.Dispose();
            if (legend != null)
                legend.Dispose();
            if (tooltip != null)
                tooltip.Dispose();
        }

        private void CreatePens() {
            crosshairPen = new Pen(Color.LightGray);
            // A 10 px pen with round caps draws the wide shadow under the highlighted chart in
            // DrawCacheShadow.
            highlightPen = new Pen(Color.LightGray, width: 10f);
            highlightPen.SetLineCap(
                LineCap.Round,
                LineCap.Round,
                DashCap.Flat);
        }

        /// <summary>
        /// These zero sliders are permanent: Remove(ChartSlider) returns early for them. yZero2 is
        /// added with useY2 so it follows the second Y axis.
        /// </summary>
        private void CreateZeros() {
            xZero = new ChartSlider(true);
            xZero.LineVisible = true;
            Add(xZero);
            yZero1 = new ChartSlider(false);
            yZero1.LineVisible = true;
            Add(yZero1);
            yZero2 = new ChartSlider(false);
            yZero2.LineVisible = true;
            Add(yZero2, true);
        }

        #region COMPONENTS MANAGEMENT
        public event EventHandler ViewChanged;
        public event EventHandler SliderAdded;
        public event EventHandler SliderRemoved;
        public event EventHandler ChartDataChanged;

        public void Add(ChartData chart) { this.Add(chart, false); }
        /// <summary>
        /// Calls made from another thread are sent to the UI thread with a blocking Invoke, because
        /// the lists, the legend and the view are only changed on that thread.
        /// </summary>
        public void Add(ChartData chart, bool useY2) {
            if (this.InvokeRequired) {
                this.Invoke(new MethodInvoker(() => {
                    _Add(chart, useY2);
                }));
            }
            else {
                _Add(chart, useY2);
            }
        }
        /// <summary>
        /// The charts and selectionCache lists must stay parallel: index i in one matches index i
        /// in the other. _Remove takes out the same index from both lists.
        /// </summary>
        private void _Add(ChartData chart, bool useY2) {
            // A chart that is already present is ignored, so no event handler is attached twice.
            if (!charts.Contains(chart)) {
                // Removes the null chart if the chart is not null itself
                Remove(NullChart);

                charts.Add(chart);
                // Each chart gets its own empty cache, which UpdateCache fills with screen
                // coordinates.
                this.selectionCache.Add(new ChartData());
                this.legend.Add(chart);
                chart.ChartDataChanged += chartData_ChartDataChanged;
                chart.ChartVisibleChanged += chart_ChartVisibleChanged;
                if (useY2)
                    this.usesAxis2.Add(chart);
                // Adding a chart can change the bounds of every axis, so the whole view is
                // recomputed.
                this.UpdateView();
                this.OnViewChanged();
            }
        }

        /// <summary>
        /// The control counts as empty when no chart has any points, including when it only holds
        /// the placeholder.
        /// </summary>
        public Boolean IsEmpty {
            get {
                foreach (ChartData cd in charts) {
                    if (cd.PointsCount > 0)
                        return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Returns the ChartAxis associated to a given object.
        /// The object can be Slider, a Chart or a band, the routine will return yAxis1 as default,
        /// and the yAxis2 only if the object is specifically associated to yAxis2.
        /// </summary>
        /// <param name="o">The object that will be associated to the Axis.</param>
        /// <returns>The associated axis.</returns>
        internal ChartAxis yAxisOf(Object o) {
            // Any object not registered in usesAxis2 falls back to the first Y axis.
            return (usesAxis2.Contains(o)) ? yAxis2 : yAxis1;
        }

        /// <summary>
        /// Adds a band to the associated list and show it to the user.
        /// </summary>
        /// <param name="band">The band to associate.</param>
        public void Add(ChartBand band) { this.Add(band, false); }
        /// <summary>
        /// Adding a band that is already present does nothing. The useY2 flag only takes effect on
        /// the first add.
        /// </summary>
        public void Add(ChartBand band, bool useY2) {
            if (!bands.Contains(band)) {
                bands.Add(band);
                if (useY2)
                    this.usesAxis2.Add(band);
                band.BandStyleChanged += band_BandStyleChanged;
                this.Invalidate();
            }
        }

        private void band_BandStyleChanged(object sender, EventArgs e) {
            this.Invalidate();
        }

        private void chart_ChartVisibleChanged(object sender, EventArgs e) {
            this.Invalidate();
        }

        /// <summary>
        /// Removes all vertical bands
        /// </summary>
        public void RemoveAllVerticalBands() {
            // The bands are copied first because Remove(ChartBand) changes the list while this
            // loop runs.
            ChartBand[] bs = new ChartBand[bands.Count];
            bands.CopyTo(bs);
            foreach (ChartBand band in bs) {
                if (band.IsVertical)
                    Remove(band);
            }
        }

        internal List<ChartData> Charts { get { return charts; } }

        /// <summary>
        /// Removes the link between a chart and the chart control, by removing the chart from
        /// the chart list.
        /// </summary>
        /// <param name="chart">The chart to remove of the chart control.</param>
        public void Remove(ChartData chart) {
            if (this.InvokeRequired) {
                this.Invoke(new MethodInvoker(() => {
                    _Remove(chart);
                }));
            }
            else {
                _Remove(chart);
            }
        }
        private void _Remove(ChartData chart) {
            if (charts.Contains(chart)) {
                // The position is read before removal so the matching cache entry at the same
                // index can be removed too.
                int pos = charts.IndexOf(chart);
                // The hover is cleared before the lists shrink, as hiding the tooltip repaints at once.
                if (pos <= this.highlightedChart)
                    this.MouseHasLeft();
                charts.RemoveAt(pos);
                this.selectionCache.RemoveAt(pos);
                this.usesAxis2.Remove(chart);
                chart.ChartDataChanged -= chartData_ChartDataChanged;
                chart.ChartVisibleChanged -= chart_ChartVisibleChanged;
                this.Invalidate();
            }
            // The legend is told to remove the chart even when the chart was not in the list.
            this.legend.Remove(chart);
        }

        /// <summary>
        /// Removes the link between a band and the chart control, by removing the band from
        /// the band list.
        /// </summary>
        /// <param name="cb">The band to remove from the control.</param>
        public void Remove(ChartBand cb) {
            if (bands.Contains(cb)) {
                bands.Remove(cb);
                this.usesAxis2.Remove(cb);
                cb.BandStyleChanged -= band_BandStyleChanged;
                this.Invalidate();
            }
        }

        public Boolean Contains(ChartSlider slider) {
            return this.hSliders.Contains(slider) || this.vSliders.Contains(slider);
        }

        /// <summary>
        /// Adds a slider to the associated list and show it to the user.
        /// </summary>
        /// <param name="slider">The slider to associate.</param>
        public void Add(ChartSlider slider) { this.Add(slider, false); }
        public void Add(ChartSlider slider, bool useY2) {
            if (!this.Contains(slider)) {
                if (slider.IsHorizontal)
                    this.hSliders.Add(slider);
                else
                    this.vSliders.Add(slider);
                if (useY2)
                    usesAxis2.Add(slider);
                slider.SliderPositionChanged += new EventHandler(sliderData_SliderLocationChanged);
                slider.SliderStyleChanged += new EventHandler(slider_SliderStyleChanged);
                slider.SliderVisibleChanged += new EventHandler(slider_SliderVisibleChanged);
                OnSliderAdded(slider);
            }
        }

        private void slider_SliderVisibleChanged(object sender, EventArgs e) {
            Invalidate();
        }

        private void slider_SliderStyleChanged(object sender, EventArgs e) {
            Invalidate();
        }

        /// <summary>
        /// Removes the link between a slider and the chart control, by removing the slider from
        /// the slider list.
        /// </summary>
        /// <param name="slider">The slider to remove from the control.</param>
        public void Remove(ChartSlider slider) {
            // The zero sliders are never removed: the call returns before any list or handler is
            // touched. Unknown sliders are also ignored.
            if (this.hSliders.Contains(slider)) {
                if (slider == this.xZero) return;
                this.hSliders.Remove(slider);
            }
            else if (this.vSliders.Contains(slider)) {
                if (slider == this.yZero1 || slider == this.yZero2) return;
                this.vSliders.Remove(slider);
            }
            else {
                return;
            }
            this.usesAxis2.Remove(slider);
            slider.SliderPositionChanged -= sliderData_SliderLocationChanged;
            slider.SliderStyleChanged -= slider_SliderStyleChanged;
            slider.SliderVisibleChanged -= slider_SliderVisibleChanged;
            OnSliderRemoved(slider);
        }

        protected void OnSliderAdded(ChartSlider cs) {
            Invalidate();
            // The event field is cast to object so the null test compares the reference itself.
            if ((object)this.SliderAdded != null)
                this.SliderAdded(cs, EventArgs.Empty);
        }

        protected void OnSliderRemoved(ChartSlider cs) {
            Invalidate();
            if ((object)this.SliderRemoved != null)
                this.SliderRemoved(cs, EventArgs.Empty);
        }

        /// <summary>
        /// A change in a chart's data can move the axis bounds, so the view is recomputed before
        /// the event is raised.
        /// </summary>
        private void chartData_ChartDataChanged(object sender, EventArgs e) {
            this.UpdateView();
            this.OnChartDataChanged();
        }

        private void OnChartDataChanged() {
            if ((object)this.ChartDataChanged != null)
                this.ChartDataChanged(this, EventArgs.Empty);
        }

        private void sliderData_SliderLocationChanged(object sender, EventArgs e) {
            Invalidate();
        }
        #endregion COMPONENTS MANAGEMENT

        #region VIEW MANAGEMENT
        /// <summary>
        /// Sets the full chart display on all axis.
        /// This routine recompute the boundaries of the chart bounds (according to sliders and
        /// points location, and display those bounds.
        /// </summary>
        public void SetFullView() {
            // SetFullView resets the Y axis of both scales, while SetYFullView and SetYFixedView
            // only change yAxis1.
            if ((object)xAxis != null) xAxis.SetFullView();
            if ((object)yAxis1 != null) yAxis1.SetFullView();
            if ((object)yAxis2 != null) yAxis2.SetFullView();
            this.OnViewChanged();
        }

        public void SetXSlidingView(Decimal window) {
            this.xAxis.SetSlidingView(window);
            this.OnViewChanged();
        }

        public void SetXFixedView(Decimal percentage) {
            this.xAxis.SetFixedView(percentage);
            this.OnViewChanged();
        }

        public void SetYFixedView(Decimal min, Decimal max) {
            this.yAxis1.SetFixedView(min, max);
            this.OnViewChanged();
        }

        public void SetYFullView() {
            this.yAxis1.SetFullView();
            this.OnViewChanged();
        }

        /// <summary>
        /// Called by the linked charts when their contents has changed, this routine
        /// recompute the appropriate view to draw the chart.
        /// </summary>
        private void UpdateView() {
            if ((object)xAxis != null) xAxis.UpdateView();
            if ((object)yAxis1 != null) yAxis1.UpdateView();
            if ((object)yAxis2 != null) yAxis2.UpdateView();
            this.OnViewChanged();
        }

        /// <summary>
        /// Sets the frame displayed by the chart by defining the coordinate of the axis cross.
        /// </summary>
        /// <param name="r">A rectangle that defines the range of the two axes to use.</param>
        public void SetView(RectangleF r) {
            this.SetView((Decimal)r.X, (Decimal)r.Y, (Decimal)(r.X + r.Width), (Decimal)(r.Y + r.Height));
        }
        /// <summary>
        /// SetView only sets the first Y axis; a chart on yAxis2 keeps its own range.
        /// </summary>
        public void SetView(Decimal xmin, Decimal ymin, Decimal xmax, Decimal ymax) {
            // Equal bounds would make ViewLength zero and the screen scale a division by zero.
            // They are widened by one unit on each side, for example 5..5 becomes 4..6.
            if (xmin == xmax) {
                xmin--;
                xmax++;
            }
            if (ymin == ymax) {
                ymin--;
                ymax++;
            }
            xAxis.ViewStart = xmin;
            xAxis.ViewEnd = xmax;
            yAxis1.ViewStart = ymin;
            yAxis1.ViewEnd = ymax;
            OnViewChanged();
        }

        /// <summary>
        /// Must be called when the view of the chart has been changed.
        /// It fires a ViewChanged event and update the graphic.
        /// </summary>
        private void OnViewChanged() {
            // The same widening is applied to a local copy used only for point selection; the axis
            // itself is left unchanged.
            Decimal minView = xAxis.ViewStart;
            Decimal maxView = xAxis.ViewEnd;
            if (minView == maxView) {
                minView--;
                maxView++;
            }
            // Each chart first narrows its SelectedPoints to the visible X range, which
            // UpdateCache then converts to screen coordinates.
            foreach (ChartData chart in charts)
                chart.SelectPointsByX(minView, maxView);
            this.UpdateChartControl();
            if ((object)ViewChanged != null) ViewChanged(this, EventArgs.Empty);
        }
        #endregion VIEW MANAGEMENT

        #region PAINTING
        #region COMPUTING
        /// <summary>
        /// Gets the width of the paint area of the chart control. This width is calculated by removing
        /// the padding from the total width.
        /// </summary>
        internal Int32 PaintWidth { get { return this.Width - this.Padding.Left - this.Padding.Right; } }

        /// <summary>
        /// Gets the height of the paint area of the chart control. This height is calculated by removing
        /// the padding from the total height.
        /// </summary>
        internal Int32 PaintHeight { get { return this.Height - this.Padding.Top - this.Padding.Bottom; } }

        /// <summary>
        /// Gets the Y coordinate of the bottom of the painting area of the chart control. Note that
        /// this bottom value does not take into account the width of the chart control.
        /// </summary>
        internal Int32 PaintBottom { get { return this.Height - this.Padding.Bottom; } }

        /// <summary>
        /// Gets the X coordinate of the left hand side of the paint area of the chart control. This
        /// left hand side does not tale into account the width of the control.
        /// </summary>
        internal Int32 PaintLeft { get { return this.Padding.Left; } }

        /// <summary>
        /// Gets the Y coordinate of the top part of the paint area of the chart control. This top value
        /// does not take into account the height of the control.
        /// </summary>
        internal Int32 PaintTop { get { return this.Padding.Top; } }

        /// <summary>
        /// Gets the X coordinate of the right hand side of the paint area of the chart control. THis value
        /// does not take into account the width of the control and just uses the padding value.
        /// </summary>
        private Int32 PaintRight { get { return this.Width - this.Padding.Right; } }

        /// <summary>
        /// This routine computes the relative coordinates of all the chart data points that must be displayed
        /// according to the current view.
        /// Those coordinates are stored in a grey cache variable and can be displayed by the Draw(Graphics g) 
        /// function.
        /// 
        /// This function is performed each time a new view is set (interactively or by zooming), each time
        /// a chart content has been modified and when the control is resized.
        /// </summary>
        private void UpdateCache() {
            // For each chart, this rebuilds the cache of screen coordinates from its selected
            // points, using the Y axis that chart belongs to.
            for (int i = 0; i < charts.Count; i++) {
                ChartAxis axis = this.yAxisOf(charts[i]);
                // Pixels per chart unit. For example, a 400 px paint width and a view length of 20
                // gives 20. A point at X = 15 with ViewStart = 10 then lands at PaintLeft + 100.
                Decimal xFactorToScreen = PaintWidth / xAxis.ViewLength;
                Decimal yFactorToScreen = PaintHeight / axis.ViewLength;
                // The cache is cleared with the silent call so no change event is raised.
                selectionCache[i].RemoveAllPointsSilently();
                if (charts[i].SelectedPoints.Count > 0) {
                    List<ChartPoint> cpoints = charts[i].SelectedPoints;
                    for (int j = 0; j < cpoints.Count; j++) {
                        ChartPoint cp = cpoints[j];
                        int x = PaintLeft + (int)((cp.X - xAxis.ViewStart) * xFactorToScreen);
                        // Screen Y grows downward, so the value is subtracted from PaintBottom:
                        // ViewStart sits at the bottom edge.
                        int y = PaintBottom - (int)((cp.Y - axis.ViewStart) * yFactorToScreen);
                        // Blank points are kept and every point is appended in order (not
                        // sorted-inserted), so cache index j matches SelectedPoints[j].
                        // SelectClosestChart relies on this to map bestPoint back to the real point.
                        if (cp.IsBlank) {
                            selectionCache[i].InsertPointSilently(j, new ChartPoint(x, y, true));
                        }
                        else {
                            selectionCache[i].InsertPointSilently(j, new ChartPoint(x, y));
                        }
                    }
                }
            }
        }
        #endregion COMPUTING

        /// <summary>
        /// The main drawing routine, it is called by Windows system when the control must be redrawn.
        /// </summary>
        /// <param name="pe">An object containing the graphic element to which access.</param>
        protected override void OnPaint(PaintEventArgs pe) {
            Graphics g = pe.Graphics;
            SmoothingMode oldMode = g.SmoothingMode;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.Draw(g);
            g.SmoothingMode = oldMode;
            // Drawing happens before base.OnPaint, so Paint handlers of callers draw on top of the
            // chart.
            base.OnPaint(pe);
        }

        /// <summary>
        /// Does the drawing of the control.
        /// </summary>
        /// <param name="g">A graphical object to paint the control.</param>
        internal void Draw(Graphics g) {
            // Draws the bands first
            foreach (ChartBand band in bands) {
                // The order of steps sets the layering: bands, then slider lines, then the
                // crosshair, then the shadow of the highlighted chart, then the other charts, then
                // the highlighted chart on top, and last the marker of the point under the mouse.
                this.DrawBand(g, band);
            }

            // Draws the horizontal sliders
            foreach (ChartSlider slider in hSliders) {
                this.DrawHSlider(g, slider);
            }

            // Draw the vertical sliders
            foreach (ChartSlider slider in vSliders) {
                this.DrawVSlider(g, slider);
            }

            DrawCrosshair(g);

            // Draws the caches
            if (highlightedChart >= 0) {
                // The shadow is drawn before every other chart so the wide pen stays behind all
                // the lines.
                if (charts[highlightedChart].SelectedPoints.Count > 0)
                    this.DrawCacheShadow(g, highlightedChart);
            }
            for (int i = 0; i < charts.Count; i++) {
                if (i != highlightedChart) {
                    if (charts[i].SelectedPoints.Count > 0) {
                        this.DrawCache(g, i);
                    }
                }
            }

            // Draw the higlighted chart on the top
            if (highlightedChart >= 0) {
                if (charts[highlightedChart].SelectedPoints.Count > 0)
                    this.DrawCache(g, highlightedChart);
            }

            // highlightedPoint holds chart values and must be converted to screen, while
            // interpolatedPoint already holds cache screen coordinates. A filled dot marks a real
            // point and an outline marks an interpolated one.
            if ((object)highlightedPoint != null) {
                ChartData chart = charts[highlightedChart];
                ChartAxis axis = this.yAxisOf(chart);
                Decimal pointX = xAxis.ChartToScreen(highlightedPoint.X);
                Decimal pointY = axis.ChartToScreen(highlightedPoint.Y);
                g.FillEllipse(chart.Pen.Brush,
                    (float)pointX - 5, (float)pointY - 5,
                    10, 10);
            }
            else if ((object)interpolatedPoint != null) {
                ChartData chart = charts[highlightedChart];
                ChartAxis axis = this.yAxisOf(chart);
                Decimal pointX = interpolatedPoint.X;
                Decimal pointY = interpolatedPoint.Y;
                g.DrawEllipse(chart.Pen,
                    (float)pointX - 5, (float)pointY - 5,
                    10, 10);
            }
        }
        /// <summary>
        /// The routine does the drawing of the band that colors part of the chart area.
        /// </summary>
        /// <param name="g">A graphic element to paint the band.</param>
        /// <param name="band">The band that contains the band information.</param>
        private void DrawBand(Graphics g, ChartBand band) {
            if (!band.Visible)
                return;
            if (band.IsHorizontal) {
                ChartAxis axis = this.yAxisOf(band);
                // Slider1 and Slider2 may be in either order. y1 is always the upper screen edge
                // and y2 the lower one. The fill modes that name a specific slider use the raw top
                // or bottom value instead.
                decimal yFactorToScreen = (Decimal)PaintHeight / axis.ViewLength;
                int top = PaintBottom - (int)((band.Slider1.Position - axis.ViewStart) * yFactorToScreen);
                int bottom = PaintBottom - (int)((band.Slider2.Position - axis.ViewStart) * yFactorToScreen);
                int y1 = Math.Min(top, bottom);
                int y2 = Math.Max(top, bottom);
                switch (band.FillMethod) {
                    case ChartBand.FillMethods.BETWEEN_SLIDERS:
                        // The fill spans the full control width, padding included.
                        g.FillRectangle(band.Brush, 0, y1, this.Width, y2 - y1);
                        break;
                    case ChartBand.FillMethods.ABOVE_AND_BELOW_SLIDERS:
                        g.FillRectangle(band.Brush, 0, 0, this.Width, y1);
                        g.FillRectangle(band.Brush, 0, y2, this.Width, this.Height - y2);
                        break;
                    case ChartBand.FillMethods.ABOVE_TOP_SLIDER:
                        g.FillRectangle(band.Brush, 0, 0, this.Width, y1);
                        break;
                    case ChartBand.FillMethods.ABOVE_SLIDER1:
                        g.FillRectangle(band.Brush, 0, 0, this.Width, top);
                        break;
                    case ChartBand.FillMethods.ABOVE_SLIDER2:
                        g.FillRectangle(band.Brush, 0, 0, this.Width, bottom);
                        break;
                    case ChartBand.FillMethods.BELOW_BOTTOM_SLIDER:
                        g.FillRectangle(band.Brush, 0, y2, this.Width, this.Height - y2);
                        break;
                    case ChartBand.FillMethods.BELOW_SLIDER1:
                        g.FillRectangle(band.Brush, 0, top, this.Width, this.Height - top);
                        break;
                    case ChartBand.FillMethods.BELOW_SLIDER2:
                        g.FillRectangle(band.Brush, 0, bottom, this.Width, this.Height - bottom);
                        break;
                    default:
                        // Any fill mode with no case here throws during painting.
                        throw new Exception(String.Format(
                            "ChartControl#DrawBand(): unknown case \"{0}\"", band.FillMethod));
                }
            }
            else {
                Decimal xFactorToScreen = (Decimal)PaintWidth / xAxis.ViewLength;
                int left = PaintLeft + (int)((band.Slider1.Position - xAxis.ViewStart) * xFactorToScreen);
                int right = PaintLeft + (int)((band.Slider2.Position - xAxis.ViewStart) * xFactorToScreen);
                int x1 = Math.Min(left, right);
                int x2 = Math.Max(left, right);
                switch (band.FillMethod) {
                    // For vertical bands "above" means right of the slider (higher X) and "below"
                    // left of it.
                    case ChartBand.FillMethods.BETWEEN_SLIDERS:
                        g.FillRectangle(band.Brush, x1, 0, x2 - x1, this.Height);
                        break;
                    case ChartBand.FillMethods.ABOVE_AND_BELOW_SLIDERS:
                        g.FillRectangle(band.Brush, 0, 0, x1, this.Height);
                        g.FillRectangle(band.Brush, x2, 0, this.Width - x2, this.Height);
                        break;
                    case ChartBand.FillMethods.ABOVE_TOP_SLIDER:
                        g.FillRectangle(band.Brush, x2, 0, this.Width - x2, this.Height);
                        break;
                    case ChartBand.FillMethods.ABOVE_SLIDER1:
                        g.FillRectangle(band.Brush, left, 0, this.Width - left, this.Height);
                        break;
                    case ChartBand.FillMethods.ABOVE_SLIDER2:
                        g.FillRectangle(band.Brush, right, 0, this.Width - right, this.Height);
                        break;
                    case ChartBand.FillMethods.BELOW_BOTTOM_SLIDER:
                        g.FillRectangle(band.Brush, 0, 0, x1, this.Height);
                        break;
                    case ChartBand.FillMethods.BELOW_SLIDER1:
                        g.FillRectangle(band.Brush, 0, 0, left, this.Height);
                        break;
                    case ChartBand.FillMethods.BELOW_SLIDER2:
                        g.FillRectangle(band.Brush, 0, 0, right, this.Height);
                        break;
                    default:
                        throw new Exception(String.Format(
                            "ChartControl#DrawBand(): unknown case \"{0}\"", band.FillMethod));
                }
            }
        }

        /// <summary>
        /// Routine that does the drawing of a horizontal slider.
        /// </summary>
        /// <param name="g">A graphic element to paint the slider.</param>
        /// <param name="slider">The slider that contains the horizontal band information.</param>
        private void DrawHSlider(Graphics g, ChartSlider slider) {
            if (!slider.LineVisible) {
                return;
            }
            ChartAxis axis = this.yAxisOf(slider);
            decimal yFactorToScreen = (Decimal)PaintHeight / axis.ViewLength;
            // This uses the same mapping as the cache: PaintBottom minus the scaled distance from
            // ViewStart on the slider's own Y axis.
            int pos = PaintBottom - (int)((slider.Position - axis.ViewStart) * yFactorToScreen);
            g.DrawLine(slider.LinePen, 0, pos, Width - 1, pos);
        }

        /// <summary>
        /// Routine that does the drawing of a vertical slider.
        /// </summary>
        /// <param name="g">A graphic element to paint the slider.</param>
        /// <param name="slider">The slider that contains the vertical band information.</param>
        private void DrawVSlider(Graphics g, ChartSlider slider) {
            if (!slider.LineVisible) {
                return;
            }
            Decimal xFactorToScreen = (Decimal)PaintWidth / xAxis.ViewLength;
            int pos = PaintLeft + (int)((slider.Position - XAxis.ViewStart) * xFactorToScreen);
            g.DrawLine(slider.LinePen, pos, 0, pos, Height - 1);
        }

        /// <summary>
        /// Routine that does the drawing of a given cache with the given graphic element.
        /// </summary>
        /// <param name="g">The graphic element used to do the drawing.</param>
        /// <param name="chartIndex">The index of the chart associated to the cache.</param>
        private void DrawCache(Graphics g, int chartIndex) {
            ChartData chart = charts[chartIndex];
            ChartData cache = selectionCache[chartIndex];

            if (!chart.Visible)
                return;

            ChartPoint[] points = cache.Points;
            int i;
            ChartPoint lastPoint = null;
            for (i = 0; i < points.Length; i++) {
                bool lastPointOfTheList = i + 1 == points.Length;
                
                // Draws the value at the current coordinates
                ChartPoint cp = points[i];
                // A blank point breaks the line: the next point starts a new segment instead of
                // joining the previous one.
                if (cp.IsBlank) {
                    lastPoint = null;
                    continue;
                }
                int x = (int)cp.X;
                int y = (int)cp.Y;
                // A dot is drawn when dots are enabled, and also for a final point that has no
                // previous point (alone or after a blank), because that point would draw no
                // segment and stay invisible.
                if (chart.DrawDots || (lastPointOfTheList && lastPoint == null)) {
                    this.DrawDot(g, chart, x, y);
                }

                // Draws the segment to the last point if the line style and the last point are valid
                if (chart.DrawSegments && lastPoint != null) {
                    int lastx = (int)lastPoint.X;
                    int lasty = (int)lastPoint.Y;
                    g.DrawLine(chart.Pen, lastx, lasty, x, y);
                }
                lastPoint = cp;
            }
        }

        /// <summary>
        /// Draws the shadow of a cache from a givne graph. A shadow only contains the lines but no ticks marks,
        /// it is drawn with a wider pen and is used to emphasize a graph located behind another one.
        /// </summary>
        /// <param name="g">The graphic object to use for drawing the shadow.</param>
        /// <param name="chartIndex">The index of the chart to use the shadow of.</param>
        private void DrawCacheShadow(Graphics g, int chartIndex) {
            // Same loop as DrawCache, but it draws no dots and uses highlightPen instead of the
            // chart's pen.
            ChartData chart = charts[chartIndex];
            ChartData cache = selectionCache[chartIndex];

            if (!chart.Visible)
                return;

            ChartPoint[] points = cache.Points;
            int i;
            ChartPoint lastPoint = null;
            for (i = 0; i < points.Length; i++) {
                bool lastPointOfTheList = i + 1 == points.Length;
                
                // Gets the value at the current coordinates
                ChartPoint cp = points[i];
                if (cp.IsBlank) {
                    lastPoint = null;
                    continue;
                }
                int x = (int)cp.X;
                int y = (int)cp.Y;

                // Computes the segment to the last point if the line style and the last point are valid
                if (chart.DrawSegments && lastPoint != null) {
                    int lastx = (int)lastPoint.X;
                    int lasty = (int)lastPoint.Y;
                    g.DrawLine(highlightPen, lastx, lasty, x, y);
                }
                lastPoint = cp;
            }
        }

        private void DrawDot(Graphics g, ChartData chart, int x, int y) {
            g.DrawRectangle(chart.Pen, x - 2, y - 2, 5, 5);
        }
        #endregion PAINTING

        #region IEVENTS
        private void UpdateChartControl() {
            // The cache is rebuilt under the same lock that SelectClosestChart takes, so hit
            // testing never reads a half-built cache.
            lock (this.chartDataLock) {
                this.UpdateCache();
                // After a view change, the hover state is recomputed from the current cursor
                // position, because the points may have moved under a still mouse.
                this.UpdateMouse();
                this.Invalidate();
                this.ComputeMarks();
            }
        }

        private void ChartControl_SizeChanged(object sender, EventArgs e) {
            this.UpdateChartControl();
        }

        private void ComputeMarks() {
            if ((object)xAxis != null) xAxis.ComputeMarks();
            if ((object)yAxis1 != null) yAxis1.ComputeMarks();
            if ((object)yAxis2 != null) yAxis2.ComputeMarks();
        }
        /// <summary>Gets a pointer to the X Axis of the chart.</summary>
        public ChartAxis XAxis { get { return this.xAxis; } }

        /// <summary>Gets a pointer to the first Y Axis of the chart.</summary>
        public ChartAxis YAxis1 { get { return this.yAxis1; } }

        /// <summary>Gets a pointer to the second Y Axis of the chart.</summary>
        public ChartAxis YAxis2 { get { return this.yAxis2; } }

        /// <summary>Gets the number of vertical sliders managed by the chart control.</summary>
        public int VerticalSlidersCount { get { return vSliders.Count; } }

        /// <summary>Gets the number of horizontal sliders managed by the chart control.</summary>
        public int HorizontalSlidersCount { get { return hSliders.Count; } }

        public int IndexOfVerticalSlider(ChartSlider s) {
            return vSliders.IndexOf(s);
        }
        public int IndexOfHorizontalSlider(ChartSlider s) {
            return hSliders.IndexOf(s);
        }

        public List<ChartSlider> VerticalSliders { get { return vSliders; } }
        public List<ChartSlider> HorizontalSliders { get { return hSliders; } }

        public Boolean LegendVisible {
            get { return legend.Visible; }
            set { legend.Visible = value; }
        }
        /// <summary>
        /// Event raised when the mouse enters the control.
        /// </summary>
        /// <param name="sender">The object that fired the event.</param>
        /// <param name="e">Additionnal information.</param>
        private void ChartControl_MouseEnter(object sender, EventArgs e) {
            // Will be done when moving
        }

        private void UpdateMouse() {
            if (InvokeRequired) {
                // This uses BeginInvoke, not Invoke, so the caller does not wait while holding
                // chartDataLock.
                BeginInvoke(new MethodInvoker(() => {
                    UpdateMouse_delegate();
                }));
            }
            else {
                UpdateMouse_delegate();
            }
        }
        private void UpdateMouse_delegate() {
            Point screenLoc = Cursor.Position;
            Point localLoc = this.PointToClient(screenLoc);
            if (!this.ClientRectangle.Contains(localLoc)) {
                this.MouseHasLeft();
            }
            else {
                this.MouseHasMoved(localLoc);
            }
        }

        private void ChartControl_MouseLeave(object sender, EventArgs e) {
            MouseHasLeft();
        }

        private void MouseHasLeft() {
            tooltip.Visible = false;
            this.highlightedChart = -1;
            this.highlightedPoint = null;
            this.interpolatedPoint = null;
            this.Invalidate();
        }

        private void ChartControl_MouseMove(object sender, MouseEventArgs e) {
            this.MouseHasMoved(e.Location);
        }

        private void MouseHasMoved(Point p) {
            int prevHighlightedChart = highlightedChart;
            // This sets highlightedChart and highlightedPoint as side effects and writes the
            // interpolated point straight into its field.
            this.SelectClosestChart(p, out interpolatedPoint);
            if (highlightedChart == -1) {
                tooltip.Visible = false;
            }
            else {
                ChartData chart = charts[highlightedChart];
                // The chart name is only updated when the hovered chart changes.
                if (prevHighlightedChart != highlightedChart) {
                    tooltip.ChartName = chart.Name;
                }
                int x, y;
                ChartAxis axis = this.yAxisOf(chart);
                // An exact point shows "=", while interpolated or free cursor positions show "≈"
                // and are converted back from screen pixels to chart values.
                if ((object)highlightedPoint != null) {
                    tooltip.X = String.Format("{0} = {1}", xAxis.Title, XAxis.ToString(highlightedPoint.X));
                    tooltip.Y = String.Format("{0} = {1}", axis.Title, axis.ToString(highlightedPoint.Y));
                    x = xAxis.ChartToScreen(highlightedPoint.X);
                    y = axis.ChartToScreen(highlightedPoint.Y);
                }
                else if ((object)interpolatedPoint != null) {
                    // The interpolated point is in screen coordinates and is rounded to whole
                    // pixels before it is converted back.
                    x = (int)Math.Round(interpolatedPoint.X);
                    y = (int)Math.Round(interpolatedPoint.Y);
                    tooltip.X = String.Format("{0} ≈ {1}", xAxis.Title, XAxis.ToString( xAxis.ScreenToChart(x) ));
                    tooltip.Y = String.Format("{0} ≈ {1}", axis.Title, axis.ToString( axis.ScreenToChart(y)) );
                }
                else {
                    x = p.X;
                    y = p.Y;
                    tooltip.X = String.Format("{0} ≈ {1}", xAxis.Title, XAxis.ToString( xAxis.ScreenToChart(x) ));
                    tooltip.Y = String.Format("{0} ≈ {1}", axis.Title, axis.ToString( axis.ScreenToChart(y)) );
                }
                this.SetTooltipLocation(x, y);
                tooltip.Visible = true;
            }
            // When the tooltip overlaps the legend, the legend is moved using the center of the
            // overlap area.
            if (tooltip.Visible && legend.Visible) {
                if (legend.Bounds.IntersectsWith(tooltip.Bounds)) {
                    Rectangle rect = new Rectangle(legend.Location, legend.Size);
                    rect.Intersect(tooltip.Bounds);
                    int borderX = rect.X + rect.Width / 2;
                    int borderY = rect.Y + rect.Height / 2;
                    legend.Relocate(borderX, borderY);
                }
            }
            this.Invalidate();
        }

        /// <summary>
        /// Sets the relative location of the tooltip regarding to the indicated x and y location.
        /// This routine optimizes the location of the tooltip window by avoiding it overlaps the position
        /// of the mouse cursor.
        /// </summary>
        /// <param name="x">The x coordinate where to set the mouse tooltip to.</param>
        /// <param name="y">The y coordinate where to set the mouse tooltip to.</param>
        private void SetTooltipLocation(int x, int y) {
            // A 10 px gap is added to the tooltip size. The side flags are sticky: they only flip
            // when the tooltip would cross a control edge, so the tooltip does not jump on every
            // move. For example, an 80 px tooltip needs 90 px, so at x = 50 it goes to the right.
            int tooltipWidth = tooltip.Width + 10;
            int tooltipHeight = tooltip.Height + 10;
            if (x - tooltipWidth < 0) {
                tooltipOnTheLeft = false;
            }
            else if (x + tooltipWidth > this.Width) {
                tooltipOnTheLeft = true;
            }
            if (tooltipOnTheLeft) {
                x -= tooltipWidth;
            }
            else {
                x += 10;
            }
            if (y - tooltipHeight < 0) {
                tooltipOnTheTop = false;
            }
            else if (y + tooltipHeight > this.Height) {
                tooltipOnTheTop = true;
            }
            if (tooltipOnTheTop) {
                y -= tooltipHeight;
            }
            else {
                y += 10;
            }
            tooltip.Location = new Point(x, y);
        }

        /// <summary>
        /// Called when the mouse is moved over the application to a new pos. This routine then determines
        /// if this position is a point or part of a point and chart that need to be highlighted. In such case
        /// the chart that is accessed is hilighted on all its points, and the curve are drawn on top of all
        /// the others so the user can verify over which curve the mouse is.
        /// </summary>
        /// <param name="mouseCursor">The location of the mouse cursor.</param>
        /// <param name="closestPoint">The interpolated point near the cursor, or null.</param>
        private void SelectClosestChart(Point mouseCursor, out ChartPoint closestPoint) {
            // A chart counts as a hit when its cache lies within 5 px of the cursor. Hidden charts
            // are skipped.
            lock (chartDataLock) {
                Int32 bestChart = -1;
                Boolean highlightedChartAlreadyFound = false;
                Int32 prevHighlightedChart = this.highlightedChart;
                Int32 bestPoint = -1;
                closestPoint = null;

                // Sets the point as null by default
                highlightedPoint = null;

                // Verifies all the cache to make sure the point is in one of them
                for (int i = 0; i < selectionCache.Count; i++) {
                    if (!charts[i].Visible)
                        continue;
                    ChartPoint cursorInPoint = null;
                    // bestPoint is the index of a real cached point near the cursor, or -1 when
                    // only a segment is near. In that case cursorInPoint holds the screen position
                    // on the segment.
                    if (selectionCache[i].IsNear(mouseCursor, 5, out bestPoint, out cursorInPoint)) {
                        // If the current highlighted chart is the curren cache, it has
                        // the priority over the other ones
                        if (i == this.highlightedChart) {
                            highlightedChartAlreadyFound = true;

                            // If the point is NOT interpolated, one of our cached point is near the
                            // location of the mouse, and we have to store it in the tooltip and
                            // highlight it
                            if (bestPoint != -1) {
                                highlightedPoint = charts[i].SelectedPoints[bestPoint];
                                closestPoint = null;
                            }
                            else {
                                highlightedPoint = null;
                                closestPoint = cursorInPoint;
                            }
                            break;
                        }
                        else {
                            // Otherwise the first visible chart in list order that is hit becomes
                            // the candidate.
                            if (bestChart == -1) {
                                if (bestPoint != -1) {
                                    highlightedPoint = charts[i].SelectedPoints[bestPoint];
                                }
                                else {
                                    closestPoint = cursorInPoint;
                                }
                                bestChart = i;
                            }
                        }
                    }
                }

                // If we already had a current chart, preserve it even if we are still in another curve
                if (!highlightedChartAlreadyFound) {
                    this.highlightedChart = bestChart;
                }
            }
        }
        #endregion IEVENTS

        #region CROSSHAIR
        public Boolean EnableXCrosshair {
            get { return xCrosshairEnabled; }
            set {
                xCrosshairEnabled = value;
                Invalidate();
            }
        }

        public Boolean EnableYCrosshair {
            get { return yCrosshairEnabled; }
            set {
                yCrosshairEnabled = value;
                Invalidate();
            }
        }

        private void DrawCrosshair(Graphics g) {
            Point cursor = Cursor.Position;
            cursor = PointToClient(cursor);
            if (cursor.X >= 0 && cursor.X < Width) {
                if (xCrosshairEnabled) {
                    // With no chart highlighted, the crosshair spans the whole control. Otherwise
                    // the horizontal line runs from the cursor toward the side of the axis the
                    // chart uses (left for yAxis1, right for yAxis2), and the vertical line runs
                    // down to the bottom.
                    if (highlightedChart == -1)
                        g.DrawLine(crosshairPen, 0, cursor.Y, this.Width, cursor.Y);
                    else {
                        ChartAxis axis = this.yAxisOf(charts[highlightedChart]);
                        if (axis == yAxis1)
                            g.DrawLine(crosshairPen, 0, cursor.Y, cursor.X, cursor.Y);
                        else
                            g.DrawLine(crosshairPen, cursor.X, cursor.Y, this.Width, cursor.Y);
                    }
                }
            }
            if (cursor.Y >= 0 && cursor.Y < Height) {
                if (yCrosshairEnabled) {
                    if (highlightedChart == -1)
                        g.DrawLine(crosshairPen, cursor.X, 0, cursor.X, this.Height);
                    else {
                        g.DrawLine(crosshairPen, cursor.X, cursor.Y, cursor.X, this.Height);
                    }
                }
            }
        }
        #endregion CROSSHAIR

        #region INITIALIZATION
        /// <summary>
        /// The components of the control.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Performs the cleaning of all resources used by the control.
        /// </summary>
        /// <param name="disposing">Tells if we are actually disposing the component.</param>
        protected override void Dispose(bool disposing) {
            // Disposal is sent to the UI thread when needed. After base disposal, the public
            // events are cleared so subscribers are no longer referenced.
            if (InvokeRequired) {
                Invoke(new MethodInvoker(() => {
                    if (disposing && (components != null)) {
                        components.Dispose();
                    }
                    base.Dispose(disposing);
                    ViewChanged = null;
                    SliderAdded = null;
                    SliderRemoved = null;
                }));
            }
            else {
                if (disposing && (components != null)) {
                    components.Dispose();
                }
                base.Dispose(disposing);
                ViewChanged = null;
                SliderAdded = null;
                SliderRemoved = null;
            }
        }

        /// <summary>
        /// Handles the initialization of the component when we put it in a designer for example.
        /// </summary>
        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // ChartControl
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Cursor = System.Windows.Forms.Cursors.Cross;
            this.MouseLeave += new System.EventHandler(this.ChartControl_MouseLeave);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ChartControl_MouseMove);
            this.SizeChanged += new System.EventHandler(this.ChartControl_SizeChanged);
            this.MouseEnter += new System.EventHandler(this.ChartControl_MouseEnter);
            this.ResumeLayout(false);
        }
        #endregion INITIALIZATION
    }
}
