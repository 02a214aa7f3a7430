using System;

namespace DrareNo.SETLINE2
{
    /// <summary>
    /// This is the base class for all the nodes in the file tree.
    /// </summary>
    public class FileNode : System.Windows.Forms.TreeNode
    {
        /// <summary>
        /// The type of the file in the FileNode
        /// </summary>
        public enum FileType {UNDEFINED, SCRIPT, DOCUMENT, FACADE, HELP, APPLICATION, WORKSPACE}

        /// <summary>
        /// The class's file path
        /// </summary>
        private string filePath;            // The file this FileNode represents

/****************************************************
 *      Constructor
 ****************************************************/

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="file">The file to be contained in this FileNode</param>
        public FileNode(string file)
            {filePath = file; init();}

        /// <summary>
        /// Sets the caption and icon once from the path given to the constructor; the icon is not
        /// refreshed later because the path cannot change after construction.
        /// </summary>
        private void init()
        {
            Text = System.IO.Path.GetFileName(filePath);
            // Type is recomputed from the extension on every read, so this switch and the Type
            // property must agree on the extension list.
            switch (Type)
            {
                case FileType.SCRIPT:
                {
                    ImageKey = "scriptNode";
                    SelectedImageKey = "scriptNode";
                    break;
                }
                case FileType.DOCUMENT:
                {
                    ImageKey = "docNode";
                    SelectedImageKey = "docNode";
                    break;
                }
                case FileType.HELP:
                {
                    ImageKey = "helpNode";
                    SelectedImageKey = "helpNode";
                    break;
                }
                case FileType.FACADE:
                {
                    ImageKey = "facadeNode";
                    SelectedImageKey = "facadeNode";
                    break;
                }
                // APPLICATION, WORKSPACE and UNDEFINED have no icon of their own and all share the
                // generic file icon.
                default:
                {
                    ImageKey = "fileNode";
                    SelectedImageKey = "fileNode";
                    break;
                }
            }
        }

/****************************************************
 *      Properties
 ****************************************************/

        /// <summary>
        /// The file contained by the class
        /// </summary>
        public string File
            {get {return filePath;}}

        /// <summary>
        /// The type of the file contained in the class.
        /// </summary>
        public FileType Type
        {
            get
            {
                // GetExtension returns an empty string for a path without an extension, which
                // matches none of the cases below and yields UNDEFINED.
                string extension = System.IO.Path.GetExtension(filePath);

                // Comparison ignores case, so "RUN.VBS" and "run.vbs" both count as scripts.
                if (extension.Equals(".vbs", StringComparison.InvariantCultureIgnoreCase))
                    return FileType.SCRIPT;

                if (extension.Equals(".pdf", StringComparison.InvariantCultureIgnoreCase))
                    return FileType.DOCUMENT;

                if (extension.Equals(".fac", StringComparison.InvariantCultureIgnoreCase))
                    return FileType.FACADE;

                if (extension.Equals(".chm", StringComparison.InvariantCultureIgnoreCase))
                    return FileType.HELP;

                if (extension.Equals(".exe", StringComparison.InvariantCultureIgnoreCase))
                    return FileType.APPLICATION;

                if (extension.Equals(".jmw", StringComparison.InvariantCultureIgnoreCase))
                    return FileType.WORKSPACE;

                return FileType.UNDEFINED;
            }
        }
    }
}
