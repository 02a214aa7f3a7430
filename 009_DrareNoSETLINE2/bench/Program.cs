using System;
using System.Resources;
using System.Windows.Forms;

namespace DrareNo.SETLINE2
{
	static class Program
	{
		/// <summary>
		/// SETLINE2 [workspace.xml|.jmw] [-brand thermoest]: opens the bench window with its welcome
		/// page, then the workspace. A brand's resources override the built-in brand texts.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			CommandLineArguments cla = new CommandLineArguments(args);
			if (cla.Brand != null)
			{
				BrandManager.Override(new ResourceManager("DrareNo.SETLINE2.Brands." + cla.Brand.ToLowerInvariant(), typeof(Program).Assembly));
			}
			MainWindow window = Setline2.Create("SETLINE2", cla);
			window.AddActivity(new Welcome());
			Application.Run(window);
		}
	}
}
