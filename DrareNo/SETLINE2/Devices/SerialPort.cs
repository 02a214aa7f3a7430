/*
 * Wraps System.IO.Ports.SerialPort as an InteractiveStream. Connect opens a new port from PortName
 * and BaudRate, and Disconnect closes and drops it. SendBytes and RecvBytes move raw bytes while
 * raising or clearing the matching error flags on StateProperty, keeping failures in LastError
 * instead of throwing. The baud rate is saved and reloaded through a <serial> tag.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace DrareNo.SETLINE2.Devices
{
	/// <summary>
	/// A byte stream over a serial port (System.IO.Ports). The port name is the DeviceIdentifier
	/// (e.g. "COM3" or "/dev/ttyUSB0"); the line runs at BaudRate, 8 data bits, no parity, 1 stop bit.
	/// </summary>
	public class SerialPort : InteractiveStream
	{
		public readonly InteractiveDecimal BaudRateProperty;
		private System.IO.Ports.SerialPort port = null;
		private string lastError = null;

		private enum SerialPortStates
		{
			OPEN_ERROR
		}

		public SerialPort()
		{
			BaudRateProperty = new InteractiveDecimal(this, "Serial.BaudRate", false, 9600, 300, 921600);
		}

		/// <summary>
		/// Stored as the DeviceIdentifier, so naming the port also names the device.
		/// </summary>
		public string PortName
		{
			get { return DeviceIdentifier; }
			set { DeviceIdentifier = value; }
		}

		public int BaudRate
		{
			get { return (int)BaudRateProperty.Value; }
			set { BaudRateProperty.Update(value); }
		}

		public override void Dispose()
		{
			try
			{
				// Runs inside try, so base.Dispose still runs if closing the port throws.
				Disconnect();
			}
			finally
			{
				base.Dispose();
			}
		}

		protected override void Connect()
		{
			// This constructor leaves data bits, parity and stop bits at 8, none and one.
			port = new System.IO.Ports.SerialPort(PortName, BaudRate);
			port.ReadTimeout = ReadTimeout;
			port.WriteTimeout = WriteTimeout;
			try
			{
				port.Open();
				StateProperty.Reset(SerialPortStates.OPEN_ERROR);
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
				StateProperty.Set(IOStateLevels.ERROR, SerialPortStates.OPEN_ERROR, "Failed to open " + PortName + ": " + ex.Message);
				port.Dispose();
				port = null;
				// The half-built port is disposed and cleared before the failure reaches the
				// caller.
				throw;
			}
		}

		protected override void Disconnect()
		{
			if (port != null)
			{
				port.Close();
				port = null;
			}
		}

		public override bool SendBytes(byte[] array, int offset, int length)
		{
			try
			{
				port.Write(array, offset, length);
				StateProperty.Reset(InteractiveStreamStates.SEND_ERROR);
				return true;
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
				StateProperty.Set(IOStateLevels.ERROR, InteractiveStreamStates.SEND_ERROR, ex.Message);
				return false;
			}
		}

		/// <summary>
		/// The bytes arrived within ReadTimeout, or null when none did.
		/// </summary>
		public override byte[] RecvBytes()
		{
			try
			{
				// Set again on every call, so a changed ReadTimeout applies without reconnecting.
				port.ReadTimeout = ReadTimeout;
				// At least one byte is asked for, so Read waits up to the timeout when nothing is
				// buffered. With 5 bytes buffered, up to 5 are read at once.
				byte[] buffer = new byte[Math.Max(1, port.BytesToRead)];
				int received = port.Read(buffer, 0, buffer.Length);
				StateProperty.Reset(InteractiveStreamStates.RECEIVE_ERROR);
				// Read can return fewer bytes than asked for, so the buffer is cut to the count.
				Array.Resize(ref buffer, received);
				return buffer;
			}
			catch (TimeoutException)
			{
				// A plain timeout is not flagged as an error.
				return null;
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
				StateProperty.Set(IOStateLevels.ERROR, InteractiveStreamStates.RECEIVE_ERROR, ex.Message);
				return null;
			}
		}

		public override string LastError
		{
			get { return lastError; }
		}

		public override int PreferredPacketSize
		{
			get { return 256; }
		}

		public override bool SupportsMultipleDevices
		{
			get { return true; }
		}

		protected override void XMLTags(string dstFile, StreamWriter output)
		{
			base.XMLTags(dstFile, output);
			output.WriteLine(String.Format("<serial baudrate=\"{0}\" />", BaudRate));
		}

		protected override void XMLTag(string srcFile, XmlReader input)
		{
			if (input.Name == "serial")
			{
				ImportAttribute(input, "baudrate", BaudRateProperty);
			}
			base.XMLTag(srcFile, input);
		}

		public override string Manufacturer
		{
			get { return "Generic"; }
		}

		public override string ProductDesignation
		{
			get { return "Serial port"; }
		}

		public override ToolStripItem[] MenuItems
		{
			get { return null; }
		}
	}
}
