/*
 * An XML text reader that reports an empty namespace URI for every node, so a deserializer sees
 * elements and attributes as unqualified whatever namespace the document declares.
 */
using System.IO;
using System.Xml;

namespace PromotionEngine.Core
{
    internal class NoNamespaceTextReader : XmlTextReader
    {
        public NoNamespaceTextReader(TextReader reader)
            : base(reader)
        {
        }

        public NoNamespaceTextReader(Stream stream)
            : base(stream)
        {
        }

        public override string NamespaceURI
        {
            get
            {
                return "";
            }
        }
    }
}
