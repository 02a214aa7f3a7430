/*
 * Builds the welcome page as a top-down panel with the application title, a heading and one link
 * per recent workspace path; clicking a link asks the hosting main window to load that path.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DrareNo.SETLINE2
{
	/// <summary>
	/// The welcome page: the recent workspaces, each a link that opens it in the window.
	/// </summary>
	public class WelcomeUI : UserControl
	{
		public WelcomeUI(Welcome welcome)
		{
			FlowLayoutPanel panel = new FlowLayoutPanel();
			panel.Dock = DockStyle.Fill;
			panel.FlowDirection = FlowDirection.TopDown;
			panel.Padding = new Padding(20);
			Controls.Add(panel);

			Label title = new Label();
			title.Text = Setline2.AppTitle;
			title.Font = new Font(Font.FontFamily, 16, FontStyle.Bold);
			title.AutoSize = true;
			panel.Controls.Add(title);
			Label recent = new Label();
			recent.Text = "Recent workspaces:";
			recent.AutoSize = true;
			recent.Margin = new Padding(3, 20, 3, 6);
			panel.Controls.Add(recent);

			foreach (string path in welcome.MostRecentlyUsedWorkspaces)
			{
				if (path != null)
				{
					LinkLabel link = new LinkLabel();
					link.Text = path;
					link.AutoSize = true;
					// The form is looked up when the link is clicked, not when it is built, so the
					// page must by then sit inside a MainWindow or the cast throws.
					link.LinkClicked += delegate { ((MainWindow)FindForm()).LoadWorkspaceFrom(path); };
					panel.Controls.Add(link);
				}
			}
		}
	}
}
