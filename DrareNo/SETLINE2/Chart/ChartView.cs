using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Threading;

namespace DrareNo.SETLINE2.Chart
{
	/// <summary>
	/// Summary description for ChartView.
	/// </summary>
	public class ChartView : Control
	{
		/// <summary>
		/// Combined with the axis' own Decimals through Math.Max, so this can only add label
		/// digits, never remove them.
		/// </summary>
		private int xDecimalPlaces = 0; //used to keep additional decimal places
		private int yDecimalPlaces = 0; 

		//reserved places for the title in pixels
		private const int ReservedTop = 30, ReservedBottom = 35;

		private ChartControl chartControl = null;
		private List<ChartViewIcon> xIcons = new List<ChartViewIcon>();
		private List<ChartViewIcon> yIcons = new List<ChartViewIcon>();

		private Color y1Color = Color.Black, y2Color = Color.Black, xColor = Color.Black;

		private string title = null;
		private bool yAxis1Visible = true;
		private bool yAxis2Visible = false;

		private Brush controlBackgroundBrush;

		protected readonly Thread createdBy;

		/// <summary>
		/// Event to inform listeners about a new chart contron added to the view
		/// </summary>
		public event System.EventHandler ChartControlAdded;
		/// <summary>
		/// Event to inform listeners about a chart control bein removed from the view
		/// </summary>
		public event System.EventHandler ChartControlRemoved;

		/// <summary>
		/// Constructs default chart view
		/// </summary>
		public ChartView() : this( new ChartControl() )
		{
			// Only the public constructor owns the chart control it creates, so only this path
			// registers disposal of it.
			this.Disposed += new EventHandler(DisposeChartControl);
		}
		/// <summary>
		/// Constructs a chartview object for a given chart control
		/// </summary>
		/// <param name="cc"></param>
		private ChartView(ChartControl cc)
		{
			// Stored, but not read anywhere in the code shown.
			this.createdBy = Thread.CurrentThread;

			// Add runs UpdateSize before InitializeComponent, so the size handlers are not wired
			// yet. The icon lists must already be initialized, which the field initializers
			// guarantee.
			this.Add( cc );
			
			this.DoubleBuffered = true;
			
			this.controlBackgroundBrush = new SolidBrush(this.BackColor);

			//components
            this.InitializeComponent();

			this.Disposed += new EventHandler(ChartView_Disposed);
		}


