/*
 * A background thread takes a stream connection online, reads bytes from it until told to stop,
 * and writes each non-empty chunk in hex to a script console, then takes the link offline. Start,
 * Stop and Abort share one lock and a run flag, so only one reader thread runs at a time. The
 * thread posts the checkbox state to the UI through BeginInvoke. Connection must be set before
 * Start, because the thread dereferences it. Closing is refused while the thread is alive, and a
 * non-vetoable removal of the connected stream aborts it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Threading;
using System.IO;

using DrareNo;

using DrareNo.SETLINE2.Devices;

namespace DrareNo.SETLINE2
{
	public class StreamSink : Activity
	{
		public const string ACTIVITY_NAME = "stream_sink";
		
		private readonly StreamSinkUI streamSinkUI;
		
		InteractiveStream stream;
		
		readonly ScriptConsole console;
		
		public StreamSink()
		{
			console = new ScriptConsole();
			streamSinkUI = new StreamSinkUI(this);
		}

		internal InteractiveStream Connection
		{
			get { return stream; }
			set { stream = value; }
		}
		
		internal ScriptConsole Console
		{
			get { return console; }
		}

		#region Thread management

		Thread _sinkThread_;

		/// <summary>
		/// The reader loop checks this flag only after each receive, so a stop takes effect once
		/// the current RecvBytes returns or is interrupted.
		/// </summary>
		bool _runThread_;

		readonly object _lock_ = new object();

		/// <summary>
		/// Unlike Stop, this leaves _runThread_ set, so after an Abort, Start does nothing until
		/// Stop has run.
		/// </summary>
		internal void Abort()
		{
			lock(_lock_)
			{
				if(_sinkThread_ != null)
				{
					if(_sinkThread_.IsAlive)
					{
						_sinkThread_.Abort();
						_sinkThread_.Join();
					}
				}
			}
		}

		internal void Start()
		{
			lock(_lock_)
			{
				if(!_runThread_)
				{
					_runThread_ = true;
					_sinkThread_ = new Thread(this.SinkThread);
					_sinkThread_.Name = this.XmlTagName;
					_sinkThread_.Start();
				}
			}
		}

		/// <summary>
		/// Clears the flag, then interrupts so a blocked wait wakes. Join holds the lock until the
		/// thread has gone offline, so a following Start cannot overlap it.
		/// </summary>
		internal void Stop()
		{
			lock(_lock_)
			{
				if(_runThread_)
				{
					_runThread_ = false;
					_sinkThread_.Interrupt();
					_sinkThread_.Join();
				}
			}
		}
		
		void SinkThread()
		{
			// Stays empty until GoOnline succeeds. The finally block still passes it to GoOffline
			// if going online failed.
			Guid lockGuid = Guid.Empty;
			
			OnSinkStarted();
			
			try
			{
				lockGuid = Connection.GoOnline();

				// Because this is a do-while, at least one receive happens even if Stop has
				// already cleared the flag. Null and empty reads are skipped.
				do {
					byte[] b = stream.RecvBytes();
					if(b != null)
					{
						if(b.Length > 0)
						{
							console.Debug = "0x" + Toolkit.ToHexaString(b);
						}
					}
				}
				while (_runThread_);
			}
			catch
			{
				
			}
			finally
			{
				try
				{
					Connection.GoOffline(lockGuid);
				}
				catch (ThreadInterruptedException)
				{
					// Stop's Interrupt lands here when the read it was to wake could not be
					// interrupted (a socket read); the link goes offline once it is spent.
					Connection.GoOffline(lockGuid);
				}
				
				OnSinkStopped();
			}
		}
		
		void OnSinkStarted()
		{
			// Posted asynchronously because the checkbox belongs to the UI thread, and the reader
			// thread does not wait for the update to run.
			streamSinkUI.BeginInvoke(new MethodInvoker(
			         delegate
			         {
			         	streamSinkUI.startStopCheckBox.Checked = true;
			         	streamSinkUI.startStopCheckBox.Enabled = true;
			         }));
			console.Status = "Running.";
		}
		
		void OnSinkStopped()
		{
			streamSinkUI.BeginInvoke(new MethodInvoker(
			         delegate
			         {
			         	streamSinkUI.startStopCheckBox.Checked = false;
			         	streamSinkUI.startStopCheckBox.Enabled = true;
			         }));
		}

		#endregion

		protected override void WriteXML(string dstFile, StreamWriter output)
		{
			
		}

		protected override void ReadXML(string srcFile, XmlReader input)
		{
			
		}

		#region Activity (abstract) implementation

		protected override string XmlTagName
		{
			get { return StreamSink.ACTIVITY_NAME; }
		}
		
		public override Control ActivityUI
		{
			get { return streamSinkUI; }
		}
		
		public override string BaseTitle
		{
			get { return "Stream sink"; }
		}
		
		public override string ActivityContext
		{
			get { return stream == null ? null : stream.DisplayName; }
		}

		public override bool MultipleInstancesAllowed
		{
			get { return true; }
		}
		
		public override bool TiedToAnObject
		{
			get { return false; }
		}
		
		public override bool IsActivitySafeToClose
		{
			get
			{
				lock(_lock_)
				{
					if(_sinkThread_ != null)
					{
						if(_sinkThread_.IsAlive)
							return false;
					}
				}

				return true;
			}
		}

		/// <summary>
		/// Aborts the reader before clearing Connection, since the thread's finally block uses
		/// Connection to go offline.
		/// </summary>
		public override void Dispose()
		{
			Abort();

			Connection = null;

			this.streamSinkUI.Dispose();
		}
		
		public override bool IsActivitySafeToSwitch
		{
			get { return true; }
		}
		
		/// <summary>
		/// When vetoable is set, a request that includes the connected stream is refused. Otherwise
		/// the reader is aborted and the stream dropped, and the removal always succeeds.
		/// </summary>
		public override bool RemoveFromActivity(object[] objects, bool vetoable)
		{
			if(vetoable)
			{
				foreach(object o in objects)
				{
					if(stream != null && o == stream)
						return false;
				}

				return true;
			}
			else
			{
				foreach(object o in objects)
				{
					if(stream != null && o == stream)
					{
						this.Abort();

						stream = null;

						break;
					}
				}

				return true;
			}
		}
		
		#endregion
		
	}
}
