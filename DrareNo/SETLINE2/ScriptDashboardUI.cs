using System;
using System.Drawing;
using System.Windows.Forms;

namespace DrareNo.SETLINE2
{
	/// <summary>
	/// Page of the ScriptDashboard: one ScriptView tile per open script editor.
	/// </summary>
	public class ScriptDashboardUI : UserControl
	{
		private readonly ScriptDashboard dashboard;
		private readonly FlowLayoutPanel views = new FlowLayoutPanel();

		public ScriptDashboardUI(ScriptDashboard d)
		{
			dashboard = d;
			views.Dock = DockStyle.Fill;
			views.AutoScroll = true;
			views.FlowDirection = FlowDirection.TopDown;
			views.WrapContents = false;
			Controls.Add(views);
		}

		private ScriptView FindView(ScriptEditor se)
		{
			foreach (Control c in views.Controls)
			{
				if (c is ScriptView && ((ScriptView)c).Editor == se) return (ScriptView)c;
			}
			return null;
		}

		public void ScriptEditorAdded(ScriptEditor se)
		{
			if (FindView(se) == null)
			{
				views.Controls.Add(new ScriptView(dashboard, se));
			}
		}

		public void ScriptEditorRemoved(ScriptEditor se)
		{
			ScriptView sv = FindView(se);
			if (sv != null)
			{
				views.Controls.Remove(sv);
				dashboard.Unfocus(sv);
				sv.Dispose();
			}
		}

		public void RequestFocus()
		{
			Focus();
		}
	}

	/// <summary>
	/// Tile of one script editor: its title, whether its script runs, and start/abort. A running
	/// script asks the dashboard for focus, and gives it back when it ends. The editor's events come
	/// from the script thread; the tile takes them up on a UI timer.
	/// </summary>
	public class ScriptView : Panel
	{
		private readonly ScriptDashboard dashboard;
		private readonly ScriptEditor editor;
		private readonly Label titleLabel;
		private readonly Label stateLabel;
		private readonly Button abortButton;
		private readonly Timer timer = new Timer();
		private volatile bool running;
		private bool shownRunning;

		public ScriptView(ScriptDashboard dashboard, ScriptEditor editor)
		{
			this.dashboard = dashboard;
			this.editor = editor;
			BorderStyle = BorderStyle.FixedSingle;
			Size = new Size(420, 40);

			titleLabel = ActivityControls.Label(editor.InstanceTitle);
			stateLabel = ActivityControls.Label("Idle");
			abortButton = ActivityControls.Button("Abort", delegate { ActivityControls.Run(editor.Console, editor.AbortScript); });
			FlowLayoutPanel row = ActivityControls.Row(
				ActivityControls.Button("Start", delegate { ActivityControls.Run(editor.Console, editor.StartScript); }),
				abortButton, titleLabel, stateLabel);
			row.Dock = DockStyle.Fill;
			Controls.Add(row);

			editor.ScriptStarted += Editor_ScriptStarted;
			editor.ScriptFinished += Editor_ScriptFinished;
			timer.Interval = 250;
			timer.Tick += delegate { ShowState(); };
			timer.Start();
		}

		internal ScriptEditor Editor
		{
			get { return editor; }
		}

		private void Editor_ScriptStarted(ScriptEditor sender)
		{
			running = true;
		}

		private void Editor_ScriptFinished(ScriptEditor sender)
		{
			running = false;
		}

		private void ShowState()
		{
			// The title follows the script file, which raises no event.
			if (titleLabel.Text != editor.InstanceTitle) titleLabel.Text = editor.InstanceTitle;
			bool r = running;
			if (r == shownRunning) return;
			shownRunning = r;
			stateLabel.Text = r ? "Running" : "Finished";
			BackColor = r ? Color.LightGreen : SystemColors.Control;
			if (r) dashboard.Focus(this);
			else dashboard.Unfocus(this);
		}

		public void RequestFocus()
		{
			abortButton.Focus();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				timer.Dispose();
				editor.ScriptStarted -= Editor_ScriptStarted;
				editor.ScriptFinished -= Editor_ScriptFinished;
			}
			base.Dispose(disposing);
		}
	}
}
