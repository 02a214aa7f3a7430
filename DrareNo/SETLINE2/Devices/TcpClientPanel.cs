/*
 * Edits a TcpClient's host and port. Populate copies the current values into a text box and a port
 * spinner, and Validate writes them back through the client's properties.
 */
using System;
using System.Windows.Forms;

namespace DrareNo.SETLINE2.Devices
{
	/// <summary>
	/// Configures the host and port a TcpClient connects to.
	/// </summary>
	public class TcpClientPanel : ConfigurationPanel
	{
		public static readonly string TITLE = "TCP/IP";

		private readonly TextBox hostTextBox = new TextBox();
		private readonly NumericUpDown portUpDown = new NumericUpDown();

		public TcpClientPanel()
		{
			Label hostLabel = new Label();
			hostLabel.Text = "Host:";
			hostLabel.SetBounds(12, 15, 60, 20);
			hostTextBox.SetBounds(80, 12, 200, 20);
			Label portLabel = new Label();
			portLabel.Text = "Port:";
			portLabel.SetBounds(12, 43, 60, 20);
			portUpDown.SetBounds(80, 40, 80, 20);
			// 0 to 65535, the range of a TCP port.
			portUpDown.Maximum = UInt16.MaxValue;
			Controls.AddRange(new Control[] { hostLabel, hostTextBox, portLabel, portUpDown });
		}

		public override string InternalTitle
		{
			get { return TITLE; }
		}

		public override void Populate(PropertyStub io)
		{
			base.Populate(io);
			// Any other PropertyStub makes the cast throw InvalidCastException.
			TcpClient client = (TcpClient)io;
			hostTextBox.Text = client.Host;
			portUpDown.Value = client.Port;
		}

		public override void Validate(PropertyStub io)
		{
			base.Validate(io);
			TcpClient client = (TcpClient)io;
			// The host is taken exactly as typed, without trimming.
			client.HostProperty.Update(hostTextBox.Text);
			client.PortProperty.Update(portUpDown.Value);
		}
	}
}
