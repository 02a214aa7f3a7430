/*
 * Describes a filled region bounded by two sliders, reporting the smaller and larger slider
 * position and taking its orientation from the first slider alone. Setting the brush or fill
 * method raises BandStyleChanged, and setting visibility raises BandVisibleChanged, each only when
 * the value differs. Dispose detaches every subscriber from both events.
 */
using System;
using System.Drawing;

namespace DrareNo.SETLINE2.Chart
{
	public class ChartBand : IDisposable
	{
		public enum FillMethods { BETWEEN_SLIDERS, ABOVE_AND_BELOW_SLIDERS, ABOVE_TOP_SLIDER, ABOVE_SLIDER1, ABOVE_SLIDER2, BELOW_BOTTOM_SLIDER, BELOW_SLIDER1, BELOW_SLIDER2 }

		public event EventHandler BandVisibleChanged;
		public event EventHandler BandStyleChanged;
		private readonly ChartSlider slider1;
		private readonly ChartSlider slider2;

		/// <summary>
		/// Shared by every band, since the constructor assigns this same instance to each one.
		/// </summary>
		public static readonly Brush DEFAULT_BRUSH = new SolidBrush(Color.Orange);

		private Brush brush;
		private FillMethods fillMethod = FillMethods.BETWEEN_SLIDERS;
		private bool visible = true;


		public ChartBand(ChartSlider s1, ChartSlider s2)
		{
			this.slider1 = s1;
			this.slider2 = s2;
			brush = DEFAULT_BRUSH;
		}

		/// <summary>
		/// Order-independent bounds: with Slider1 at 5 and Slider2 at 2, LowestPosition is 2 and
		/// HighestPosition is 5.
		/// </summary>
		public decimal LowestPosition => Math.Min(slider1.Position, slider2.Position);

		public decimal HighestPosition => Math.Max(slider1.Position, slider2.Position);

		public ChartSlider Slider1 => slider1;

		public ChartSlider Slider2 => slider2;

		public bool IsHorizontal => slider1.IsHorizontal;
		public bool IsVertical => slider1.IsVertical;

		public Brush Brush
		{
			get => brush;
			set
			{
				// Compared by reference, so assigning a different brush object with the same
				// colour still raises BandStyleChanged.
				if (!ReferenceEquals(brush, value))
				{
					brush = value;
					OnBandStyleChanged();
				}
			}
		}

		public virtual bool Visible
		{
			get => visible;
			set
			{
				if (visible != value)
				{
					visible = value;
					OnBandVisibleChanged();
				}
			}
		}

		public virtual FillMethods FillMethod
		{
			get => fillMethod;
			set
			{
				if (fillMethod != value)
				{
					fillMethod = value;
					OnBandStyleChanged();
				}
			}
		}

		protected void OnBandStyleChanged()
		{
			if (BandStyleChanged != null)
				BandStyleChanged(this, EventArgs.Empty);
		}

		protected void OnBandVisibleChanged()
		{
			if (BandVisibleChanged != null)
				BandVisibleChanged(this, EventArgs.Empty);
		}

		public virtual void Dispose()
		{
			BandVisibleChanged = null;
			BandStyleChanged = null;
		}
	}
}
