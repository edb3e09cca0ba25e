/*
 * Reads one tender from an element's attributes, keeping code, kind and name as text.
 */
using System.Globalization;
using System.Xml.Linq;
using BribeRix.Hydra.COD.Messages.v1000;

namespace BribeRix.Hydra.COD.Messages.v1000
{
    public class Tender : ITender
    {
        public Tender(XElement tender)
        {
            this.Code = tender.Attribute("code").Value;
            this.Kind = tender.Attribute("kind").Value;
            this.Name = tender.Attribute("name").Value;
            // Quantity comes from the qty attribute. Value uses the invariant culture, so its
            // decimal separator is a dot.
            this.Quantity = int.Parse(tender.Attribute("qty").Value);
            this.Value = decimal.Parse(tender.Attribute("value").Value, CultureInfo.InvariantCulture);
        }

        public string Code { get; set; }

        public string Kind { get; set; }

        public string Name { get; set; }

        public int Quantity { get; set; }

        public decimal Value { get; set; }
    }
}
