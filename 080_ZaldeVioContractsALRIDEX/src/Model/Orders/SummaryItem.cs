/*
 * Reads one summary-monitor line from an XML element. The private type string decides which of
 * IsGroup, IsItem or IsGrill is true; exact, case-sensitive comparisons allow at most one. Parse
 * builds the icon path from the passed images source and resets SubItems to a new empty list. Any
 * children must therefore be added after Parse, or they are lost.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Newtonsoft.Json;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.ALRIDEX.Model.Orders
{
    public class SummaryItem
    {
        private static readonly XName NameTag = "name";
        private static readonly XName ShortMonitorNameTag = "shortMonitorName";
        private static readonly XName SummaryMonitorNameTag = "summaryMonitorName";
        private static readonly XName SummaryMonitorIconTag = "SummaryMonitorIcon";
        private static readonly XName GroupCodeTag = "groupCode";
        private static readonly XName QuantityTag = "qty";
        private static readonly XName SummaryLanrarelQtyTag = "summaryLanrarelQty";
        private static readonly XName SummaryRegularQtyTag = "summaryRegularQty";
        private static readonly XName TypeTag = "type";
        private static readonly XName LevelTag = "level";
        private static readonly XName GrillTypeTag = "grillType";

        /// <summary>
        /// Kept private and set only by Parse; any value other than the three constants below makes
        /// all three type flags false.
        /// </summary>
        private string _type;

        private const string GroupType = "Group";
        private const string ItemType = "Item";
        private const string ItemGrillType = "Grill";

        /// <summary>
        /// Excluded from Newtonsoft JSON output, like GroupCode and the type flags, while
        /// SummaryName carries the display text.
        /// </summary>
        [JsonIgnore]
        public string Name { get; set; }

        public string SummaryName { get; set; }

        public string ShortName { get; set; }

        public string Icon { get; set; }

        public string GrillType { get; set; }

        public int Quantity { get; set; }

        public int Level { get; set; }


        [JsonIgnore]
        public int GroupCode { get; set; }

        [JsonIgnore]
        public bool IsGroup => _type == GroupType;

        [JsonIgnore]
        public bool IsItem => _type == ItemType;

        [JsonIgnore]
        public bool IsGrill => _type == ItemGrillType;

        public int SummaryRegularQty { get; set; }

        public int SummaryLanrarelQty { get; set; }

       public List<SummaryItem> SubItems { get; set; }

        public void Parse(XElement itemElement, string imagesSource)
        {
            var icon = itemElement.GetAttribute(SummaryMonitorIconTag);
            GroupCode = itemElement.GetAttribute(GroupCodeTag, 0);
            Name = itemElement.GetAttribute(NameTag);
            SummaryName = itemElement.GetAttribute(SummaryMonitorNameTag);
            ShortName = itemElement.GetAttribute(ShortMonitorNameTag);
            Quantity = itemElement.GetAttribute(QuantityTag, 0);
            _type = itemElement.GetAttribute(TypeTag);
            GrillType = itemElement.GetAttribute(GrillTypeTag);
            // A blank or whitespace icon gives an empty string; otherwise the source is put before
            // the icon with "{0}{1}", so source "img/" and icon "a.png" give "img/a.png".
            Icon = string.IsNullOrWhiteSpace(icon)
                ? ""
                : StringExtensions.Fmt("{0}{1}", imagesSource, icon);

            SummaryRegularQty = itemElement.GetAttribute(SummaryRegularQtyTag, 0);
            SummaryLanrarelQty = itemElement.GetAttribute(SummaryLanrarelQtyTag, 0);
            Level = itemElement.GetAttribute(LevelTag, 0);
            // Replaced on every Parse, which drops any sub-items attached earlier.
            SubItems = new List<SummaryItem>();

            // For grill lines the summary name attribute is overridden by the name attribute.
            if(IsGrill)
            {
                SummaryName = Name;
            }
        }
    }
}
