using System;
using System.Collections;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace DrareNo.SETLINE2.Devices
{
    /// <summary>
    /// A implementation of AbstractReport for PDF.
    /// </summary>
    public class PdfReport : AbstractFileReport
    {
        /// <summary>
        /// Fonts are looked up by style id; an id that was never loaded falls back to defaultFont,
        /// so a missing style still renders in Courier.
        /// </summary>
        readonly Font defaultFont;
        readonly float defaultSpacingAfter;
        readonly float defaultSpacingBefore;
        /// <summary>
        /// Maps style id to Font, filled by LoadFont; a later load with the same id replaces the
        /// earlier entry.
        /// </summary>
        private Hashtable fonts = new Hashtable();
        /// <summary>
        /// Maps style id to a boxed float; the (float) casts in the getters rely on LoadMargin
        /// storing only floats here.
        /// </summary>
        private Hashtable spacingsAfter = new Hashtable();
        private Hashtable spacingsBefore = new Hashtable();

        /// <summary>
        /// Constructor.
        /// </summary>
        public PdfReport()
            : base()
        {
            defaultFont = FontFactory.GetFont("Courier");
            defaultSpacingBefore = 10f;
            defaultSpacingAfter = 10f;
        }

        /// <summary>
        /// Get a font from its name.
        /// </summary>
        /// <param name="name">Font name</param>
        Font GetFont(string name)
        {
            // Hashtable returns null for a missing key instead of throwing, so a null result means
            // the style was never loaded.
            Font font = (Font)(fonts[name]);
            if (font == null)
            {
                return defaultFont;
            }
            return font;
        }

        /// <summary>
        /// Get a style spacing after from a name.
        /// </summary>
        /// <param name="name">Style name</param>
        float GetSpacingAfter(string name)
        {
            // A null name makes Hashtable.Contains throw ArgumentNullException, which this
            // NullReferenceException handler does not catch.
            try
            {
                float spacing = defaultSpacingAfter;
                if (spacingsAfter.Contains(name))
                {
                    spacing = (float)(spacingsAfter[name]);
                }
                return spacing;
            }
            catch (NullReferenceException)
            {
                return defaultSpacingAfter;
            }
        }

        /// <summary>
        /// Get a style spacing before from a name.
        /// </summary>
        /// <param name="name">Style name</param>
        float GetSpacingBefore(string name)
        {
            try
            {
                float spacing = defaultSpacingBefore;
                if (spacingsBefore.Contains(name))
                {
                    spacing = (float)(spacingsBefore[name]);
                }

                return spacing;
            }
            catch (NullReferenceException)
            {
                return defaultSpacingBefore;
            }
        }

        /// <summary>
        /// Make a paragraph for a given content and a given style.<br></br>
        /// A new line in the content will result in a new Chunk using the same style.
        /// </summary>
        /// <param name="content">Text content</param>
        /// <param name="style">Style to be used</param>
        Paragraph MakeParagraph(string content, string style)
        {
            return MakeParagraph(content, style, true);
        }

        /// <summary>
        /// Make a paragraph for a given content and a given style.<br></br>
        /// A new line in the content will result in a new Chunk using the same style.
        /// </summary>
        /// <param name="content">Text content</param>
        /// <param name="style">Style to be used</param>
        /// <param name="useSpacing">Add a spacing around the paragraph</param>
        Paragraph MakeParagraph(string content, string style, bool useSpacing)
        {
            // This paragraph is built but never added or returned; the result is assembled from
            // separate phrases below.
            Paragraph firstParagraph = new Paragraph(content, GetFont(style));

            Font fontToUse = GetFont(style);

            Paragraph paragraph = new Paragraph();
            // Line height is 1.1 times the font size, e.g. a 12pt font gets a leading of 13.2pt.
            paragraph.Leading = fontToUse.GetCalculatedLeading(1.1f);
            if (useSpacing)
            {
                paragraph.SpacingBefore = GetSpacingBefore(style);
                paragraph.SpacingAfter = GetSpacingAfter(style);
            }

            // Each line of the content becomes its own phrase; blank or whitespace-only lines are
            // dropped entirely.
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
                    if (string.IsNullOrEmpty(fixedChunk))
                    {
                        /* nothing to add */
                        continue;
                    }
                    // Every kept line after the first starts with a line break, so it begins on a
                    // new line in the PDF.
                    if (i != 0)
                    {
                        fixedChunk = "\r\n" + fixedChunk;
                    }

                    // Every kept line uses the style's own font, face and colour included.
                    Phrase phrase;
                    phrase = new Phrase(fixedChunk, fontToUse);
                    paragraph.Add(phrase);
                }
            }

            return paragraph;
        }

        /// <summary>
        /// Parse a style string to extract font style.
        /// </summary>
        /// <param name="style">Font style string</param>
        int StringToStyle(string style)
        {
            // A null, empty or unrecognised style gives Font.NORMAL; "bold, italic" combines both
            // flags, in either order and any case.
            int styleValue = Font.NORMAL;
            if (style != null)
            {
                try
                {
                    string[] styles = style.Split(',');
                    foreach (string s in styles)
                    {
                        string currentStyle = s.Trim().ToLower();
                        if (string.IsNullOrEmpty(currentStyle))
                        {
                            /* not an usable information */
                            continue;
                        }

                        switch (currentStyle)
                        {
                            case "italic":
                                styleValue |= Font.ITALIC;
                                break;
                            case "bold":
                                styleValue |= Font.BOLD;
                                break;
                        }
                    }
                }
                catch
                {
                    /* some operation could fail */
                    styleValue = Font.NORMAL;
                }
            }

            return styleValue;
        }

        /// <summary>
        /// Parse a size string to extract font size.
        /// </summary>
        /// <param name="size">Font size string</param>
        float StringToSize(string size)
        {
            float fontSize;
            try
            {
                // float.Parse uses the current culture, so "10.5" may fail under a comma-decimal
                // culture and fall back to 12pt. A null or non-numeric size also gives 12pt.
                fontSize = float.Parse(size);
            }
            catch
            {
                fontSize = 12f;
            }

            return fontSize;
        }

        /// <summary>
        /// Parse a color string to extract base color.
        /// </summary>
        /// <param name="color">Color string</param>
        BaseColor StringToColor(string color)
        {
            // Only black, red, blue and green are recognised, ignoring case; any other name, or
            // none, gives black.
            BaseColor baseColor = new BaseColor(0, 0, 0);
            if (!string.IsNullOrEmpty(color))
            {
                color = color.Trim().ToLower();
                switch (color)
                {
                    case "black":
                        baseColor = new BaseColor(0, 0, 0);
                        break;
                    case "red":
                        baseColor = new BaseColor(255, 0, 0);
                        break;
                    case "blue":
                        baseColor = new BaseColor(0, 0, 255);
                        break;
                    case "green":
                        baseColor = new BaseColor(0, 255, 0);
                        break;
                }
            }

            return baseColor;
        }

        /// <summary>
        /// Make a font from the given parameters.
        /// </summary>
        /// <param name="id">Font ID</param>
        /// <param name="name">Font family name</param>
        /// <param name="size">Font size</param>
        /// <param name="style">Font style</param>
        /// <param name="color">Font color</param>
        protected override void LoadFont(string id, string name, string size, string style, string color)
        {
            Font font = defaultFont;

            float fontSize = StringToSize(size);
            int fontStyle = StringToStyle(style);
            BaseColor baseColor = StringToColor(color);

            try
            {
                // If FontFactory throws, the id is still registered, mapped to defaultFont.
                font = FontFactory.GetFont(name, fontSize, fontStyle, baseColor);
            }
            catch
            {
                font = defaultFont;
            }

            fonts[id] = font;
        }

        /// <summary>
        /// Make a paragraph spacing (margin) from the given parameters.
        /// </summary>
        /// <param name="id">Margin ID</param>
        /// <param name="top">Top margin value</param>
        /// <param name="bottom">Bottom margin value</param>
        protected override void LoadMargin(string id, string top, string bottom)
        {
            // Top and bottom are parsed independently, so one bad value falls back to its own
            // default (10pt) without affecting the other.
            try
            {
                spacingsBefore[id] = float.Parse(top);
            }
            catch
            {
                spacingsBefore[id] = defaultSpacingBefore;
            }

            try
            {
                spacingsAfter[id] = float.Parse(bottom);
            }
            catch
            {
                spacingsAfter[id] = defaultSpacingAfter;
            }
        }

        /// <summary>
        /// Create the PDF document.
        /// </summary>
        /// <param name="output">Output document</param>
        private void ProduceReport(Document output)
        {
            /* Title */
            Paragraph p = MakeParagraph(ReportTitle, "ReportTitle");
            p.Alignment = Element.ALIGN_CENTER;
            output.Add(p);

            /* Subtitle */
            p = MakeParagraph(ReportSubTitle, "ReportSubTitle");
            p.Alignment = Element.ALIGN_CENTER;
            output.Add(p);

            /* Operator table */
            PdfPTable operatorTable = new PdfPTable(3);
            operatorTable.AddCell(new Phrase("Date", GetFont("ReportSpecsHeaders")));
            operatorTable.AddCell(new Phrase("Time", GetFont("ReportSpecsHeaders")));
            operatorTable.AddCell(new Phrase("Operator", GetFont("ReportSpecsHeaders")));
            operatorTable.AddCell(new Phrase(ReportDate, GetFont("ReportSpecsEntries")));
            operatorTable.AddCell(new Phrase(ReportTime, GetFont("ReportSpecsEntries")));
            operatorTable.AddCell(new Phrase(OperatorName, GetFont("ReportSpecsEntries")));
            output.Add(operatorTable);

            /* Introduction */
            p = MakeParagraph(ReportIntroduction, "ReportIntroduction");
            p.Alignment = Element.ALIGN_JUSTIFIED;
            output.Add(p);

            /* Tables */
            ProduceTables(output);

            /* Conclusion */
            p = MakeParagraph(ReportConclusion, "ReportConclusion");
            p.Alignment = Element.ALIGN_JUSTIFIED;
            output.Add(p);
        }

        #region AbstractReport Methods
        /// <summary>
        /// Export the report to the printer.
        /// </summary>
        /// <param name="showOptions">Display printing options</param>
        protected override void ExportToPrinterImpl(bool showOptions)
        {
            /* NOT IMPLEMENTED */
        }

        /// <summary>
        /// Export the content to a file located at the given directory.
        /// </summary>
        /// <param name="dir">Directory in which to store the file</param>
        /// <param name="file">File name</param>
        protected override string ExportToFileImpl(string dir, string file)
        {
            /* generate PDF document */
            MyPageEventHandler pageHandler = new MyPageEventHandler();

            /* Define the page header height */
            float headerHeight = Math.Max(50f, pageHandler.ImageHeader.Height);

            // The top margin equals the header height, so the body starts just below the banner
            // that OnEndPage draws in that band. It is at least 50pt, or taller if the image is.
            Document document = new Document(PageSize.A4, 40f, 40f, headerHeight, 50f);
            string filePath = Path.Combine(dir, file);
            try
            {
                // The FileStream is not disposed here; it is left to the writer, which
                // document.Close() shuts down.
                PdfWriter writer = PdfWriter.GetInstance(document, new FileStream(filePath, FileMode.Create));
                writer.PageEvent = pageHandler;

                document.Open();
                ProduceReport(document);
                return filePath;
            }
            finally
            {
                // Close runs even when production throws, so the writer flushes and releases the
                // file. An exception from ProduceReport still propagates to the caller.
                document.Close();
            }
        }

        private void ProduceTables(Document output)
        {
            foreach (ReportTable table in ReportTables)
            {
                // Empty tables are skipped in the PDF, title included; the HTML output does not
                // skip them.
                if (!table.IsEmpty)
                {
                    produceTable(output, table);
                }
            }
        }

        private void produceTable(Document output, ReportTable report)
        {
            /* create table itself */
            Paragraph pTitle = MakeParagraph(report.Title, "ReportTable");

            // The column count is the widest header row; every header and content row must fill
            // exactly that many cells, or PdfPTable leaves a row incomplete.
            PdfPTable table = new PdfPTable(report.MaxColumnCount);
            produceTableHeader(table, report);
            produceTableContent(table, report);

            output.Add(pTitle);
            output.Add(table);
        }

        private void produceTableHeader(PdfPTable table, ReportTable report)
        {
            ReportValue[][] headers = report.GetColumnHeaders();

            foreach (ReportValue[] headerRow in headers)
            {
                for (int i = 0; i < headerRow.Length; i++)
                {
                    ReportValue column = headerRow[i];

                    PdfPCell cellHeader = new PdfPCell();
                    // Nulls that follow a real header are jumped by the colspan step below; a null
                    // that leads a row (under a header placed a level higher) gives an empty cell.
                    if (column != null) cellHeader.AddElement(MakeParagraph(column.Title, "ReportTableHeader", false));

                    /* colspan if needed */
                    int colspan = 0;
                    // Trailing nulls after a header widen it. For example, [A, null, null, B]
                    // makes A span 3 columns, after which i moves on to B.
                    do
                    {
                        colspan++;
                    } while (((i + colspan) < headerRow.Length) && (headerRow[i + colspan] == null));

                    if (colspan > 1)
                    {
                        cellHeader.Colspan = colspan;
                        i += colspan - 1;
                    }
                    table.AddCell(cellHeader);
                }
            }
        }

        private int FindColumnIndexOf(ReportValue value, ReportValue[][] headers)
        {
            for (int i = 0; i < headers.Length; i++)
            {
                for (int j = 0; j < headers[i].Length; j++)
                {
                    ReportValue header = headers[i][j];
                    if (header != null)
                    {
                        // Matching is by Nickname across all header rows. The index returned is
                        // the position within the first row that matches, so a nickname in a lower
                        // header row maps to its slot in that row.
                        if (value.Nickname == header.Nickname)
                        {
                            return j;
                        }
                    }
                }
            }

            return -1;
        }

        private void produceTableContent(PdfPTable table, ReportTable report)
        {
            ReportValue[][] headers = report.GetColumnHeaders();

            foreach (ReportGroup group in report.Rows)
            {
                int nbValues = report.MaxColumnCount;
                ReportValue[] values = new ReportValue[nbValues];

                foreach (ReportValue v in group.Values)
                {
                    int columnIndex = FindColumnIndexOf(v, headers);
                    if (columnIndex == -1)
                    {
                        /* header not found, ignore this column */
                        continue;
                    }

                    // If two values resolve to the same column, the later one wins; values with no
                    // matching header are dropped.
                    values[columnIndex] = v;
                }

                foreach (ReportValue v in values)
                {
                    PdfPCell cellValue;
                    if (v != null)
                    {
                        cellValue = new PdfPCell();
                        cellValue.HorizontalAlignment = Rectangle.ALIGN_RIGHT;
                        Paragraph p = MakeParagraph(v.Title, "ReportTableEntries", false);
                        p.Alignment = Rectangle.ALIGN_RIGHT;
                        cellValue.AddElement(p);

                        // A cell's own colour takes priority over its row colour; with neither,
                        // the cell keeps the default background.
                        if (v.BackColor != System.Drawing.Color.Empty)
                        {
                            cellValue.BackgroundColor = new BaseColor(v.BackColor);
                        }
                        else if (group.BackColor != System.Drawing.Color.Empty)
                        {
                            cellValue.BackgroundColor = new BaseColor(group.BackColor);
                        }
                    }
                    else
                    {
                        // Slots with no value still get an empty cell, so the row fills every
                        // column and later rows stay aligned.
                        cellValue = new PdfPCell();
                    }

                    table.AddCell(cellValue);
                }
            }
        }
        #endregion

        /// <summary>
        /// Return a default PDF icon.
        /// </summary>
        /// <param name="name">Unused</param>
        public override System.Drawing.Image GetPicture(string name)
        {
            return Generic.Report.ReportResources.PdfReportIcon;
        }

        public override string Manufacturer
        {
            get { return "Generic"; }
        }

        public override string ProductDesignation
        {
            get { return "PDF Report"; }
        }

        public override string FileExtension
        {
            get { return "pdf"; }
        }

        class MyPageEventHandler : PdfPageEventHelper
        {
            readonly Image imageHeader;

            public MyPageEventHandler() : base()
            {
                MemoryStream png = new MemoryStream();
                DrareNo.BrandManager.GetBitmap("reportHeader").Save(png, System.Drawing.Imaging.ImageFormat.Png);
                imageHeader = Image.GetInstance(png.ToArray());
            }

            public Image ImageHeader
            {
                get { return imageHeader; }
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                float topMargin = document.TopMargin;
                Rectangle page = document.PageSize;

                /* Header section */
                /* One column type table with the header image in a cell */
                PdfPTable tableHeader = new PdfPTable(1);
                // The banner spans the full page width, ignoring the 40pt side margins, and its
                // height matches the top margin.
                tableHeader.TotalWidth = page.Width;
                PdfPCell cellHeader = new PdfPCell(ImageHeader, true);
                cellHeader.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                cellHeader.FixedHeight = topMargin;
                cellHeader.Border = Rectangle.NO_BORDER;
                tableHeader.AddCell(cellHeader);

                /* Header writing */
                tableHeader.WriteSelectedRows(0, -1, 0, page.Height - topMargin + tableHeader.TotalHeight, writer.DirectContent);

            }
        }
    }
}
