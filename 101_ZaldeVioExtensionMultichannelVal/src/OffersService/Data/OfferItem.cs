namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a single offer item.
    /// </summary>
    [DataContract]
    public class OfferItem
    {
        /// <summary>
        /// Gets or sets the id of the offer.
        /// </summary>
        [DataMember(Name = "id")]
        public long Id { get; set; }

        /// <summary>
        /// Gets or sets the id of the user this offer was created for.
        /// </summary>
        [DataMember(Name = "userId")]
        public int UserId { get; set; }

        /// <summary>
        /// Gets or sets the promotion this offer was based on.
        /// </summary>
        [DataMember(Name = "promotionId")]
        public long PromotionId { get; set; }

        /// <summary>
        /// Gets or sets the local ending point of the validity interval.
        /// </summary>
        [DataMember(Name = "localValidThru")]
        public System.DateTime LocalValidThru { get; set; }

        /// <summary>
        /// Gets the local ending point of the validity interval in ISO 8601 format.
        /// </summary>
        [DataMember(Name = "localValidThruISO")]
        public string LocalValidThruISO
        {
            // Round-trip "o" format. The offset or Z suffix follows LocalValidThru.Kind.
            get { return LocalValidThru.ToString("o"); }
            // Setter exists only so deserialization succeeds, and the value it receives is
            // dropped.
            set { }
        }

        /// <summary>
        /// Gets or sets the local starting point of the validity interval.
        /// </summary>
        [DataMember(Name = "localValidFrom")]
        public System.DateTime LocalValidFrom { get; set; }

        /// <summary>
        /// Gets the local starting point of the validity interval in ISO 8601 format.
        /// </summary>
        [DataMember(Name = "LocalValidFromISO")]
        public string LocalValidFromISO
        {
            // Derived from LocalValidFrom with the same "o" formatting rules.
            get { return LocalValidFrom.ToString("o"); }
            // Received text is discarded and always recomputed from LocalValidFrom.
            set { }
        }

        /// <summary>
        /// Gets or sets the information whether offer was selected by the user.
        /// </summary>
        [DataMember(Name = "selected")]
        public bool Selected { get; set; }

        /// <summary>
        /// Gets or sets the offer's threshold.
        /// </summary>
        [DataMember(Name = "thresholdMinutes")]
        public ushort ThresholdMinutes { get; set; }

        /// <summary>
        /// Gets or sets the information whether this offer was given to customer
        /// once or many times.
        /// </summary>
        [DataMember(Name = "redeemed")]
        public bool Redeemed { get; set; }

        /// <summary>
        /// Gets or sets the information whether or not a redeem was overriden.
        /// </summary>
        [DataMember(Name = "redeemedOverriden")]
        public bool RedeemedOverriden { get; set; }

        /// <summary>
        /// Gets or sets the information whether this offer was archived.
        /// </summary>
        [DataMember(Name = "archived")]
        public bool Archived { get; set; }

        /// <summary>
        /// Gets or sets the information whether this offer was expired.
        /// </summary>
        [DataMember(Name = "expired")]
        public bool Expired { get; set; }

        /// <summary>
        /// Gets or sets an ID of the store that promoted this offer. This is usually 0 if the promotion was based on some rule.
        /// </summary>
        [DataMember(Name = "storeId")]
        public int StoreId { get; set; }
        
        /// <summary>
        /// Gets or sets the last modification date and time.
        /// </summary>
        [DataMember(Name = "lastModification")]
        public System.DateTime LastModification { get; set; }

        /// <summary>
        /// Gets the last modification date and time in ISO 8601 format.
        /// </summary>
        [DataMember(Name = "LastModificationISO")]
        public string LastModificationISO
        {
            // Example: an Unspecified 2013-05-01 10:00 value gives 2013-05-01T10:00:00.0000000.
            get { return LastModification.ToString("o"); }
            // Discarded on input, because LastModification is the only source.
            set { }
        }
    }
}
