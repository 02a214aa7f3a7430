using DrareNo;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DrareNo
{
	/// <summary>
	/// Provides a ribbon on which controls can be dynamically added and removed
	/// </summary>
	public class Ribbon : UserControl
	{
		#region Fields
		private Panel slavePanel;
		private int totalWidth = 0;
		private readonly List<Control> sortedControls = new List<Control>();
		private bool widthOverflow = false;
		private int offset = 0;
		private System.ComponentModel.IContainer components = null;
		#endregion

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="Ribbon"/> class.
		/// </summary>
		public Ribbon()
		{
			InitializeComponent();

			this.ClientSizeChanged += new EventHandler(Ribbon_ClientSizeChanged);
			slavePanel.ControlAdded += new ControlEventHandler(SlavePanel_ControlAdded);
			slavePanel.ControlRemoved += new ControlEventHandler(SlavePanel_ControlRemoved);
			slavePanel.MouseMove += new MouseEventHandler(SlavePanel_MouseMove);
		}

		private void Ribbon_ClientSizeChanged(object sender, EventArgs e)
		{
			LayoutControls();
		}

		private void SlavePanel_ControlRemoved(object sender, ControlEventArgs e)
		{
			LayoutControls();
			e.Control.MouseMove -= new MouseEventHandler(Control_MouseMove);
		}

		private void SlavePanel_ControlAdded(object sender, ControlEventArgs e)
		{
			// add some more handlers for the control
			e.Control.MouseMove += new MouseEventHandler(Control_MouseMove);

			LayoutControls();
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Removes the specified control.
		/// </summary>
		/// <param name="c">The c.</param>
		public void Remove(Control c)
		{
			if (sortedControls.Contains(c))
			{
				// Out of sortedControls first: the panel's ControlRemoved lays out from it.
				sortedControls.Remove(c);
				slavePanel.Controls.Remove(c);
				c.TextChanged -= new EventHandler(control_TextChanged);
				c.VisibleChanged -= new EventHandler(control_VisibleChanged);
			}
		}

		/// <summary>
		/// Adds the specified bb.
		/// </summary>
		/// <param name="bb">The bb.</param>
		public void Add(ButtonBase bb)
		{
			if (bb is Button)
				Add((Button)bb);
			else if (bb is RadioButton)
				Add((RadioButton)bb);
			else if (bb is CheckBox)
				Add((CheckBox)bb);
			else
				throw new Exception("unsupported ButtonBase variant");
		}

		/// <summary>
		/// Adds the specified button.
		/// </summary>
		/// <param name="b">The b.</param>
		public void Add(Button b)
		{
			// sortedControls must be updated before the panel add, because that add raises
			// ControlAdded, which lays out from sortedControls.
			if (!sortedControls.Contains(b))
				sortedControls.Add(b);

			// Handlers are attached only on the first panel add, so a repeated Add never
			// subscribes twice.
			if (!slavePanel.Controls.Contains(b))
			{
				b.TextChanged += new EventHandler(control_TextChanged);
				b.VisibleChanged += new EventHandler(control_VisibleChanged);

				slavePanel.Controls.Add(b);
			}
		}

		/// <summary>
		/// Adds the specified cb.
		/// </summary>
		/// <param name="cb">The cb.</param>
		public void Add(CheckBox cb)
		{
			if (!sortedControls.Contains(cb))
				sortedControls.Add(cb);

			if (!slavePanel.Controls.Contains(cb))
			{
				cb.Appearance = Appearance.Button;
				cb.TextChanged += new EventHandler(control_TextChanged);
				cb.VisibleChanged += new EventHandler(control_VisibleChanged);
				slavePanel.Controls.Add(cb);
			}
		}

		/// <summary>
		/// Adds the specified rb.
		/// </summary>
		/// <param name="rb">The rb.</param>
		public void Add(RadioButton rb)
		{
			if (!sortedControls.Contains(rb))
				sortedControls.Add(rb);

			if (!slavePanel.Controls.Contains(rb))
			{
				rb.Appearance = Appearance.Button;
				rb.TextChanged += new EventHandler(control_TextChanged);
				rb.VisibleChanged += new EventHandler(control_VisibleChanged);

				slavePanel.Controls.Add(rb);
			}
		}

		/// <summary>
		/// Inserts the specified index.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="bb">The bb.</param>
		public void Insert(int index, ButtonBase bb)
		{
			// Placing it in sortedControls first makes Add skip its append. The index must be from
			// 0 to Count.
			if (!sortedControls.Contains(bb))
				sortedControls.Insert(index, bb);
			Add(bb);
		}

		/// <summary>
		/// Gets the controls.
		/// </summary>
		/// <returns></returns>
		public Control.ControlCollection GetControls()
		{
			// This is the live collection. Controls added here directly are never positioned by
			// LayoutControls.
			return slavePanel.Controls;
		}

		/// <summary>
		/// Inserts the after.
		/// </summary>
		/// <param name="after">The after.</param>
		/// <param name="toBeInserted">The to be inserted.</param>
		public void InsertAfter(ButtonBase after, ButtonBase toBeInserted)
		{
			Remove(toBeInserted);
			// An unknown 'after' gives -1, so the control goes to the front.
			int index = sortedControls.IndexOf(after);
			Insert(index + 1, toBeInserted);
		}

		/// <summary>
		/// Moves the after.
		/// </summary>
		/// <param name="after">The after.</param>
		/// <param name="toBeMoved">The to be moved.</param>
		public void MoveAfter(ButtonBase after, ButtonBase toBeMoved)
		{
			if (!sortedControls.Contains(after) || !sortedControls.Contains(toBeMoved))
				return;

			// The control is taken out before the lookup so the index is not shifted by its old
			// position.
			sortedControls.Remove(toBeMoved);
			int index = sortedControls.IndexOf(after);
			sortedControls.Insert(index + 1, toBeMoved);

			LayoutControls();
		}
		#endregion

		#region Private Methods 

		private void control_TextChanged(object sender, EventArgs e)
		{
			LayoutControls();
		}

		private void control_VisibleChanged(object sender, EventArgs e)
		{
			LayoutControls();
		}

		/// <summary>
		/// Places visible controls left to right in sortedControls order, not panel order, and
		/// hidden ones take no space. For example, two buttons 50 px wide with 3 px side margins
		/// land at x=3 and x=59, giving totalWidth 112.
		/// </summary>
		private void LayoutControls()
		{
			totalWidth = 0;
			foreach (Control c in sortedControls)
			{
				if (c.Visible)
				{
					Size s = new Size();
					s.Width = c.PreferredSize.Width;
					s.Height = slavePanel.Height - c.Margin.Top - c.Margin.Bottom;
					c.Size = s;
					c.Location = new Point(totalWidth + c.Margin.Left, c.Margin.Top);
					totalWidth += c.Width + c.Margin.Left + c.Margin.Right;
				}
			}

			slavePanel.Size = new Size(totalWidth, this.Height);

			SetWidthOverflow(totalWidth > this.ClientSize.Width);
		}

		private void SetWidthOverflow(bool b)
		{
			if (widthOverflow == b)
				return;

			widthOverflow = b;

			// Acts only when overflow flips. Once everything fits, the strip snaps back to the
			// left. While it still overflows, the current offset is kept.
			if (!widthOverflow)
				Offset = 0;
		}

		private int Offset
		{
			get { return offset; }
			set
			{
				int diff = value - offset;
				if (diff != 0)
				{
					// Shifts the panel by the change rather than setting it outright. Starting
					// from 0, the panel's x stays equal to -offset.
					slavePanel.Location = new Point(slavePanel.Location.X - diff, slavePanel.Location.Y);
					offset = value;
				}
			}
		}

		private void Control_MouseMove(object sender, MouseEventArgs e)
		{
			if (widthOverflow)
			{
				// Mouse event is relative to the control in which it is being moved
				// Need to calculate mouse position on the DisplayRectangle of the slave panel

				Control source = (Control)sender;
				// The panel's x is negative while scrolled, so adding it turns a child-relative x
				// into a ribbon-relative one.
				AdjustScrollPosition(slavePanel.Location.X + source.Location.X + e.X);
			}
		}

		private void SlavePanel_MouseMove(object sender, MouseEventArgs e)
		{
			if (widthOverflow)
			{
				AdjustScrollPosition(slavePanel.Location.X + e.X);
			}
		}

		/// <summary>
		/// Maps the pointer's x in ribbon coordinates to a scroll offset. Within 20 px of either
		/// edge it pins to the start or end. For example, width 400 with the pointer at 200 gives
		/// 180/360 = 0.5; with totalWidth 600 the offset is 0.5 * 200 = 100.
		/// </summary>
		private void AdjustScrollPosition(int mouseX)
		{
			const int scrollJump = 20;

			// Adjust the ribbon offset position depending upon
			// where the mouse is located
			int displayWidth = this.DisplayRectangle.Width;
			double percentage;

			// A display 40 px wide or less always gives offset 0, which avoids a zero or negative
			// divisor.
			if ((mouseX < scrollJump) || (displayWidth <= (2 * scrollJump)))
				percentage = 0.0;
			else if (mouseX > (displayWidth - scrollJump))
				percentage = 1.0;
			else
				percentage = (double)(mouseX - scrollJump) / (displayWidth - (2 * scrollJump));

			double widthDiff = totalWidth - displayWidth;
			double offset = percentage * widthDiff;
			int intOffset = (int)Math.Round(offset);

			Offset = intOffset;
		}
		#endregion

		#region Designer
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.slavePanel = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// slavePanel
			// 
			this.slavePanel.Location = new System.Drawing.Point(0, 0);
			this.slavePanel.Name = "slavePanel";
			this.slavePanel.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.slavePanel.Size = new System.Drawing.Size(223, 30);
			this.slavePanel.TabIndex = 0;
			// 
			// Ribbon
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.Controls.Add(this.slavePanel);
			this.Name = "Ribbon";
			this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.Size = new System.Drawing.Size(598, 71);
			this.ResumeLayout(false);
		}
		#endregion
		#endregion
	}
}
