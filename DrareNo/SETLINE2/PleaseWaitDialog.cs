using System;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace DrareNo.SETLINE2
{
	/// <summary>
	/// A small box telling the user to wait. Execute runs the work on a worker thread (STA, with
	/// the caller's cultures) while the box is shown modally over its owner, and returns when the
	/// work ends; an exception thrown by the work is thrown again to the caller. The work starts
	/// from the box's modal loop, so the boxes it opens come above it (Mono gives input only to
	/// the last modal window). The box is disabled while the work runs: Mono's ShowDialog, on the
	/// work's thread or the preview's, disables every enabled form, which would invalidate and
	/// repaint this one while that thread paints its own window. Text drawing (one Pango font map
	/// in libgdiplus) and Mono's invalid regions are not safe for two threads at once: the heap
	/// got corrupted. Built without
	/// work, the box is only shown and closed by its caller.
	/// </summary>
	public class PleaseWaitDialog : Form
	{
		private readonly ParameterizedThreadStart work;
		private readonly Form owner;
		private Exception failure;
		private Thread worker;

		public PleaseWaitDialog(ParameterizedThreadStart work, string text, Form owner)
			: this(text, owner)
		{
			this.work = work;
		}

		public PleaseWaitDialog(string text, Form owner)
		{
			this.owner = owner;
			Label label = new Label();
			label.Text = text;
			label.Dock = DockStyle.Fill;
			label.TextAlign = ContentAlignment.MiddleCenter;
			ProgressBar bar = new ProgressBar();
			bar.Style = ProgressBarStyle.Marquee;
			bar.Dock = DockStyle.Bottom;
			Controls.Add(label);
			Controls.Add(bar);
			Text = Application.ProductName;
			ClientSize = new Size(300, 80);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ControlBox = false;
			ShowInTaskbar = false;
			StartPosition = owner != null ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
			Owner = owner;
		}

		public void Execute()
		{
			Execute(null);
		}

		public void Execute(object arg)
		{
			worker = new Thread(delegate()
			{
				try
				{
					work(arg);
				}
				catch (Exception e)
				{
					failure = e;
				}
				BeginInvoke(new MethodInvoker(CloseIfShown));
			});
			worker.SetApartmentState(ApartmentState.STA);
			worker.CurrentCulture = Thread.CurrentThread.CurrentCulture;
			worker.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
			worker.IsBackground = true;
			ShowDialog(owner);
			worker.Join();
			Dispose();
			if (failure != null)
			{
				ExceptionDispatchInfo.Capture(failure).Throw();
			}
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			if (worker != null)
			{
				BeginInvoke(new MethodInvoker(Start));
			}
		}

		/// <summary>
		/// Runs once the box is shown. Disabling it, and the paints that this and its ShowDialog
		/// left pending, happen before the work starts, so that the work's first boxes do not
		/// measure their text while this thread paints.
		/// </summary>
		private void Start()
		{
			Enabled = false;
			Application.DoEvents();
			worker.Start();
		}

		private void CloseIfShown()
		{
			if (Visible)
			{
				// Mono does not close a disabled form.
				Enabled = true;
				Close();
			}
		}
	}
}
