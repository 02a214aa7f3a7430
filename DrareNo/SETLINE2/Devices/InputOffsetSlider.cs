/*
 * Chart slider for an input's offset, always built with orientation true and starting at the
 * input's Offset; UpdateOffset moves it.
 */
using DrareNo.SETLINE2.Chart;

namespace DrareNo.SETLINE2.Devices
{
	public class InputOffsetSlider: ChartSlider
	{
		readonly ZENRETIX_Input analogInput;
		public InputOffsetSlider(ZENRETIX_Input ai) : base(true, ai.Offset) {
			analogInput = ai;
		}
		internal void UpdateOffset(decimal value) {
			Position = value;
		}
	}
}
