/*
 * Offer assignment record for one user: ids, a validity window, selection, redemption, archive and
 * expiry flags, a store id and a last-modified time. Each DateTime has a read-only ISO twin built
 * with the "o" format.
 */
using System;
using System.Runtime.Serialization;

namespace OffersServer.ServiceModel.Data
{
    [DataContract]
    public class OfferItem
    {
        /// <summary>
        /// Id
        /// </summary>
        [DataMember(Name="id")]
        public long Id { get; set; }

        /// <summary>
        /// UserId
        /// </summary>
        [DataMember(Name="userId")]
        public int UserId { get; set; }
 
        /// <summary>
        /// PromotionId
        /// </summary>
        [DataMember(Name="promotionId")]
        public long PromotionId { get; set; }

        /// <summary>
        /// LocalValidThru
        /// </summary>
        [DataMember(Name="localValidThru")]
        public DateTime LocalValidThru { get; set; }

        /// <summary>
        /// Computed from LocalValidThru; the empty setter satisfies the serializer and discards any
        /// value sent in.
        /// </summary>
        [DataMember(Name = "localValidThruISO")]
        public string LocalValidThruISO
        {
            get { return LocalValidThru.ToString("o"); }
            set { }
        }

        /// <summary>
        /// LocalValidFrom
        /// </summary>
        [DataMember(Name="localValidFrom")]
        public DateTime LocalValidFrom { get; set; }

        /// <summary>
        /// Wire key is spelled LocalValidFromISO, starting with a capital L; keys are matched with
        /// case.
        /// </summary>
        [DataMember(Name="LocalValidFromISO")]
        public string LocalValidFromISO
        {
            get { return LocalValidFrom.ToString("o"); }
            set { }
        }


        /// <summary>
        /// Selected
        /// </summary>
        [DataMember(Name="selected")]
        public bool Selected { get; set; }

        /// <summary>
        /// ThresholdMinutes
        /// </summary>
        [DataMember(Name="thresholdMinutes")]
        public ushort ThresholdMinutes { get; set; }

        /// <summary>
        /// Redeemed
        /// </summary>
        [DataMember(Name="redeemed")]
        public bool Redeemed { get; set; }

        /// <summary>
        /// Separate from redeemed; this type keeps both flags side by side without linking them.
        /// </summary>
        [DataMember(Name = "redeemedOverriden")]
        public bool RedeemedOverriden { get; set; }

        [DataMember(Name = "archived")]
        public bool Archived { get; set; }

        /// <summary>
        /// Plain flag sent as given; nothing here compares LocalValidThru with the clock.
        /// </summary>
        [DataMember(Name = "expired")]
        public bool Expired { get; set; }

        /// <summary>
        /// StoreId
        /// </summary>
        [DataMember(Name = "storeId")]
        public int StoreId { get; set; }

        /// <summary>
        /// LastModification
        /// </summary>
        [DataMember(Name="lastModification")]
        public DateTime LastModification { get; set; }

        /// <summary>
        /// Key spelled LastModificationISO with a capital L; the value is LastModification in "o"
        /// format, giving 0001-01-01T00:00:00.0000000 when unset.
        /// </summary>
        [DataMember(Name = "LastModificationISO")]
        public string LastModificationISO
        {
            get { return LastModification.ToString("o"); }
            set { }
        }
    }
}
