/*
 * Shows a dialog that proposes a serial number built from the clock and closes with OK only when
 * Parse can split the entry into two letters and a number. The caller then reads Serial, Year,
 * Month and Rank.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SETLINE2.Activities.Modbus
{
	/// <summary>
	/// Asks for a serial number: a year letter ('A' for 1991, cycling every 26 years), a month
	/// letter ('A' for January) and a rank, proposed from the current date and hour ("HC0970").
	/// </summary>
	public class SerialNumber : Form
	{
		private readonly TextBox serialTextBox = new TextBox();

		public SerialNumber()
		{
			// Read once, so the year letter, month letter and rank all come from the same instant.
			DateTime now = DateTime.Now;
			Text = "Serial number";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			ClientSize = new Size(260, 80);
			// The rank is DayOfYear × 24 + Hour. For example, day 40 at hour 10 gives 970, written
			// "0970". The largest value, 366 × 24 + 23 = 8807, still fits in four digits.
			serialTextBox.Text = string.Format("{0}{1}{2:0000}", (char)('A' + (now.Year - 1991) % 26), (char)('A' + now.Month - 1), now.DayOfYear * 24 + now.Hour);
			serialTextBox.SetBounds(12, 12, 236, 20);
			Button ok = new Button();
			ok.Text = "OK";
			ok.SetBounds(92, 44, 75, 24);
			ok.Click += delegate
			{
				// A valid entry closes the dialog with OK. Otherwise an error box appears and the
				// dialog stays open for another try.
				if (Parse())
				{
					DialogResult = DialogResult.OK;
				}
				else
				{
					MessageBox.Show("Two letters then a number, e.g. HC0970.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			};
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(173, 44, 75, 24);
			Controls.AddRange(new Control[] { serialTextBox, ok, cancel });
			AcceptButton = ok;
			CancelButton = cancel;
		}

		private bool Parse()
		{
			string s = serialTextBox.Text.Trim().ToUpperInvariant();
			ushort rank;
			// The text is trimmed and upper-cased first. Any character passing char.IsLetter is
			// accepted as a letter, and the remainder must parse as a ushort, 0 to 65535.
			if (s.Length < 3 || !char.IsLetter(s[0]) || !char.IsLetter(s[1]) || !ushort.TryParse(s.Substring(2), out rank)) return false;
			Serial = s;
			Year = s[0];
			Month = s[1];
			Rank = rank;
			return true;
		}

		/// <summary>
		/// These are set only by a successful Parse and keep their defaults until then.
		/// </summary>
		public string Serial { get; private set; }

		public int Year { get; private set; }

		public int Month { get; private set; }

		public int Rank { get; private set; }
	}
}
