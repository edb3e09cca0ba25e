/*
 * Defines the stored promotion entity and a small record of an imported file. PromotionRecord is a
 * data-contract entity whose indexed members (id, active flag, redemption mode, barcode,
 * exclusivity) can be queried. It keeps the promotion body both as XML text and as a parsed
 * XElement. ImportPromotionRecord pairs a file name with a timestamp.
 */
using System;
using System.Xml.Linq;
using System.Runtime.Serialization;

using ZaldeVio.Contracts.PosContracts.Promotion;

using ZaldeVio.Framework.Persistence;

namespace ZaldeVio.Plugin.PromotionTool
{
    [DataContract, Entity]
    public class PromotionRecord
    {
        public const string DocumentPrefix = "Promotions/";

        /// <summary>
        /// These two fields hold the same promotion in two forms, and each setter below updates
        /// both so they stay in step.
        /// </summary>
        private string _promotionXml;
        private XElement _promotion;

        [DataMember, Indexed]
        public string PromotionId { get; set; }

        [DataMember, Indexed]
        public bool Active { get; set; }

        [DataMember]
        public int Priority { get; set; }

        [DataMember, Indexed]
        public RedemptionMode RedemptionMode { get; set; }

        [DataMember, Indexed]
        public string Barcode { get; set; }

        [DataMember]
        public string Image { get; set; }

        [DataMember]
        public string PromotionXml
        {
            get
            {
                return _promotionXml;
            }

            set
            {
                _promotionXml = value;
                // Parsing happens on assignment, so malformed XML throws here, including during
                // deserialization of a stored record, instead of on first use of Promotion.
                _promotion = XElement.Parse(value);
            }
        }

        public XElement Promotion
        {
            get
            {
                return _promotion;
            }
            set
            {
                _promotion = value;
                // The text is regenerated from the element, so it may differ in formatting from
                // any XML text assigned earlier.
                _promotionXml = value.ToString();
            }
        }

        [DataMember, Indexed]
        public bool Exclusive { get; set; }

        [DataMember]
        public PromotionKind PromotionKind { get; set; }
        
        [DataMember]
        public bool CountTowardsPromotionLimit { get; set; }

    }

    public class ImportPromotionRecord
    {
        public string FileName { get; set; }
        public DateTime TimeStamp { get; set; }
    }
}
