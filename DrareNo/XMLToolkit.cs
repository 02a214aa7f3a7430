/*
 * Converts file references to and from small XML fragments. The target path goes in as element
 * text, and a path relative to a reference directory goes in a src attribute when one can be made.
 */
using System.Security;
using System.Xml;

namespace DrareNo
{
    public static class XMLToolkit
    {
        public const string XML_HEADER = @"<?xml version=""1.0"" encoding=""ISO-8859-1""?>";

        /// <summary>
        /// XmlConvert.EncodeName replaces characters that are not valid in an XML name with _xHHHH_
        /// sequences; Unescape reverses this.
        /// </summary>
        public static string Escape(string txt)
        {
            return XmlConvert.EncodeName(txt);
        }

        public static string Unescape(string txt)
        {
            return XmlConvert.DecodeName(txt);
        }

        /// <summary>
        /// The tag is inserted without escaping, so it must already be a valid element name.
        /// </summary>
        public static string FileToXML(string refPath, string targetFile, string tag)
        {
            string src = FilesToolkit.GetRelativePath(refPath, targetFile);
            string xmlAction = null;

            if (src != null)
            {
                // With a relative path the output holds both the relative src and the full path as
                // content.
                xmlAction = string.Format(@"<{2} src=""{0}"">{1}</{2}>", SecurityElement.Escape(src), SecurityElement.Escape(targetFile), tag);
            }
            else
            {
                xmlAction = string.Format(@"<{1}>{0}</{1}>", SecurityElement.Escape(targetFile), tag);
            }

            return xmlAction;
        }

        public static string XMLToFile(string refPath, XmlReader input)
        {
            // When src is present the reader is not moved; otherwise ReadElementContentAsString
            // consumes the element. A relative src is resolved against refPath and normalized, and
            // a rooted one is returned unchanged.
            string filename = input.GetAttribute("src");
            if (filename != null)
            {
                if (!System.IO.Path.IsPathRooted(filename))
                {
                    filename = System.IO.Path.Combine(refPath, filename);
                    filename = System.IO.Path.GetFullPath(filename);
                }
            }
            else
            {
                // if the attribute is not set
                // use tag content as filename
                filename = input.ReadElementContentAsString();
            }

            return filename;
        }
    }
}
