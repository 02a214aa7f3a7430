/*
 * A dialog with two numeric boxes, offset and slope, each with a Send button. Send raises
 * OffsetButtonClicked or SlopeButtonClicked, and the handler reads Offset or Slope and does the
 * sending. An exception from a handler is shown in a message box and the dialog stays open. Close,
 * or Escape, ends the dialog with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SETLINE2.Activities.Modbus
{
	/// <summary>
	/// Calibrates an analog output by hand: the offset, then the slope, are adjusted and sent until
	/// the measured output matches its reference.
	/// </summary>
	public class AnalogOutputCalibration : Form
	{
		private readonly NumericUpDown offsetUpDown = new NumericUpDown();
		private readonly NumericUpDown slopeUpDown = new NumericUpDown();

		public event EventHandler OffsetButtonClicked;
		public event EventHandler SlopeButtonClicked;

		public AnalogOutputCalibration()
		{
			Text = "Analog output calibration";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			ClientSize = new Size(300, 110);
			int y = 12;
			// One layout loop builds both rows, placed 32 pixels apart.
			foreach (NumericUpDown n in new NumericUpDown[] { offsetUpDown, slopeUpDown })
			{
				Label l = new Label();
				l.Text = n == offsetUpDown ? "Offset" : "Slope";
				l.SetBounds(12, y + 3, 60, 20);
				// Values range from 0, the default minimum, to 65535, with no decimals.
				n.Maximum = ushort.MaxValue;
				n.SetBounds(78, y, 100, 20);
				Button send = new Button();
				send.Text = "Send";
				send.SetBounds(190, y - 2, 98, 24);
				// Copied into a local on each pass, so each Send button's delegate keeps its own
				// row.
				bool isOffset = n == offsetUpDown;
				// The event field is read at click time, so handlers attached after construction
				// are still called.
				send.Click += delegate { Raise(isOffset ? OffsetButtonClicked : SlopeButtonClicked); };
				Controls.AddRange(new Control[] { l, n, send });
				y += 32;
			}
			Button close = new Button();
			close.Text = "Close";
			close.DialogResult = DialogResult.OK;
			close.SetBounds(190, 76, 98, 24);
			Controls.Add(close);
			CancelButton = close;
		}

		private void Raise(EventHandler handler)
		{
			try
			{
				// With no handler attached, a click does nothing.
				if (handler != null) handler(this, EventArgs.Empty);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		public decimal Offset
		{
			get { return offsetUpDown.Value; }
		}

		public decimal Slope
		{
			get { return slopeUpDown.Value; }
		}
	}
}
