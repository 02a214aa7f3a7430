/*
 * Wraps a TCP socket as an InteractiveStream. Connect dials Host and Port with the stream's
 * timeouts, and Disconnect shuts the socket down and closes it. SendBytes and RecvBytes move raw
 * bytes while setting or clearing error flags on StateProperty. Every update of host or port
 * rebuilds DeviceIdentifier. A socket handed over by a server skips dialling while it stays
 * connected. Host and port are saved and reloaded through a <tcp> tag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Windows.Forms;
using System.Xml;

namespace DrareNo.SETLINE2.Devices
{
	/// <summary>
	/// A byte stream over a TCP connection to Host:Port, which also makes its DeviceIdentifier. Built
	/// on a socket a server accepted, it is online from the start.
	/// </summary>
	public class TcpClient : InteractiveStream
	{
		public readonly InteractiveString HostProperty;
		public readonly InteractiveDecimal PortProperty;
		protected Socket socket = null;
		private string lastError = null;

		private enum TcpClientStates
		{
			CONNECTION_ERROR
		}

		public TcpClient()
		{
			HostProperty = new InteractiveString(this, "Tcp.Host", false, "");
			PortProperty = new InteractiveDecimal(this, "Tcp.Port", false, 0, 0, UInt16.MaxValue);
			HostProperty.PropertyUpdated += EndPoint_PropertyUpdated;
			PortProperty.PropertyUpdated += EndPoint_PropertyUpdated;
		}

		public TcpClient(Socket acceptedSocket)
			: this()
		{
			socket = acceptedSocket;
			IPEndPoint remote = (IPEndPoint)acceptedSocket.RemoteEndPoint;
			// These updates go through the handlers hooked up in the chained constructor, so
			// DeviceIdentifier is set from the remote end point.
			HostProperty.Update(remote.Address.ToString());
			PortProperty.Update(remote.Port);
			// Marked online at once, since the socket is already connected.
			OnlineProperty.Update(true);
		}

		private void EndPoint_PropertyUpdated(object sender, EventArgs e)
		{
			// For example, host "plc" and port 502 give "plc:502"; an empty host gives null.
			DeviceIdentifier = String.IsNullOrEmpty(Host) ? null : Host + ":" + Port;
		}

		public string Host
		{
			get { return HostProperty.Value; }
		}

		public int Port
		{
			get { return (int)PortProperty.Value; }
		}

		public override void Dispose()
		{
			try
			{
				Disconnect();
			}
			finally
			{
				base.Dispose();
			}
		}

		protected override void Connect()
		{
			// An accepted socket is connected already.
			if (socket != null && socket.Connected)
			{
				return;
			}
			socket = new Socket(SocketType.Stream, ProtocolType.Tcp);
			try
			{
				socket.ReceiveTimeout = ReadTimeout;
				socket.SendTimeout = WriteTimeout;
				// Timeouts are set before connecting, so they already apply to the first transfer.
				socket.Connect(Host, Port);
				StateProperty.Reset(TcpClientStates.CONNECTION_ERROR);
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
				StateProperty.Set(IOStateLevels.ERROR, TcpClientStates.CONNECTION_ERROR, "Failed to connect to " + DeviceIdentifier + ": " + ex.Message);
				socket.Close();
				socket = null;
				// The failed socket is closed and cleared before the failure is rethrown to the
				// caller.
				throw;
			}
		}

		protected override void Disconnect()
		{
			if (socket != null)
			{
				try
				{
					// Shutdown throws on a socket that is no longer connected. That is ignored so
					// that Close still runs.
					socket.Shutdown(SocketShutdown.Both);
				}
				catch (SocketException)
				{
				}
				socket.Close();
				socket = null;
			}
		}

		protected virtual void ReadTimeoutProperty_PropertyUpdated(object sender, EventArgs e)
		{
			if (socket != null)
			{
				socket.ReceiveTimeout = ReadTimeout;
			}
		}

		public override bool SendBytes(byte[] array, int offset, int length)
		{
			try
			{
				int sent = socket.Send(array, offset, length, SocketFlags.None);
				StateProperty.Reset(InteractiveStreamStates.SEND_ERROR);
				// A partial send returns false, even though the send error flag is cleared.
				return sent == length;
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
				StateProperty.Set(IOStateLevels.ERROR, InteractiveStreamStates.SEND_ERROR, ex.Message);
				return false;
			}
		}

		/// <summary>
		/// The bytes arrived within ReadTimeout, or null when none did (or the peer closed).
		/// </summary>
		public override byte[] RecvBytes()
		{
			try
			{
				// Poll takes microseconds, so a ReadTimeout of 500 ms becomes 500000. A readable
				// socket with nothing available means the peer closed the connection.
				if (!socket.Poll(ReadTimeout * 1000, SelectMode.SelectRead) || socket.Available == 0)
				{
					return null;
				}
				// Sized to what is buffered, so one call returns everything received so far.
				byte[] buffer = new byte[socket.Available];
				int received = socket.Receive(buffer);
				StateProperty.Reset(InteractiveStreamStates.RECEIVE_ERROR);
				Array.Resize(ref buffer, received);
				return buffer;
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
			get { return 1024; }
		}

		public override bool SupportsMultipleDevices
		{
			get { return true; }
		}

		protected override void XMLTags(string dstFile, StreamWriter output)
		{
			base.XMLTags(dstFile, output);
			// The host is escaped for XML, giving e.g. <tcp host="plc" port="502" />.
			output.WriteLine(String.Format("<tcp host=\"{0}\" port=\"{1}\" />", SecurityElement.Escape(Host), Port));
		}

		protected override void XMLTag(string srcFile, XmlReader input)
		{
			if (input.Name == "tcp")
			{
				ImportAttribute(input, "host", HostProperty);
				ImportAttribute(input, "port", PortProperty);
			}
			base.XMLTag(srcFile, input);
		}

		public override string Manufacturer
		{
			get { return "Generic"; }
		}

		public override string ProductDesignation
		{
			get { return "TCP/IP client"; }
		}

		public override System.Drawing.Image GetPicture(string name)
		{
			// Returns the same picture whatever name is asked for.
			return DevicesResources.TcpClient;
		}

		public override ToolStripItem[] MenuItems
		{
			get { return null; }
		}
	}
}
