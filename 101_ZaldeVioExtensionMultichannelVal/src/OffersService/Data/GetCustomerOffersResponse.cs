namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a response to GetCustomerOffers() operation.
    /// </summary>
    [DataContract]
    public class GetCustomerOffersResponse
    {
        /// <summary>
        /// Not invoked on deserialization, so UserOffers is null unless the message carries it.
        /// </summary>
        public GetCustomerOffersResponse()
        { }

        /// <summary>
        /// Gets or sets the offers associated with the user.
        /// </summary>
        [DataMember(Name = "userOffers")]
        public IEnumerable<CustomerOfferItem> UserOffers { get; set; }
    }

    /// <summary>
    /// Represents customer offer item.
    /// </summary>
    [DataContract]
    public class CustomerOfferItem
    {
        /// <summary>
        /// Gets or sets the id of the offer.
        /// </summary>
        [DataMember(Name = "id")]
        public long Id { get; set; }

        /// <summary>
        /// Gets or sets the id of promotion this offer was associated with.
        /// </summary>
        [DataMember(Name = "promotionId")]
        public long PromotionId { get; set; }

        /// <summary>
        /// Gets or sets the promotion name this offer was associated with.
        /// </summary>
        [DataMember(Name = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the promotion short description this offer was associated with.
        /// </summary>
        [DataMember(Name = "shortDescription")]
        public string ShortDescription { get; set; }

        /// <summary>
        /// Gets or sets the promotion long description this offer was associated with.
        /// </summary>
        [DataMember(Name = "longDescription")]
        public string LongDescription { get; set; }

        /// <summary>
        /// Gets or sets the information about whether offer was selected by the user.
        /// </summary>
        [DataMember(Name = "selected")]
        public bool Selected { get; set; }

        /// <summary>
        /// Gets or sets the information about whether offer is already expired.
        /// </summary>
        [DataMember(Name = "expired")]
        public bool Expired { get; set; }

        /// <summary>
        /// Gets or sets the local starting point of the validity interval.
        /// </summary>
        [DataMember(Name = "localValidFrom")]
        public System.DateTime LocalValidFrom { get; set; }

        /// <summary>
        /// Gets the local starting point of the validity interval in ISO 8601 format (read-only).
        /// </summary>
        [DataMember(Name = "localValidFromISO")]
        public string LocalValidFromISO
        {
            // The "o" round-trip format depends on DateTime.Kind. For example, Unspecified gives
            // 2013-05-01T10:00:00.0000000, Utc appends Z, and Local appends the offset.
            get { return LocalValidFrom.ToString("o"); }
            // The empty setter lets the serializer assign this member on deserialization. The
            // incoming text is discarded, and the getter always recomputes it from LocalValidFrom.
            set { }
        }

        /// <summary>
        /// Gets or sets the local ending point of the validity interval.
        /// </summary>
        [DataMember(Name = "localValidThru")]
        public System.DateTime LocalValidThru { get; set; }

        /// <summary>
        /// Gets the local ending point of the validity interval in ISO 8601 format (read-only).
        /// </summary>
        [DataMember(Name = "localValidThruISO")]
        public string LocalValidThruISO
        {
            // Same round-trip formatting as LocalValidFromISO, so the Kind of LocalValidThru
            // decides whether a Z or an offset is emitted.
            get { return LocalValidThru.ToString("o"); }
            // Incoming value is ignored and the text is always derived from LocalValidThru.
            set { }
        }

        /// <summary>
        /// Gets or sets the value indicating the number of survival minutes of the offer
        /// after it expired (i.e., LocalValidThru + PlusXMinutes) during which POS allows
        /// the offer to be viewed as an active one.
        /// </summary>
        [DataMember(Name = "thresholdMinutes")]
        public int ThresholdMinutes { get; set; }

        /// <summary>
        /// Gets or sets the information whether this offer was given to customer
        /// once or many times.
        /// </summary>
        [DataMember(Name = "redeemed")]
        public bool Redeemed { get; set; }

        /// <summary>
        /// Gets or sets the actual date and time of the moment when the offer
        /// was given to customer; null if it was never redeemed.
        /// </summary>
        [DataMember(Name = "redeemedAt")]
        public System.DateTime? RedeemedAt { get; set; }

        /// <summary>
        /// Gets the actual date and time of the moment when the offer
        /// was given to customer; null if it was never redeemed in ISO 8601 format (read-only).
        /// </summary>
        [DataMember(Name = "redeemedAtISO")]
        public string RedeemedAtISO
        {
            // Unlike the other ISO members, this one has to handle a nullable source.
            get
            {
                // A never-redeemed offer serializes redeemedAtISO as null instead of formatting a
                // default date.
                if (!this.RedeemedAt.HasValue)
                {
                    return null;
                }

                // Formatted with "o", so the Kind of the stored value controls the suffix.
                return this.RedeemedAt.Value.ToString("o");
            }
            // Ignored on purpose, because RedeemedAt is the only source of this text.
            set { }
        }

        /// <summary>
        /// Gets or sets an array of participant restaurants.
        /// </summary>
        [DataMember(Name = "restaurants")]
        public int[] Restaurants { get; set; }        

        /// <summary>
        /// Gets or sets the offer type.
        /// </summary>
        [DataMember(Name = "offerType")]
        public OfferType OfferType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the offer is archived.
        /// </summary>
        [DataMember(Name = "archived")]
        public bool Archived { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this offer was viewed by the customer.
        /// </summary>
        [DataMember(Name = "viewed")]
        public bool Viewed { get; set; }
    }
}
