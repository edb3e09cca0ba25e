/*
 * Parses a value-meal break event into its product code, quantity and a list of component
 * products. Each Product child under Components becomes a Product object that reads its code and
 * quantity attributes, and the list keeps document order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class Product : IProduct
    {
        public Product(XElement productXml)
        {
            this.code = (string)productXml.Attribute("code");
            // A missing quantity attribute gives 0, and a missing code attribute gives null.
            this.quantity = productXml.Attribute("quantity") != null ? (int)productXml.Attribute("quantity") : 0;
        }

        public string code { get; set; }
        public int quantity { get; set; }
    }
    public class Ev_BreakValueMeal : IEv_BreakValueMeal, ISaleEvent
    {
        public Ev_BreakValueMeal(int eventIndex, XElement eventXml)
        {
            this.productCode = (string)eventXml.XPathSelectElement("./Ev_BreakValueMeal/ProductCode");
            this.quantity = eventXml.XPathSelectElement("./Ev_BreakValueMeal/Quantity") != null ? (int)eventXml.XPathSelectElement("./Ev_BreakValueMeal/Quantity") : 0;
            // With no Components element or no Product children, the list is empty rather than
            // null.
            this.components = eventXml.XPathSelectElements("./Ev_BreakValueMeal/Components/Product").Select((element) => new Product(element)).ToList<IProduct>();

            this.index = eventIndex;
            this.time = (string)eventXml.Attribute("Time");
        }

        public string productCode { get; set; }
        public int quantity { get; set; }
      
        public List<IProduct> components { get; set; }

        public int index { get; set; }
        public string time { get; set; }
    }
}
