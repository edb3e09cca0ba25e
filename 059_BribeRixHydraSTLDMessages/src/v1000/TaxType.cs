/*
 * Parses one tax entry from direct child elements: numeric ones (TaxId, TaxRate, Precision) become
 * 0 when missing, text ones become null, and every TaxBreakDown child becomes its own TaxBreakDown
 * object.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class TaxType : ITaxType
    {
        public TaxType(XElement taxTableXml)
        {
            id = taxTableXml.Element("TaxId") != null ? (int)taxTableXml.Element("TaxId") : 0;
            description = (string)taxTableXml.Element("TaxDescription");
            rate = taxTableXml.Element("TaxRate") != null ? (double)taxTableXml.Element("TaxRate") : 0;
            basis = (string)taxTableXml.Element("TaxBasis");
            calcType = (string)taxTableXml.Element("TaxCalcType");
            rounding = (string)taxTableXml.Element("Rounding");
            precision = taxTableXml.Element("Precision") != null ? (int)taxTableXml.Element("Precision") : 0;
            // Elements returns all direct TaxBreakDown children in document order, so the list is
            // empty, never null, when there are none; ToList builds it once here instead of
            // re-querying the XML on each read.
            taxBreakDown = taxTableXml.Elements("TaxBreakDown").Select(element => new TaxBreakDown(element) as ITaxBreakDown).ToList();
        }
        public int id { get; set; }
        public string description { get; set; }
        public double rate { get; set; }
        public string basis { get; set; }
        public string calcType { get; set; }
        public string rounding { get; set; }
        public int precision { get; set; }
        public List<ITaxBreakDown> taxBreakDown { get; set; }
    }
}
