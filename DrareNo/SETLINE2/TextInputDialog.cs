/*
 * A modal prompt for one line of text. The caller may preset Input, shows the dialog, and reads
 * Input after checking IsOK. Enter maps to OK and Escape to Cancel through AcceptButton and
 * CancelButton. Closing from the title bar leaves DialogResult at Cancel, so IsOK is false.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DrareNo.SETLINE2
{
	/// <summary>
	/// Asks for one line of text. IsOK tells whether the user confirmed it with OK (or Enter).
	/// </summary>
	public class TextInputDialog : Form
	{
		private readonly TextBox inputTextBox = new TextBox();

		public TextInputDialog(string caption, string prompt)
		{
			Text = caption;
			ClientSize = new Size(360, 100);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;

			Label promptLabel = new Label();
			promptLabel.Text = prompt;
			promptLabel.SetBounds(12, 12, 336, 20);
			inputTextBox.SetBounds(12, 36, 336, 20);
			Button okButton = new Button();
			okButton.Text = "OK";
			okButton.DialogResult = DialogResult.OK;
			okButton.SetBounds(192, 66, 75, 23);
			Button cancelButton = new Button();
			cancelButton.Text = "Cancel";
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.SetBounds(273, 66, 75, 23);
			Controls.AddRange(new Control[] { promptLabel, inputTextBox, okButton, cancelButton });
			AcceptButton = okButton;
			CancelButton = cancelButton;
		}

		public string Input
		{
			get { return inputTextBox.Text; }
			// Setting this before the dialog is shown pre-fills the box.
			set { inputTextBox.Text = value; }
		}

		public bool IsOK
		{
			// Reads DialogResult, so this is meaningful only after the dialog has closed.
			get { return DialogResult == DialogResult.OK; }
		}
	}
}
