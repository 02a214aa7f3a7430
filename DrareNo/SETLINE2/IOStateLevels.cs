namespace DrareNo.SETLINE2
{
    /// <summary>
    /// Levels are ordered by severity, from NORMAL up to ERROR.
    /// </summary>
    public enum IOStateLevels
    {
        /// <summary>No message in this level</summary>
        NORMAL,
        /// <summary>Normal operation not possible, but not fatal, e.g. pool time exceeded / empty queue, invalid user action </summary>
        WARNING,
        /// <summary>Situation may result in permanent device defect, e.g. invalid device settings / lock required but locking not performed, device reports error state </summary>
        ERROR
    }
}
