using System.Xml.Linq;
using System.Xml.XPath;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    /// <summary>
    /// This event is intended to be used to identify the recipe selection
    /// made to cook a grill product by SmartKD.
    /// </summary>
    public class Ev_SaleGrillRecipe : IEv_SaleGrillRecipe, ISaleEvent
    {
        /// <summary>
        /// Reads a recipe selection from the child Ev_SaleGrillRecipe element; an absent Quantity
        /// becomes zero and absent codes stay null.
        /// </summary>
        public Ev_SaleGrillRecipe(int eventIndex, XElement eventXml)
        {
            this.vmProductCode = (string)eventXml.XPathSelectElement("./Ev_SaleGrillRecipe/VMProductCode");
            this.productCode = (string)eventXml.XPathSelectElement("./Ev_SaleGrillRecipe/ProductCode");
            // A Quantity that is present but not an integer throws FormatException; only a missing
            // element falls back to zero.
            this.quantity = eventXml.XPathSelectElement("./Ev_SaleGrillRecipe/Quantity") != null ? (int)eventXml.XPathSelectElement("./Ev_SaleGrillRecipe/Quantity") : 0;

            this.index = eventIndex;
            this.time = (string)eventXml.Attribute("Time");
        }

        public string vmProductCode { get; set; }
        public string productCode { get; set; }
        public int quantity { get; set; }

        public int index { get; set; }
        public string time { get; set; }
    }
}
