namespace DrareNo.SETLINE2
{
	/// <summary>
	/// Makes the program's common dialogs, owned by the main window when one is set.
	/// </summary>
	public static class DialogProvider
	{
		private static MainWindow mainWindow;

		public static MainWindow MainWindow
		{
			set { mainWindow = value; }
		}

		public static TextInputDialog CreateTextInputDialog(string caption, string prompt)
		{
			TextInputDialog dialog = new TextInputDialog(caption, prompt);
			if (mainWindow != null && !mainWindow.IsDisposed)
			{
				dialog.Owner = mainWindow;
			}
			return dialog;
		}
	}
}
