using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace DrareNo
{
    /// <summary>
    /// Dialog shown when the program fails: the exception with its inner exceptions and stack
    /// traces, the application version, and where the native DLLs registered with DllImport were
    /// found.
    /// </summary>
    public class CrashReport : Form
    {
        static readonly List<string> dlls = new List<string>();

        static string title;

        public static string Title
        {
            set { title = value; }
        }

        /// <summary>
        /// Records the path and version of a native DLL for the report. Where the DLL cannot be
        /// loaded, or the system has no kernel32 to load it with (Mono on Linux), it is recorded
        /// as not found.
        /// </summary>
        public static void DllImport(string dll)
        {
            string path;
            try
            {
                path = SystemToolkit.DllImportPath(dll);
            }
            catch (DllNotFoundException)
            {
                path = null;
            }
            catch (EntryPointNotFoundException)
            {
                path = null;
            }
            string line = dll + ": not found";
            if (!string.IsNullOrEmpty(path))
            {
                line = dll + ": " + path + " " + FileVersionInfo.GetVersionInfo(path).FileVersion;
            }
            lock (dlls)
            {
                dlls.Add(line);
            }
        }

        public CrashReport(Exception e)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(Application.ProductName + " " + Application.ProductVersion);
            sb.AppendLine();
            for (Exception x = e; x != null; x = x.InnerException)
            {
                sb.AppendLine(x.GetType().FullName + ": " + x.Message);
                sb.AppendLine(x.StackTrace);
                sb.AppendLine();
            }
            lock (dlls)
            {
                foreach (string line in dlls)
                {
                    sb.AppendLine(line);
                }
            }

            TextBox report = new TextBox();
            report.Multiline = true;
            report.ReadOnly = true;
            report.WordWrap = false;
            report.ScrollBars = ScrollBars.Both;
            report.Dock = DockStyle.Fill;
            report.Text = sb.ToString().Replace("\r\n", "\n").Replace("\n", "\r\n");

            Button close = new Button();
            close.Text = "Close";
            close.DialogResult = DialogResult.OK;
            close.Dock = DockStyle.Bottom;

            Controls.Add(report);
            Controls.Add(close);
            AcceptButton = close;
            CancelButton = close;
            ActiveControl = close;
            Text = title ?? Application.ProductName;
            ClientSize = new Size(600, 400);
            StartPosition = FormStartPosition.CenterScreen;
        }
    }
}
