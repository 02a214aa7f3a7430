/*
 * Wraps one CanDispatcher as a single-instance activity whose XML tag and base title are both
 * "can_dispatcher". It writes and reads no XML of its own. Its UI control is built on first
 * request and then reused. It always reports that it is safe to close or switch and accepts any
 * removal request.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.IO;

namespace DrareNo.SETLINE2.Devices
{
	public class CanDispatcherActivity : Activity
	{
		private readonly CanDispatcher dispatcher;

		public CanDispatcherActivity(CanDispatcher dispatcher)
		{
			this.dispatcher = dispatcher;
		}

		public static readonly String ACTIVITY_TITLE = "can_dispatcher";
		internal CanDispatcher Dispatcher
		{
			get { return dispatcher; }
		}

		protected override void WriteXML(string dstFile, StreamWriter output)
		{
		}

		protected override void ReadXML(string srcFile, XmlReader input)
		{
		}

		protected override string XmlTagName
		{
			get { return ACTIVITY_TITLE; }
		}

		private CanDispatcherActivityUI dispatcherUI;
		public override Control ActivityUI
		{
			get
			{
				// Built lazily on first access; later calls return the same control, so the grids
				// stay bound to the same tables.
				if(dispatcherUI == null)
				{
					dispatcherUI = new CanDispatcherActivityUI(this);
				}
				return dispatcherUI;
			}
		}

		public override string BaseTitle
		{
			get { return ACTIVITY_TITLE; }
		}
		public override string ActivityContext
		{
			get { return null; }
		}
		public override bool MultipleInstancesAllowed
		{
			get { return false; }
		}
		public override bool TiedToAnObject
		{
			get { return true; }
		}
		public override bool IsActivitySafeToClose
		{
			get { return true; }
		}
		public override void Dispose() {}
		public override bool IsActivitySafeToSwitch
		{
			get { return true; }
		}
		public override bool RemoveFromActivity(object[] objects, bool vetoable)
		{
			return true;
		}
	}
}
