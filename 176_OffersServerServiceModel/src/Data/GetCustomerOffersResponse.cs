/*
 * Reply listing a customer's offers, each with descriptions, status flags, a validity window, a
 * redemption time, restaurants and an offer type. DateTime members have ISO string twins computed
 * from them; the nullable redemption time yields a null string when unset.
 */
using System;
using System.Runtime.Serialization;

namespace OffersServer.ServiceModel.Data
{
    [DataContract]
    public class GetCustomerOffersResponse
    {
        /// <summary>
        /// Declared as IEnumerable, so a lazy query assigned here runs only when the reply is
        /// serialized, and any error it raises surfaces then.
        /// </summary>
        [DataMember(Name = "userOffers")]
        public System.Collections.Generic.IEnumerable<CustomerOfferItem> UserOffers { get; set; }
    }

    [DataContract]
    public class CustomerOfferItem
    {
        [DataMember(Name = "id")]
        public long Id { get; set; }

        [DataMember(Name = "promotionId")]
        public long PromotionId { get; set; }
        
        [DataMember(Name = "name")]
        public string Name { get; set; }
        
        [DataMember(Name = "shortDescription")]
        public string ShortDescription { get; set; }
        
        [DataMember(Name = "longDescription")]
        public string LongDescription { get; set; }
        
        [DataMember(Name = "selected")]
        public bool Selected { get; set; }
        
        [DataMember(Name = "expired")]
        public bool Expired { get; set; }
        
        [DataMember(Name = "localValidFrom")]
        public DateTime LocalValidFrom { get; set; }

        /// <summary>
        /// Computed from LocalValidFrom with the round-trip "o" format; the empty setter drops any
        /// incoming value, so the DateTime stays the source.
        /// </summary>
        [DataMember(Name = "localValidFromISO")]
        public string LocalValidFromISO
        {
            get { return LocalValidFrom.ToString("o"); } 
            set { } // just to avoid seing in the WSDL 
        }

        [DataMember(Name = "localValidThru")]
        public DateTime LocalValidThru { get; set; }

        [DataMember(Name = "localValidThruISO")]
        public string LocalValidThruISO
        {
            get { return LocalValidThru.ToString("o"); }
            set { } // just to avoid seing in the WSDL 
        }

        /// <summary>
        /// Held as int here, unlike the ushort used for the same threshold in OfferItem and
        /// AssociateOfferArguments.
        /// </summary>
        [DataMember(Name = "thresholdMinutes")]
        public int ThresholdMinutes { get; set; }

        [DataMember(Name = "redeemed")]
        public bool Redeemed{ get; set; }

        [DataMember(Name = "redeemedAt")]
        public DateTime? RedeemedAt { get; set; }

        [DataMember(Name = "redeemedAtISO")]
        public string RedeemedAtISO
        {
            // Null when no redemption time is set, so clients see null rather than a MinValue
            // string.
            get { return RedeemedAt == null ? null : RedeemedAt.Value.ToString("o"); }
            set { } // just to avoid seing in the WSDL 
        }


        /// <summary>
        /// No EmitDefaultValue setting, so a null array is written out as null rather than omitted.
        /// </summary>
        [DataMember(Name = "restaurants")]
        public int[] Restaurants { get; set; }

        /// <summary>
        /// Uses the OfferType enum, not the string type used by OfferInfo.
        /// </summary>
        [DataMember(Name = "offerType")]
        public Data.OfferType OfferType { get; set; }

        [DataMember(Name = "archived")]
        public bool Archived { get; set; }

        [DataMember(Name = "viewed")]
        public bool Viewed { get; set; }
    }
}
