/*
 * Reads each direct PromoProduct child of the given element into an AppliedPromotionData entry and
 * copies five optional attributes as strings. Absent attributes leave their fields null. When
 * there are no PromoProduct children, the list is empty but not null.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using SYROTO.Common;

namespace SYROTO.NewPOS.Events
{
    public class PromotionUpdateEventArgs : KioskEventArgs
    {
        public List<AppliedPromotionData> PromotionProducts { get; set; }

        public PromotionUpdateEventArgs(XElement xElement)
        {
            this.PromotionProducts = new List<AppliedPromotionData>();
            var aElements = xElement.Elements("PromoProduct");

            foreach (XElement aElement in aElements)
            {
                // ProductFound has no XML source and starts false for every entry.
                var product = new AppliedPromotionData() { ProductFound = false };
                XAttribute aProductCode = aElement.Attribute("productCode");
                if (aProductCode != null)
                {
                    product.ProductCode = aProductCode.Value;
                }

                XAttribute aOldProductCode = aElement.Attribute("oldProductCode");
                if (aOldProductCode != null)
                {
                    product.OldProductCode = aOldProductCode.Value;
                }

                XAttribute aSellSequence = aElement.Attribute("sellSequence");
                if (aSellSequence != null)
                {
                    // Pipe separators are stripped, so "1|2|3" becomes "123".
                    product.SellSequence = aSellSequence.Value.Replace("|","");
                }

                // Attribute names are case-sensitive: the prices use OldPrice and NewPrice, while
                // the others are camelCase. OldPrice fills BPTotalPrice, and NewPrice fills
                // PromoTotalPrice.
                XAttribute aOldPrice = aElement.Attribute("OldPrice");
                if (aOldPrice != null)
                {
                    product.BPTotalPrice = aOldPrice.Value;
                }

                XAttribute aNewPromoPrice = aElement.Attribute("NewPrice");
                if (aNewPromoPrice != null)
                {
                    product.PromoTotalPrice = aNewPromoPrice.Value;
                }

                this.PromotionProducts.Add(product);
            }
        }

        public class AppliedPromotionData
        {
            public string ProductCode;
            public string OldProductCode;
            public string SellSequence;
            public string BPTotalPrice;
            public string PromoTotalPrice;
            public bool ProductFound;
        }
    }
}
