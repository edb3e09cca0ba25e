/*
 * Builds a grill entry from one XML element by parsing its attributes into typed fields. Product
 * creates one Grill for each direct Grill child, so these attribute names must match the incoming
 * XML.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using BribeRix.Hydra.COD.Messages.v1000;

namespace BribeRix.Hydra.COD.Messages.v1000
{
    public class Grill : IGrill
    {
        /// <summary>
        /// Every attribute read here must be present. A missing one makes Attribute return null, so
        /// .Value throws NullReferenceException, and non-numeric text makes int.Parse throw
        /// FormatException.
        /// </summary>
        public Grill(XElement grill)
        {
            this.Modifiers = int.Parse(grill.Attribute("modifier").Value);
            this.DefQty = grill.Attribute("defQty").Value;
            this.Qty = int.Parse(grill.Attribute("qty").Value);
            this.Code = int.Parse(grill.Attribute("code").Value);
            this.Class = (ProductClass)int.Parse(grill.Attribute("class").Value);
            this.Family = (ProductFamily)int.Parse(grill.Attribute("family").Value);
            // InvariantCulture fixes the dot as decimal separator, so 12.50 parses the same on any
            // machine culture.
            this.UnitPrice = decimal.Parse(grill.Attribute("unitPrice").Value, CultureInfo.InvariantCulture);
            this.TotalPrice = decimal.Parse(grill.Attribute("totalPrice").Value, CultureInfo.InvariantCulture);
            this.TotalTax = decimal.Parse(grill.Attribute("totalTax").Value, CultureInfo.InvariantCulture);
            this.Name = grill.Attribute("name").Value;

            // Only the first AlternateName child counts. Without one, AlternateName and
            // AlternateLanguage stay null.
            List<XElement> alternateNames = grill.Elements("AlternateName").Select(p => p).ToList();
            if (alternateNames.Count() > 0)
            {
                this.AlternateName = alternateNames.First().Attribute("name").Value;
                // Underscores become hyphens, so en_US is stored as en-US, the form .NET culture
                // names use.
                this.AlternateLanguage = alternateNames.First().Attribute("language").Value.Replace('_', '-');
            }
        }

        public int Modifiers { get; set; }

        public string DefQty { get; set; }

        public int Qty { get; set; }

        public int Code { get; set; }

        public ProductClass Class { get; set; }

        public ProductFamily Family { get; set; }

        public decimal UnitPrice { get; set; }

        public decimal TotalPrice { get; set; }

        public decimal TotalTax { get; set; }

        public string Name { get; set; }

        public string AlternateLanguage { get; set; }

        public string AlternateName { get; set; }
    }
}
