/*
 * Builds one tax-chain entry from an element's attributes. Identifiers and the calculation
 * sequence are kept as text, while rate and each base and tax amount are parsed as doubles.
 */
using System.Xml.Linq;
using System.Xml.XPath;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class TaxChain : ITaxChain
    {
        public TaxChain(XElement taxChainXml)
        {
            id = (string)taxChainXml.Attribute("id");
            name = (string)taxChainXml.Attribute("name");
            // Every numeric attribute defaults to 0 only when absent, using invariant XML number
            // format, so "0.18" gives 0.18 and "18%" throws FormatException.
            rate = taxChainXml.Attribute("rate") != null ? (double)taxChainXml.Attribute("rate") : 0;
            baseAmount = taxChainXml.Attribute("baseAmount") != null ? (double)taxChainXml.Attribute("baseAmount") : 0;
            amount = taxChainXml.Attribute("amount") != null ? (double)taxChainXml.Attribute("amount") : 0;
            // The BP and BD pairs mirror the plain baseAmount and amount but come from their own
            // attributes, so any of the three pairs may be 0 independently.
            bpBaseAmount = taxChainXml.Attribute("BPBaseAmount") != null ? (double)taxChainXml.Attribute("BPBaseAmount") : 0;
            bpAmount = taxChainXml.Attribute("BPAmount") != null ? (double)taxChainXml.Attribute("BPAmount") : 0;
            bdBaseAmount = taxChainXml.Attribute("BDBaseAmount") != null ? (double)taxChainXml.Attribute("BDBaseAmount") : 0;
            bdAmount = taxChainXml.Attribute("BDAmount") != null ? (double)taxChainXml.Attribute("BDAmount") : 0;
            // taxChainId is read separately from id, and both may be present, absent or different.
            taxChainId = (string)taxChainXml.Attribute("taxChainId");
            calculationSequence = (string)taxChainXml.Attribute("calculationSequence");
        }
        public string id { get; set; }
        public string name { get; set; }
        public double rate { get; set; }
        public double baseAmount { get; set; }
        public double amount { get; set; }
        public double bpBaseAmount { get; set; }
        public double bpAmount { get; set; }
        public double bdBaseAmount { get; set; }
        public double bdAmount { get; set; }
        public string taxChainId { get; set; }
        public string calculationSequence { get; set; }
    }
}
