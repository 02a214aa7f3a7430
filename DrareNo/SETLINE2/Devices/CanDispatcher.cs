/*
 * Routes CAN frames to mailboxes and keeps one row per identifier for the frames most recently
 * received and sent. Push offers each frame to every registered mailbox and falls back to the
 * default mailbox only when none accepts it. Each Mailbox is a FIFO queue: Push appends and wakes
 * a waiting reader, and Pull takes the oldest mail, blocking up to a timeout. Send in this class
 * does not transmit; it only updates the transmit table and returns true. The connection is saved
 * by display name in XMLTags, the name is captured in XMLTag, and FinalizeXML turns it back into a
 * device.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.IO;

namespace DrareNo.SETLINE2.Devices
{
	public class CanDispatcher : InteractiveObject
	{
		private readonly DataTable rxDataTable;
		/// <summary>
		/// Maps each identifier to its row, so a repeated identifier overwrites that row instead of
		/// adding one; each table holds at most one row per identifier.
		/// </summary>
		private readonly Hashtable rxRows;
		private readonly DataTable txDataTable;
		private readonly Hashtable txRows;

		private InteractiveStream connection;

		/// <summary>
		/// Kept outside the mailboxes list and used only as a fallback; with filter 0 the masked
		/// identifier is always 0, which equals its value 0, so it accepts every frame.
		/// </summary>
		private readonly Mailbox defaultMailbox;
		private readonly List<Mailbox> mailboxes = new List<Mailbox>();

		public CanDispatcher()
		{
			this.defaultMailbox = new Mailbox();
			rxDataTable = new DataTable();
			rxRows = new Hashtable();
			txDataTable = new DataTable();
			txRows = new Hashtable();

			InitDataTables();
		}

		private void InitDataTables()
		{
			rxDataTable.Columns.Add("ID");
			rxDataTable.Columns.Add("Data");
			rxDataTable.Columns.Add("When");
			txDataTable.Columns.Add("ID");
			txDataTable.Columns.Add("Data");
			txDataTable.Columns.Add("When");
		}

		public DataTable TxData
		{
			get { return txDataTable; }
		}

		public DataTable RxData
		{
			get { return rxDataTable; }
		}

		public InteractiveStream Connection
		{
			get { return connection; }
			set
			{
				connection = value;
			}
		}

		protected string Now
		{
			get
			{
				// The format gives the time of day only, with no date, so rows show when they were
				// last updated within a day.
				return DateTime.Now.ToString("HH:mm:ss tt");
			}
		}

		public virtual bool Send(UInt32 identifier, byte[] data)
		{
			// Uses the same one-row-per-identifier lookup as Push, applied to the transmit table.
			DataRow r = txRows[identifier] as DataRow;
			if(r == null)
			{
				r = txDataTable.NewRow();
				txRows[identifier] = r;
				txDataTable.Rows.Add(r);
			}
			r["ID"] = identifier.ToString("X");
			r["Data"] = Toolkit.ToHexaString(data);
			r["When"] = Now;

			return true;
		}

		protected bool Push(UInt32 identifier, byte[] data)
		{
			bool result = false;
			// Adds and removes take the same lock, so the list cannot change during delivery;
			// every mailbox is tried, so one frame can go into several mailboxes.
			lock (mailboxes)
			{
				foreach(Mailbox mb in mailboxes)
				{
					result |= mb.Push(identifier, data);
				}
			}
			// Reached only when no registered mailbox matched, including when none are registered.
			if(!result)
				result |= defaultMailbox.Push(identifier, data);

			// The receive table is updated whether or not any mailbox took the frame; the return
			// value reports delivery only.
			DataRow r = rxRows[identifier] as DataRow;
			if(r == null)
			{
				r = rxDataTable.NewRow();
				rxRows[identifier] = r;
				rxDataTable.Rows.Add(r);
			}
			r["ID"] = identifier.ToString("X");
			r["Data"] = Toolkit.ToHexaString(data);
			r["When"] = Now;

			return result;
		}

		public Mailbox CreateMailbox(UInt32 filter, UInt32 identifier)
		{
			// The mailbox stores identifier & filter; for example filter 0x7F0 with identifier
			// 0x123 stores 0x120 and then accepts identifiers 0x120 to 0x12F.
			Mailbox b = new Mailbox(filter, identifier);
			lock (mailboxes) mailboxes.Add(b);
			return b;
		}
		public Mailbox CreateMailbox()
		{
			Mailbox b = new Mailbox();
			lock (mailboxes) mailboxes.Add(b);
			return b;
		}

		public void DeleteMailbox(Mailbox mb)
		{
			// Removes by reference; a mailbox not in the list leaves the list unchanged.
			lock (mailboxes) mailboxes.Remove(mb);
		}

		protected override void Disconnect()
		{
		}

		protected override void Connect()
		{
		}

		public class Mail
		{
			private readonly UInt32 identifier;
			private readonly Byte[] data;

			internal Mail(UInt32 identifier, Byte[] data)
			{
				this.identifier = identifier;
				this.data = data;
			}

			public UInt32 Identifier
			{
				get { return identifier; }
			}

			public Byte[] Data
			{
				get { return data; }
			}
		}

		public class Mailbox
		{
			private readonly UInt32 identifierFilter;
			private readonly UInt32 identifierValue;
			private readonly List<Mail> mails = new List<Mail>();

			public Mailbox()
			{
				identifierFilter = 0;
				identifierValue = 0;
			}

			public Mailbox(UInt32 filter, UInt32 identifier)
			{
				this.identifierFilter = filter;
				this.identifierValue = identifier & filter;
			}

			internal bool Push(UInt32 identifier, byte[] data)
			{
				var masked = identifier;
				masked &= identifierFilter;
				// Accepts when the identifier's bits under the filter equal the stored value; the
				// mail keeps the full, unmasked identifier.
				if ((identifier & identifierFilter) != identifierValue) return false;
				lock (mails)
				{
					mails.Add(new Mail(identifier, data));
					// Wakes one thread blocked in Pull on the same list.
					Monitor.Pulse(mails);
				}
				return true;
			}

			public Mail Pull()
			{
				return this.Pull(-1);
			}
			public Mail Pull(int millisecondsTimeout)
			{
				lock (mails)
				{
					// Waits at most once; -1 waits with no time limit, and if the list is still
					// empty after waking, null is returned.
					if (mails.Count == 0)
					{
						Monitor.Wait(mails, millisecondsTimeout);
						if (mails.Count == 0) return null;
					}
					// Oldest mail first, so mails come out in the order Push added them.
					Mail m = mails[0];
					mails.RemoveAt(0);
					return m;
				}
			}
		}

		public override string Manufacturer
		{
			get { return "Generic"; }
		}

		public override string ProductDesignation
		{
			get { return "CAN dispatcher"; }
		}

		public override ToolStripItem[] MenuItems
		{
			get { return null; }
		}

		protected override void XMLTags(string dstFile, StreamWriter output)
		{
			base.XMLTags(dstFile, output);
			if (Connection != null)
			{
				// The display name is escaped so quotes or angle brackets in it cannot break the
				// attribute.
				string connectionXml = string.Format("<stream identifier=\"{0}\" />", System.Security.SecurityElement.Escape(Connection.DisplayName));
				output.WriteLine(connectionXml);
			}
		}

		/// <summary>
		/// Holds the stream name read from XML until FinalizeXML resolves it; it stays null when no
		/// stream tag was read.
		/// </summary>
		private string _jit_stream_identifier_ = null;
		protected override void XMLTag(string srcFile, XmlReader input)
		{
			switch(input.Name)
			{
					case "stream": _jit_stream_identifier_ = input.GetAttribute("identifier"); break;
			}
			base.XMLTag(srcFile, input);
		}
		public override void FinalizeXML()
		{
			base.FinalizeXML();
			if(_jit_stream_identifier_ != null)
			{
				// If no device has that name or it is not an InteractiveStream, the as cast leaves
				// Connection null.
				Connection = DeviceRegistry.FindDeviceByDisplayName(_jit_stream_identifier_) as InteractiveStream;
			}
		}
		private CanDispatcherActivity rxTxActivity = null;

		public override List<Activity> GetActivities()
		{
			List<Activity> result = base.GetActivities();
			// Created once and reused, so repeated calls add the same activity instance.
			if (rxTxActivity == null)
			{
				rxTxActivity = new CanDispatcherActivity(this);
			}
			result.Add(rxTxActivity);
			return result;
		}
	}


}
