/*
 * Reads one meal-selection screen definition from an XML element. The constructor pulls the
 * screen's own attributes and then builds one nested Product for each child Product element, in
 * document order. Each attribute read passes a fallback value, so the screen type becomes CHOICE
 * and CanCancel becomes true when those attributes are not given. The nested Product class parses
 * its element the same way and carries per-option price, quantity and add/remove flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using SYROTO.Common;
using SYROTO.NewPOS.Common;

namespace SYROTO.NewPOS.Entities
{
    public class LoopMealProducts
    {
        /// <summary>
        /// Values accepted from the type attribute of the screen element; an absent attribute maps
        /// to CHOICE.
        /// </summary>
        public enum Type
        {
            SIZE,
            CHOICE,
            SUB_CHOICE,
            EXCLUSIVE_CHOICE
        }

        public LoopMealProducts(XElement element)
        {
            ID = XmlHelper.GetAttributeValue(element, "id", 0);
            ProductCode = XmlHelper.GetAttributeValue(element, "code", 0);
            ProductName = FormatHelper.TranslateSymbols(XmlHelper.GetAttributeValue(element, "name", ""));
            Title = FormatHelper.TranslateSymbols(XmlHelper.GetAttributeValue(element, "title", ""));
            ChoiceImages = XmlHelper.GetAttributeValue(element, "choiceImages", "");
            ScreenType = XmlHelper.GetEnumAttributeValue<Type>(element, "type", Type.CHOICE);
            CanCancel = XmlHelper.GetAttributeValue(element, "canCancel", true);
            CanReturn = XmlHelper.GetAttributeValue(element, "canReturn", false);

            // Only direct Product children are read, so a screen with none gets an empty list, not
            // null.
            Products = element.Elements("Product").Select(p => new Product(p)).ToList();
        }

        public class Product
        {
            public Product(XElement element)
            {
                ProductCode = XmlHelper.GetAttributeValue(element, "code", 0);
                ProductName = FormatHelper.TranslateSymbols(XmlHelper.GetAttributeValue(element, "name", ""));
                // The price is kept as text with "0" as the fallback, so any numeric conversion is
                // left to the code that reads this property.
                ProductPrice = XmlHelper.GetAttributeValue(element, "price", "0");
                ImageName = XmlHelper.GetAttributeValue(element, "image", "");
                Quantity = XmlHelper.GetAttributeValue(element, "qty", 1);
                IsMultiChoice = XmlHelper.GetAttributeValue(element, "isMultiChoice", false);
                CanAdd = XmlHelper.GetAttributeValue(element, "canAdd", false);
                CanRemove = XmlHelper.GetAttributeValue(element, "canRemove", false);
            }

            public int ProductCode { get; set; }
            public string ProductName { get; set; }
            public string ProductPrice { get; set; }
            public string ImageName { get; set; }
            public int Quantity { get; set; }
            public bool IsMultiChoice { get; set; }
            public bool CanAdd { get; set; }
            public bool CanRemove { get; set; }
        }

        public int ID { get; set; }
        public int ProductCode { get; set; }
        public string ProductName { get; set; }
        public string Title { get; set; }
        public string ChoiceImages { get; set; }
        public Type ScreenType { get; set; }
        public bool CanCancel { get; set; }
        public bool CanReturn { get; set; }
        public List<Product> Products { get; set; }
    }
}
