/*
 * Builds a product tree from XML. Each Product element yields prices and names, and its direct
 * Product and Grill children become nested Product and Grill objects, recursing as deep as the XML
 * goes. Item starts this recursion from the first Product under an Item element.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using BribeRix.Hydra.COD.Messages.v1000;

namespace BribeRix.Hydra.COD.Messages.v1000
{
    public class Product : IProduct
    {
        public Product(XElement product)
        {
            this.Qty = int.Parse(product.Attribute("qty").Value);
            this.Code = int.Parse(product.Attribute("code").Value);
            this.Class = (ProductClass)int.Parse(product.Attribute("class").Value);
            this.Family = (ProductFamily)int.Parse(product.Attribute("family").Value);
            this.UnitPrice = decimal.Parse(product.Attribute("unitPrice").Value, CultureInfo.InvariantCulture);
            this.TotalPrice = decimal.Parse(product.Attribute("totalPrice").Value, CultureInfo.InvariantCulture);
            this.TotalTax = decimal.Parse(product.Attribute("totalTax").Value, CultureInfo.InvariantCulture);
            this.Name = product.Attribute("name").Value;

            // Only the first AlternateName child counts. Without one, both alternate fields stay
            // null.
            List<XElement> alternateNames = product.Elements("AlternateName").Select(p => p).ToList();
            if (alternateNames.Count() > 0)
            {
                this.AlternateName = alternateNames.First().Attribute("name").Value;
                // Underscores become hyphens, so en_US becomes en-US.
                this.AlternateLanguage = alternateNames.First().Attribute("language").Value.Replace('_', '-');
            }

            // The reference price comes from the element's text, not an attribute, and only the
            // first ReferencePrice element is read. When there is none, ReferencePrice stays zero.
            List<XElement> references = product.Elements("ReferencePrice").Select(p => p).ToList();
            if (references.Count() > 0)
            {
                this.ReferencePrice = decimal.Parse(references.First().Value, CultureInfo.InvariantCulture);
            }

            // Elements returns direct children only, so each level parses its own children while
            // the recursive constructor calls handle deeper ones. Both lists are empty, not null,
            // when no such children exist.
            this.Products = product.Elements("Product").Select(p => new Product(p) as IProduct).ToList();
            this.Grills = product.Elements("Grill").Select(p => new Grill(p) as IGrill).ToList();
        }

        public int Qty { get; set; }

        public int Code { get; set; }

        public string Name { get; set; }

        public ProductClass Class { get; set; }

        public ProductFamily Family { get; set; }

        public decimal UnitPrice { get; set; }

        public decimal TotalPrice { get; set; }

        public decimal TotalTax { get; set; }

        public decimal ReferencePrice { get; set; }

        public string AlternateLanguage { get; set; }

        public string AlternateName { get; set; }

        public List<IProduct> Products { get; set; }

        public List<IGrill> Grills { get; set; }
    }
}
