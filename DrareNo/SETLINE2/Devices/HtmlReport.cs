/*
 * Builds an HTML report by writing a fixed page skeleton into a WebBrowser document and then
 * appending title, subtitle, operator table, introduction, data tables and conclusion as DOM
 * elements in that order. ProduceReport assembles the document, and both export paths call it
 * before either printing the browser or saving the root element's HTML to a file. Text blocks go
 * through MakeElement, which splits on newlines and encodes each line, while table cells are set
 * through InnerText. Data cells are placed by matching each value's Nickname against the header
 * grid, so header and body columns share array positions.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TRANSLATIONS;
using System.Text;
using System.Net;
using WebBrowser = HtmlDom.WebBrowser;
using HtmlDocument = HtmlDom.HtmlDocument;
using HtmlElement = HtmlDom.HtmlElement;

namespace DrareNo.SETLINE2.Devices
{
    /// <summary>
    /// A implementation of AbstractReport for HTML.
    /// </summary>
    public class HtmlReport : AbstractFileReport
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public HtmlReport()
            : base()
        { }

		/// <summary>
		/// Make a title for a given content, level and style.
		/// </summary>
        HtmlElement MakeTitle(int level, HtmlDocument document, string content, string style)
		{
			return MakeTitle(level, document, content, style, true);
		}

		/// <summary>
		/// Make a title for a given content, level and style.
		/// </summary>
		HtmlElement MakeTitle(int level, HtmlDocument document, string content, string style, bool useSpacing)
		{
            // The level becomes the tag name, so level 1 gives "h1" and level 3 gives "h3".
            return MakeElement(string.Format("h{0}", level), document, content, style, useSpacing);
		}

        /// <summary>
        /// Make a paragraph for a given content and a given style.<br></br>
        /// </summary>
        HtmlElement MakeParagraph(HtmlDocument document, string content, string style)
        {
            return MakeParagraph(document, content, style, true);
        }
        
        /// <summary>
        /// Make a paragraph for a given content and a given style.<br></br>
        /// </summary>
        HtmlElement MakeParagraph(HtmlDocument document, string content, string style, bool useSpacing)
        {
            return MakeElement("p", document, content, style, useSpacing);
        }

        /// <summary>
        /// Make a element for a given content and a given style.<br></br>
        /// </summary>
        HtmlElement MakeElement(string elementTag, HtmlDocument document, string content, string style, bool useSpacing)
        {
            // The style string is used only as the CSS class, and useSpacing is not read anywhere
            // in this method.
            HtmlElement paragraph = document.CreateElement(elementTag);
            paragraph.SetAttribute("class", style);

            // Content must not be null because Split is called on it directly. For "A\n\nB" the
            // chunks are "A", "" and "B", which yields "A<br>B": the blank middle line is dropped,
            // and the break comes from B's index, not from the empty line.
            string[] chunks = content.Split('\n');
            for (int i = 0; i < chunks.Length; i++)
            {
                string chunk = chunks[i];
                if (string.IsNullOrEmpty(chunk))
                {
                    /* nothing to add */
                }
                else
                {
                    string fixedChunk = chunk.Trim();
                    // Lines made only of whitespace are skipped like empty ones. Because the break
                    // is tied to the index, "\nB" still gives a leading "<br>B".
                    if (string.IsNullOrEmpty(fixedChunk))
                    {
                        /* nothing to add */
                        continue;
                    }
                    fixedChunk = WebUtility.HtmlEncode(fixedChunk);
                    if (i != 0)
                    {
                        // The text is encoded above, so this "<br>" is read as a line break
                        // rather than as literal text.
                        fixedChunk = "<br>" + fixedChunk;
                    }
                    // Appending to InnerHtml keeps the breaks added so far, and the element's text
                    // builds up in line order.
                    paragraph.InnerHtml += fixedChunk;
                }
            }

            return paragraph;
        }

        /// <summary>
        /// Only centered_table has a class rule here. The other class names set by the Make methods
        /// get no style from this sheet.
        /// </summary>
        private void CreateStyleSheet(StringBuilder sb)
        {
			/* Text */
            sb.AppendLine("body {");
            sb.AppendLine("font-family: sans-serif;");
            sb.AppendLine("}");

			/* Tables */
			sb.AppendLine("table {");
			sb.AppendLine("width: 80%;");
			// Collapsing borders merges the 1px borders of neighbouring cells into a single line
			// instead of doubling them.
			sb.AppendLine("border-collapse: collapse;");
			sb.AppendLine("}");
			sb.AppendLine(".centered_table {");
			sb.AppendLine("text-align: center;");
			sb.AppendLine("}");
			sb.AppendLine("th, td {");
			sb.AppendLine("border: 1px solid black;");
			sb.AppendLine("}");
			sb.AppendLine("th {");
			sb.AppendLine("background-color: silver;");
			sb.AppendLine("}");
        }

        private string CreateSkeleton(string title)
        {
            StringBuilder sb = new StringBuilder();

            // The head carries the charset and style sheet, and the body is left empty so
            // ProduceReport can append every element through the DOM.
            sb.AppendLine("<!DOCTYPE HTML>");
            sb.AppendLine("<html>");
            sb.AppendLine("<head>");
			sb.AppendLine("<meta http-equiv=\"content-type\" content=\"text/html; charset=utf-8\" >");
            // The value is inserted as raw markup, without the encoding MakeElement applies.
            sb.AppendLine(string.Format("<title>{0}</title>", title));
            sb.AppendLine("<style type=\"text/css\">");
            CreateStyleSheet(sb);
            sb.AppendLine("</style>");
            sb.AppendLine("</head>");
            sb.AppendLine("<body>");
            sb.AppendLine("</body>");
            sb.AppendLine("</html>");

            return sb.ToString();
        }

		private HtmlElement MakeCartouche(HtmlDocument doc)
		{
			// One header row of three TH labels and one row of three TD values. InnerText keeps
			// the date, time and operator name as literal text.
			Trad trad = new Trad(System.Threading.Thread.CurrentThread.CurrentUICulture);
			HtmlElement divCartouche = doc.CreateElement("DIV");
			divCartouche.SetAttribute("class", "centered_table");

			HtmlElement tableCartouche = doc.CreateElement("TABLE");

			HtmlElement rowHeader = doc.CreateElement("TR");
			tableCartouche.AppendChild(rowHeader);

			HtmlElement columnHeader = doc.CreateElement("TH");
			// Header labels are looked up through the static Trad.GetString.
			columnHeader.InnerText = Trad.GetString("APP_DATE");
			columnHeader.SetAttribute("class", "ReportSpecsHeaders");
			rowHeader.AppendChild(columnHeader);

			columnHeader = doc.CreateElement("TH");
			columnHeader.InnerText = Trad.GetString("REP_TIME");
			columnHeader.SetAttribute("class", "ReportSpecsHeaders");
			rowHeader.AppendChild(columnHeader);

            columnHeader = doc.CreateElement("TH");
            columnHeader.InnerText = Trad.GetString("OPERATING_GUY");
			columnHeader.SetAttribute("class", "ReportSpecsHeaders");
			rowHeader.AppendChild(columnHeader);

			HtmlElement rowContent = doc.CreateElement("TR");
			tableCartouche.AppendChild(rowContent);

			HtmlElement columnEntry = doc.CreateElement("TD");
			columnEntry.InnerText = ReportDate;
			columnEntry.SetAttribute("class", "ReportSpecsEntries");
			rowContent.AppendChild(columnEntry);

			columnEntry = doc.CreateElement("TD");
			columnEntry.InnerText = ReportTime;
			columnEntry.SetAttribute("class", "ReportSpecsEntries");
			rowContent.AppendChild(columnEntry);

			columnEntry = doc.CreateElement("TD");
			columnEntry.InnerText = OperatorName;
			columnEntry.SetAttribute("class", "ReportSpecsEntries");
            rowContent.AppendChild(columnEntry);

			divCartouche.AppendChild(tableCartouche);

			return divCartouche;
		}

        /// <summary>
        /// Create the HTML document.
        /// </summary>
        private WebBrowser ProduceReport()
        {
            WebBrowser browser = new WebBrowser();
            // The Document comes from the HtmlDom stand-in, so it can be written to at once, with
            // or without a browser engine behind the control.
            browser.Navigate("about:blank");
            // The page title comes from DEFAULT_SUB_TITLE, while ReportTitle appears only as the
            // h1 in the body.
            browser.Document.Write(CreateSkeleton(DEFAULT_SUB_TITLE));

            /* Title */
            HtmlElement e = MakeTitle(1, browser.Document, ReportTitle, "ReportTitle");
            // Elements appear in the body in the order they are appended, so this sequence fixes
            // the layout of the report.
            browser.Document.Body.AppendChild(e);

            /* Subtitle */
            e = MakeTitle(2, browser.Document, ReportSubTitle, "ReportSubTitle");
            browser.Document.Body.AppendChild(e);

			/* Operator table */
            e = MakeCartouche(browser.Document);
			browser.Document.Body.AppendChild(e);

            /* Introduction */
            e = MakeParagraph(browser.Document, ReportIntroduction, "ReportIntroduction");
            browser.Document.Body.AppendChild(e);

            /* Tables */
            ProduceTables(browser.Document);

			/* Conclusion */
            e = MakeParagraph(browser.Document, ReportConclusion, "ReportConclusion");
			browser.Document.Body.AppendChild(e);
            return browser;
        }

        #region AbstractReport Methods
        /// <summary>
        /// Export the report to the printer.
        /// </summary>
        /// <param name="showOptions">Display printing options</param>
        protected override void ExportToPrinterImpl(bool showOptions)
        {
			try
			{
				// A fresh document is built for every export, so changes to the report properties
				// since the last export are picked up.
				WebBrowser browser = ProduceReport();
				if (showOptions)
				{
					browser.ShowPrintDialog();
				}
				else
				{
					browser.Print();
				}
                // The success state is recorded only after the dialog or Print call returns
                // without throwing.
                StateProperty.Set(IOStateLevels.NORMAL, IOStateKeys.EXPORT_TO_PRINTER, "Report exported to printer");
			}
			catch (Exception e)
			{
				// Failures are recorded but not rethrown, so callers of the printer export get no
				// exception.
				StateProperty.Set(IOStateLevels.ERROR, IOStateKeys.EXPORT_TO_PRINTER, e.Message);
			}
		}

        /// <summary>
        /// Export the content to a file located at the given directory.
        /// </summary>
        /// <param name="dir">Directory in which to store the file</param>
        /// <param name="file">File name</param>
        protected override string ExportToFileImpl(string dir, string file)
        {
			string filePath = Path.Combine(dir, file);
			FileStream fs = null;
			StreamWriter sw = null;

			/* lazy man way */
			/* necessary to work in a browser */
			string doctype = "<!DOCTYPE html>";

			try
			{
                // FileMode.Create replaces any existing file, so exporting twice to the same name
                // leaves one document in the file.
                fs = File.Open(filePath, FileMode.Create, FileAccess.Write);
				sw = new StreamWriter(fs);

				WebBrowser browser = ProduceReport();

				// Body.Parent is the html element. Its OuterHtml does not include the doctype line
				// written by CreateSkeleton, so the doctype is prefixed again here.
				string content = doctype + browser.Document.Body.Parent.OuterHtml;
				sw.Write(content);

                StateProperty.Set(IOStateLevels.NORMAL, IOStateKeys.EXPORT_TO_FILE, "Report exported to " + filePath);
				return filePath;
			}
			catch (Exception e)
			{
				StateProperty.Set(IOStateLevels.ERROR, IOStateKeys.EXPORT_TO_FILE, e.Message);
				// Unlike the printer path, the error is both recorded and rethrown, so the caller
				// also sees it.
				throw;
			}
			finally
			{
				if (sw != null)
				{
					// Closing the writer first flushes its buffered text to the stream. The fs
					// check covers the case where File.Open succeeded but the writer was never
					// created.
					sw.Close();
				}
				if (fs != null)
				{
                    fs.Close();
				}
			}
		}

		private void ProduceTables(HtmlDocument doc)
		{
			foreach (ReportTable table in ReportTables)
			{
				produceTable(doc, table);
			}
		}

		private void produceTable(HtmlDocument doc, ReportTable table)
		{
			// Each table gets an h3 title in the body, followed by a centered div holding the
			// table itself.
			HtmlElement titleElement = MakeTitle(3, doc, table.Title, "ReportTable");
			doc.Body.AppendChild(titleElement);
			
			HtmlElement divTableElement = doc.CreateElement("DIV");
			divTableElement.SetAttribute("class", "centered_table");

			HtmlElement tableElement = doc.CreateElement("TABLE");
			tableElement.SetAttribute("class", "ReportTable");
			// The header is appended before the content, so THEAD precedes TBODY inside the table.
			produceTableHeader(doc, tableElement, table);
			produceTableContent(doc, tableElement, table);

			divTableElement.AppendChild(tableElement);

			doc.Body.AppendChild(divTableElement);
		}

		private void produceTableHeader(HtmlDocument doc, HtmlElement table, ReportTable report)
		{
			HtmlElement headElement = doc.CreateElement("THEAD");
			table.AppendChild(headElement);

			ReportValue[][] headers = report.GetColumnHeaders();

			foreach (ReportValue[] headerRow in headers)
			{
				HtmlElement rowElement = doc.CreateElement("TR");
				headElement.AppendChild(rowElement);

				for (int i = 0; i < headerRow.Length; i++)
				{
					ReportValue column = headerRow[i];

					HtmlElement columnElement = doc.CreateElement("TH");
					if (column != null) columnElement.InnerText = column.Title;

					/* colspan if needed */
					int colspan = 0;
					// The do-while counts the current cell plus every following null. For the row
					// [A, null, null, B], A gets colspan 3, i moves to index 2, the loop then
					// moves it to 3, and B gets a single cell. A row that starts with null gives
					// one empty TH spanning that null and any nulls right after it.
					do
					{
						colspan++;
					} while (((i + colspan) < headerRow.Length) && (headerRow[i + colspan] == null));

					if (colspan > 1)
					{
						columnElement.SetAttribute("colspan", colspan.ToString());
						i += colspan - 1;
					}
					rowElement.AppendChild(columnElement);
				}
			}
		}

		private int FindColumnIndexOf(ReportValue value, ReportValue[][] headers)
		{
			// Header rows are searched top to bottom and left to right, and the first header with
			// an equal Nickname wins. The returned value is the array index within its row, which
			// is also the body column index, because nulls in the header arrays keep positions
			// aligned.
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

			// -1 means no header carries this Nickname.
			return -1;
		}

		private void produceTableContent(HtmlDocument doc, HtmlElement table, ReportTable report)
		{
			/* content is store in body */
			HtmlElement bodyElement = doc.CreateElement("TBODY");
			table.AppendChild(bodyElement);

			ReportValue[][] headers = report.GetColumnHeaders();

			/* Content rows */
			foreach (ReportGroup group in report.Rows)
			{
				HtmlElement rowElement = doc.CreateElement("TR");
				if (group.BackColor != Color.Empty)
				{
					// The row takes the group colour as a named known colour, and each cell may
					// still set its own bgcolor below.
					rowElement.SetAttribute("bgcolor", group.BackColor.ToKnownColor().ToString());
				}
				bodyElement.AppendChild(rowElement);

				// Values are placed by header position, so each row has exactly MaxColumnCount
				// cells, and positions with no value become empty TDs. Any index found must be
				// below MaxColumnCount for this assignment.
				ReportValue[] values = new ReportValue[report.MaxColumnCount];
				foreach (ReportValue v in group.Values)
				{
					int columnIndex = FindColumnIndexOf(v, headers);
					if (columnIndex == -1)
					{
						/* header not found, ignore this column */
						continue;
					}
					// If two values share a Nickname, the later one overwrites the earlier one in
					// the same slot.
					values[columnIndex] = v;
				}

				foreach (ReportValue v in values)
				{
					HtmlElement columnElement = doc.CreateElement("TD");
					if (v != null)
					{
						if (v.BackColor != Color.Empty)
						{
							columnElement.SetAttribute("bgcolor", v.BackColor.ToKnownColor().ToString());
						}
						// InnerText keeps the value's title as literal text, without the
						// newline-to-break handling of MakeElement.
						columnElement.InnerText = v.Title;
					}
					rowElement.AppendChild(columnElement);
				}
			}
		}
		#endregion
        
        /// <summary>
        /// Return a default HTML icon.
        /// </summary>
        /// <param name="name">Unused</param>
        public override Image GetPicture(string name)
        {
            return Generic.Report.ReportResources.HtmlReportIcon;
        }

        public override string Manufacturer
        {
            get { return "Generic"; }
        }

        public override string ProductDesignation
        {
            get { return "HTML Report"; }
        }

        public override string FileExtension
        {
            // The extension has no leading dot.
            get { return "html"; }
        }
    }
}
