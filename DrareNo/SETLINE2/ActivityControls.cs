using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DrareNo.SETLINE2
{
	/// <summary>
	/// Shows what is written to a ScriptConsole, one coloured line per message. Writers queue their
	/// lines from any thread; a UI timer appends them, so no writer ever waits for the UI thread.
	/// </summary>
	internal class ScriptConsoleView : RichTextBox
	{
		private readonly Queue<KeyValuePair<Color, string>> pending = new Queue<KeyValuePair<Color, string>>();
		private readonly Timer timer = new Timer();

		internal ScriptConsoleView(ScriptConsole console)
		{
			ReadOnly = true;
			BackColor = Color.White;
			Font = new Font(FontFamily.GenericMonospace, 9f);
			Dock = DockStyle.Fill;
			console.StatusChanged += delegate(string s) { Post(Color.Blue, s); };
			console.CommentChanged += delegate(string s) { Post(Color.Black, s); };
			console.DebugAdded += delegate(string s) { Post(Color.DimGray, s); };
			console.ExceptionSet += delegate(string s) { Post(Color.Red, s); };
			timer.Interval = 200;
			timer.Tick += delegate { Flush(); };
			timer.Start();
		}

		private void Post(Color c, string text)
		{
			lock (pending)
			{
				pending.Enqueue(new KeyValuePair<Color, string>(c, text));
			}
		}

		private void Flush()
		{
			lock (pending)
			{
				if (pending.Count == 0) return;
				while (pending.Count > 0)
				{
					KeyValuePair<Color, string> line = pending.Dequeue();
					SelectionStart = TextLength;
					SelectionLength = 0;
					SelectionColor = line.Key;
					SelectedText = line.Value + Environment.NewLine;
				}
			}
			ScrollToCaret();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) timer.Dispose();
			base.Dispose(disposing);
		}
	}

	/// <summary>
	/// Lists the registered streams (refreshed each time it drops down) by display name.
	/// </summary>
	internal class StreamChooser : ComboBox
	{
		internal StreamChooser()
		{
			DropDownStyle = ComboBoxStyle.DropDownList;
			DisplayMember = "DisplayName";
			Width = 220;
			DropDown += delegate { Fill(); };
			Fill();
		}

		internal void Fill()
		{
			object current = SelectedItem;
			Items.Clear();
			foreach (InteractiveObject io in DeviceRegistry.FindDevicesOfType(typeof(InteractiveStream)))
			{
				Items.Add(io);
			}
			if (current != null && Items.Contains(current)) SelectedItem = current;
		}

		internal InteractiveStream Stream
		{
			get { return SelectedItem as InteractiveStream; }
			set
			{
				if (value != null && !Items.Contains(value)) Items.Add(value);
				SelectedItem = value;
			}
		}
	}

	internal static class ActivityControls
	{
		/// <summary>
		/// Runs a user command; a failure is reported on the console instead of ending the program.
		/// </summary>
		internal static void Run(ScriptConsole console, Action action)
		{
			try
			{
				action();
			}
			catch (Exception ex)
			{
				console.SetException(ex.Message);
			}
		}

		/// <summary>
		/// The devices of a tree node dragged from the workspace: the node itself or the device
		/// nodes of a folder.
		/// </summary>
		internal static List<InteractiveObject> DraggedDevices(IDataObject data)
		{
			List<InteractiveObject> list = new List<InteractiveObject>();
			foreach (string format in data.GetFormats())
			{
				TreeNode tn = data.GetData(format) as TreeNode;
				if (tn == null) continue;
				foreach (TreeNode n in TreesToolkit.FindTreeNodesOfType(tn, typeof(DeviceNode)))
				{
					list.Add(((DeviceNode)n).Device);
				}
				break;
			}
			return list;
		}

		/// <summary>
		/// A labelled flow of controls, as a toolbar row.
		/// </summary>
		internal static FlowLayoutPanel Row(params Control[] controls)
		{
			FlowLayoutPanel row = new FlowLayoutPanel();
			row.AutoSize = true;
			row.Dock = DockStyle.Top;
			row.WrapContents = true;
			row.Controls.AddRange(controls);
			return row;
		}

		internal static Button Button(string text, EventHandler click)
		{
			Button b = new Button();
			b.Text = text;
			b.AutoSize = true;
			b.Click += click;
			return b;
		}

		internal static Label Label(string text)
		{
			Label l = new Label();
			l.Text = text;
			l.AutoSize = true;
			l.Anchor = AnchorStyles.Left;
			l.Margin = new Padding(3, 8, 0, 0);
			return l;
		}

		internal static NumericUpDown Number(decimal min, decimal max, decimal value, int decimals)
		{
			NumericUpDown n = new NumericUpDown();
			n.Minimum = min;
			n.Maximum = max;
			n.DecimalPlaces = decimals;
			n.Value = value;
			n.Width = 80;
			return n;
		}

		/// <summary>
		/// A start/stop toggle that does not change by itself: the activity ticks it when its worker
		/// runs and unticks it when the worker ends.
		/// </summary>
		internal static CheckBox StartStop()
		{
			CheckBox c = new CheckBox();
			c.Appearance = Appearance.Button;
			c.AutoCheck = false;
			c.AutoSize = true;
			c.Text = "Start / Stop";
			return c;
		}

		/// <summary>
		/// The row of a stream tool: the stream to use (fixed while the worker runs), start/stop and
		/// abort (if any). Stop before Start makes the tool startable again after an abort.
		/// </summary>
		internal static FlowLayoutPanel StreamRow(ScriptConsole console, CheckBox startStop, Action<InteractiveStream> connect,
			Action start, Action stop, Action abort, params Control[] more)
		{
			StreamChooser chooser = new StreamChooser();
			chooser.SelectionChangeCommitted += delegate { connect(chooser.Stream); };
			startStop.CheckedChanged += delegate { chooser.Enabled = !startStop.Checked; };
			startStop.Click += delegate
			{
				// Read again first: a stream removed from the workspace is no longer offered.
				chooser.Fill();
				if (startStop.Checked)
				{
					Run(console, stop);
				}
				else if (chooser.Stream == null)
				{
					console.SetException("Choose a connection first.");
				}
				else
				{
					Run(console, delegate { stop(); start(); });
				}
			};
			FlowLayoutPanel row = Row(Label("Connection"), chooser, startStop);
			if (abort != null) row.Controls.Add(Button("Abort", delegate { Run(console, abort); }));
			row.Controls.AddRange(more);
			return row;
		}
	}
}
