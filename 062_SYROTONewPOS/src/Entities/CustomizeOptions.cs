/*
 * Turns one XML element into an option group for customizing a product. Each attribute is read
 * through XmlHelper with the fallback value given in that call, and every direct Item child
 * becomes a CustomizeOptionsItem. Code and Price are kept as strings rather than numbers.
 */
namespace SYROTO.NewPOS.Entities
{
    using SYROTO.Common;
    using SYROTO.NewPOS.Common;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    public class CustomizeOptions
    {
        public CustomizeOptions(XElement element)
        {
            this.Name = FormatHelper.TranslateSymbols(XmlHelper.GetAttributeValue(element, "name"));
            this.Code = XmlHelper.GetAttributeValue(element, "code", "0");
            this.Price = XmlHelper.GetAttributeValue(element, "price", "0");
            this.ItemIndex = XmlHelper.GetAttributeValue(element, "index", 0);
            this.Image = XmlHelper.GetAttributeValue(element, "image", string.Empty);
            this.CanIncrease = XmlHelper.GetAttributeValue(element, "canIncrease", true);
            // Only direct children named Item are read, so with no Item children Items is an empty
            // list rather than null.
            this.Items = (from p in element.Elements("Item") select new CustomizeOptionsItem(p)).ToList();
            this.CanMakeMeal = XmlHelper.GetAttributeValue(element, "canMakeMeal", false);
        }

        public int ItemIndex { get; set; }

        public string Name { get; set; }

        public string Code { get; set; }

        public string Price { get; set; }

        public string Image { get; set; }

        public bool CanIncrease { get; set; }

        public List<CustomizeOptionsItem> Items { get; set; }

        public bool CanMakeMeal { get; set; }

    }
}
