/*
 * Represents one tab entry read from a tab element. The tab number comes from the qty attribute
 * and the name from the name attribute. The Promo object always exists and is filled from the
 * first Promo child element, if there is one.
 */
using System.Xml.Linq;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.ALRIDEX.Model.Orders
{
    public class Tab
    {
        private static readonly XName TabNumberTag = "qty";
        private static readonly XName NameTag = "name";
        private static readonly XName PromoTag = "Promo";

        public Tab()
        {
            Promo = new Promo();
        }
  
        public string TabNumber { get; set; }

        public string Name { get; set; }

        public Promo Promo { get; private set; }

        public void Parse(XElement tabElement)
        {
            TabNumber = tabElement.GetAttribute(TabNumberTag);
            Name = tabElement.GetAttribute(NameTag);
            var promoElement = tabElement.Element(PromoTag);

            // With no Promo child, Promo keeps its earlier values, or its defaults if it was never
            // parsed.
            if(promoElement != null)
            {
                Promo.Parse(promoElement);
            }
                    
        }
    }
}
