/*
 * Shows a fixed dialog with one labelled row each for port, speed and slave number, filled from
 * the given SerialPort. Only a click on OK, or Enter, which clicks it, copies port and speed back;
 * the slave number stays in the dialog for the caller. LayOutFields is shared layout code that
 * builds the rows and the OK and Cancel buttons for any such form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DrareNo.SETLINE2.Devices;

namespace DrareNo.IXLOG
{
    /// <summary>
    /// Asks for the serial link to a device: COM port, speed and Modbus slave number. OK writes the
    /// port and speed into the stream; the caller reads the slave number from ModbusAddress.
    /// </summary>
    public class StartSerialConfig : Form
    {
        /// <summary>
        /// Boxed ints, so they fill the combo box directly and SelectedItem casts back to int.
        /// </summary>
        private static readonly object[] Speeds = { 1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200 };

        private readonly ComboBox portComboBox = new ComboBox();
        private readonly ComboBox speedComboBox = new ComboBox();
        private readonly NumericUpDown slaveUpDown = new NumericUpDown();

        public StartSerialConfig(SerialPort stream)
        {
            Text = "Serial";
            // The port box stays editable, so a port not in the list can still be typed.
            portComboBox.Items.AddRange(System.IO.Ports.SerialPort.GetPortNames());
            portComboBox.Text = stream.PortName;
            speedComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            speedComboBox.Items.AddRange(Speeds);
            // A rate outside the list falls back to 9600; for example, 14400 selects 9600.
            speedComboBox.SelectedItem = Array.IndexOf(Speeds, stream.BaudRate) >= 0 ? stream.BaudRate : 9600;
            slaveUpDown.Minimum = 1;
            slaveUpDown.Maximum = 255;
            slaveUpDown.Value = 255;
            Button ok = LayOutFields(this, new string[] { "COM port", "Speed", "Slave number" },
                new Control[] { portComboBox, speedComboBox, slaveUpDown });
            ok.Click += delegate
            {
                stream.PortName = portComboBox.Text.Trim();
                stream.BaudRate = (int)speedComboBox.SelectedItem;
            };
        }

        public byte ModbusAddress
        {
            get { return (byte)slaveUpDown.Value; }
            // Raises 0 to the minimum of 1; a byte cannot exceed the maximum of 255.
            set { slaveUpDown.Value = Math.Max(slaveUpDown.Minimum, value); }
        }

        /// <summary>
        /// Lays the dialog out as one labelled row per field above OK and Cancel, and returns OK.
        /// </summary>
        internal static Button LayOutFields(Form form, string[] labels, Control[] fields)
        {
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.MaximizeBox = false;
            form.MinimizeBox = false;
            form.ShowInTaskbar = false;
            form.StartPosition = FormStartPosition.CenterParent;
            // Height grows 30 per field. Three fields give 130, with rows at 12, 42 and 72 and the
            // buttons at 100. labels must have at least as many entries as fields.
            form.ClientSize = new Size(300, 40 + 30 * fields.Length);
            for (int i = 0; i < fields.Length; i++)
            {
                Label label = new Label();
                label.Text = labels[i];
                label.SetBounds(12, 15 + 30 * i, 100, 20);
                fields[i].SetBounds(118, 12 + 30 * i, 170, 20);
                form.Controls.Add(label);
                form.Controls.Add(fields[i]);
            }
            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(132, 10 + 30 * fields.Length, 75, 23);
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.SetBounds(213, 10 + 30 * fields.Length, 75, 23);
            form.Controls.Add(ok);
            form.Controls.Add(cancel);
            form.AcceptButton = ok;
            form.CancelButton = cancel;
            return ok;
        }
    }
}