		private void DisposeChartControl(object sender, EventArgs e)
		{
			if (this.chartControl != null)
			{
				this.chartControl.Dispose();
			}
		}
		protected virtual void ChartView_Disposed(object sender, EventArgs e)
		{
			// Clearing the events drops listener references, so subscribers are not kept alive by
			// a disposed view.
			this.ChartControlAdded = null;
			this.ChartControlRemoved = null;

			foreach (ChartViewIcon icon in xIcons)
			{
				icon.Dispose();
			}
			foreach (ChartViewIcon icon in yIcons)
			{
				icon.Dispose();
			}
			xIcons.Clear();
			yIcons.Clear();

			if (this.controlBackgroundBrush != null)
			{
				this.controlBackgroundBrush.Dispose();
			}
		}
		/// <summary>
		/// Property to get / set title of the chart view
		/// </summary>
		public string Title {
			get { return this.title; }
			set {
				this.title = value;
				this.Invalidate();
			}
		}
		/// <summary>
		/// Property to get / set the X axis title
		/// </summary>
		public string XTitle {
			get { return this.chartControl.XAxis.Title;}
			set { 
				// Only an actual change triggers a repaint. string.Compare treats null as less
				// than any string, so null can be compared safely.
				if (string.Compare(this.chartControl.XAxis.Title, value) != 0)
				{
					this.chartControl.XAxis.Title = value;
					this.Invalidate();
				}
			}
		}
		/// <summary>
		/// Property to get / set the left Y axis title
		/// </summary>
		public string YTitle {
			get { return chartControl.YAxis1.Title; }
			set { 
				if (string.Compare(chartControl.YAxis1.Title, value) != 0)
				{
					this.chartControl.YAxis1.Title = value;
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Color to paint left Y axis with
		/// </summary>
		public Color Y1Color {
			get { return this.y1Color; }
			set { 
				this.y1Color = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Color to paint right Y axis with
		/// </summary>
		public Color Y2Color {
			get { return this.y2Color; }
			set { 
				this.y2Color = value;
				this.Invalidate();
			}
		}
		/// <summary>
		/// Property to return the x axis instance of the chart control
		/// </summary>
		public ChartAxis XAxis {
			get { return this.chartControl.XAxis; }
		}
		/// <summary>
		/// Property to return the left Y axis instance of the chart control
		/// </summary>
		public ChartAxis YAxis1 {
			get { return this.chartControl.YAxis1; }
		}
		/// <summary>
		/// Property to return the right Y axis instance of the chart control
		/// </summary>
		public ChartAxis YAxis2 {
			get { return this.chartControl.YAxis2; }
		}
		/// <summary>
		/// Method to return the respective Y axis for the given slider
		/// </summary>
		/// <param name="o"></param>
		/// <returns></returns>
		private ChartAxis yAxisOf(object o) {
			// Every slider maps to the left axis, whatever the argument is.
			return this.chartControl.YAxis1;
		}
		#region Icons
		/// <summary>
		/// Method to add an icon to this view
		/// </summary>
		/// <param name="icon"></param>
		public void Add(ChartViewIcon icon) {
			// A horizontal slider marks a Y value, so it is laid out along the Y axis list, and
			// the reverse holds for the X list.
			if (icon.IsSliderHorizontal) {
				this.yIcons.Add(icon);
                if (icon is ChartViewActuator) {
					//actuator!
					icon.Cursor = Cursors.SizeNS;
					icon.MouseMove += new MouseEventHandler(this.yActuator_MouseMove);
                }
				icon.SliderPositionChanged += new EventHandler(this.cs_HorizontalSliderLocationChanged);
				// Calling the handler once positions the new icon right away, without waiting for
				// its first move.
				this.cs_HorizontalSliderLocationChanged(icon, EventArgs.Empty);
            } else {
				this.xIcons.Add(icon);
				if (icon is ChartViewActuator) {
					//actuator!
					icon.Cursor = Cursors.SizeWE;
					icon.MouseMove += new MouseEventHandler(this.xActuator_MouseMove);
				}
				icon.SliderPositionChanged += new EventHandler(this.cs_VerticalSliderLocationChanged);
				this.cs_VerticalSliderLocationChanged(icon, EventArgs.Empty);
			}
			this.Controls.Add(icon);
		}

		private void xActuator_MouseMove(object sender, MouseEventArgs e) {
			if (e.Button == MouseButtons.Left) {
				ChartViewActuator actuator = (ChartViewActuator)sender;
				// e is relative to the actuator, so adding its location turns it into view
				// coordinates before converting to chart units.
				int xx = actuator.Location.X + e.X;
				decimal x = this.XAxis.ScreenToChart(xx);
				// The value is clamped to the visible range, so a drag can never place the slider
				// outside the view.
				if (x < this.XAxis.ViewStart) {
					x = this.XAxis.ViewStart;
                } else if (x > this.XAxis.ViewEnd) {
					x = this.XAxis.ViewEnd;
				}
				actuator.SliderPosition = x;
			}			
		}
		private void yActuator_MouseMove(object sender, MouseEventArgs e) {
			if (e.Button == MouseButtons.Left) {
				ChartViewActuator actuator = (ChartViewActuator)sender;
				ChartAxis AxisY = this.yAxisOf(actuator);
				int yy = actuator.Location.Y + e.Y;
				decimal y = AxisY.ScreenToChart(yy);
				if (y < AxisY.ViewStart) {
					y = AxisY.ViewStart;
				} else if (y > AxisY.ViewEnd) {
					y = AxisY.ViewEnd;
				}
				actuator.SliderPosition = y;
			}
		}
		#endregion
		#region Chartcontrols
		/// <summary>
		/// Method to add a chartcontrol to the view
		/// </summary>
		/// <param name="cc"></param>
		private void Add(ChartControl cc)
		{
			this.chartControl = cc;
			if (this.chartControl != null)
			{
				this.UpdateSize();
				this.Controls.Add(this.chartControl);
				this.chartControl.ViewChanged += new EventHandler(this.chartControl_ViewChanged);
				this.OnChartControlAdded();
			}
		}
		#endregion
		#region Slider handling
		private void cs_HorizontalSliderLocationChanged(object sender, EventArgs e)
		{

			ChartViewIcon s = (ChartViewIcon)sender;

			UpdateYIconLocation( s );
		}
		private void cs_VerticalSliderLocationChanged(object sender, EventArgs e)
		{

			ChartViewIcon s = (ChartViewIcon)sender;

			UpdateXIconLocation( s );
		}

		private void UpdateXIconLocation(ChartViewIcon icon) {
			// Icons may report moves from another thread. Location may only be set on the UI
			// thread, so the work is marshalled there.
			if (icon.InvokeRequired) {
				icon.BeginInvoke(new MethodInvoker(delegate {
					this.UpdateXIconLocation_delegate(icon);
				}));
			}else {
				this.UpdateXIconLocation_delegate( icon );
			}
		}
		private void UpdateYIconLocation(ChartViewIcon icon) {
			if (icon.InvokeRequired) {
				icon.BeginInvoke(new MethodInvoker(delegate {
					this.UpdateYIconLocation_delegate(icon);
				}));
			}else {
				this.UpdateYIconLocation_delegate( icon );
			}
		}


		private void UpdateXIconLocation_delegate(ChartViewIcon icon) {
			int ICON_SHIFT = 5;
			int myIconIndex = xIcons.IndexOf(icon);
			int shiftW = xIcons.Count;
			// Centres the icon on the slider X. HalfHeight is used as the offset, which assumes
			// the icon is square.
			int x = this.ReservedLeft + XAxis.ChartToScreen(icon.SliderPosition) - icon.HalfHeight;
			// Icons sit in the bottom margin. The extra stagger is myIconIndex*5/count, which
			// stays below 5 px, so min with index*20 never changes it. For example, 3 icons give
			// offsets of 0, 1 and 3.
			int y = this.Height - ChartView.ReservedBottom + ChartView.ReservedTop/3 + Math.Min(myIconIndex * 20, myIconIndex*ICON_SHIFT/shiftW);
			icon.Location = new Point(x, y); 
			icon.Invalidate();

		}
		private void UpdateYIconLocation_delegate(ChartViewIcon icon) {
			int minWidth = this.ReservedLeft - ChartView.ReservedTop/3 - 20;
            ChartAxis yAxis = this.yAxisOf(icon);
			int x = minWidth;
			int y = ChartView.ReservedTop + yAxis.ChartToScreen(icon.SliderPosition) - icon.HalfHeight;

			//now we need to check if there are any sliders on the local scale at xPosition > x, and if yes, we need
			//to move icon backwardss
			int n = this.yIcons.Count;
			// n is at least 1 here, because the icon is already in yIcons before the first call.
			// Example: minWidth 37 and 3 icons give step = min(20, 12) = 12.
			int step = Math.Min(20, minWidth/n);

			//recalc xPosition of my icon
			foreach (ChartViewIcon testIcon in this.yIcons) {
				if (testIcon == icon) {
					//skip myself
				} else {
					if (testIcon.Intersects(x, y, icon)) {
						x -= step;
					}
				}
			}
			icon.Location = new Point(x, y); 
			icon.Invalidate();
		}
		#endregion


		/// <summary>
		/// Method to remove a chart control from the view
		/// </summary>
		/// <param name="cc"></param>
		private void Remove(ChartControl cc)
		{
			if (this.chartControl != null)
			{
                this.chartControl.ViewChanged -= new EventHandler(this.chartControl_ViewChanged);
                this.Controls.Remove(this.chartControl);
                this.OnChartControlRemoved();
                this.chartControl = null;
			}
		}
		public ChartControl ChartControl
		{
			get { return this.chartControl; }
		}
		private	void OnChartControlAdded()
		{
			if (this.ChartControlAdded != null)
			{
				this.ChartControlAdded( this.ChartControl, EventArgs.Empty );
			}
		}
		private void OnChartControlRemoved()
		{
			if (this.ChartControlRemoved != null)
			{
				this.ChartControlRemoved( this.ChartControl, EventArgs.Empty );
			}
		}

		private void chartControl_ViewChanged(object sender, EventArgs e)
		{
			this.UpdateSize();
		}

		private int ReservedLeft {
            // A visible Y axis widens the margin by 60 px for its labels. Example: 30 + 60 = 90.
            get { return this.yAxis1Visible ? ReservedTop + 60 : ReservedTop; }
        }
		private int ReservedRight {
            get { return this.yAxis2Visible ? ReservedTop + 60 : ReservedTop; }
        }
		protected override void OnPaint(PaintEventArgs pe)
		{
			Graphics g = pe.Graphics;
			
			//title
			if (this.title != null)
			{
				SizeF textSize;
				string s = this.title;
				using( Font f = FontToolkit.AppropriateFont(g, 5,100,
					new Size(this.chartControl.Width,ReservedTop), s, this.Font, out textSize)){
					using (SolidBrush b = new SolidBrush(xColor))
					{
						// The title is centred over the plot and its baseline sits at ReservedTop
						// (30).
						PointF p = new PointF(ReservedLeft + (this.chartControl.Width - textSize.Width) / 2.0F , 30 - textSize.Height);
						g.DrawString(s, f, b, p);
					}
				}
			}

			//three axis
			this.PaintXAxis(g);
			if (this.yAxis1Visible) {
                this.PaintYAxis1(g);
			}
			if (this.yAxis2Visible) {
                this.PaintYAxis2(g);
			}

			base.OnPaint(pe);
		}

		private void PaintXAxis(Graphics g)
		{
			using(Pen pen = new Pen(xColor)) {
				
				if ( ! this.yAxis2Visible ) {
					// X-axis title
					string s = this.XTitle;
					if ( s != null ) {
						SizeF textSize;
						using ( Font f = FontToolkit.AppropriateFont(g, 5, 100, 
							  new Size(this.chartControl.Height,20), s, this.Font, out textSize))
						{
							float width = this.ReservedLeft + this.chartControl.Width;
							float height = ChartView.ReservedTop + this.chartControl.Height + 5; 
							PointF p = new PointF(0,0); 
							// The title is drawn rotated at the bottom-right corner of the plot.
							// The transform is undone in reverse order so that later drawing is
							// not skewed.
							g.TranslateTransform(width, height);
							g.RotateTransform(-90);
							g.DrawString(s, f, pen.Brush, p);
							g.RotateTransform(90);
							g.TranslateTransform(-width, -height);
						}
					}
				}

				//axis
				int heigth = this.Height-ReservedBottom;
                g.DrawLine( pen, ReservedLeft, heigth, this.Width - ReservedRight , heigth);
			}
			if (this.chartControl.XAxis != null)
			{
				foreach (ChartPoint cp in chartControl.XAxis.Marks)
				{
					// For axis marks, X holds the value and Y holds the pixel offset within the
					// chart control.
					int x = (int)Math.Floor(this.ReservedLeft + cp.Y) + chartControl.Padding.Left;
					this.PaintXText(g, cp.X, x);
				}
			}
		}
		private void PaintXText(Graphics g, decimal value, int x)
		{
			using (Pen pen = new Pen(xColor)) {
				int heigth = this.Height-ReservedBottom;
				g.DrawLine(pen, x, heigth, x, heigth+10); //lines

				//value
				SizeF textSize;
				string s = this.XAxis.ToString(value, this.XMarksDecimals);
				using (Font f = FontToolkit.AppropriateFont(g, 5, 100, 
						   ChartViewBox.LABEL_SIZE, s, this.Font, out textSize)) {
					PointF p = new PointF( x - textSize.Width / 2, (float)(heigth + 10));
					g.DrawString(s, f, pen.Brush, p);
				}
			}
		}

		private void PaintYAxis1(Graphics g)
		{
			string s = this.YTitle;
			using(Pen pen = new Pen(y1Color)) {
				
				// Y1 axis title
				if ( s != null ) {
					SizeF textSize;
					using ( Font f = FontToolkit.AppropriateFont(g, 5, 100,
							new Size(this.chartControl.Width,20), s, this.Font, out textSize))
					{
						PointF p = new PointF(ReservedLeft -5, 30 - textSize.Height);
						g.DrawString(s, f, pen.Brush, p);
					}
				}

				//axis line
				int x = ReservedLeft - 1;
				g.DrawLine( pen, x, ReservedTop, x , this.Height - ReservedBottom);
			}
			foreach (ChartPoint cp in chartControl.YAxis1.Marks)
			{
				// The pixel offset is measured upward from the bottom of the plot.
				int y = (int)Math.Floor((this.Height - ReservedBottom) - cp.Y) - chartControl.Padding.Bottom;
				PaintY1Text(g, cp.X, y);
			}
		}
		private void PaintYAxis2(Graphics g) {
			string s = this.chartControl.YAxis2.Title;
			using (Pen pen = new Pen(y2Color)) {
				// Y2 axis title
				if ( s != null ) {
					SizeF textSize;
					using ( Font f = FontToolkit.AppropriateFont(g, 5, 100,
								new Size(this.chartControl.Width,20), s, this.Font, out textSize))
					{
						PointF p = new PointF(this.Width - ReservedRight - textSize.Width + 5, 30 - textSize.Height);
						g.DrawString(s, f, pen.Brush, p);
					}
				}

				//axis line
				int x = this.Width - ReservedRight;
				g.DrawLine( pen, x, ReservedTop, x , this.Height - ReservedBottom);
				
			}
			foreach (ChartPoint cp in chartControl.YAxis2.Marks)
			{
				int y = (int)Math.Floor((this.Height - ReservedBottom) - cp.Y) - chartControl.Padding.Bottom;
				PaintY2Text(g, cp.X, y);
			}
		}
		private void PaintY1Text(Graphics g, decimal value, int y)
		{
			using (Pen pen = new Pen(y1Color)) {
				int x = ReservedLeft - 1;
				g.DrawLine(pen, x, y, x-10, y); //lines
				//value
				SizeF textSize;
				string s = value.ToString( "F" + this.YMarksDecimals);
				using (Font f = FontToolkit.AppropriateFont(g, 5, 100, 
						   ChartViewBox.LABEL_SIZE, s, this.Font, out textSize)) {

					PointF p = new PointF( x - 10 - textSize.Width, y - textSize.Height / 2);
					g.DrawString(s, f, pen.Brush, p);
				}
			}
		}
		private void PaintY2Text(Graphics g, decimal value, int y) {
			using (Pen pen = new Pen(y2Color)) {
				int x = this.Width - ReservedRight;
				g.DrawLine(pen, x, y, x+10, y); //lines
				//value
				SizeF textSize;
				// Y2 labels reuse the left axis' decimals.
				string s = value.ToString( "F" + this.YMarksDecimals);
				using (Font f = FontToolkit.AppropriateFont(g, 5, 100, 
						   ChartViewBox.LABEL_SIZE, s, this.Font, out textSize)) {

					PointF p = new PointF( x + 10, y - textSize.Height / 2);
					g.DrawString(s, f, pen.Brush, p);
				}
			}
		}
		private void ChartView_SizeChanged(object sender, EventArgs e)
		{
			this.UpdateSize();
		}

		private void UpdateSize() {
			this.chartControl.Location = new Point(ReservedLeft, ReservedTop);
			// With a small control this can give a negative size.
			this.chartControl.Size = new Size(Width - ReservedLeft - ReservedRight, Height - ReservedBottom - ReservedTop);
			
			//move our icons
			foreach (ChartViewIcon icon in xIcons) {
				this.UpdateXIconLocation(icon);
			}
			foreach (ChartViewIcon icon in yIcons) {
				this.UpdateYIconLocation(icon);
			}
			this.Invalidate();
		}
		/// <summary>
		/// Property to get / set the x axis decimal places to be displayed (max 3)
		/// </summary>
		public int XDecimalPlaces {
			get { return this.xDecimalPlaces; }
			set {
				if (this.xDecimalPlaces != value)
				{
					this.xDecimalPlaces = value;
					this.Invalidate();
				}
			}
		}
		/// <summary>
		/// Property to get / set the Y axis decimal places to be displayed (max 3)
		/// </summary>
		public int YDecimalPlaces {
			get { return this.yDecimalPlaces; }
			set {
				if (this.yDecimalPlaces != value)
				{
					this.yDecimalPlaces = value;
					this.Invalidate();
				}
			}
		}
		/// <summary>
		/// Method to get the visible marks of the chart
		/// </summary>
		private int XMarksDecimals {
			get { return Math.Max(this.chartControl.XAxis.Decimals, this.xDecimalPlaces); }
		}
		private int YMarksDecimals {
			get { return Math.Max(this.chartControl.YAxis1.Decimals, this.yDecimalPlaces); }
		}
		/// <summary>
		/// Method to remove all the vertieal sliders currently attached to the view
		/// </summary>
		public void RemoveAllVerticalSliders() {
			//we need to clone the vertical sliders first
			ChartSlider[] sliders = new ChartSlider[this.ChartControl.VerticalSlidersCount];
			// The sliders are copied first because Remove changes the collection that would
			// otherwise be enumerated.
			this.ChartControl.VerticalSliders.CopyTo(sliders);
			foreach (ChartSlider slider in sliders) {
				this.ChartControl.Remove(slider);
            }
		}
		/// <summary>
		/// Property to check / enable the visibility of the left Y-axis
		/// </summary>
		public bool YAxisVisible {
			get { return this.YAxis1Visible; }
			set {
				this.YAxis1Visible = value;
			}
		}
		/// <summary>
		/// Property to get /set the visibility of the left Y-axis
		/// </summary>
		public bool YAxis1Visible {
			get { return this.yAxis1Visible;  }
			set {	
                this.yAxis1Visible = value; 
                this.UpdateSize();
            }
		}
		/// <summary>
		/// Property to get/set the visibility of the right Y-axis
		/// </summary>
		public bool YAxis2Visible {
			get { return this.yAxis2Visible; }
			set { 
				this.yAxis2Visible = value;
				this.UpdateSize();
			}
		}

		#region Component Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null ) {
				components.Dispose();
			}
			// The chart control is disposed here and also by DisposeChartControl. The second call
			// finds the field null because of this method, or Dispose on it runs again harmlessly.
			base.Dispose( disposing );
			
			if (this.chartControl != null) {
				this.chartControl.Dispose();
				this.chartControl = null;
			}
			
			if (this.controlBackgroundBrush != null) {
                this.controlBackgroundBrush.Dispose();
				this.controlBackgroundBrush = null;
			}

			foreach (ChartViewIcon icon in xIcons) {
				icon.Dispose();
			}
			xIcons.Clear();
			foreach (ChartViewIcon icon in yIcons) {
				icon.Dispose();
			}
			yIcons.Clear();
		}
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// ChartView
			// 
			this.MouseLeave += new System.EventHandler(this.ChartView_MouseLeave);
			this.SizeChanged += new System.EventHandler(this.ChartView_SizeChanged);
			this.MouseEnter += new System.EventHandler(this.ChartView_MouseEnter);
			this.ResumeLayout(false);

		}
		#endregion

		private void ChartView_MouseLeave(object sender, EventArgs e)
		{
			Point p = new Point(Cursor.Position.X, Cursor.Position.Y);
			Point pp = this.PointToClient( p );
			// Leaving the view onto one of its own child areas outside the plot, such as the
			// margins with icons, keeps the actuators shown.
			if ( this.ClientRectangle.Contains(pp) ) {
				if (!this.chartControl.Bounds.Contains(pp)) {
					return;
				}
			}
			foreach (ChartViewIcon icon in xIcons) {
                if (icon is ChartViewActuator) {
					icon.Visible = false;
                }
            }
			foreach (ChartViewIcon icon in yIcons) {
				if (icon is ChartViewActuator) {
					icon.Visible = false;
				}
			}
		}

		private void ChartView_MouseEnter(object sender, EventArgs e)
		{
			foreach (ChartViewIcon icon in xIcons) {
				if (icon is ChartViewActuator) {
					// Actuators reappear only when their slider line is visible.
					icon.Visible = icon.Slider.LineVisible;
                }
			}
			foreach (ChartViewIcon icon in yIcons) {
				if (icon is ChartViewActuator) {
					icon.Visible = icon.Slider.LineVisible;
				}
			}
		}
	}
}
