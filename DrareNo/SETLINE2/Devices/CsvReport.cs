/*
 * Writes a report as a semicolon-separated UTF-8 text file. ExportToFileImpl joins the directory
 * and file name, and ProduceReport writes five "label;value" heading lines, then the introduction,
 * the non-empty tables and the conclusion. Each table gets a dashed banner around its title, its
 * header rows, then one line per row group. Each value in a group is placed under the header
 * column whose Nickname matches its own. The outcome of the export is recorded in StateProperty.
 */
using System;
using System.Text;
using System.Drawing;
using Generic.Report;
using DrareNo.SETLINE2.Devices;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using TRANSLATIONS;


namespace DrareNo.SETLINE2.Devices
{
	public class CsvReport : AbstractFileReport
	{
		#region fields

		private static readonly string TABLE_SEPARATOR = "--------------------------------------------------------------------------";
		private static readonly string CSV_SEPARATOR = ";";
        /// <summary>
        /// Built once, when the type is first used, from the UI culture of whichever thread gets
        /// there first; it supplies the labels of the heading lines.
        /// </summary>
        protected static readonly Trad m_traduction = new Trad(Thread.CurrentThread.CurrentUICulture);

		#endregion

		#region constructor

		public CsvReport()
		{
		}

		#endregion

		#region export

		private void ProduceReport(string path)
		{
			// FileMode.Create replaces any existing file. The using blocks flush and close the
			// writer even if writing throws.
			using (FileStream fs = File.Open(path, FileMode.Create, FileAccess.Write))
			using (StreamWriter sw = new StreamWriter(fs, Encoding.UTF8))
			{
				sw.WriteLine("{0}{1}{2}", m_traduction.diverse(Trad.miscellaneous.TITLE), CSV_SEPARATOR, ReportTitle);
				sw.WriteLine("{0}{1}{2}", m_traduction.diverse(Trad.miscellaneous.SUB_TITLE), CSV_SEPARATOR, ReportSubTitle);
				sw.WriteLine("{0}{1}{2}", m_traduction.diverse(Trad.miscellaneous.DATE), CSV_SEPARATOR, ReportDate);
				sw.WriteLine("{0}{1}{2}", m_traduction.diverse(Trad.miscellaneous.TIME), CSV_SEPARATOR, ReportTime);
				sw.WriteLine("{0}{1}{2}", m_traduction.diverse(Trad.miscellaneous.OPERATOR), CSV_SEPARATOR, OperatorName);
				sw.WriteLine(ReportIntroduction);
				sw.WriteLine();
				ProduceTables(sw);
				sw.WriteLine();
				sw.WriteLine(ReportConclusion);
			}
		}

		private void ProduceTables(StreamWriter sw)
		{
			// Tracks whether a table has been written yet, so the blank line goes only between two
			// non-empty tables and not before the first.
			bool first = true;
			foreach (ReportTable table in ReportTables)
			{
				if (!table.IsEmpty)
				{
					if (first)
					{
						first = false;
					}
					else
					{
						sw.WriteLine();
					}
					ProduceTable(sw, table);
				}
			}
		}

		private void ProduceTable(StreamWriter sw, ReportTable table)
		{
			sw.WriteLine(TABLE_SEPARATOR);
			sw.WriteLine(table.Title);
			sw.WriteLine(TABLE_SEPARATOR);

			ProduceTableHeader(sw, table);
			ProduceTableContent(sw, table);
		}

		private void ProduceTableHeader(StreamWriter sw, ReportTable table)
		{
			ReportValue[][] columnHeaders = table.GetColumnHeaders();
			foreach (ReportValue[] row in columnHeaders)
			{
				// Every cell, null or not, is followed by a separator, so each header line ends
				// with ";" and empty slots keep later titles in their columns.
				for (int i = 0; i < row.Length; i++)
				{
					ReportValue value = row[i];
					if (value != null)
					{
						sw.Write(value.Title);
					}
					sw.Write(CSV_SEPARATOR);
				}
				sw.WriteLine();
			}
		}

		/// <summary>
		/// Scans header rows top to bottom and returns the column of the first header whose
		/// Nickname equals the value's. For example, with headers [[A,B],[null,C]], value C gives
		/// 1; with no match it gives -1.
		/// </summary>
		private int FindColumnIndexOf(ReportValue value, ReportValue[][] headers)
		{
			for (int i = 0; i < headers.Length; i++)
			{
				for (int j = 0; j < headers[i].Length; j++)
				{
					ReportValue header = headers[i][j];
					if (header != null)
					{
						if (value.Nickname == header.Nickname)
						{
							return j;
						}
					}
				}
			}

			return -1;
		}

		private void ProduceTableContent(StreamWriter sw, ReportTable table)
		{
			ReportValue[][] columnHeaders = table.GetColumnHeaders();

			foreach (ReportGroup group in table.Rows)
			{
				int columnCount = table.MaxColumnCount;
				// Each group gets a fresh array sized to the table's widest header row, so
				// unfilled slots stay null and print as empty cells.
				ReportValue[] row = new ReportValue[columnCount];

				foreach (ReportValue value in group.Values)
				{
					int index = FindColumnIndexOf(value, columnHeaders);
					// Values with no matching header are dropped from the line. If two values
					// match the same column, the later one overwrites the earlier.
					if (index == -1) continue;
					row[index] = value;
				}

				foreach (ReportValue value in row)
				{
					if (value != null)
					{
						sw.Write(value.Title);
					}
					sw.Write(CSV_SEPARATOR);
				}
				sw.WriteLine();
			}
		}

		protected override void ExportToPrinterImpl(bool showOptions)
		{
			MessageBox.Show("not implemented");
		}

		protected override string ExportToFileImpl(string dir, string file)
		{
			try
			{
				string path = Path.Combine(dir, file);
				this.ProduceReport(path);
				// Records success with the full path, which is also returned to the caller.
				StateProperty.Set(IOStateLevels.NORMAL, IOStateKeys.EXPORT_TO_FILE, "Report exported to " + path);
				return path;
			}
			catch (Exception ex)
			{
				StateProperty.Set(IOStateLevels.ERROR, IOStateKeys.EXPORT_TO_FILE, ex.Message);
				// The error is recorded in StateProperty and then rethrown, so the caller still
				// sees the failure.
				throw;
			}
		}

		#endregion

		#region icon

		public override Image GetPicture(string name)
		{
			switch (name)
			{
				case "Icon":
					return ReportResources.HtmlReportIcon;
			}
			return ReportResources.HtmlReportIcon;
		}

		#endregion

		#region class IDevice

		public override string Manufacturer
		{
			get { return "Generic"; }
		}

		public override string ProductDesignation
		{
			get { return "CSV Report"; }
		}

		#endregion

		public override string FileExtension
		{
			get { return "csv"; }
		}
	}
}
