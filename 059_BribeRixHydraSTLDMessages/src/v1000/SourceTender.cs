/*
 * Builds one source-tender entry from attributes, keeping the code as text and parsing the value
 * as a double, or 0 when absent.
 */
using System.Xml.Linq;
using System.Xml.XPath;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class SourceTender : ISourceTender
    {
        public SourceTender(XElement sourceTenderXml)
        {
            sourceCode = (string)sourceTenderXml.Attribute("sourceCode");
            sourceValue = sourceTenderXml.Attribute("sourceValue") != null ? (double)sourceTenderXml.Attribute("sourceValue") : 0;
        }
        public string sourceCode { get; set; }
        public double sourceValue { get; set; }
    }
}
