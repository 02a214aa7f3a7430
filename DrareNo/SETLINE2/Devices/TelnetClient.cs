/*
 * A TcpClient that handles a small part of the TELNET protocol and reads text line by line.
 * Connect starts a background thread that polls the socket one byte at a time, handles WILL, DO,
 * WONT and DONT for the Echo and SuppressGoAhead options by setting two boolean properties, drops
 * zero bytes and pushes everything else into a shared ByteBuffer. ReadLine pops chunks from that
 * buffer, ends a line at CR, LF or CR LF, and returns whatever follows the line break to the
 * buffer. ReadAllLines and WaitForAnyLineAmong are built on ReadLine. The read timeout property is
 * copied into the buffer's pop timeout whenever it changes.
 */
using System;
using System.Text.RegularExpressions;
using System.IO;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace DrareNo.SETLINE2.Devices
{
	public class TelnetClient : TcpClient
	{
		/// <summary>
		/// Shared between the receive thread, which pushes bytes, and readers, which pop them and
		/// hand leftovers back with Stack.
		/// </summary>
		private ByteBuffer receiveBuffer;
		public readonly InteractiveBoolean EchoEnabledProperty;
		public readonly InteractiveBoolean GoAheadEnabledProperty;
		/// <summary>
		/// Checked by the receive thread on each pass; clearing it ends the loop at its next check.
		/// </summary>
		private bool keepReceiving = false;
		private System.Threading.Thread receiveThread = null;

		public TelnetClient()
		{
			this.receiveBuffer = new ByteBuffer();
			// Starts the property at the buffer's current timeout; the handler added next keeps
			// them in step afterwards.
			this.ReadTimeoutProperty.Update(receiveBuffer.PopTimeout);
			this.ReadTimeoutProperty.PropertyUpdated += ReadTimeoutProperty_PropertyUpdated;

			this.EchoEnabledProperty = new InteractiveBoolean(this, "Echo", false, true);
			this.GoAheadEnabledProperty = new InteractiveBoolean(this, "Go Ahead", false, false);
		}

		public override void Dispose()
		{
			try
			{
				// Detached before base disposal so timeout changes no longer reach this object.
				this.ReadTimeoutProperty.PropertyUpdated -= ReadTimeoutProperty_PropertyUpdated;
				this.EchoEnabledProperty.Dispose();
				this.GoAheadEnabledProperty.Dispose();
			}
			finally
			{
				base.Dispose();
			}
		}

		protected override void Connect()
		{
			base.Connect();
			// Turns off Nagle's algorithm so small writes are sent at once.
			socket.NoDelay = true;

			// Drops bytes left over from an earlier connection before the new thread starts
			// pushing.
			receiveBuffer.Clear();
			receiveThread = new System.Threading.Thread(ReceiveThread);
			// A background thread does not keep the process alive.
			receiveThread.IsBackground = true;
			// Set before Start so the loop does not see false and exit at once.
			keepReceiving = true;
			receiveThread.Start();
		}

		protected override void Disconnect()
		{
			try
			{
				keepReceiving = false;
				// Interrupt wakes the thread from Sleep; the resulting exception reaches the outer
				// catch and ends it.
				if (receiveThread != null)
					receiveThread.Interrupt();
			}
			finally
			{
				// Runs in finally so the base disconnect still happens if stopping the thread
				// throws.
				base.Disconnect();
			}
		}

		protected override void XMLTags(string dstFile, StreamWriter output)
		{
			base.XMLTags(dstFile, output);
		}

		protected override void XMLTag(string srcFile, XmlReader input)
		{
			base.XMLTag(srcFile, input);
		}

		public override string Manufacturer
		{
			get { return "Generic"; }
		}

		public override string ProductDesignation
		{
			get { return "TELNET client"; }
		}

		public override System.Drawing.Image GetPicture(string name)
		{
			switch (name)
			{
				case "Icon":
					break;
			}
			return DevicesResources.TcpClient;
		}

		public override List<ConfigurationPanel> GetConfigurationPanels()
		{
			List<ConfigurationPanel> configPanels = base.GetConfigurationPanels();
			configPanels.Add(new TcpClientPanel());
			return configPanels;
		}

		public override ToolStripItem[] MenuItems
		{
			get { return null; }
		}

		protected override void ReadTimeoutProperty_PropertyUpdated(object sender, EventArgs e)
		{
			try
			{
				receiveBuffer.PopTimeout = (int)ReadTimeoutProperty.Value;
			}
			finally
			{
				base.ReadTimeoutProperty_PropertyUpdated(sender, e);
			}
		}

		/// <summary>
		/// Reads one byte at a time. IAC starts a command, zero bytes are dropped and the rest go
		/// to the buffer. An unsupported command or option is skipped. Any other exception ends
		/// the thread silently.
		/// </summary>
		private void ReceiveThread(Object arg)
		{
			try
			{
				while (keepReceiving)
				{
					// Polls every 100 ms instead of blocking in Receive, so keepReceiving is
					// rechecked regularly.
					if (socket.Available < 1)
						System.Threading.Thread.Sleep(100);
					else
					{
						Byte[] oneByte = new Byte[1];
						int r;
						try
						{
							r = socket.Receive(oneByte, 1, System.Net.Sockets.SocketFlags.None);
						}
						catch (System.Net.Sockets.SocketException)
						{
							// A socket error is treated as no byte read, and the loop goes on.
							r = -1;
						}
						if (r == 1)
						{
							if (oneByte[0] == (byte)TelnetCommands.IAC)
							{
								// An unsupported command or option is skipped and reading goes on.
								try { ReceiveCommand(); }
								catch (UnsupportedFeatureException) { }
							}
							else
								if (oneByte[0] == 0) continue;
								else
									receiveBuffer.Push(oneByte);
						}
					}
				}
			}
			catch { }
		}

		/// <summary>
		/// Only WILL, DO, WONT and DONT, each followed by an option byte, are handled. Anything
		/// else throws UnsupportedFeatureException, which the receive thread skips.
		/// </summary>
		private void ReceiveCommand()
		{
			Byte[] oneByte = new Byte[1];
			// Reads the command byte that follows IAC; for example IAC WILL Echo ends with
			// EchoEnabledProperty set to true.
			int r = socket.Receive(oneByte, 1, System.Net.Sockets.SocketFlags.None);
			if (r == 1)
			{
				switch ((TelnetCommands)oneByte[0])
				{
					case TelnetCommands.WILL:
					case TelnetCommands.DO:
						EnableOption();
						break;
					case TelnetCommands.WONT:
					case TelnetCommands.DONT:
						DisableOption();
						break;
					default:
						throw new UnsupportedFeatureException(String.Format("TELNET command {0}", oneByte[0]));
				}
			}
			else
				throw new Exception("command not received");
		}

		private void EnableOption()
		{
			Byte[] oneByte = new Byte[1];
			int r = socket.Receive(oneByte, 1, System.Net.Sockets.SocketFlags.None);
			if (r == 1)
			{
				// WILL and DO are handled alike: the property is set to true and no reply is sent.
				switch ((TelnetOptions)oneByte[0])
				{
					case TelnetOptions.Echo: this.EchoEnabledProperty.Write(true); break;
					// SuppressGoAhead is the option that sets GoAheadEnabledProperty.
					case TelnetOptions.SuppressGoAhead: this.GoAheadEnabledProperty.Write(true); break;
					default:
						throw new UnsupportedFeatureException(String.Format("TELNET option {0} cannot be enabled", oneByte[0]));
				}
			}
			else
				throw new Exception("command not received");
		}

		private void DisableOption()
		{
			Byte[] oneByte = new Byte[1];
			int r = socket.Receive(oneByte, 1, System.Net.Sockets.SocketFlags.None);
			if (r == 1)
			{
				switch ((TelnetOptions)oneByte[0])
				{
					case TelnetOptions.Echo: this.EchoEnabledProperty.Write(false); break;
					case TelnetOptions.SuppressGoAhead: this.GoAheadEnabledProperty.Write(false); break;
					default:
						throw new UnsupportedFeatureException(String.Format("TELNET option {0} cannot be disabled", oneByte[0]));
				}
			}
			else
				throw new Exception("command not received");
		}

		/// <summary>
		/// Trace for a chunk "ab\r\ncd": CR at index 2 sets nlPosition 2, LF at 3 sets restPosition
		/// 4, "ab" is returned and "cd" goes back to the buffer; with "ab\rcd" the 'c' ends the
		/// line and "cd" also goes back.
		/// </summary>
		public string ReadLine()
		{
			string result = "";
			Boolean nl = false;

			while (true)
			{
				Byte[] read = receiveBuffer.Pop();
				// When no more data is popped, a partial line with no break is returned as is, and
				// null only if nothing was gathered.
				if (read == null) return string.IsNullOrEmpty(result) ? null : result;
				int nlPosition = -1;
				int restPosition = -1;
				for (int i = 0; i < read.Length; i++)
				{
					if (read[i] == 13 && !nl)
					{
						nlPosition = i;
						nl = true;
					}
					else
						if (read[i] == 10)
						{
							// nlPosition is below 0 here only when the CR ended the previous
							// chunk; for "ab\r" then "\ncd", the second chunk adds nothing and
							// "ab" is returned with "cd" left over.
							if (!nl) nlPosition = i; else if (nlPosition < 0) nlPosition = 0;
							restPosition = i + 1;
							break;
						}
						else
							if (nl)
							{
								// A byte after a lone CR ends the line and is kept as the start of
								// the next one.
								if (nlPosition < 0) nlPosition = i;
								restPosition = i;
								break;
							}
				}

				if (nlPosition >= 0)
				{
					// ASCII decoding turns bytes above 127 into '?'.
					String s1 = System.Text.Encoding.ASCII.GetString(read, 0, nlPosition);
					result += s1;
				}
				else
					result += System.Text.Encoding.ASCII.GetString(read);


				if (restPosition >= 0)
				{
					int restLength = read.Length - restPosition;
					if (restLength > 0)
					{
						Byte[] rest = new Byte[restLength];
						Array.Copy(read, restPosition, rest, 0, restLength);
						// The unread remainder goes back to receiveBuffer so the next read sees
						// it.
						receiveBuffer.Stack(rest);
					}
					return result;
				}
			}
		}

		public string[] ReadAllLines()
		{
			List<string> result = new List<string>();
			for (string line = ReadLine(); line != null; line = ReadLine())
			{
				result.Add(line);
			}
			// Returns null rather than an empty array when no line was read.
			if (result.Count == 0) return null;
			return result.ToArray();
		}

		public Match WaitForAnyLineAmong(params string[] patterns)
		{
			while (true)
			{
				string s = ReadLine();
				// A null from ReadLine is surfaced as an exception instead of a return value.
				if (s == null) throw new NullReferenceException();
				// Every line read is printed, and lines that match no pattern are consumed and
				// lost.
				Console.WriteLine(s);
				foreach (string pattern in patterns)
				{
					// Patterns are tried in argument order for each line, and the first match ends
					// the wait.
					Match m = Regex.Match(s, pattern);
					if (m.Success) return m;
				}
			}
		}

		[Obsolete("Please use WaitForAnyLineAmong() instead")]
		public Match WaitForLine(string pattern)
		{
			return WaitForAnyLineAmong(pattern);
		}
	}
}
