using System.Drawing;
using System.Windows.Forms;

namespace DrareNo.SETLINE2
{
	/// <summary>
	/// Page of a StreamSink: the stream to read and the packets it received, in hexadecimal.
	/// </summary>
	public class StreamSinkUI : UserControl
	{
		internal readonly CheckBox startStopCheckBox = ActivityControls.StartStop();

		public StreamSinkUI(StreamSink a)
		{
			Controls.Add(new ScriptConsoleView(a.Console));
			Controls.Add(ActivityControls.StreamRow(a.Console, startStopCheckBox,
				delegate(InteractiveStream s) { a.Connection = s; }, a.Start, a.Stop, a.Abort));
			Size = new Size(600, 400);
		}
	}
}
