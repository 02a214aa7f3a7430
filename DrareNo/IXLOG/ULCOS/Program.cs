using System;
using System.Threading;
using System.Windows.Forms;

namespace DrareNo.IXLOG.ULCOS
{
	internal static class Program
	{
		internal static DrareNo.SETLINE2.MainWindow mainWindow;


		/// <summary>The main entry point for the application.</summary>
		[STAThread]
		static void Main(string[] args)
		{
			
			try
			{
				System.Threading.Thread.CurrentThread.Name = "IXLOG for ULCOS";
				// Under Mono, X's input method crashes when windows open on several threads (the
				// print preview, the boxes of the wait box's work): it is turned off before the
				// first window.
				Environment.SetEnvironmentVariable("MONO_WINFORMS_XIM_STYLE", "disabled");
				DrareNo.CrashReport.DllImport("FTD2XX.dll");
				DrareNo.CrashReport.Title = "IXLOG for ULCOS Crash report";

				Application.EnableVisualStyles();
				
				String defaultFilePath = null;
				// Only the first argument is used, as the file to open; others are ignored, and
				// none leaves the path null.
				if(!(args.Length < 1))
				{
					defaultFilePath =(string)args[0];
						
				}
				UlcosWindowManager manager = new UlcosWindowManager();
				mainWindow = manager.CreateWindow(defaultFilePath);
				
				// Exceptions escaping the message loop also reach the crash report.
				Application.Run(mainWindow);
			}
			catch (Exception e)
			{
				using (CrashReport crash = new CrashReport(e))
				{
					crash.ShowDialog();
				}
			}
		}
	}
}
