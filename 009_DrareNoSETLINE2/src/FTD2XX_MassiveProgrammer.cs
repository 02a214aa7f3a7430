using System.Windows.Forms;

namespace DrareNo.SETLINE2
{
	public class FTD2XX_MassiveProgrammer : Form
	{
		public FTD2XX_MassiveProgrammer(MainWindow mainWindow)
		{
			Text = "Massive programmer";
		}
	}
}
