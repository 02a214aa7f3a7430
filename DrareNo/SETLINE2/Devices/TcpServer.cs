/*
 * Listens for TCP connections on a configured port and tracks the clients it accepts. Connect
 * binds to all IPv4 interfaces with a backlog of 10 and records an error state before rethrowing
 * on failure. Accept blocks for one connection, wraps it through an overridable factory and tracks
 * the client only while it is online. When a tracked client's online property turns false, it is
 * disposed and dropped from the list. Disconnect takes every tracked client offline, disposes
 * them, clears the list and closes the listening socket, recording any failures as warnings.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace DrareNo.SETLINE2.Devices
{
	public class TcpServer : InteractiveObject
	{
		public readonly InteractiveDecimal ServerPortProperty;
		private Socket socket = null;
		private IPEndPoint serverEndPoint = null;
		/// <summary>
		/// Holds clients that were online when accepted; the online-change handler and Disconnect
		/// remove them.
		/// </summary>
		private readonly List<TcpClient> activeClients = new List<TcpClient>();

		public TcpServer()
		{
			this.ServerPortProperty = new InteractiveDecimal(this, "Port", false, 0, 0, UInt16.MaxValue);
		}


		public override void Dispose()
		{
			try
			{
				this.ServerPortProperty.Dispose();
			}
			finally
			{
				base.Dispose();
			}
		}

		public int Port
		{
			get
			{
				// When online, the port actually bound is returned, which can differ from the
				// configured value, for example when 0 is configured and the system picks a port.
				if (Online && socket.LocalEndPoint is IPEndPoint)
					return ((IPEndPoint)socket.LocalEndPoint).Port;
				else
					return (int)ServerPortProperty.Value;
			}
		}

		public virtual TcpClient Accept()
		{
			// Blocks until a client connects; socket is created only by Connect, so Connect must
			// have run.
			Socket clientSocket = socket.Accept();
			TcpClient result = this.Accept(clientSocket);

			if (result != null)
			{
				// A client that is not online is still returned but is neither tracked nor
				// watched.
				if (result.Online)
				{
					result.OnlineProperty.PropertyUpdated += TcpClientOnlineProperty_PropertyUpdated;
					activeClients.Add(result);
				}
			}

			return result;
		}

		/// <summary>
		/// Overriding this lets a subclass return its own TcpClient type, which the public Accept
		/// then tracks.
		/// </summary>
		protected virtual TcpClient Accept(Socket clientSocket)
		{
			TcpClient result = new TcpClient(clientSocket);
			return result;
		}

		protected override void Connect()
		{
			serverEndPoint = new IPEndPoint(IPAddress.Any, (int)ServerPortProperty.Value);
			try
			{
				socket = new System.Net.Sockets.Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
				socket.Bind(serverEndPoint);
				// Up to 10 connections can wait here before Accept takes them.
				socket.Listen(10);
				// Clears an earlier creation error once binding and listening succeed.
				this.StateProperty.Reset(TcpServerStates.SOCKET_CREATION_ERROR);
				Console.WriteLine("{0} is now listening on port {1}", this.DisplayName, this.Port);
			}
			catch (Exception ex)
			{
				this.StateProperty.Set(IOStateLevels.ERROR, TcpServerStates.SOCKET_CREATION_ERROR, "Failed to create socket: " + ex.Message);
				throw;
			}
		}

		protected override void Disconnect()
		{
			Console.WriteLine("Disconnecting {0}", this.DisplayName);
			// Cleared before the loop so only failures from this pass remain recorded.
			StateProperty.Reset(TcpServerStates.CLIENTS_SHUTDOWN_ERROR);

			foreach (TcpClient cl in activeClients)
			{
				// Unsubscribed before going offline, so the handler cannot remove the client from
				// the list being enumerated.
				cl.OnlineProperty.PropertyUpdated -= TcpClientOnlineProperty_PropertyUpdated;
				try
				{
					cl.Online = false;
					cl.Dispose();
				}
				catch (Exception e)
				{
					// One failing client does not stop the rest from being closed; all failures
					// share one warning.
					StateProperty.Set(IOStateLevels.WARNING, TcpServerStates.CLIENTS_SHUTDOWN_ERROR, "Failed to close one or more : " + e.Message);
				}
			}

			activeClients.Clear();

			try
			{
				// A listening socket has no connection to shut down: closing it frees the port.
				socket.Close();
				StateProperty.Reset(TcpServerStates.SOCKET_SHUTDOWN_ERROR);
			}
			catch (Exception ex)
			{
				StateProperty.Set(IOStateLevels.WARNING, TcpServerStates.SOCKET_SHUTDOWN_ERROR, "Failed to close the socket: " + ex.Message);
			}
		}

		private enum TcpServerStates
		{
			SOCKET_CREATION_ERROR,
			SOCKET_SHUTDOWN_ERROR,
			CLIENTS_SHUTDOWN_ERROR
		}

		private void TcpClientOnlineProperty_PropertyUpdated(object sender, EventArgs e)
		{
			InteractiveBoolean prop = (InteractiveBoolean)sender;
			// The property's Device is the client it belongs to, which is how the handler finds
			// which client changed.
			TcpClient client = (TcpClient)prop.Device;

			if (!client.Online)
			{
				client.Dispose();
				client.OnlineProperty.PropertyUpdated -= TcpClientOnlineProperty_PropertyUpdated;
				activeClients.Remove(client);
			}
		}

		protected override void XMLTags(string dstFile, StreamWriter output)
		{
			base.XMLTags(dstFile, output);
			// XMLTag reads this port attribute back through ImportAttribute.
			output.WriteLine(String.Format("<server port=\"{0}\" />", ServerPortProperty.Value));
		}

		protected override void XMLTag(string srcFile, XmlReader input)
		{
			if (input.Name == "server")
			{
				ImportAttribute(input, "port", ServerPortProperty);
			}
			base.XMLTag(srcFile, input);
		}

		public override string Manufacturer
		{
			get { return "Generic"; }
		}

		public override string ProductDesignation
		{
			get { return "TCP/IP server"; }
		}

		public override System.Drawing.Image GetPicture(string name)
		{
			switch (name)
			{
				case "Icon":
					break;
			}
			// Every picture name, including "Icon", returns the same image.
			return DevicesResources.TcpClient;
		}

		public override List<ConfigurationPanel> GetConfigurationPanels()
		{
			List<ConfigurationPanel> configPanels = base.GetConfigurationPanels();
			return configPanels;
		}

		public override ToolStripItem[] MenuItems
		{
			get { return null; }
		}
	}
}
