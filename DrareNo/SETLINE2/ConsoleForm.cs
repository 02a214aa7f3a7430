using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace DrareNo.SETLINE2
{
	/// <summary>
	/// The program's console window (Alt+F12). Once it exists, everything written to Console.Out is
	/// shown in it as well; closing it only hides it.
	/// </summary>
	public class ConsoleForm : Form
	{
		private static ConsoleForm instance;
		private readonly TextBox consoleTextBox = new TextBox();

		public static ConsoleForm GetInstance()
		{
			if (instance == null || instance.IsDisposed)
			{
				instance = new ConsoleForm();
			}
			return instance;
		}

		private ConsoleForm()
		{
			Text = "Console";
			ClientSize = new Size(640, 400);
			consoleTextBox.Multiline = true;
			consoleTextBox.ReadOnly = true;
			consoleTextBox.ScrollBars = ScrollBars.Both;
			consoleTextBox.WordWrap = false;
			consoleTextBox.Font = new Font(FontFamily.GenericMonospace, 9);
			consoleTextBox.Dock = DockStyle.Fill;
			Controls.Add(consoleTextBox);
			Console.SetOut(TextWriter.Synchronized(new ConsoleWriter(Console.Out, this)));
			CreateHandle();
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			if (e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				Hide();
			}
		}

		/// <summary>
		/// Writes to the former console and appends the text to the window, on its thread.
		/// </summary>
		private class ConsoleWriter : TextWriter
		{
			private readonly TextWriter former;
			private readonly ConsoleForm form;

			public ConsoleWriter(TextWriter former, ConsoleForm form)
			{
				this.former = former;
				this.form = form;
			}

			public override Encoding Encoding
			{
				get { return former.Encoding; }
			}

			public override void Write(char value)
			{
				Write(value.ToString());
			}

			public override void Write(char[] buffer, int index, int count)
			{
				Write(new string(buffer, index, count));
			}

			public override void Write(string value)
			{
				former.Write(value);
				if (!form.IsDisposed && form.IsHandleCreated)
				{
					form.BeginInvoke((MethodInvoker)delegate { form.consoleTextBox.AppendText(value); });
				}
			}
		}
	}
}
