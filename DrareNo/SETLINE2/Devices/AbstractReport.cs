using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DrareNo.SETLINE2.Devices
{
    /// <summary>
    /// A report: a title, a subtitle, the date, time and operator, an introduction, tables and a
    /// conclusion. Derived classes lay it out for a printer or a file.
    /// </summary>
    public abstract class AbstractReport : InteractiveObject
    {
        public const string DEFAULT_SUB_TITLE = "Report";

        /// <summary>Style ids with their default font (name, size, style) and margins (top, bottom).</summary>
        static readonly string[,] DEFAULT_STYLES = {
            { "ReportTitle", "Helvetica", "18", "bold", "10", "10" },
            { "ReportSubTitle", "Helvetica", "14", "bold", "10", "10" },
            { "ReportSpecsHeaders", "Helvetica", "10", "bold", "0", "0" },
            { "ReportSpecsEntries", "Helvetica", "10", "", "0", "0" },
            { "ReportIntroduction", "Helvetica", "10", "", "10", "10" },
            { "ReportTable", "Helvetica", "12", "bold", "10", "10" },
            { "ReportTableHeader", "Helvetica", "9", "bold", "0", "0" },
            { "ReportTableEntries", "Helvetica", "9", "", "0", "0" },
            { "ReportConclusion", "Helvetica", "10", "", "10", "10" },
        };

        private readonly List<ReportTable> tables = new List<ReportTable>();
        private readonly DateTime created = DateTime.Now;
        private string reportTitle = "";
        private string reportSubTitle = DEFAULT_SUB_TITLE;

        protected AbstractReport()
        {
            for (int i = 0; i < DEFAULT_STYLES.GetLength(0); i++)
            {
                LoadFont(DEFAULT_STYLES[i, 0], DEFAULT_STYLES[i, 1], DEFAULT_STYLES[i, 2], DEFAULT_STYLES[i, 3], "black");
                LoadMargin(DEFAULT_STYLES[i, 0], DEFAULT_STYLES[i, 4], DEFAULT_STYLES[i, 5]);
            }
        }

        public string ReportTitle
        {
            get { return reportTitle; }
            set { reportTitle = value; }
        }

        public string ReportSubTitle
        {
            get { return reportSubTitle; }
            set { reportSubTitle = value; }
        }

        public string ReportDate
        {
            get { return created.ToShortDateString(); }
        }

        public string ReportTime
        {
            get { return created.ToShortTimeString(); }
        }

        public string OperatorName
        {
            get { return Environment.UserName; }
        }

        public virtual string ReportIntroduction
        {
            get { return ""; }
        }

        public virtual string ReportConclusion
        {
            get { return ""; }
        }

        public IEnumerable<ReportTable> ReportTables
        {
            get { return tables; }
        }

        /// <summary>Appends a new empty table.</summary>
        public ReportTable CreateTable(string nickname, string title)
        {
            ReportTable table = new ReportTable(nickname, title);
            tables.Add(table);
            return table;
        }

        /// <summary>Returns the first table with this nickname, created (titled by its nickname) if there is none.</summary>
        public ReportTable GetTable(string nickname)
        {
            foreach (ReportTable table in tables)
            {
                if (table.Nickname == nickname)
                    return table;
            }
            return CreateTable(nickname, nickname);
        }

        /// <summary>Sets the font of a style id; the base class keeps no fonts.</summary>
        protected virtual void LoadFont(string id, string name, string size, string style, string color)
        {
        }

        /// <summary>Sets the spacing before (top) and after (bottom) a style id; the base class keeps none.</summary>
        protected virtual void LoadMargin(string id, string top, string bottom)
        {
        }

        public void ExportToPrinter(bool showOptions)
        {
            ExportToPrinterImpl(showOptions);
        }

        protected abstract void ExportToPrinterImpl(bool showOptions);

        /// <summary>A report has no bus to connect to.</summary>
        protected override void Connect()
        {
        }

        protected override void Disconnect()
        {
        }

        public override ToolStripItem[] MenuItems
        {
            get { return new ToolStripItem[0]; }
        }
    }
}
