/*
 * Holds one bun buffer order read from an XML element: Parse sets its key, void flag and side
 * code, and callers then add items with AddItem. Parse clears the item list first, so items must
 * be added after it. The waste and side flags are worked out from the stored key and side code
 * each time they are read.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using ZaldeVio.Contracts.ALRIDEX.Extensions;
using ZaldeVio.Framework;
namespace ZaldeVio.Contracts.ALRIDEX.Model.Orders
{
    public class BunBufferOrder
    {
        private const string WasteKeyIdentifier = "POS9999W";

        private static readonly XName KeyTag = "key";
        private static readonly XName IsVoidTag = "isVoid";
        private static readonly XName SideCodeTag = "sideCode";

        public BunBufferOrder()
        {
            _items = new List<BunBufferOrderItem>();
        }
        public string OrderKey { get; set; }

        public bool IsVoid { get; set; }

        /// <summary>
        /// Throws if OrderKey is still null, for example before Parse has run.
        /// </summary>
        public bool IsWaste => OrderKey.Contains(WasteKeyIdentifier);

        /// <summary>
        /// A side code of Both makes IsSide1 and IsSide2 both true for the same order.
        /// </summary>
        public bool IsSide1 => _sideCode == (int) Side.Both || _sideCode == (int) Side.Buns;

        public bool IsSide2 => _sideCode == (int) Side.Both || _sideCode == (int) Side.Meats;

        private int _sideCode;
        private readonly List<BunBufferOrderItem> _items;
        public IEnumerable<BunBufferOrderItem> Items => _items;

        public void Parse(XElement orderElement)
        {
            // Parsing again discards any items added earlier.
            _items.Clear();
            OrderKey = orderElement.GetAttribute(KeyTag, "");
            IsVoid = orderElement.GetAttribute(IsVoidTag, "").ToAlridexBoolean();
            _sideCode = orderElement.GetAttribute<int>(SideCodeTag, 0);
        }

        public void AddItem(BunBufferOrderItem item)
        {
            _items.Add(item);
        }
    }
}
