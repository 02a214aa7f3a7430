using System.Windows.Forms;

namespace DrareNo
{
	/// <summary>A picture box showing a banner image on top of a dialog.</summary>
	public class CustomPictureBox : PictureBox
	{
	}
}
