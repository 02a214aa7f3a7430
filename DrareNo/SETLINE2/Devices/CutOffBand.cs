/*
 * Pairs a cut-off slider with a new lower-bound slider as one chart band filled between the two,
 * shown only while enabled.
 */
using DrareNo.SETLINE2.Chart;

namespace DrareNo.SETLINE2.Devices
{
	public class CutOffBand : ChartBand
	{
		private readonly InputCutOffSlider cutOffSlider;
		private readonly ChartSlider lowerBoundSlider;
		private bool enabled = false;

		public CutOffBand(InputCutOffSlider cutOffSlider)
			: base(cutOffSlider, new ChartSlider(true))
		{
			this.cutOffSlider = cutOffSlider;
			// The lower bound is the second slider built in the base constructor call.
			this.lowerBoundSlider = this.Slider2;
			this.FillMethod = ChartBand.FillMethods.BETWEEN_SLIDERS;
		}

		#region Properties
		public InputCutOffSlider CutOff
		{
			get { return this.cutOffSlider; }
		}

		public ChartSlider LowerBound
		{
			get { return this.lowerBoundSlider; }
		}

		public bool Enabled
		{
			get { return this.enabled; }
			set
			{
				this.enabled = value;
				this.UpdateVisibility();
			}
		}
		#endregion

		#region Memebers
		private void UpdateVisibility()
		{
			// The band and the cut-off slider's line are shown or hidden together.
			this.Visible = this.enabled;
			this.cutOffSlider.LineVisible = this.enabled;
		}
		#endregion

		internal void UpdateCutOff(decimal cutOffValue)
		{
			// Delegates to the slider.
			this.cutOffSlider.UpdateCutOff(cutOffValue);
		}
	}
}
