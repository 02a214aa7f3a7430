using System;
using System.Windows.Forms;
using DrareNo.SETLINE2.Devices;

namespace DrareNo.IXLOG
{
    /// <summary>
    /// Asks for the TCP/IP link to a device: host, port and Modbus slave number. OK writes the host
    /// and port into the stream; the caller reads the slave number from ModbusAddress.
    /// </summary>
    public class StartTcpConfig : Form
    {
        private readonly TextBox hostTextBox = new TextBox();
        private readonly NumericUpDown portUpDown = new NumericUpDown();
        private readonly NumericUpDown slaveUpDown = new NumericUpDown();

        public StartTcpConfig(TcpClient stream)
        {
            Text = "TCP/IP";
            hostTextBox.Text = stream.Host;
            portUpDown.Maximum = UInt16.MaxValue;
            // 502 is the Modbus/TCP port, offered while the stream has none.
            portUpDown.Value = stream.Port != 0 ? stream.Port : 502;
            slaveUpDown.Minimum = 1;
            slaveUpDown.Maximum = 255;
            slaveUpDown.Value = 255;
            Button ok = StartSerialConfig.LayOutFields(this, new string[] { "Host", "Port", "Slave number" },
                new Control[] { hostTextBox, portUpDown, slaveUpDown });
            ok.Click += delegate
            {
                stream.HostProperty.Update(hostTextBox.Text.Trim());
                stream.PortProperty.Update(portUpDown.Value);
            };
        }

        public byte ModbusAddress
        {
            get { return (byte)slaveUpDown.Value; }
            set { slaveUpDown.Value = Math.Max(slaveUpDown.Minimum, value); }
        }
    }
}
