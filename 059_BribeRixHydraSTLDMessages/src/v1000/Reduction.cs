/*
 * Builds reduction figures from child elements rather than attributes. The three counts are parsed
 * as integers and the three amounts as doubles.
 */
using System.Xml.Linq;
using System.Xml.XPath;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class Reduction : IReduction
    {
        public Reduction(XElement reductionXml)
        {
            // Each value defaults to 0 when its element is missing. Counts must be whole numbers,
            // so Qty "1.5" throws, while amounts like "1.5" parse.
            qty = reductionXml.Element("Qty") != null ? (int)reductionXml.Element("Qty") : 0;
            afterTotal = reductionXml.Element("AfterTotal") != null ? (int)reductionXml.Element("AfterTotal") : 0;
            beforeTotal = reductionXml.Element("BeforeTotal") != null ? (int)reductionXml.Element("BeforeTotal") : 0;
            amount = reductionXml.Element("Amount") != null ? (double)reductionXml.Element("Amount") : 0;
            amountAfterTotal = reductionXml.Element("AmountAfterTotal") != null ? (double)reductionXml.Element("AmountAfterTotal") : 0;
            amountBeforeTotal = reductionXml.Element("AmountBeforeTotal") != null ? (double)reductionXml.Element("AmountBeforeTotal") : 0;
        }
        public int qty { get; set; }
        public int afterTotal { get; set; }
        public int beforeTotal { get; set; }
        public double amount { get; set; }
        public double amountAfterTotal { get; set; }
        public double amountBeforeTotal { get; set; }
    }
}
