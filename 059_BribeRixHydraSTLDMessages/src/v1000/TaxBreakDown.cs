/*
 * Reads the Start, End and Amount attributes as doubles, using 0 for any attribute that is
 * missing. An element with only Start="5" therefore gives start 5, end 0 and amount 0; non-numeric
 * text throws FormatException.
 */
using System.Xml.Linq;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class TaxBreakDown : ITaxBreakDown
    {
        public TaxBreakDown(XElement taxBreakDownXml)
        {
            start = taxBreakDownXml.Attribute("Start") != null ? (double)taxBreakDownXml.Attribute("Start") : 0;
            end = taxBreakDownXml.Attribute("End") != null ? (double)taxBreakDownXml.Attribute("End") : 0;
            amount = taxBreakDownXml.Attribute("Amount") != null ? (double)taxBreakDownXml.Attribute("Amount") : 0;
        }
        public double start { get; set; }
        public double end { get; set; }
        public double amount { get; set; }
    }
}
