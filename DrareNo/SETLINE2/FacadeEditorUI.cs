/*
 * Builds the page that edits a facade. Two lists on the left hold the widget types and the
 * properties of the selected device, and their items can be dragged onto the FacadeRenderer on the
 * right. An Edit box switches the renderer's edit mode, and two buttons open and save facade
 * files. A drop creates a FacadeControl, from the dragged tool's type name or from the dragged
 * property, and places it on a 10-pixel grid. When an activity is loaded, FromXML gathers controls
 * in unbound, and FinalizeXML must be called afterwards to finish them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace DrareNo.SETLINE2
{
	/// <summary>
	/// Page of a FacadeEditor: a palette of widgets and the properties of the device selected in
	/// the workspace, to drag onto the facade; edit mode on/off; open and save facade files.
	/// </summary>
	public class FacadeEditorUI : UserControl
	{
		private const string FILTER = "Facades (*.fac)|*.fac|All files (*.*)|*.*";
		/// <summary>
		/// Type names passed to FacadeControl.Create. The list shows each without "Control" and
		/// with "String" as "Label", so "StringControl" appears as "Label".
		/// </summary>
		private static readonly string[] TOOLS = { "StringControl", "NumericControl", "BooleanControl", "PictureControl", "StateControl", "LineControl", "LinkControl" };
		private readonly FacadeRenderer renderer = new FacadeRenderer();
		private readonly ListView toolsListView = new ListView();
		private readonly ListView propertiesListView = new ListView();
		private readonly CheckBox editCheckBox = new CheckBox();
		/// <summary>
		/// Controls read by FromXML that are waiting for FinalizeXML, which empties the list.
		/// </summary>
		private readonly List<FacadeControl> unbound = new List<FacadeControl>();

		public FacadeEditorUI(FacadeEditor a)
		{
			foreach (string name in TOOLS)
			{
				// Each palette item keeps a sample control. On a drop only its type name is used,
				// to create a fresh control.
				ToolListViewItem item = new ToolListViewItem(FacadeControl.Create(name));
				item.Text = name.Replace("Control", "").Replace("String", "Label");
				toolsListView.Items.Add(item);
			}
			foreach (ListView lv in new ListView[] { toolsListView, propertiesListView })
			{
				lv.Dock = DockStyle.Fill;
				lv.View = View.List;
				lv.ShowItemToolTips = true;
				// Both lists start a copy drag carrying the list item itself. DragEnter and
				// DragDrop recognise it by its ToolListViewItem or IPListViewItem type.
				lv.ItemDrag += delegate(object s, ItemDragEventArgs e) { DoDragDrop(e.Item, DragDropEffects.Copy); };
			}

			renderer.AllowDrop = true;
			renderer.DragEnter += delegate(object s, DragEventArgs e)
			{
				// Accepts only palette tools or properties; any other data shows the no-drop
				// cursor.
				e.Effect = Droppable(e.Data) ? DragDropEffects.Copy : DragDropEffects.None;
			};
			renderer.DragDrop += delegate(object s, DragEventArgs e)
			{
				FacadeControl c;
				try
				{
					if (e.Data.GetDataPresent(typeof(ToolListViewItem)))
					{
						c = FacadeControl.Create(((ToolListViewItem)e.Data.GetData(typeof(ToolListViewItem))).Control.GetType().Name);
					}
					else
					{
						// Not a tool, so this is a property item, the only other kind DragEnter
						// accepts.
						c = FacadeControl.Create(((IPListViewItem)e.Data.GetData(typeof(IPListViewItem))).Propterty);
					}
				}
				catch (Exception ex)
				{
					// A property of a kind no widget shows.
					MessageBox.Show(ex.Message, "Cannot add", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				// On the 10-pixel grid the controls move on.
				Point p = renderer.PointToClient(new Point(e.X, e.Y));
				// Integer division rounds down for positive coordinates. A drop at (127, 43)
				// places the control at (120, 40).
				c.Location = new Point(p.X / 10 * 10, p.Y / 10 * 10);
				renderer.Controls.Add(c);
			};

			editCheckBox.Text = "Edit";
			editCheckBox.AutoSize = true;
			// Keeps the renderer in step with the box.
			editCheckBox.CheckedChanged += delegate { renderer.EditionAllowed = editCheckBox.Checked; };

			SplitContainer lists = new SplitContainer();
			lists.Dock = DockStyle.Fill;
			lists.Orientation = Orientation.Horizontal;
			lists.Panel1.Controls.Add(toolsListView);
			lists.Panel1.Controls.Add(ActivityControls.Row(ActivityControls.Label("Widgets")));
			lists.Panel2.Controls.Add(propertiesListView);
			lists.Panel2.Controls.Add(ActivityControls.Row(ActivityControls.Label("Properties of the selected device")));

			SplitContainer main = new SplitContainer();
			main.Dock = DockStyle.Fill;
			main.Panel1.Controls.Add(lists);
			main.Panel2.Controls.Add(renderer);
			main.Panel2.Controls.Add(ActivityControls.Row(
				editCheckBox,
				ActivityControls.Button("Open...", delegate { OpenFacade(); }),
				ActivityControls.Button("Save as...", delegate { SaveFacade(); })));
			Controls.Add(main);
			Size = new Size(800, 500);
			main.SplitterDistance = 200;
		}

		private static bool Droppable(IDataObject data)
		{
			return data.GetDataPresent(typeof(ToolListViewItem)) || data.GetDataPresent(typeof(IPListViewItem));
		}

		public FacadeRenderer Renderer
		{
			get { return renderer; }
		}

		public bool EditionAllowed
		{
			get { return renderer.EditionAllowed; }
			// Setting Checked raises CheckedChanged only when the value changes. The direct
			// assignment to the renderer covers the case where the box already held the value.
			set { editCheckBox.Checked = value; renderer.EditionAllowed = value; }
		}

		/// <summary>
		/// Lists the properties of the selected device or stub (none for null).
		/// </summary>
		public void UpdateComponentsList(PropertyStub ps)
		{
			// Cleared first, so a null argument leaves the list empty rather than still showing
			// the previous device.
			propertiesListView.Items.Clear();
			if (ps == null) return;
			foreach (InteractiveProperty ip in ps.Properties)
			{
				propertiesListView.Items.Add(new IPListViewItem(ip));
			}
		}

		public List<FacadeControl> FindControls(InteractiveProperty ip)
		{
			// Compares with ==. Controls bound to another object for the same property are found
			// only by the name overload.
			return renderer.FacadeControls.FindAll(delegate(FacadeControl c) { return c.Property == ip; });
		}

		public List<FacadeControl> FindControls(string propName)
		{
			// Skips controls without a property and compares DisplayName exactly.
			return renderer.FacadeControls.FindAll(delegate(FacadeControl c) { return c.Property != null && c.Property.DisplayName == propName; });
		}

		public void ToXML(string dstFile, StreamWriter output)
		{
			foreach (FacadeControl c in renderer.FacadeControls)
			{
				c.ToXML(dstFile, output, false);
			}
		}

		/// <summary>
		/// Each &lt;control&gt; of the saved activity adds its widget; FinalizeXML binds them once
		/// every device of the workspace is loaded.
		/// </summary>
		public void FromXML(string srcFile, XmlReader input)
		{
			// Any other element is ignored, so the caller may pass every element of the activity
			// here.
			if (input.Name == "control")
			{
				// Kept until FinalizeXML, which can run only once every device of the workspace is
				// loaded.
				unbound.Add(renderer.Load(srcFile, input, null));
			}
		}

		public void FinalizeXML()
		{
			foreach (FacadeControl c in unbound)
			{
				c.FinalizeXML();
			}
			// Cleared so that a later call does not finish the same controls again.
			unbound.Clear();
		}

		private void OpenFacade()
		{
			using (OpenFileDialog d = new OpenFileDialog())
			{
				d.Filter = FILTER;
				if (d.ShowDialog(this) != DialogResult.OK) return;
				try
				{
					renderer.Import(d.FileName);
				}
				catch (Exception ex)
				{
					// A failed import shows its message; the page stays open.
					MessageBox.Show(ex.Message, "Cannot open Facade", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		private void SaveFacade()
		{
			using (SaveFileDialog d = new SaveFileDialog())
			{
				d.Filter = FILTER;
				if (d.ShowDialog(this) != DialogResult.OK) return;
				try
				{
					renderer.Export(d.FileName);
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message, "Cannot save Facade", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}
	}
}
