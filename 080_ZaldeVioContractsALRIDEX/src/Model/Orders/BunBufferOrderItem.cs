/*
 * Reads one bun buffer order item from the attributes of an XML element and reports whether its
 * quantity went up or down, for arrow display. Parse supplies an empty name and zero counts as
 * defaults, and a zero update shows neither arrow.
 */
using System.Xml.Linq;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.ALRIDEX.Model.Orders
{
    public class BunBufferOrderItem
    {
        private static readonly XName QuantityTag = "qty";
        private static readonly XName NameTag = "name";
        private static readonly XName QtyUpdatedTag = "qtyUpdated";

        /// <summary>
        /// Only the sign of this value is used. For example, qtyUpdated="-2" makes ShowArrowDown
        /// true.
        /// </summary>
        private int _quantityUpdated;

        public int Quantity { get; set; }
        public string Name { get; set; }

        public bool ShowArrowUp
        {
            get { return _quantityUpdated > 0; }
        }

        public bool ShowArrowDown
        {
            get { return _quantityUpdated < 0; }
        }

        public void Parse(XElement itemElement)
        {
            Name = itemElement.GetAttribute(NameTag, string.Empty);
            Quantity = itemElement.GetAttribute(QuantityTag, 0);
            _quantityUpdated = itemElement.GetAttribute(QtyUpdatedTag, 0);
        }
    }
}
