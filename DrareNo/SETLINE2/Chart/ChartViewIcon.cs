using System;
using System.Drawing;
using System.Windows.Forms;

namespace DrareNo.SETLINE2.Chart
{
	/// <summary>
	/// A marker that a ChartView places in its margin next to a slider. It re-raises the slider's
	/// position changes with itself as sender, so the view knows which icon to move.
	/// </summary>
	public class ChartViewIcon : Control
	{
		public event EventHandler SliderPositionChanged;

		private readonly ChartSlider slider;
		private Image icon;

		public ChartViewIcon(ChartSlider slider) {
			this.slider = slider;
			this.Icon = ChartResources.DefaultSliderIcon;
			this.slider.SliderPositionChanged += new EventHandler(slider_SliderPositionChanged);
			this.Disposed += new EventHandler(ChartViewIcon_Disposed);
		}

		private void ChartViewIcon_Disposed(object sender, EventArgs e) {
			this.slider.SliderPositionChanged -= slider_SliderPositionChanged;
			SliderPositionChanged = null;
		}

		private void slider_SliderPositionChanged(object sender, EventArgs e) {
			if (SliderPositionChanged != null)
				SliderPositionChanged(this, EventArgs.Empty);
		}

		public ChartSlider Slider {
			get { return slider; }
		}

		public bool IsSliderHorizontal {
			get { return slider.IsHorizontal; }
		}

		public decimal SliderPosition {
			get { return slider.Position; }
			set { slider.Position = value; }
		}

		public int HalfHeight {
			get { return Height / 2; }
		}

		/// <summary>
		/// Tells if this icon overlaps the other icon placed at (x, y).
		/// </summary>
		public bool Intersects(int x, int y, ChartViewIcon other) {
			return Bounds.IntersectsWith(new Rectangle(x, y, other.Width, other.Height));
		}

		/// <summary>
		/// The image drawn as the marker; the icon takes its size.
		/// </summary>
		public Image Icon {
			get { return icon; }
			set {
				icon = value;
				if (icon != null)
					Size = icon.Size;
				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e) {
			if (icon != null)
				e.Graphics.DrawImage(icon, 0, 0, Width, Height);
			base.OnPaint(e);
		}
	}

	/// <summary>
	/// An icon the user drags to move its slider (ChartView wires the dragging).
	/// </summary>
	public class ChartViewActuator : ChartViewIcon
	{
		public ChartViewActuator(ChartSlider slider) : base(slider) { }
	}
}
