using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace DrareNo.SETLINE2
{
	/// <summary>
	/// The panel that hosts the FacadeControls of a facade. A facade file (.fac) is UTF-16 XML
	/// holding one &lt;control&gt; element per widget; a device's built-in facade has the same form
	/// with empty &lt;device /&gt; elements, which bind to that device.
	/// </summary>
	public class FacadeRenderer : Panel
	{
		private bool editionAllowed;
		private string title;

		public FacadeRenderer()
		{
			AutoScroll = true;
			BackColor = Color.White;
			DoubleBuffered = true;
			Dock = DockStyle.Fill;
		}

		/// <summary>
		/// In edition mode the controls can be moved, resized and edited; otherwise a click acts on
		/// the device.
		/// </summary>
		public bool EditionAllowed
		{
			get { return editionAllowed; }
			internal set
			{
				editionAllowed = value;
				Invalidate(true);
			}
		}

		public string Title
		{
			set
			{
				title = value;
				Invalidate();
			}
		}

		public List<FacadeControl> FacadeControls
		{
			get
			{
				List<FacadeControl> list = new List<FacadeControl>();
				foreach (Control c in Controls)
				{
					if (c is FacadeControl) list.Add((FacadeControl)c);
				}
				return list;
			}
		}

		public void Remove(FacadeControl c)
		{
			Controls.Remove(c);
			c.Removed();
			c.Dispose();
		}

		/// <summary>
		/// Replaces the shown facade by the one of a file.
		/// </summary>
		public void Import(string facadeFile)
		{
			using (StreamReader sr = new StreamReader(facadeFile, Encoding.Unicode))
			{
				Import(sr, facadeFile, null);
			}
		}

		/// <summary>
		/// Replaces the shown facade by a device's facade (its default one for a null name).
		/// </summary>
		public void Import(InteractiveObject io, string facadeName)
		{
			using (StreamReader sr = new StreamReader(io.GetFacade(facadeName), Encoding.Unicode))
			{
				Import(sr, null, io);
			}
		}

		private void Import(TextReader tr, string srcFile, InteractiveObject io)
		{
			foreach (FacadeControl c in FacadeControls)
			{
				Remove(c);
			}
			List<FacadeControl> loaded = new List<FacadeControl>();
			using (XmlReader xr = XmlReader.Create(tr))
			{
				while (!xr.EOF)
				{
					if (xr.NodeType == XmlNodeType.Element && xr.Name == "control")
					{
						// FromXML leaves the reader after the element.
						loaded.Add(Load(srcFile, xr, io));
					}
					else
					{
						xr.Read();
					}
				}
			}
			foreach (FacadeControl c in loaded)
			{
				c.FinalizeXML();
			}
		}

		/// <summary>
		/// Adds the control of a &lt;control&gt; element; its property is bound by its FinalizeXML.
		/// </summary>
		internal FacadeControl Load(string srcFile, XmlReader input, InteractiveObject defaultDevice)
		{
			FacadeControl c = FacadeControl.Create(input.GetAttribute("type"));
			c.DefaultDevice = defaultDevice;
			c.FromXML(srcFile, input);
			Controls.Add(c);
			return c;
		}

		/// <summary>
		/// Writes the facade to a file that Import reads back.
		/// </summary>
		public void Export(string facadeFile)
		{
			using (StreamWriter sw = new StreamWriter(facadeFile, false, Encoding.Unicode))
			{
				sw.WriteLine("<?xml version=\"1.0\" encoding=\"utf-16\"?>");
				sw.WriteLine("<facade>");
				foreach (FacadeControl c in FacadeControls)
				{
					c.ToXML(facadeFile, sw, false);
				}
				sw.WriteLine("</facade>");
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (editionAllowed)
			{
				// The 10-pixel grid the controls snap to.
				for (int x = 0; x < Width; x += 10)
				{
					for (int y = 0; y < Height; y += 10)
					{
						e.Graphics.FillRectangle(Brushes.LightGray, x, y, 1, 1);
					}
				}
			}
			if (title != null)
			{
				e.Graphics.DrawString(title, Font, Brushes.Gray, 2, 2);
			}
		}
	}
}
