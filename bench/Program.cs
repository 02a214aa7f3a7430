using System;
using System.Resources;
using System.Threading;
using System.Windows.Forms;

namespace DrareNo.SETLINE2
{
	static class Program
	{
		/// <summary>
		/// SETLINE2 [workspace.xml|.jmw] [-brand thermoest]: opens the bench window with its welcome
		/// page, then the workspace. A brand's resources override the built-in brand texts.
		/// Exceptions of the event handlers and of the message loop reach the crash report.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			DrareNo.CrashReport.Title = "SETLINE2 Crash report";
			Application.ThreadException += Application_ThreadException;
			Application.EnableVisualStyles();
			CommandLineArguments cla = new CommandLineArguments(args);
			if (cla.Brand != null)
			{
				BrandManager.Override(new ResourceManager("DrareNo.SETLINE2.Brands." + cla.Brand.ToLowerInvariant(), typeof(Program).Assembly));
			}
			MainWindow window = Setline2.Create("SETLINE2", cla);
			window.AddActivity(new Welcome());
			try
			{
				Application.Run(window);
			}
			catch (Exception e)
			{
				Application_ThreadException(null, new ThreadExceptionEventArgs(e));
			}
		}

		private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
		{
			using (CrashReport crash = new CrashReport(e.Exception))
			{
				crash.ShowDialog();
			}
		}
	}
}
