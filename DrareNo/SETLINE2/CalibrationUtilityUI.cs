/*
 * Edits a list of calibration steps in a grid and runs them through the activity's Execute,
 * writing each returned float into the read-only result column. The chosen stream is pushed to the
 * activity when the user commits a choice or selectConnection is called. The grid is saved and
 * reloaded as a <calibration> element whose <step> attributes are named after the columns; results
 * are never saved.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Security;
using System.Windows.Forms;
using System.Xml;

namespace DrareNo.SETLINE2
{
	/// <summary>
	/// Page of a CalibrationUtility: a table of calibration steps (function, code, sub-code and the
	/// register whose float is read back, -1 for none), run one by one or all in turn on the chosen
	/// stream. The table and the stream name are saved with the activity.
	/// </summary>
	public class CalibrationUtilityUI : UserControl
	{
		/// <summary>
		/// Must stay in step with TYPES and with the grid's column order, since saving and loading
		/// address cells by index. The names serve both as grid keys and as XML attribute names.
		/// </summary>
		private static readonly string[] COLUMNS = { "name", "function", "code", "subcode", "register", "result" };
		private static readonly Type[] TYPES = { typeof(string), typeof(float), typeof(byte), typeof(ushort), typeof(int), typeof(float) };
		private readonly CalibrationUtility activity;
		private readonly DataGridView grid = new DataGridView();
		private readonly StreamChooser chooser = new StreamChooser();

		public CalibrationUtilityUI(CalibrationUtility a)
		{
			activity = a;
			string[] headers = { "Step", "Function", "Code", "Sub-code", "Register", "Result" };
			for (int i = 0; i < COLUMNS.Length; i++)
			{
				int c = grid.Columns.Add(COLUMNS[i], headers[i]);
				grid.Columns[c].ValueType = TYPES[i];
			}
			grid.Columns["result"].ReadOnly = true;
			grid.Dock = DockStyle.Fill;
			grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			chooser.SelectionChangeCommitted += delegate { a.Connection = chooser.Stream; };

			Controls.Add(grid);
			Controls.Add(ActivityControls.Row(
				ActivityControls.Label("Connection"), chooser,
				ActivityControls.Button("Execute selected", delegate { Execute(false); }),
				ActivityControls.Button("Execute all", delegate { Execute(true); })));
			ScriptConsoleView console = new ScriptConsoleView(a.Console);
			console.Dock = DockStyle.Bottom;
			console.Height = 150;
			Controls.Add(console);
			Size = new Size(700, 450);
		}

		/// <summary>
		/// Runs the steps in table order; a failing step stops the run and is reported.
		/// </summary>
		private void Execute(bool all)
		{
			ActivityControls.Run(activity.Console, delegate
			{
				foreach (DataGridViewRow row in grid.Rows)
				{
					// Skips the blank new row, and skips unselected rows unless all rows are run.
					if (row.IsNewRow || !(all || row.Selected)) continue;
					// Empty cells default to 0, and the register defaults to -1, which asks for no
					// read-back.
					row.Cells["result"].Value = activity.Execute(
						Convert.ToSingle(row.Cells["function"].Value ?? 0f),
						Convert.ToByte(row.Cells["code"].Value ?? 0),
						Convert.ToUInt16(row.Cells["subcode"].Value ?? 0),
						Convert.ToInt32(row.Cells["register"].Value ?? -1));
				}
			});
		}

		internal void selectConnection(InteractiveStream s)
		{
			chooser.Stream = s;
			activity.Connection = s;
		}

		internal void WriteDataGridViewXML(StreamWriter output)
		{
			InteractiveStream s = activity.Connection;
			output.WriteLine("<calibration connection=\"{0}\">", s == null ? "" : SecurityElement.Escape(s.DisplayName));
			foreach (DataGridViewRow row in grid.Rows)
			{
				if (row.IsNewRow) continue;
				output.Write("<step");
				for (int i = 0; i < COLUMNS.Length - 1; i++)
				{
					object v = row.Cells[i].Value;
					// Empty cells are left out, and values are written with the invariant culture,
					// e.g. <step name="Zero" function="1.5" code="3" />.
					if (v != null) output.Write(" {0}=\"{1}\"", COLUMNS[i], SecurityElement.Escape(Convert.ToString(v, CultureInfo.InvariantCulture)));
				}
				output.WriteLine(" />");
			}
			output.WriteLine("</calibration>");
		}

		internal void ReadDataGridViewXML(XmlReader input, out string displayName)
		{
			displayName = null;
			// When the reader is not on a calibration element, the grid stays as it was and
			// displayName stays null.
			if (input.Name != "calibration") return;
			displayName = input.GetAttribute("connection");
			grid.Rows.Clear();
			XmlReader steps = input.ReadSubtree();
			while (steps.Read())
			{
				if (steps.NodeType != XmlNodeType.Element || steps.Name != "step") continue;
				object[] values = new object[COLUMNS.Length];
				for (int i = 0; i < COLUMNS.Length - 1; i++)
				{
					string v = steps.GetAttribute(COLUMNS[i]);
					// A missing attribute leaves its cell empty. Text that does not parse as the
					// column's type throws, keeping only the rows added so far.
					if (v != null) values[i] = Convert.ChangeType(v, TYPES[i], CultureInfo.InvariantCulture);
				}
				grid.Rows.Add(values);
			}
		}
	}
}
