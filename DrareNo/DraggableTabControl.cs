using System.Drawing;
using System.Windows.Forms;

namespace DrareNo
{
	/// <summary>
	/// A TabControl whose tabs can be dragged to another place with the left button, whose headers
	/// can be hidden, and which tells which tab a selection change leaves.
	/// </summary>
	public class DraggableTabControl : TabControl
	{
		private TabPage previouslySelected;
		private TabPage dragged;
		private bool moving;
		private Size itemSize;

		/// <summary>
		/// The tab left by the selection change under way (or by the last one).
		/// </summary>
		public TabPage PreviouslySelected
		{
			get { return previouslySelected; }
		}

		/// <summary>
		/// True hides the tab headers; the selected page then fills the control.
		/// </summary>
		public bool Tabless
		{
			set
			{
				if (value)
				{
					itemSize = ItemSize;
					Appearance = TabAppearance.FlatButtons;
					ItemSize = new Size(0, 1);
					SizeMode = TabSizeMode.Fixed;
				}
				else if (Appearance == TabAppearance.FlatButtons)
				{
					Appearance = TabAppearance.Normal;
					ItemSize = itemSize;
					SizeMode = TabSizeMode.Normal;
				}
			}
		}

		private TabPage TabAt(Point p)
		{
			for (int i = 0; i < TabCount; i++)
			{
				if (GetTabRect(i).Contains(p))
				{
					return TabPages[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Puts the tab at the index, selected. While it moves no selection event is raised.
		/// </summary>
		private void MoveTab(TabPage tab, int index)
		{
			moving = true;
			try
			{
				TabPages.Remove(tab);
				TabPages.Insert(index, tab);
				SelectedTab = tab;
			}
			finally
			{
				moving = false;
			}
		}

		protected override void OnDeselecting(TabControlCancelEventArgs e)
		{
			if (!moving)
			{
				previouslySelected = e.TabPage;
				base.OnDeselecting(e);
			}
		}

		protected override void OnSelecting(TabControlCancelEventArgs e)
		{
			if (!moving)
			{
				base.OnSelecting(e);
			}
		}

		protected override void OnSelected(TabControlEventArgs e)
		{
			if (!moving)
			{
				base.OnSelected(e);
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			dragged = e.Button == MouseButtons.Left ? TabAt(e.Location) : null;
		}

		/// <summary>
		/// While the left button holds a tab, the tab takes the place of the tab under the pointer.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			TabPage target = TabAt(e.Location);
			if (dragged != null && e.Button == MouseButtons.Left && target != null && target != dragged)
			{
				MoveTab(dragged, TabPages.IndexOf(target));
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			dragged = null;
		}
	}
}
