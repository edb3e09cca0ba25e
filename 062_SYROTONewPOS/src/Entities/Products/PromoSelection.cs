/*
 * Parses a Promotion XML element into its name, type, id and the lists of condition and offer
 * product choices. The constructor reads the Composition child, then turns each Condition and
 * Offer element under it into a nested object whose product options come from
 * MealSelection.Product.FromPromotion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using SYROTO.NewPOS.Common;
using SYROTO.Common;

namespace SYROTO.NewPOS.Entities.Products
{
    /// <summary>
    /// Class for holding promotions XML Parsing specific data
    /// </summary>
    public class PromoSelection
    {
        public class Condition
        {
            public List<MealSelection.Product> ProductOptions;

            public Condition(XElement conditionElement)
            {
                // One entry per Product child, in document order; a condition with no Product
                // children gets an empty list.
                ProductOptions = conditionElement.Elements("Product").Select(MealSelection.Product.FromPromotion).ToList();
            }
        }

        public class Offer
        {
            public List<MealSelection.Product> ProductOptions;
            public bool CanRefuse { get; set; }

            public Offer(XElement offerElement)
            {
                System.Xml.Linq.XAttribute attributeItem = offerElement.Attribute("canRefuseOffer");

                // Without the canRefuseOffer attribute CanRefuse keeps its default of false.
                if (attributeItem != null)
                {
                    CanRefuse = XmlHelper.ParseValue<bool>(attributeItem, bool.TryParse);
                }

                ProductOptions = offerElement.Elements("Product").Select(MealSelection.Product.FromPromotion).ToList();
            }
        }

        public string Name { get; set; }

        /// <summary>
        /// The type of the Promotion.
        /// </summary>
        public string Type { get; set; }

        public string Id { get; set; }

        /// <summary>
        /// Constructor used for Dynamic Promotions
        /// </summary>
        /// <param name="promotionElement">The Promotion Element for the coupon, as specified in the XML.</param>
        public PromoSelection(XElement promotionElement)
        {
            // The Composition child is required: if it is missing, compositionElement is null and
            // the Attribute call below throws.
            System.Xml.Linq.XElement compositionElement = promotionElement.Element("Composition");

            // The name comes from Composition, while type and id are read from the outer Promotion
            // element.
            System.Xml.Linq.XAttribute attributeItem = compositionElement.Attribute("name");
            System.Xml.Linq.XAttribute attributeItem2 = promotionElement.Attribute("type");
            System.Xml.Linq.XAttribute attributeItem3 = promotionElement.Attribute("id");

            if (attributeItem != null)
            {
                Name = FormatHelper.TranslateSymbols(attributeItem.Value);
            }

            if (attributeItem2 != null)
            {
                Type = attributeItem2.Value;
            }

            if (attributeItem3 != null)
            {
                Id = attributeItem3.Value;
            }

            System.Xml.Linq.XElement conditionsElement = compositionElement.Element("Conditions");
            // When the Conditions or Offers wrapper is missing the matching list stays null rather
            // than empty, so readers of Conditions and Offers must check for null.
            if (conditionsElement != null)
            {
                Conditions = conditionsElement.Elements("Condition").Select(c => new Condition(c)).ToList();
            }

            System.Xml.Linq.XElement offersElement = compositionElement.Element("Offers");
            if (offersElement != null)
            {
                Offers = offersElement.Elements("Offer").Select(o => new Offer(o)).ToList();
            }
        }

        public List<Condition> Conditions  { get; set; }
        public List<Offer> Offers { get; set; }
    }
}
