/*
 * Wraps one element's LegacyId attribute as a string, leaving it null when the attribute is not
 * present on the element.
 */
using System.Xml.Linq;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class ElectronicPayment : IElectronicPayment
    {
        public ElectronicPayment(XElement electronicPaymentXml)
        {
            legacyId = (string)electronicPaymentXml.Attribute("LegacyId");
        }
        public string legacyId { get; set; }
    }
}
