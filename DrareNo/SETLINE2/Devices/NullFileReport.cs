/*
 * Declares a file report device named "Null file report" from "Generic" with the extension "null".
 * Both of its export operations throw instead of producing output.
 */
using System;

namespace DrareNo.SETLINE2.Devices
{
    public class NullFileReport : AbstractFileReport
    {
        #region class AbstractFileReport

        public override string FileExtension
        {
            get { return "null"; }
        }

        /// <summary>
        /// Any attempt to export to a file fails with an exception. No file is created.
        /// </summary>
        protected override string ExportToFileImpl(string dir, string file)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        protected override void ExportToPrinterImpl(bool showOptions)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        #region class IDevice

        public override string Manufacturer
        {
            get { return "Generic"; }
        }

        public override string ProductDesignation
        {
            get { return "Null file report"; }
        }

        #endregion
    }
}
