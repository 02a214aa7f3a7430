using System.Windows.Forms;

namespace DrareNo.SETLINE2
{
	/// <summary>
	/// The empty page of a DummyActivity, an activity that has nothing to show.
	/// </summary>
	public class DummyActivityUI : UserControl
	{
		public DummyActivityUI(DummyActivity a)
		{
		}
	}
}
