/*
 * Tests for individual IXLOG application parts: the crash report form, the RTF and changelog
 * resources, the ribbon's button layout, the HTML report previewer, and files deployed beside the
 * executable. The WinForms collection puts this class in the xUnit collection shared by the other
 * classes marked with it, so their tests do not run in parallel with each other. Form output is
 * read back through the form's only TextBox.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using DrareNo;
using DrareNo.IXLOG;
using DrareNo.SETLINE2.Devices;
using Xunit;

namespace IxlogUlcos.Tests
{
    [Collection("WinForms")]
    public class IxlogPartsTests
    {
        /// <summary>
        /// Returns the text of the form's only TextBox. Single throws if there are none or several,
        /// which fails the test.
        /// </summary>
        static string Shown(Form form)
        {
            return form.Controls.OfType<TextBox>().Single().Text;
        }

        [Fact]
        public void CrashReportListsAnUnloadableDllAndTheWholeExceptionChain()
        {
            // DllImport and Title are set on the class before the report is built, and the report
            // is expected to pick both up. The unloadable name must then appear with "not found".
            CrashReport.DllImport("NoSuchNativeLibrary.dll");
            CrashReport.Title = "Unit crash report";
            using (var report = new CrashReport(new InvalidOperationException("outer", new IOException("inner"))))
            {
                Assert.Equal("Unit crash report", report.Text);
                string text = Shown(report);
                Assert.Contains("NoSuchNativeLibrary.dll: not found", text);
                Assert.Contains("System.InvalidOperationException: outer", text);
                Assert.Contains("System.IO.IOException: inner", text);
            }
        }

        [Theory]
        [InlineData("welcome_en", "Configuration and supervision software")]
        [InlineData("welcome_fr", "Logiciel de configuration")]
        [InlineData("welcome_es", "acondicionadores de señal")]
        [InlineData("changelog", "1.0.0: first version")]
        [InlineData("changelog_fr", "1.0.0 : première version")]
        public void WelcomeTextsLoadAsRtfIntoARichTextBox(string name, string fragment)
        {
            // The resources are byte arrays read from the resource set of the assembly that
            // contains CrashReport. Each one must load as RTF, start with the product heading, and
            // contain its language or changelog fragment.
            var data = (byte[])new ResourceManager("DrareNo.IXLOG.ULCOS.Properties.Resources", typeof(CrashReport).Assembly).GetObject(name);
            using (var box = new RichTextBox())
            using (var stream = new MemoryStream(data))
            {
                box.LoadFile(stream, RichTextBoxStreamType.RichText);
                Assert.StartsWith("IXLOG for ULCOS", box.Text);
                Assert.Contains(fragment, box.Text);
            }
        }

        [Fact]
        public void RibbonButtonsCloseUpOverTheGapOfARemovedOne()
        {
            using (var ribbon = new Ribbon { Size = new Size(400, 40) })
            {
                Button[] buttons = { new Button { Text = "A" }, new Button { Text = "B" }, new Button { Text = "C" } };
                foreach (Button b in buttons) ribbon.Add(b);
                // B's left edge is recorded, so C can be checked to have moved into the gap after
                // B is removed.
                int left = buttons[1].Left;
                ribbon.Remove(buttons[1]);
                Assert.Equal(left, buttons[2].Left);
            }
        }

        [Fact]
        public void PreviewerShowsTheReportRowsAsTabSeparatedLines()
        {
            // A random file name in the temp folder keeps parallel or repeated runs apart.
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".html");
            using (var report = new HtmlReport())
            {
                report.ReportTitle = "Bench";
                var table = report.CreateTable("sources", "Sources");
                table.AddColumn("device", "Device");
                table.AddColumn("source", "Source");
                table.CreateRow().SetValue("device", "#1");
                // Each row fills only one of the two columns. The "&" checks that entities in the
                // HTML are turned back into plain text.
                table.CreateRow().SetValue("source", "a & b.ulc");
                report.ExportToFile(Path.GetDirectoryName(file), Path.GetFileName(file));
            }
            using (var previewer = new Previewer(file))
            {
                // Each line is split on CRLF. Every header cell is followed by a tab, the second
                // row ends with an empty cell, and the text ends without a newline. The absence of
                // "<" shows that no markup is left.
                string[] lines = Shown(previewer).Split(new[] { "\r\n" }, StringSplitOptions.None);
                Assert.Contains("Device\tSource\t", lines);
                Assert.Contains("#1\t\t", lines);
                Assert.EndsWith("\r\n\ta & b.ulc", Shown(previewer));
                Assert.DoesNotContain("<", Shown(previewer));
            }
            File.Delete(file);
        }

        [Fact]
        public void FileIconAndFaqPdfLieBesideTheExecutable()
        {
            // Both files are looked up relative to the test's base directory, so they must be
            // copied to the output folder. "%PDF" is the PDF file signature.
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            using (var icon = new Icon(Path.Combine(dir, "Resources", "file.ico")))
                Assert.Equal(16, icon.Width);
            Assert.StartsWith("%PDF", File.ReadAllText(Path.Combine(dir, "Documentation", "IXLOG-FAQ-fr.pdf")));
        }
    }
}
