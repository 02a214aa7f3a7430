/*
 * A modal dialog that edits the text of a StringControl and writes it back when closed with OK.
 * The box is read-only when the control's property belongs to a device and is read-only; then
 * nothing is written, just as on Cancel. The control is changed only when the text actually
 * differs.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DrareNo.SETLINE2
{
	/// <summary>
	/// Edits the text of a StringControl (the text of the current language for a label).
	/// </summary>
	public class StringDialog : Form
	{
		private readonly StringControl control;
		private readonly TextBox textBox = new TextBox();

		public StringDialog(StringControl c)
		{
			control = c;
			// The title is the property's display name, or "Text" for an unbound label.
			Text = c.Property != null ? c.Property.DisplayName : "Text";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			ClientSize = new Size(320, 80);

			textBox.Text = c.Text;
			// A property without a device stays editable even if it is marked read-only.
			textBox.ReadOnly = c.Property != null && c.Property.Device != null && c.Property.IsReadOnly;
			textBox.SetBounds(12, 12, 296, 20);
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(152, 44, 75, 24);
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(233, 44, 75, 24);
			Controls.AddRange(new Control[] { textBox, ok, cancel });
			AcceptButton = ok;
			CancelButton = cancel;
			FormClosed += delegate
			{
				// Checked on FormClosed, so the OK button and Enter, through AcceptButton, pass
				// through the same test.
				if (DialogResult == DialogResult.OK && !textBox.ReadOnly && textBox.Text != control.Text)
				{
					control.Text = textBox.Text;
				}
			};
		}
	}
}
