/*
 * Bundles a parent index with a GrillComponent and an OrderItemProduct, each built from its own
 * XML element.
 */
namespace SYROTO.NewPOS.Entities
{
    using System;
    using System.Xml.Linq;

    public sealed class GrillList
    {
        public GrillList(string index, XElement grillComponentElement, XElement orderProductElement)
        {
            // Convert.ToInt32 turns a null index into 0 but throws on non-numeric text.
            this.ParentIndex = Convert.ToInt32(index);
            this.GrillComponent = new GrillComponent(grillComponentElement);
            this.GrillProduct = new OrderItemProduct(orderProductElement, null);
        }

        public int ParentIndex { get; set; }

        public GrillComponent GrillComponent { get; set; }

        public OrderItemProduct GrillProduct { get; set; }
    }
}
