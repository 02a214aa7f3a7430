using System;
using System.Collections.Generic;
using System.Windows.Forms;

using DrareNo.SETLINE2;
using FTD2XX_NET;

namespace DrareNo.SETLINE2.Devices
{
	/// <summary>
	/// A byte stream over an FTDI USB-serial chip, through FTDI's D2XX driver. The device
	/// identifier is the chip's serial number; subclasses pick their devices by a pattern of the
	/// chip's description.
	/// </summary>
	public abstract class FTDI_FTD2XX : InteractiveStream
	{
		private D2xxHandle handle;
		private uint baudRate = 9600;
		private string lastError;

		/// <summary>
		/// Serial numbers of the FTDI devices whose description contains the pattern.
		/// </summary>
		protected static List<string> ListDevices(string pattern)
		{
			List<string> serials = new List<string>();
			foreach (ID2xxPeer d in D2xx.ListDevices())
			{
				if (d.Description != null && d.Description.Contains(pattern))
					serials.Add(d.SerialNumber);
			}
			return serials;
		}

		/// <summary>
		/// The identifiers this stream may be opened with.
		/// </summary>
		public virtual List<string> ListPorts()
		{
			return ListDevices("");
		}

		/// <summary>
		/// Line speeds to try when the device does not answer at the current one.
		/// </summary>
		public virtual uint[] AutoDetectBaudrates
		{
			get { return new uint[0]; }
		}

		/// <summary>
		/// Applied at once when the stream is open.
		/// </summary>
		public uint BaudRate
		{
			get { return baudRate; }
			set
			{
				baudRate = value;
				if (handle != null)
					handle.BaudRate = value;
			}
		}

		/// <summary>
		/// Ignored while the stream is closed.
		/// </summary>
		public bool DTR
		{
			set
			{
				if (handle != null)
					handle.Dtr = value;
			}
		}

		protected override void Connect()
		{
			handle = D2xx.Open(DeviceIdentifier);
			handle.BaudRate = baudRate;
		}

		protected override void Disconnect()
		{
			if (handle != null)
			{
				handle.Close();
				handle = null;
			}
		}

		public override string LastError
		{
			get { return lastError; }
		}

		/// <summary>
		/// The bytes received within ReadTimeout, or null.
		/// </summary>
		public override byte[] RecvBytes()
		{
			try
			{
				return handle.Read(ReadTimeout);
			}
			catch (D2xxException e)
			{
				lastError = e.Message;
				StateProperty.Set(IOStateLevels.ERROR, InteractiveStreamStates.RECEIVE_ERROR, e.Message);
				return null;
			}
		}

		public override bool SendBytes(byte[] array, int offset, int length)
		{
			try
			{
				handle.Write(array, offset, length);
				return true;
			}
			catch (D2xxException e)
			{
				lastError = e.Message;
				StateProperty.Set(IOStateLevels.ERROR, InteractiveStreamStates.SEND_ERROR, e.Message);
				return false;
			}
		}

		/// <summary>
		/// The chip's USB packet.
		/// </summary>
		public override int PreferredPacketSize
		{
			get { return 64; }
		}

		public override bool SupportsMultipleDevices
		{
			get { return false; }
		}

		public override ToolStripItem[] MenuItems
		{
			get { return new ToolStripItem[0]; }
		}
	}
}
