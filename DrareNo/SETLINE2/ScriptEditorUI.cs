using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace DrareNo.SETLINE2
{
	/// <summary>
	/// Page of a ScriptEditor: the VB source (with compile errors highlighted), the devices attached
	/// to the script (drop workspace devices on the list), the commands and the script console.
	/// The text is saved to the script file before each compile or run, since the editor compiles
	/// the file.
	/// </summary>
	public class ScriptEditorUI : UserControl
	{
		private const string FILTER = "VB scripts (*.vbs)|*.vbs|All files (*.*)|*.*";
		private readonly ScriptEditor activity;
		private readonly RichTextBox scriptTextBox = new RichTextBox();
		private readonly ListView devicesListView = new ListView();
		private readonly ImageList devicesImageList = new ImageList();
		private readonly Label pathLabel;
		private bool modified;

		public ScriptEditorUI(ScriptEditor a)
		{
			activity = a;

			scriptTextBox.Dock = DockStyle.Fill;
			scriptTextBox.Font = new Font(FontFamily.GenericMonospace, 10f);
			scriptTextBox.WordWrap = false;
			scriptTextBox.AcceptsTab = true;
			scriptTextBox.TextChanged += delegate { modified = true; };

			devicesListView.Dock = DockStyle.Fill;
			devicesListView.View = View.List;
			devicesListView.SmallImageList = devicesImageList;
			devicesListView.ShowItemToolTips = true;
			devicesListView.AllowDrop = true;
			devicesListView.DragEnter += delegate(object s, DragEventArgs e)
			{
				e.Effect = ActivityControls.DraggedDevices(e.Data).Count > 0 ? DragDropEffects.Link : DragDropEffects.None;
			};
			devicesListView.DragDrop += delegate(object s, DragEventArgs e)
			{
				foreach (InteractiveObject io in ActivityControls.DraggedDevices(e.Data))
				{
					activity.Add(io);
				}
			};

			SplitContainer side = new SplitContainer();
			side.Dock = DockStyle.Fill;
			side.Orientation = Orientation.Horizontal;
			side.Panel1.Controls.Add(devicesListView);
			side.Panel1.Controls.Add(ActivityControls.Row(
				ActivityControls.Label("Devices (drop from the workspace)"),
				ActivityControls.Button("Remove", delegate { RemoveSelected(); })));
			side.Panel2.Controls.Add(new ScriptConsoleView(activity.Console));

			SplitContainer main = new SplitContainer();
			main.Dock = DockStyle.Fill;
			main.Panel1.Controls.Add(scriptTextBox);
			main.Panel2.Controls.Add(side);

			pathLabel = ActivityControls.Label("");
			Controls.Add(main);
			Controls.Add(ActivityControls.Row(
				ActivityControls.Button("New...", delegate { NewScript(); }),
				ActivityControls.Button("Open...", delegate { OpenScript(); }),
				ActivityControls.Button("Save", delegate { Command(delegate { Save(); }); }),
				ActivityControls.Button("Compile", delegate { Command(delegate { if (Save()) activity.TryCompileScript(); }); }),
				ActivityControls.Button("Start", delegate { Command(delegate { if (Save()) activity.StartScript(); }); }),
				ActivityControls.Button("Abort", delegate { Command(activity.AbortScript); }),
				ActivityControls.Button("Suspend", delegate { Command(activity.Suspend); }),
				ActivityControls.Button("Resume", delegate { Command(activity.Resume); }),
				pathLabel));
			Size = new Size(800, 500);
			main.SplitterDistance = 540;
		}

		private void Command(Action action)
		{
			ActivityControls.Run(activity.Console, action);
		}

		public string Path
		{
			set { OnUIThread(delegate { pathLabel.Text = value; }); }
		}

		/// <summary>
		/// Set when a file is opened or reloaded after an outside change (from a timer thread). The
		/// same text is not set again, so a reload after our own save keeps the caret.
		/// </summary>
		public string Script
		{
			set
			{
				OnUIThread(delegate
				{
					if (scriptTextBox.Text != value)
					{
						scriptTextBox.Text = value;
					}
					modified = false;
				});
			}
		}

		private void OnUIThread(MethodInvoker m)
		{
			if (InvokeRequired) BeginInvoke(m);
			else m();
		}

		/// <summary>
		/// Marks a line (1-based, as the compiler counts) and puts the caret at the column. The text
		/// takes the colour: Mono's RichTextBox draws no background colour.
		/// </summary>
		public void Highlight(int line, int col, Color color)
		{
			if (line < 1 || line > scriptTextBox.Lines.Length) return;
			int start = scriptTextBox.GetFirstCharIndexFromLine(line - 1);
			scriptTextBox.Select(start, scriptTextBox.Lines[line - 1].Length);
			scriptTextBox.SelectionColor = color;
			scriptTextBox.Select(start + Math.Max(0, Math.Min(col - 1, scriptTextBox.Lines[line - 1].Length)), 0);
			scriptTextBox.ScrollToCaret();
		}

		public void UnHighlight()
		{
			int caret = scriptTextBox.SelectionStart;
			scriptTextBox.SelectAll();
			scriptTextBox.SelectionColor = scriptTextBox.ForeColor;
			scriptTextBox.Select(caret, 0);
		}

		public InteractiveObjectItem Add(InteractiveObject io)
		{
			string key = io.GetType().Name;
			if (!devicesImageList.Images.ContainsKey(key))
			{
				devicesImageList.Images.Add(key, io.GetPicture(io.PictureNames[0]));
			}
			InteractiveObjectItem item = new InteractiveObjectItem(io);
			devicesListView.Items.Add(item);
			return item;
		}

		public void Remove(InteractiveObject io)
		{
			foreach (InteractiveObjectItem item in devicesListView.Items)
			{
				if (item.IObject == io)
				{
					devicesListView.Items.Remove(item);
					item.Dispose();
					return;
				}
			}
		}

		private void RemoveSelected()
		{
			foreach (InteractiveObjectItem item in devicesListView.SelectedItems)
			{
				// The console belongs to the editor and stays.
				if (item.IObject != activity.Console)
				{
					activity.Remove(item.IObject);
				}
			}
		}

		private void NewScript()
		{
			using (SaveFileDialog d = new SaveFileDialog())
			{
				d.Filter = FILTER;
				if (d.ShowDialog(this) == DialogResult.OK)
				{
					Command(delegate { activity.NewScriptFile(d.FileName); });
				}
			}
		}

		private void OpenScript()
		{
			using (OpenFileDialog d = new OpenFileDialog())
			{
				d.Filter = FILTER;
				if (d.ShowDialog(this) == DialogResult.OK)
				{
					Command(delegate { activity.SetScriptFile(d.FileName); });
				}
			}
		}

		/// <summary>
		/// Writes the text to the script file (asked for if there is none yet) in the encoding the
		/// editor compiles it with. False if the user gave no file.
		/// </summary>
		private bool Save()
		{
			string file = activity.ActivityContext;
			if (file == null)
			{
				using (SaveFileDialog d = new SaveFileDialog())
				{
					d.Filter = FILTER;
					if (d.ShowDialog(this) != DialogResult.OK) return false;
					file = d.FileName;
				}
			}
			else if (!modified)
			{
				return true;
			}
			File.WriteAllText(file, scriptTextBox.Text, Encoding.Default);
			modified = false;
			if (file != activity.ActivityContext)
			{
				activity.SetScriptFile(file);
			}
			return true;
		}
	}
}
