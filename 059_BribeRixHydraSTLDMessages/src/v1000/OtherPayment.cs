/*
 * Holds the LegacyId attribute of one element, or null when the element has no such attribute.
 */
using System.Xml.Linq;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class OtherPayment : IOtherPayment
    {
        public OtherPayment(XElement otherPaymentXml)
        {
            legacyId = (string)otherPaymentXml.Attribute("LegacyId");
        }
        public string legacyId { get; set; }
    }
}
