/*
 * Keeps the LegacyId attribute of the given element as a string, or null when that attribute is
 * absent.
 */
using System.Xml.Linq;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class CreditSales : ICreditSales
    {
        public CreditSales(XElement creditSalestXml)
        {
            legacyId = (string)creditSalestXml.Attribute("LegacyId");
        }
        public string legacyId { get; set; }
    }
}
