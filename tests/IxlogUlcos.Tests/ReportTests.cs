/*
 * Tests for the report writers. A shared Fill method builds the same titles, one flat table and
 * one table with a two-level header. Each file format then exports it, and the test checks that
 * every title, header and value appears in the output. The PDF output is first turned into text
 * with the external pdftotext tool, so that tool must be on the PATH. Other tests cover HTML title
 * escaping and line breaks, that re-exporting replaces the file, and header-row layout for an
 * empty table and a three-level table.
 */
using System.Diagnostics;
using System.Drawing;
using System.IO;
using DrareNo.SETLINE2.Devices;
using Xunit;

namespace IxlogUlcos.Tests
{
    [Collection("WinForms")]
    public class ReportTests
    {
        // Title, subtitle, a table with one header level and one with two levels where a childless
        // column comes before a parent (the header row below it then starts with an empty cell).
        static void Fill(AbstractReport report)
        {
            report.ReportTitle = "Line check";
            report.ReportSubTitle = "Bench 7";
            var t1 = report.CreateTable("trend", "Trend samples");
            t1.AddColumn("x", "Elapsed");
            t1.AddColumn("y", "Reading");
            var row = t1.CreateRow();
            row.SetValue("x", "00h00m10");
            // The Color overload sets a colour on that one cell; only the text "12.5" is checked
            // later.
            row.SetValue("y", "12.5", Color.Red);
            // No table has the id "limits" yet. The expected strings include "limits" itself, so
            // the table GetTable gives back must show its id in the export.
            var t2 = report.GetTable("limits");
            t2.AddColumn("tag", "Channel");
            t2.AddColumn("range", "Range");
            // The three-argument form adds a child column under the existing "range" column, which
            // gives the table its second header level.
            t2.AddColumn("range", "low", "Low");
            t2.AddColumn("range", "high", "High");
            row = report.GetTable("limits").CreateRow();
            // The values are set out of column order. The CSV case expects "T-01;0.5;4.5;", so the
            // output must follow the column order, not the order of the calls.
            row.SetValue("high", "4.5");
            row.SetValue("tag", "T-01");
            row.SetValue("low", "0.5");
        }

        /// <summary>
        /// Each format has its own layout check: semicolon-separated cells with a trailing
        /// separator for CSV, a colspan of 2 over Range's two children for HTML, and the parent
        /// title for PDF.
        /// </summary>
        [Theory]
        [InlineData(typeof(CsvReport), "T-01;0.5;4.5;")]
        [InlineData(typeof(HtmlReport), "<th colspan=\"2\">Range</th>")]
        [InlineData(typeof(PdfReport), "Range")]
        public void ReportFileHoldsTitlesHeadersAndValues(System.Type type, string layout)
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            using (var report = (AbstractFileReport)System.Activator.CreateInstance(type))
            {
                Fill(report);
                // The export's return value is the written path, and that path is what gets read
                // back.
                string path = report.ExportToFile(dir, "report." + report.FileExtension);
                string text = File.ReadAllText(path);
                if (type == typeof(PdfReport))
                {
                    Assert.StartsWith("%PDF", text);
                    // The "-" argument sends the extracted text to standard output. Reading it to
                    // the end before WaitForExit keeps a full pipe from blocking the child
                    // process.
                    var p = Process.Start(new ProcessStartInfo("pdftotext", "\"" + path + "\" -") { RedirectStandardOutput = true, UseShellExecute = false });
                    text = p.StandardOutput.ReadToEnd();
                    p.WaitForExit();
                }
                foreach (string s in new[] { "Line check", "Bench 7", "Trend samples", "Elapsed", "Reading", "00h00m10", "12.5",
                    "limits", "Channel", "Low", "High", "T-01", "0.5", "4.5", layout })
                    Assert.Contains(s, text);
            }
        }

        [Fact]
        public void HtmlTitleLinesAreBrokenNotEscapedAndAnExportReplacesTheFile()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            using (var report = new HtmlReport())
            {
                // The title mixes a newline with HTML special characters, so the test can check
                // that line breaks and escaping are handled separately.
                report.ReportTitle = "First line\nSecond <line> & more";
                report.ExportToFile(dir, "report.html");
                // This is the second export to the same name. A single DOCTYPE in the result shows
                // that the file was replaced, not appended to.
                string text = File.ReadAllText(report.ExportToFile(dir, "report.html"));
                Assert.Contains("First line<br>Second &lt;line&gt; &amp; more", text);
                Assert.Equal(text.IndexOf("<!DOCTYPE html>"), text.LastIndexOf("<!DOCTYPE html>"));
            }
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ColumnHeadersOfAnEmptyTableAndOfThreePaddedLevels()
        {
            using (var report = new CsvReport())
            {
                // A table with no columns yields no header rows at all.
                Assert.Empty(report.CreateTable("e", "E").GetColumnHeaders());
                var t = report.CreateTable("t", "T");
                // G is declared before X. G's leaves end up as K1, K2 and H2, so G is three
                // columns wide. X sits at index 3 of the top row, and the third row starts with K1
                // and K2.
                t.AddColumn("g", "G"); t.AddColumn("x", "X");
                t.AddColumn("g", "h1", "H1"); t.AddColumn("g", "h2", "H2");
                t.AddColumn("h1", "k1", "K1"); t.AddColumn("h1", "k2", "K2");
                var h = t.GetColumnHeaders();
                Assert.Equal(3, h.Length);
                Assert.Equal("X", h[0][3].Title);
                Assert.Equal(new[] { "K1", "K2" }, new[] { h[2][0].Title, h[2][1].Title });
            }
        }
    }
}
