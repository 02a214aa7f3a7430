/*
 * Exception recording a current version string and optionally a minimum version; neither reaches
 * the base class, so the message stays the default.
 */
using System;

namespace DrareNo.SETLINE2 {
    public class UnsupportedVersionException : Exception 
    {
        readonly string currentVersion;
        readonly string introducedInVersion;

        public UnsupportedVersionException(string ver)
        {
            this.currentVersion = ver;
        }

        public UnsupportedVersionException(string ver, string min)
        {
            this.currentVersion = ver;
            this.introducedInVersion = min;

        }
    }
}
