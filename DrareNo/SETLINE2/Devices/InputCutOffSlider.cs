/*
 * Chart slider for an input's cut-off threshold. It starts at the input's CutOff, takes its
 * orientation either from the caller or from the input's CutOffOrientation, and UpdateCutOff moves
 * it.
 */
using DrareNo.SETLINE2.Chart;

namespace DrareNo.SETLINE2.Devices
{
	public class InputCutOffSlider: ChartSlider
	{
		private readonly ZENRETIX_Input analogInput;
		public InputCutOffSlider(ZENRETIX_Input ai, bool orientation): base(orientation, ai.CutOff) {
			analogInput = ai;
		}
		public InputCutOffSlider(ZENRETIX_Input ai): base(ai.CutOffOrientation, ai.CutOff) {
			analogInput = ai;
		}
		internal void UpdateCutOff(decimal value) {
			Position = value;
		}
	}
}
