/*
 * A Windows Forms base control that shows one interactive property. When its parent allows
 * edition, the user can move and resize it on a 10-pixel grid, and it saves and loads its layout
 * as XML. The two Create factories pick a concrete subclass, either from a saved type name or from
 * the runtime type of a property. Mouse handling runs in sequence: MouseDown sets mouseMode,
 * MouseMove moves or resizes relative to startingPoint, Click picks the editor, a value change or
 * the context menu, and MouseUp resets the mode. OnPaint rotates the Graphics for the orientation,
 * calls the virtual Draw, then overlays the busy pattern, the red cross and the anchors. Loading
 * takes two steps: FromXML only records device and property names, and FinalizeXML resolves them
 * and binds Property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;
using System.IO;
using System.ComponentModel;

namespace DrareNo.SETLINE2
{
	public class FacadeControl : Control
	{
		// delegate allowing to move the control inside its parent
		public delegate void RectangleDelegate(Rectangle r);
		// mouse mode, used to determine if the click is done on a part of the control we want to modify (move or resize)
		private enum MouseMode { NORMAL, MOVE_OR_CLICK, MOVE, TL_RESIZE, BR_RESIZE, TR_RESIZE, BL_RESIZE };
		/// <summary>
		/// Incremented on every PropertyUpdated event of the bound property and read through
		/// PropertyValueChangedCounter.
		/// </summary>
		private ulong propertyValueChangedCounter = 0;
		private int controlStyle = 0;
		/// <summary>
		/// Mirrors the bound property's Valid flag; when false, OnPaint draws a red cross.
		/// </summary>
		private bool controlIsValid = true;
		/// <summary>
		/// Set to false when FinalizeXML cannot bind a property, which also makes OnPaint draw the
		/// red cross.
		/// </summary>
		private bool controlIsFullyLoaded = true;
		/// <summary>
		/// Defaults to MinimumSize (20x20); the sized constructors replace it with their width and
		/// height.
		/// </summary>
		private readonly Size preferredSize;
		/// <summary>
		/// Four 8x8 corner squares that FacadeControl_Resize keeps pinned to the corners; they
		/// serve both for hit-testing and for painting.
		/// </summary>
		private Rectangle topLeftAnchor, topRightAnchor, bottomLeftAnchor, bottomRightAnchor;
		public static readonly int ANCHOR_SIZE = 8;
		public static readonly int MINIMUM_SIZE = 20;
		private bool anchorsVisible = false;
		/// <summary>
		/// Mouse position in client coordinates at MouseDown; moves and resizes are measured from
		/// it.
		/// </summary>
		private Point startingPoint;
		private Pen anchorPen;
		private Brush anchorBrush;
		private Brush busyBrush;
		private bool controlIsBusy = false;
		private Pen invalidPen;
		private MouseMode mouseMode = MouseMode.NORMAL;
		protected ContextMenuStrip contextMenuStrip1;
		private IContainer components;
		private ToolStripMenuItem removeControlMenuItem;
		private ToolStripMenuItem changeStyleMenuItem;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripMenuItem toTopMenuItem;
		private ToolStripMenuItem toBottomMenuItem;
		protected InteractiveProperty interactiveProperty;

		/// <summary>
		/// Maps the type name written by XMLAttributes (the runtime class name) back to a new
		/// instance; any other name throws InvalidOperationException.
		/// </summary>
		public static FacadeControl Create(string name)
		{
			switch (name)
			{
				case "StringControl":
					return new StringControl();
				case "NumericControl":
					return new NumericControl();
				case "BooleanControl":
					return new BooleanControl();
				case "PictureControl":
					return new PictureControl();
				case "StateControl":
					return new StateControl();
				case "LineControl":
					return new LineControl();
				case "LinkControl":
					return new LinkControl();
				default:
					throw new InvalidOperationException("unknown type");
			}
		}

		/// <summary>
		/// PictureList is tested inside the InteractiveString branch, so it is a string subtype and
		/// must be checked before falling back to StringControl. LineControl and LinkControl are
		/// never produced here, and any other property type throws.
		/// </summary>
		public static FacadeControl Create(InteractiveProperty ip)
		{
			if (ip is InteractiveDecimal)
			{
				return new NumericControl((InteractiveDecimal)ip);
			}
			else if (ip is InteractiveBoolean)
			{
				return new BooleanControl((InteractiveBoolean)ip);
			}
			else if (ip is InteractiveString)
			{
				if (ip is InteractiveList.PictureList)
				{
					return new PictureControl((InteractiveList.PictureList)ip);
				}
				else
				{
					return new StringControl((InteractiveString)ip);
				}
			}
			else if (ip is InteractiveObjectState)
			{
				return new StateControl((InteractiveObjectState)ip);
			}
			else
			{
				throw new Exception("unknown type");
			}
		}

		public FacadeControl()
		{
			// MinimumSize is set first so preferredSize can copy it as the default.
			MinimumSize = new Size(MINIMUM_SIZE, MINIMUM_SIZE);
			preferredSize = MinimumSize;

			// Must run before the loops below, because it creates changeStyleMenuItem and
			// orientationMenuItem.
			InitializeComponent();

			topLeftAnchor = new Rectangle(0, 0, ANCHOR_SIZE, ANCHOR_SIZE);
			topRightAnchor = new Rectangle(0, 0, ANCHOR_SIZE, ANCHOR_SIZE);
			bottomLeftAnchor = new Rectangle(0, 0, ANCHOR_SIZE, ANCHOR_SIZE);
			bottomRightAnchor = new Rectangle(0, 0, ANCHOR_SIZE, ANCHOR_SIZE);
			// Called directly to place the anchors for the initial size, using the same code the
			// Resize event runs.
			FacadeControl_Resize(null, null);

			anchorPen = new Pen(Color.Black);
			anchorBrush = new SolidBrush(Color.White);
			busyBrush = new SolidBrush(Color.DimGray);
			invalidPen = new Pen(Color.Red, 2);

			// A full repaint on every resize keeps the orientation-dependent drawing and the
			// anchors in step with the new size.
			SetStyle(ControlStyles.ResizeRedraw, true);

			DoubleBuffered = true;

			// Item i of the style submenu stands for style i; changeStyleMenuItem_Click and
			// ShowFacadeOptions rely on this index match.
			for (int i = 0; i < StylesCount; i++)
			{
				ToolStripMenuItem it = new ToolStripMenuItem(GetStyleName(i));
				it.Click += new System.EventHandler(changeStyleMenuItem_Click);
				changeStyleMenuItem.DropDownItems.Add(it);
			}

			// Goes through the validating setter, so a subclass DefaultStyle outside [0,
			// StylesCount) throws here.
			Style = DefaultStyle;

			orientationAutomatic = new ToolStripMenuItem("Automatic");
			orientationAutomatic.Click += new EventHandler(orientationAutomatic_Click);
			orientationMenuItem.DropDownItems.Add(orientationAutomatic);
			orientation0 = new ToolStripMenuItem("0°");
			orientation0.Click += new EventHandler(orientation0_Click);
			orientationMenuItem.DropDownItems.Add(orientation0);
			orientation90 = new ToolStripMenuItem("90°");
			orientation90.Click += new EventHandler(orientation90_Click);
			orientationMenuItem.DropDownItems.Add(orientation90);
			orientation180 = new ToolStripMenuItem("180°");
			orientation180.Click += new EventHandler(orientation180_Click);
			orientationMenuItem.DropDownItems.Add(orientation180);
			orientation270 = new ToolStripMenuItem("270°");
			orientation270.Click += new EventHandler(orientation270_Click);
			orientationMenuItem.DropDownItems.Add(orientation270);

			// The orientation menu items must exist before this line, because the setter updates
			// their check marks.
			Orientation = Orientations.AUTOMATIC;
		}

		/// <summary>
		/// Chains to the default constructor, binds the property, then replaces the preferred size;
		/// pw=100 and ph=40 give a 100x40 control.
		/// </summary>
		public FacadeControl(InteractiveProperty ip, int pw, int ph)
			: this()
		{
			Property = ip;
			preferredSize = new Size(pw, ph);
			Size = PreferredSize;
		}

		public FacadeControl(int pw, int ph)
			: this()
		{
			preferredSize = new Size(pw, ph);
			Size = PreferredSize;
		}

		/// <summary>
		/// When called from a thread other than the one owning the handle, the cursor change is
		/// posted to the UI thread with BeginInvoke.
		/// </summary>
		private void SetCursor(Cursor c)
		{
			if (InvokeRequired)
			{
				BeginInvoke((MethodInvoker)(() =>
				{
					Cursor = c;
				}));
			}
			else
			{
				Cursor = c;
			}
		}

		/// <summary>
		/// A control with no parent may be edited, a FacadeRenderer parent decides, and any other
		/// parent forbids edition.
		/// </summary>
		public bool EditionAllowed
		{
			get
			{
				if (Parent != null)
				{
					if (Parent is FacadeRenderer)
					{
						FacadeRenderer r = (FacadeRenderer)Parent;
						return r.EditionAllowed;
					}
					else return false;
				}
				else return true;
			}
		}

		public virtual InteractiveProperty Property
		{
			get
			{
				return interactiveProperty;
			}
			internal set
			{
				// The property bound before (if any) loses this control's handlers.
				Removed();
				// value must be non-null, because the handler subscriptions below dereference it.
				interactiveProperty = value;

				interactiveProperty.PropertyUpdated += PropertyValueUpdated;
				interactiveProperty.PropertyBusy += PropertyIsBusy;
				interactiveProperty.PropertyChanged += PropertyChanged;

				// The tooltip text comes from the property itself and is set again each time a
				// property is bound.
				ToolTip tt = new ToolTip();
				StringBuilder sb = interactiveProperty.GetTooltipText();
				tt.SetToolTip(this, sb.ToString());
			}
		}

		public Size PreferredSize
		{
			get
			{
				return preferredSize;
			}
		}

		protected virtual void PropertyValueUpdated(object sender, EventArgs args)
		{
			propertyValueChangedCounter++;
		}

		protected virtual void PropertyIsBusy(object sender, EventArgs args)
		{
			// Reads IsBusy again instead of trusting the event, switches the cursor, and repaints
			// so the checkerboard overlay appears or disappears.
			controlIsBusy = interactiveProperty.IsBusy;
			if (controlIsBusy)
			{
				SetCursor(Cursors.WaitCursor);
			}
			else
			{
				SetCursor(Cursors.Default);

			}
			Invalidate();
		}

		protected virtual void PropertyChanged(object sender, EventArgs args)
		{
			// Repaints so the red invalid cross follows the property's current Valid flag.
			controlIsValid = interactiveProperty.Valid;
			Invalidate();
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.changeStyleMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.orientationMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.removeControlMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toTopMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toBottomMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.changeStyleMenuItem,
            this.orientationMenuItem,
            this.removeControlMenuItem,
            this.toolStripSeparator1,
            this.toTopMenuItem,
            this.toBottomMenuItem});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size(135, 120);
			// 
			// changeStyleMenuItem
			// 
			this.changeStyleMenuItem.Name = "changeStyleMenuItem";
			this.changeStyleMenuItem.Size = new System.Drawing.Size(134, 22);
			this.changeStyleMenuItem.Text = "Style";
			// 
			// orientationMenuItem
			// 
			this.orientationMenuItem.Name = "orientationMenuItem";
			this.orientationMenuItem.Size = new System.Drawing.Size(134, 22);
			this.orientationMenuItem.Text = "Orientation";
			// 
			// removeControlMenuItem
			// 
			this.removeControlMenuItem.Name = "removeControlMenuItem";
			this.removeControlMenuItem.Size = new System.Drawing.Size(134, 22);
			this.removeControlMenuItem.Text = "Remove";
			this.removeControlMenuItem.Click += new System.EventHandler(this.removeControlMenuItem_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(131, 6);
			// 
			// toTopMenuItem
			// 
			this.toTopMenuItem.Name = "toTopMenuItem";
			this.toTopMenuItem.Size = new System.Drawing.Size(134, 22);
			this.toTopMenuItem.Text = "On top";
			this.toTopMenuItem.Click += new System.EventHandler(this.toTopMenuItem_Click);
			// 
			// toBottomMenuItem
			// 
			this.toBottomMenuItem.Name = "toBottomMenuItem";
			this.toBottomMenuItem.Size = new System.Drawing.Size(134, 22);
			this.toBottomMenuItem.Text = "To Bottom";
			this.toBottomMenuItem.Click += new System.EventHandler(this.toBottomMenuItem_Click);
			// 
			// FacadeControl
			// 
			this.MouseLeave += new System.EventHandler(this.FacadeControl_MouseLeave);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FacadeControl_MouseMove);
			this.Click += new System.EventHandler(this.FacadeControl_Click);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FacadeControl_MouseDown);
			this.Resize += new System.EventHandler(this.FacadeControl_Resize);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.FacadeControl_MouseUp);
			this.MouseEnter += new System.EventHandler(this.FacadeControl_MouseEnter);
			this.contextMenuStrip1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		protected enum Orientations
		{
			AUTOMATIC = 0,
			FIXED_0 = 1,
			FIXED_90 = 2,
			FIXED_180 = 3,
			FIXED_270 = 4,
		}

		Orientations orientation = Orientations.AUTOMATIC;
		ToolStripMenuItem orientationAutomatic;
		ToolStripMenuItem orientation0;
		ToolStripMenuItem orientation90;
		ToolStripMenuItem orientation180;
		ToolStripMenuItem orientation270;
		ToolStripMenuItem orientationMenuItem;

		/// <summary>
		/// Keeps exactly one orientation menu item checked, the one matching the new value, and
		/// repaints.
		/// </summary>
		protected Orientations Orientation
		{
			get
			{
				return orientation;
			}
			set
			{
				orientation = value;
				orientationAutomatic.Checked = (value == Orientations.AUTOMATIC ? true : false);
				orientation0.Checked = (value == Orientations.FIXED_0 ? true : false);
				orientation90.Checked = (value == Orientations.FIXED_90 ? true : false);
				orientation180.Checked = (value == Orientations.FIXED_180 ? true : false);
				orientation270.Checked = (value == Orientations.FIXED_270 ? true : false);

				Invalidate();
			}
		}

		private void orientation270_Click(object sender, EventArgs e)
		{
			Orientation = Orientations.FIXED_270;
		}

		private void orientation180_Click(object sender, EventArgs e)
		{
			Orientation = Orientations.FIXED_180;
		}

		private void orientation90_Click(object sender, EventArgs e)
		{
			Orientation = Orientations.FIXED_90;
		}

		private void orientation0_Click(object sender, EventArgs e)
		{
			Orientation = Orientations.FIXED_0;
		}

		private void orientationAutomatic_Click(object sender, EventArgs e)
		{
			Orientation = Orientations.AUTOMATIC;
		}

		/// <summary>
		/// Subclasses override these two properties to choose the rotation used in AUTOMATIC mode;
		/// the base returns FIXED_0 for both shapes.
		/// </summary>
		protected virtual Orientations OrientationForHorizontalPainting
		{
			get
			{
				return Orientations.FIXED_0;
			}
		}

		protected virtual Orientations OrientationForVerticalPainting
		{
			get
			{
				return Orientations.FIXED_0;
			}
		}

		/// <summary>
		/// Inverse of OrientationToString; any unrecognised text falls back to AUTOMATIC.
		/// </summary>
		private void StringToOrientation(string s)
		{
			switch (s)
			{
				case "auto":
					Orientation = Orientations.AUTOMATIC;
					break;
				case "0":
					Orientation = Orientations.FIXED_0;
					break;
				case "90":
					Orientation = Orientations.FIXED_90;
					break;
				case "180":
					Orientation = Orientations.FIXED_180;
					break;
				case "270":
					Orientation = Orientations.FIXED_270;
					break;
				default:
					Orientation = Orientations.AUTOMATIC;
					break;
			}
		}

		private string OrientationToString()
		{
			switch (orientation)
			{
				case Orientations.AUTOMATIC:
					return "auto";
				case Orientations.FIXED_0:
					return "0";
				case Orientations.FIXED_90:
					return "90";
				case Orientations.FIXED_180:
					return "180";
				case Orientations.FIXED_270:
					return "270";
				default:
					return "auto";
			}
		}

		/// <summary>
		/// width and height are logical sizes: for 90 and 270 degrees they arrive swapped, so
		/// overrides draw as if unrotated.
		/// </summary>
		protected virtual void Draw(Graphics g, int width, int height)
		{
		}

		/// <summary>
		/// Sealed so subclasses can paint only through Draw, which guarantees the busy, invalid and
		/// anchor overlays end up on top.
		/// </summary>
		protected sealed override void OnPaint(PaintEventArgs pe)
		{
			Graphics g = pe.Graphics;

			/* Apply auto orientation if needed */
			Orientations orientationCurrent = orientation;
			if (orientationCurrent == Orientations.AUTOMATIC)
			{
				// A square control counts as horizontal.
				bool vertical = (Height > Width);
				if (vertical)
				{
					orientationCurrent = OrientationForVerticalPainting;
				}
				else
				{
					orientationCurrent = OrientationForHorizontalPainting;
				}
			}

			/* Draw control */
			switch (orientationCurrent)
			{
				case Orientations.FIXED_0:
					Draw(g, Width, Height);
					break;

				case Orientations.FIXED_90:
					// The origin moves to the bottom-left and the axes turn -90 degrees, so Draw's
					// x axis runs upward. A 30x100 control calls Draw with width 100 and height
					// 30, and the transform is then undone in reverse order.
					g.TranslateTransform(0, Height);
					g.RotateTransform(-90f);
					Draw(g, Height, Width);
					g.RotateTransform(90f);
					g.TranslateTransform(0, -Height);
					break;

				case Orientations.FIXED_180:
					// Rotating 180 degrees about the bottom-right corner puts the drawing upside
					// down inside the same bounds.
					g.TranslateTransform(Width, Height);
					g.RotateTransform(-180f);
					Draw(g, Width, Height);
					g.RotateTransform(180f);
					g.TranslateTransform(-Width, -Height);
					break;

				case Orientations.FIXED_270:
					// The origin moves to the top-right and the axes turn +90 degrees, so Draw's x
					// axis runs downward with swapped sizes.
					g.TranslateTransform(Width, 0);
					g.RotateTransform(90f);
					Draw(g, Height, Width);
					g.RotateTransform(-90f);
					g.TranslateTransform(-Width, 0);
					break;
			}

			if (controlIsBusy)
			{
				// This paints a 10-pixel checkerboard over the control. Cells where (x+y)/10 is
				// even are filled: x=10, y=10 gives 2 and is filled, while x=10, y=0 gives 1 and
				// is skipped.
				for (int x = 0; x < Width; x += 10)
				{
					for (int y = 0; y < Height; y += 10)
					{
						if ((((x + y) / 10) % 2) == 0)
						{
							g.FillRectangle(busyBrush, x, y, 10, 10);
						}
					}
				}
			}

			if (!controlIsFullyLoaded || !controlIsValid)
			{
				// One less than the size, so the diagonals end on the last visible pixel.
				int w = Width - 1;
				int h = Height - 1;
				g.DrawLine(invalidPen, 0, 0, w, h);
				g.DrawLine(invalidPen, 0, h, w, 0);
			}

			if (anchorsVisible)
			{
				/* Drawing the anchors that allow the control to be modified */
				g.FillRectangle(anchorBrush, topLeftAnchor.X, topLeftAnchor.Y, topLeftAnchor.Width, topLeftAnchor.Height);
				// The outline is one pixel smaller than the fill so it stays inside the 8x8
				// square.
				g.DrawRectangle(anchorPen, topLeftAnchor.X, topLeftAnchor.Y, topLeftAnchor.Width - 1, topLeftAnchor.Height - 1);
				g.FillRectangle(anchorBrush, topRightAnchor.X, topRightAnchor.Y, topRightAnchor.Width, topRightAnchor.Height);
				g.DrawRectangle(anchorPen, topRightAnchor.X, topRightAnchor.Y, topRightAnchor.Width - 1, topRightAnchor.Height - 1);
				g.FillRectangle(anchorBrush, bottomLeftAnchor.X, bottomLeftAnchor.Y, bottomLeftAnchor.Width, bottomLeftAnchor.Height);
				g.DrawRectangle(anchorPen, bottomLeftAnchor.X, bottomLeftAnchor.Y, bottomLeftAnchor.Width - 1, bottomLeftAnchor.Height - 1);
				g.FillRectangle(anchorBrush, bottomRightAnchor.X, bottomRightAnchor.Y, bottomRightAnchor.Width, bottomRightAnchor.Height);
				g.DrawRectangle(anchorPen, bottomRightAnchor.X, bottomRightAnchor.Y, bottomRightAnchor.Width - 1, bottomRightAnchor.Height - 1);
			}
		}

		private void FacadeControl_MouseEnter(object sender, EventArgs e)
		{
			if (EditionAllowed)
			{
				// Anchors show only while hovering in edition mode; MouseLeave always hides them.
				anchorsVisible = true;
				Invalidate();
			}
		}
		private void FacadeControl_MouseLeave(object sender, EventArgs e)
		{
			anchorsVisible = false;
			Invalidate();
		}

		private void FacadeControl_Resize(object sender, EventArgs e)
		{
			SuspendLayout();

			topLeftAnchor.Location = new Point(0, 0);
			// The anchors are offset by ANCHOR_SIZE from the far edges; a width of 100 puts the
			// right-hand anchors at x=92.
			topRightAnchor.Location = new Point(Width - ANCHOR_SIZE, 0);
			bottomLeftAnchor.Location = new Point(0, Height - ANCHOR_SIZE);
			bottomRightAnchor.Location = new Point(Width - ANCHOR_SIZE, Height - ANCHOR_SIZE);

			ResumeLayout(false);
		}

		private void FacadeControl_MouseMove(object sender, MouseEventArgs e)
		{
			bool editionAllowed = EditionAllowed;

			switch (mouseMode)
			{
				case MouseMode.NORMAL:
					// when the cursor move over a resize anchor we change the cursor
					if (editionAllowed && (topLeftAnchor.Contains(e.Location) || bottomRightAnchor.Contains(e.Location)))
					{
						Cursor = Cursors.SizeNWSE;
					}
					else if (editionAllowed && (topRightAnchor.Contains(e.Location) || bottomLeftAnchor.Contains(e.Location)))
					{
						Cursor = Cursors.SizeNESW;
					}
					else if (!IsReadOnly && !controlIsBusy)
					{
						Cursor = Cursors.Hand;
					}
					else if (controlIsBusy)
					{
						Cursor = Cursors.WaitCursor;
					}
					else
					{
						Cursor = Cursors.Default;
					}
					break;
				case MouseMode.MOVE_OR_CLICK:
					// The first move after a press outside the anchors turns MOVE_OR_CLICK into
					// MOVE, so the following Click no longer opens the editor or changes the
					// value.
					mouseMode = MouseMode.MOVE;
					if (editionAllowed)
					{
						Cursor = Cursors.SizeAll;
						MoveControl(e);
					}
					break;
				case MouseMode.MOVE:
					if (editionAllowed)
					{
						MoveControl(e);
					}
					break;
				case MouseMode.TL_RESIZE:
					// fX and fY give the dragged edges: -1 means the left or top edge follows the
					// mouse, +1 the right or bottom edge. The resize modes are only set at
					// MouseDown when edition is allowed.
					ResizeControl(e, -1, -1);
					break;
				case MouseMode.TR_RESIZE:
					ResizeControl(e, +1, -1);
					break;
				case MouseMode.BL_RESIZE:
					ResizeControl(e, -1, +1);
					break;
				case MouseMode.BR_RESIZE:
					ResizeControl(e, +1, +1);
					break;
			}
		}

		private bool HResize(ref Rectangle thisBounds, int movementX)
		{
			// we compute the cases where the rectangle has moved
			double rightPart;
			if (movementX >= 0)
			{
				// The right edge snaps to a multiple of 10, rounding down when growing and up when
				// shrinking. With X=40, Width=55 and a move of +7, (102/10) floors to 10, so the
				// right edge is 100 and Width is 60; with a move of -7, 8.8 rounds up to 9 and
				// Width becomes 50.
				rightPart = Math.Floor((thisBounds.X + thisBounds.Width + movementX) / 10.0);
			}
			else
			{
				rightPart = Math.Ceiling((thisBounds.X + thisBounds.Width + movementX) / 10.0);
			}
			thisBounds.Width = (int)(rightPart * 10) - thisBounds.X;
			// A true result makes the caller reset startingPoint.X, so the next movement is
			// measured from the current mouse position.
			return (thisBounds.Width != Width);
		}

		private bool RHResize(ref Rectangle thisBounds, int movementX)
		{
			// The left edge snaps by integer division and the width shrinks by however far X moved
			// from the current Location. X=40, Width=60 and a move of 13 give X=50, mX=10 and
			// Width=50.
			thisBounds.X = (thisBounds.X + movementX) / 10 * 10;
			int mX = thisBounds.X - Location.X;
			{
				thisBounds.Width -= mX;
			}
			return (thisBounds.Width != Width);
		}

		private bool VResize(ref Rectangle thisBounds, int movementY)
		{
			// we compute the cases where the rectangle has moved
			double rightPart;
			if (movementY >= 0)
			{
				rightPart = Math.Floor((thisBounds.Y + thisBounds.Height + movementY) / 10.0);
			}
			else
			{
				rightPart = Math.Ceiling((thisBounds.Y + thisBounds.Height + movementY) / 10.0);
			}
			thisBounds.Height = (int)(rightPart * 10) - thisBounds.Y;
			return (thisBounds.Height != Height);
		}

		private bool RVResize(ref Rectangle thisBounds, int movementY)
		{
			// Same as RHResize for the top edge; ResizeControl ignores the result and leaves
			// startingPoint.Y unchanged.
			thisBounds.Y = (thisBounds.Y + movementY) / 10 * 10;
			int mY = thisBounds.Y - Location.Y;
			{
				thisBounds.Height -= mY;
			}
			return (thisBounds.Height != Height);
		}

		private void ResizeControl(MouseEventArgs e, int fX, int fY)
		{
			SuspendLayout();

			Rectangle thisBounds = new Rectangle(Location, Size);
			int movementX = (e.X - startingPoint.X);
			// Clamps the movement so the dragged edge cannot push the size below MinimumSize. With
			// Width 30, minimum 20, fX=+1 and a move of -15, the movement becomes -10; for the
			// left edge (fX=-1) a move of +15 becomes +10.
			if (thisBounds.Width + (fX * movementX) < MinimumSize.Width)
			{
				movementX = -fX * Math.Max(0, thisBounds.Width - MinimumSize.Width);
			}
			int movementY = (e.Y - startingPoint.Y);
			if (thisBounds.Height + (fY * movementY) < MinimumSize.Height)
			{
				movementY = -fY * Math.Max(0, thisBounds.Height - MinimumSize.Height);
			}

			if (fX < 0)
			{
				RHResize(ref thisBounds, movementX);
			}
			else
			{
				if (HResize(ref thisBounds, movementX))
				{
					startingPoint.X = e.X;
				}
			}
			if (fY < 0)
			{
				RVResize(ref thisBounds, movementY);
			}
			else
			{
				if (VResize(ref thisBounds, movementY))
				{
					startingPoint.Y = e.Y;
				}
			}

			// Location and size are applied together in a single Bounds assignment.
			Bounds = thisBounds;
			ResumeLayout(false);
		}

		private void ChangeBounds(Rectangle r)
		{
			Bounds = r;
		}

		private void MoveControl(MouseEventArgs e)
		{
			Point p = Location;
			int movementX = (e.X - startingPoint.X);
			int movementY = (e.Y - startingPoint.Y);
			// The movement is snapped to the 10-pixel grid by integer division: X=37 moved by 8
			// gives 45, stored as 40.
			p.X = (p.X + movementX) / 10 * 10;
			p.Y = (p.Y + movementY) / 10 * 10;
			Location = p;
		}

		private void FacadeControl_MouseDown(object sender, MouseEventArgs e)
		{
			// we store the mouse click position for further movements or resizing
			startingPoint = e.Location;
			bool editionAllowed = EditionAllowed;

			// check what we are doing a resize or a move
			if (editionAllowed && topLeftAnchor.Contains(e.Location))
			{
				mouseMode = MouseMode.TL_RESIZE;
			}
			else if (editionAllowed && bottomRightAnchor.Contains(e.Location))
			{
				mouseMode = MouseMode.BR_RESIZE;
			}
			else if (editionAllowed && topRightAnchor.Contains(e.Location))
			{
				mouseMode = MouseMode.TR_RESIZE;
			}
			else if (editionAllowed && bottomLeftAnchor.Contains(e.Location))
			{
				mouseMode = MouseMode.BL_RESIZE;
			}
			else
			{
				mouseMode = MouseMode.MOVE_OR_CLICK;
			}
		}

		private void FacadeControl_Click(object sender, EventArgs e)
		{
			// if control has been moved we do nothing
			// but if the mouse has not been moved between MouseDown and MouseUp we also want to change the device value
			MouseEventArgs me = (MouseEventArgs)e;

			if (mouseMode == MouseMode.MOVE_OR_CLICK)
			{
				if (me.Button == MouseButtons.Left)
				{
					if (EditionAllowed)
					{
						// A left click opens the editor in edition mode; otherwise it changes the
						// value, but only when the control is writable and not busy.
						ShowFacadeEditor(sender, e);
					}
					else if (!IsReadOnly && !controlIsBusy)
					{
						ChangeFacadeValue(sender, e);
					}
				}
				else if (me.Button == MouseButtons.Right)
				{
					if (EditionAllowed)
					{
						ShowFacadeOptions(sender, e);
					}
				}
			}
			// The mode is reset after every click, whether or not an action ran.
			mouseMode = MouseMode.NORMAL;
		}

		/// <summary>
		/// These are hooks that do nothing in the base class; subclasses override them to change
		/// the value or open an editor.
		/// </summary>
		protected virtual void ChangeFacadeValue(object sender, EventArgs e)
		{
		}

		protected virtual void ShowFacadeEditor(object sender, EventArgs e)
		{
		}

		protected virtual void ShowFacadeOptions(object sender, EventArgs e)
		{
			MouseEventArgs me = (MouseEventArgs)e;

			// Checks the style submenu entry matching the current Style, then opens the context
			// menu at the click point.
			for (int i = 0; i < StylesCount; i++)
			{
				ToolStripItem tsmi = changeStyleMenuItem.DropDownItems[i];
				if (tsmi is ToolStripMenuItem)
				{
					ToolStripMenuItem i1 = (ToolStripMenuItem)tsmi;
					i1.Checked = (i == Style);
				}
			}
			contextMenuStrip1.Show(this, me.Location);
		}

		private void FacadeControl_MouseUp(object sender, MouseEventArgs e)
		{
			mouseMode = MouseMode.NORMAL;
		}

		public virtual bool IsReadOnly
		{
			get
			{
				// With a property bound to a device, the property's own flag decides; otherwise
				// the control is read-only exactly when edition is not allowed.
				if ((interactiveProperty != null) && (interactiveProperty.Device != null))
				{
					return interactiveProperty.IsReadOnly;
				}
				else
				{
					return !EditionAllowed;
				}
			}
		}

		public string Title
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				// Produces "DeviceName - PropertyName", or just the property name when there is no
				// device; a property must already be bound.
				if (interactiveProperty.Device != null)
				{
					sb.Append(((PropertyStub)interactiveProperty.Device).DisplayName).Append(" - ");
				}
				sb.Append(interactiveProperty.DisplayName);
				return sb.ToString();
			}
		}

		/* Styles manipulation */
		public virtual string GetStyleName(int index)
		{
			// The default label is "Style " plus the index, so style 0 shows as "Style 0".
			return "Style " + index;
		}

		protected virtual int DefaultStyle
		{
			get
			{
				return 0;
			}
		}

		public virtual int StylesCount
		{
			get
			{
				return 1;
			}
		}

		public virtual int Style
		{
			get
			{
				return controlStyle;
			}
			set
			{
				// Only indices from 0 to StylesCount-1 are accepted; with the base count of 1,
				// only 0 is valid.
				if ((value < 0) || (value >= StylesCount))
				{
					throw new IndexOutOfRangeException();
				}
				controlStyle = value;
				Invalidate();
			}
		}

		internal InteractiveObject DefaultDevice
		{
			get
			{
				// Device name used by XMLTag when a device tag carries no name attribute, for
				// example one written with stripDeviceInfo.
				return _jit_default_device_;
			}
			set
			{
				_jit_default_device_ = value;
			}
		}

		public void Export(string dstFile)
		{
			StreamWriter sw = null;
			try
			{
				// FileMode.Create truncates any existing file; closing the writer in finally also
				// closes the file stream.
				FileStream fs = File.Open(dstFile, FileMode.Create, FileAccess.Write);
				sw = new StreamWriter(fs, Encoding.Unicode);

				sw.WriteLine("<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>");
				ToXML(dstFile, sw, false);
			}
			finally
			{
				if (sw != null)
				{
					sw.Close();
				}
			}
		}

		public void ToXML(string dstFile, StreamWriter output, bool stripDeviceInfo)
		{
			// Writes one control element whose attributes and child tags come from the two virtual
			// hooks, so subclasses can add their own.
			string content = String.Format("<control {0}>", XMLAttributes());
			output.WriteLine(content);
			XMLTags(dstFile, output, stripDeviceInfo);
			output.WriteLine("</control>");
		}

		protected virtual string XMLAttributes()
		{
			// The output looks like type="NumericControl" style="0" orientation="auto", and the
			// type value matches the keys of Create(string).
			return String.Format("type=\"{0}\" style=\"{1}\" orientation=\"{2}\" ", GetType().Name, Style, OrientationToString());
		}

		protected virtual void XMLTags(string dstFile, StreamWriter output, bool stripDeviceInfo)
		{
			string content = String.Format("<bounds x=\"{0}\" y=\"{1}\" w=\"{2}\" h=\"{3}\" />", Location.X, Location.Y, Size.Width, Size.Height);
			output.WriteLine(content);

			if (interactiveProperty != null)
			{
				if (interactiveProperty.Device != null)
				{
					if (stripDeviceInfo)
					{
						// An empty device tag makes XMLTag fall back to DefaultDevice on load.
						output.WriteLine("<device />");
					}
					else
					{
						// The device name is escaped so characters such as & and quotes stay valid
						// inside the attribute.
						content = String.Format("<device name=\"{0}\" />", System.Security.SecurityElement.Escape(((PropertyStub)interactiveProperty.Device).DisplayName));
						output.WriteLine(content);
					}
				}
				interactiveProperty.ToXML(dstFile, output);
			}
		}

		public void Import(string srcFile)
		{
			FileStream fs = File.Open(srcFile, FileMode.Open, FileAccess.Read);
			// The file is read as Unicode, the same encoding Export writes with.
			StreamReader sr = new StreamReader(fs, Encoding.Unicode);
			XmlReader xr = XmlReader.Create(sr, new XmlReaderSettings { CloseInput = true });

			try
			{
				while (xr.Read())
				{
					if (xr.NodeType == XmlNodeType.Element)
					{
						if (xr.Name == "control")
						{
							// Every control element in the file goes through FromXML.
							FromXML(srcFile, xr);
						}
					}
				}
			}
			finally
			{
				xr.Close();
			}
			// Binding is deferred until the whole file has been read and the reader closed.
			FinalizeXML();
		}

		/// <summary>
		/// These hold device and property names read by XMLTag until FinalizeXML resolves them.
		/// </summary>
		private string _jit_device_name_;

		private string _jit_property_type_, _jit_property_key_;

		public virtual void FromXML(string srcFile, XmlReader input)
		{
			// The pending names are cleared first so values from an earlier load cannot leak into
			// this one.
			_jit_device_name_ = null;
			_jit_property_type_ = null;
			_jit_property_key_ = null;

			// Attributes are read while the reader is still on the control start element, before
			// the subtree is walked.
			XMLAttributes(input);

			XmlReader r = input.ReadSubtree();
			while (r.Read())
			{
				if (input.NodeType == XmlNodeType.Element)
				{
					XMLTag(srcFile, input);
				}
			}
			// Skip moves the outer reader past the control element once its subtree has been
			// walked.
			input.Skip();
		}

		public virtual void FinalizeXML()
		{
			try
			{
				// A device name takes precedence and binds the device's property with the stored
				// key. Otherwise a property type creates a standalone property, and with neither
				// nothing is bound.
				if (_jit_device_name_ != null)
				{
					InteractiveObject d = DeviceRegistry.FindDeviceByDisplayName(_jit_device_name_);
					if (d == null)
					{
						throw new NullReferenceException("Device \"" + _jit_device_name_ + "\" does not exist in the workspace.");
					}
					InteractiveProperty ip = ((PropertyStub)d).GetProperty(_jit_property_key_);
					Property = ip;
				}
				else if (_jit_property_type_ != null)
				{
					InteractiveProperty ip = InteractiveProperty.Create(_jit_property_type_, _jit_property_key_);
					Property = ip;
				}
			}
			catch
			{
				// Any failure, including the missing-device exception above, marks the control as
				// not fully loaded instead of propagating, and OnPaint then draws the red cross.
				controlIsFullyLoaded = false;
			}
		}

		protected virtual void XMLAttributes(XmlReader input)
		{
			string style = input.GetAttribute("style");
			// A missing attribute leaves the current value; a malformed number throws from
			// int.Parse, and an out-of-range style throws from the Style setter.
			if (style != null)
			{
				Style = int.Parse(style);
			}
			string orientation = input.GetAttribute("orientation");
			if (orientation != null)
			{
				StringToOrientation(orientation);
			}
		}

		protected virtual void XMLTag(string srcFile, XmlReader input)
		{
			if (input.Name == "bounds")
			{
				int x = int.Parse(input.GetAttribute("x"));
				int y = int.Parse(input.GetAttribute("y"));
				int w = int.Parse(input.GetAttribute("w"));
				int h = int.Parse(input.GetAttribute("h"));
				// All four attributes are required, because int.Parse throws on a missing one.
				Bounds = new Rectangle(x, y, w, h);
			}
			else if (input.Name == "device")
			{
				_jit_device_name_ = input.GetAttribute("name");
				if (_jit_device_name_ == null)
				{
					_jit_device_name_ = ((PropertyStub)_jit_default_device_).DisplayName;
				}
			}
			else if (input.Name == "property")
			{
				_jit_property_type_ = input.GetAttribute("type");
				_jit_property_key_ = input.GetAttribute("key");
			}
		}

		private InteractiveObject _jit_default_device_;

		private void removeControlMenuItem_Click(object sender, EventArgs e)
		{
			Remove();
		}

		public void Remove()
		{
			/* Allow the control to remove itself */
			if (Parent != null)
			{
				// The parent is cast to FacadeRenderer, so any other parent type throws
				// InvalidCastException.
				FacadeRenderer r = (FacadeRenderer)Parent;
				r.Remove(this);
			}
		}

		protected internal void Removed()
		{
			if (interactiveProperty != null)
			{
				// Detaches the three handlers from the bound property; the Property setter calls
				// this before binding a new one.
				interactiveProperty.PropertyUpdated -= PropertyValueUpdated;
				interactiveProperty.PropertyBusy -= PropertyIsBusy;
				interactiveProperty.PropertyChanged -= PropertyChanged;
			}
		}

		internal ulong PropertyValueChangedCounter
		{
			get
			{
				return propertyValueChangedCounter;
			}
		}

		private void changeStyleMenuItem_Click(object sender, EventArgs e)
		{
			for (int i = 0; i < StylesCount; i++)
			{
				// Finds the index of the clicked item, relying on the items having been added in
				// style order.
				ToolStripItem tsmi = changeStyleMenuItem.DropDownItems[i];
				if (tsmi == sender)
				{
					Style = i;
				}
			}
		}

		private void toTopMenuItem_Click(object sender, EventArgs e)
		{
			// Changes only the z-order among sibling controls in the parent.
			BringToFront();
		}

		private void toBottomMenuItem_Click(object sender, EventArgs e)
		{
			SendToBack();
		}
	}
}
