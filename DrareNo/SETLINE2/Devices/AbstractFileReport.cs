namespace DrareNo.SETLINE2.Devices
{
    /// <summary>A report written to a file.</summary>
    public abstract class AbstractFileReport : AbstractReport
    {
        /// <summary>Extension of the files written, without the dot.</summary>
        public abstract string FileExtension { get; }

        /// <summary>Writes the report to the file in dir and returns its full path.</summary>
        public string ExportToFile(string dir, string file)
        {
            return ExportToFileImpl(dir, file);
        }

        protected abstract string ExportToFileImpl(string dir, string file);
    }
}
