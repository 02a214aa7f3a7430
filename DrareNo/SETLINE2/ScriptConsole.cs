using System;
using System.Windows.Forms;

namespace DrareNo.SETLINE2
{
	public delegate void ScriptConsoleEventHandler(string text);

	/// <summary>
	/// Output channel of a script or tool: status, comments, debug lines and exceptions. It is an
	/// InteractiveObject so that a script finds it in its IOList like any device ("Console"). It is
	/// written from worker threads: each event is raised on the writer's thread, from a copy of its
	/// handler list, so handlers may come and go while others write.
	/// </summary>
	public class ScriptConsole : InteractiveObject
	{
		private readonly object _lock_ = new object();
		private string status;
		private string comment;

		public event ScriptConsoleEventHandler StatusChanged;
		public event ScriptConsoleEventHandler CommentChanged;
		public event ScriptConsoleEventHandler DebugAdded;
		public event ScriptConsoleEventHandler ExceptionSet;

		public ScriptConsole()
		{
		}

		public string Status
		{
			get { lock (_lock_) return status; }
			set
			{
				lock (_lock_) status = value;
				Raise(StatusChanged, value);
			}
		}

		public string Comment
		{
			get { lock (_lock_) return comment; }
			set { SetComment(value); }
		}

		public string Debug
		{
			set { SetDebug(value); }
		}

		public void SetComment(string text)
		{
			lock (_lock_) comment = text;
			Raise(CommentChanged, text);
		}

		public void SetDebug(string text)
		{
			Raise(DebugAdded, text);
		}

		public void SetException(string text)
		{
			Raise(ExceptionSet, text);
		}

		private static void Raise(ScriptConsoleEventHandler handler, string text)
		{
			if (handler != null)
			{
				handler(text);
			}
		}

		// A console has no link: going online or offline does nothing.
		protected override void Connect() { }

		protected override void Disconnect() { }

		public override string Manufacturer { get { return "Generic"; } }

		public override string ProductDesignation { get { return "Console"; } }

		public override ToolStripItem[] MenuItems { get { return new ToolStripItem[0]; } }
	}
}
