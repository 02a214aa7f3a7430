/*
 * Turns an HTML report into plain text with a chain of regular expressions and shows it in a
 * read-only text box. Buttons close the view, print the shown lines, or hand the file to the
 * system viewer. The file is read only once, in the constructor.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace DrareNo.IXLOG
{
    /// <summary>
    /// Shows an HTML report as plain text (Mono has no browser engine): rows become lines and
    /// cells are separated by tabs; a cell the report colours (a value that differs between
    /// compared configurations) shows its text between asterisks. The report can be printed as
    /// shown, or opened in the system's viewer.
    /// </summary>
    public class Previewer : Form
    {
        readonly string htmlFile;
        readonly TextBox view = new TextBox();

        public Previewer(string htmlFile)
        {
            this.htmlFile = htmlFile;

            string html = File.ReadAllText(htmlFile);
            // Drops head, style and script elements together with their content; \1 makes each
            // match end at the same tag name it began with.
            html = Regex.Replace(html, @"<(head|style|script)\b.*?</\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            // Source line breaks, with the spaces around them, become one space, so only the tags
            // below decide where lines end. This must run before any breaks are inserted.
            html = Regex.Replace(html, @"\s*[\r\n]\s*", " ");
            html = Regex.Replace(html, @"<br\b[^>]*>|</(p|div|tr|table|h\d|li|caption)>", "\r\n", RegexOptions.IgnoreCase);
            // Wraps a coloured cell's content in asterisks, e.g. <td bgcolor="yellow">5</td>
            // becomes <td bgcolor="yellow">*5*</td>. It needs the closing tag, so it runs before
            // cells become tabs.
            html = Regex.Replace(html, @"(<td\b[^>]*\bbgcolor\b[^>]*>)(.*?)</td>", "$1*$2*</td>", RegexOptions.IgnoreCase);
            html = Regex.Replace(html, @"</t[dh]>", "\t", RegexOptions.IgnoreCase);
            // Remaining tags are stripped before entities are decoded, so a decoded &lt; is never
            // taken for a tag.
            html = WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]*>", ""));
            // Three or more line breaks, each with trailing spaces, shrink to one blank line.
            html = Regex.Replace(html, "(\r\n *){3,}", "\r\n\r\n");

            view.Multiline = true;
            view.ReadOnly = true;
            view.WordWrap = false;
            view.ScrollBars = ScrollBars.Both;
            view.Dock = DockStyle.Fill;
            view.Text = html.Trim();

            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.AutoSize = true;
            buttons.Controls.Add(CreateButton("Close", null));
            buttons.Controls.Add(CreateButton("Print...", printButton_Click));
            buttons.Controls.Add(CreateButton("Open", openButton_Click));

            Controls.Add(view);
            Controls.Add(buttons);
            // CreateButton made Close the CancelButton, so focus starts on Close.
            ActiveControl = CancelButton as Control;
            ClientSize = new Size(700, 500);
            StartPosition = FormStartPosition.CenterParent;
        }

        Button CreateButton(string text, EventHandler click)
        {
            Button b = new Button();
            b.Text = text;
            if (click != null)
            {
                b.Click += click;
            }
            else
            {
                b.DialogResult = DialogResult.Cancel;
                CancelButton = b;
            }
            return b;
        }

        void openButton_Click(object sender, EventArgs e)
        {
            SystemToolkit.Open(htmlFile);
        }

        /// <summary>
        /// Prints the shown text, as many lines per page as fit within the margins.
        /// </summary>
        void printButton_Click(object sender, EventArgs e)
        {
            using (PrintDocument document = new PrintDocument())
            using (PrintDialog dialog = new PrintDialog())
            using (StringFormat format = new StringFormat())
            {
                document.DocumentName = Text;
                dialog.Document = document;
                dialog.UseEXDialog = true;
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;

                format.SetTabStops(0, new float[] { 150 });
                string[] lines = view.Lines;
                // Index of the next line to print. The handler captures it, so each page continues
                // where the previous one stopped.
                int next = 0;
                document.PrintPage += delegate(object s, PrintPageEventArgs pe)
                {
                    float height = view.Font.GetHeight(pe.Graphics);
                    float y = pe.MarginBounds.Top;
                    // A line is printed while its bottom stays inside the margins. For example, a
                    // 16-unit line height with 900 units between the margins puts 56 lines on a
                    // page.
                    for (; next < lines.Length && y + height <= pe.MarginBounds.Bottom; next++, y += height)
                    {
                        pe.Graphics.DrawString(lines[next], view.Font, Brushes.Black, pe.MarginBounds.Left, y, format);
                    }
                    pe.HasMorePages = next < lines.Length;
                };
                document.Print();
            }
        }
    }
}
