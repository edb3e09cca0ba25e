/*
 * Holds a cell id and order key and writes them as the id and order attributes of either a Cell or
 * a HeldCell element.
 */
using ZaldeVio.Contracts.ALRIDEX.Extensions;
using System.Xml.Linq;
using System.Xml.XPath;

namespace ZaldeVio.Contracts.ALRIDEX.Model
{
    public class Cell
    {
        private static readonly XName CellTag = "Cell";
        private static readonly XName HeldCellTag = "HeldCell";
        private static readonly XName IdAttribute = "id";
        private static readonly XName OrderAttribute = "order";

        public string Id { get; set; }

        public string OrderKey { get; set; }

        /// <summary>
        /// Convert to Xml.
        /// </summary>
        /// <returns>Xml element.</returns>
        public XElement ToXml()
        {
            // Id and OrderKey must be set first, since an XAttribute built from a null value
            // throws ArgumentNullException.
            return new XElement(
                CellTag,
                new XAttribute(IdAttribute, Id),
                new XAttribute(OrderAttribute, OrderKey));
        }

        /// <summary>
        /// Convert to Xml.
        /// </summary>
        /// <returns>Xml element.</returns>
        public XElement HeldCellToXml()
        {
            // Matches ToXml except for the element name HeldCell.
            return new XElement(
                HeldCellTag,
                new XAttribute(IdAttribute, Id),
                new XAttribute(OrderAttribute, OrderKey));
        }
    }
}
