using System;
using System.IO;
using System.Windows.Forms;

namespace DrareNo
{
    public static class FilesToolkit
    {
        /// <summary>
        /// Called for each file found: the folder the search started from, the folder holding the
        /// file and the file's full path.
        /// </summary>
        public delegate void FindFilesDelegate(string baseDir, string directory, string file);

        /// <summary>
        /// Calls callback for every file of dir (and of its sub-folders when recursive) whose
        /// extension is one of extensions (case ignored). When invoker is given, the callback runs
        /// on the thread that owns it. A missing dir throws DirectoryNotFoundException (an
        /// IOException).
        /// </summary>
        public static void FindFiles(string dir, bool recursive, string[] extensions, FindFilesDelegate callback, Control invoker)
        {
            if (!Directory.Exists(dir))
            {
                throw new DirectoryNotFoundException(dir);
            }
            FindFiles(dir, dir, recursive, extensions, callback, invoker);
        }

        private static void FindFiles(string baseDir, string dir, bool recursive, string[] extensions, FindFilesDelegate callback, Control invoker)
        {
            foreach (string file in Directory.GetFiles(dir))
            {
                if (Array.Exists(extensions, e => string.Equals(e, Path.GetExtension(file), StringComparison.OrdinalIgnoreCase)))
                {
                    if (invoker != null && invoker.InvokeRequired)
                    {
                        invoker.Invoke(callback, baseDir, dir, file);
                    }
                    else
                    {
                        callback(baseDir, dir, file);
                    }
                }
            }
            if (recursive)
            {
                foreach (string sub in Directory.GetDirectories(dir))
                {
                    FindFiles(baseDir, sub, true, extensions, callback, invoker);
                }
            }
        }

        /// <summary>
        /// Path of target relative to the folder refPath, or null when no relative path leads
        /// there (another drive).
        /// </summary>
        public static string GetRelativePath(string refPath, string target)
        {
            string from = Path.GetFullPath(refPath);
            Uri fromUri = new Uri(from.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar);
            Uri toUri = new Uri(Path.GetFullPath(target));
            if (Path.GetPathRoot(from) != Path.GetPathRoot(Path.GetFullPath(target)))
            {
                return null;
            }
            string relative = Uri.UnescapeDataString(fromUri.MakeRelativeUri(toUri).ToString());
            return relative.Replace('/', Path.DirectorySeparatorChar);
        }
    }
}
