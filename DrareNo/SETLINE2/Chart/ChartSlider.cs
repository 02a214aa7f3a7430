/*
 * Holds one chart guide line: a decimal position, an orientation flag fixed at construction, and
 * the pen and visibility used to draw it. Each setter raises its own position, style or visibility
 * event only when the value changes, so subscribers get no redundant notifications. Dispose
 * removes all subscribers from the three events.
 */
using System;
using System.Drawing;

namespace DrareNo.SETLINE2.Chart
{
	public class ChartSlider : IDisposable
	{
		public event EventHandler SliderPositionChanged;
		public event EventHandler SliderStyleChanged;
		public event EventHandler SliderVisibleChanged;

		////////////////////////////////////////////////////////////////
		// SLIDER VALUE
		////////////////////////////////////////////////////////////////
		private decimal position;

		/// <summary>
		/// True means horizontal: IsHorizontal returns it directly and IsVertical returns its
		/// negation, and it cannot change after construction.
		/// </summary>
		private readonly bool orientation;


		private Pen linePen;

		public ChartSlider(bool orientation)
			: this(orientation, decimal.Zero)
		{ }
		public ChartSlider(bool orientation, decimal position)
		{
			this.orientation = orientation;
			this.position = position;
			// Each slider gets its own gray pen, dashed 2 on and 2 off, measured in multiples of
			// the pen width.
			this.linePen = new Pen(Color.Gray);
			this.linePen.DashPattern = new[] { 2f, 2f };
		}

		public decimal Position
		{
			get { return position; }

			set
			{
				if (this.position != value)
				{
					position = value;
					OnSliderPositionChanged();
				}
			}
		}

		public bool IsHorizontal => orientation;

		public bool IsVertical => !orientation;

		protected void OnSliderPositionChanged()
		{
			if (SliderPositionChanged != null)
				SliderPositionChanged(this, EventArgs.Empty);
		}

		////////////////////////////////////////////////////////////////
		// SLIDER LINE STYLE
		////////////////////////////////////////////////////////////////
		public Pen LinePen
		{
			get { return this.linePen; }
			set
			{
				// Reference comparison: a new pen with identical settings still raises
				// SliderStyleChanged, while changing properties on the current pen raises nothing.
				if (!ReferenceEquals(this.linePen, value))
				{
					this.linePen = value;
					OnSliderStyleChanged();
				}
			}
		}


		private bool lineVisible = true;
		public bool LineVisible
		{
			get { return lineVisible; }
			set
			{
				if (this.lineVisible != value)
				{
					this.lineVisible = value;
					OnSliderVisibleChanged();
				}
			}
		}
		protected void OnSliderStyleChanged()
		{
			if (SliderStyleChanged != null)
				SliderStyleChanged(this, EventArgs.Empty);
		}

		protected void OnSliderVisibleChanged()
		{
			if (SliderVisibleChanged != null)
				SliderVisibleChanged(this, EventArgs.Empty);
		}
		public virtual void Dispose()
		{
			SliderPositionChanged = null;
			SliderStyleChanged = null;
			SliderVisibleChanged = null;
		}

	}
}
