using System.IO;
using System.Xml;

namespace SL2_ITF
{
    /// <summary>Objects that can write their configuration to XML and read it back</summary>
    public interface IHasXML
    {
        /// <summary>
        /// Writes the object's configuration to a file, replacing any existing file.
        /// </summary>
        void Export ( string dstFile );
        void ToXML ( string dstFile, StreamWriter output );
        void Import ( string srcFile );
        /// <summary>
        /// Must leave the reader positioned after the element it consumed.
        /// </summary>
        void FromXML ( string srcFile, XmlReader input );
        void FinalizeXML ( );
    }
}
