/*
 * Builds the page of a ModbusMaster activity from rows of controls. The rows hold calibration
 * commands for several device types, identity commands, float and byte register access, a raw
 * hexadecimal request with its reply, and the connection row with start/stop and the interframe
 * delay. Every command button runs its action through ActivityControls.Run with the activity
 * console. Register reads and writes are also wrapped in Online, so the link goes online before
 * them and offline afterwards even if they throw. interframeUpDown, the start/stop box and execute
 * are internal so that other code of the assembly can reach them.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace DrareNo.SETLINE2
{
	/// <summary>
	/// Page of a ModbusMaster: a raw hexadecimal request (sent once, or polled every interframe
	/// delay), register access, and the factory identity and calibration commands.
	/// </summary>
	public class ModbusMasterUI : UserControl
	{
		private readonly ModbusMaster activity;
		/// <summary>
		/// Interframe delay in milliseconds, from 0 to 60000, default 500.
		/// </summary>
		internal readonly NumericUpDown interframeUpDown = ActivityControls.Number(0, 60000, 500, 0);
		internal readonly CheckBox startStopCeckBoxh = ActivityControls.StartStop();
		private readonly TextBox requestTextBox = new TextBox();
		private readonly TextBox replyTextBox = new TextBox();
		private readonly TextBox valuesTextBox = new TextBox();
		private readonly TextBox serialTextBox = new TextBox();
		private readonly NumericUpDown register = ActivityControls.Number(0, 65535, 0, 0);
		/// <summary>
		/// Number of floats to read, from 1 to 60.
		/// </summary>
		private readonly NumericUpDown count = ActivityControls.Number(1, 60, 1, 0);
		private readonly NumericUpDown model = ActivityControls.Number(0, 65535, 0, 0);
		private readonly NumericUpDown options = ActivityControls.Number(0, 255, 0, 0);
		private readonly NumericUpDown extended = ActivityControls.Number(0, 255, 0, 0);
		/// <summary>
		/// Output number, from 0 to 127, default 1.
		/// </summary>
		private readonly NumericUpDown output = ActivityControls.Number(0, 127, 1, 0);
		private readonly NumericUpDown step = ActivityControls.Number(0, 255, 0, 0);
		/// <summary>
		/// Volts and amps with three decimals, from -1000 to 1000, passed as float to the input
		/// calibration.
		/// </summary>
		private readonly NumericUpDown volts = ActivityControls.Number(-1000, 1000, 0, 3);
		private readonly NumericUpDown amps = ActivityControls.Number(-1000, 1000, 0, 3);

		public ModbusMasterUI(ModbusMaster a)
		{
			activity = a;
			requestTextBox.Width = 260;
			// Default request: Modbus function 03 (read holding registers), start address 0,
			// quantity 1.
			requestTextBox.Text = "03 00 00 00 01";
			replyTextBox.Width = 260;
			replyTextBox.ReadOnly = true;
			valuesTextBox.Width = 200;

			Controls.Add(new ScriptConsoleView(a.Console));
			Controls.Add(ActivityControls.Row(
				ActivityControls.Label("Output"), output,
				Command("WK6000 output...", delegate { a.Wk6000_output_calibration((int)output.Value); }),
				Command("TELIS9000 output...", delegate { a.Telis9000_output_calibration((int)output.Value); }),
				Command("ULCOS800 output...", delegate { a.Ulcos800_output_calibration((int)output.Value); }),
				ActivityControls.Label("Step"), step, ActivityControls.Label("V"), volts, ActivityControls.Label("I"), amps,
				Command("WK6000 input", delegate { a.Wk6000_input_calibration((byte)step.Value, (float)volts.Value, (float)amps.Value); })));
			Controls.Add(ActivityControls.Row(
				Command("Reset EEPROM", a.ResetLineEEPROM),
				Command("Line identity...", delegate { a.Console.Comment = "Serial: " + a.SetLineIdentity(); }),
				ActivityControls.Label("Model"), model, ActivityControls.Label("Options"), options,
				Command("Identity...", delegate { a.SetIdentity((ushort)model.Value, (ushort)options.Value); }),
				ActivityControls.Label("Serial"), serialTextBox, ActivityControls.Label("Ext."), extended,
				Command("Identity of serial", delegate { a.SetIdentity(serialTextBox.Text, (ushort)model.Value, (byte)options.Value, (byte)extended.Value); })));
			Controls.Add(ActivityControls.Row(
				ActivityControls.Label("Register"), register, ActivityControls.Label("Floats"), count,
				Command("Read floats", delegate { Online(ReadFloats); }),
				Command("Read one float", delegate { a.Console.Comment = a.ReadOneFloat((int)register.Value).ToString(CultureInfo.InvariantCulture); }),
				ActivityControls.Label("Values"), valuesTextBox,
				Command("Write floats", delegate { Online(WriteFloats); }),
				Command("Write bytes (hex)", delegate { Online(delegate { a.WriteBytes((int)register.Value, Toolkit.HexaStringToBytes(valuesTextBox.Text.Replace(" ", ""))); }); })));
			Controls.Add(ActivityControls.Row(
				ActivityControls.Label("Request (hex)"), requestTextBox,
				ActivityControls.Button("Send", delegate { execute(); }),
				ActivityControls.Label("Reply"), replyTextBox));
			Controls.Add(ActivityControls.StreamRow(a.Console, startStopCeckBoxh,
				delegate(InteractiveStream s) { a.Connection = s; }, a.StartMaster, a.StopMaster, null,
				ActivityControls.Label("every (ms)"), interframeUpDown));
			Size = new Size(900, 500);
		}

		private Button Command(string text, Action action)
		{
			// Every button goes through the same ActivityControls.Run call with the activity
			// console.
			return ActivityControls.Button(text, delegate { ActivityControls.Run(activity.Console, action); });
		}

		/// <summary>
		/// Register commands need the link online around them.
		/// </summary>
		private void Online(Action action)
		{
			// The Guid returned by GoOnline is handed back to GoOffline, pairing each release with
			// its own request.
			Guid id = activity.Connection.GoOnline();
			try
			{
				action();
			}
			finally
			{
				activity.Connection.GoOffline(id);
			}
		}

		private void ReadFloats()
		{
			float[] values = activity.ReadFloats((int)register.Value, (int)count.Value);
			// The invariant culture writes a dot as the decimal point, which WriteFloats parses
			// back, so the shown text can be edited and written again.
			valuesTextBox.Text = string.Join(" ", Array.ConvertAll(values, delegate(float f) { return f.ToString(CultureInfo.InvariantCulture); }));
		}

		private void WriteFloats()
		{
			// Spaces or semicolons separate the values, and repeated separators are skipped.
			// float.Parse throws on any other text before anything is written.
			string[] parts = valuesTextBox.Text.Split(new char[] { ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);
			// For example, "1.5; 2" writes 1.5 and 2 starting at the chosen register.
			activity.WriteFloats((int)register.Value, Array.ConvertAll(parts, delegate(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }));
		}

		/// <summary>
		/// Sends the request of the box and shows the reply; also run by the polling thread (on the
		/// UI thread), so a failure is only reported.
		/// </summary>
		internal void execute()
		{
			ActivityControls.Run(activity.Console, delegate
			{
				replyTextBox.Text = activity.ExecuteRequest(requestTextBox.Text);
				// Reached only if ExecuteRequest did not throw, so the debug line always shows a
				// real reply.
				activity.Console.Debug = requestTextBox.Text + " : " + replyTextBox.Text;
			});
		}
	}
}
