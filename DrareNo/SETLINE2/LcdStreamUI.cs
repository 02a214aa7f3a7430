using System;
using System.Drawing;
using System.Windows.Forms;

namespace DrareNo.SETLINE2
{
	/// <summary>
	/// Page of an LcdStream: the mirrored front LCD of the device and its five keys. A pressed key
	/// stays disabled until the stream has sent it (EnableButtons).
	/// </summary>
	public class LcdStreamUI : UserControl
	{
		private readonly LcdDisplay lcd = new LcdDisplay();
		private readonly Button[] keys;
		internal readonly CheckBox startStopCheckBox = ActivityControls.StartStop();

		public LcdStreamUI(LcdStream a)
		{
			keys = new Button[]
			{
				Key("Left", a.Left), Key("Up", a.Up), Key("OK", a.Center), Key("Down", a.Down), Key("Right", a.Right)
			};
			Panel screen = new Panel();
			screen.Dock = DockStyle.Top;
			screen.Height = 230;
			screen.AutoScroll = true;
			lcd.Location = new Point(10, 10);
			screen.Controls.Add(lcd);

			Controls.Add(new ScriptConsoleView(a.Console));
			Controls.Add(ActivityControls.Row(keys));
			Controls.Add(screen);
			Controls.Add(ActivityControls.StreamRow(a.Console, startStopCheckBox,
				delegate(InteractiveStream s) { a.Connection = s; }, a.Start, a.Stop, a.Abort));
			Size = new Size(840, 500);
		}

		private Button Key(string text, Action press)
		{
			return ActivityControls.Button(text, delegate
			{
				foreach (Button b in keys) b.Enabled = false;
				press();
			});
		}

		public LcdDisplay LCD
		{
			get { return lcd; }
		}

		/// <summary>
		/// Called by the stream thread once a key has been sent.
		/// </summary>
		public void EnableButtons()
		{
			BeginInvoke(new MethodInvoker(delegate
			{
				foreach (Button b in keys) b.Enabled = true;
			}));
		}
	}

	/// <summary>
	/// A character LCD of five rows, fed from the stream thread; it repaints on the UI thread.
	/// </summary>
	public class LcdDisplay : Control
	{
		public const int ROWS = 5;
		private readonly object _lock_ = new object();
		private readonly byte[][] rows = new byte[ROWS][];
		private int columns = 39;
		private int lineHeight = 41;
		private decimal charRatio = 0.5M;
		private bool backlight;

		public LcdDisplay()
		{
			DoubleBuffered = true;
			for (int i = 0; i < ROWS; i++) rows[i] = new byte[0];
			Size = PixelSize();
		}

		private Size PixelSize()
		{
			return new Size((int)(columns * lineHeight * charRatio), ROWS * lineHeight);
		}

		/// <summary>
		/// Characters per row, height of a row in pixels, and width of a character against its
		/// height.
		/// </summary>
		public void ScreenSize(int w, int h, decimal ratio)
		{
			lock (_lock_)
			{
				columns = w;
				lineHeight = h;
				charRatio = ratio;
			}
			OnUIThread(delegate { Size = PixelSize(); Invalidate(); });
		}

		public bool Backlight
		{
			set
			{
				lock (_lock_) backlight = value;
				OnUIThread(Invalidate);
			}
		}

		public void SetData(int row, byte[] buf, int offset, int count)
		{
			byte[] data = new byte[count];
			Array.Copy(buf, offset, data, 0, count);
			lock (_lock_) rows[row] = data;
			OnUIThread(Invalidate);
		}

		private void OnUIThread(MethodInvoker m)
		{
			if (!IsHandleCreated) return;
			if (InvokeRequired) BeginInvoke(m);
			else m();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			lock (_lock_)
			{
				e.Graphics.Clear(backlight ? Color.FromArgb(160, 210, 70) : Color.FromArgb(70, 90, 50));
				float cellWidth = (float)Width / columns;
				using (Font f = new Font(FontFamily.GenericMonospace, Math.Min(lineHeight * 0.7f, cellWidth * 1.4f), GraphicsUnit.Pixel))
				{
					for (int r = 0; r < ROWS; r++)
					{
						for (int c = 0; c < rows[r].Length && c < columns; c++)
						{
							// Control codes show as blanks.
							byte b = rows[r][c];
							if (b > 0x20) e.Graphics.DrawString(((char)b).ToString(), f, Brushes.Black, c * cellWidth, r * lineHeight);
						}
					}
				}
			}
		}
	}
}
