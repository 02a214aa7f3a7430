using System;
using System.Windows.Forms;

namespace DrareNo.SETLINE2
{
	/// <summary>
	/// Mono's WinForms has no browser engine, so the document (PDF, help file or URL) is shown by
	/// the system viewer: once when the page is first shown, and again on each click of the link.
	/// </summary>
	public class DocBrowserUI : UserControl
	{
		private readonly LinkLabel link = new LinkLabel();
		private readonly Label message = new Label();
		private string file;
		private bool shown;

		public DocBrowserUI(DocBrowser a)
		{
			link.AutoSize = true;
			link.Location = new System.Drawing.Point(12, 12);
			link.LinkClicked += delegate { Open(); };
			message.AutoSize = true;
			message.Location = new System.Drawing.Point(12, 40);
			Controls.Add(link);
			Controls.Add(message);
			VisibleChanged += delegate
			{
				if (Visible && !shown && file != null)
				{
					shown = true;
					Open();
				}
			};
		}

		public string File
		{
			set
			{
				file = value;
				link.Text = value;
				message.Text = "Opened in the system viewer; click the link to open it again.";
			}
		}

		private void Open()
		{
			try
			{
				SystemToolkit.Open(file);
			}
			catch (Exception ex)
			{
				message.Text = "Cannot open the document: " + ex.Message;
			}
		}
	}
}
