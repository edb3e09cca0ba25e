/*
 * Holds one promotion entry, its type and quantity, read from a Promo element's attributes, with 0
 * passed as the quantity default.
 */
using System.Xml.Linq;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.ALRIDEX.Model.Orders
{
    public class Promo
    {
        private static readonly XName TypeTag = "type";
        private static readonly XName QuantityTag = "qty";

        public string Type { get; set; }

        public int Quantity { get; set; }

        public void Parse(XElement promoElement)
        {
            Type = promoElement.GetAttribute(TypeTag);
            Quantity = promoElement.GetAttribute(QuantityTag, 0);
        }
    }
}
